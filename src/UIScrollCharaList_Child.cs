/*
 * One entry of the character list, made of a hide layer, background, face, HP gauge, order number
 * and several highlight overlays. SetParam(pChara, order_no) fills the battle layout. The longer
 * SetParam overload builds on it, adding scale, active, select and dim overlays and a dead
 * countdown icon. SetMenuParam is a separate menu layout with no gauge and no number. Both
 * highlight paths can hand the selection highlight over to the shared ChildLine object. A null
 * character hides the entry and clears its stored CharaInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class UIScrollCharaList_Child : ScrollListItemBase_Behaviour
{
	/// <summary>
	/// Scale for a highlighted entry, 15% larger than the normal Vector3.one.
	/// </summary>
	private Vector3	m_Scale = new Vector3(1.15f,1.15f,1.15f);

	[SerializeField] private RectTransform	m_RectTransform = null;
	[SerializeField] private CanvasGroup	m_HideObject = null;
	[SerializeField] private Image			m_ImageBG = null;
	[SerializeField] private Image			m_ImageChara = null;
	[SerializeField] private Image			m_ImageSelect = null;
	[SerializeField] private Image			m_ImageActive = null;
	[SerializeField] private Image			m_IconDead = null;
	[SerializeField] private UIGauge		m_Gauge = null;
	[SerializeField] private Image			m_ImageFill = null;
	[SerializeField] private Image			m_ImageSelectFill = null;

	// ▼ TextGroup
	[Header("▼ TextGroup")]
	[SerializeField] private GameObject				m_TextGroup = null;
	[SerializeField] private TextMeshProUGUI		m_TextNoLabel = null;
	[SerializeField]	private TextMeshProUGUI		m_TextNo = null;

	/// <summary>
	/// Character last shown; SetActive(false) clears it, so GetCharaInfo gives null for hidden
	/// entries.
	/// </summary>
	CharaInfo m_CharaInfo = null;

	public void SetActive(bool flag)
	{
		// Visibility is set both through the CanvasGroup alpha and the object's own active flag.
		m_HideObject.alpha = flag?1:0;
		RLib.SetSelfActive(gameObject,flag);

		if(flag == false)
		{
			m_CharaInfo = null;
		}
	}

	public CharaInfo GetCharaInfo()
	{
		return m_CharaInfo;
	}

	public void SetParam
	(
		CharaInfo pChara,
		int order_no,
		bool active,
		bool select,
		bool scale,
		bool func_active,
		UIScrollCharaList_ChildLine pChildLine = null
	)
	{
		// Stored before the null check, so a null character also clears the stored value.
		m_CharaInfo = pChara;
		if(pChara == null)
		{
			SetActive(false);
			return;
		}

		// The basic pass runs first; it turns off the select-fill and dead icons, which the code
		// below sets again.
		SetParam(pChara,order_no);

		if(scale == false)
		{
			m_RectTransform.localScale	= Vector3.one;
		}
		if(scale == true)
		{
			m_RectTransform.localScale	= m_Scale;
		}
		
		// The dim fill is shown when func_active is false.
		m_ImageFill.enabled			= !func_active;
		m_ImageActive.enabled		= active;
		m_ImageSelect.enabled		= select;
		m_ImageSelectFill.enabled	= false;

		// A dimmed entry that is also selected swaps the plain select frame for the
		// select-with-fill frame.
		if(m_ImageFill.enabled == true && m_ImageSelect.enabled == true)
		{
			m_ImageSelect.enabled		= false;
			m_ImageSelectFill.enabled	= true;
		}

		// 戦闘不能
		m_IconDead.enabled = false;
		// Only a dead player unit gets a countdown icon and grey number text. Turn counts 5 down
		// to 1 each pick their matching icon, and any other count sets no icon.
		if(pChara.s.UType == eUType.PLAYE && pChara.s.BattleFlag == eBattleChara.DEAD)
		{
			int liveTurn = pChara.GetStateTurn(StateLabel.OTH_DEAD);
			if(liveTurn == 5)		{ WrappingImage.SetIcon(m_IconDead,BaseIconLabel.DEAD_COUNT5,true); } 
			if(liveTurn == 4)		{ WrappingImage.SetIcon(m_IconDead,BaseIconLabel.DEAD_COUNT4,true); } 
			if(liveTurn == 3)		{ WrappingImage.SetIcon(m_IconDead,BaseIconLabel.DEAD_COUNT3,true); } 
			if(liveTurn == 2)		{ WrappingImage.SetIcon(m_IconDead,BaseIconLabel.DEAD_COUNT2,true); } 
			if(liveTurn == 1)		{ WrappingImage.SetIcon(m_IconDead,BaseIconLabel.DEAD_COUNT1,true); } 

			WrappingText.SetColor(m_TextNo,SetColorLabel.COLOR_TXT_GRAY);
			WrappingText.SetColor(m_TextNoLabel,SetColorLabel.COLOR_TXT_GRAY);
		}
		else
		{
			WrappingText.SetColor(m_TextNo,SetColorLabel.COLOR_TXT_WHITE);
			WrappingText.SetColor(m_TextNoLabel,SetColorLabel.COLOR_TXT_WHITE);
		}

		// ラインを設定する
		if(pChildLine != null)
		{
			// If this entry carries a select frame, the line moves to this entry's local position
			// and takes over its active state. The entry's own overlays are then turned off so the
			// highlight is drawn only once. Entries without a frame leave the line alone.
			if(m_ImageSelect.enabled == true || m_ImageSelectFill.enabled == true)
			{
				pChildLine.rectTramsform.localPosition = m_RectTransform.localPosition;
				pChildLine.imageActive.enabled = m_ImageActive.enabled;
				pChildLine.imageFill.enabled = true;

				m_ImageActive.enabled		= false;
				m_ImageSelect.enabled		= false;
				m_ImageSelectFill.enabled	= false;
			}
		}
	}

	public void SetParam
	(
		CharaInfo pChara,
		int order_no
	)
	{
		m_CharaInfo = pChara;
		if(pChara == null)
		{
			SetActive(false);
			return;
		}

		SetActive(true);

		// 背景画像を設定
		string		img_name = "";
		// Unit types other than player or enemy keep an empty sprite name.
		if(pChara.s.UType == eUType.PLAYE)
		{
			img_name = "UI_img_actwindow_player";
		}
		if(pChara.s.UType == eUType.ENEMY)
		{
			img_name = "UI_img_actwindow_enemy";
		}

		// 背景画像を設定
		string path = GlobalParam.I.GetEditorPath_ActiveWindow(pChara.s.UType);

		m_ImageBG.sprite = GameSystem.I.GetSpriteAtlas(path,img_name);

		// HPゲージをセット
		int hp_max = pChara.GetParam(eCharaParam.HP, null, false);

		if(pChara.s.UType == eUType.PLAYE)
		{
			m_Gauge.SetColor(0,SetColorLabel.COLOR_GAUGE_BLUE);
		}
		if(pChara.s.UType == eUType.ENEMY)
		{
			m_Gauge.SetColor(0,SetColorLabel.COLOR_GAUGE_RED);
		}

		// DamageTestHp previews an HP change. At 0 only bar 0 is shown, at current HP. When it is
		// negative, bar 0 drops to the reduced HP over a yellow bar 1 at current HP; for example
		// HpNow 80 and -30 with max 100 gives bar 0 at 50 and yellow at 80. When it is positive, a
		// green bar 1 extends from current HP to HP plus the amount.
		if(pChara.DamageTestHp == 0)
		{
			m_Gauge.SetGauge(0,pChara.s.HpNow,hp_max);
			m_Gauge.SetActive(1,false);
		}
		else if(pChara.DamageTestHp < 0)
		{
			m_Gauge.SetGauge(0,pChara.s.HpNow + pChara.DamageTestHp,hp_max);
			m_Gauge.SetColor(1,SetColorLabel.COLOR_GAUGE_YELLOW);
			m_Gauge.SetGauge(1,pChara.s.HpNow,hp_max);
		}
		else if(pChara.DamageTestHp > 0)
		{
			m_Gauge.SetGauge(0,pChara.s.HpNow,hp_max);
			m_Gauge.SetColor(1,SetColorLabel.COLOR_GAUGE_GREEN);
			m_Gauge.SetGauge(1,pChara.s.HpNow + pChara.DamageTestHp,hp_max);
		}

		RLib.SetSelfActive(m_TextGroup,true);
		// order_no must be a valid index into pChara.s.OrderID.
		WrappingText.SetNum(m_TextNo,pChara.s.OrderID[order_no],true);

		img_name = pChara.GetActiveImageName();
		path = pChara.GetActiveImagePath();
		m_ImageChara.sprite = GameSystem.I.GetSpriteAtlas(path,img_name);

		// The face tint is reset to white each time the entry is filled.
		m_ImageChara.color = Color.white;

		// These are cleared on every fill; the longer SetParam overload turns them back on
		// afterwards where needed.
		m_ImageSelectFill.enabled	= false;
		m_IconDead.enabled			= false;
	}

	public void SetMenuParam
	(
		CharaInfo pChara,
		bool select,
		bool select_enable,
		bool lock_flag,
		UIScrollCharaList_ChildLine pChildLine
	)
	{
		m_CharaInfo = pChara;
		if(pChara == null)
		{
			SetActive(false);
			return;
		}

		SetActive(true);

		// 背景画像を設定
		string img_name = "";
		if(pChara.s.UType == eUType.PLAYE)
		{
			img_name = "UI_img_actwindow_player";
		}
		if(pChara.s.UType == eUType.ENEMY)
		{
			img_name = "UI_img_actwindow_enemy";
		}

		string path = GlobalParam.I.GetEditorPath_ActiveWindow(pChara.s.UType);
		m_ImageBG.sprite = GameSystem.I.GetSpriteAtlas(path,img_name);

		// HPゲージをセット
		m_Gauge.SetActive(false);

		// 顔画像を設定
		img_name = pChara.GetActiveImageName();
		path = pChara.GetActiveImagePath();

		m_ImageChara.sprite = GameSystem.I.GetSpriteAtlas(path,img_name);
		// An entry that cannot be selected is dimmed.
		m_ImageFill.enabled = !select_enable;

		RLib.SetSelfActive(m_TextGroup,false);

		if(select == false)
		{
			m_RectTransform.localScale	= Vector3.one;
		}
		if(select == true)
		{
			m_RectTransform.localScale	= m_Scale;
		}

		m_ImageActive.enabled = false;
		// lock_flag shows the select frame even on an unselected entry, but only select enlarges
		// it.
		m_ImageSelect.enabled = select | lock_flag;

		m_ImageSelectFill.enabled	= false;
		m_IconDead.enabled			= false;

		if(m_ImageFill.enabled == true && m_ImageSelect.enabled == true)
		{
			m_ImageSelect.enabled		= false;
			m_ImageSelectFill.enabled	= true;
		}

		// ラインを設定する
		if(pChildLine != null)
		{
			if(m_ImageSelect.enabled == true || m_ImageSelectFill.enabled == true)
			{
				pChildLine.rectTramsform.localPosition		= m_RectTransform.localPosition;
				pChildLine.imageActive.enabled				= m_ImageActive.enabled;
				pChildLine.imageFill.enabled				= true;

				m_ImageActive.enabled		= false;
				m_ImageSelect.enabled		= false;
				m_ImageSelectFill.enabled	= false;
			}
		}
	}
}
