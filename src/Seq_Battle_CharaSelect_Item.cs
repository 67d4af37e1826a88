/*
 * Drives the item command of the battle character-select sequence, from the item list (with a sort
 * submenu) to aiming on the map, then hands off to the function battle state. On entering the
 * aiming step the cursor first goes to the nearest reachable cell that has a valid target in
 * range, and then every reachable cell is passed to SetCslRangeDamageItem. CslSet_Item rebuilds
 * the range chips, target lists, predicted HP/MP and the preview choice each time the cursor
 * moves. DrawPreviewWindow_Item fills the test panels from that state. The steps share fields
 * (m_ItemTarget, m_ItemTargetNo, m_ItemTargetList, m_DrawPreviewChara/Pos, m_ItemFunc) and
 * GlobalParam's cursor and target lists, so CslSet_Item must run before the preview draw and the
 * confirm check.
 */
using UnityEngine;
using lorriMex;
using System;
using System.Collections.Generic;

public partial class Seq_Battle_CharaSelect : SeqBase
{
	/// <summary>
	/// Returns true when the current phase belongs to the item flow, so the caller stops there;
	/// false lets other phase handlers run. Each branch returns after handling one input, so at
	/// most one action happens per frame.
	/// </summary>
	bool PhaseUpdate_Item()
	{
		// Phase ITEM_LIST is the item list, ITEM_SORT the sort menu, ITEM set-up for aiming, ITEM_LEN aiming on the map.
		if(GetPhase()==(int)ePhase.ITEM_LIST) {
			// While the list is not accepting updates, input is swallowed rather than passed on.
			if(m_UIMain.scrollList1.GetUpdateEnable()==false) {
				return true;
			}
			if(GameSystem.I.FuncLaungageChange()) {
				return true;
			}
			// Press gates the branch and Repeat gives the step, so a held key between repeat ticks
			// is consumed without moving. If both keys repeat, down wins because its assignment
			// comes last.
			if(GameSystem.I.GetPad_Press(rPad.U)||GameSystem.I.GetPad_Press(rPad.D)) {
				int dir=0;
				if(GameSystem.I.GetPad_Repeat(rPad.U)) { dir=-1; }
				if(GameSystem.I.GetPad_Repeat(rPad.D)) { dir= 1; }
				if(dir!=0) {
					if( m_UIMain.scrollList1.AddSelectPos(dir) ) {
						SoundManager.I.PlaySE(DF.SE_UI_CSL);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}
			if(GameSystem.I.GetPad_Press(rPad.L)||GameSystem.I.GetPad_Press(rPad.R)) {
				int dir=0;
				if(GameSystem.I.GetPad_Repeat(rPad.L)) { dir=-1; }
				if(GameSystem.I.GetPad_Repeat(rPad.R)) { dir= 1; }
				if(dir!=0) {
					// The 6 is passed to the list as the page step together with the direction.
					if( m_UIMain.scrollList1.AddPagePos(dir,6) ) {
						SoundManager.I.PlaySE(DF.SE_UI_PAGE);
						KeyAnnounceUpdate();
					}
				}
				return true;
			}
			if(GameSystem.I.GetPad_Trigger(eKeyConfig.X)) {
				SoundManager.I.PlaySE(DF.SE_OK);
				InitializeItemSortList();
				SetPhase((int)ePhase.ITEM_SORT);
				KeyAnnounceUpdate();
				return true;
			}
			if(GameSystem.I.GetPad_Trigger(eKeyConfig.A)) {
				ItemLabel pID=GetItemListSelect();
				// An item the unit cannot use leaves the list open with no sound.
				if(m_Active.UseItemCheck(pID)==false) {
					return true;
				}
				SoundManager.I.PlaySE(DF.SE_OK);
				m_UIMain.scrollList1.EndAnimation();
				m_UIMain.ItemInfo.EndAnimation();
				SetPhase((int)ePhase.ITEM);
				return true;
			}
			// Cancel closes the list panels and returns to the command menu with the character
			// cursor restored.
			if(GameSystem.I.GetPad_Trigger(eKeyConfig.B)) {
				SoundManager.I.PlaySE(DF.SE_CANCEL);
				m_Battle.ResetCanvasFont();
				m_UIMain.scrollList1.EndAnimation();
				m_UIMain.ItemInfo.EndAnimation();
				SetCommand(eCharaCommand.MAX);
				SetPhase((int)ePhase.COMMAND);
				CslSet_CharaSelect(true,true);
				KeyAnnounceUpdate();
				return true;
			}
		}

		if(GetPhase()==(int)ePhase.ITEM_SORT) {
			if(GameSystem.I.FuncLaungageChange()) {
				return true;
			}
			// The first callback refreshes the key guide; the other two both return to the item
			// list.
			ItemSortListUpdate(()=>{
				KeyAnnounceUpdate();
				},()=>{
					SetPhase((int)ePhase.ITEM_LIST);
				},()=>{
					SetPhase((int)ePhase.ITEM_LIST);
				}
			);
			return true;
		}

		// ITEM lasts one frame: it clears any locked target, places the cursor and moves on to
		// ITEM_LEN in the same frame.
		if(GetPhase()==(int)ePhase.ITEM) {
			m_ItemTarget=Vector2Int.zero;
			m_ItemTargetNo=-1;
			m_ItemTargetList.Clear();
			// Order matters: SetCslItemLenNear writes CslX/CslY, and SetCslItemLenBest then
			// evaluates starting from that cell.
			SetCslItemLenNear();
			SetCslItemLenBest();

			m_UIMain.SetOrderListLRActive(false);

			SetPhase((int)ePhase.ITEM_LEN);
			CslSet_Item();
			// m_ItemTargetNo is still -1 here unless CslSet_Item found a target standing on the
			// cursor cell.
			SetItemRangeTargetCsl(m_ItemTargetNo);
			DrawPreviewWindow_Item();
			KeyAnnounceUpdate();
			return true;
		}

		if(GetPhase()==(int)ePhase.ITEM_LEN) {
			// The camera moved the cursor, so the locked target is dropped and everything is
			// rebuilt for the new cell.
			if(m_Battle.CameraMove()) {
				if( m_Battle.GetMapPosition(GlobalParam.I.s.CslX,GlobalParam.I.s.CslY)!=Vector3.zero ) {
					SoundManager.I.PlaySE(DF.SE_MAP_CSL);
				}
				m_ItemTarget=Vector2Int.zero;
				m_ItemTargetNo=-1;
				m_ItemTargetList.Clear();

				CslSet_Item();
				SetItemRangeTargetCsl(m_ItemTargetNo);
				DrawPreviewWindow_Item();
				KeyAnnounceUpdate();
				return true;
			}
			// L1/R1 cycle through the targets and wrap around. Starting from -1, the value is
			// first set to 0, so with 3 targets L1 selects index 2 and R1 selects index 1.
			if(m_ItemTargetList.Count>0) {
				int next=m_ItemTargetNo;
				if(GameSystem.I.GetPad_Trigger(eKeyConfig.L1)) {
					if(next==-1) { next=0; }
					next--;
					if(next<0) { next=m_ItemTargetList.Count-1; }
				}
				if(GameSystem.I.GetPad_Trigger(eKeyConfig.R1)) {
					if(next==-1) { next=0; }
					next++;
					if(next>=m_ItemTargetList.Count) { next=0; }
				}
				if(next!=m_ItemTargetNo) {
					// The previous preview is cleared first, so if SetItemRangeTargetCsl sets
					// neither field, DrawPreviewWindow_Item draws nothing.
					m_DrawPreviewChara=null;
					m_DrawPreviewPos=Vector2Int.zero;
					if(SetItemRangeTargetCsl(next)) {
						SoundManager.I.PlaySE(DF.SE_MAP_CSL);
					}
					DrawPreviewWindow_Item();
					KeyAnnounceUpdate();
					return true;
				}
			}
			if(Scene_Battle_Behaviour.R.mapCamera.CameraInputSet()) {
				KeyAnnounceUpdate();
				return true;
			}
			// Left-stick input opens the buff list of the character under the cursor. It uses the
			// left panel unless the left damage test is showing, in which case it uses the right.
			// m_BuffListLeft records which side was used for EndBuffList_Item.
			if(m_Battle.Update_LeftStick()) {
				SoundManager.I.PlaySE(DF.SE_OK);
				Scene_Battle_Behaviour.R.uiMain.SetOrderListLRActive(false);
				Scene_Battle_Behaviour.R.battle.SelectBlinkStop();
				CharaInfo pCharaInfo=m_Battle.GetMapChara(GlobalParam.I.s.CslX,GlobalParam.I.s.CslY);
				if(m_UIMain.damageTestL.IsView()==false) {
					m_BuffListLeft=true;
					m_UIMain.buffListL.SetAnimationType(eUIAnimation.MOVE_LEFT_IN,eUIAnimation.MOVE_LEFT_OUT);
					m_UIMain.buffListL.StartAnimation();
					m_UIMain.buffListL.Initialize(pCharaInfo,m_UIMain.charaInfoSub,true,
						()=>{
							KeyAnnounceUpdate();
						},()=>{
							EndBuffList_Item();
						});
				}
				else {
					m_BuffListLeft=false;
					m_UIMain.buffListR.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN,eUIAnimation.MOVE_RIGHT_OUT);
					m_UIMain.buffListR.StartAnimation();
					m_UIMain.buffListR.Initialize(pCharaInfo,m_UIMain.charaInfoSub,false,
						()=>{
							KeyAnnounceUpdate();
						},()=>{
							EndBuffList_Item();
						});
				}
				SetPhase((int)ePhase.BUFF_LIST);
				KeyAnnounceUpdate();
				return true;
			}
			if(m_Battle.Update_RightStick(null)) {
				KeyAnnounceUpdate();
				return true;
			}
			// With no damage test shown, Y cycles the info page -1, 0, 1, 2 and then back to -1,
			// and does nothing on an empty cell. With a test and the bonus window shown, it flips
			// DamageBonusView between 0 and 1 and redraws.
			if(GameSystem.I.GetPad_Trigger(eKeyConfig.Y)) {
				if(m_UIMain.damageTestL.IsView()==false) {
					CharaInfo pInfo = m_Battle.GetMapChara(GlobalParam.I.s.CslX,GlobalParam.I.s.CslY);
					if(pInfo==null) {
						return true;
					}
					GlobalParam.I.CharaInfoPage++;
					if(GlobalParam.I.CharaInfoPage>=3) {
						GlobalParam.I.CharaInfoPage=-1;
					}
					SoundManager.I.PlaySE(DF.SE_OK);
					m_UIMain.charaInfoSub.SetParam(GlobalParam.I.CharaInfoPage,pInfo,true);
				}
				if( m_UIMain.damageTestL.IsView()
				&& m_BonusWindowView ) {
					GlobalParam.I.s.DamageBonusView=1-GlobalParam.I.s.DamageBonusView;
					SoundManager.I.PlaySE(DF.SE_OK);
					ItemLabel pID = GetItemListSelect();
					m_UIMain.bonusWindow.SetParam(m_Active,m_Target,SkillLabel.NONE,pID);
				}
				return true;
			}
			// DefListView flips only when at least one panel has defence icons, and it is applied
			// only to the panels that have them.
			if(GameSystem.I.GetPad_Trigger(eKeyConfig.X)) {
				if(m_UIMain.damageTestL.IsView()) {
					if(m_UIMain.damageTestL.GetDefIconNum()>0 || m_UIMain.damageTestR.GetDefIconNum()>0) {
						GlobalParam.I.s.DefListView=1-GlobalParam.I.s.DefListView;
						SoundManager.I.PlaySE(DF.SE_OK);
						if(m_UIMain.damageTestL.GetDefIconNum()>0) {
							m_UIMain.damageTestL.SetDefChangeParam(GlobalParam.I.s.DefListView);
						}
						if(m_UIMain.damageTestR.GetDefIconNum()>0) {
							m_UIMain.damageTestR.SetDefChangeParam(GlobalParam.I.s.DefListView);
						}
					}
				}
				return true;
			}
			// Cancel moves the cursor and camera back onto the acting unit and restores the list
			// UI, returning to ITEM_LIST.
			if( GameSystem.I.GetPad_Trigger(eKeyConfig.B) ) {
				SoundManager.I.PlaySE(DF.SE_CANCEL);
				m_Battle.ResetOutlineColor();
				GlobalParam.I.s.CslX=m_Active.s.PosX;
				GlobalParam.I.s.CslY=m_Active.s.PosY;
				Scene_Battle_Behaviour.R.mapCursor.SetPosition(GlobalParam.I.s.CslX,GlobalParam.I.s.CslY);
				Scene_Battle_Behaviour.R.mapCamera.SetAttach(GlobalParam.I.s.CslX,GlobalParam.I.s.CslY);
				m_UIMain.charaInfoL.SetParam(m_Active,0,0);
				m_UIMain.charaInfoSub.SetParam(GlobalParam.I.CharaInfoPage,m_Active,false);
				m_UIMain.battleInfo.StartAnimation();
				m_UIMain.battleInfo.SetParam(GlobalParam.I.s.CslX,GlobalParam.I.s.CslY,
					GlobalParam.I.s.Turn,GlobalParam.I.turnLimit,GlobalParam.I.s.operation,false);
				m_UIMain.scrollList1.StartAnimation(false);
				m_UIMain.ItemInfo.StartAnimation();
				m_UIMain.scrollList1.Redraw();
				SetPhase((int)ePhase.ITEM_LIST);
				HidePreviewWindow();
				m_Battle.InitializeDamageTest(m_Active);
				m_Battle.SelectBlinkStop();
				KeyAnnounceUpdate();
				return true;
			}
			// Confirm needs CheckCursolOK_Item to pass. FuncMove is cleared when the unit stands
			// away from its Back position. Phase MAX keeps this handler from reacting again after
			// the sequence switches to the function state.
			if(GameSystem.I.GetPad_Trigger(eKeyConfig.A)) {
				if(CheckCursolOK_Item()==false) {
					return true;
				}
				SoundManager.I.PlaySE(DF.SE_OK);
				m_Battle.ResetCanvasFont();
				m_Battle.ResetOutlineColor();
				HidePreviewWindow();
				m_UIMain.charaInfoL.EndAnimation();
				m_UIMain.charaInfoSub.EndAnimation();
				UIKeyAnnounce.I.EndAnimation();
				GlobalParam.I.BattleFunc=eBattleFunc.ITEM;
				m_Battle.InitializeDamageTest(m_Active);
				m_Battle.SelectBlinkStop();
				if(m_Active.s.PosX!=m_Active.s.BackX || m_Active.s.PosY!=m_Active.s.BackY) {
					m_Active.s.FuncMove=false;
				}
				Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.Func,false);
				SetPhase((int)ePhase.MAX);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A character preview takes priority over a cell preview. A zero cell position means "no
	/// cell", so cell (0,0) gets no cell preview.
	/// </summary>
	public void DrawPreviewWindow_Item()
	{
		if(m_DrawPreviewChara!=null) {
			DrawPreviewWindow_Item(m_DrawPreviewChara);
			return;
		}
		if(m_DrawPreviewPos!=Vector2Int.zero) {
			HidePreviewWindow();
			MBattle.SetCursorCharaInfo(m_DrawPreviewPos.x,m_DrawPreviewPos.y);
		}
	}
	/// <summary>
	/// Draws only when pTarget stands on a cell in BattleTargetMapList; if several entries match,
	/// the last one wins. Damage-type items fill both panels, while heal and other items fill only
	/// the left one and hide the right.
	/// </summary>
	public void DrawPreviewWindow_Item(CharaInfo pTarget)
	{
		m_Target=null;
		MapInfo pMapTarget=null;
		for(int i=0;i<GlobalParam.I.BattleTargetMapList.Count;i++) {
			if(GlobalParam.I.BattleTargetMapList[i].GetCharaInfo(true)==pTarget) {
				m_Target=pTarget;
				pMapTarget=GlobalParam.I.BattleTargetMapList[i];
			}
		}
		if(m_Target==null) {
			return;
		}
		ItemLabel pID=GetItemListSelect();
		Item pData=ExcelDBController.GetData(pID);
		if(pData.SkillType==SkillTypeLabel.PHYSICE
		|| pData.SkillType==SkillTypeLabel.MAGIC
		|| pData.SkillType==SkillTypeLabel.MULTIHIT) {
			m_UIMain.bonusWindow.SetParam(m_Active,m_Target,SkillLabel.NONE,pID);
			m_BonusWindowView=true;
			// Targeting oneself disables the bonus-window toggle on Y.
			if(m_Active==m_Target || m_Target==null) {
				m_BonusWindowView=false;
			}
			m_UIMain.damageTestL.SetParam(m_Target.DamageDef,m_Target.DamageAtk);
			// Ground-targeted items take the map cell for their added test; others take the
			// character.
			if(m_ItemFunc.GetType_TargetToGround()) {
				m_ItemFunc.AddDamageTest(m_UIMain.damageTestL,m_Active,pMapTarget);
			}
			else {
				m_ItemFunc.AddDamageTest(m_UIMain.damageTestL,m_Active,m_Target);
			}
			if(m_UIMain.damageTestL.GetAddStateNum()<=0) {
				m_UIMain.damageTestL.EndAnimataionAddState();
			}
			// The left panel takes the target's Def/Atk and the right panel takes them swapped.
			// The item ID is passed only to the right panel's SetDamageTestRefAtk call.
			SetDamageTestRefAtk(ref m_UIMain.damageTestL,m_Target.DamageAtk,m_Target,m_Active,SkillLabel.NONE,ItemLabel.NONE);
			m_UIMain.charaInfoSub.EndAnimation();
			m_UIMain.damageTestR.SetParam(m_Target.DamageAtk,m_Target.DamageDef);
			if(m_UIMain.damageTestR.GetAddStateNum()<=0) {
				m_UIMain.damageTestR.EndAnimataionAddState();
			}
			SetDamageTestRefAtk(ref m_UIMain.damageTestR,m_Target.DamageDef,m_Active,m_Target,SkillLabel.NONE,pID);
		}
		else if(pData.SkillType==SkillTypeLabel.HEAL) {
			m_UIMain.damageTestL.SetParamHeal(m_Target.DamageDef);
			m_ItemFunc.AddDamageTest(m_UIMain.damageTestL,m_Active,m_Target);
			if(m_UIMain.damageTestL.GetAddStateNum()<=0) {
				m_UIMain.damageTestL.EndAnimataionAddState();
			}
			m_UIMain.charaInfoSub.EndAnimation();
			m_UIMain.damageTestR.EndAnimation();
		}
		else {
			m_UIMain.damageTestL.SetParamHit(m_Target.DamageDef);
			m_ItemFunc.AddDamageTest(m_UIMain.damageTestL,m_Active,m_Target);
			if(m_UIMain.damageTestL.GetAddStateNum()<=0) {
				m_UIMain.damageTestL.EndAnimataionAddState();
			}
			m_UIMain.charaInfoSub.EndAnimation();
			m_UIMain.damageTestR.EndAnimation();
		}
		// Shows the predicted HP/MP that CslSet_Item accumulated for both sides.
		m_UIMain.charaInfoL.SetParam(m_Active,m_Active.DamageTestHp,m_Active.DamageTestMp);
		m_UIMain.charaInfoR.SetParam(m_Target,m_Target.DamageTestHp,m_Target.DamageTestMp);
	}
	/// <summary>
	/// Fails if the cursor cell is outside the item's reach, no active item is set, the unit has
	/// DEB_SKILL_ITEM_NG, or there is no target of the kind the item needs (map cells for ground
	/// items, characters otherwise).
	/// </summary>
	bool CheckCursolOK_Item()
	{
		if( m_Active.IsLenItem(GlobalParam.I.s.CslX,GlobalParam.I.s.CslY)==false ) {
			return false;
		}
		if( GlobalParam.I.BattleActiveItem==ItemLabel.NONE ) {
			return false;
		}
		if(m_Active.IsState(StateLabel.DEB_SKILL_ITEM_NG)) {
			return false;
		}
		ItemLabel pID=GetItemListSelect();
		// Refreshing m_ItemFunc here also updates the object that the preview and later steps use.
		m_ItemFunc=GlobalParam.I.GetItemFunc(pID,m_Active);
		if(m_ItemFunc.GetType_TargetToGround()==false) {
			if( GlobalParam.I.BattleTargetCharaList.Count<=0 ) {
				return false;
			}
		}
		else {
			if( GlobalParam.I.BattleTargetMapList.Count<=0 ) {
				return false;
			}
		}
		return true;
	}
	void CslSet_Item()
	{
		m_DrawPreviewChara=null;
		m_DrawPreviewPos=Vector2Int.zero;

		int cslX=GlobalParam.I.s.CslX;
		int cslY=GlobalParam.I.s.CslY;
		Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
		Scene_Battle_Behaviour.R.mapCursor.SetPosition(GlobalParam.I.s.CslX,GlobalParam.I.s.CslY);
		// When a target is locked, the camera and battle info follow its cell while the map cursor
		// itself stays at CslX/CslY.
		if(m_ItemTarget!=Vector2Int.zero) {
			cslX=m_ItemTarget.x;
			cslY=m_ItemTarget.y;
		}
		Scene_Battle_Behaviour.R.mapCamera.SetAttach(cslX,cslY);
		m_UIMain.battleInfo.StartAnimation();
		m_UIMain.battleInfo.SetParam(cslX,cslY,
			GlobalParam.I.s.Turn,GlobalParam.I.turnLimit,GlobalParam.I.s.operation,false);
		m_Battle.InitializeDamageTest(m_Active);
		m_Battle.SelectBlinkStop();
		// Both target lists are rebuilt from scratch; with no item selected they stay empty, so
		// CheckCursolOK_Item fails.
		GlobalParam.I.BattleTargetMapList.Clear();
		GlobalParam.I.BattleTargetCharaList.Clear();
		m_Battle.ResetOutlineColor();

		m_BonusWindowView=false;

		ItemLabel pID=GetItemListSelect();
		// The item's area is computed around the cursor cell.
		m_Active.SetRangeItem(pID,GlobalParam.I.s.CslX,GlobalParam.I.s.CslY);
		Scene_Battle_Behaviour.R.mapChip.InitializeParam();
		if(pID!=ItemLabel.NONE) {
			Scene_Battle_Behaviour.R.mapChip.RegistChip(m_Active.GetLenItemList(),MapChipColorLabel.ATTACK);
			Scene_Battle_Behaviour.R.mapChip.RegistChip(m_Active.GetRangeItemList(),MapChipColorLabel.RANGE);
			GlobalParam.I.BattleActiveChara=m_Active;
			GlobalParam.I.BattleActiveItem=pID;
			{
				List<Vector2Int> pRangeList=m_Active.GetRangeItemList();
				m_ItemFunc=GlobalParam.I.GetItemFunc(pID,m_Active);
				// A cell in the area becomes a map target only if it is flagged
				// SkillRangeTargetEnable and the item's TargetCheck accepts it.
				for(int j=0;j<pRangeList.Count;j++) {
					MapInfo pRangeMap=m_Battle.GetMapData(pRangeList[j].x,pRangeList[j].y);
					if( pRangeMap.SkillRangeTargetEnable ) {
						if( m_ItemFunc.TargetCheck(m_Active,pRangeMap) ) {
							GlobalParam.I.BattleTargetMapList.AddEx(pRangeMap);
						}
					}
				}
			}
			// Ground-targeted items keep an empty character list.
			GlobalParam.I.BattleTargetCharaList.Clear();
			if(m_ItemFunc.GetType_TargetToGround()==false) {
				GlobalParam.I.SetTargetCharaList();
			}
			// The unit is briefly turned toward the cursor for the damage prediction and turned
			// back at the end of this block.
			m_Active.TmpDirect=m_Active.s.Direct;
			m_Active.s.Direct=m_Active.GetLookDirect(GlobalParam.I.s.CslX,GlobalParam.I.s.CslY);
			for(int i=0;i<GlobalParam.I.BattleTargetCharaList.Count;i++) {
				CharaInfo pCharaInfo=GlobalParam.I.BattleTargetCharaList[i];
				if(pCharaInfo!=null) {
					pCharaInfo.DamageAtk.Initialize();
					pCharaInfo.DamageDef.Initialize();
					pCharaInfo.DamageDef.SetParamItem(m_Active,pCharaInfo,GlobalParam.I.BattleActiveItem);
					// The prediction subtracts the computed damage; for example, DamageTestHp 50
					// with GetDamageHP 12 gives 38.
					pCharaInfo.DamageTestHp+=-pCharaInfo.DamageDef.GetDamageHP();
					pCharaInfo.DamageTestMp+=-pCharaInfo.DamageDef.GetDamageMP();
					pCharaInfo.HpBarDrawMap(-1);
				}
			}
			m_Active.HpBarDrawMap(-1);
			m_Active.s.Direct=m_Active.TmpDirect;
		}
		Scene_Battle_Behaviour.R.mapChip.UpdateParam();
		bool pOK=CheckCursolOK_Item();
		Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(pOK);
		MapInfo pMap=m_Battle.GetMapData(cslX,cslY);
		CharaInfo pChara=m_Battle.GetMapChara(cslX,cslY);
		// pTarget is true only when a character stands on a target-enabled cell that passes
		// TargetCheck.
		bool pTarget=false;
		if(pChara!=null) {
			if(pMap.SkillRangeTargetEnable) {
				pTarget=true;
				if(m_ItemFunc.TargetCheck(m_Active,pMap)==false) {
					pTarget=false;
				}
			}
		}
		// A valid aimed character is outlined and becomes the preview; otherwise the cursor cell
		// is previewed.
		if( pOK && pTarget ) {
			m_DrawPreviewChara=pChara;
			pChara.Model.SetOutLineColor(DF.OUTLINE_SELECT);
			pChara.Model.SetOutLineWidth(DF.OUTLINE_SELECT_WIDTH);
		}
		else {
			m_DrawPreviewPos.x=cslX;
			m_DrawPreviewPos.y=cslY;
		}
		if(pOK) {
			m_UIMain.SelectOrderListSkill(pChara,GlobalParam.I.BattleTargetCharaList);
		}
		else {
			m_UIMain.SelectOrderList(pChara!=null ? pChara : m_Active);
		}
		{
			m_Battle.SelectBlinkStop();
			// Each target blinks and is appended to m_ItemTargetList, which callers clear
			// beforehand. The target on the cursor cell becomes the selected index and the locked
			// cell.
			for(int i=0;i<GlobalParam.I.BattleTargetCharaList.Count;i++) {
				CharaInfo pCharaInfo=GlobalParam.I.BattleTargetCharaList[i];
				if(pCharaInfo!=null) {
					pCharaInfo.Model.SelectBlinkStart();
					m_ItemTargetList.AddEx(pCharaInfo);
					if(pCharaInfo.s.PosX==GlobalParam.I.s.CslX && pCharaInfo.s.PosY==GlobalParam.I.s.CslY) {
						m_ItemTargetNo=m_ItemTargetList.Count-1;
						m_ItemTarget.x=GlobalParam.I.s.CslX;
						m_ItemTarget.y=GlobalParam.I.s.CslY;
					}
				}
			}
		}
		// For this key item, map objects on accepted target cells blink as well.
		if(pID==ItemLabel.ITEM_035_KEY_01) {
			for(int i=0;i<GlobalParam.I.BattleTargetMapList.Count;i++) {
				MapInfo pMapInfo=GlobalParam.I.BattleTargetMapList[i];
				if(pMapInfo!=null) {
					if( m_ItemFunc.TargetCheck(m_Active,pMapInfo) ) {
						m_Battle.GetMapObject(pMapInfo.x,pMapInfo.y).SelectBlinkStart();
					}
				}
			}
		}
	}

	/// <summary>
	/// For each reachable cell it checks whether the area from there holds at least one valid
	/// target, stopping at the first. Among those cells it keeps the smallest Manhattan distance to
	/// the unit, with the first one kept on ties. With the unit at (3,3), candidates (5,3) at
	/// distance 2 and (3,4) at distance 1 give (3,4). If no cell qualifies, the cursor is not
	/// moved. The range list is left set for the last cell tried.
	/// </summary>
	void SetCslItemLenNear()
	{
		List<Vector2Int> list=m_Active.GetLenItemList();
		ItemLabel pID=GetItemListSelect();
		m_ItemFunc=GlobalParam.I.GetItemFunc(pID,m_Active);
		int val=999999;
		for(int j=0;j<list.Count;j++) {
			MapInfo pMapInfo=m_Battle.GetMapData(list[j].x,list[j].y);
			m_Active.SetRangeItem(pID,pMapInfo.x,pMapInfo.y);
			List<Vector2Int> pRangeList=m_Active.GetRangeItemList();
			int total=0;
			for(int i=0;i<pRangeList.Count;i++) {
				MapInfo pMap=m_Battle.GetMapData(pRangeList[i].x,pRangeList[i].y);
				if( pMap.SkillRangeTargetEnable ) {
					if( m_ItemFunc.TargetCheck(m_Active,pMap) ) {
						total++;
						break;
					}
				}
			}
			if(total>0) {
				int tw=pMapInfo.x-m_Active.s.PosX;
				if(tw<0) { tw=-tw; }
				int th=pMapInfo.y-m_Active.s.PosY;
				if(th<0) { th=-th; }
				if(val>tw+th) {
					val=tw+th;
					GlobalParam.I.s.CslX=pMapInfo.x;
					GlobalParam.I.s.CslY=pMapInfo.y;
				}
			}
		}
	}
	/// <summary>
	/// Sets the damage flag when either of the two DamageTarget entries hits HP or MP with a
	/// PHYSICE or MAGIC item, and the heal flag for HEAL. m_ParamMax is reset to 0, then the cursor
	/// cell and every reachable cell are passed to SetCslRangeDamageItem. The unit's facing is
	/// saved and restored only when the damage flag is set.
	/// </summary>
	void SetCslItemLenBest()
	{
		List<Vector2Int> list=m_Active.GetLenItemList();
		ItemLabel pID=GetItemListSelect();
		m_ItemFunc=GlobalParam.I.GetItemFunc(pID,m_Active);
		SkillTypeLabel pType=m_ItemFunc.GetDB().SkillType;
		m_CheckDamageNum=false;
		m_CheckHealNum=false;
		for(int i=0;i<2;i++) {
			m_DamageType=m_ItemFunc.GetDB().DamageTarget[i];
			if( m_DamageType==eDamageTarget.HP || m_DamageType==eDamageTarget.MP ) {
				if(pType==SkillTypeLabel.PHYSICE || pType==SkillTypeLabel.MAGIC) {
					m_CheckDamageNum=true;
				}
				if(pType==SkillTypeLabel.HEAL) {
					m_CheckHealNum=true;
				}
			}
		}
		if(m_CheckDamageNum) {
			m_Active.TmpDirect=m_Active.s.Direct;
		}
		m_ParamMax=0;
		MapInfo pMapInfo=m_Battle.GetMapData(GlobalParam.I.s.CslX,GlobalParam.I.s.CslY);
		SetCslRangeDamageItem(pMapInfo);
		for(int j=0;j<list.Count;j++) {
			pMapInfo=m_Battle.GetMapData(list[j].x,list[j].y);
			SetCslRangeDamageItem(pMapInfo);
		}
		if(m_CheckDamageNum) {
			m_Active.s.Direct=m_Active.TmpDirect;
		}
	}
}
