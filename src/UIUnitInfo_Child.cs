/*
 * Fills one row of a unit information panel in one of four layouts: a label with a value and
 * optional bonus (Param1), a skill slot with a level or mastery star (Param3), a gauge with now,
 * max and change values (Param4), or an equipment slot (Param5). All layouts share m_ImageIcon and
 * the m_HideObject group. Awake makes the row invisible, and every setter makes it visible again
 * before filling its own fields. Setters touch only the fields of their own layout plus the shared
 * icon.
 */
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIUnitInfoの子供のクラス
/// </summary>
public class UIUnitInfo_Child : MonoBehaviour
{
	[SerializeField] private CanvasGroup m_HideObject = default;

	[SerializeField] private Image m_ImageIcon = default;

	[Header("▼ Param1 or 2データ")]
	[SerializeField] private TextMeshProUGUI m_TextParam1Label = default;
	[SerializeField] private TextMeshProUGUI m_TextParam1Param = default;
	[SerializeField] private TextMeshProUGUI m_TextParam1Add = default;

	[Header("▼ Param3データ")]
	[SerializeField] private UISelectAnimation m_SelectParam3Window = default;
	[SerializeField] private TextMeshProUGUI m_TextParam3Label = default;
	[SerializeField] private TextMeshProUGUI m_TextIconNum = default;

	[Header("▼ Param4データ")]
	[SerializeField] private UIGauge m_GuageParam4 = default;
	[SerializeField] private TextMeshProUGUI m_TextParam4Label = default;
	[SerializeField] private TextMeshProUGUI m_TextParam4Now = default;
	[SerializeField] private TextMeshProUGUI m_TextParam4Max = default;
	[SerializeField] private TextMeshProUGUI m_TextParam4Add = default;

	[Header("▼ Param5データ")]
	[SerializeField] private UISelectAnimation m_SelectParam5Window = default;
	[SerializeField] private Image m_ImageParam5SlotIcon = default;
	[SerializeField] private TextMeshProUGUI m_TextParam5Name = default;

	/// <summary>
	/// Starts hidden so an unfilled row never shows; only alpha changes, so the object stays
	/// active.
	/// </summary>
	void Awake()
	{
		SetEnable(false);
	}

	public void SetEnable(bool flag)
	{
		m_HideObject.alpha = flag ? 1 : 0;
	}

	public void SetParam1(BaseIconLabel icon_label, SystemTextLabel label, int param, Color param_color)
	{
		// Converts the number with GlobalParam.I.GetIntString and delegates to the string
		// overload.
		SetParam1(icon_label, label, GlobalParam.I.GetIntString(param), param_color);
	}

	public void SetParam1(BaseIconLabel icon_label, SystemTextLabel label, string param_name, Color param_color)
	{
		SetEnable(true);
		WrappingImage.SetIcon(m_ImageIcon, icon_label, true);
		WrappingText.SetLanguageText(m_TextParam1Label, label, SetColorLabel.COLOR_TXT_LABEL, true);
		WrappingText.SetTextEx(m_TextParam1Param, param_name, true);
		m_TextParam1Param.color = param_color;
		// Hides the bonus text that the two-value overload may have filled earlier.
		m_TextParam1Add.enabled = false;
	}

	public void SetParam1(BaseIconLabel icon_label, SystemTextLabel label, string param_name, string add_name, Color param_color, Color add_color)
	{
		SetEnable(true);
		WrappingImage.SetIcon(m_ImageIcon, icon_label, true);
		WrappingText.SetLanguageText(m_TextParam1Label, label, SetColorLabel.COLOR_TXT_LABEL, true);

		WrappingText.SetTextEx(m_TextParam1Param, param_name, true);
		m_TextParam1Param.color = param_color;
		// Writes the bonus text beside the value, each with its own colour.
		WrappingText.SetTextEx(m_TextParam1Add, add_name, true);
		m_TextParam1Add.color = add_color;
	}

	public void SetParam1Regist(BaseIconLabel icon_label, SystemTextLabel label, SystemTextLabel param_label, Color param_color)
	{
		SetEnable(true);
		WrappingImage.SetIcon(m_ImageIcon, icon_label, true);
		WrappingText.SetLanguageText(m_TextParam1Label, label, SetColorLabel.COLOR_TXT_LABEL, true);
		m_TextParam1Add.enabled = false;

		Color red = GlobalParam.I.GetColor(SetColorLabel.COLOR_TXT_RED);
		Color blue = GlobalParam.I.GetColor(SetColorLabel.COLOR_TXT_BLUE);
		// WEAK labels are blue, NORMAL uses param_color and STRONG1 to STRONG3 are red; any other
		// label leaves the value text as it was.
		if (param_label == SystemTextLabel.TXT_NUM_CHILD_WEAK2)
		{
			WrappingText.SetLanguageText(m_TextParam1Param, param_label, blue, true);
		}
		else if (param_label == SystemTextLabel.TXT_NUM_CHILD_WEAK1)
		{
			WrappingText.SetLanguageText(m_TextParam1Param, param_label, blue, true);
		}
		else if (param_label == SystemTextLabel.TXT_NUM_CHILD_NORMAL)
		{
			WrappingText.SetLanguageText(m_TextParam1Param, param_label, param_color, true);
		}
		else if (param_label == SystemTextLabel.TXT_NUM_CHILD_STRONG1)
		{
			WrappingText.SetLanguageText(m_TextParam1Param, param_label, red, true);
		}
		else if (param_label == SystemTextLabel.TXT_NUM_CHILD_STRONG2)
		{
			WrappingText.SetLanguageText(m_TextParam1Param, param_label, red, true);
		}
		else if (param_label == SystemTextLabel.TXT_NUM_CHILD_STRONG3)
		{
			WrappingText.SetLanguageText(m_TextParam1Param, param_label, red, true);
		}
	}


