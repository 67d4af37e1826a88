/*
 * Fills the first page of the job info window with the job's help text and a grid of growth-rate
 * icons, one per stat. Awake sizes the shared page-switch button to the page count before any
 * SetParam call marks page 1 as selected. SetActive shows or hides the page through its canvas
 * group alpha alone.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using lorriMex;

public class UIJobInfo_Page1 : MonoBehaviour
{
	[EnumListLabel(typeof(eJobInfo_Page1Param))]
	[SerializeField] private UIJobInfo_ParamIcon[] m_Param = new UIJobInfo_ParamIcon[(int)eJobInfo_Page1Param.MAX];
	[SerializeField] private CanvasGroup m_CanvasGroup = null;
	[SerializeField] private UIWindowName m_WindowName = null;
	[SerializeField] private UIChangePage_Button m_ChangePageButton = null;
	[SerializeField] private TextMeshProUGUI m_TextHelp = null;

	void Awake()
	{
		m_ChangePageButton.Initialize((int)eJobInfo_PageLabel.MAX);
	}

	public void SetActive( bool flag)
	{
		m_CanvasGroup.alpha = flag ? 1 : 0;
	}

	public void SetParam(CharaInfo pCharaInfo , JobLabel job_label , bool lock_view )
	{
		m_ChangePageButton.SetSelect( (int)eJobInfo_PageLabel.PAGE_1 );
		// Page switching is allowed when lock_view is set, when the job is the character's unique
		// job, or when the character has opened the job.
		m_ChangePageButton.SetEnable( lock_view || pCharaInfo.GetUniqueJob() == job_label || pCharaInfo.CheckJobOpen( job_label ) );
		Job pJobDB = ExcelDBController.GetData( job_label );

		m_WindowName.Initialize( SystemTextLabel.TXT_INFO_NAME_GROW );
		WrappingText.SetLanguageText( m_TextHelp , pJobDB.JobInfoText , true);
		// Each slot is indexed by its stat enum, so the inspector array needs one entry for every
		// eJobInfo_Page1Param value below MAX. Each slot turns its grow-rate label into an icon.
		m_Param[(int)eJobInfo_Page1Param.HP].SetParam(BaseIconLabel.PARAM_HP,			pJobDB.GrowRateHP);
		m_Param[(int)eJobInfo_Page1Param.MP].SetParam(BaseIconLabel.PARAM_MP,			pJobDB.GrowRateMP);
		m_Param[(int)eJobInfo_Page1Param.ATK].SetParam(BaseIconLabel.PARAM_ATK,		pJobDB.GrowRateATK);
		m_Param[(int)eJobInfo_Page1Param.DEF].SetParam(BaseIconLabel.PARAM_DEF,		pJobDB.GrowRateDEF);
		m_Param[(int)eJobInfo_Page1Param.MAT].SetParam(BaseIconLabel.PARAM_MAT,		pJobDB.GrowRateMAT);
		m_Param[(int)eJobInfo_Page1Param.MDF].SetParam(BaseIconLabel.PARAM_MDF,		pJobDB.GrowRateMDF);
		m_Param[(int)eJobInfo_Page1Param.HIT].SetParam(BaseIconLabel.PARAM_HIT,		pJobDB.GrowRateHIT);
		m_Param[(int)eJobInfo_Page1Param.AVD].SetParam(BaseIconLabel.PARAM_AVD,		pJobDB.GrowRateAVD);
		m_Param[(int)eJobInfo_Page1Param.SPD].SetParam(BaseIconLabel.PARAM_SPD,		pJobDB.GrowRateSPD);
		m_Param[(int)eJobInfo_Page1Param.MPR].SetParam(BaseIconLabel.PARAM_MPR,		pJobDB.GrowRateMPR);
		m_Param[(int)eJobInfo_Page1Param.MOV].SetParam(BaseIconLabel.PARAM_MOV,		pJobDB.GrowRateMOV);
		m_Param[(int)eJobInfo_Page1Param.JMP].SetParam(BaseIconLabel.PARAM_JMP,		pJobDB.GrowRateJMP);
	}
}
