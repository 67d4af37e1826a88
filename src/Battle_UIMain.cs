/*
 * Holds the battle screen's panels and drives the shared turn-order list. StartFunc shows the main
 * layer, turns every panel off and sets their slide directions, then resets the front layer
 * through StartFunc_Front. EndFunc hides both layers and releases any cut-in. The order list reads
 * GlobalParam.battleOrderList and the selected index battleOrderListSelect, which the Select
 * methods write. m_OrderSelectList holds the characters whose rows are drawn as targets.
 */
using System;
using System.Collections.Generic;
using lorriMex;
using UnityEngine;

public class Battle_UIMain : MonoBehaviour
{
	/// <summary>
	/// Pooled cut-in now on screen, or null; CutInDestroy hands it back to the pool.
	/// </summary>
	private GameObject m_CutInObject;

	/// <summary>
	/// Characters highlighted as targets in the order list. OnOrderListUpdate reads it, and
	/// UpdateOrderList and each Select method clear it first.
	/// </summary>
	private List<CharaInfo> m_OrderSelectList = new List<CharaInfo>(32);

	[Header("▼ Front")]
	[SerializeField]
	private UIAnimation m_UIAnimation_Front;

	public GameObject cutinParent;

	public UISaveLoad saveLoad;

	public UIOption option;

	public UIManual manual;

	public UIKeyConfig keyConfig;

	public UITrophy trophy;

	public UIDebug debugMenu;

	public UIOperationInfo operationInfoFront;

	public WorldMap_Menu_Item systemItem;

	public UIScrollSortList systemSortList;

	[Header("▼ バトルエフェクト")]
	public GameObject battleEffect_Start;

	public GameObject battleEffect_Clear;

	public Battle_GameOver battleEffect_Lose;

	public Battle_StageStart battleEffect_StageStart;

	public Battle_StageTurn battleEffect_Turn;

	[Header("▼ Main")]
	[SerializeField]
	private UIAnimation m_UIAnimation;

	public UIBattleDebug debug;

	public UIUnitLimit unitLimit;

	public UIUnitLimitButton unitLimitButton;

	public UIBattleInfo battleInfo;

	public UIScrollList scrollList1;

	public UIScrollList scrollList2;

	public UIBattleCharaInfo charaInfoL;

	public UIBattleCharaInfo charaInfoR;

	public UIBattleCharaInfoSub charaInfoSub;

	public UIScrollCharaList orderList;

	public UICommand commandMenu;

	public UIDamageTest damageTestL;

	public UIDamageTest damageTestR;

	public UIWinLose winLose;

	public UIBattleResultStage resultStage;

	public UIBonusWindow bonusWindow;

	public UIScrollList dropList;

	public UIFuncWindowManager funcWindow;

	public UISkillInfoSub skillInfoSub;

	public UISkillName skillName;

	public UIBeastPower beastPower;

	public UIAIButton aiButton;

	public GameObject effectParent;

	public UIScrollList operationList;

	public UIOperationInfo operationInfo;

	public UIOperationInfo operationInfo_LeftTop;

	public UIUnitLimitButton operationInfoButton;

	public UISceneName_Long sceneName;

	public UIMoneyWindow moneyWindow;

	public UIItemInfo ItemInfo;

	public UIAIInfo AIInfo;

	public UIScrollSortList sortList;

	public UIOperationInfo operationInfo_BuffList;

	public UIBuffList buffListL;

	public UIBuffList buffListR;

	public UIUnitInfo02 unitInfo2;

	public UIUnitInfo03 unitInfo3;

	public UIUnitInfo04 unitInfo4;

	public UIUnitInfo05 unitInfo5;

	public UISkillInfoSub unitSkillInfo;

	public UIEquipInfo unitEquipInfo;

	/// <summary>
	/// Any earlier cut-in is released before a new one is rented, so at most one is held. Returns
	/// null when the character's bust-up data has no cut-in file, so callers must check before
	/// waiting on the Animation.
	/// </summary>
	public Animation CutInCreate(CharaInfo pChara)
	{
		BustupLabel bustupLabel = pChara.GetBustupLabel();
		Bustup data = ExcelDBController.GetData(bustupLabel);
		CutInDestroy();
		if (!string.IsNullOrEmpty(data.CutInFileName))
		{
			m_CutInObject = SingletonMonoBehaviour<PrefabPoolManager>.I.Rental_CutIn(bustupLabel, cutinParent.transform);
			m_CutInObject.transform.localPosition = Vector3.zero;
			m_CutInObject.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
			Animation component = m_CutInObject.GetComponent<Animation>();
			component.Play();
			SingletonMonoBehaviour<SoundManager>.I.PlaySE(6);
			return component;
		}
		return null;
	}