	public void SetParam1State(BaseIconLabel icon_label, SystemTextLabel label, SystemTextLabel param_label, Color param_color)
	{
		SetEnable(true);
		WrappingImage.SetIcon(m_ImageIcon, icon_label, true);
		WrappingText.SetLanguageText(m_TextParam1Label, label, SetColorLabel.COLOR_TXT_LABEL, true);
		m_TextParam1Add.enabled = false;

		Color red = GlobalParam.I.GetColor(SetColorLabel.COLOR_TXT_RED);
		Color blue = GlobalParam.I.GetColor(SetColorLabel.COLOR_TXT_BLUE);
		// Same colour mapping as SetParam1Regist, but only up to STRONG2; other labels, including
		// STRONG3, leave the value text unchanged.
		if (param_label == SystemTextLabel.TXT_NUM_CHILD_WEAK2)
		{
			WrappingText.SetLanguageText(m_TextParam1Param, param_label, blue, true);
		}
		else if (param_label == SystemTextLabel.TXT_NUM_CHILD_WEAK1)
		{
			WrappingText.SetLanguageText(m_TextParam1Param, param_label, blue, true);
		}
		else if (param_label == SystemTextLabel.TXT_NUM_CHILD_NORMAL)
		{
			WrappingText.SetLanguageText(m_TextParam1Param, param_label, param_color, true);
		}
		else if (param_label == SystemTextLabel.TXT_NUM_CHILD_STRONG1)
		{
			WrappingText.SetLanguageText(m_TextParam1Param, param_label, red, true);
		}
		else if (param_label == SystemTextLabel.TXT_NUM_CHILD_STRONG2)
		{
			WrappingText.SetLanguageText(m_TextParam1Param, param_label, red, true);
		}
	}

	/// <summary>
	/// Shows a locked slot: lock icon, gray label and no level number.
	/// </summary>
	public void SetLockParam3(SystemTextLabel label, bool selected = false)
	{
		SetEnable(true);
		WrappingImage.SetIcon(m_ImageIcon, BaseIconLabel.COMMON_LOCK, true);
		WrappingText.SetLanguageText(m_TextParam3Label, label, SetColorLabel.COLOR_TXT_GRAY, true);
		m_TextIconNum.enabled = false;
		// Selected plays the highlight animation and unselected stops it, so no state from a
		// previous call lingers.
		if (selected) m_SelectParam3Window.Play();
		if (selected == false) m_SelectParam3Window.Stop();
	}

	public void SetParam3(SkillLabel skill_label, bool selected, int slv)
	{
		SetEnable(true);
		// The skill DB is fetched before the null check, so GetSkillFunc must also accept
		// NONE.
		Skill db = GlobalParam.I.GetSkillFunc(skill_label).GetDB();
		if (skill_label == SkillLabel.NONE)
		{
			WrappingImage.SetIcon(m_ImageIcon, BaseIconLabel.ICON_NONE, true);
			WrappingText.SetLanguageText(m_TextParam3Label, SystemTextLabel.TXT_COMMON_NONE_LONG, SetColorLabel.COLOR_TXT_GRAY, true);
		}
		else
		{
			WrappingImage.SetIcon(m_ImageIcon, db.IconName, true);
			WrappingText.SetLanguageText(m_TextParam3Label, GlobalParam.I.GetSkillName(skill_label), SetColorLabel.COLOR_TXT_BASE, true);
		}
		// The level number is hidden first and shown again only for a real skill with a
		// non-negative level.
		m_TextIconNum.enabled = false;
		if (slv >= 0 && skill_label != SkillLabel.NONE)
		{
			// slv is zero-based. Example: with Master 5, slv 3 shows 4 in white, while slv 4 gives
			// 5 >= 5 and shows a yellow star instead.
			if (slv + 1 < db.Master)
			{
				WrappingText.SetNum(m_TextIconNum, (slv + 1), SetColorLabel.COLOR_TXT_WHITE, true);
			}
			if (slv + 1 >= db.Master)
			{
				WrappingText.SetTextEx(m_TextIconNum, "★", SetColorLabel.COLOR_TXT_YELLOW, true);
			}
		}
		if (selected) m_SelectParam3Window.Play();
		if (selected == false) m_SelectParam3Window.Stop();
	}

