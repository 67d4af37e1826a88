/*
 * Fills the unit-profile panel: a unique-or-general type text, tribe and class rows taken from the
 * unit's database records, and a description text. These fields are set only for PLAYE units; for
 * any other unit, only the window name is set. The panel slides with fixed start and end types,
 * and ChangeAnimation switches between them.
 */
using lorriMex;
using TMPro;
using UnityEngine;

public class UIUnitInfo06 : MonoBehaviour
{
    // MonoBehaviour/アニメ
    [SerializeField] private UIAnimation    m_UIAnimation;

    [SerializeField] private UIWindowName   m_WindowName;        // ウインドウ名

    /// <summary>
    /// Rows 0 and 1 are written, so at least two entries are needed.
    /// </summary>
    [SerializeField] private UISkillInfo_Child[] m_InfoChild;
    // ユニット種別タイプ
    [SerializeField] private TextMeshProUGUI m_TextUnityType;
    // ユニット説明文
    [SerializeField] private TextMeshProUGUI m_TextHelp;

    //--------------------------------------------------------
    // [Param]

    private eUIAnimation m_StartAnimation = eUIAnimation.MOVE_RIGHT_IN;
    private eUIAnimation m_EndAnimation = eUIAnimation.MOVE_RIGHT_OUT;

    //--------------------------------------------------------

    void Awake()
    {
        m_UIAnimation.SetTimeScaleEnable( false );  // タイムスケールOFF
    }

    /// <summary>
    /// 表示を切ります（親要素を非表示にすると挙動がおかしくなる現象対策）
    /// </summary>
    public void SetDisable()
    {
        // UIアイテム表示アニメ 無し
        m_UIAnimation.SetDisable();
    }

    public void StartAnimation()
    {
        if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
        {
            // フェードイン
            m_UIAnimation.StartAnimation( m_StartAnimation );
        }
    }

    public void EndAnimation()
    {
        if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
        {
            // フェードアウト
            m_UIAnimation.StartAnimation( m_EndAnimation );
        }
    }

    /// <summary>
    /// Chooses by the current type: the start type leads to the end animation and the end type
    /// leads to the start animation. With any other current type, nothing starts.
    /// </summary>
    public void ChangeAnimation()
    {
        if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
        {
            // フェードアウト
            m_UIAnimation.StartAnimation( m_EndAnimation );
        }
        else if( m_UIAnimation.GetAnimationType() == m_EndAnimation )
        {
            // フェードイン
            m_UIAnimation.StartAnimation( m_StartAnimation );
        }
    }

    public void SetParam( CharaInfo pChara )
    {
        // ウインドウ名表示
        m_WindowName.Initialize( SystemTextLabel.TXT_INFO_NAME_UNIT );

        //----------------------------

        if( pChara.s.UType == eUType.PLAYE )
        {
            // ユニット表示タイプ
            Chara pData = ExcelDBController.GetData(pChara.s.CLabel);

            // ユニーク/汎用
            if( pChara.IsUniqueUnit() )
            {
                // ユニーク
                WrappingText.SetLanguageText( m_TextUnityType, SystemTextLabel.TXT_INFO_LABEL_UNIT_UNIQUE, true );
            }
            else
            {
                // 汎用
                WrappingText.SetLanguageText( m_TextUnityType, SystemTextLabel.TXT_INFO_LABEL_UNIT_GENERAL, true );
            }

            // 種族
            CharaTribe sCharaTribe = ExcelDBController.GetData(pData.CharaTribe);

            m_InfoChild[0].SetParam( SystemTextLabel.TXT_INFO_LABEL_TRIBE, sCharaTribe.CharaTribeName );

            // クラス
            CharaType sCharaType = ExcelDBController.GetData(pData.CharaType);

            m_InfoChild[1].SetParam( SystemTextLabel.TXT_INFO_LABEL_CHARA_TYPE, sCharaType.CharaTypeName );

            // ユニット解説文
            WrappingText.SetLanguageText( m_TextHelp, pChara.GetUnityInfoText(), true );
        }
    }
}