	public void CutInDestroy()
	{
		// When the pool singleton is not active, the reference is only dropped, not returned.
		if (SingletonMonoBehaviour<PrefabPoolManager>.IsActive())
		{
			SingletonMonoBehaviour<PrefabPoolManager>.I.Return_Bustup(m_CutInObject);
		}
		m_CutInObject = null;
	}

	public void StartFunc_Front()
	{
		RLib.SetSelfActive(m_UIAnimation_Front.gameObject, true);
		m_UIAnimation_Front.StartAnimation(eUIAnimation.ALPHA_IN, 1f, 1f, 1f).Skip();
		saveLoad.SetDisable();
		option.SetDisable();
		manual.SetDisable();
		keyConfig.SetDisable();
		debugMenu.SetDisable();
		trophy.SetDisable();
		operationInfoFront.SetDisable();
		operationInfoFront.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		systemItem.EndFunc();
		systemSortList.SetDisable();
		RLib.SetSelfActive(battleEffect_Start, false);
		battleEffect_Turn.SetDisable();
		RLib.SetSelfActive(battleEffect_Clear, false);
		battleEffect_Lose.SetDisable();
		battleEffect_StageStart.SetDisable();
	}

	public void EndFunc_Front()
	{
		CutInDestroy();
		m_UIAnimation_Front.SetDisable();
		RLib.SetSelfActive(m_UIAnimation_Front.gameObject, false);
	}

	public void InitializeOrderList(int select_pos = 0)
	{
		SingletonMonoBehaviour<GlobalParam>.I.battleOrderListSelect = select_pos;
		// The row count is taken from the shared list at setup; OnOrderListUpdate fills each row
		// as it is drawn.
		orderList.Setup(SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count, OnOrderListUpdate, false);
		orderList.SetAnimation(eUIAnimation.MOVE_UP_IN, eUIAnimation.MOVE_UP_OUT);
		orderList.StartAnimation(false);
		// select_pos must be below the list count, since it indexes battleOrderList directly
		// whenever the list is not empty.
		if (SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count > 0)
		{
			SelectOrderList(SingletonMonoBehaviour<GlobalParam>.I.battleOrderList[select_pos].pChara);
		}
		// Reaches this instance's aiButton through the scene's uiMain reference and changes its
		// alpha only when it is active and debug mode is on.
		if (Scene_Battle_Behaviour.R.uiMain.aiButton.IsActive() && StaticParam.GetDebugEnable())
		{
			Scene_Battle_Behaviour.R.uiMain.aiButton.SetAlpha();
		}
	}

	public void UpdateOrderList()
	{
		m_OrderSelectList.Clear();
		// Resizing when the count changed, and redrawing otherwise, keeps the rows in step with
		// the shared list after entries are added or removed.
		if (orderList.GetListMax() != SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count)
		{
			orderList.SetListMax(SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count);
		}
		else
		{
			orderList.Redraw();
		}
	}

	private void OnOrderListUpdate(int _index, int _selectPos, Component _item)
	{
		UIScrollCharaList_Child uIScrollCharaList_Child = _item as UIScrollCharaList_Child;
		if (!(SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count <= 0) && _index >= 0 && _index < SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count)
		{
			OrderInfo orderInfo = SingletonMonoBehaviour<GlobalParam>.I.battleOrderList[_index];
			bool isSelect = _index == SingletonMonoBehaviour<GlobalParam>.I.battleOrderListSelect;
			// Each entry is one turn of a character, told apart by num; isOrder is true when that
			// turn's OrderID flag is 1.
			bool isOrder = orderInfo.pChara.s.OrderID[orderInfo.num] == 1;
			bool funcActive = orderInfo.pChara.GetFuncActive(orderInfo.num);
			bool targetHit = isSelect;
			// A character in the target set lights every row it has. A unit with two turns in the
			// order therefore shows two highlighted rows.
			if (m_OrderSelectList.Contains(orderInfo.pChara))
			{
				targetHit = true;
			}
			uIScrollCharaList_Child.SetParam(orderInfo.pChara, orderInfo.num, isOrder, isSelect, targetHit, funcActive, orderList.GetChildLine());
		}
	}