	/// <summary>
	/// NONE means "no gauge": the gauge is hidden instead of coloured and filled. A later call
	/// with a colour shows it again through SetGauge.
	/// </summary>
	public void SetParam4(BaseIconLabel icon_label, SystemTextLabel label, int now_param, int max_param, int add_param, SetColorLabel color_label)
	{
		SetEnable(true);
		WrappingImage.SetIcon(m_ImageIcon, icon_label, true);
		WrappingText.SetLanguageText(m_TextParam4Label, label, true);
		if (color_label != SetColorLabel.NONE)
		{
			m_GuageParam4.SetColor(color_label);
			m_GuageParam4.SetGauge(now_param, max_param);
		}
		else
		{
			m_GuageParam4.SetActive(false);
		}
		WrappingText.SetNum(m_TextParam4Now, now_param, true);
		WrappingText.SetNum(m_TextParam4Max, max_param, true);
		// Example: add_param 3 shows "+3" in blue, -2 is written through SetNum in red, and 0
		// hides the text.
		if (add_param == 0)
		{
			m_TextParam4Add.enabled = false;
		}
		else
		{
			m_TextParam4Add.enabled = true;
			if (add_param > 0)
			{
				// Positive values get an explicit plus sign through TextMeshPro's formatted
				// SetText.
				m_TextParam4Add.SetText("+{0}", add_param);
			}
			else
			{
				WrappingText.SetNum(m_TextParam4Add, add_param, true);
			}
			WrappingText.SetColor(m_TextParam4Add, (add_param > 0) ? SetColorLabel.COLOR_TXT_BLUE : SetColorLabel.COLOR_TXT_RED);
		}
	}

	/// <summary>
	/// Here the gauge is driven by guage_now and guage_max, separately from the now and max numbers
	/// shown beside it, and the colour is applied without a NONE check.
	/// </summary>
	public void SetParam4(BaseIconLabel icon_label, SystemTextLabel label, int now_param, int max_param, int guage_now, int guage_max, SetColorLabel color_label, int add_exp)
	{
		SetEnable(true);
		WrappingImage.SetIcon(m_ImageIcon, icon_label, true);
		WrappingText.SetLanguageText(m_TextParam4Label, label, true);

		m_GuageParam4.SetColor(color_label);
		m_GuageParam4.SetGauge(guage_now, guage_max);

		WrappingText.SetNum(m_TextParam4Now, now_param, true);
		WrappingText.SetNum(m_TextParam4Max, max_param, true);

		// The text is always rewritten but enabled only for a positive add_exp; zero or negative
		// values stay hidden.
		m_TextParam4Add.enabled = (add_exp > 0);
		m_TextParam4Add.SetText("+{0}", add_exp);
	}

	/// <summary>
	/// gray forces the name gray; equip_check false replaces the icon with the disable icon and
	/// also forces gray.
	/// </summary>
	public void SetParam5(BaseIconLabel icon_slot, CharaEquipInfo pCharaEquipInfo, bool selected, bool gray = false, bool equip_check = true)
	{
		SetEnable(true);
		// The slot icon is set even when the slot is empty.
		WrappingImage.SetIcon(m_ImageParam5SlotIcon, icon_slot, true);

		// A missing info object and an empty Label4 are both shown as a gray "none" entry.
		if (pCharaEquipInfo == null || pCharaEquipInfo.Label4 == EquipLabel.NONE)
		{
			WrappingImage.SetIcon(m_ImageIcon, BaseIconLabel.ICON_NONE, true);
			WrappingText.SetLanguageText(m_TextParam5Name, SystemTextLabel.TXT_COMMON_NONE_LONG, SetColorLabel.COLOR_TXT_GRAY, true);
		}
		else
		{
			Equip equip = ExcelDBController.GetData(pCharaEquipInfo.Label4);

			if (equip_check) WrappingImage.SetIcon(m_ImageIcon, equip.IconName[0], true);
			if (equip_check == false)
			{
				WrappingImage.SetIcon(m_ImageIcon, BaseIconLabel.COMMON_DISABLE, true);
				gray = true;
			}
			// When not gray, the colour comes from GlobalParam.I.GetNameColor, called with
			// COLOR_TXT_BASE.
			WrappingText.SetLanguageText(m_TextParam5Name, equip.EquipName, (gray) ? SetColorLabel.COLOR_TXT_GRAY : GlobalParam.I.GetNameColor(pCharaEquipInfo, SetColorLabel.COLOR_TXT_BASE), true);
		}

		// Same play or stop rule as the Param3 window.
		if (selected) m_SelectParam5Window.Play();
		if (selected == false) m_SelectParam5Window.Stop();
	}

}
