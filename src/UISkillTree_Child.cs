/*
 * Draws one skill-tree node. Awake hides it, and SetParam shows it unless the label is NONE, in
 * which case the node keeps its current state. A beast-power skill (SpecialSkill above 0) shown
 * while beast power is closed gets a locked placeholder name, a fixed icon, gray level text and a
 * lock warning. Any other skill shows its own name and icon, grayed when it is not open or when a
 * money check finds the cost too high. Every path that reaches the end turns off the selection
 * highlight, so the caller must select the node again.
 */
using UnityEngine;
using UnityEngine.UI;

using lorriMex;
using TMPro;

public class UISkillTree_Child : MonoBehaviour
{
    // 有効・無効
    [SerializeField] CanvasGroup m_CanvasGroup = null;

    // 名前
    [SerializeField] TextMeshProUGUI m_TextSkillName = null;
    // アイコン
    [SerializeField] Image m_IconSkill = null;
    // 選択
    [SerializeField] UISelectAnimation m_SelectAnimation = null;

    // レベル
    [SerializeField] TextMeshProUGUI m_TextSkillLvMax = null;
    [SerializeField] TextMeshProUGUI m_TextSkillLvS = null;
    [SerializeField] TextMeshProUGUI m_TextSkillLvNow = null;

    // BPロックまたはお金不足
    [SerializeField] TextMeshProUGUI m_TextCaution = null;

    /// <summary>
    /// The runtime sprite name and the matching editor asset path are passed together to
    /// GetSpriteAtlas.
    /// </summary>
    readonly string SKILL_TREE_ICON= "UI_img_skilltree_14";
    readonly string SKILL_TREE_ICON_EDITOR = "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_skilltree_14.png";

    // ******************************************
    // 起動
    // ******************************************
    void Awake()
    {
        // Nodes start invisible until SetParam fills them.
        SetDisable();
    }

    // ******************************************
    // 非アクティブ時の設定
    // ******************************************
    public void SetDisable()
    {
        // フレーム制御
        m_CanvasGroup.alpha = 0;

    }

    // ******************************************
    // スキルラベルを指定
    // ******************************************
    public void SetParam(SkillLabel skill_label, int now_lv, bool open_flag, bool money_check, int money_cost)
    {
        // スキルがないならなにもしない
        if (skill_label == SkillLabel.NONE) return;

        // フレーム制御
        m_CanvasGroup.alpha = 1;

        // スキルテーブル参照
        Skill WorkSkillDB = GlobalParam.I.GetSkillFunc(skill_label).GetDB();

        // BPスキルのチェック
        if (WorkSkillDB.SpecialSkill>0)
        {
            // A beast-power skill counts as closed while beast power is not open, whatever
            // open_flag the caller passed.
            if (GlobalParam.I.GetBeastPowerOpen() == false)
            {
                open_flag = false;
            }
        }

        // UIのロックフラグ
        bool flag = open_flag;

        // BPスキルロック
        if (WorkSkillDB.SpecialSkill > 0 && GlobalParam.I.GetBeastPowerOpen() == false)
        {
            // 項目名
            SetColorLabel color_label = SetColorLabel.COLOR_TXT_GRAY;
            // On this branch open_flag was already forced to false, so flag is false and the icon
            // below is always gray.
            WrappingText.SetLanguageText(m_TextSkillName, SystemTextLabel.TXT_CHILD_NAME_OPERATION_LOCK, color_label);
            string icon_name_editor = SKILL_TREE_ICON_EDITOR;
            string icon_name = SKILL_TREE_ICON;
            m_IconSkill.sprite = GameSystem.I.GetSpriteAtlas(icon_name_editor, icon_name);
            m_IconSkill.color = flag == true ? Color.white : Color.gray;

            // 技レベル
            WrappingText.SetNum(m_TextSkillLvMax, WorkSkillDB.Master, color_label);
            WrappingText.SetColor(m_TextSkillLvS, color_label);
            WrappingText.SetNum(m_TextSkillLvNow, now_lv, color_label);

            // BPロックアラート
            WrappingText.SetLanguageText(m_TextCaution, SystemTextLabel.TXT_OTHER_MES_BP_LOCK);

        }
        else
        {
            // Cost is only compared when money_check is set. Example: a cost of 500 against 300
            // money grays the node. If the skill is open, the money warning is also shown.
            if (money_check == true && money_cost > GlobalParam.I.s.Mony)
            {
                flag = false;
            }

            // White when the node can be taken now, gray otherwise.
            SetColorLabel color_label = flag == true ? SetColorLabel.COLOR_TXT_WHITE : SetColorLabel.COLOR_TXT_GRAY;

            // 項目名
            WrappingText.SetLanguageText(m_TextSkillName, GlobalParam.I.GetSkillName(skill_label), color_label);
            string icon_path_editor = GlobalParam.I.GetEditorPath_SkillTreeIcon(skill_label);
            // The per-skill sprite is looked up from its tree icon name plus the editor path for
            // that skill.
            m_IconSkill.sprite = GameSystem.I.GetSpriteAtlas(icon_path_editor, WorkSkillDB.TreeIconName);
            m_IconSkill.color = flag == true ? Color.white : Color.gray;

            // 技レベル
            WrappingText.SetNum(m_TextSkillLvMax, WorkSkillDB.Master, color_label);
            WrappingText.SetColor(m_TextSkillLvS, color_label);
            // The current level is drawn next to the skill's master level, both in the same
            // colour.
            WrappingText.SetNum(m_TextSkillLvNow, now_lv, color_label);

            // お金アラート
            WrappingText.SetLanguageText(m_TextCaution, SystemTextLabel.TXT_OTHER_MES_MONEY_CAUTION);

            // 表示フラグ
            m_TextCaution.enabled = open_flag == true && money_check == true && money_cost > GlobalParam.I.s.Mony;
        }

        // 選択無効
        m_SelectAnimation.SetActive(false);
    }

    // ******************************************
    // アニメーションを設定
    // ******************************************
    public void SetSelect(bool flag)
    {
        // Only the highlight animation changes; the node's other display is untouched.
        m_SelectAnimation.SetActive(flag);
    }

    // ******************************************
    // お金アラート表示設定
    // ******************************************
    public void SetCaution(bool flag)
    {
        // Switches the warning on or off directly, ignoring the cost check made in SetParam.
        m_TextCaution.enabled = flag;
    }
}
