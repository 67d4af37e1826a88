/*
 * Fills the job rank page of the job info window. It shows the character's rank in the job, a JP
 * progress bar toward the next rank, and two rows listing the jobs needed to unlock this one. The
 * rank decides whether the JP group is shown. That group's alpha is then read back to decide
 * whether to fill it.
 */
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIJobInfo_Page3 : MonoBehaviour
{
	[Header("▼ JpInfoGroup")]
	[SerializeField] private TextMeshProUGUI m_TextRankLabel = null;
	[SerializeField] private TextMeshProUGUI m_TextRankNum = null;
	[SerializeField] private CanvasGroup m_CanvasGroupJp = null;
	[SerializeField] private Image m_IconJp = null;
	[SerializeField] private TextMeshProUGUI m_TextJpLabel = null;
	[SerializeField] private TextMeshProUGUI m_TextJpNow = null;
	[SerializeField] private TextMeshProUGUI m_TextJpMax = null;
	[SerializeField] private UIGauge m_GaugeJp = null;

	[Header("▼ UnLockGroup")]
	[SerializeField] private UIJobInfo_Child[] m_ChildUnlock = new UIJobInfo_Child[2];
	[SerializeField] private UIWindowName m_WindowNameUnlock = null;

	[SerializeField] private CanvasGroup m_CanvasGroup = null;
	[SerializeField] private UIWindowName m_WindowNameJob = null;
	[SerializeField] private UIChangePage_Button m_ChangePageButton = null;

	void Awake()
	{
		m_ChangePageButton.Initialize((int)eJobInfo_PageLabel.MAX);
	}

	public void SetActive( bool flag)
	{
		m_CanvasGroup.alpha = flag ? 1 : 0;
	}

	public void SetParam(CharaInfo pCharaInfo , JobLabel job_label, bool lock_view )
	{
		m_ChangePageButton.SetSelect( (int)eJobInfo_PageLabel.PAGE_3 );
		m_ChangePageButton.SetEnable( lock_view || pCharaInfo.GetUniqueJob() == job_label || pCharaInfo.CheckJobOpen( job_label ) );
		Job pJobDB = ExcelDBController.GetData( job_label );
		CharaJobInfo pCharaJobInfo = pCharaInfo.GetJobInfo( job_label );

		m_WindowNameJob.Initialize( SystemTextLabel.TXT_INFO_NAME_JOB_JP);

		WrappingText.SetLanguageText( m_TextRankLabel , SystemTextLabel.TXT_INFO_LABEL_JOB_RANK , true);

		// A rank of 0 or below shows the none text. A rank of 5 or above shows the number with no
		// JP group. Ranks 1 to 4 show the number with the JP group.
		if ( pCharaJobInfo.Rank4 <= 0)
		{
			WrappingText.SetLanguageText( m_TextRankNum , SystemTextLabel.TXT_COMMON_NONE_ONE , true);
			m_CanvasGroupJp.alpha = 0.0f;
		}
		else
		if ( pCharaJobInfo.Rank4 >= 5 )
		{
			WrappingText.SetNum( m_TextRankNum , pCharaJobInfo.Rank4 , true);
			m_CanvasGroupJp.alpha = 0.0f;
		}
		else
		{
			WrappingText.SetNum( m_TextRankNum , pCharaJobInfo.Rank4 , true);
			m_CanvasGroupJp.alpha = 1.0f;
		}
		// (3)JP
		if ( m_CanvasGroupJp.alpha == 1.0f)
		{
			// This block runs only for ranks 1 to 4, the only case that sets the JP group's alpha
			// to 1.
			WrappingImage.SetIcon( m_IconJp , BaseIconLabel.PARAM_JP , true);
			WrappingText.SetLanguageText( m_TextJpLabel , SystemTextLabel.TXT_INFO_LABEL_JP , true);

			int jp_now = 0;
			int jp_max = 0;

			if ( pCharaJobInfo.Rank4 > 0)
			{
				// NextJp holds cumulative JP thresholds by rank. The bar shows JP earned since the
				// current rank's threshold against the span to the next threshold. Example: rank
				// 2, NextJp[1]=100, NextJp[2]=300 and Jp7=150 give 50 of 200.
				jp_now = ExcelDBController.GetData( pJobDB.JobRank ).NextJp[ pCharaJobInfo.Rank4 - 1];
			}

			if ( pCharaJobInfo.Rank4 < DF.JOB_RANK_MAX)
			{
				// The next rank's threshold is read only below JOB_RANK_MAX; otherwise jp_max
				// stays 0.
				jp_max = ExcelDBController.GetData( pJobDB.JobRank ).NextJp[ pCharaJobInfo.Rank4 ];

			}

			int jp_param_now = pCharaJobInfo.Jp7 - jp_now;
			int jp_param_max = jp_max - jp_now;

			WrappingText.SetNum( m_TextJpNow , jp_param_now , true);
			WrappingText.SetNum( m_TextJpMax , jp_param_max , true);
			m_GaugeJp.SetColor( SetColorLabel.COLOR_GAUGE_YELLOW);
			m_GaugeJp.SetGauge( jp_param_now , jp_param_max);
		}

		m_WindowNameUnlock.Initialize( SystemTextLabel.TXT_INFO_NAME_JOB_UNLOCK );

		// These rows show slots 0 and 1 of the job's unlock requirements. A slot with no job hides
		// its row.
		m_ChildUnlock[0].SetParam(pCharaInfo , job_label , 0 , lock_view);
		m_ChildUnlock[1].SetParam(pCharaInfo , job_label , 1 , lock_view);
	}
}
