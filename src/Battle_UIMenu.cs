/*
 * Runs the character menu opened from battle: a character list over the shared battle order, a
 * bust-up portrait of the chosen character and that character's info panels. StartFunc enables the
 * menu canvas and fades in with every panel off. EndAnimation fades out and calls EndFunc through
 * a callback, which returns the portrait to the pool and disables the canvas. The list reads the
 * selected index from GlobalParam, but the Select methods here only scroll the list and never
 * write it back.
 */
using lorriMex;
using UnityEngine;

public class Battle_UIMenu : MonoBehaviour
{
	/// <summary>
	/// Portrait rented from the pool. Its controller is kept in m_BustupCon and its label in
	/// m_BustupLabel, and BustupDestroy clears all three.
	/// </summary>
	private GameObject m_BustupObject;

	private int m_BustupFace;

	private CharaBustupController m_BustupCon;

	/// <summary>
	/// Label of the portrait now held, or NONE; BustupCreate compares against it to skip reloading.
	/// </summary>
	private BustupLabel m_BustupLabel;

	[SerializeField]
	private UIAnimation m_UIAnimation;

	private eUIAnimation m_BustupAnimationStart = eUIAnimation.MOVE_RIGHT_IN;

	private eUIAnimation m_BustupAnimationEnd = eUIAnimation.MOVE_RIGHT_OUT;

	public UISceneName_Short sceneName;

	public UIMoneyWindow moneyWindow;

	public UICommand commandChara;

	public UIScrollCharaList charaList;

	public UIAnimation bustupParent;

	public UIUnitInfo01 unitInfo1;

	public UIUnitInfo02 unitInfo2;

	public UIUnitInfo03 unitInfo3;

	public UIUnitInfo04 unitInfo4;

	public UIUnitInfo05 unitInfo5;

	public UIScrollList statusList;

	public UIScrollList skillList;

	public UISkillInfoSub skillInfo;

	public UISkillInfoSub passiveInfo;

	public UIScrollList equipList;

	public UIEquipInfo equipInfo;

	public UIOperationInfo operationInfo;

	private void BustupCreate(CharaInfo pChara)
	{
		BustupLabel bustupLabel = pChara.GetBustupLabel();
		Bustup data = ExcelDBController.GetData(bustupLabel);
		// A character without a bust-up slides the current portrait out instead of loading one.
		if (data.BustupLabel == BustupLabel.NONE)
		{
			BustupEndAnimation();
		}
		else
		{
			// The same portrait is already shown, so nothing is reloaded. Switching between
			// characters that share a bust-up keeps the image with its face and color.
			if (m_BustupLabel == data.BustupLabel)
			{
				return;
			}
			// The old portrait goes back to the pool before a new one is rented, so only one is
			// held.
			BustupDestroy();
			if (!string.IsNullOrEmpty(data.BustupFileName))
			{
				m_BustupObject = SingletonMonoBehaviour<PrefabPoolManager>.I.Rental_Bustup(bustupLabel, bustupParent.transform);
				m_BustupObject.transform.localPosition = Vector3.zero;
				m_BustupObject.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
				m_BustupCon = m_BustupObject.GetComponent<CharaBustupController>();
				m_BustupFace = 0;
				m_BustupCon.SetFaceNo(m_BustupFace);
				m_BustupCon.SetColor(Color.white);
				bustupParent.StartAnimation(m_BustupAnimationStart, 1f, 1f, 1f);
				m_BustupLabel = data.BustupLabel;
			}
			else
			{
				// With no file, the parent is hidden and the label reset, so the next call with
				// this label tries again.
				bustupParent.SetDisable();
				m_BustupLabel = BustupLabel.NONE;
			}
		}
	}

	private void BustupEndAnimation()
	{
		// Acts only when the parent's animation type is the slide-in, with BustupDestroy running
		// as the slide-out's callback. Otherwise the portrait is left as it is.
		if (bustupParent.GetAnimationType() == m_BustupAnimationStart)
		{
			bustupParent.SetCallback(BustupDestroy);
			bustupParent.StartAnimation(m_BustupAnimationEnd, 1f, 1f, 1f);
		}
	}

	private void BustupDestroy()
	{
		bustupParent.SetDisable();
		// When the pool singleton is not active, the reference is only dropped.
		if (SingletonMonoBehaviour<PrefabPoolManager>.IsActive())
		{
			SingletonMonoBehaviour<PrefabPoolManager>.I.Return_Bustup(m_BustupObject);
		}
		m_BustupObject = null;
		m_BustupCon = null;
		m_BustupLabel = BustupLabel.NONE;
	}

	public void InitializeOrderList()
	{
		// The start index comes from the stored battleOrderListSelect rather than from a
		// parameter.
		charaList.Setup(SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count, OnOrderListUpdate, false);
		charaList.SetAnimation(eUIAnimation.MOVE_UP_IN, eUIAnimation.MOVE_UP_OUT);
		charaList.StartAnimation(true);
		SelectOrderList(SingletonMonoBehaviour<GlobalParam>.I.battleOrderListSelect);
	}

