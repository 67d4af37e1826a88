/*
 * Fills one row of a job's unlock requirements. It reads the required job and rank at a given slot
 * of the job table, and hides the row when that slot holds no job. Otherwise it shows the required
 * job's name and icon in a state set by the character's progress, and the character's rank in that
 * job against the rank needed. Page 3 of the job info window fills one row for each of slots 0 and
 * 1.
 */
using UnityEngine;
using TMPro;
using lorriMex;
using UnityEngine.UI;

public class UIJobInfo_Child : MonoBehaviour
{
	[SerializeField] private CanvasGroup m_CanvasGroup = null;
	[SerializeField] private Image m_IconImage = null;
	[SerializeField] private TextMeshProUGUI m_TextName = null;
	[SerializeField] private TextMeshProUGUI m_TextParamNow = null;
	[SerializeField] private TextMeshProUGUI m_TextParamNeed = null;

	/// <summary>
	/// Fills one requirement slot: the job at index pos of job_label's JobOpen list, which
	/// job_label needs, and the rank of it that opening job_label takes.
	/// </summary>
	public void SetParam(CharaInfo pCharaInfo, JobLabel job_label , int pos , bool lock_view)
	{
		Job JobDB = ExcelDBController.GetData( job_label );
		// JobOpen and JobOpenRank are read as parallel arrays, so pos must be a valid index into
		// both.
		JobLabel open_job_label = JobDB.JobOpen[pos];
		int open_rank = JobDB.JobOpenRank[pos];

		if (open_job_label == JobLabel.NONE)
		{
			// The row is hidden by alpha only and the method returns early, so the texts and icon
			// keep whatever an earlier call set.
			m_CanvasGroup.alpha = 0.0f;
			return;
		}
		else
		{
			m_CanvasGroup.alpha = 1.0f;
		}

		{
			Job pJobDB = ExcelDBController.GetData( open_job_label );
			CharaJobInfo pCharaJobInfo = pCharaInfo.GetJobInfo( open_job_label );
			bool is_view = pCharaInfo.CheckJobView(open_job_label);

			// There are three states. An opened job shows its real name and icon in base colour. A
			// job that has been seen but not opened has a grey name and a lock icon, unless
			// lock_view is set. An unseen job shows lock text and a question icon, unless
			// lock_view is set.
			if ( pCharaInfo.CheckJobOpen( open_job_label ) )
			{
				WrappingText.SetLanguageText( m_TextName , pJobDB.JobName , SetColorLabel.COLOR_TXT_BASE , true );
				WrappingImage.SetIcon( m_IconImage , pJobDB.IconName , true );
			}
			else
			if ( is_view )
			{
				WrappingText.SetLanguageText( m_TextName , pJobDB.JobName , SetColorLabel.COLOR_TXT_GRAY , true );
				if ( lock_view ) WrappingImage.SetIcon( m_IconImage , pJobDB.IconName , true );
				if ( !lock_view ) WrappingImage.SetIcon( m_IconImage , BaseIconLabel.COMMON_LOCK , true );
			}
			else
			{
				if ( lock_view ) WrappingText.SetLanguageText( m_TextName , pJobDB.JobName , SetColorLabel.COLOR_TXT_GRAY , true );
				if ( !lock_view ) WrappingText.SetLanguageText( m_TextName , SystemTextLabel.TXT_CHILD_NAME_OPERATION_LOCK , SetColorLabel.COLOR_TXT_GRAY , true );
				if ( lock_view ) WrappingImage.SetIcon( m_IconImage , pJobDB.IconName , true );
				if ( !lock_view ) WrappingImage.SetIcon( m_IconImage , BaseIconLabel.COMMON_QUESTION , true );
			}

			// Shows the rank held in the required job, red while it is below open_rank.
			WrappingText.SetNum( m_TextParamNow , pCharaJobInfo.Rank4 , pCharaJobInfo.Rank4 < open_rank ? SetColorLabel.COLOR_TXT_RED : SetColorLabel.COLOR_TXT_BASE , true);
			WrappingText.SetNum( m_TextParamNeed , open_rank , true);
		}
	}
}