	/// <summary>
	/// Selects the first entry of pChara and makes it the only target; if pChara has no entry,
	/// index 0 is selected. Returns the index used.
	/// </summary>
	public int SelectOrderList(CharaInfo pChara)
	{
		m_OrderSelectList.Clear();
		RLib.AddEx(m_OrderSelectList, pChara);
		int num = 0;
		for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count; i++)
		{
			if (SingletonMonoBehaviour<GlobalParam>.I.battleOrderList[i].pChara == pChara)
			{
				num = i;
				break;
			}
		}
		SingletonMonoBehaviour<GlobalParam>.I.battleOrderListSelect = num;
		orderList.SetSelectPosToScroll(num);
		return num;
	}

	/// <summary>
	/// An out-of-range no selects index 0 and returns null, and the target set is left empty.
	/// </summary>
	public CharaInfo SelectOrderList(int no)
	{
		CharaInfo result = null;
		m_OrderSelectList.Clear();
		int num = 0;
		if (no >= 0 && no < SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count)
		{
			num = no;
			result = SingletonMonoBehaviour<GlobalParam>.I.battleOrderList[no].pChara;
		}
		SingletonMonoBehaviour<GlobalParam>.I.battleOrderListSelect = num;
		orderList.SetSelectPosToScroll(num);
		return result;
	}

	/// <summary>
	/// Null targets are skipped. The selection falls on the first entry of pSelectChara, or on 0
	/// when it has none, and need not be one of the targets.
	/// </summary>
	public void SelectOrderListSkill(CharaInfo pSelectChara, List<CharaInfo> pTargetCharaList)
	{
		m_OrderSelectList.Clear();
		for (int i = 0; i < pTargetCharaList.Count; i++)
		{
			CharaInfo charaInfo = pTargetCharaList[i];
			if (charaInfo != null)
			{
				RLib.AddEx(m_OrderSelectList, charaInfo);
			}
		}
		int num = 0;
		for (int j = 0; j < SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count; j++)
		{
			if (SingletonMonoBehaviour<GlobalParam>.I.battleOrderList[j].pChara == pSelectChara)
			{
				num = j;
				break;
			}
		}
		SingletonMonoBehaviour<GlobalParam>.I.battleOrderListSelect = num;
		orderList.SetSelectPosToScroll(num);
	}

	/// <summary>
	/// Wraps by jumping to the ends: a negative result goes to the last index, and a result at or
	/// past the count goes to 0. With 5 entries, select 4 and direct +1 give 0, and select 0 with
	/// direct -1 or -2 gives 4. With an empty list, direct -1 returns -1.
	/// </summary>
	public int GetOrderListNextPos(int direct)
	{
		int num = SingletonMonoBehaviour<GlobalParam>.I.battleOrderListSelect + direct;
		if (num < 0)
		{
			num = SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count - 1;
		}
		if (num >= SingletonMonoBehaviour<GlobalParam>.I.battleOrderList.Count)
		{
			num = 0;
		}
		return num;
	}

	public void SetOrderListLRActive(bool flag)
	{
		orderList.SetLRActive(flag);
	}

	public float GetOrderListScrollPosition()
	{
		return orderList.GetScrollPosition();
	}

	public void SetOrderListScrollPosition(float pos)
	{
		orderList.SetScrollPosition(pos);
	}

	/// <summary>
	/// Starts with both layers hidden.
	/// </summary>
	public void Initialize()
	{
		EndFunc();
	}

	public void StartFunc()
	{
		RLib.SetSelfActive(m_UIAnimation.gameObject, true);
		m_UIAnimation.StartAnimation(eUIAnimation.ALPHA_IN, 1f, 1f, 1f).Skip();
		debug.SetActive(false);
		unitLimit.SetDisable();
		unitLimitButton.SetDisable();
		battleInfo.SetDisable();
		scrollList1.SetDisable();
		scrollList2.SetDisable();
		charaInfoL.SetAnimationType(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
		charaInfoL.SetDisable();
		charaInfoR.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		charaInfoR.SetDisable();
		charaInfoSub.SetDisable();
		orderList.SetDisable();
		commandMenu.SetDisable();
		damageTestL.SetDisable();
		damageTestL.SetAnimationType(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
		damageTestR.SetDisable();
		damageTestR.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		winLose.SetDisable();
		resultStage.SetDisable();
		bonusWindow.SetDisable();
		dropList.SetDisable();
		funcWindow.StopAll();
		skillInfoSub.SetDisable();
		skillInfoSub.SetAnimationType(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
		ItemInfo.SetDisable();
		ItemInfo.SetAnimationType(eUIAnimation.MOVE_LEFT_IN, eUIAnimation.MOVE_LEFT_OUT);
		AIInfo.SetDisable();
		skillName.SetDisable();
		beastPower.SetDisable();
		aiButton.SetDisable();
		operationList.SetDisable();
		operationInfo.SetDisable();
		operationInfo.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		operationInfo_BuffList.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		operationInfo_BuffList.SetDisable();
		operationInfo_LeftTop.SetDisable();
		operationInfo_LeftTop.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
		operationInfoButton.SetDisable();
		sceneName.SetDisable();
		moneyWindow.SetDisable();
		sortList.SetDisable();
		buffListL.SetDisable();
		buffListR.SetDisable();
		unitInfo2.SetDisable();
		unitInfo3.SetDisable();
		unitInfo4.SetDisable();
		unitInfo5.SetDisable();
		unitSkillInfo.SetDisable();
		unitEquipInfo.SetDisable();
		// The front layer is reset last, after all main-layer panels.
		StartFunc_Front();
	}

	public void EndFunc()
	{
		m_UIAnimation.SetDisable();
		RLib.SetSelfActive(m_UIAnimation.gameObject, false);
		EndFunc_Front();
	}
}
