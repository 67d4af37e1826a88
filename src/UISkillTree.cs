/*
 * Draws one job's skill tree for a character. Initialize stores the character, the job and the
 * money-check flag. It fills each child node from the job's Skill list by index and refreshes
 * every lock badge, then clears the selection and hides the tree. ViewUpdate repeats the fill
 * using that stored state and restores the highlight. SetPos moves the single highlight from one
 * node to another. Node i always shows Skill[i], so the job's Skill array needs at least as many
 * entries as m_ChildList.
 */
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class UISkillTree : MonoBehaviour
{
    // 子
    [SerializeField] List<UISkillTree_Child> m_ChildList = new List<UISkillTree_Child>();

    // 矢印用
    [SerializeField] List<UISkillTree_Link> m_LinkList = new List<UISkillTree_Link>();

    // 鍵アイコン
    [SerializeField] List<UISkillTree_Lock> m_LockList = new List<UISkillTree_Lock>();

    /// <summary>
    /// -1 means no node is highlighted; any other value is an index into m_ChildList.
    /// </summary>
    int m_SelectPos = -1;

    // アニメーション
    [SerializeField] private UIAnimation m_UIAnimation = null;
    eUIAnimation m_StartAnimation = eUIAnimation.ALPHA_IN;
    eUIAnimation m_EndAnimation = eUIAnimation.ALPHA_OUT;

    // 現在セットされている職業
    JobLabel m_JobLabel;

    // 現在のデータ
    CharaInfo m_CharaInfo;

    // お金計算
    bool m_MoneyCheck;

    // 初期化
    public void Initialize(CharaInfo pChara, JobLabel job_Label, bool money_check)
    {
        m_JobLabel = job_Label;
        m_CharaInfo = pChara;

        m_MoneyCheck = money_check;

        Job pInfoJob = ExcelDBController.GetData(m_JobLabel);

        // 項目編集
        for (int i = 0; i < m_ChildList.Count; i++)
        {
            // A skill the character has no info for is shown at level 0.
            CharaSkillInfo skill_info = m_CharaInfo.GetCharaSkillInfo(pInfoJob.Skill[i]);
            int skill_money_cost = m_CharaInfo.GetSkillUpgradeCost(pInfoJob.Skill[i]);
            int skill_lv = 0;
            if (skill_info != null)
            {
                // Lv4 is the value shown as the node's current level.
                skill_lv = skill_info.Lv4;
            }
            // Passes the same money-check flag that was stored in m_MoneyCheck, so ViewUpdate
            // later draws the node the same way.
            m_ChildList[i].SetParam(pInfoJob.Skill[i], skill_lv, m_CharaInfo.GetSkillOpenFlag(pInfoJob.Skill[i]), money_check, skill_money_cost);
        }

        // 鍵編集
        for (int i = 0; i < m_LockList.Count; i++)
        {
            m_LockList[i].SetParam(m_CharaInfo, m_JobLabel);
        }

        // アニメーション
        m_SelectPos = -1;
        // Resets the animation so the tree starts hidden; StartAnimation has to be called to show
        // it.
        m_UIAnimation.SetTimeScaleEnable(false);
        m_UIAnimation.SetDisable();
    }

    // 表示更新
    public void ViewUpdate()
    {
        Job pInfoJob = ExcelDBController.GetData(m_JobLabel);

        // 項目編集
        for (int i = 0; i < m_ChildList.Count; i++)
        {
            CharaSkillInfo skill_info = m_CharaInfo.GetCharaSkillInfo(pInfoJob.Skill[i]);
            int skill_money_cost = m_CharaInfo.GetSkillUpgradeCost(pInfoJob.Skill[i]);
            int skill_lv = 0;
            if (skill_info != null)
            {
                skill_lv = skill_info.Lv4;
            }
            m_ChildList[i].SetParam(pInfoJob.Skill[i], skill_lv, m_CharaInfo.GetSkillOpenFlag(pInfoJob.Skill[i]), m_MoneyCheck, skill_money_cost);
        }

        // 鍵編集
        for (int i = 0; i < m_LockList.Count; i++)
        {
            m_LockList[i].SetParam(m_CharaInfo, m_JobLabel);
        }

        // Each child's SetParam clears its highlight, so the selected node has to be highlighted
        // again here.
        if (m_SelectPos >= 0) {
            m_ChildList[m_SelectPos].SetSelect(true);
        }
    }

    // 選択位置設定
    public void SetPos(int pos)
    {
        // The old highlight is turned off first so that only one node stays selected.
        if (m_SelectPos >= 0)
        {
            m_ChildList[m_SelectPos].SetSelect(false);
        }
        m_ChildList[pos].SetSelect(true);
        m_SelectPos = pos;
    }

    // リンク情報取得
    public UISkillTree_Link GetLink(int pos)
    {
        // pos is used directly as an index with no range check.
        return m_LinkList[pos];
    }

    // スキルラベル取得
    public SkillLabel GetSkillLabel(int pos)
    {
        // The job record is read again here rather than cached.
        return ExcelDBController.GetData(m_JobLabel).Skill[pos];
    }

    // アニメーション開始
    public void StartAnimation(bool animation_skip)
    {
        // With skip set, the animation is started and then jumped straight to its end.
        if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_StartAnimation);
            if (animation_skip == true)
            {
                m_UIAnimation.Skip();
            }
        }
    }

    // アニメーション終了
    public void EndAnimation()
    {
        if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_EndAnimation);
        }
    }

    /// <summary>
    /// Finds the centre of a RectTransform from its size, pivot and lossy scale. Example:
    /// position.x 300 and localPosition.x 100 give an offset of 200. With a width of 50, pivot 0
    /// and scale 1, the edges are 300 and 350, so x is 325. With pivot 0.5 the result equals the
    /// transform's own position.
    /// </summary>
    private Vector2 GetPos(RectTransform rt)
    {
        var x0 = rt.transform.position.x - rt.transform.localPosition.x;
        var y0 = rt.transform.position.y - rt.transform.localPosition.y;

        var x1 = rt.transform.localPosition.x - rt.sizeDelta.x * rt.pivot.x * rt.transform.lossyScale.x + x0;
        var x2 = rt.transform.localPosition.x + rt.sizeDelta.x * (1 - rt.pivot.x) * rt.transform.lossyScale.x + x0;
        var y1 = rt.transform.localPosition.y - rt.sizeDelta.y * rt.pivot.y * rt.transform.lossyScale.y + y0;
        var y2 = rt.transform.localPosition.y + rt.sizeDelta.y * (1 - rt.pivot.y) * rt.transform.lossyScale.y + y0;

        var x = (x1 + x2) / 2;
        var y = (y1 + y2) / 2;

        return new Vector2(x, y);
    }
}
