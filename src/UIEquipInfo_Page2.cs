/*
 * Fills the second page of the equipment info panel with a grid of job cells and the equipment's
 * help text. SetParam hides every cell, then shows one cell for each entry of the equipment's Job
 * flags, using the job at the same index in GlobalParam's DOGList. A job the player lacks appears
 * as a question mark, and the flag dims jobs that cannot equip the item.
 */
using UnityEngine;
using TMPro;
using lorriMex;

// 装備品情報画面子要素
public class UIEquipInfo_Page2 : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup m_CanvasGroup;

    [SerializeField]
    private UIEquipInfo_Child03[] m_Limit = new UIEquipInfo_Child03[31]; // 装備条件窓
    [SerializeField]
    private UIWindowName m_LimitWindowName;
    [SerializeField]
    private UIWindowName m_HelpWindowName;
    [SerializeField]
    private TextMeshProUGUI m_TextHelp;     // 説明文
    [SerializeField]
    private UIChangePage_Button m_ChangePageButton;    // Pageボタン

    private rLanguageText m_LanguageText = new rLanguageText();

    // --------------------------

    void Awake()
    {
        m_ChangePageButton.Initialize(2);
    }

    public void SetActive(bool flag)
    {
        m_CanvasGroup.alpha = flag ? 1 : 0;
    }

    // 情報設定（アイテム）
    public void SetParam(EquipLabel equip_label)
    {
        SetActive(true);

        // Marks page 1 on the two-page button.
        m_ChangePageButton.SetSelect(1);
        m_ChangePageButton.SetEnable(true);

        Equip equip_data = ExcelDBController.GetData(equip_label);

        // 職業窓
        m_LimitWindowName.Initialize(SystemTextLabel.TXT_INFO_NAME_EQUIP_LIMIT);
        for (int i=0; i<m_Limit.Length; i++)
        {
            m_Limit[i].SetActive(false);
        }
        int num = 0;
        // Index i reads equip_data.Job and DOGList, and num always equals i when indexing m_Limit.
        // All three must therefore hold at least equip_data.Job.Length entries.
        for (int i = 0; i < equip_data.Job.Length; i++)
        {
            JobLabel job_label = GlobalParam.I.job.DOGList[i];
            if (GlobalParam.I.job.GetJobFlag(job_label) == false)
            {
                // プレイヤーが所持していない職業
                m_Limit[num].SetParamNone(equip_data.Job[i]);
            }
            else
            {
                // プレイヤーが所持している職業
                m_Limit[num].SetParam(job_label, equip_data.Job[i]);
            }
            num ++;
        }

        // ヘルプ
        m_HelpWindowName.Initialize(SystemTextLabel.TXT_INFO_NAME_HELP);
        WrappingText.SetLanguageText(m_TextHelp, equip_data.EquipInfo, true);
    }
}