	private void OnOrderListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollCharaList_Child uIScrollCharaList_Child = _item as UIScrollCharaList_Child;
		if (!(SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count <= 0) && _index >= 0 && _index < SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count)
		{
			OrderInfo orderInfo = SingletonMonoBehaviour<GlobalParam>.I.battleOrderList[_index];
			bool flag = _index == SingletonMonoBehaviour<GlobalParam>.I.battleOrderListSelect;
			bool isOrder = orderInfo.pChara.s.OrderID[orderInfo.num] == 1;
			bool funcActive = orderInfo.pChara.GetFuncActive(orderInfo.num);
			// Selection and target highlight share one flag, so only the selected row lights.
			uIScrollCharaList_Child.SetParam(orderInfo.pChara, orderInfo.num, isOrder, flag, flag, funcActive, charaList.GetChildLine());
		}
	}

	/// <summary>
	/// Scans for index no. If it is out of range, row 0 is scrolled to and null is returned.
	/// </summary>
	public CharaInfo SelectOrderList(int no)
	{
		CharaInfo result = null;
		int num = 0;
		for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count; i++)
		{
			if (i == no)
			{
				num = i;
				result = SingletonMonoBehaviour<GlobalParam>.I.battleOrderList[i].pChara;
				break;
			}
		}
		charaList.SetSelectPosToScroll(num);
		return result;
	}

	public void SelectOrderList(CharaInfo pChara)
	{
		// Scrolls to pChara's first entry, or to 0 when it has none.
		int num = 0;
		for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count; i++)
		{
			if (SingletonMonoBehaviour<GlobalParam>.I.battleOrderList[i].pChara == pChara)
			{
				num = i;
				break;
			}
		}
		charaList.SetSelectPosToScroll(num);
	}

	/// <summary>
	/// No range check here: no must be from 0 to GetOrderNum() - 1.
	/// </summary>
	public CharaInfo GetCharaInfo(int no)
	{
		return SingletonMonoBehaviour<GlobalParam>.I.battleOrderList[no].pChara;
	}

	public int GetOrderNum()
	{
		return SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count;
	}

	public float GetOrderListScrollPosition()
	{
		return charaList.GetScrollPosition();
	}

	public void SetOrderListScrollPosition(float pos)
	{
		charaList.SetScrollPosition(pos);
	}

	public void SetLRActive(bool flag)
	{
		charaList.SetLRActive(flag);
	}

	public bool IsAnimation()
	{
		return m_UIAnimation.IsAnimation();
	}

	private void Awake()
	{
		m_UIAnimation.SetTimeScaleEnable(false);
	}

	public void Initialize()
	{
		EndFunc();
	}

	public void StartFunc()
	{
		Scene_Battle_Behaviour.R.uiMenuCanvas.enabled = true;
		RLib.SetSelfActive(m_UIAnimation.gameObject, true);
		m_UIAnimation.StartAnimation(eUIAnimation.ALPHA_IN, 1f, 1f, 1f);
		sceneName.SetDisable();
		moneyWindow.SetDisable();
		bustupParent.SetDisable();
		commandChara.SetDisable();
		charaList.SetDisable();
		unitInfo1.SetDisable();
		unitInfo2.SetDisable();
		unitInfo3.SetDisable();
		unitInfo4.SetDisable();
		unitInfo5.SetDisable();
		statusList.SetDisable();
		skillList.SetDisable();
		skillInfo.SetDisable();
		passiveInfo.SetDisable();
		equipList.SetDisable();
		equipInfo.SetDisable();
		operationInfo.SetDisable();
	}

	public void EndAnimation()
	{
		// The callback is set before the fade-out starts, so EndFunc runs when the fade-out
		// finishes; the portrait slides out at the same time.
		m_UIAnimation.SetCallback(EndFunc);
		BustupEndAnimation();
		m_UIAnimation.StartAnimation(eUIAnimation.ALPHA_OUT, 1f, 1f, 1f);
	}

	public void EndFunc()
	{
		// Returns the portrait even if the slide-out callback has not yet run.
		BustupDestroy();
		m_UIAnimation.SetDisable();
		RLib.SetSelfActive(m_UIAnimation.gameObject, false);
		// The canvas is disabled on close and enabled again on open.
		Scene_Battle_Behaviour.R.uiMenuCanvas.enabled = false;
	}

	public void UpdateChara(CharaInfo pChara)
	{
		BustupCreate(pChara);
		unitInfo1.SetParam(pChara, true);
		unitInfo2.SetParam(pChara);
		unitInfo3.SetParam(pChara);
		unitInfo4.SetParam(pChara, -1);
		unitInfo5.SetParam(pChara, -1, false);
		unitInfo1.JobSelect();
	}
}
