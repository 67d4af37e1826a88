/*
 * Fills the weapon page of a skill info panel for one skill and one character. SetParam shows the
 * panel and works out a zero-based level index. It turns the page buttons off for passive skills
 * and draws nine weapon icons, dimming the ones whose weapon type the skill does not allow. It
 * then builds the help text in the reused m_LanguageText: ParamReplace inserts the four parameters
 * for that level, and the three trap skills get a second pass with TrapReplace using the
 * character's trap count. The result is then written to the help label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using lorriMex;

// *************************************************************************************
// スキル情報 : レイアウトB : RIGHT : CHILD
// *************************************************************************************
public class UISkillInfoSub_Page2 : MonoBehaviour
{
    // 武器アイコン
    [SerializeField] Image[] m_Icon = new Image[10];

    // 文章
    [SerializeField] CanvasGroup m_CanvasGroup = null;

    // 左右ボタン
    [SerializeField] UIChangePage_Button m_ChangePageButton = null;
    [SerializeField] UIWindowName m_WindowName = null;

    // HELP文
    [SerializeField] TextMeshProUGUI m_TextHelp = null;

    // ******************************************
    // テキスト系
    // ******************************************
    rLanguageText m_LanguageText = new rLanguageText();

    // ******************************************
    // 起動
    // ******************************************
    void Awake()
    {
        // This runs in Awake, before any SetParam call, so the button is already set up when
        // SetParam calls SetSelect(1) and SetEnable on it.
        m_ChangePageButton.Initialize(2);
    }

    // ******************************************
    // フレーム制御
    // ******************************************
    public void SetActive(bool flag)
    {
        // Only the CanvasGroup alpha changes, so the GameObject and its children stay active while
        // the panel is invisible.
        m_CanvasGroup.alpha = flag ? 1 : 0;
    }

    // ******************************************
    // パラメータ取得
    // ******************************************
    public void SetParam(CharaInfo pCharaInfo, SkillLabel skill_label, int select_lv = -1)
    {
        // フレーム制御
        SetActive(true);
        // スキルDB参照
        Skill WorkSkillDB = GlobalParam.I.GetSkillFunc(skill_label).GetDB();

        // 最大スキルldを取得
        CharaSkillInfo WorkSkillDB02 = pCharaInfo.GetCharaSkillInfo(skill_label);
        // Zero-based index into the per-level arrays used below. With no skill info and select_lv
        // left at -1 the index is 0. With select_lv 3 it becomes 2. With select_lv 0 it becomes -1
        // and is clamped back to 0.
        int max_skill_lv = 0;
        if (WorkSkillDB02 != null)
        {
            max_skill_lv = WorkSkillDB02.GetLv();
        }
        // An explicit select_lv replaces the character's level and is turned into a zero-based
        // index by subtracting one; the value from GetLv is used unchanged.
        if (select_lv != -1) max_skill_lv = select_lv - 1;
        // Keeps the array index from going negative, for example when the stored level is below
        // zero or select_lv is 0.
        if (max_skill_lv < 0) max_skill_lv = 0;

        // 左右ボタン
        m_ChangePageButton.SetSelect(1);
        // Passive skills disable page switching, so their info stays on this page.
        m_ChangePageButton.SetEnable(WorkSkillDB.SkillType != SkillTypeLabel.PASSIVE);

        // ウィンドウ名
        m_WindowName.Initialize(SystemTextLabel.TXT_INFO_NAME_USE_LIMIT);

        // Each call pairs an icon with a weapon type whose enum value minus one is the index into
        // both m_Icon and the skill's Arms flags. Only nine slots are written, so m_Icon entries
        // past those indexes are left as they were.
        _SetParam(BaseIconLabel.EQUIP_KNIFE      , EquipTypeLabel.NIFE   , WorkSkillDB);
        _SetParam(BaseIconLabel.EQUIP_ONESWORD   , EquipTypeLabel.SOWD , WorkSkillDB);
        _SetParam(BaseIconLabel.EQUIP_TWOSWORD   , EquipTypeLabel.WSWD, WorkSkillDB);
        _SetParam(BaseIconLabel.EQUIP_STAFF      , EquipTypeLabel.ROD   , WorkSkillDB);
        _SetParam(BaseIconLabel.EQUIP_MACE     , EquipTypeLabel.CLUB , WorkSkillDB);
        _SetParam(BaseIconLabel.EQUIP_GLOVE      , EquipTypeLabel.FIST    , WorkSkillDB);
        _SetParam(BaseIconLabel.EQUIP_SPEAR      , EquipTypeLabel.SPEA    , WorkSkillDB);
        _SetParam(BaseIconLabel.EQUIP_BOW        , EquipTypeLabel.BOW     , WorkSkillDB);
        _SetParam(BaseIconLabel.EQUIP_GUN       , EquipTypeLabel.BOWGUN , WorkSkillDB);

        // The same index reads SkillInfoTextLabel and ParamA to ParamD. Each of these arrays must
        // have more than max_skill_lv entries, or the lookup throws.
        SkillInfoText WorkInfoText = ExcelDBController.GetData(WorkSkillDB.SkillInfoTextLabel[max_skill_lv]);
        GameSystem.I.ParamReplace(m_LanguageText,
            WorkInfoText.text,
            WorkSkillDB.ParamA[max_skill_lv],
            WorkSkillDB.ParamB[max_skill_lv],
            WorkSkillDB.ParamC[max_skill_lv],
            WorkSkillDB.ParamD[max_skill_lv]);

        // For the three trap skills, m_LanguageText is both the source and the target, so the trap
        // count is written into text that ParamReplace has already filled.
        if (WorkSkillDB.SkillLabel == SkillLabel.SKILL_107_YAEGER_POISONTRAP)
        {
            GameSystem.I.TrapReplace(m_LanguageText, m_LanguageText, pCharaInfo.s.TrapUse_Poison);
        }
        if (WorkSkillDB.SkillLabel == SkillLabel.SKILL_108_YAEGER_TIGERTRAP)
        {
            GameSystem.I.TrapReplace(m_LanguageText, m_LanguageText, pCharaInfo.s.TrapUse_Tiger);
        }
        if (WorkSkillDB.SkillLabel == SkillLabel.SKILL_109_YAEGER_MINETRAP)
        {
            GameSystem.I.TrapReplace(m_LanguageText, m_LanguageText, pCharaInfo.s.TrapUse_Mine);
        }

        // The finished text is only pushed to the label after every replacement pass is done.
        WrappingText.SetLanguageText(m_TextHelp, m_LanguageText);
    }

    // ******************************************
    // パラメータ取得
    // ******************************************
    public void _SetParam(BaseIconLabel base_icon, EquipTypeLabel equip_type, Skill pSkillDB)
    {
        // Example: an equip_type value of 1 uses m_Icon[0] and Arms[0]. The icon gets alpha 1.0
        // when the skill can use that weapon and 0.5 otherwise.
        WrappingImage.SetIcon(m_Icon[(int)equip_type - 1], base_icon);
        RLib.SetAlpha(m_Icon[(int)equip_type - 1], pSkillDB.Arms[(int)equip_type - 1] == true ? 1.0f : 0.5f);
    }
}
