/*
 * Shows one job row of a unit info panel: an icon, a job name, a rank number with an optional
 * gained-JP tag, and a gauge of progress toward the next rank. SetParam picks one of three
 * layouts: an empty row, a unique-job row with only name and icon, or a full row with rank and
 * gauge. SetLock shows a gray locked row with the rank texts and gauge hidden. SetSelect toggles
 * the highlight window separately from the content.
 */
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIUnitInfo01_ChildJob : MonoBehaviour
{
    [SerializeField]
    private UISelectAnimation m_SelectWindow;
    [SerializeField]
    private TextMeshProUGUI m_TextJobRankLabel;
    [SerializeField]
    private TextMeshProUGUI m_TextJobRankNum;
    [SerializeField]
    private TextMeshProUGUI m_TextJobRankAddJp;
    [SerializeField]
    private TextMeshProUGUI m_TextJobName;
    [SerializeField]
    private Image m_ImageIcon;

    [SerializeField]
    private UIGauge m_UIGauge;
  
    public void SetSelect( bool flag )
    {
        m_SelectWindow.SetActive(flag);
    }

    // ジョブの情報を設定
    public void SetParam( CharaJobInfo pJobInfo , bool unique, int add_jp = 0 )
    {
        // 職業情報がなければ0
        int rank = 0;
        if (pJobInfo != null)
        {
            rank = pJobInfo.Rank4; 
        }

        // ユニークジョブなら表示ランクを1にしておく
        if (unique)
        {
            // Forcing rank 1 lets a unique job pass the rank <= 0 test below even when Rank4 is 0;
            // a null pJobInfo or JobLabel.NONE still gets the empty row.
            rank = 1;
        }

        if (pJobInfo == null || pJobInfo.JobLabel == JobLabel.NONE || rank <= 0)
        {
            // 設定するジョブがない
            WrappingImage.SetIcon(m_ImageIcon, BaseIconLabel.ICON_NONE, true);
            WrappingText.SetLanguageText(m_TextJobName, SystemTextLabel.TXT_COMMON_NONE_SHORT, SetColorLabel.COLOR_TXT_GRAY, true);
            
            m_TextJobRankLabel.enabled = false;
            m_TextJobRankNum.enabled = false;
            m_TextJobRankAddJp.enabled = false;

            m_UIGauge.SetActive(false);

            return;
        }

        // ジョブの情報取得
        Job pJobData = ExcelDBController.GetData(pJobInfo.JobLabel);

        // アイコンを設定
        WrappingImage.SetIcon(m_ImageIcon, pJobData.IconName, true);

        // 名前を設定
        WrappingText.SetLanguageText(m_TextJobName, pJobData.JobName, SetColorLabel.COLOR_TXT_BASE, true);

        // A unique job stops here with only icon and name, so none of the JP lookups below run for
        // it.
        if( unique )
        {
            // ユニークジョブはランク、Jpを表示しない
            m_TextJobRankLabel.enabled = false;
            m_TextJobRankNum.enabled =false;
            m_TextJobRankAddJp.enabled = false;
            
            m_UIGauge.SetActive(false);
            return;
        }

        // ゲージの値を設定
        int nowParam = 1;
        int nextParam = 1;
        // At or above DF.JOB_RANK_MAX the gauge stays at 1 of 1, shown full. Otherwise nowJp is
        // the NextJp entry at rank-1 and nextJp the entry at rank, so the gauge shows JP earned
        // within the current rank; e.g. rank 2 with NextJp[1]=100, NextJp[2]=300 and Jp7=180 gives
        // 80 of 200.
        if (rank < DF.JOB_RANK_MAX)
        {
            int nowJp = 0;
            int nextJp = 0;
            
            if (rank > 0)
            {
                nowJp = ExcelDBController.GetData(pJobData.JobRank).NextJp[rank - 1];
            }

            if( rank < DF.JOB_RANK_MAX )
            {
                nextJp = ExcelDBController.GetData(pJobData.JobRank).NextJp[ rank ];
            }

            nowParam = pJobInfo.Jp7 - nowJp;
            nextParam = nextJp - nowJp;
        }

        // 現在のジョブランクを設定
        m_TextJobRankLabel.enabled = true;
        // The +JP tag is shown only for a positive add_jp, though its text is written in either
        // case.
        m_TextJobRankAddJp.enabled = add_jp > 0;

        WrappingText.SetNum(m_TextJobRankNum, rank, true);

        m_TextJobRankAddJp.SetText("+{0}", add_jp);

        m_UIGauge.SetColor(SetColorLabel.COLOR_GAUGE_YELLOW);
        m_UIGauge.SetGauge(nowParam, nextParam);
    }

    // ロック表示
    public void SetLock()
    {
        WrappingImage.SetIcon(m_ImageIcon, BaseIconLabel.COMMON_LOCK, true);
        WrappingText.SetLanguageText(m_TextJobName, SystemTextLabel.TXT_INFO_MES_JOB_LOCK, SetColorLabel.COLOR_TXT_GRAY, true);

        m_TextJobRankLabel.enabled = false;
        m_TextJobRankNum.enabled = false;
        m_TextJobRankAddJp.enabled = false;

        m_UIGauge.SetActive(false);
    }
}
