/*
 * One unit card on the result list: Setup shows the portrait, name, level gauge with pending Exp,
 * and main and sub job rows with pending Jp. It also consumes the level-up flags set by the result
 * list update, playing the matching effect and sound once per flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using lorriMex;
using TMPro;

public class UIBattleResultUnit : MonoBehaviour
{
    [SerializeField]
    private UIAnimation         m_UIAnimation;

    [SerializeField]
    private Image               m_ImageUnit;

    [SerializeField]
    private TextMeshProUGUI     m_TextName;

    [SerializeField]
    private UIUnitInfo_Child    m_InfoChild;

    [SerializeField]
    private UIUnitInfo01_ChildJob    []m_InfoChildJob;

	[SerializeField]
	private UIBattleLevelUpEffect[]	   m_InfoChildEffect;

    /// <summary>
    /// Starts hidden, with all level-up effects off, until Setup is called.
    /// </summary>
    void Awake()
    {
        m_UIAnimation.SetTimeScaleEnable( false );

        SetDisable();
    }

    public void SetDisable()
    {
        m_UIAnimation.SetDisable();

        for( int i = 0; i < m_InfoChildEffect.Length; i++ )
        {
			m_InfoChildEffect[i].SetActive( false );
        }
    }

    public void StartAnimation()
    {
        // The fade-in is started only when it is not already the current animation, so repeated
        // Setup calls on a redraw do not restart it.
        if( m_UIAnimation.GetAnimationType() != eUIAnimation.ALPHA_IN )
		{
			m_UIAnimation.StartAnimation( eUIAnimation.ALPHA_IN ).Skip();
		}
    }

    public void Setup( CharaInfo pChara, int add_exp, int add_jp1, int add_jp2 )
    {
        StartAnimation();

		string		img_name		= pChara.GetActiveImageName();
		string		img_path		= pChara.GetActiveImagePath();
		m_ImageUnit.sprite	= SingletonMonoBehaviour<GameSystem>.I.GetSpriteAtlas( img_path, img_name );

        WrappingText.SetLanguageText( m_TextName,	pChara.GetCharaName() );

        // Level gauge: Lv against DF.MAX_LV and Exp4 against 100, with add_exp passed as the
        // pending amount.
        m_InfoChild.SetParam4( BaseIconLabel.PARAM_LV		, SystemTextLabel.TXT_INFO_LABEL_LV,
                                   pChara.s.Lv			, DF.MAX_LV	,
                                   pChara.s.Exp4		, 100,
                                   SetColorLabel.COLOR_GAUGE_YELLOW, add_exp );

        m_InfoChildJob[0].SetParam( pChara.GetJobInfo( pChara.GetMainJob() ), false, add_jp1 );
        m_InfoChildJob[0].SetSelect( false );

        // Below DF.SUB_JOB_OPEN the sub job row is locked and add_jp2 is not shown.
        if( pChara.s.Lv < DF.SUB_JOB_OPEN )
        {
            m_InfoChildJob[1].SetLock();
        }
        else
        {
            m_InfoChildJob[1].SetParam( pChara.GetJobInfo( pChara.GetSubJob() ), false, add_jp2 );
        }
        m_InfoChildJob[1].SetSelect( false );

		// Each flag is cleared before its effect plays, so a later redraw of the same character
		// does not replay it; effect slots 0, 1 and 2 match Exp, main Jp and sub Jp.
		if( pChara.ResultExpLvup )
		{
			pChara.ResultExpLvup	= false;
			m_InfoChildEffect[0].Play();
			SingletonMonoBehaviour<SoundManager>.I.PlaySE( 4 );
		}

		if( pChara.ResultJp1Lvup )
		{
			pChara.ResultJp1Lvup	= false;
			m_InfoChildEffect[1].Play();
			SingletonMonoBehaviour<SoundManager>.I.PlaySE( 4 );
		}

		if( pChara.ResultJp2Lvup )
		{
			pChara.ResultJp2Lvup	= false;
			m_InfoChildEffect[2].Play();
			SingletonMonoBehaviour<SoundManager>.I.PlaySE( 4 );
		}
	}
}
