/*
 * Job info panel with three pages, shown and hidden by its UIAnimation. SetParam closes the panel
 * when asked for the character's own unique job. Otherwise it opens the panel, shows only the
 * requested page and fills it from the character and the job. A job that is not yet open jumps to
 * page 2 unless lock_view is set.
 */
using UnityEngine;
using lorriMex;

// 職業情報画面
public class UIJobInfo : MonoBehaviour
{
    [SerializeField]
    private UIAnimation m_UIAnimation;
    [SerializeField]
    private UIJobInfo_Page1 m_Page1;
    [SerializeField]
    private UIJobInfo_Page2 m_Page2;
    [SerializeField]
    private UIJobInfo_Page3 m_Page3;

    private eUIAnimation m_StartAnimation = eUIAnimation.MOVE_RIGHT_IN;
    private eUIAnimation m_EndAnimation = eUIAnimation.MOVE_RIGHT_OUT;

    // -------------------------

    void Awake()
    {
        m_UIAnimation.SetTimeScaleEnable(false);
    }

    // 機能無効
    public void SetDisable()
    {
        m_UIAnimation.SetDisable();
        m_Page1.SetActive(false);
        m_Page2.SetActive(false);
        m_Page3.SetActive(false);
    }

    // 出現演出開始
    public void StartAnimation()
    {
        if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_StartAnimation);
        }
    }

    // 終了演出開始
    public void EndAnimation()
    {
        if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_EndAnimation);
        }
    }

    // 情報設定（キャラ）
    public void SetParam(CharaInfo pCharaInfo, JobLabel job_label, int page, bool lock_view = false)
    {
        // For the character's unique job, the close animation plays and no page is filled.
        if (pCharaInfo.GetUniqueJob() == job_label)
        {
            EndAnimation();
            return;
        }
        StartAnimation();

        // 未習得の職業の場合3ページ目を開く
        if (pCharaInfo.GetUniqueJob() != job_label
         && lock_view == false
         && pCharaInfo.CheckJobOpen(job_label) == false)
        {
            // Forced to page 2 when the job is not open and lock_view is off; with lock_view set,
            // the caller's page is kept.
            page = 2;
        }

        // A page value other than 0, 1 or 2 hides every page and fills none.
        m_Page1.SetActive(page==0);
        m_Page2.SetActive(page==1);
        m_Page3.SetActive(page==2);
        if (page==0)
        {
            m_Page1.SetParam(pCharaInfo, job_label, lock_view);
        }
        if (page==1)
        {
            m_Page2.SetParam(pCharaInfo, job_label, lock_view);
        }
        if (page==2)
        {
            m_Page3.SetParam(pCharaInfo, job_label, lock_view);
        }
    }
}
