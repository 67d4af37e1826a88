/*
 * Shows an animated name banner with L and R key icons on either side. The text can be a skill,
 * item or job name and is always white. Awake makes the animation ignore time scale and hides the
 * banner. StartAnimation only plays when the start animation is not already the current one, and
 * EndAnimation only plays after the start animation, so repeated calls do not restart either one.
 * SetAnimation swaps which pair of animations those two calls use.
 */
using UnityEngine.UI;

using UnityEngine;
using lorriMex;
using TMPro;

public class UISkillName : MonoBehaviour
{
    [SerializeField] UIAnimation m_UIAnimation = null;

    [SerializeField] Image m_ImageL = null;
    [SerializeField] Image m_ImageR = null;

    [SerializeField] TextMeshProUGUI m_TextName = null;

    eUIAnimation m_StartAnimation = eUIAnimation.MOVE_UP_IN;
    eUIAnimation m_EndAnimation = eUIAnimation.MOVE_UP_OUT;

    // 起動
    void Awake()
    {
        // This is set before SetDisable, so the banner begins hidden.
        m_UIAnimation.SetTimeScaleEnable(false);
        SetDisable();
    }

    // 非表示にする
    public void SetDisable()
    {
        SetLRActive(false);
        m_UIAnimation.SetDisable();
    }

    // アニメーション設定
    public void SetAnimation(eUIAnimation start, eUIAnimation end)
    {
        m_StartAnimation = start;
        m_EndAnimation = end;
    }


    // ＬＲのアクティブ状態を設定
    public void SetLRActive(bool flag)
    {
        m_ImageL.enabled = flag;
        m_ImageR.enabled = flag;
        // The icons come from whatever is bound to L1 and R1, and flag is passed along with them.
        WrappingImage.SetIcon(m_ImageL, DF.GetKeyIcon(eKeyConfig.L1), flag);
        WrappingImage.SetIcon(m_ImageR, DF.GetKeyIcon(eKeyConfig.R1), flag);
    }

    // アニメーション開始
    public void StartAnimation()
    {
        // Stops the entry animation from restarting when it is already the current one.
        if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_StartAnimation);
        }
    }

    // アニメーション終了
    public void EndAnimation()
    {
        // Plays the exit animation only when the entry animation was the last one started.
        if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_EndAnimation);
        }
    }

    public void SetParam(SkillLabel skill_label)
    {
        WrappingText.SetLanguageText(m_TextName, GlobalParam.I.GetSkillName(skill_label), SetColorLabel.COLOR_TXT_WHITE);
    }

    public void SetParam(ItemLabel item_label)
    {
        Item pWorkData = ExcelDBController.GetData(item_label);
        WrappingText.SetLanguageText(m_TextName, pWorkData.ItemName, SetColorLabel.COLOR_TXT_WHITE);
    }

    public void SetParam(JobLabel job_label)
    {
        Job pWorkData = ExcelDBController.GetData(job_label);
        WrappingText.SetLanguageText(m_TextName, pWorkData.JobName, SetColorLabel.COLOR_TXT_WHITE);
    }
}
