/*
 * Fills the first page of the equipment info panel from the equipment record: property rows, stat
 * bonus rows and rune-effect rows. Property rows depend on whether the slot is a weapon. Stat rows
 * are cleared, then non-zero stats are packed in a fixed order into the first free rows. Rune rows
 * differ for rare and normal equipment. SetParam also marks page 0 on the two-page button and
 * turns that button on.
 */
using UnityEngine;
using TMPro;
using lorriMex;

// 装備品情報画面子要素
public class UIEquipInfo_Page1 : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup m_CanvasGroup;

    /// <summary>
    /// Six property rows: weapons use all of them, other slots only the first.
    /// </summary>
    [SerializeField]
    private UISkillInfo_Child[] m_Property = new UISkillInfo_Child[6]; // 特性窓
    /// <summary>
    /// Stat rows are filled in order, and a stat with no free row left is not shown.
    /// </summary>
    [SerializeField]
    private UIEquipInfo_Child01[] m_Param = new UIEquipInfo_Child01[6]; // 能力補正
    /// <summary>
    /// Three rune rows: the equipment's first own effect, followed by either two more own effects
    /// or the two added runes.
    /// </summary>
    [SerializeField]
    private UIEquipInfo_Child02[] m_Rune = new UIEquipInfo_Child02[3]; // ルーン効果
    [SerializeField]
    private UIChangePage_Button m_ChangePageButton;    // Pageボタン
    [SerializeField]
    private UIWindowName m_ParamWindowName;
    [SerializeField]
    private UIWindowName m_RuneWindowName;

    private rLanguageText m_LanguageText = new rLanguageText();

    // --------------------------

    void Awake()
    {
        // Page button for two pages; SetParam selects index 0.
        m_ChangePageButton.Initialize(2);
    }

    public void SetActive(bool flag)
    {
        m_CanvasGroup.alpha = flag ? 1 : 0;
    }

    // 情報設定（アイテム）
    public void SetParam(EquipLabel equip_label,
     RuneLabel rune1_label, RuneLabel rune2_label)
    {
        SetActive(true);

        Equip equip_data = ExcelDBController.GetData(equip_label);
        m_ChangePageButton.SetSelect(0);
        m_ChangePageButton.SetEnable(true);

        // 武器系
        if (equip_data.EquipSlot == eEquipSlot.WEAPON)
        {
            // Weapons fill all six rows: type, element, range, shield use, height and dual wield.
            // Shield use and dual wield show OK or NG.
            m_Property[0].SetParam(SystemTextLabel.TXT_INFO_LABEL_TYPE,
                ExcelDBController.GetData(equip_data.EquipType).TypeName);
            m_Property[1].SetParam(SystemTextLabel.TXT_INFO_LABEL_ELEMENT,
                ExcelDBController.GetData(equip_data.ElementType).ElementTypeInfo);
            m_Property[2].SetParamLen(SystemTextLabel.TXT_INFO_LABEL_RANGE,
                equip_data.ExtentType,
                equip_data.LenMin, equip_data.LenMax,
                SetColorLabel.COLOR_TXT_BASE);
            m_Property[3].SetParam(SystemTextLabel.TXT_INFO_LABEL_SHIELD,
             equip_data.Sld ? SystemTextLabel.TXT_INFO_LABEL_OK : SystemTextLabel.TXT_INFO_LABEL_NG);
            // Height is stored in tenths, so 15 shows as "±1.5" and 0 as "±0.0".
            m_Property[4].SetParam(SystemTextLabel.TXT_INFO_LABEL_HEIGHT,
              new rLanguageText("±" + (equip_data.Height / 10f).ToString("f1")) );
            m_Property[5].SetParam(SystemTextLabel.TXT_INFO_LABEL_DOUBLE,
             equip_data.DoubleWeapon? SystemTextLabel.TXT_INFO_LABEL_OK : SystemTextLabel.TXT_INFO_LABEL_NG);
        }
        // 防具系
        else
        {
            m_Property[0].SetParam(SystemTextLabel.TXT_INFO_LABEL_TYPE, ExcelDBController.GetData(equip_data.EquipType).TypeName);
            // Other slots show only the type row, and rows 1 to 5 are hidden so data from a
            // previous weapon does not remain.
            m_Property[1].SetActive(false);
            m_Property[2].SetActive(false);
            m_Property[3].SetActive(false);
            m_Property[4].SetActive(false);
            m_Property[5].SetActive(false);
        }

        // パラメータ補正
        m_ParamWindowName.Initialize(SystemTextLabel.TXT_INFO_NAME_SPEC);
        for (int i=0; i<m_Param.Length; i++)
        {
            // Every row is cleared first, because an item with fewer stats than the last one would
            // otherwise leave old rows visible.
            m_Param[i].SetActive(false);
        }
        // num is the next free row: each non-zero stat takes it and moves it on. For example, Atk
        // 10, Def 0 and Spd 3 put Atk in row 0 and Spd in row 1. Ten stats are checked, so once
        // num reaches m_Param.Length the remaining stats are skipped.
        int num = 0;
        if (equip_data.Atk != 0 && num < m_Param.Length)
        {
            m_Param[num].SetParam(SystemTextLabel.TXT_INFO_LABEL_ATK,
             BaseIconLabel.PARAM_ATK, equip_data.Atk);
            num++;
        }
        if (equip_data.Def != 0 && num < m_Param.Length)
        {
            m_Param[num].SetParam(SystemTextLabel.TXT_INFO_LABEL_DEF,
             BaseIconLabel.PARAM_DEF, equip_data.Def);
            num++;
        }
        if (equip_data.Mat != 0 && num < m_Param.Length)
        {
            m_Param[num].SetParam(SystemTextLabel.TXT_INFO_LABEL_MAT,
             BaseIconLabel.PARAM_MAT, equip_data.Mat);
            num++;
        }
        if (equip_data.Mdf != 0 && num < m_Param.Length)
        {
            m_Param[num].SetParam(SystemTextLabel.TXT_INFO_LABEL_MDF,
             BaseIconLabel.PARAM_MDF, equip_data.Mdf);
            num++;
        }
        if (equip_data.Hit != 0 && num < m_Param.Length)
        {
            m_Param[num].SetParam(SystemTextLabel.TXT_INFO_LABEL_HIT,
             BaseIconLabel.PARAM_HIT, equip_data.Hit);
            num++;
        }
        if (equip_data.Avd != 0 && num < m_Param.Length)
        {
            m_Param[num].SetParam(SystemTextLabel.TXT_INFO_LABEL_AVD,
             BaseIconLabel.PARAM_AVD, equip_data.Avd);
            num++;
        }
        if (equip_data.Spd != 0 && num < m_Param.Length)
        {
            m_Param[num].SetParam(SystemTextLabel.TXT_INFO_LABEL_SPD,
             BaseIconLabel.PARAM_SPD, equip_data.Spd);
            num++;
        }
        if (equip_data.Cri != 0 && num < m_Param.Length)
        {
            // Critical, guard and MPR use SetPar, which shows the value with a percent sign.
            m_Param[num].SetPar(SystemTextLabel.TXT_INFO_LABEL_CRT,
             BaseIconLabel.PARAM_CRT, equip_data.Cri);
            num++;
        }
        if (equip_data.Grd != 0 && num < m_Param.Length)
        {
            m_Param[num].SetPar(SystemTextLabel.TXT_INFO_LABEL_GRD,
             BaseIconLabel.PARAM_GRD, equip_data.Grd);
            num++;
        }
        if (equip_data.MPR != 0 && num < m_Param.Length)
        {
            m_Param[num].SetPar(SystemTextLabel.TXT_INFO_LABEL_MPR,
             BaseIconLabel.PARAM_MPR, equip_data.MPR);
            num++;
        }

        // ルーン効果
        m_RuneWindowName.Initialize(SystemTextLabel.TXT_INFO_NAME_PROPERTY);
        // Rare equipment shows up to three of its own effects from Exprm, and each row hides when
        // its effect is NONE.
        if (equip_data.Rare)
        {
            // ユニーク装備の場合セット
            m_Rune[0].SetParam(SystemTextLabel.TXT_INFO_LABEL_UNIQUE,
             (RuneLabel)equip_data.Exprm[0], SetColorLabel.COLOR_TXT_GRAY, true);
            m_Rune[1].SetParam(SystemTextLabel.TXT_INFO_LABEL_UNIQUE,
             (RuneLabel)equip_data.Exprm[1], SetColorLabel.COLOR_TXT_GRAY, true);
            m_Rune[2].SetParam(SystemTextLabel.TXT_INFO_LABEL_UNIQUE,
             (RuneLabel)equip_data.Exprm[2], SetColorLabel.COLOR_TXT_GRAY, true);
        }
        else
        {
            // 通常装備の場合セット
            m_Rune[0].SetParam(SystemTextLabel.TXT_INFO_LABEL_UNIQUE,
             (RuneLabel)equip_data.Exprm[0], SetColorLabel.COLOR_TXT_GRAY, false);
            // Normal equipment shows its first own effect in gray and the two added runes in blue.
            // These rows stay visible and show "none" for empty slots.
            m_Rune[1].SetParam(SystemTextLabel.TXT_INFO_LABEL_ADD,
             rune1_label, SetColorLabel.COLOR_TXT_BLUE, false);
            m_Rune[2].SetParam(SystemTextLabel.TXT_INFO_LABEL_ADD,
             rune2_label, SetColorLabel.COLOR_TXT_BLUE, false);
        }
    }
}
