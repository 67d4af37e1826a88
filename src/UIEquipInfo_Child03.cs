/*
 * One job cell in the equipment-limit grid. SetParam shows a job's icon and short name, and
 * SetParamNone shows a question icon with the name hidden. In both, a false equip_flag drops the
 * shown parts to half alpha, so jobs that cannot equip the item look dimmed.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using lorriMex;

// 装備品情報画面用子要素
public class UIEquipInfo_Child03 : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup m_HideObject;

    [SerializeField]
    private Image m_Icon;      // 職業のアイコン
    [SerializeField]
    private TextMeshProUGUI m_TextParam;  // 職業の短名

    private rLanguageText m_LanguageText = new rLanguageText();

    // --------------------------

    public void SetActive(bool flag)
    {
        m_HideObject.alpha = flag ? 1 : 0;
    }

    // パラメータ設定関数
    public void SetParam(JobLabel job_label, bool equip_flag)
    {
        SetActive(true);

        Job job_data = ExcelDBController.GetData(job_label);

        // アイコン設定
        WrappingImage.SetIcon(m_Icon, job_data.IconName, true);
        // Alpha is 1.0 when the job can equip the item and 0.5 otherwise; the name below gets the
        // same alpha.
        RLib.SetAlpha(m_Icon, equip_flag? 1.0f : 0.5f);

        // 短名
        WrappingText.SetLanguageText(m_TextParam, job_data.ShortName, true);
        RLib.SetAlpha(m_TextParam, equip_flag? 1.0f : 0.5f);
    }

    // 職業条件なしの時専用
    public void SetParamNone(bool equip_flag)
    {
        SetActive(true);

        // アイコン設定
        WrappingImage.SetIcon(m_Icon, BaseIconLabel.COMMON_QUESTION, true);
        RLib.SetAlpha(m_Icon, equip_flag? 1.0f : 0.5f);

        // 短名
        m_TextParam.enabled = false;
    }
}
