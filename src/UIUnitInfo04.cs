/*
 * Fills the passive-skill panel with one row per passive slot of the character, each showing the
 * equipped skill and its level, or a lock message when a player unit's level is too low for that
 * slot. The row matching select_no is flagged as selected, and the slide animation is driven the
 * same way as in the other unit-info panels.
 */
using lorriMex;
using UnityEngine;

public class UIUnitInfo04 : MonoBehaviour
{
    // MonoBehaviour/アニメ
    [SerializeField] private UIAnimation    m_UIAnimation;

    [SerializeField] private UIWindowName   m_WindowName;        // ウインドウ名

    /// <summary>
    /// Needs at least as many rows as pChara.s.EquipPassive has entries, since row i is written for
    /// every slot i.
    /// </summary>
    [SerializeField] private UIUnitInfo_Child[] m_InfoChild;

    //--------------------------------------------------------
    // [Param]

    private eUIAnimation m_StartAnimation = eUIAnimation.MOVE_LEFT_IN;
    private eUIAnimation m_EndAnimation = eUIAnimation.MOVE_LEFT_OUT;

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

    public void SetAnimationType( eUIAnimation start, eUIAnimation end )
    {
        m_StartAnimation = start;
        m_EndAnimation = end;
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
    /// The default select_no of -1 matches no index, so no row is flagged.
    /// </summary>
    public void SetParam( CharaInfo pChara, int select_no = -1 )
    {
        // ウインドウ名表示
        m_WindowName.Initialize( SystemTextLabel.TXT_INFO_NAME_PASSIVE );

        for( int i = 0; i < pChara.s.EquipPassive.Length; i++ )
        {
            // Lock checks apply only when the SUMMON_TYPE param is 0 and the unit type is PLAYE;
            // any other unit shows every slot with its skill.
            if( ( pChara.GetParam( eCharaParam.SUMMON_TYPE ) == 0 ) && ( pChara.s.UType == eUType.PLAYE ) )
            {
                // Slots 0 and 1 are never locked; slots 2 to 5 each compare Lv with their own
                // threshold. For example, with Lv below DF.PASSIVE_UP4, slot 3 gets the LOCK02
                // message and continue skips its skill row.
                if( i == 2 && ( pChara.s.Lv < DF.PASSIVE_UP3 ) )
                {
                    m_InfoChild[i].SetLockParam3( SystemTextLabel.TXT_INFO_MES_PASSIVE_LOCK01, select_no == i );
                    continue;
                }
                if( i == 3 && ( pChara.s.Lv < DF.PASSIVE_UP4 ) )
                {
                    m_InfoChild[i].SetLockParam3( SystemTextLabel.TXT_INFO_MES_PASSIVE_LOCK02, select_no == i );
                    continue;
                }
                if( i == 4 && ( pChara.s.Lv < DF.PASSIVE_UP5 ) )
                {
                    m_InfoChild[i].SetLockParam3( SystemTextLabel.TXT_INFO_MES_PASSIVE_LOCK03, select_no == i );
                    continue;
                }
                if( i == 5 && ( pChara.s.Lv < DF.PASSIVE_UP6 ) )
                {
                    m_InfoChild[i].SetLockParam3( SystemTextLabel.TXT_INFO_MES_PASSIVE_LOCK04, select_no == i );
                    continue;
                }
            }
            // Reached for unlocked slots and for every slot of non-player units; the level shown
            // is the character's level for the equipped skill label.
            int iSkillLv = pChara.GetSkillLv( pChara.s.EquipPassive[i] );
            m_InfoChild[i].SetParam3( pChara.s.EquipPassive[i], select_no == i, iSkillLv );
        }
    }
}
