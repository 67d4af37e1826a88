/*
 * Shows a lock badge between two skill-tree nodes. Initialize reads two one-based node numbers
 * from the parent's name. SetParam maps those numbers to the job's skills and checks whether
 * either skill lists the other as an opening requirement. The badge then shows the required level
 * until the character reaches it. Initialize must run before SetParam; otherwise no stays at its
 * zeros and the badge hides.
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UISkillTree_Lock : MonoBehaviour
{
    // 有効・無効
    [SerializeField] CanvasGroup m_CanvasGroup = null;

    // レベル
    [SerializeField] TextMeshProUGUI m_TextLv = null;

    // アイコン
    [SerializeField] Image m_icon = null;

    public int[] no = new int[2];

    public void Initialize()
    {
        no[0] = -1;
        no[1] = -1;

        // 名前加工
        string name = transform.parent.name;
        string[] array = name.Split('_');

        // Example: a parent named "3_5" gives no = {3, 5}. A name without an underscore makes
        // array[1] throw, and a part that is not a number makes int.Parse throw.
        no[0] = int.Parse(array[0], System.Globalization.CultureInfo.InvariantCulture);
        no[1] = int.Parse(array[1], System.Globalization.CultureInfo.InvariantCulture);
    }

    // ******************************************
    // 非アクティブ
    // ******************************************
    public void SetDisable()
    {
        // フレーム制御
        m_CanvasGroup.alpha = 0;

    }


    public void SetParam(CharaInfo pChara, JobLabel job_Label)
    {
        // A value of zero or below means there is no pair, so the badge is hidden.
        if (no[0] <= 0 || no[1] <= 0)
        {
            SetDisable();
            return;
        }

        Job pInfoJob = ExcelDBController.GetData(job_Label);

        // The node numbers are one-based, so one is subtracted to index the job's Skill array.
        SkillLabel skill_L = pInfoJob.Skill[no[0] - 1];
        SkillLabel skill_R = pInfoJob.Skill[no[1] - 1];

        Skill db_skill_L = GlobalParam.I.GetSkillFunc(skill_L).GetDB();
        Skill db_skill_R = GlobalParam.I.GetSkillFunc(skill_R).GetDB();

        // The left skill's requirements are checked first, and the first match decides the result.
        for (int i = 0; i < db_skill_L.SkillOpenID.Length; i++)
        {
            // リンクしている
            if (db_skill_L.SkillOpenID[i] == skill_R)
            {
                var workbase = pChara.GetCharaSkillInfo(skill_R);
                if (workbase != null)
                {
                    // Example: a required level of 3 with Lv4 at 3 means the requirement is met
                    // and the badge hides. With Lv4 at 2, or no skill info at all, the badge shows
                    // 3.
                    if (db_skill_L.SkillOpenLv[i] <= workbase.Lv4)
                    {
                        SetDisable();
                        return;
                    }
                }
                m_CanvasGroup.alpha = 1;
                WrappingImage.SetIcon(m_icon, BaseIconLabel.COMMON_LOCK);
                WrappingText.SetNum(m_TextLv, db_skill_L.SkillOpenLv[i]);
                return;
            }
        }

        // This is the same check with the roles reversed, reached only when the left skill does
        // not list the right one.
        for (int i = 0; i < db_skill_R.SkillOpenID.Length; i++)
        {
            // リンクしている
            if (db_skill_R.SkillOpenID[i] == skill_L)
            {
                var workbase = pChara.GetCharaSkillInfo(skill_L);
                if (workbase != null)
                {
                    if (db_skill_R.SkillOpenLv[i] <= workbase.Lv4)
                    {
                        SetDisable();
                        return;
                    }
                }
                m_CanvasGroup.alpha = 1;
                WrappingImage.SetIcon(m_icon, BaseIconLabel.COMMON_LOCK);
                WrappingText.SetNum(m_TextLv, db_skill_R.SkillOpenLv[i]);
                return;
            }
        }
        // Neither skill requires the other, so no lock is drawn.
        SetDisable();
    }
}
