/*
 * Runs the world-map character menu: a top screen for browsing the party, plus job, skill-tree,
 * passive-slot, skill-check, equipment, faith and name-entry screens, all as phases of one
 * sequence object. Senece_IAwake registers eight handler sets through RegistPhase. Each set has
 * optional start and end coroutines, a key-announce builder and a per-frame update that acts only
 * while GetPhase() holds one of its own ePhase values, returning false otherwise. Seq_IStart binds
 * the shared panels m_Top and m_Chara, which every handler dereferences. Screens share
 * m_SelectChara and the bustup and skill-tree state, and transitions set the phase before calling
 * phase-dependent helpers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

/// <summary>
/// Each screen's update handler returns true once it has consumed the frame, so at most one action
/// (move, confirm, cancel, page flip) happens per frame within a screen.
/// </summary>
public class Seq_WorldMap_MenuChara : lorriMex.SeqBase
{
	/// <summary>
	/// Slide-in animation for the bustup parent; BustupStartAnimation and BustupEndAnimation
	/// compare the parent's current animation type with this value to tell whether the portrait is
	/// showing.
	/// </summary>
	lorriMex.eUIAnimation m_BustupAnimationStart = lorriMex.eUIAnimation.MOVE_RIGHT_IN;
	/// <summary>
	/// Slide-out animation; BustupEndAnimation only plays it when the parent is currently in the
	/// start animation, so a hidden portrait is never slid out twice.
	/// </summary>
	lorriMex.eUIAnimation m_BustupAnimationEnd = lorriMex.eUIAnimation.MOVE_RIGHT_OUT;

	/// <summary>
	/// Portrait instance rented from PrefabPoolManager; it must go back through Return_Bustup in
	/// BustupDestroy rather than being destroyed directly.
	/// </summary>
	GameObject  m_BustupObject = null;
	/// <summary>
	/// Face index passed to CharaBustupController.SetFaceNo; reset to 0 on every new portrait and
	/// cycled 0..4 by the X key on the top screen.
	/// </summary>
	int			m_BustupFace = 0;
	/// <summary>
	/// Controller component of m_BustupObject; null whenever no portrait is rented, which the top
	/// screen checks before changing faces.
	/// </summary>
	CharaBustupController m_BustupCon = null;
	/// <summary>
	/// Label of the portrait currently rented, or NONE when nothing is shown; BustupCreate compares
	/// against it to skip re-renting the same portrait.
	/// </summary>
	BustupLabel	m_BustupLabel = BustupLabel.NONE;

	/// <summary>
	/// Shows the portrait for pChara. Three outcomes: a DB row with label NONE slides any current
	/// portrait out (and destroys it via callback); a row equal to the one already shown returns
	/// without touching the object or its face; any other row replaces the old portrait. Switching
	/// between two characters that share a portrait label therefore keeps the existing instance.
	/// </summary>
	void BustupCreate( CharaInfo pChara )
	{
		BustupLabel label = pChara.GetBustupLabel();
		// ExcelDBController returns the row for the label; the code reads BustupLabel and
		// BustupFileName from it without a null check.
		Bustup data = ExcelDBController.GetData( label );
		if( data.BustupLabel == BustupLabel.NONE )
		{
			// Default argument true registers BustupDestroy as the end-animation callback, so the
			// instance is returned to the pool after it slides out.
			BustupEndAnimation();
			return;
		}

		// Early return keeps the current instance, its face number and its running animation
		// untouched.
		if( m_BustupLabel == data.BustupLabel )
		{
			return;
		}

		// The old instance is always returned to the pool before the file-name check, so a row
		// with an empty file name still clears the previous portrait.
		BustupDestroy();
		// An empty file name means the row exists but has no portrait asset; the else branch
		// disables the parent and records NONE so a later call with a real portrait is not
		// short-circuited.
		if( !string.IsNullOrEmpty( data.BustupFileName ) )
		{
			// Rents by the character's label under the shared bustupParent transform; the parent,
			// not the instance, carries the slide animations.
			m_BustupObject = lorriMex.SingletonMonoBehaviour<lorriMex.PrefabPoolManager>.I.Rental_Bustup( label, m_Chara.bustupParent.transform );
			// Position and scale are reset so each rental sits at the parent's origin at unit
			// scale, whatever state the pooled object carried before.
			m_BustupObject.transform.localPosition = Vector3.zero;
			m_BustupObject.GetComponent<RectTransform>().localScale = new Vector3( 1f, 1f, 1f );
			m_BustupCon = m_BustupObject.GetComponent<CharaBustupController>();

			// New portraits always start on face 0 in white, independent of the face the previous
			// character was showing.
			m_BustupFace = 0;
			m_BustupCon.SetFaceNo( m_BustupFace );
			m_BustupCon.SetColor( Color.white );

			// The slide-in restarts on every new rental, so switching characters animates the
			// replacement portrait in.
			m_Chara.bustupParent.StartAnimation( m_BustupAnimationStart, 1f, 1f, 1f );
			// Recorded only after a successful rental, which is what the early-return comparison
			// on the next call relies on.
			m_BustupLabel = data.BustupLabel;
		}
		else
		{
			// The parent is disabled directly instead of animated, since no instance exists to
			// slide out.
			m_Chara.bustupParent.SetDisable();
			m_BustupLabel = BustupLabel.NONE;
		}
	}

	/// <summary>
	/// Restarts the slide-in only when the parent is not already in it, so calling this while the
	/// portrait is visible does not replay the animation; EndSkillTree uses it to bring back a
	/// portrait hidden by StartSkillTree.
	/// </summary>
	void BustupStartAnimation()
	{
		if( m_Chara.bustupParent.GetAnimationType() != m_BustupAnimationStart )
		{
			m_Chara.bustupParent.StartAnimation( m_BustupAnimationStart, 1f, 1f, 1f );
		}
	}

	/// <summary>
	/// Slides the portrait out only if it is currently slid in. With prefab_destroy false the
	/// instance stays rented and m_BustupLabel is kept, so BustupStartAnimation can show it again
	/// without BustupCreate.
	/// </summary>
	void BustupEndAnimation( bool prefab_destroy = true )
	{
		if( m_Chara.bustupParent.GetAnimationType() == m_BustupAnimationStart )
		{
			if( prefab_destroy )
			{
				// The callback is set before the animation starts so it is in place when the
				// slide-out completes.
				m_Chara.bustupParent.SetCallback( BustupDestroy );
			}

			m_Chara.bustupParent.StartAnimation( m_BustupAnimationEnd, 1f, 1f, 1f );
		}
	}

	/// <summary>
	/// Returns the rented portrait and resets all bustup fields so the next BustupCreate never
	/// matches a stale label.
	/// </summary>
	void BustupDestroy()
	{
		m_Chara.bustupParent.SetDisable();
		// The pool is only touched while its singleton is active, which matters when this runs
		// during SeqEnd_Top teardown.
		if( lorriMex.SingletonMonoBehaviour<lorriMex.PrefabPoolManager>.IsActive() )
		{
			lorriMex.SingletonMonoBehaviour<lorriMex.PrefabPoolManager>.I.Return_Bustup( m_BustupObject );
		}

		// Fields are cleared even when the pool was inactive, leaving the sequence in the
		// no-portrait state either way.
		m_BustupObject = null;
		m_BustupCon = null;
		m_BustupLabel = BustupLabel.NONE;
	}

	/// <summary>
	/// Full refresh for the character at select_no: moves the order-list cursor, rebuilds the
	/// portrait and reloads all six info panels. job_select goes to unitInfo1.JobSelect, where the
	/// job screen passes its slot (0 main, 1 sub) and every other screen passes -1. check_try is
	/// forwarded only to unitInfo5.
	/// </summary>
	void UpdateChara( int select_no, int job_select, bool check_try = false )
	{
		// The order-list cursor is moved before reading the character, so the list and the panels
		// agree on which character is shown.
		m_Chara.SetOrderListSelect( select_no );
		CharaInfo pChara = m_Chara.GetOrderListChara( select_no );

		// BustupCreate's same-label check makes repeated refreshes of one character cheap for the
		// portrait.
		BustupCreate( pChara );
		m_Chara.unitInfo1.SetParam( pChara, false );
		m_Chara.unitInfo2.SetParam( pChara );
		m_Chara.unitInfo3.SetParam( pChara );
		m_Chara.unitInfo4.SetParam( pChara );
		m_Chara.unitInfo5.SetParam( pChara, -1, check_try );
		m_Chara.unitInfo6.SetParam( pChara );
		// JobSelect runs last so the slot highlight lands on freshly loaded job data.
		m_Chara.unitInfo1.JobSelect( job_select );
	}

	/// <summary>
	/// Refresh used while the auto-equip menu is open: unitInfo1 and unitInfo2 use their TmpCheck
	/// variants, unitInfo5 always gets check_try true, and the job slot highlight is cleared with
	/// -1.
	/// </summary>
	void UpdateCharaTmpCheck( int select_no )
	{
		m_Chara.SetOrderListSelect( select_no );
		CharaInfo pChara = m_Chara.GetOrderListChara( select_no );

		BustupCreate( pChara );
		m_Chara.unitInfo1.SetParamTmpCheck( pChara );
		m_Chara.unitInfo2.SetParamTmpCheck( pChara );
		m_Chara.unitInfo3.SetParam( pChara );
		m_Chara.unitInfo4.SetParam( pChara );
		m_Chara.unitInfo5.SetParam( pChara, -1, true );
		m_Chara.unitInfo6.SetParam( pChara );
		m_Chara.unitInfo1.JobSelect( -1 );
	}

	/// <summary>
	/// Slides in the six info panels; the character list is not started here, unlike
	/// DisableCharaInfo which also closes it.
	/// </summary>
	void EnableCharaInfo()
	{
		m_Chara.unitInfo1.StartAnimation();
		m_Chara.unitInfo2.StartAnimation();
		m_Chara.unitInfo3.StartAnimation();
		m_Chara.unitInfo4.StartAnimation();
		m_Chara.unitInfo5.StartAnimation();
		m_Chara.unitInfo6.StartAnimation();
	}

	/// <summary>
	/// Slides out the character list and all six info panels; used when leaving the top screen.
	/// </summary>
	void DisableCharaInfo()
	{
		m_Chara.charaList.EndAnimation();
		m_Chara.unitInfo1.EndAnimation();
		m_Chara.unitInfo2.EndAnimation();
		m_Chara.unitInfo3.EndAnimation();
		m_Chara.unitInfo4.EndAnimation();
		m_Chara.unitInfo5.EndAnimation();
		m_Chara.unitInfo6.EndAnimation();
	}

	//+--------------------------------------------------------------------------+
	//| 編成画面.                                                                 |
	//+--------------------------------------------------------------------------+
	int m_Equip_SelectSlot = 0;
	/// <summary>
	/// Info page for the equipment window, toggled between 0 and 1 with 1 - page; reset only in
	/// SeqStart_Equip and SeqStart_Faith, so it survives leaving and re-entering the equip screen.
	/// </summary>
	int m_Equip_SelectPage = 0;
	/// <summary>
	/// Row of the auto-equip menu, cast to eAutoEquip when passed to m_AutoEquip; wraps within
	/// 0..eAutoEquip.MAX-1.
	/// </summary>
	int m_SelectEquipMenu = 0;
	/// <summary>
	/// Candidate items for the selected slot, rebuilt by CreateEquipList; row indices in the scroll
	/// list index straight into it.
	/// </summary>
	List<ItemInfo>		m_EquipList = new List<ItemInfo>( 256 );
	/// <summary>
	/// Auto-equip helper; Initialize receives the character and the owned-item list when EQUIP_AUTO
	/// opens, then SetAutoEquip is called for each mode the cursor lands on.
	/// </summary>
	WorldMap_AutoEquip	m_AutoEquip = new WorldMap_AutoEquip();

	/// <summary>
	/// Opens the item list for the current character and slot. The list is built first because
	/// Setup takes its count; with zero items the equipment info window is closed, since no row
	/// will ever be selected to refresh it through OnEquipListUpdate.
	/// </summary>
	void InitializeEquipList()
	{
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

		//一覧リスト作成.
		CreateEquipList( pChara, ( eEquipSlot )m_Equip_SelectSlot );

		//ウインドウ設定.
		m_Chara.equipList.Setup( m_EquipList.Count, OnEquipListUpdate );
		// Window text and labels are set each time the list opens because the same window is
		// reused for every slot.
		m_Chara.equipList.SetAnimation( lorriMex.eUIAnimation.MOVE_RIGHT_IN, lorriMex.eUIAnimation.MOVE_RIGHT_OUT );
		m_Chara.equipList.SetWindowText( SystemTextLabel.TXT_LIST_NAME_EQUIP );
		m_Chara.equipList.SetLabelText( SystemTextLabel.TXT_LIST_LABEL_EQUIP_OWUN, SystemTextLabel.TXT_LIST_LABEL_EQUIP_NUM, SystemTextLabel.NONE );

		if( m_EquipList.Count <= 0 )
		{
			m_Chara.equipInfo.EndAnimation();
		}

		// The list animates in last, after its content and labels are in place.
		m_Chara.equipList.StartAnimation( false );
	}

	/// <summary>
	/// Fills m_EquipList with owned items the character could put in slot. An entry is kept only if
	/// it has an equip label, matches the slot (or the dual-wield exception), passes CheckEquip, is
	/// not the exact entry already in that slot, and reports at least one spare copy after
	/// SetEqipNum. The result is sorted with MCompare.ItemInfoEquipID.
	/// </summary>
	void CreateEquipList( CharaInfo pChara, eEquipSlot slot )
	{
		m_EquipList.Clear();
		// The currently equipped weapon is read once, because the shield-slot exception depends on
		// it.
		Equip weapon = pChara.GetEquipDB( eEquipSlot.WEAPON );
		for( int i = 0; i < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList.Count; i++ )
		{
			// Entries with equip label NONE hold no equipment and are skipped before any DB
			// lookup.
			if( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].equip == EquipLabel.NONE )
			{
				continue;
			}

			Equip data = ExcelDBController.GetData( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].equip );
			bool slot_check = ( data.EquipSlot == slot );
			// Dual-wield exception: for the shield slot, when the character has either dual-wield
			// passive and the equipped weapon is DoubleWeapon, a non-shield item that is itself
			// DoubleWeapon is accepted. Example: a DoubleWeapon sword equipped and a DoubleWeapon
			// dagger owned, with SKILL_205_NINJA_DOUBLEWEAPON set, makes the dagger a shield-slot
			// candidate.
			if( slot == eEquipSlot.SHIELD )
			{
				if( pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON ) ||
					pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_568_ENEMY_PASSIVERASHID ) )
				{
					if( weapon.DoubleWeapon )
					{
						if( data.EquipType != EquipTypeLabel.SILD )
						{
							if( data.DoubleWeapon )
							{
								slot_check = true;
							}
						}
					}
				}
			}

			// Equals against the slot's current entry drops the item already worn there, so it is
			// not offered as its own replacement.
			if( slot_check == false || pChara.CheckEquip( data ) == false || lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].Equals( pChara.s.EquipInfo[(int)slot] ) )
			{
				continue;
			}

			// SetEqipNum is called before GetSubEquipHave is read, so the spare-copy count used
			// for the filter is the one this call produces.
			lorriMex.SingletonMonoBehaviour<GlobalParam>.I.SetEqipNum( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i] );
			// Items with no spare copy (count 0 or below) are left out even though the character
			// could wear them.
			if( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i].GetSubEquipHave() <= 0 )
			{
				continue;
			}

			m_EquipList.AddEx( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[i] );
		}

		// Sorting happens after filtering, so row order is by equip ID regardless of the order in
		// HaveList.
		m_EquipList.Sort( MCompare.ItemInfoEquipID );
	}

	/// <summary>
	/// Returns the item under the list cursor, or null for an empty list or any position outside
	/// 0..Count-1; callers use null to block confirm.
	/// </summary>
	ItemInfo GetEquipListSelect()
	{
		int select = m_Chara.equipList.GetSelectPosition();
		if( ( select < 0 ) || ( select >= m_EquipList.Count ) )
		{
			return null;
		}

		return m_EquipList[select];
	}

	/// <summary>
	/// Row renderer called by the scroll list for each visible row. The row is wiped with
	/// AllDisable first so a recycled row never keeps the previous item's text or icons, then
	/// out-of-range indices leave it blank. Only the selected row also pushes a preview into the
	/// equipment window and stat panels.
	/// </summary>
	void OnEquipListUpdate( int _index, int _selectPos, Component _item )
	{
		UIScrollList_ChildBase pScrollItem = ( _item as UIScrollList_ChildBase );
		pScrollItem.AllDisable();

		if( ( m_EquipList.Count <= 0 ) || ( _index < 0 ) || ( _index >= m_EquipList.Count ) )
		{
			return;
		}

		ItemInfo pItem = m_EquipList[_index];
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

		//選択表示にする.
		pScrollItem.selectImage.SetActive( ( _selectPos == _index ) );
		// Preview passes the item as a candidate for the current slot to unitInfo1, 2, 3 and 5, so
		// they can show the change before it is confirmed.
		if( _selectPos == _index )
		{
			//ウィンドウ情報.
			m_Chara.equipInfo.StartAnimation();
			// m_Equip_SelectPage chooses which info page the window shows; the Y key flips it.
			m_Chara.equipInfo.SetParam( pItem, m_Equip_SelectPage );
			//キャラのステータス.
			m_Chara.unitInfo1.SetParam( pChara, ( eEquipSlot )m_Equip_SelectSlot, pItem );
			m_Chara.unitInfo2.SetParam( pChara, ( eEquipSlot )m_Equip_SelectSlot, pItem );
			m_Chara.unitInfo3.SetParam( pChara, ( eEquipSlot )m_Equip_SelectSlot, pItem );
			m_Chara.unitInfo5.SetParam( pChara, ( eEquipSlot )m_Equip_SelectSlot, pItem, -1, false );
		}

		//文字列設定.
		Equip info = ExcelDBController.GetData( pItem.equip );

		//アイコン名設定.
		WrappingText.SetLanguageText( pScrollItem.txtName, info.EquipName, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetNameColor( pItem, SetColorLabel.COLOR_TXT_BASE ), true );
		// The first icon name of the item's DB row is used for the list icon.
		WrappingImage.SetIcon( pScrollItem.iconImage, info.IconName[0] );

		//装備数,所持数.
		WrappingText.SetNum( pScrollItem.object02TxtNum, pItem.equip_num4, SetColorLabel.COLOR_TXT_BASE, ( pItem.equip_num4 > 0 ) );
		// Two counts per row: equip_num4 is shown only when above 0 (fourth argument), num6 is
		// always shown.
		WrappingText.SetNum( pScrollItem.object01TxtNum, pItem.num6, SetColorLabel.COLOR_TXT_BASE );
	}

	//=================================================================================================
	//***       ___               _       _ _
	//*** MAIN | _ \   _  _   ___ | |_    | | |    ___
	//***      |   /  | || | / -_)|  _|_  | | |   (_-<
	//***      |_|_\   \__/  \___| \__(_) |_|_|   /__/
	//=================================================================================================
	void SceneAwake_Equip()
	{
		// Equip screen handlers: start coroutine, key announce and update, with no end coroutine.
		RegistPhase(SeqStart_Equip, PhaseKeyAnnounceUpdate_Equip, PhaseUpdate_Equip, null);
	}

	// Start.
	//--------------------
	IEnumerator SeqStart_Equip()
	{
		// Start coroutine resets the slot to the first slot and the info page to 0, then finishes
		// in the same frame.
		m_Equip_SelectSlot = 0;
		m_Equip_SelectPage = 0;
		yield break;
	}

	// KeyAnnounceUpdate.
	//--------------------
	void PhaseKeyAnnounceUpdate_Equip()
	{
		// Builds the key hints for whichever equip phase is active. In EQUIP_SLOT, remove (X) is
		// hidden for an empty slot or EQUIP_NOWEAPON, and the flag named view_A gates the Y
		// info-page entry, both mirroring the checks in PhaseUpdate_Equip.
		if( GetPhase() == ( int )ePhase.EQUIP_SLOT )
		{
			// GetEquipData can return null, and both flags below treat null the same as an empty
			// slot.
			CharaEquipInfo equip_data = m_Chara.GetOrderListChara( m_SelectChara ).GetEquipData( ( eEquipSlot )m_Equip_SelectSlot );
			bool view_A = true;
			if( ( equip_data == null ) || ( equip_data.Label4 == EquipLabel.NONE ) )
			{
				view_A = false;
			}

			bool view_X = true;
			if( ( equip_data == null ) || ( equip_data.Label4 == EquipLabel.NONE ) || ( equip_data.Label4 == EquipLabel.EQUIP_NOWEAPON ) )
			{
				view_X = false;
			}

			// Confirm and back are always advertised in slot selection, since A opens the list
			// even for an empty slot.
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.X, KeyTextLabel.KEY_REMOVE, view_X );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, view_A );
			// Start triggers auto-equip, shown with the P icon.
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( KeyIconLabel.P, KeyTextLabel.KEY_EQUIP_AUTO, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_EQUIP_CHANGE01 );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if( GetPhase() == ( int )ePhase.EQUIP_LIST )
		{
			// In the list phase, confirm is advertised only when the cursor is on a real item, and
			// Y only when the list has any rows.
			ItemInfo pItem = GetEquipListSelect();

			bool view_A = true;
			if( pItem == null )
			{
				view_A = false;
			}

			bool view_Y = true;
			if( m_EquipList.Count <= 0 )
			{
				view_Y = false;
			}

			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, view_A );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, view_Y );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_EQUIP_CHANGE02 );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		// Auto-equip mode selection advertises only confirm and back; cursor movement is not
		// listed.
		if( GetPhase() == ( int )ePhase.EQUIP_AUTO )
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_EQUIP_AUTO_SELECT );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	// Update.
	//--------------------
	bool PhaseUpdate_Equip()
	{
		//装備スロット選択.
		if( GetPhase() == ( int )ePhase.EQUIP_SLOT )
		{
			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				// Language switching consumes the frame before any other input in this phase.
				return true;
			}

			//選択スロット変更.
			int old_equip_select = m_Equip_SelectSlot;
			// Slots run from index 0 to eEquipSlot.ACCE, and the cursor wraps: up from 0 goes to
			// ACCE, down past ACCE returns to 0.
			int max_equip = ( int )eEquipSlot.ACCE + 1;
			// Pressing up and down in one frame cancels out, and the unchanged index then falls
			// through to the next checks.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ) { m_Equip_SelectSlot--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) ) { m_Equip_SelectSlot++; }
			if( m_Equip_SelectSlot < 0 ) { m_Equip_SelectSlot = max_equip - 1; }
			if( m_Equip_SelectSlot > ( max_equip - 1 ) ) { m_Equip_SelectSlot = 0; }
			// Any slot change replays the cursor sound and refreshes unitInfo5's slot highlight
			// and the equipment window.
			if( old_equip_select != m_Equip_SelectSlot )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );
				//情報更新.
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				// unitInfo5 gets the slot number so it can highlight that slot's stats.
				m_Chara.unitInfo5.SetParam( pChara, m_Equip_SelectSlot, false );
				UpdateSelectEquipInfo();
				KeyAnnounceUpdate();
				return true;
			}

			//キャラクターリスト変更.
			int old_chara_select = m_SelectChara;
			// max_equip is reused as the party size for the L1/R1 character wrap.
			max_equip = m_Chara.GetOrderListNum();
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.L1 ) ) { m_SelectChara--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.R1 ) ) { m_SelectChara++; }
			if( m_SelectChara < 0 ) { m_SelectChara = max_equip - 1; }
			if( m_SelectChara > ( max_equip - 1 ) ) { m_SelectChara = 0; }
			// On a character change the whole panel set is reloaded with UpdateChara before the
			// slot highlight and window are reapplied for the same slot index.
			if( old_chara_select != m_SelectChara )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CATEGORY );

				//編成情報を更新する.
				UpdateChara( m_SelectChara, -1 );
				//キャラのステータス更新.
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				m_Chara.unitInfo5.SetParam( pChara, m_Equip_SelectSlot, false );
				UpdateSelectEquipInfo();
				KeyAnnounceUpdate();
				return true;
			}

			//ページ切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.Y ) )
			{
				//装備スロットにアイテムがない場合は不許可.
				CharaEquipInfo equip_data = m_Chara.GetOrderListChara( m_SelectChara ).GetEquipData( ( eEquipSlot )m_Equip_SelectSlot );
				// The info-page flip is refused on an empty slot, since the window is closed
				// there.
				if( ( equip_data == null ) || ( equip_data.Label4 == EquipLabel.NONE ) )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				// The page toggles 0 to 1 and back; UpdateSelectEquipInfo then redraws the window
				// on the new page.
				m_Equip_SelectPage = 1 - m_Equip_SelectPage;
				UpdateSelectEquipInfo();
				return true;
			}

			//自動編成.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( rPad.Start ) )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				// Phase is switched first so the rest of this block and later handlers see
				// EQUIP_AUTO.
				SetPhase( ( int )ePhase.EQUIP_AUTO );

				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				// Every slot of the current equipment is copied into TmpEquipInfo; cancelling
				// auto-equip copies these back, so this snapshot must be taken before m_AutoEquip
				// changes anything.
				for( int i = 0; i < (int)eEquipSlot.Num; i++ )
				{
					pChara.TmpEquipInfo[i] = new CharaEquipInfo();
					pChara.TmpEquipInfo[i].Copy( pChara.s.EquipInfo[i] );
				}

				// The money field of every owned entry is zeroed before m_AutoEquip.Initialize
				// reads the list.
				for (int j = 0; j < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList.Count; j++)
				{
					lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList[j].money = 0;
				}
				m_AutoEquip.Initialize( pChara, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.HaveList );

				//技術:キャラ切り替え操作受付不許可.
				m_Chara.charaList.SetLRActive( false );
				//キャラ装備ウィンドウを閉じる.
				m_Chara.equipInfo.EndAnimation();
				//ステータス更新.
				m_SelectEquipMenu = 0;
				// Mode 0 is highlighted and immediately passed to SetAutoEquip, so the preview
				// below reflects the first mode as soon as the menu opens.
				UpdateMenu_AutoEquip();
				m_AutoEquip.SetAutoEquip( ( eAutoEquip )m_SelectEquipMenu );
				//自動編成選択開始アニメーション.
				m_Chara.commandEquip.StartMainAnimation( 4 );
				//情報更新.
				m_Chara.unitInfo5.SetParam( pChara, -1, false );
				// UpdateCharaTmpCheck shows the auto-equip preview rather than the plain character
				// stats.
				UpdateCharaTmpCheck( m_SelectChara );
				KeyAnnounceUpdate();
				return true;
			}

			//スロットの装備を解除.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.X ) )
			{
				// Unequip is refused for an empty slot or EQUIP_NOWEAPON, matching the hidden X
				// hint.
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

				//装備スロットにアイテムがない場合は不許可.
				CharaEquipInfo equip_data = pChara.GetEquipData( ( eEquipSlot )m_Equip_SelectSlot );
				if( ( equip_data == null ) || ( equip_data.Label4 == EquipLabel.NONE ) || ( equip_data.Label4 == EquipLabel.EQUIP_NOWEAPON ) )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( 24 );

				//装備品を外す.
				pChara.s.EquipInfo[m_Equip_SelectSlot].Initialize();
				//武器を外した場合 盾の枠に二本目の武器があればそれも外す.
				if( m_Equip_SelectSlot == ( int )eEquipSlot.WEAPON )
				{
					// After clearing the weapon slot, a non-shield item in the shield slot (a
					// second weapon) is cleared too; a real shield stays.
					Equip weapon = pChara.GetEquipDB( eEquipSlot.SHIELD );
					if( weapon != null && weapon.EquipLabel != EquipLabel.NONE && weapon.EquipType != EquipTypeLabel.SILD )
					{
						pChara.s.EquipInfo[(int)eEquipSlot.SHIELD].Initialize();
					}
				}
				// Rune list is recomputed after every equipment change, before the panels are
				// redrawn from it.
				pChara.SetEquipRuneList();
				//表示更新.
				UpdateChara( m_SelectChara, -1, false );
				m_Chara.unitInfo5.SetParam( pChara, m_Equip_SelectSlot, false );
				UpdateSelectEquipInfo();

				KeyAnnounceUpdate();
				return true;
			}

			//装備変更画面.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				SetPhase( ( int )ePhase.EQUIP_LIST );
				// The list is built for the current slot after the phase switch; L1/R1 character
				// switching is locked while the list is open.
				InitializeEquipList();

				//技術:キャラ切り替え操作受付不許可.
				m_Chara.charaList.SetLRActive( false );
				KeyAnnounceUpdate();
				return true;
			}

			//キャンセル.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				// PhaseEnd_Equip returns to the top screen and reopens its command menu.
				PhaseEnd_Equip();
				return true;
			}

			// Unhandled frames in this phase still report true so no other handler treats the
			// frame as unclaimed.
			return true;
		}
		//装備変更画面.
		if( GetPhase() == ( int )ePhase.EQUIP_LIST )
		{
			// Input is ignored until the list reports it can update, which keeps keys from acting
			// during its open animation.
			if( !m_Chara.equipList.GetUpdateEnable() ) { return true; }

			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			//持ち物選択.
			if(
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.U ) ||
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.D )
				)
			{
				// Press gates the block and Repeat supplies the step, so a held direction keeps
				// the frame consumed even on frames where the repeat does not fire.
				int add = 0;
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ) { add = -1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) ) { add = 1; }
				if( add != 0 )
				{
					// AddSelectPos returns true only when the cursor moved, so the sound and hint
					// refresh are skipped at list ends.
					if( m_Chara.equipList.AddSelectPos( add ) )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );
						KeyAnnounceUpdate();
					}
				}

				return true;
			}
			if(
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) ||
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R )
				)
			{
				int add = 0;
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) ) { add = -1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) ) { add = 1; }
				if( add != 0 )
				{
					// Page step of 6 rows; the third argument true is specific to this list and
					// not passed by the other lists.
					if( m_Chara.equipList.AddPagePos( add, 6, true ) )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_PAGE );
						KeyAnnounceUpdate();
					}
				}

				return true;
			}

			//選択.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				ItemInfo pItem = GetEquipListSelect();
				if( pItem == null )
				{
					return true;
				}

				// The item is applied to the slot immediately and the rune list recomputed before
				// the view returns to slot selection.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( 22 );
				//装備を変更する.
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				// ChangeEqipItem receives the slot and the owned entry.
				pChara.ChangeEqipItem( ( eEquipSlot )m_Equip_SelectSlot, pItem );
				pChara.SetEquipRuneList();

				//表示更新.
				SetPhase( ( int )ePhase.EQUIP_SLOT );
				// The phase is already EQUIP_SLOT here, which UpdateSelectEquipInfo below requires
				// in order to redraw the window.
				m_Chara.equipList.EndAnimation();

				UpdateChara( m_SelectChara, -1, false );
				//技術：キャラ切り替え操作受付許可.
				m_Chara.charaList.SetLRActive( true );
				m_Chara.unitInfo5.SetParam( pChara, m_Equip_SelectSlot, false );
				UpdateSelectEquipInfo();
				KeyAnnounceUpdate();
				return true;
			}

			//ウインドウ情報ページ切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.Y ) )
			{
				//数がなかったら何もしない.
				if( m_EquipList.Count <= 0 )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				// Flipping the page only redraws the equipment window for the selected item; the
				// stat panels are left as they are.
				m_Equip_SelectPage = 1 - m_Equip_SelectPage;

				ItemInfo pItem = GetEquipListSelect();
				if( m_EquipList.Count > 0 )
				{
					m_Chara.equipInfo.SetParam( pItem, m_Equip_SelectPage );
				}
				return true;
			}

			//キャンセル.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				// Cancel leaves equipment unchanged and returns to slot selection with the list
				// closed and L1/R1 unlocked.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				//表示更新.
				SetPhase( ( int )ePhase.EQUIP_SLOT );
				m_Chara.equipList.EndAnimation();
				UpdateChara( m_SelectChara, -1, false );

				//技術：キャラ切り替え操作受付許可.
				m_Chara.charaList.SetLRActive( true );
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				m_Chara.unitInfo5.SetParam( pChara, m_Equip_SelectSlot, false );
				UpdateSelectEquipInfo();
				KeyAnnounceUpdate();
				return true;
			}

			return true;
		}

		//自動編成.
		if( GetPhase() == ( int )ePhase.EQUIP_AUTO )
		{
			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			//選択操作.
			int old_menu = m_SelectEquipMenu;
			// Mode cursor wraps within 0..eAutoEquip.MAX-1.
			int max_menu = ( int )eAutoEquip.MAX;
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ) { m_SelectEquipMenu--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) ) { m_SelectEquipMenu++; }
			if( m_SelectEquipMenu < 0 ) { m_SelectEquipMenu = max_menu - 1; }
			if( m_SelectEquipMenu > ( max_menu - 1 ) ) { m_SelectEquipMenu = 0; }
			if( old_menu != m_SelectEquipMenu )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );
				UpdateMenu_AutoEquip();
				// Each cursor move passes the new mode to m_AutoEquip and redraws the preview, so
				// the stat panels follow the highlighted mode.
				m_AutoEquip.SetAutoEquip( ( eAutoEquip )m_SelectEquipMenu );
				UpdateCharaTmpCheck( m_SelectChara );
				KeyAnnounceUpdate();
				return true;
			}

			//自動編成.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				// Confirm keeps whatever auto-equip left in the character's equipment; the
				// TmpEquipInfo snapshot is simply not used.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( 22 );
				// The phase is set before UpdateSelectEquipInfo so it acts in EQUIP_SLOT.
				SetPhase( ( int )ePhase.EQUIP_SLOT );
				//自動編成選択終了アニメーション.
				m_Chara.commandEquip.EndMainAnimation( 4 );
				//表示更新.
				UpdateSelectEquipInfo();

				//技術:キャラ切り替え操作受付再開.
				m_Chara.charaList.SetLRActive( true );
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				UpdateChara( m_SelectChara, -1, false );
				m_Chara.unitInfo5.SetParam( pChara, m_Equip_SelectSlot, false );
				KeyAnnounceUpdate();
				return true;
			}

			//キャンセル.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				SetPhase( ( int )ePhase.EQUIP_SLOT );
				//元の装備に戻す.
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				// Cancel copies the snapshot from TmpEquipInfo back into every slot, then
				// recomputes runes, undoing the preview.
				for( int i = 0; i < (int)eEquipSlot.Num; i++ )
				{
					pChara.s.EquipInfo[i].Copy( pChara.TmpEquipInfo[i] );
				}
				pChara.SetEquipRuneList();

				//自動編成選択終了アニメーション.
				m_Chara.commandEquip.EndMainAnimation( 4 );
				//表示更新.
				UpdateSelectEquipInfo();
				//技術:キャラ切り替え操作受付再開.
				m_Chara.charaList.SetLRActive( true );
				UpdateChara( m_SelectChara, -1, false );
				m_Chara.unitInfo5.SetParam( pChara, m_Equip_SelectSlot, false );
				KeyAnnounceUpdate();
				return true;
			}

			return true;
		}

		// False means the current phase belongs to none of the equip screens.
		return false;
	}

	/// <summary>
	/// Writes the four auto-equip rows 0..3 with their labels, passing m_SelectEquipMenu so the
	/// command widget can mark the highlighted row.
	/// </summary>
	void UpdateMenu_AutoEquip()
	{
		m_Chara.commandEquip.SetMainParam( m_SelectEquipMenu, 0, SystemTextLabel.TXT_COMMAND_CHARA_EQUIP_AUTO_ATK, true, true );
		m_Chara.commandEquip.SetMainParam( m_SelectEquipMenu, 1, SystemTextLabel.TXT_COMMAND_CHARA_EQUIP_AUTO_DEF, true, true );
		m_Chara.commandEquip.SetMainParam( m_SelectEquipMenu, 2, SystemTextLabel.TXT_COMMAND_CHARA_EQUIP_AUTO_MAT, true, true );
		m_Chara.commandEquip.SetMainParam( m_SelectEquipMenu, 3, SystemTextLabel.TXT_COMMAND_CHARA_EQUIP_AUTO_MDF, true, true );
	}

	/// <summary>
	/// Enters slot selection from the top screen: the player-info panel and top commands slide out,
	/// the slot cursor returns to 0 and the window and hints are refreshed. The info page is not
	/// reset here.
	/// </summary>
	void PhaseStart_Equip()
	{
		//リスト表示.
		SetPhase( ( int )ePhase.EQUIP_SLOT );
		m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA_EQUIP );
		//プレイヤー情報を閉じる.
		m_Chara.unitInfo6.EndAnimation();

		//操作機能を閉じる.
		m_Chara.commandChara.EndMainAnimation( 4 );

		//キャラのスロット.
		m_Equip_SelectSlot = 0;

		//キャラのステータス.
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
		// unitInfo5 highlights slot 0 of the current character.
		m_Chara.unitInfo5.SetParam( pChara, m_Equip_SelectSlot, false );
		UpdateSelectEquipInfo();

		KeyAnnounceUpdate();
	}

	void PhaseEnd_Equip()
	{
		// Return to the top screen: the phase goes back to TOP first, then the slot highlight is
		// cleared with -1 and the window closed.
		SetPhase( ( int )ePhase.TOP );

		//キャラのステータス.
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
		m_Chara.unitInfo5.SetParam( pChara, -1, false );
		//キャラ装備ウインドウを閉じる.
		m_Chara.equipInfo.EndAnimation();

		//操作機能を開く.
		UpdateMainMenu_Top();
		// Top commands are rewritten with UpdateMainMenu_Top before they animate back in.
		m_Chara.commandChara.StartMainAnimation( 4 );
		m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA );
		//プレイヤー情報を開く.
		m_Chara.unitInfo6.StartAnimation();
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// Shows the equipped item of the selected slot in the equipment window, or closes the window
	/// for an empty slot. It acts only in EQUIP_SLOT, so callers switch the phase before calling
	/// it.
	/// </summary>
	void UpdateSelectEquipInfo()
	{
		if( GetPhase() == ( int )ePhase.EQUIP_SLOT )
		{
			CharaEquipInfo equip_data = m_Chara.GetOrderListChara( m_SelectChara ).GetEquipData( ( eEquipSlot )m_Equip_SelectSlot );
			if( ( equip_data == null ) || ( equip_data.Label4 == EquipLabel.NONE ) )
			{
				m_Chara.equipInfo.EndAnimation();
				return;
			}

			m_Chara.equipInfo.StartAnimation();
			m_Chara.equipInfo.SetParam( equip_data, m_Equip_SelectPage );
		}
	}

	/// <summary>
	/// Reads the slot entry directly from the character's saved equipment array, without the null
	/// handling of GetEquipData.
	/// </summary>
	CharaEquipInfo GetSelectEquipInfo()
	{
		return m_Chara.GetOrderListChara( m_SelectChara ).s.EquipInfo[m_Equip_SelectSlot];
	}
	//=================================================================================================
	//***       ___               _         ___   ___   _      _     _
	//*** MAIN | _ \   _  _   ___ | |_      | __| / _ \ (_)    | |_  | |_
	//***      |   /  | || | / -_)|  _|_     | _| | (_) | _     | ' \ |  _|_
	//***      |_|_\   \__/  \___| \__(_)   |_|   \__\_\ |_|    |_||_| \__(_)
	//=================================================================================================
	//+--------------------------------------------------------------------------+
	//| 神画面.                                                                   |
	//+--------------------------------------------------------------------------+
	void InitializeFaithList()
	{
		// The faith list always has 15 rows; row index i stands for FaithLabel value i + 1, so row
		// 0 is label 1 and row 14 is label 15.
		int max = 15;

		//ウインドウ操作.
		m_Chara.faithList.Setup( max, OnFaithListUpdate );
		// The list uses the same slide-in and slide-out animations as the equipment list.
		m_Chara.faithList.SetAnimation( lorriMex.eUIAnimation.MOVE_RIGHT_IN, lorriMex.eUIAnimation.MOVE_RIGHT_OUT );
		m_Chara.faithList.SetWindowText( SystemTextLabel.TXT_LIST_NAME_FAITH );
		m_Chara.faithList.SetLabelText( SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE );
		m_Chara.faithList.StartAnimation( false );
	}

	FaithLabel GetFaithListSelect()
	{
		// Same index + 1 mapping as OnFaithListUpdate, with no range check.
		return ( FaithLabel )( m_Chara.faithList.GetSelectPosition() + 1 );
	}

	/// <summary>
	/// Row renderer for the faith list; it has no bounds check because the row count is the fixed
	/// 15. The selected row previews the god on unitInfo1 to 3 and the faith window.
	/// </summary>
	void OnFaithListUpdate( int _index, int _selectPos, Component _item )
	{
		UIScrollList_ChildBase pScrollItem = ( _item as UIScrollList_ChildBase );
		pScrollItem.AllDisable();

		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
		// Example: _index 4 renders FaithLabel 5.
		FaithLabel label = ( FaithLabel )( _index + 1 );
		Faith data = ExcelDBController.GetData( label );

		//選択表示にする.
		pScrollItem.selectImage.SetActive( ( _selectPos == _index ) );

		if( _selectPos == _index )
		{
			//キャラのステータス.
			m_Chara.unitInfo1.SetParam( pChara, label );
			m_Chara.unitInfo2.SetParam( pChara, label );
			m_Chara.unitInfo3.SetParam( pChara, label );
			//ウィンドウ情報.
			m_Chara.faithInfo.SetParam( pChara, label );
		}

		WrappingText.SetLanguageText( pScrollItem.txtName, data.GodName, SetColorLabel.COLOR_TXT_BASE, true );
		WrappingImage.SetIcon( pScrollItem.iconImage, data.IconName );

		// The check icon is made visible only on the row of the god the character currently
		// follows.
		WrappingImage.SetIcon( pScrollItem.object01Icon, BaseIconLabel.COMMON_CHECK, ( pChara.s.FaithGodLabel == label ) );
		lorriMex.RLib.SetAlpha( pScrollItem.object01Icon, 1f );
	}

	//=================================================================================================
	//***       ___               _       _ _
	//*** MAIN | _ \   _  _   ___ | |_    | | |    ___
	//***      |   /  | || | / -_)|  _|_  | | |   (_-<
	//***      |_|_\   \__/  \___| \__(_) |_|_|   /__/
	//=================================================================================================
	void SceneAwake_Faith()
	{
		// Faith screen handlers: start coroutine, key announce and update, with no end coroutine.
		RegistPhase(SeqStart_Faith, PhaseKeyAnnounceUpdate_Faith, PhaseUpdate_Faith, null);
	}

	// Start.
	//--------------------
	IEnumerator SeqStart_Faith()
	{
		// Resets the equipment slot and page fields, not any faith state.
		m_Equip_SelectSlot = 0;
		m_Equip_SelectPage = 0;
		yield break;
	}

	// KeyAnnounceUpdate.
	//--------------------
	void PhaseKeyAnnounceUpdate_Faith()
	{
		// The faith screen advertises only confirm and back plus the language key.
		if( GetPhase() == ( int )ePhase.FAITH )
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_FAITH_CHANGE );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	// Update.
	//--------------------
	bool PhaseUpdate_Faith()
	{
		// Faith screen input: cursor, page, character switch, confirm and cancel. Here the up/down
		// block is gated by Repeat, unlike the Press gate of the equip list.
		if( GetPhase() == ( int )ePhase.FAITH )
		{
			// Input waits until the list can update, as with the equip list.
			if( !m_Chara.faithList.GetUpdateEnable() ) { return true; }

			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			//持ち物選択.
			if(
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ||
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D )
				)
			{
				int add = 0;
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ) { add = -1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) ) { add = 1; }
				if( add != 0 )
				{
					if( m_Chara.faithList.AddSelectPos( add ) )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );
						KeyAnnounceUpdate();
					}
				}

				return true;
			}
			if(
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) ||
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R )
				)
			{
				int add = 0;
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) ) { add = -1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) ) { add = 1; }
				if( add != 0 )
				{
					// Pages by 6 rows without the extra flag the equip list passes.
					if( m_Chara.faithList.AddPagePos( add, 6 ) )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_PAGE );
						KeyAnnounceUpdate();
					}
				}

				return true;
			}

			//キャラクターリスト変更.
			int old_chara_select = m_SelectChara;
			// Character switching wraps over the party size; the faith rows do not change, but
			// Redraw refreshes their check marks and preview for the new character.
			int max_equip = m_Chara.GetOrderListNum();
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.L1 ) ) { m_SelectChara--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.R1 ) ) { m_SelectChara++; }
			if( m_SelectChara < 0 ) { m_SelectChara = max_equip - 1; }
			if( m_SelectChara > ( max_equip - 1 ) ) { m_SelectChara = 0; }
			if( old_chara_select != m_SelectChara )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CATEGORY );

				//編成情報を更新する.
				UpdateChara( m_SelectChara, -1 );
				m_Chara.faithList.Redraw();
				KeyAnnounceUpdate();
				return true;
			}

			//選択.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				// Confirm sets the faith immediately, with no confirmation dialog, then recomputes
				// the rune list.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				pChara.s.FaithGodLabel = GetFaithListSelect();
				// Runes are recomputed right after the faith changes, before the list and panels
				// are redrawn.
				pChara.SetEquipRuneList();
				m_Chara.faithList.Redraw();
				//編成情報を更新する.
				UpdateChara( m_SelectChara, -1 );
				KeyAnnounceUpdate();
				return true;
			}

			//キャンセル.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				PhaseEnd_Faith();
				return true;
			}

			// Unhandled frames in the faith phase are still reported as handled.
			return true;
		}

		return false;
	}

	void PhaseStart_Faith()
	{
		//信仰選択操作.
		SetPhase( ( int )ePhase.FAITH );
		// Enters faith selection: scene title, top commands and player info slide out, then the
		// list opens.
		m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA_FAITH );

		//操作機能を閉じる.
		m_Chara.commandChara.EndMainAnimation( 4 );
		//プレイヤー情報を閉じる.
		m_Chara.unitInfo6.EndAnimation();
		InitializeFaithList();
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// Leaves faith selection, closing the list and window and reloading the panels with
	/// UpdateChara before the top commands return.
	/// </summary>
	void PhaseEnd_Faith()
	{
		SetPhase( ( int )ePhase.TOP );

		m_Chara.faithList.EndAnimation();
		m_Chara.faithInfo.EndAnimation();

		//情報更新.
		UpdateChara( m_SelectChara, -1 );

		//操作機能を開く.
		m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA );
		m_Chara.commandChara.StartMainAnimation( 4 );
		//プレイヤー情報を開く.
		m_Chara.unitInfo6.StartAnimation();
		KeyAnnounceUpdate();
	}
	//=================================================================================================
	//***       ___               _         _      ___   ___
	//*** MAIN | _ \   _  _   ___ | |_      (_)    / _ \ | _ )
	//***      |   /  | || | / -_)|  _|_     | |   | (_) || _ \
	//***      |_|_\   \__/  \___| \__(_)   _/ |    \___/ |___/
	//***                                  |__/
	//=================================================================================================
	//+--------------------------------------------------------------------------+
	//| 職選択画面.                                                               |
	//+--------------------------------------------------------------------------+
	public enum eJobListType
	{
		/// <summary>
		/// No list is open yet.
		/// </summary>
		NONE,
		/// <summary>
		/// Job-change list opened from the job screen; it shows jobs passing CheckJobViewRank, or
		/// all jobs when m_LockView is true.
		/// </summary>
		JOB,
		/// <summary>
		/// Job list opened from the skill menu to pick a skill tree; it shows the main, sub and
		/// unique jobs first, then other active jobs.
		/// </summary>
		SKILL,
	}

	/// <summary>
	/// Which list the shared jobList window is showing; SetJobList and OnJobListUpdate branch on
	/// it.
	/// </summary>
	eJobListType m_JobListType = eJobListType.NONE;
	/// <summary>
	/// Current job-type filter; NONE lists every type. Its int value is also the category tab
	/// index.
	/// </summary>
	JobTypeLabel m_JobType = JobTypeLabel.NONE;
	/// <summary>
	/// Jobs shown in the list, rebuilt by SetJobList; row indices index straight into it.
	/// </summary>
	List<JobLabel> m_JobList = new List<JobLabel>( 64 );
	/// <summary>
	/// When true, JOB mode lists jobs regardless of view rank and confirm, info and skill-tree
	/// checks treat unopened jobs as viewable.
	/// </summary>
	bool m_LockView = false;
	/// <summary>
	/// Job slot being edited: 0 is the main job and 1 the sub job; the U/D toggle and
	/// PhaseStart_Job keep it at 0 or 1.
	/// </summary>
	int m_Job_SelectSlot = 0;
	/// <summary>
	/// Info page for the job window, cycled 0, 1, 2, then back to 0.
	/// </summary>
	int m_Job_SelectPage = 0;

	/// <summary>
	/// Opens the shared job list in list_type mode with filter job_type. The list is built before
	/// Setup because Setup takes its count, and the cursor is moved to init_select_job when one is
	/// given.
	/// </summary>
	void InitializeJobList( eJobListType list_type, JobTypeLabel job_type, JobLabel init_select_job = JobLabel.NONE )
	{
		m_JobListType = list_type;
		m_JobType = job_type;
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

		// SetJobList reads m_JobListType, so the mode must be stored before this call.
		SetJobList( m_JobType );

		//ウインドウ操作.
		m_Chara.jobList.Setup( m_JobList.Count, OnJobListUpdate );
		m_Chara.jobList.SetAnimation( eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT );
		// The window title is the all-jobs text without a filter, otherwise the job type's name
		// from the DB.
		if( m_JobType == JobTypeLabel.NONE ) { m_Chara.jobList.SetWindowText( SystemTextLabel.TXT_LIST_NAME_ALLJOB ); }
		if( m_JobType != JobTypeLabel.NONE ) { m_Chara.jobList.SetWindowText( ExcelDBController.GetData( m_JobType ).JobTypeName ); }
		m_Chara.jobList.SetLabelText( SystemTextLabel.TXT_CHILD_JOB_SET, SystemTextLabel.TXT_LIST_LABEL_JOBRANK, SystemTextLabel.NONE );

		//ウインドウのカテゴリ分け.
		m_Chara.jobList.InitCategory();
		// Tabs are added in this order and selected by the JobTypeLabel value cast to int, so the
		// AddCategory order must match the enum order.
		m_Chara.jobList.AddCategory( BaseIconLabel.COMMON_ALL );
		m_Chara.jobList.AddCategory( BaseIconLabel.EQUIP_ONESWORD );
		m_Chara.jobList.AddCategory( BaseIconLabel.EQUIP_MACE );
		m_Chara.jobList.AddCategory( BaseIconLabel.EQUIP_STAFF );
		//ウインドウに分け方セット.
		m_Chara.jobList.SetCategory();
		m_Chara.jobList.SetCategorySelect( ( int )m_JobType );

		// An empty list closes the job info window, since no row will be selected to refresh it.
		if( m_JobList.Count <= 0 )
		{
			m_Chara.jobInfo.EndAnimation();
		}

		m_Chara.jobList.StartAnimation( false );

		//初期選択ジョブが指定されている.
		if( init_select_job != JobLabel.NONE )
		{
			//対象のジョブを検索.
			int init_select_pos = -1;
			// Linear search for the preset job; init_select_pos stays -1 when the job is not in
			// the filtered list, and that value is passed on as is.
			for( int i = 0; i < m_JobList.Count; i++ )
			{
				if( m_JobList[i] == init_select_job )
				{
					init_select_pos = i;
					break;
				}
			}

			//選択位置を対象のジョブを合わす.
			m_Chara.jobList.SetSelectPosToScroll( init_select_pos );
		}
	}

	/// <summary>
	/// Rebuilds m_JobList from the current character for the filter job_type. In SKILL mode the
	/// main, sub and unique jobs come first when set and matching the filter, then the owned job
	/// list is scanned. Example: main A, unique U, owned [B, A, C], all active, no filter gives [A,
	/// U, B, C].
	/// </summary>
	void SetJobList( JobTypeLabel job_type )
	{
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
		m_JobList.Clear();

		JobLabel main = pChara.GetMainJob();
		JobLabel sub = pChara.GetSubJob();
		JobLabel unique = pChara.GetUniqueJob();

		//スキルの場合はスキルツリーの復習できるように修得中のジョブは一覧の一番最初に乗せる.
		if( m_JobListType == eJobListType.SKILL )
		{
			// In SKILL mode the current jobs are added without a CheckJobActive test.
			if( main != JobLabel.NONE )
			{
				if( ( job_type == JobTypeLabel.NONE ) || ( ExcelDBController.GetData( main ).JobType == job_type ) )
				{
					m_JobList.AddEx( main );
				}
			}
			if( sub != JobLabel.NONE )
			{
				if( ( job_type == JobTypeLabel.NONE ) || ( ExcelDBController.GetData( sub ).JobType == job_type ) )
				{
					m_JobList.AddEx( sub );
				}
			}
			if( unique != JobLabel.NONE )
			{
				if( ( job_type == JobTypeLabel.NONE ) || ( ExcelDBController.GetData( unique ).JobType == job_type ) )
				{
					m_JobList.AddEx( unique );
				}
			}
		}

		//スキルリストと重複してるので 開いていても修得中のジョブは除く.
		for( int i = 0; i < pChara.s.JobList.Count; i++ )
		{
			// Owned jobs keep the order of the character's saved job list.
			Job job_data = ExcelDBController.GetData( pChara.s.JobList[i].JobLabel );
			//選択されているジョブタイプのみ一覧に並べる.
			if( ( job_type != JobTypeLabel.NONE ) && ( job_type != job_data.JobType ) )
			{
				// With a filter, jobs of other types are skipped in both modes.
				continue;
			}

			//ジョブの場合は開いている以外の表示状態のみ表示をする.
			if( m_JobListType == eJobListType.JOB )
			{
				//全部表示状態ではない.
				if( !m_LockView )
				{
					//開いていない表示タイプ.
					if( !pChara.CheckJobViewRank( job_data.JobLabel ) )
					{
						// In JOB mode a job failing CheckJobViewRank is hidden unless m_LockView
						// shows everything.
						continue;
					}
				}
			}
			//スキルの場合は開いている以外の表示状態と復習中のジョブと重複してるので除く.
			if( m_JobListType == eJobListType.SKILL )
			{
				//一度もジョブを開いていない.
				if( !pChara.CheckJobActive( job_data.JobLabel ) )
				{
					// In SKILL mode a job never activated is left out.
					continue;
				}
				// The current main, sub and unique jobs were already added at the top, so they are
				// skipped here to avoid listing them twice.
				if( job_data.JobLabel == main || job_data.JobLabel == sub || job_data.JobLabel == unique )
				{
					continue;
				}
			}

			m_JobList.AddEx( job_data.JobLabel );
		}
	}

	/// <summary>
	/// Switches the job-type filter on an open list: updates the tab and title, rebuilds the rows
	/// and resets the list length with SetListMaxToInitPos, then optionally moves the cursor to
	/// init_select_job. Unlike InitializeJobList it does not re-run Setup or the categories.
	/// </summary>
	void SetJobType( JobTypeLabel job_type, JobLabel init_select_job = JobLabel.NONE )
	{
		m_JobType = job_type;
		m_Chara.jobList.SetCategorySelect( ( int )m_JobType );
		if( m_JobType == JobTypeLabel.NONE ) { m_Chara.jobList.SetWindowText( SystemTextLabel.TXT_LIST_NAME_ALLJOB ); }
		if( m_JobType != JobTypeLabel.NONE ) { m_Chara.jobList.SetWindowText( ExcelDBController.GetData( m_JobType ).JobTypeName ); }

		SetJobList( m_JobType );

		if( m_JobList.Count <= 0 )
		{
			m_Chara.jobInfo.EndAnimation();
		}

		// SetListMaxToInitPos both sets the new row count and resets the list position.
		m_Chara.jobList.SetListMaxToInitPos( m_JobList.Count );

		//初期選択ジョブが指定されている.
		if( init_select_job != JobLabel.NONE )
		{
			//対象のジョブを検索.
			int init_select_pos = -1;
			for( int i = 0; i < m_JobList.Count; i++ )
			{
				if( m_JobList[i] == init_select_job )
				{
					init_select_pos = i;
					break;
				}
			}

			//選択位置を対象のジョブを合わす.
			m_Chara.jobList.SetSelectPosToScroll( init_select_pos );
		}
	}

	/// <summary>
	/// Returns the job under the cursor, or NONE for an empty list or an out-of-range position.
	/// </summary>
	JobLabel GetJobListSelect()
	{
		int select = m_Chara.jobList.GetSelectPosition();
		if( ( select < 0 ) || ( select >= m_JobList.Count ) )
		{
			return JobLabel.NONE;
		}

		return m_JobList[select];
	}

	/// <summary>
	/// Moves the job list cursor to changeJob. It does nothing if that job is already selected.
	/// When a filter is active and the job belongs to another type, the filter switches to that
	/// type first so the job is present.
	/// </summary>
	void ChangeSelectJob( JobLabel changeJob, bool redraw )
	{
		if( GetJobListSelect() == changeJob )
		{
			return;
		}
		Job job_data = ExcelDBController.GetData( changeJob );
		if( ( m_JobType != JobTypeLabel.NONE ) && ( job_data.JobType != m_JobType ) )
		{
			SetJobType( job_data.JobType );
		}

		// If the job is absent (for example hidden by view rank), the loop finds nothing and the
		// cursor stays where it was.
		for( int i = 0; i < m_JobList.Count; i++ )
		{
			if( m_JobList[i] == changeJob )
			{
				m_Chara.jobList.SetSelectPosToScroll( i, redraw );
				break;
			}
		}
	}


	/// <summary>
	/// Row renderer for the job list. The selected row updates the job window and, in JOB mode, the
	/// stat preview. Each row then shows its name, icon, rank and a status icon depending on
	/// whether the job is open, viewable or currently set.
	/// </summary>
	void OnJobListUpdate( int _index, int _selectPos, Component _item )
	{
		UIScrollList_ChildBase pScrollItem = ( _item as UIScrollList_ChildBase );
		pScrollItem.AllDisable();

		// Rows are wiped and then left blank for indices outside the list.
		if( ( m_JobList.Count <= 0 ) || ( _index < 0 ) || ( _index >= m_JobList.Count ) )
		{
			return;
		}

		JobLabel job_label = m_JobList[_index];
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
		Job data = ExcelDBController.GetData( job_label );
		CharaJobInfo pJobInfo = pChara.GetJobInfo( job_label );

		//選択表示にする.
		pScrollItem.selectImage.SetActive( ( _selectPos == _index ) );

		if( _selectPos == _index )
		{
			// The job window always shows the selected row, with m_LockView deciding how much an
			// unopened job reveals.
			m_Chara.jobInfo.SetParam( pChara, job_label, m_Job_SelectPage, m_LockView );
			if( m_JobListType == eJobListType.JOB )
			{
				// The preview job is the row's job unless it is already set in the other slot. For
				// slot 0, picking the current unique or sub job previews the current main job
				// instead; for slot 1, picking the current main or unique job previews the current
				// sub job. Example: slot 0 with the cursor on the sub job previews the main job.
				JobLabel set_help_label = job_label;
				if( m_Job_SelectSlot == 0 && job_label == pChara.GetUniqueJob() )
				{
					set_help_label = pChara.GetMainJob();
				}
				if( m_Job_SelectSlot == 0 && job_label == pChara.GetSubJob() )
				{
					set_help_label = pChara.GetMainJob();
				}

				if( m_Job_SelectSlot == 1 && job_label == pChara.GetMainJob() )
				{
					set_help_label = pChara.GetSubJob();
				}
				if( m_Job_SelectSlot == 1 && job_label == pChara.GetUniqueJob() )
				{
					set_help_label = pChara.GetSubJob();
				}

				//職のステータスを表示.
				m_Chara.unitInfo1.SetParam( pChara, m_Job_SelectSlot, set_help_label );
				// The same preview job and slot go to unitInfo1, 2, 3 and 5.
				m_Chara.unitInfo2.SetParam( pChara, m_Job_SelectSlot, set_help_label );
				m_Chara.unitInfo3.SetParam( pChara, m_Job_SelectSlot, set_help_label );
				m_Chara.unitInfo5.SetParam( pChara, m_Job_SelectSlot, set_help_label, -1 );
			}
		}

		//ジョブ名が見えない状態の判定.
		bool open_flag = pChara.CheckJobOpen( job_label );
		// Unopened jobs in the normal view are drawn gray: a fully unknown job shows the lock
		// text, a viewable one shows its real name.
		if( !open_flag && !m_LockView )
		{
			if( !pChara.CheckJobView( job_label ) )
			{
				//見える状態にもなっていない完全に不明.
				WrappingText.SetLanguageText( pScrollItem.txtName, SystemTextLabel.TXT_CHILD_NAME_OPERATION_LOCK, SetColorLabel.COLOR_TXT_GRAY, true );
			}
			else
			{
				//少しは見える状態.
				WrappingText.SetLanguageText( pScrollItem.txtName, data.JobName, SetColorLabel.COLOR_TXT_GRAY, true );
			}

			//まだ全部は見えるわけではないのでロックアイコン.
			if( !m_LockView )
			{
				// Unopened rows get the lock icon.
				WrappingImage.SetIcon( pScrollItem.iconImage, BaseIconLabel.COMMON_LOCK );
			}

			//全部見えるなら職業アイコン.
			if( m_LockView )
			{
				WrappingImage.SetIcon( pScrollItem.iconImage, data.IconName );
			}
		}
		else
		{
			//ジョブ名・ジョブアイコンを表示.
			WrappingText.SetLanguageText( pScrollItem.txtName, data.JobName, SetColorLabel.COLOR_TXT_BASE, true );
			// Open jobs, or any job while m_LockView is set, show their name and icon in the base
			// color.
			WrappingImage.SetIcon( pScrollItem.iconImage, data.IconName );
		}
		//ジョブランクが見えない状態の判定.
		if( open_flag )
		{
			//ジョブランク次第で表示する文字を変える.
			if( pJobInfo.Rank4 > 0 )
			{
				// Rank is shown only for open jobs: a positive Rank4 shows the number when the job
				// has a rank table, otherwise the field is hidden.
				if( data.JobRank != JobRankLabel.NONE )
				{
					WrappingText.SetNum( pScrollItem.object02TxtNum, pJobInfo.Rank4, SetColorLabel.COLOR_TXT_BASE );
				}
				else
				{
					pScrollItem.object02TxtNum.enabled = false;
				}
			}
			else
			{
				//ユニークかどうかでそもそもみれないのが違うので.
				//ユニークならユニーク表示持ってないなら未取得表示.
				if( pChara.GetUniqueJob() == job_label )
				{
					// Rank 0 shows the unique text for the character's unique job and the none
					// text for any other job.
					WrappingText.SetLanguageText( pScrollItem.object02TxtNum, SystemTextLabel.TXT_CHILD_JOB_UNIQUE, SetColorLabel.COLOR_TXT_GRAY, true );
				}
				else
				{
					WrappingText.SetLanguageText( pScrollItem.object02TxtNum, SystemTextLabel.TXT_COMMON_NONE_ONE, SetColorLabel.COLOR_TXT_GRAY, true );
				}
			}
		}

		//開いているかどうかで表示アイコンを変える.
		if( open_flag )
		{
			//設定中のジョブにはチェックアイコン.
			if( ( pChara.GetMainJob() == job_label ) || ( pChara.GetSubJob() == job_label ) || ( pChara.GetUniqueJob() == job_label ) )
			{
				// Open jobs currently set as main, sub or unique get a check icon; unopened jobs
				// get the disable icon.
				WrappingImage.SetIcon( pScrollItem.object01Icon, BaseIconLabel.COMMON_CHECK );
				lorriMex.RLib.SetAlpha( pScrollItem.object01Icon, 1f );
			}
		}
		else
		{
			WrappingImage.SetIcon( pScrollItem.object01Icon, BaseIconLabel.COMMON_DISABLE );
			lorriMex.RLib.SetAlpha( pScrollItem.object01Icon, 1f );
		}
	}

	//=================================================================================================
	//***       ___               _       _ _
	//*** MAIN | _ \   _  _   ___ | |_    | | |    ___
	//***      |   /  | || | / -_)|  _|_  | | |   (_-<
	//***      |_|_\   \__/  \___| \__(_) |_|_|   /__/
	//=================================================================================================
	void SceneAwake_Job()
	{
		// Job screen handlers, including an end coroutine that destroys any skill tree left open.
		RegistPhase( SeqStart_Job, PhaseKeyAnnounceUpdate_Job, PhaseUpdate_Job, SeqEnd_Job );
	}

	// Start.
	//--------------------
	IEnumerator SeqStart_Job()
	{
		// Start coroutine resets the job info page and the skill info page.
		m_Job_SelectPage = 0;
		m_SelectSkillPage = 0;
		yield break;
	}

	// End.
	//--------------------
	IEnumerator SeqEnd_Job()
	{
		// Destroys the skill-tree prefab if one is still instantiated when the sequence ends.
		SkillTreeDestroy();
		yield break;
	}

	// KeyAnnounceUpdate.
	//--------------------
	void PhaseKeyAnnounceUpdate_Job()
	{
		// Key hints for the job screens, mirroring the checks in PhaseUpdate_Job. In JOB, confirm
		// is hidden for the sub slot below level DF.SUB_JOB_OPEN, remove is hidden for the main
		// slot or an empty sub slot, and info change needs a job in the selected slot.
		if( GetPhase() == ( int )ePhase.JOB )
		{
			CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

			bool view_A = true;
			//サブジョブが開いていない.
			if( m_Job_SelectSlot == 1 && pChara.s.Lv < DF.SUB_JOB_OPEN )
			{
				view_A = false;
			}

			bool view_X = true;
			//メジャージョブを設定しようとしてるときはダメ.
			if( m_Job_SelectSlot == 0 )
			{
				view_X = false;
			}
			//サブなのにサブにジョブが何も設定されていない.
			if( m_Job_SelectSlot == 1 && pChara.s.JobLabel[1] == JobLabel.NONE )
			{
				view_X = false;
			}

			JobLabel help_label = JobLabel.NONE;
			if( m_Job_SelectSlot == 0 )
			{
				help_label = pChara.GetMainJob();
			}
			if( m_Job_SelectSlot == 1 )
			{
				help_label = pChara.GetSubJob();
			}

			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, view_A );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			// The Y hint depends on GetMainJob or GetSubJob returning a job for the selected slot.
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, ( help_label != JobLabel.NONE ) );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.X, KeyTextLabel.KEY_REMOVE, view_X );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_JOB_CHANGE01 );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		// In JOB_LIST, confirm is hidden for unopened or already-set jobs; info change is hidden
		// for unopened jobs outside m_LockView and for the unique job; the skill-tree hint needs
		// an open or lock-viewed job with a SkillTree name.
		if( GetPhase() == ( int )ePhase.JOB_LIST )
		{
			JobLabel select = GetJobListSelect();
			Job data = ExcelDBController.GetData( select );
			CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
			bool view_A = true;
			//選択したのが開いていない職.
			if( !pChara.CheckJobOpen( select ) )
			{
				view_A = false;
			}
			//選択したのが今設定されてる職.
			if( ( pChara.GetMainJob() == select ) || ( pChara.GetSubJob() == select ) || ( pChara.GetUniqueJob() == select ) )
			{
				view_A = false;
			}

			bool view_Y = true;
			//ジョブの情報切替は全部見えるならいつでもできる.
			if( !m_LockView && !pChara.CheckJobOpen( select ) )
			{
				view_Y = false;
			}
			//ユニーク職の場合は切替できない.
			if( pChara.GetUniqueJob() == select )
			{
				view_Y = false;
			}

			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, view_A );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, view_Y );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.X, KeyTextLabel.KEY_SKILL_CHECK, ( ( pChara.CheckJobOpen ( select ) || m_LockView ) && !string.IsNullOrEmpty( data.SkillTree ) ) );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_JOB_CHANGE02 );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		// The confirmation dialog shows confirm and back only.
		if( GetPhase() == ( int )ePhase.JOB_DIALOG )
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if( GetPhase() == ( int )ePhase.JOB_SKILL_TREE )
		{
			// In the skill-tree view, info change is advertised only for non-passive skills, since
			// passives have one page.
			SkillLabel select = m_SkillTreeCon.GetSkillLabel( m_SelectSkill );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, ( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( select ).GetDB().SkillType != SkillTypeLabel.PASSIVE ) );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_SKILLCHECK );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	//***
	void ViewSelectJobInfo()
	{
		// Shows the job currently in the selected slot (0 main, 1 sub, 2 unique) in the right-hand
		// window on page m_Job_SelectPage, or closes the window when that slot is empty.
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

		//現在選択しているメジャーかサブのジョブの情報を表示する.
		JobLabel set_job_label = JobLabel.NONE;
		if( m_Job_SelectSlot == 0 ) { set_job_label = pChara.GetMainJob(); }
		if( m_Job_SelectSlot == 1 ) { set_job_label = pChara.GetSubJob(); }
		if( m_Job_SelectSlot == 2 ) { set_job_label = pChara.GetUniqueJob(); }

		if( set_job_label != JobLabel.NONE )
		{
			m_Chara.jobInfo.SetParam( pChara, set_job_label, m_Job_SelectPage );
			m_Chara.jobInfo.StartAnimation();
		}
		else
		{
			m_Chara.jobInfo.EndAnimation();
		}
	}

	// Update.
	//--------------------
	bool PhaseUpdate_Job()
	{
		// JOB phase input: slot toggle, open list, clear sub job, character switch, info page and
		// cancel.
		if( GetPhase() == ( int )ePhase.JOB )
		{
			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			//職選択切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ||
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) )
			{
				// 1 - slot toggles between main (0) and sub (1); up and down do the same thing.
				m_Job_SelectSlot = 1 - m_Job_SelectSlot;
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );
				m_Chara.unitInfo1.JobSelect( m_Job_SelectSlot );
				ViewSelectJobInfo();

				KeyAnnounceUpdate();
				return true;
			}

			//職リスト選択へ.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				// The sub slot stays closed below DF.SUB_JOB_OPEN; the main slot is always open.
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

				//サブジョブが開いていない.
				if( m_Job_SelectSlot == 1 && pChara.s.Lv < DF.SUB_JOB_OPEN )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );

				// キャラスロット選択を閉じる.
				m_Chara.unitInfo1.JobSelect( -1 );
				// The slot highlight is cleared and L1/R1 locked before the list opens, and the
				// list cursor starts on the job already in the slot.
				m_Chara.charaList.SetLRActive( false );

				// 職メニュー初期化.
				if( m_Job_SelectSlot == 0 ) { InitializeJobList( eJobListType.JOB, JobTypeLabel.NONE, pChara.GetMainJob() ); }
				if( m_Job_SelectSlot == 1 ) { InitializeJobList( eJobListType.JOB, JobTypeLabel.NONE, pChara.GetSubJob() ); }
				// The phase is set after the list is built; KeyAnnounceUpdate then reads JOB_LIST.
				SetPhase( ( int )ePhase.JOB_LIST );
				KeyAnnounceUpdate();
				return true;
			}

			//解除.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.X ) )
			{
				// Only the sub job can be removed; it is cleared directly in the saved job array.
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

				//メジャースロットを選択中.
				if( m_Job_SelectSlot == 0 )
				{
					return true;
				}
				//サブスロットを選択中でサブが設定されていない.
				if( m_Job_SelectSlot == 1 && pChara.s.JobLabel[1] == JobLabel.NONE )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( 24 );
				// Clearing sub job: s.JobLabel index 1 becomes NONE, then the panels reload with
				// the slot still highlighted.
				pChara.s.JobLabel[1] = JobLabel.NONE;
				UpdateChara( m_SelectChara, m_Job_SelectSlot );
				ViewSelectJobInfo();

				KeyAnnounceUpdate();
				return true;
			}

			//キャラ切り替え.
			int old_chara_select = m_SelectChara;
			// L1/R1 cycle through the party with wrap-around and keep the current slot
			// highlighted.
			int max_chara = m_Chara.GetOrderListNum();
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.L1 ) ) { m_SelectChara--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.R1 ) ) { m_SelectChara++; }
			if( m_SelectChara < 0 ) { m_SelectChara = max_chara - 1; }
			if( m_SelectChara > ( max_chara - 1 ) ) { m_SelectChara = 0; }
			if( old_chara_select != m_SelectChara )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CATEGORY );

				//更新.
				UpdateChara( m_SelectChara, m_Job_SelectSlot );
				ViewSelectJobInfo();

				KeyAnnounceUpdate();
				return true;
			}

			//設定ジョブ情報.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.Y ) )
			{
				// Info page flip is refused when the selected slot has no job.
				JobLabel job_select = JobLabel.NONE;
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				//選んでる方の設定ジョブがなかったら不許可.
				if( m_Job_SelectSlot == 0 ) { job_select = pChara.GetMainJob(); }
				if( m_Job_SelectSlot == 1 ) { job_select = pChara.GetSubJob(); }
				if( job_select == JobLabel.NONE )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				m_Job_SelectPage++;
				// Pages cycle 0, 1, 2, 0; for example page 2 becomes 3 and wraps to 0.
				if( m_Job_SelectPage > 2 ) { m_Job_SelectPage = 0; }
				//右のジョブ情報を設定.
				m_Chara.jobInfo.SetParam( pChara, job_select, m_Job_SelectPage, m_LockView );
				return true;
			}

			//キャンセル.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				PhaseEnd_Job();
				return true;
			}

			return true;
		}
		//戦士一覧を開いた時の操作.
		else if( GetPhase() == ( int )ePhase.JOB_LIST )
		{
			// List input waits until the list can update.
			if( !m_Chara.jobList.GetUpdateEnable() ) { return true; }

			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			//一覧リスト切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.U ) ||
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.D ) )
			{
				// Press gates the block and Repeat supplies the step, as in the other lists.
				int add = 0;
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ) { add = -1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) ) { add = 1; }
				if( add != 0 )
				{
					if( m_Chara.jobList.AddSelectPos( add ) )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );

						KeyAnnounceUpdate();
					}
				}

				return true;
			}

			//一覧リストページ切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) ||
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R ) )
			{
				int add = 0;
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) ) { add = -1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) ) { add = 1; }
				if( add != 0 )
				{
					if( m_Chara.jobList.AddPagePos( add, 6 ) )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_PAGE );
						KeyAnnounceUpdate();
					}
				}

				return true;
			}

			//一覧タイプ切り替え.
			JobTypeLabel change_job_type = m_JobType;
			// L2/R2 step the filter through the JobTypeLabel values; stepping below 0 wraps to
			// TREE_WIZARD and reaching Num wraps to NONE.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.L2 ) ) { change_job_type--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.R2 ) ) { change_job_type++; }
			// There is no return after the filter change, so confirm, info, skill-tree or cancel
			// can still act in the same frame.
			if( change_job_type != m_JobType )
			{
				if( change_job_type < 0 ) { change_job_type = JobTypeLabel.TREE_WIZARD; }
				if( change_job_type >= JobTypeLabel.Num ) { change_job_type = JobTypeLabel.NONE; }

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_LIST_CATE );
				SetJobType( change_job_type );
				KeyAnnounceUpdate();
			}

			//決定.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				// Confirm first asks ChackChangeJob whether the slot may take this job, then
				// refuses jobs already set in any slot.
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

				JobLabel select = GetJobListSelect();
				//置き換えできないジョブが選択されている.
				if( !pChara.ChackChangeJob( m_Job_SelectSlot, select ) )
				{
					return true;
				}

				//置き換えようとしているジョブが設定されたいた場合.
				if( ( pChara.GetMainJob() == select ) || ( pChara.GetSubJob() == select ) || ( pChara.GetUniqueJob() == select ) )
				{
					return true;
				}

				//表示状態を職変更画面へ移動.
				if( JobChangeToEquip(pChara, m_Job_SelectSlot, select))
				{
					//職を変更したら装備が装備不可で外れるよ確認を挟む.
					//元JOB_Dialogへ.
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.Initialize( SystemTextLabel.TXT_DIALOG_CONFIRM, 0, SEFileLabel.NONE, true, null );
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.AddText( SystemTextLabel.TXT_DIALOG_MES_JOBCHANGE );
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText( SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO );
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
					SetPhase( ( int )ePhase.JOB_DIALOG );
				}
				else
				{
					//職の設定を変更.
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( 28 );
					// Direct change when no equipment is affected.
					pChara.ChangeJob( m_Job_SelectSlot, select );
					CharaJobInfo pJobInfo = pChara.GetJobInfo( select );
					//ランク1じゃなかったらスキル再設定とアクティブ再設定.
					if( pJobInfo.Rank4 <= 0 )
					{
						// A job never ranked (Rank4 at 0 or below) is raised to rank 1 and given
						// its initial skills, then the active and passive skill lists are rebuilt.
						pJobInfo.Rank4 = 1;
						pChara.SetJobInitSkill( select );
						pChara.SetActiveSkillList();
						pChara.SetPassiveSkillList();
					}
					//フラグ設定.
					lorriMex.SingletonMonoBehaviour<GlobalParam>.I.job.SetJobFlag( pChara );

					//トロフィー用メジャー職設定.
					if( m_Job_SelectSlot == 0 ) { lorriMex.SingletonMonoBehaviour<GlobalParam>.I.Trophy_SetJobChange( select ); }
					//トロフィー用サブ職設定.
					if( m_Job_SelectSlot == 1 ) { lorriMex.SingletonMonoBehaviour<GlobalParam>.I.Trophy_AddSubJobSet( 1 ); }

					// EquipCheck runs after the job change and before the rune list is recomputed.
					pChara.EquipCheck();
					pChara.SetEquipRuneList();

					//表示更新.
					SetPhase( ( int )ePhase.JOB );
					m_Chara.jobList.EndAnimation();
					UpdateChara( m_SelectChara, m_Job_SelectSlot );
					//技術：キャラ切り替え操作受付許可.
					m_Chara.charaList.SetLRActive( true );
					KeyAnnounceUpdate();
				}
				// Hints are refreshed for whichever phase the branch above left active.
				KeyAnnounceUpdate();
				return true;
			}

			//情報ページ切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.Y ) )
			{
				// Info page flip in the list is refused for unopened jobs outside m_LockView and
				// for the unique job.
				JobLabel job_select = GetJobListSelect();
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

				//ここにないジョブの情報は表示しない.
				if( !m_LockView && !pChara.CheckJobOpen( job_select ) )
				{
					return true;
				}

				//ユニーク職の場合は情報を表示し無い
				if( pChara.GetUniqueJob() == job_select )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				m_Job_SelectPage++;
				if( m_Job_SelectPage > 2 ) { m_Job_SelectPage = 0; }
				//右のジョブ情報を設定.
				m_Chara.jobInfo.SetParam( pChara, job_select, m_Job_SelectPage, m_LockView );
				return true;
			}

			//スキルツリー確認へ.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.X ) )
			{
				// The skill-tree view opens only for jobs that have a SkillTree prefab name and
				// are open or lock-viewed.
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				JobLabel job_select = GetJobListSelect();
				if( string.IsNullOrEmpty( ExcelDBController.GetData( job_select ).SkillTree ) )
				{
					return true;
				}

				if( !m_LockView && !pChara.CheckJobOpen( job_select ) )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				// The phase is set before StartSkillTree because StartSkillTree reads GetPhase()
				// to pick the title, the L1/R1 state and the tree's mode.
				SetPhase( ( int )ePhase.JOB_SKILL_TREE );
				StartSkillTree( job_select, false );
				return true;
			}

			//キャンセル.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				// Cancel closes the list, restores the slot's job in the right-hand window,
				// reloads the panels and unlocks L1/R1.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );

				SetPhase( ( int )ePhase.JOB );
				m_Chara.jobList.EndAnimation();
				//右のジョブ情報を更新.
				ViewSelectJobInfo();
				UpdateChara( m_SelectChara, m_Job_SelectSlot );
				//技術：キャラ切り替え操作受付許可.
				m_Chara.charaList.SetLRActive( true );

				KeyAnnounceUpdate();
				return true;
			}

			return true;
		}
		//S:ジョブ情報変更ダイアログ.
		else if( GetPhase() == ( int )ePhase.JOB_DIALOG )
		{
			// Dialog phase: nothing happens while the dialog is still active; afterwards selection
			// 0 applies the change and selection 1 returns to the list.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			// GetActive stays true until the player answers, so the result is read only once the
			// dialog has closed.
			if( lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetActive() ) { return true; }

			int select = lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetSelectPos();
			if( select == 0 )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( 28 );
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				JobLabel job_label = GetJobListSelect();
				// Same steps as the direct change, with the selected job read again from the
				// still-open list.
				pChara.ChangeJob( m_Job_SelectSlot, job_label );
				CharaJobInfo pJobInfo = pChara.GetJobInfo( job_label );
				//ランク1じゃなかったらスキル再設定とアクティブ再設定.
				if( pJobInfo.Rank4 <= 0 )
				{
					pJobInfo.Rank4 = 1;
					pChara.SetJobInitSkill( job_label );
					pChara.SetActiveSkillList();
					pChara.SetPassiveSkillList();
				}

				//フラグ設定.
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.job.SetJobFlag( pChara );

				//トロフィー用メジャー職設定.
				if( m_Job_SelectSlot == 0 ) { lorriMex.SingletonMonoBehaviour<GlobalParam>.I.Trophy_SetJobChange( job_label ); }
				//トロフィー用サブ職設定.
				if( m_Job_SelectSlot == 1 ) { lorriMex.SingletonMonoBehaviour<GlobalParam>.I.Trophy_AddSubJobSet( 1 ); }

				pChara.EquipCheck();
				pChara.SetEquipRuneList();

				//表示更新.
				SetPhase( ( int )ePhase.JOB );
				m_Chara.jobList.EndAnimation();
				// After a confirmed change the job window is also closed, unlike the direct path.
				m_Chara.jobInfo.EndAnimation();
				UpdateChara( m_SelectChara, m_Job_SelectSlot );
				//技術：キャラ切り替え操作受付許可.
				m_Chara.charaList.SetLRActive( true );
				KeyAnnounceUpdate();
			}
			else if( select == 1 )
			{
				//ダイアログキャンセルで職一覧へ.
				SetPhase( ( int )ePhase.JOB_LIST );
				// Answering no returns to the job list with the cursor where it was.
				KeyAnnounceUpdate();
			}

			return true;
		}
		//スキルツリー.
		else if( GetPhase() == ( int )ePhase.JOB_SKILL_TREE )
		{
			// Skill-tree view opened from the job list: browse nodes, flip info pages or go back.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			//上下左右のスキル選択.
			if( m_SkillTreeLink != null )
			{
				// Each direction's link value is 1-based with 0 meaning no neighbor, so the node
				// index is value - 1. Example: no[R] = 3 moves to node 2. When several directions
				// fire together, the last one checked (U, D, L, R) wins.
				int old_select = m_SelectSkill;
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) && m_SkillTreeLink.no[( int )eDirect.U] > 0 ) { m_SelectSkill = m_SkillTreeLink.no[( int )eDirect.U] - 1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) && m_SkillTreeLink.no[( int )eDirect.D] > 0 ) { m_SelectSkill = m_SkillTreeLink.no[( int )eDirect.D] - 1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) && m_SkillTreeLink.no[( int )eDirect.L] > 0 ) { m_SelectSkill = m_SkillTreeLink.no[( int )eDirect.L] - 1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) && m_SkillTreeLink.no[( int )eDirect.R] > 0 ) { m_SelectSkill = m_SkillTreeLink.no[( int )eDirect.R] - 1; }
				if( old_select != m_SelectSkill )
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );
					// The tree marker, the link table and both info windows are updated for the
					// new node.
					m_SkillTreeCon.SetPos( m_SelectSkill );
					m_SkillTreeLink = m_SkillTreeCon.GetLink( m_SelectSkill );

					SkillLabel skill_label = m_SkillTreeCon.GetSkillLabel( m_SelectSkill );
					CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
					m_Chara.skillInfo.SetParam( pChara, skill_label, -1 );
					m_Chara.passiveInfo2.SetParam( pChara, skill_label, m_SelectSkillPage, -1 );
					KeyAnnounceUpdate();
					return true;
				}
			}
			//情報ページ切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.Y ) )
			{
				// Info page flip is refused for passive skills, which have one page.
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				SkillLabel skill_label = m_SkillTreeCon.GetSkillLabel( m_SelectSkill );
				//パッシブ or アクティブの切り替えの場合 パッシブは切り替えをさせないのでダメ.
				if( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_label ).GetDB().SkillType == SkillTypeLabel.PASSIVE )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				// Skill info page toggles between 0 and 1.
				m_SelectSkillPage = 1 - m_SelectSkillPage;
				m_Chara.passiveInfo2.SetParam( pChara, skill_label, m_SelectSkillPage, -1 );
				return true;
			}
			//キャンセル.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				// Cancel returns to the job list and restores its title; EndSkillTree animates the
				// tree away but leaves it instantiated until the next StartSkillTree or
				// SeqEnd_Job.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				SetPhase( ( int )ePhase.JOB_LIST );
				m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA_JOB );
				EndSkillTree();
				return true;
			}

			return true;
		}

		return false;
	}

	//***
	void PhaseStart_Job()
	{
		//操作選択.
		SetPhase( ( int )ePhase.JOB );
		// Entering the job screen always starts on the main slot, with the highlight on it.
		m_Job_SelectSlot = 0;
		m_Chara.unitInfo1.JobSelect( m_Job_SelectSlot );
		m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA_JOB );

		//操作機能を閉じる.
		m_Chara.commandChara.EndMainAnimation( 4 );
		//プレイヤー情報を閉じる.
		m_Chara.unitInfo6.EndAnimation();
		// The right-hand window shows the main job before hints are built.
		ViewSelectJobInfo();
		KeyAnnounceUpdate();
	}

	//***
	void PhaseEnd_Job()
	{
		// Leaving the job screen clears the slot highlight and restores the top title, commands
		// and player info.
		SetPhase( ( int )ePhase.TOP );

		//右のジョブ情報を閉じる.
		m_Chara.jobInfo.EndAnimation();

		//左のジョブ情報を開く.
		m_Chara.unitInfo1.JobSelect( -1 );

		//操作機能を開く.
		m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA );
		m_Chara.commandChara.StartMainAnimation( 4 );
		//プレイヤー情報を開く.
		m_Chara.unitInfo6.StartAnimation();
		KeyAnnounceUpdate();
	}

	//+--------------------------------------------------------------------------+
	//| スキルツリー表示.                                                         |
	//+--------------------------------------------------------------------------+
	public void StartSkillTree( JobLabel selectJob, bool animation_skip )
	{
		// Replaces any open skill tree with the one for selectJob. In SKILL_TREE it also finds
		// selectJob's index in m_SkillJobAllList so L1/R1 can continue from it. It then hides the
		// character panels and portrait and opens the skill name and info windows on node 0. The
		// caller must set the phase first, as several steps read GetPhase().
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

		//職技の場合は切り替え用のリストから選択位置を探す.
		if( GetPhase() == ( int )ePhase.SKILL_TREE )
		{
			// If selectJob is not in the list, the index ends at Count; the L1/R1 wrap then brings
			// it back into range on the next step.
			m_SkillJobAllListSelect = 0;
			while( m_SkillJobAllListSelect < m_SkillJobAllList.Count )
			{
				if( m_SkillJobAllList[m_SkillJobAllListSelect] == selectJob )
				{
					break;
				}
				m_SkillJobAllListSelect++;
			}
		}

		Job job_data = ExcelDBController.GetData( selectJob );
		// Every new tree starts on node 0; m_SelectSkillPage is kept, so the info page persists
		// across jobs.
		m_SelectSkill = 0;

		//スキルツリーを作り直す.
		SkillTreeDestroy();
		string prefab_name = job_data.SkillTree;
		string editor_path = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_SkillTreePrefab( selectJob );
		// The prefab is named by the job's SkillTree field and created under the chara panel's
		// transform through poolRes.Load2Create.
		m_SkillTreeObject = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.poolRes.Load2Create( editor_path, "prefabs", prefab_name, m_Chara.transform );
		m_SkillTreeCon = m_SkillTreeObject.GetComponent<UISkillTree>();
		// The last argument tells the tree whether it is in the skill menu's training view
		// (SKILL_TREE) or the job screen's read-only check.
		m_SkillTreeCon.Initialize( pChara, selectJob, ( GetPhase() == ( int )ePhase.SKILL_TREE ) );
		m_SkillTreeCon.StartAnimation( animation_skip );

		//キャラ情報を閉じる.
		m_Chara.charaList.EndAnimation();
		m_Chara.unitInfo1.EndAnimation();
		m_Chara.unitInfo2.EndAnimation();
		m_Chara.unitInfo3.EndAnimation();
		m_Chara.unitInfo4.EndAnimation();
		m_Chara.unitInfo5.EndAnimation();
		m_Chara.jobList.EndAnimation();
		m_Chara.jobInfo.EndAnimation();
		// The portrait slides out without being destroyed, so EndSkillTree can slide it back in.
		BustupEndAnimation( false );

		if( GetPhase() == ( int )ePhase.JOB_SKILL_TREE ) { m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA_JOB_SKILLCHECK ); }
		if( GetPhase() == ( int )ePhase.SKILL_TREE ) { m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA_SKILL ); }

		//スキル情報を開く.
		m_Chara.skillName.SetParam( selectJob );
		// The skill name's L1/R1 arrows are active only in SKILL_TREE, where L1/R1 switch jobs.
		m_Chara.skillName.SetLRActive( ( GetPhase() == ( int )ePhase.SKILL_TREE ) );
		m_Chara.skillName.StartAnimation();
		m_Chara.skillInfo.StartAnimation();
		m_Chara.passiveInfo2.StartAnimation();

		//選択位置.
		m_SkillTreeCon.SetPos( m_SelectSkill );
		// The link for node 0 is fetched right away; navigation reads m_SkillTreeLink and is
		// skipped while it is null.
		m_SkillTreeLink = m_SkillTreeCon.GetLink( m_SelectSkill );
		SkillLabel skill_label = m_SkillTreeCon.GetSkillLabel( m_SelectSkill );
		m_Chara.skillInfo.SetParam( pChara, skill_label, -1 );
		m_Chara.passiveInfo2.SetParam( pChara, skill_label, m_SelectSkillPage, -1 );
		KeyAnnounceUpdate();
	}

	/// <summary>
	/// Destroys the instantiated tree and clears all three references. Unity's Object.Destroy takes
	/// effect at the end of the frame, but the fields are cleared immediately so nothing here uses
	/// the dying tree.
	/// </summary>
	public void SkillTreeDestroy()
	{
		if( m_SkillTreeObject != null )
		{
			UnityEngine.Object.Destroy( m_SkillTreeObject );
		}

		m_SkillTreeObject = null;
		m_SkillTreeCon = null;
		m_SkillTreeLink = null;
	}

	public void EndSkillTree()
	{
		//キャラ情報を開く.
		m_Chara.charaList.StartAnimation( false );
		// Reopens the character panels, the job list (redrawn for the current character) and the
		// portrait, then animates the tree and skill windows away without destroying the tree.
		m_Chara.unitInfo1.StartAnimation();
		m_Chara.unitInfo2.StartAnimation();
		m_Chara.unitInfo3.StartAnimation();
		m_Chara.unitInfo4.StartAnimation();
		m_Chara.unitInfo5.StartAnimation();
		m_Chara.jobList.StartAnimation( false );
		m_Chara.jobList.Redraw();
		BustupStartAnimation();

		//スキル情報を閉じる.
		if( m_SkillTreeCon != null )
		{
			// The tree may already be gone, so its end animation is guarded by a null check.
			m_SkillTreeCon.EndAnimation();
		}
		m_Chara.skillName.EndAnimation();
		m_Chara.skillInfo.EndAnimation();
		m_Chara.passiveInfo2.EndAnimation();
		KeyAnnounceUpdate();
	}

	//職を変更すると装備できなくなる物があるか.
	public bool JobChangeToEquip( CharaInfo pChara, int change_slot, JobLabel job_label )
	{
		//一時的に職を入れ替えて装備できるか調べる.
		JobLabel old_job = pChara.s.JobLabel[change_slot];
		// The candidate job is written into the slot only while the equip checks run and is
		// restored before any return, so the character's job never changes here. The check returns
		// true if any occupied slot would fail CheckEquip under the new job or break the
		// shield-slot dual-wield rules.
		pChara.s.JobLabel[change_slot] = job_label;

		// CheckEquip is evaluated for all four slots with the candidate job in place.
		bool weapon_check = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.WEAPON ) );
		bool shield_check = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.SHIELD ) );
		bool body_check = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.BODY ) );
		bool acce_check = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.ACCE ) );

		Equip weapon = pChara.GetEquipDB( eEquipSlot.WEAPON );
		Equip shield = pChara.GetEquipDB( eEquipSlot.SHIELD );
		// With a dual-wield passive, a second weapon in the shield slot is invalid if the main
		// weapon is not DoubleWeapon or the second weapon itself is not DoubleWeapon; without one,
		// any non-shield item in the shield slot is invalid.
		if( pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON ) ||
			pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_568_ENEMY_PASSIVERASHID ) )
		{
			//二刀流できない武器なのに盾の枠に武器がある.
			if( !weapon.DoubleWeapon && shield != null && shield.EquipLabel != EquipLabel.NONE && shield.EquipType != EquipTypeLabel.SILD )
			{
				shield_check = false;
			}
			//盾の枠の武器が二刀流できない.
			if( weapon.DoubleWeapon && shield != null && shield.EquipLabel != EquipLabel.NONE && shield.EquipType != EquipTypeLabel.SILD && !shield.DoubleWeapon )
			{
				shield_check = false;
			}
		}
		else if( shield != null && shield.EquipType != EquipTypeLabel.SILD )
		{
			//二刀流できないのに盾の枠に武器がある.
			shield_check = false;
		}

		// The old job is restored before the equipment checks below, so the method has no lasting
		// effect on the character.
		pChara.s.JobLabel[change_slot] = old_job;

		//装備している物が装備できなくなる.
		CharaEquipInfo weapon_info = pChara.GetEquipData( eEquipSlot.WEAPON );
		CharaEquipInfo shield_info = pChara.GetEquipData( eEquipSlot.SHIELD );
		CharaEquipInfo body_info = pChara.GetEquipData( eEquipSlot.BODY );
		CharaEquipInfo acce_info = pChara.GetEquipData( eEquipSlot.ACCE );
		// Only slots with an equipped item count; for example, a weapon CheckEquip rejects for the
		// new job returns true and triggers the confirmation dialog.
		if( weapon_info != null && weapon_info.Label4 != EquipLabel.NONE && !weapon_check ) { return true; }
		if( shield_info != null && shield_info.Label4 != EquipLabel.NONE && !shield_check ) { return true; }
		if( body_info != null && body_info.Label4 != EquipLabel.NONE && !body_check ) { return true; }
		if( acce_info != null && acce_info.Label4 != EquipLabel.NONE && !acce_check ) { return true; }

		return false;
	}

	//=================================================================================================
	//***       ___               _       _ _
	//*** MAIN | _ \   _  _   ___ | |_    | | |    ___
	//***      |   /  | || | / -_)|  _|_  | | |   (_-<
	//***      |_|_\   \__/  \___| \__(_) |_|_|   /__/
	//=================================================================================================
	//+--------------------------------------------------------------------------+
	//| 名前入力画面.                                                             |
	//+--------------------------------------------------------------------------+
	void SceneAwake_NameEntry()
	{
		// Name-entry handlers: an empty start coroutine, key announce and update, with no end
		// coroutine.
		RegistPhase( SeqStart_NameEntry, PhaseKeyAnnounceUpdate_NameEntry, PhaseUpdate_NameEntry, null );
	}

	// Start.
	//--------------------
	IEnumerator SeqStart_NameEntry()
	{
		yield break;
	}

	// KeyAnnounceUpdate.
	//--------------------
	void PhaseKeyAnnounceUpdate_NameEntry()
	{
		if( GetPhase() == ( int )ePhase.NAME_ENTRY )
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_NAMEENTRY );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	// Update.
	//--------------------
	bool PhaseUpdate_NameEntry()
	{
		if( GetPhase() == ( int )ePhase.NAME_ENTRY )
		{
			bool is_cancel;
			bool is_decide;
			// FrameUpdate runs before the language check so the entry widget gets its input every
			// frame; it reports cancel and decide through out parameters.
			m_Chara.nameEntry.FrameUpdate( out is_cancel, out is_decide );

			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			//決定.
			if( is_decide )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				// Decide stores the entered name in the character's saved name before leaving;
				// cancel leaves the name untouched.
				m_Chara.GetOrderListChara( m_SelectChara ).s.SetName = m_Chara.nameEntry.GetSettingName( false );
				PhaseEnd_NameEntry();
				return true;
			}

			//キャンセル.
			if( is_cancel )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				PhaseEnd_NameEntry();
				return true;
			}

			return true;
		}

		return false;
	}

	//***
	void PhaseStart_NameEntry()
	{
		// Opens the entry widget with the current name, the random name and the tribe read as a
		// parameter, so the widget can offer tribe-based names.
		SetPhase( ( int )ePhase.NAME_ENTRY );
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
		m_Chara.nameEntry.Initialize( pChara.s.SetName, pChara.s.RandomName, ( CharaTribeLabel )pChara.GetParam( eCharaParam.TRIBE, null, false ) );
		m_Chara.nameEntry.StartAnimation();
		KeyAnnounceUpdate();
	}

	//***
	void PhaseEnd_NameEntry()
	{
		// Returns to TOP, closes the widget and reloads the panels so the new name shows.
		SetPhase( ( int )ePhase.TOP );
		m_Chara.nameEntry.EndAnimation();

		//情報更新.
		UpdateChara( m_SelectChara, -1 );

		//操作機能を開く.
		m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA );
		m_Chara.commandChara.StartMainAnimation( 4 );
		//プレイヤー情報を開く.
		m_Chara.unitInfo6.StartAnimation();
		KeyAnnounceUpdate();
	}

	//+--------------------------------------------------------------------------+
	//| パッシブ設定画面.                                                         |
	//+--------------------------------------------------------------------------+
	int m_Passive_SelectSlot = 0;
	/// <summary>
	/// Phase the passive dialog came from: SKILL_PASSIVE_SLOT means a removal is pending,
	/// SKILL_PASSIVE_LIST means an assignment; it decides what yes does and where no returns.
	/// </summary>
	ePhase m_Passive_BackPhase = ePhase.INIT;
	/// <summary>
	/// Unequipped passives offered for the selected slot.
	/// </summary>
	List<SkillLabel> m_PassiveList = new List<SkillLabel>( 128 );

	/// <summary>
	/// Builds the passive list from the character's PassiveSkillList, leaving out skills already
	/// equipped, sorts it by label and opens the list; with nothing to show the passive info window
	/// is closed.
	/// </summary>
	void InitializePassiveList()
	{
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

		//一覧リスト作成 装備中のものは除く.
		m_PassiveList.Clear();
		for( int i = 0; i < pChara.PassiveSkillList.Count; i++ )
		{
			SkillLabel skill_label = pChara.PassiveSkillList[i];
			if( !pChara.IsPassiveSkillToEquip( skill_label ) )
			{
				m_PassiveList.AddEx( skill_label );
			}
		}
		// PassiveListSort orders by SkillLabel value using MCompare's constants.
		m_PassiveList.Sort( PassiveListSort );

		//ウインドウ操作.
		m_Chara.passiveList.Setup( m_PassiveList.Count, OnPassiveListUpdate );
		m_Chara.passiveList.SetAnimation( eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT );
		m_Chara.passiveList.SetWindowText( SystemTextLabel.TXT_INFO_NAME_PASSIVE );
		m_Chara.passiveList.SetLabelText( SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE );

		if( m_PassiveList.Count <= 0 )
		{
			m_Chara.passiveInfo2.EndAnimation();
		}

		m_Chara.passiveList.StartAnimation( false );
	}

	/// <summary>
	/// Comparison for m_PassiveList: labels compare by enum value and equal labels return 0.
	/// </summary>
	public int PassiveListSort( SkillLabel rLabel, SkillLabel lLabel )
	{
		if( rLabel < lLabel ) { return MCompare.LEFT_DOWN; }
		if( rLabel > lLabel ) { return MCompare.LEFT_UP; }
		return 0;
	}

	/// <summary>
	/// Returns the passive under the cursor, or NONE for an empty list or an out-of-range position.
	/// </summary>
	SkillLabel GetPassiveListSelect()
	{
		int select = m_Chara.passiveList.GetSelectPosition();
		if( ( select < 0 ) || ( select >= m_PassiveList.Count ) )
		{
			return SkillLabel.NONE;
		}

		return m_PassiveList[select];
	}

	/// <summary>
	/// Row renderer for the passive list; the selected row previews the skill in the selected slot
	/// on unitInfo1, 2, 3 and 5 and in passiveInfo2 page 0.
	/// </summary>
	void OnPassiveListUpdate( int _index, int _selectPos, Component _item )
	{
		UIScrollList_ChildBase pScrollItem = ( _item as UIScrollList_ChildBase );
		pScrollItem.AllDisable();

		if( ( m_PassiveList.Count <= 0 ) || ( _index < 0 ) || ( _index >= m_PassiveList.Count ) )
		{
			return;
		}

		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
		SkillLabel skill_label = m_PassiveList[_index];
		Skill data = ExcelDBController.GetData( skill_label );
		// GetSkillLv returns the stored level; negative values leave the level field empty.
		int skill_lv = pChara.GetSkillLv( skill_label );

		//選択表示にする.
		pScrollItem.selectImage.SetActive( ( _selectPos == _index ) );

		if( _selectPos == _index )
		{
			//キャラのステータス.
			m_Chara.unitInfo1.SetParam( pChara, m_Passive_SelectSlot, skill_label );
			m_Chara.unitInfo2.SetParam( pChara, m_Passive_SelectSlot, skill_label );
			m_Chara.unitInfo3.SetParam( pChara, m_Passive_SelectSlot, skill_label );
			m_Chara.unitInfo5.SetParam( pChara, m_Passive_SelectSlot, skill_label, -1 );
			//ウィンドウ情報.
			m_Chara.passiveInfo2.StartAnimation();
			m_Chara.passiveInfo2.SetParam( pChara, skill_label, 0, -1 );
		}

		//技名.
		WrappingText.SetLanguageText( pScrollItem.txtName, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillName( skill_label ), true );

		//技レベル.
		if( skill_lv >= 0 )
		{
			// The shown level is stored level + 1; once it reaches the skill's Master value a
			// yellow star replaces the number. Example: Master 5 shows 4 for stored level 3 and
			// the star for stored level 4.
			if( skill_lv + 1 < data.Master ) { WrappingText.SetNum( pScrollItem.iconNum, skill_lv + 1, SetColorLabel.COLOR_TXT_WHITE ); }
			if( skill_lv + 1 >= data.Master ) { WrappingText.SetTextEx( pScrollItem.iconNum, "★", SetColorLabel.COLOR_TXT_YELLOW ); }
		}

		//アイコン設定.
		string icon_name = data.IconName;
		// Weapon-element skills take the character's element icon instead of their own.
		if( data.ElementType == ElementTypeLabel.WEPON )
		{
			icon_name = pChara.GetElementIconName();
		}
		WrappingImage.SetIcon( pScrollItem.iconImage, icon_name );
	}

	void SceneAwake_Passive()
	{
		// Passive handlers have no start or end coroutine; PhaseStart_Passive and PhaseEnd_Passive
		// are called by the skill menu instead.
		RegistPhase( null, PhaseKeyAnnounceUpdate_Passive, PhaseUpdate_Passive, null );
	}

	// KeyAnnounceUpdate.
	//--------------------
	void PhaseKeyAnnounceUpdate_Passive()
	{
		if( GetPhase() == ( int )ePhase.SKILL_PASSIVE_SLOT )
		{
			// GetSelectPassiveSkill returns NONE for a locked slot, so remove is hidden there even
			// if a label is stored.
			SkillLabel select = GetSelectPassiveSkill();
			// Confirm is advertised only when the selected slot is open for this character.
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, GetPassiveSlotOpen() );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.X, KeyTextLabel.KEY_REMOVE, ( select != SkillLabel.NONE ) );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_SKILL_PASSIVE_CHANGE01 );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		// List and dialog phases advertise confirm and back only.
		if( GetPhase() == ( int )ePhase.SKILL_PASSIVE_LIST )
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if( GetPhase() == ( int )ePhase.SKILL_PASSIVE_DIALOG )
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	// Update.
	//--------------------
	bool PhaseUpdate_Passive()
	{
		//パッシブスロット選択.
		if( GetPhase() == ( int )ePhase.SKILL_PASSIVE_SLOT )
		{
			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				// Passive slot phase: slot cursor, character switch, remove, open list and cancel.
				return true;
			}

			//選択スロット変更.
			int old_slot_select = m_Passive_SelectSlot;
			// Six passive slots, wrapping from 0 to 5 and back.
			int max_slot = 6;
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ) { m_Passive_SelectSlot--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) ) { m_Passive_SelectSlot++; }
			if( m_Passive_SelectSlot < 0 ) { m_Passive_SelectSlot = max_slot - 1; }
			if( m_Passive_SelectSlot > ( max_slot - 1 ) ) { m_Passive_SelectSlot = 0; }
			if( old_slot_select != m_Passive_SelectSlot )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				// unitInfo4 highlights the new slot and the passive window shows its skill.
				m_Chara.unitInfo4.SetParam( pChara, m_Passive_SelectSlot );
				UpdateSelectPassiveInfo();
				KeyAnnounceUpdate();
				return true;
			}

			//キャラクターリスト変更.
			int old_chara_select = m_SelectChara;
			// max_slot is reused as the party size for L1/R1.
			max_slot = m_Chara.GetOrderListNum();
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.L1 ) ) { m_SelectChara--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.R1 ) ) { m_SelectChara++; }
			if( m_SelectChara < 0 ) { m_SelectChara = max_slot - 1; }
			if( m_SelectChara > ( max_slot - 1 ) ) { m_SelectChara = 0; }
			if( old_chara_select != m_SelectChara )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CATEGORY );

				//編成情報を更新する.
				UpdateChara( m_SelectChara, -1 );
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				m_Chara.unitInfo4.SetParam( pChara, m_Passive_SelectSlot );
				UpdateSelectPassiveInfo();
				KeyAnnounceUpdate();
				return true;
			}

			//スロットのパッシブを解除.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.X ) )
			{
				// Removal is refused when the slot is empty or locked.
				if( GetSelectPassiveSkill() == SkillLabel.NONE )
				{
					return true;
				}

				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				// SkillChangeToEquip is asked with NONE to see whether removing the passive would
				// invalidate equipment.
				if( SkillChangeToEquip( pChara, m_Passive_SelectSlot, SkillLabel.NONE ) )
				{
					//装備が外れる確認を挟む.
					m_Passive_BackPhase = ePhase.SKILL_PASSIVE_SLOT;
					// The dialog path records where to return before switching phase; the removal
					// itself waits for yes.
					SetPhase( ( int )ePhase.SKILL_PASSIVE_DIALOG );
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.Initialize( SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true, null );
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.AddText( SystemTextLabel.TXT_DIALOG_MES_PASSIVECHANGE );
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText( SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO );
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
				}
				else
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
					// Direct removal clears the slot, then EquipCheck and the rune list follow the
					// change.
					pChara.s.EquipPassive[m_Passive_SelectSlot] = SkillLabel.NONE;
					pChara.EquipCheck();
					pChara.SetEquipRuneList();
					//表示更新.
					UpdateChara( m_SelectChara, -1 );
					m_Chara.unitInfo4.SetParam( pChara, m_Passive_SelectSlot );
					UpdateSelectPassiveInfo();
				}
				KeyAnnounceUpdate();
				return true;
			}

			//パッシブ一覧へ.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				// Locked slots cannot open the list.
				if( !GetPassiveSlotOpen() )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				SetPhase( ( int )ePhase.SKILL_PASSIVE_LIST );
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				// The slot window and highlight are cleared while the list is open.
				m_Chara.passiveInfo1.EndAnimation();
				m_Chara.unitInfo4.SetParam( pChara, -1 );
				InitializePassiveList();
				KeyAnnounceUpdate();
				return true;
			}

			//キャンセル.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				// Cancel goes back to the skill menu; the phase is set here because
				// PhaseEnd_Passive does not set it.
				SetPhase( ( int )ePhase.SKILL );
				PhaseEnd_Passive();
				return true;
			}

			return true;
		}
		//パッシブ一覧.
		if( GetPhase() == ( int )ePhase.SKILL_PASSIVE_LIST )
		{
			// List input waits until the list can update.
			if( !m_Chara.passiveList.GetUpdateEnable() ) { return true; }

			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			//選択項目切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.U ) ||
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.D ) )
			{
				int add = 0;
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ) { add = -1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) ) { add = 1; }
				if( add != 0 )
				{
					if( m_Chara.passiveList.AddSelectPos( add ) )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );
						KeyAnnounceUpdate();
					}
				}

				return true;
			}
			//リストページ切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) ||
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R ) )
			{
				int add = 0;
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) ) { add = -1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) ) { add = 1; }
				if( add != 0 )
				{
					// Pages by 6 rows.
					if( m_Chara.passiveList.AddPagePos( add, 6 ) )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_PAGE );
						KeyAnnounceUpdate();
					}
				}

				return true;
			}

			//決定.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				SkillLabel select = GetPassiveListSelect();
				// Assigning the selected passive is checked the same way as removal; if equipment
				// would be invalidated, a dialog asks first.
				if( SkillChangeToEquip( pChara, m_Passive_SelectSlot, select ) )
				{
					//装備が外れる確認を挟む.
					m_Passive_BackPhase = ePhase.SKILL_PASSIVE_LIST;
					SetPhase( ( int )ePhase.SKILL_PASSIVE_DIALOG );
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.Initialize( SystemTextLabel.TXT_DIALOG_CONFIRM, 0, SEFileLabel.NONE, true, null );
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.AddText( SystemTextLabel.TXT_DIALOG_MES_PASSIVECHANGE );
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText( SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO );
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
				}
				else
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
					// Direct assignment writes the label into the slot, runs EquipCheck and
					// recomputes runes, then closes the list and returns to slot selection.
					pChara.s.EquipPassive[m_Passive_SelectSlot] = select;
					pChara.EquipCheck();
					pChara.SetEquipRuneList();
					//表示更新.
					UpdateChara( m_SelectChara, -1 );
					m_Chara.passiveList.EndAnimation();
					m_Chara.passiveInfo2.EndAnimation();
					UpdateSelectPassiveInfo();
					m_Chara.unitInfo4.SetParam( pChara, m_Passive_SelectSlot );
					SetPhase( ( int )ePhase.SKILL_PASSIVE_SLOT );
				}
				KeyAnnounceUpdate();
				return true;
			}

			//キャンセル.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				// Cancel returns to slot selection without changing the slot.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				SetPhase( ( int )ePhase.SKILL_PASSIVE_SLOT );
				UpdateChara( m_SelectChara, -1 );
				m_Chara.passiveList.EndAnimation();
				m_Chara.passiveInfo2.EndAnimation();
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				UpdateSelectPassiveInfo();
				m_Chara.unitInfo4.SetParam( pChara, m_Passive_SelectSlot );
				KeyAnnounceUpdate();
				return true;
			}

			return true;
		}
		//パッシブ変更ダイアログ.
		if( GetPhase() == ( int )ePhase.SKILL_PASSIVE_DIALOG )
		{
			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			// The result is read only after the dialog has closed.
			if( lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetActive() ) { return true; }

			int select = lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetSelectPos();
			if( select == 0 )
			{
				// Yes returns to the originating phase, then applies the pending removal or
				// assignment.
				SetPhase( ( int )m_Passive_BackPhase );
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				//スロットから解除.
				if( m_Passive_BackPhase == ePhase.SKILL_PASSIVE_SLOT )
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( 24 );
					// Removal confirmed: the slot is cleared.
					pChara.s.EquipPassive[m_Passive_SelectSlot] = SkillLabel.NONE;
				}
				//一覧から設定.
				if( m_Passive_BackPhase == ePhase.SKILL_PASSIVE_LIST )
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( 23 );
					SkillLabel skill_label = GetPassiveListSelect();
					// Assignment confirmed: the list's current selection is written, then the view
					// moves on to slot selection with the list closed.
					pChara.s.EquipPassive[m_Passive_SelectSlot] = skill_label;
					SetPhase( ( int )ePhase.SKILL_PASSIVE_SLOT );
					m_Chara.passiveList.EndAnimation();
					m_Chara.passiveInfo2.EndAnimation();
				}
				// EquipCheck runs after the passive change, followed by the rune list and a panel
				// reload.
				pChara.EquipCheck();
				pChara.SetEquipRuneList();

				//表示更新.
				UpdateChara( m_SelectChara, -1 );
				m_Chara.unitInfo4.SetParam( pChara, m_Passive_SelectSlot );
				UpdateSelectPassiveInfo();
				KeyAnnounceUpdate();
			}
			else if( select == 1 )
			{
				//ダイアログキャンセルで元の画面へ.
				SetPhase( ( int )m_Passive_BackPhase );
				// No returns to the originating phase with nothing changed; a list stays open.
				KeyAnnounceUpdate();
			}

			return true;
		}

		return false;
	}

	//***
	void PhaseStart_Passive()
	{
		// Entering passive slots always starts at slot 0. The caller sets SKILL_PASSIVE_SLOT
		// before calling, since this method does not set the phase.
		m_Passive_SelectSlot = 0;

		//操作機能を閉じる.
		m_Chara.commandChara.EndMainAnimation( 4 );
		// Both the main and the sub command menus slide out.
		m_Chara.commandChara.EndSubAnimation( 3 );

		//スロット選択.
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
		m_Chara.unitInfo4.SetParam( pChara, m_Passive_SelectSlot );
		UpdateSelectPassiveInfo();
		KeyAnnounceUpdate();
	}

	//***
	void PhaseEnd_Passive()
	{
		//操作機能を開く.
		m_Chara.commandChara.StartMainAnimation( 4 );
		// Reopens the command menus and clears the slot highlight and passive window; the phase
		// must already be set by the caller.
		m_Chara.commandChara.StartSubAnimation( 3 );

		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
		m_Chara.unitInfo4.SetParam( pChara, -1 );
		m_Chara.passiveInfo1.EndAnimation();
		KeyAnnounceUpdate();
	}

	//選択中のスロットが開いているか.
	bool GetPassiveSlotOpen()
	{
		// Reports whether the selected passive slot is usable. Summons (SUMMON_TYPE 1) and
		// non-player units have all slots open; for players, slots 0 and 1 are always open and
		// slots 2 to 5 open at levels DF.PASSIVE_UP3 to DF.PASSIVE_UP6. Example: slot 3 is locked
		// below DF.PASSIVE_UP4.
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

		//プレイヤーキャラ以外は全部開いている.
		if( pChara.GetParam( eCharaParam.SUMMON_TYPE, null, false ) == 1 || pChara.s.UType != eUType.PLAYE )
		{
			return true;
		}

		if( m_Passive_SelectSlot == 2 && pChara.s.Lv < DF.PASSIVE_UP3 ) { return false; }
		if( m_Passive_SelectSlot == 3 && pChara.s.Lv < DF.PASSIVE_UP4 ) { return false; }
		if( m_Passive_SelectSlot == 4 && pChara.s.Lv < DF.PASSIVE_UP5 ) { return false; }
		if( m_Passive_SelectSlot == 5 && pChara.s.Lv < DF.PASSIVE_UP6 ) { return false; }

		return true;
	}

	void UpdateSelectPassiveInfo()
	{
		// Shows the selected slot's passive in passiveInfo1, or closes it when the slot is empty
		// or locked.
		SkillLabel skill_label = GetSelectPassiveSkill();
		if( skill_label == SkillLabel.NONE )
		{
			m_Chara.passiveInfo1.EndAnimation();
			return;
		}

		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
		m_Chara.passiveInfo1.StartAnimation();
		m_Chara.passiveInfo1.SetParam( pChara, skill_label, 0, -1 );
	}

	SkillLabel GetSelectPassiveSkill()
	{
		// A locked slot reads as NONE whatever label is stored in it.
		if( !GetPassiveSlotOpen() )
		{
			return SkillLabel.NONE;
		}

		return m_Chara.GetOrderListChara( m_SelectChara ).s.EquipPassive[m_Passive_SelectSlot];
	}

	//パッシブを変更すると装備できなくなる物があるか.
	public bool SkillChangeToEquip( CharaInfo pChara, int change_slot, SkillLabel skill_label )
	{
		//一時的にパッシブを入れ替えて装備できるか調べる.
		SkillLabel old_skill = pChara.s.EquipPassive[change_slot];
		// The candidate passive is written into the slot only while the checks run and is restored
		// before any return. Removing a dual-wield passive can make a second weapon in the shield
		// slot invalid: with neither dual-wield skill reported afterwards, any non-shield item in
		// the shield slot fails.
		pChara.s.EquipPassive[change_slot] = skill_label;

		// CheckEquip is evaluated for the four slots with the candidate passive in place.
		bool weapon_check = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.WEAPON ) );
		bool shield_check = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.SHIELD ) );
		bool body_check = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.BODY ) );
		bool acce_check = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.ACCE ) );

		Equip weapon = pChara.GetEquipDB( eEquipSlot.WEAPON );
		Equip shield = pChara.GetEquipDB( eEquipSlot.SHIELD );
		if( pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON ) ||
			pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_568_ENEMY_PASSIVERASHID ) )
		{
			//二刀流できない武器なのに盾の枠に武器がある.
			if( !weapon.DoubleWeapon && shield != null && shield.EquipLabel != EquipLabel.NONE && shield.EquipType != EquipTypeLabel.SILD )
			{
				// With a dual-wield passive, a second weapon in the shield slot fails if the main
				// weapon is not DoubleWeapon or the second weapon is not DoubleWeapon.
				shield_check = false;
			}
			//盾の枠の武器が二刀流できない.
			if( weapon.DoubleWeapon && shield != null && shield.EquipLabel != EquipLabel.NONE && shield.EquipType != EquipTypeLabel.SILD && !shield.DoubleWeapon )
			{
				shield_check = false;
			}
		}
		else if( shield != null && shield.EquipType != EquipTypeLabel.SILD )
		{
			//二刀流できないのに盾の枠に武器がある.
			shield_check = false;
		}

		// The old passive is restored before the occupancy checks, so the character is left
		// unchanged.
		pChara.s.EquipPassive[change_slot] = old_skill;

		//装備している物が装備できなくなる.
		CharaEquipInfo weapon_info = pChara.GetEquipData( eEquipSlot.WEAPON );
		CharaEquipInfo shield_info = pChara.GetEquipData( eEquipSlot.SHIELD );
		CharaEquipInfo body_info = pChara.GetEquipData( eEquipSlot.BODY );
		CharaEquipInfo acce_info = pChara.GetEquipData( eEquipSlot.ACCE );
		// Only occupied slots whose check failed make the method return true.
		if( weapon_info != null && weapon_info.Label4 != EquipLabel.NONE && !weapon_check ) { return true; }
		if( shield_info != null && shield_info.Label4 != EquipLabel.NONE && !shield_check ) { return true; }
		if( body_info != null && body_info.Label4 != EquipLabel.NONE && !body_check ) { return true; }
		if( acce_info != null && acce_info.Label4 != EquipLabel.NONE && !acce_check ) { return true; }

		return false;
	}

	//=================================================================================================
	//***       ___               _         ___   _          _  _   _____   ___    ___   ___
	//*** MAIN | _ \   _  _   ___ | |_      / __| | |__      (_)| | |_   _| | _ \  | __| | __|
	//***      |   /  | || | / -_)|  _|_    \__ \ | / /      | || |   | |   |   /  | _|  | _|
	//***      |_|_\   \__/  \___| \__(_)   |___/ |_\_\     _/ ||_|   |_|   |_|_\  |___| |___|
	//***                                                   |__/
	//=================================================================================================
	//+--------------------------------------------------------------------------+
	//| 職技画面.                                                                 |
	//+--------------------------------------------------------------------------+
	List<JobLabel> m_SkillJobAllList = new List<JobLabel>(64);
	/// <summary>
	/// Skill menu row: 0 skill tree, 1 passive slots, 2 skill check.
	/// </summary>
	int m_Skill_SelectMenu = 0;
	/// <summary>
	/// Position of the shown job in m_SkillJobAllList, moved by L1/R1 in SKILL_TREE.
	/// </summary>
	int m_SkillJobAllListSelect = 0;
	/// <summary>
	/// Target level in SKILL_LV, kept between the current level and the skill's Master value.
	/// </summary>
	int m_SelectSkillLv = 0;
	/// <summary>
	/// Selected node index in the open skill tree.
	/// </summary>
	int m_SelectSkill = 0;
	/// <summary>
	/// Skill info page, 0 or 1; passive skills do not flip it.
	/// </summary>
	int m_SelectSkillPage = 0;

	/// <summary>
	/// Instantiated tree prefab, owned by this sequence and destroyed by SkillTreeDestroy.
	/// </summary>
	GameObject m_SkillTreeObject = null;
	UISkillTree m_SkillTreeCon = null;
	/// <summary>
	/// Link table of the selected node; each direction holds a 1-based neighbor index or 0 for
	/// none.
	/// </summary>
	UISkillTree_Link m_SkillTreeLink = null;

	//+--------------------------------------------------------------------------+
	//| スキル一覧.																 |
	//+--------------------------------------------------------------------------+
	int m_SkillListType = 0;
	/// <summary>
	/// Index of the selected tab in m_StatusSkillCategoryList.
	/// </summary>
	int m_StatusSkillCategory = 0;
	/// <summary>
	/// Tabs for the skill check: ALL first, then one per set job; each tab keeps its own cursor and
	/// scroll position.
	/// </summary>
	List<SkillCategoryInfo> m_StatusSkillCategoryList = new List<SkillCategoryInfo>( 32 );
	/// <summary>
	/// Info page for the skill check window, 0 or 1.
	/// </summary>
	int m_StatusSkillPage = 0;

	//=================================================================================================
	//***       ___               _       _ _
	//*** MAIN | _ \   _  _   ___ | |_    | | |    ___
	//***      |   /  | || | / -_)|  _|_  | | |   (_-<
	//***      |_|_\   \__/  \___| \__(_) |_|_|   /__/
	//=================================================================================================
	void SceneAwake_Skill()
	{
		// Skill handlers, with an end coroutine that destroys any tree left open.
		RegistPhase( SeqStart_Skill, PhaseKeyAnnounceUpdate_Skill, PhaseUpdate_Skill, SeqEnd_Skill );
	}

	// Start.
	//--------------------
	IEnumerator SeqStart_Skill()
	{
		m_Skill_SelectMenu = 0;
		m_SkillJobAllListSelect = 0;
		m_SelectSkillLv = 0;
		m_SkillJobAllList.Clear();
		// The top-menu row is also reset here, since the skill menu writes main commands with
		// m_SelectMenu.
		m_SelectMenu = 0;
		m_SelectSkillPage = 0;

		yield break;
	}

	// End.
	//--------------------
	IEnumerator SeqEnd_Skill()
	{
		SkillTreeDestroy();
		yield break;
	}

	// KeyAnnounceUpdate.
	//--------------------
	void PhaseKeyAnnounceUpdate_Skill()
	{
		// Key hints for the skill screens; the SKILL message follows the highlighted sub-menu row.
		if( GetPhase() == ( int )ePhase.SKILL )
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			if( m_Skill_SelectMenu == 0 ) { lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_SKILL_TREE ); }
			if( m_Skill_SelectMenu == 1 ) { lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_SKILL_PASSIVE ); }
			if( m_Skill_SelectMenu == 2 ) { lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHECK_SKILL ); }
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if( GetPhase() == ( int )ePhase.SKILL_JOB_LIST )
		{
			// In SKILL_JOB_LIST, confirm needs a real job with a SkillTree name; info change is
			// hidden for NONE and for the unique job.
			bool view_A = true;
			CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
			JobLabel select = GetJobListSelect();
			Job job_data = ExcelDBController.GetData( select );
			//選択したのがNONE.
			if( select == JobLabel.NONE )
			{
				view_A = false;
			}
			//選択したのがスキルツリーがない.
			if( string.IsNullOrEmpty( job_data.SkillTree ) )
			{
				view_A = false;
			}

			bool view_Y = ( select != JobLabel.NONE );
			if( pChara.GetUniqueJob() == select )
			{
				view_Y = false;
			}

			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, view_A );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, view_Y );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_JOB_CHANGE02 );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if( GetPhase() == ( int )ePhase.SKILL_TREE )
		{
			CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
			SkillLabel skill_label = m_SkillTreeCon.GetSkillLabel( m_SelectSkill );
			// Training hints use the cost for the next level (-1 argument): confirm needs the open
			// flag, a nonzero cost, enough money and, for special skills, the beast power unlock.
			int need_mony = pChara.GetSkillUpgradeCost( skill_label, -1 );
			bool open_check = pChara.GetSkillOpenFlag( skill_label );

			bool view_A = true;
			//習得条件が満たされていない.
			if( !open_check )
			{
				view_A = false;
			}
			//レベルが最大.
			if( need_mony == 0 )
			{
				// A zero cost is treated as the level cap.
				view_A = false;
			}
			//現在所持金では上げれない.
			if( need_mony > lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Mony )
			{
				view_A = false;
			}
			//ビーストパワーが解放されていない.
			if( ExcelDBController.GetData( skill_label ).SpecialSkill > 0 && !lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetBeastPowerOpen() )
			{
				view_A = false;
			}
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, view_A );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, ( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_label ).GetDB().SkillType != SkillTypeLabel.PASSIVE ) );
			// L1/R1 are advertised for switching jobs in the training tree.
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.L1, eKeyConfig.R1, KeyTextLabel.KEY_JOB_CHANGE, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_SKILL_TRAINING01 );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if( GetPhase() == ( int )ePhase.SKILL_LV )
		{
			CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
			SkillLabel skill_label = m_SkillTreeCon.GetSkillLabel( m_SelectSkill );
			Skill skill_data = ExcelDBController.GetData( skill_label );
			// In SKILL_LV, the cost is for the chosen target level; confirm needs it to be
			// positive and affordable.
			int need_mony = pChara.GetSkillUpgradeCost( skill_label, m_SelectSkillLv );

			bool upDown_Check = true;
			// Left/right level change is advertised only when the skill's Master exceeds 1.
			if( skill_data.Master <= 1 )
			{
				upDown_Check = false;
			}

			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, ( need_mony > 0 ) && ( need_mony <= lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Mony ) );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, ( skill_data.SkillType != SkillTypeLabel.PASSIVE ) );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( KeyIconLabel.K2_LEFTRIGHT, KeyTextLabel.KEY_LV_CHANGE, upDown_Check );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_SKILL_TRAINING02 );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		if( GetPhase() == ( int )ePhase.SKILL_LV_DIALOG )
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}


	//職技開始メニュー.
	//操作メニュー初期設定.
	void UpdateMenu_Skill()
	{
		//メニュー設定.
		m_Chara.commandChara.SetMainParam( m_SelectMenu, 0, SystemTextLabel.TXT_COMMAND_CHARA_JOB, true );
		// Rewrites the main command rows with m_SelectMenu and the three sub rows with
		// m_Skill_SelectMenu, so both menus show their highlights.
		m_Chara.commandChara.SetMainParam( m_SelectMenu, 1, SystemTextLabel.TXT_COMMAND_CHARA_SKILL, true );
		m_Chara.commandChara.SetMainParam( m_SelectMenu, 2, SystemTextLabel.TXT_COMMAND_CHARA_EQUIP, true );
		m_Chara.commandChara.SetMainParam( m_SelectMenu, 3, SystemTextLabel.TXT_COMMAND_CHARA_FAITH, true );
		m_Chara.commandChara.SetSubParam( m_Skill_SelectMenu, 0, SystemTextLabel.TXT_COMMAND_CHARA_SKILL_TREE, true, true );
		m_Chara.commandChara.SetSubParam( m_Skill_SelectMenu, 1, SystemTextLabel.TXT_COMMAND_CHARA_SKILL_PASSIVE, true, true );
		m_Chara.commandChara.SetSubParam( m_Skill_SelectMenu, 2, SystemTextLabel.TXT_COMMAND_CHECK_SKILL, true, true );
	}

	// Update.
	//--------------------
	bool PhaseUpdate_Skill()
	{
		// Skill menu input: sub-menu cursor, character switch, open a screen or cancel.
		if( GetPhase() == ( int )ePhase.SKILL )
		{
			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			//選択メニュー変更.
			int old_menu = m_Skill_SelectMenu;
			// Three sub-menu rows wrapping 0..2.
			int max_menu = 3;
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ) { m_Skill_SelectMenu--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) ) { m_Skill_SelectMenu++; }
			if( m_Skill_SelectMenu < 0 ) { m_Skill_SelectMenu = max_menu - 1; }
			if( m_Skill_SelectMenu > ( max_menu - 1 ) ) { m_Skill_SelectMenu = 0; }
			if( old_menu != m_Skill_SelectMenu )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );
				UpdateMenu_Skill();
				KeyAnnounceUpdate();
				return true;
			}

			//キャラクターリスト変更.
			int old_chara_select = m_SelectChara;
			max_menu = m_Chara.GetOrderListNum();
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.L1 ) ) { m_SelectChara--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.R1 ) ) { m_SelectChara++; }
			if( m_SelectChara < 0 ) { m_SelectChara = max_menu - 1; }
			if( m_SelectChara > ( max_menu - 1 ) ) { m_SelectChara = 0; }
			if( old_chara_select != m_SelectChara )
			{
				// The character switch reloads the panels but does not refresh key hints.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CATEGORY );

				//編成情報を更新する.
				UpdateChara( m_SelectChara, -1 );

				return true;
			}

			//操作決定.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				//JOBを選択.
				if( m_Skill_SelectMenu == 0 )
				{
					// Row 0: both command menus slide out and the job list opens in SKILL mode
					// with the cursor on the main job.
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );

					//操作機能を閉じる.
					m_Chara.commandChara.EndMainAnimation( 4 );
					m_Chara.commandChara.EndSubAnimation( 3 );

					//戦士一覧初期化.
					CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
					InitializeJobList( eJobListType.SKILL, JobTypeLabel.NONE, pChara.GetMainJob() );
					SetPhase( ( int )ePhase.SKILL_JOB_LIST );
					KeyAnnounceUpdate();
				}

				//SKILLを選択.
				if( m_Skill_SelectMenu == 1 )
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
					// Row 1: phase is set before PhaseStart_Passive because that method does not
					// set it.
					SetPhase( ( int )ePhase.SKILL_PASSIVE_SLOT );
					PhaseStart_Passive();
				}

				//スキル確認を選択.
				if( m_Skill_SelectMenu == 2 )
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
					// Row 2: phase is set before PhaseStart_SkillCheck for the same reason.
					SetPhase( ( int )ePhase.SKILL_CHECK );
					PhaseStart_SkillCheck();
				}

				return true;
			}

			//キャンセル.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				PhaseEnd_Skill();
				return true;
			}

			return true;
		}
		//戦士一覧を開いた時の操作.
		else if( GetPhase() == ( int )ePhase.SKILL_JOB_LIST )
		{
			// Skill job list input, like the job screen's list but with character switching and
			// without job changes.
			if( !m_Chara.jobList.GetUpdateEnable() ) { return true; }

			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			//一覧リスト切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.U ) ||
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.D ) )
			{
				int add = 0;
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ) { add = -1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) ) { add = 1; }
				if( add != 0 )
				{
					if( m_Chara.jobList.AddSelectPos( add ) )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );

						KeyAnnounceUpdate();
					}
				}

				return true;
			}

			//一覧リストページ切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) ||
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R ) )
			{
				int add = 0;
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) ) { add = -1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) ) { add = 1; }
				if( add != 0 )
				{
					if( m_Chara.jobList.AddPagePos( add, 6 ) )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_PAGE );
						KeyAnnounceUpdate();
					}
				}

				return true;
			}

			//一覧タイプ切り替え.
			JobTypeLabel change_job_type = m_JobType;
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.L2 ) ) { change_job_type--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.R2 ) ) { change_job_type++; }
			// As on the job screen, the filter change does not return, so later checks can act in
			// the same frame.
			if( change_job_type != m_JobType )
			{
				// Wrap: below 0 goes to TREE_WIZARD, reaching Num goes to NONE.
				if( change_job_type < 0 ) { change_job_type = JobTypeLabel.TREE_WIZARD; }
				if( change_job_type >= JobTypeLabel.Num ) { change_job_type = JobTypeLabel.NONE; }
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_LIST_CATE );
				SetJobType( change_job_type );
				KeyAnnounceUpdate();
			}

			//キャラクターリスト変更.
			int old_chara_select = m_SelectChara;
			int max_chara = m_Chara.GetOrderListNum();
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.L1 ) ) { m_SelectChara--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.R1 ) ) { m_SelectChara++; }
			if( m_SelectChara < 0 ) { m_SelectChara = max_chara - 1; }
			if( m_SelectChara > ( max_chara - 1 ) ) { m_SelectChara = 0; }
			// A character change rebuilds the list for the new character under the same filter,
			// with the cursor on the main job.
			if( old_chara_select != m_SelectChara )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CATEGORY );

				//更新.
				UpdateChara( m_SelectChara, -1 );
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				SetJobType( m_JobType, pChara.GetMainJob() );
				KeyAnnounceUpdate();
				return true;
			}

			//決定.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				JobLabel select = GetJobListSelect();
				// Jobs without a SkillTree name cannot open a tree.
				Job job_data = ExcelDBController.GetData( select );
				//ジョブにスキルツリーが設定されていなかった.
				if( string.IsNullOrEmpty( job_data.SkillTree ) )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				// SKILL_TREE is set before the job list is built and StartSkillTree runs, since
				// StartSkillTree searches m_SkillJobAllList only in that phase.
				SetPhase( ( int )ePhase.SKILL_TREE );
				//選ばれているジョブ事全部表示状態にした時にリストを作る.
				_CreateSkillTreeJobList();
				// The tree opens on the chosen job with its slide-in animation.
				StartSkillTree( select, false );
				return true;
			}

			//情報ページ切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.Y ) )
			{
				JobLabel job_select = GetJobListSelect();
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

				//開いていないなら開けない.
				if( !pChara.CheckJobOpen( job_select ) )
				{
					return true;
				}

				//ユニーク職の場合は情報を表示し無い
				if( pChara.GetUniqueJob() == job_select )
				{
					return true;
				}

				// Info page cycles 0, 1, 2 for open, non-unique jobs.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				m_Job_SelectPage++;
				if( m_Job_SelectPage > 2 ) { m_Job_SelectPage = 0; }
				//右のジョブ情報を設定.
				m_Chara.jobInfo.SetParam( pChara, job_select, m_Job_SelectPage, m_LockView );
				return true;
			}

			//キャンセル.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );

				// Cancel returns to the skill menu, reopening both command menus and closing the
				// list and job window.
				SetPhase( ( int )ePhase.SKILL );
				m_Chara.commandChara.StartMainAnimation( 4 );
				m_Chara.commandChara.StartSubAnimation( 3 );
				m_Chara.jobList.EndAnimation();
				m_Chara.jobInfo.EndAnimation();

				KeyAnnounceUpdate();
				return true;
			}

			return true;
		}
		//スキルツリー.
		else if( GetPhase() == ( int )ePhase.SKILL_TREE )
		{
			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			//上下左右のスキル選択.
			int old_select = m_SelectSkill;
			int old_job_select = m_SkillJobAllListSelect;

			// Navigation uses the same 1-based link table as the job screen's tree.
			if( m_SkillTreeLink != null )
			{
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) && m_SkillTreeLink.no[( int )eDirect.U] > 0 ) { m_SelectSkill = m_SkillTreeLink.no[( int )eDirect.U] - 1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) && m_SkillTreeLink.no[( int )eDirect.D] > 0 ) { m_SelectSkill = m_SkillTreeLink.no[( int )eDirect.D] - 1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) && m_SkillTreeLink.no[( int )eDirect.L] > 0 ) { m_SelectSkill = m_SkillTreeLink.no[( int )eDirect.L] - 1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) && m_SkillTreeLink.no[( int )eDirect.R] > 0 ) { m_SelectSkill = m_SkillTreeLink.no[( int )eDirect.R] - 1; }
				if( old_select != m_SelectSkill )
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );
					m_SkillTreeCon.SetPos( m_SelectSkill );
					m_SkillTreeLink = m_SkillTreeCon.GetLink( m_SelectSkill );

					SkillLabel skill_label = m_SkillTreeCon.GetSkillLabel( m_SelectSkill );
					CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
					m_Chara.skillInfo.SetParam( pChara, skill_label, -1 );
					m_Chara.passiveInfo2.SetParam( pChara, skill_label, m_SelectSkillPage, -1 );
					KeyAnnounceUpdate();
					return true;
				}
			}

			// L1/R1 step through m_SkillJobAllList with wrap-around, rebuilding the tree for the
			// new job with its animation skipped.
			old_select = m_SkillJobAllListSelect;
			int max_select = m_SkillJobAllList.Count;
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.L1 ) ) { m_SkillJobAllListSelect--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.R1 ) ) { m_SkillJobAllListSelect++; }
			if( m_SkillJobAllListSelect < 0 ) { m_SkillJobAllListSelect = max_select - 1; }
			if( m_SkillJobAllListSelect > ( max_select - 1 ) ) { m_SkillJobAllListSelect = 0; }
			if( old_select != m_SkillJobAllListSelect )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CATEGORY );

				//スキルツリー.
				JobLabel skill_tree_job = m_SkillJobAllList[m_SkillJobAllListSelect];
				StartSkillTree( skill_tree_job, true );
				return true;
			}

			//情報ページ切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.Y ) )
			{
				// Passive skills keep a single info page.
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				SkillLabel skill_label = m_SkillTreeCon.GetSkillLabel( m_SelectSkill );
				//パッシブ or アクティブの切り替えの場合 パッシブは切り替えをさせないのでダメ.
				if( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_label ).GetDB().SkillType == SkillTypeLabel.PASSIVE )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				m_SelectSkillPage = 1 - m_SelectSkillPage;
				m_Chara.passiveInfo2.SetParam( pChara, skill_label, m_SelectSkillPage, -1 );
				return true;
			}

			//決定.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				// The same conditions as the confirm hint are checked again before entering level
				// selection.
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				SkillLabel skill_label = m_SkillTreeCon.GetSkillLabel( m_SelectSkill );
				int need_mony = pChara.GetSkillUpgradeCost( skill_label, -1 );
				//条件を満たしていない.
				if( !pChara.GetSkillOpenFlag( skill_label ) )
				{
					return true;
				}
				//レベルが最大.
				if( need_mony == 0 )
				{
					return true;
				}
				//現在所持金では上げれない.
				if( need_mony > lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Mony )
				{
					return true;
				}
				//ビーストパワーが解放されていない.
				if( ExcelDBController.GetData( skill_label ).SpecialSkill > 0 && !lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetBeastPowerOpen() )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				SetPhase( ( int )ePhase.SKILL_LV );

				//Lv選択ウィンドウを出す.
				CharaSkillInfo skill_info = pChara.GetCharaSkillInfo( skill_label );
				// The target starts one above the current level, or at 1 when the character has no
				// info for the skill.
				m_SelectSkillLv = 1;
				if( skill_info != null )
				{
					m_SelectSkillLv = skill_info.Lv4 + 1;
				}
				m_Chara.skillInfo.SetParam( pChara, skill_label, m_SelectSkillLv );
				m_Chara.passiveInfo2.SetParam( pChara, skill_label, m_SelectSkillPage, m_SelectSkillLv );
				// L1/R1 job switching is locked while a level is being chosen.
				m_Chara.skillName.SetLRActive( false );

				KeyAnnounceUpdate();
				return true;
			}

			//キャンセル.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				// Cancel returns to the job list, restores the skill title, reloads the panels and
				// moves the list cursor to the job last shown in the tree, so L1/R1 browsing
				// carries over.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				SetPhase( ( int )ePhase.SKILL_JOB_LIST );
				m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA_SKILL );
				UpdateChara( m_SelectChara, -1 );
				// ChangeSelectJob may switch the filter if the tree's job belongs to another type.
				ChangeSelectJob( m_SkillJobAllList[m_SkillJobAllListSelect], true );
				EndSkillTree();
				return true;
			}

			return true;
		}
		//レベル選択.
		else if( GetPhase() == ( int )ePhase.SKILL_LV )
		{
			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			//技の開き具合を変える.
			int old_select = m_SelectSkillLv;
			// Left and right step the target level by one.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) ) { m_SelectSkillLv--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) ) { m_SelectSkillLv++; }
			if( old_select != m_SelectSkillLv )
			{
				SkillLabel skill_label = m_SkillTreeCon.GetSkillLabel( m_SelectSkill );
				Skill skill_data = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_label ).GetDB();
				CharaInfo chara_info = m_Chara.GetOrderListChara( m_SelectChara );
				CharaSkillInfo skill_info = chara_info.GetCharaSkillInfo( skill_label );

				//最低の技Lv設定.
				int skill_min = 1;
				// The lower bound is the current level, or 1 without skill info; the upper bound
				// is Master.
				if( skill_info != null)
				{
					skill_min = skill_info.Lv4;
				}
				//下を超えた.
				if( m_SelectSkillLv < skill_min )
				{
					// Past either bound the target is clamped and the frame ends without sound or
					// redraw. Example: current level 2, Master 5; stepping left from 2 clamps back
					// to 2 silently.
					m_SelectSkillLv = skill_min;
					return true;
				}
				//上を超えた.
				if( m_SelectSkillLv > skill_data.Master )
				{
					m_SelectSkillLv = skill_data.Master;
					return true;
				}

				// Inside the bounds, both info windows show the target level.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );
				m_Chara.skillInfo.SetParam( chara_info, skill_label, m_SelectSkillLv );
				m_Chara.passiveInfo2.SetParam( chara_info, skill_label, m_SelectSkillPage, m_SelectSkillLv );
				KeyAnnounceUpdate();
				return true;
			}

			//情報ページ切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.Y ) )
			{
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				SkillLabel skill_label = m_SkillTreeCon.GetSkillLabel( m_SelectSkill );
				//パッシブ or アクティブの切り替えの場合 パッシブは切り替えをさせないのでダメ.
				if( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_label ).GetDB().SkillType == SkillTypeLabel.PASSIVE )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				m_SelectSkillPage = 1 - m_SelectSkillPage;
				m_Chara.passiveInfo2.SetParam( pChara, skill_label, m_SelectSkillPage, m_SelectSkillLv );
				return true;
			}

			//決定.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				// Confirm recomputes the cost for the target level and needs it nonzero and
				// affordable before the training dialog opens.
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				SkillLabel skill_label = m_SkillTreeCon.GetSkillLabel( m_SelectSkill );
				int need_mony = pChara.GetSkillUpgradeCost( skill_label, m_SelectSkillLv );
				//レベルが最大.
				if( need_mony == 0 )
				{
					return true;
				}
				//現在所持金では上げれない.
				if( need_mony > lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Mony )
				{
					return true;
				}

				//訓練しますか?関係のダイアログを出す.
				SetPhase( ( int )ePhase.SKILL_LV_DIALOG );
				// The dialog shows the cost next to current money.
				lorriMex.SingletonMonoBehaviour<UIDialogTraining>.I.Initialize( SystemTextLabel.TXT_DIALOG_CONFIRM );
				lorriMex.SingletonMonoBehaviour<UIDialogTraining>.I.AddText( SystemTextLabel.TXT_DIALOG_MES_TRAINING );
				lorriMex.SingletonMonoBehaviour<UIDialogTraining>.I.SetButtonText( SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO );
				lorriMex.SingletonMonoBehaviour<UIDialogTraining>.I.SetChildParam( SystemTextLabel.TXT_DIALOG_LABEL_TRAINING, need_mony, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Mony );
				lorriMex.SingletonMonoBehaviour<UIDialogTraining>.I.StartDialog();

				KeyAnnounceUpdate();
				return true;
			}

			//キャンセル.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				// Cancel returns to the tree with the info windows back at the current level and
				// L1/R1 unlocked.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				SetPhase( ( int )ePhase.SKILL_TREE );
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				SkillLabel skill_label = m_SkillTreeCon.GetSkillLabel( m_SelectSkill );
				m_Chara.skillInfo.SetParam( pChara, skill_label, -1 );
				m_Chara.passiveInfo2.SetParam( pChara, skill_label, m_SelectSkillPage, -1 );
				m_Chara.skillName.SetLRActive( true );
				KeyAnnounceUpdate();
				return true;
			}

			return true;
		}
		//L:スキル訓練ダイアログ.
		else if( GetPhase() == ( int )ePhase.SKILL_LV_DIALOG )
		{
			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			// The training result is read only after the dialog has closed.
			if( lorriMex.SingletonMonoBehaviour<UIDialogTraining>.I.GetActive() ) { return true; }

			int select = lorriMex.SingletonMonoBehaviour<UIDialogTraining>.I.GetSelectPos();
			if( select == 0 )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( 31 );
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				SkillLabel skill_label = m_SkillTreeCon.GetSkillLabel( m_SelectSkill );
				// Cost and training count are recomputed from the same target level; money is
				// subtracted and the window updated before the level is written.
				int need_mony = pChara.GetSkillUpgradeCost( skill_label, m_SelectSkillLv );
				int need_train_num = pChara.GetSkillUpgradeNum( skill_label, m_SelectSkillLv );
				// The trophy counter is advanced by the number of level steps trained.
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.Trophy_AddSkillLvUp( need_train_num );
				lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddMony( -need_mony );
				m_Top.moneyWindow.SetParam( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Mony );
				// The level is set, then the active and passive lists rebuilt, then the tree
				// redrawn from the new state.
				pChara.SetSkillLv( skill_label, m_SelectSkillLv );
				pChara.SetActiveSkillList();
				pChara.SetPassiveSkillList();
				m_SkillTreeCon.ViewUpdate();

				// After training the view returns to the tree on the same node, with info at the
				// new current level.
				SetPhase( ( int )ePhase.SKILL_TREE );
				//一気に上げた場合はツリーが変わるからここに到達するまでに変わっている.
				m_Chara.skillInfo.SetParam( pChara, skill_label, -1 );
				m_Chara.passiveInfo2.SetParam( pChara, skill_label, m_SelectSkillPage, -1 );
				m_Chara.skillName.SetLRActive( true );
				KeyAnnounceUpdate();
			}
			else if( select == 1 )
			{
				//訓練しない確認せず.
				SetPhase( ( int )ePhase.SKILL_LV );
				KeyAnnounceUpdate();
			}

			return true;
		}
		return false;
	}

	//***
	void PhaseStart_Skill()
	{
		//操作選択.
		SetPhase( ( int )ePhase.SKILL );
		// Enters the skill menu from the top screen: title, player info out, sub menu written and
		// slid in.
		m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA_SKILL );

		//プレイヤー情報を閉じる.
		m_Chara.unitInfo6.EndAnimation();

		//操作機能を開く.
		UpdateMenu_Skill();
		m_Chara.commandChara.StartSubAnimation( 3 );
		// The sub menu is placed at the top-menu row it was opened from.
		m_Chara.commandChara.SetSubCommandPos( m_SelectMenu );
		KeyAnnounceUpdate();
	}

	//***
	void PhaseEnd_Skill()
	{
		// Leaves the skill menu for TOP, sliding the sub menu out and rewriting the main commands.
		SetPhase( ( int )ePhase.TOP );

		//操作機能を閉じる.
		m_Chara.commandChara.EndSubAnimation( 3 );

		//操作機能を開く.
		UpdateMainMenu_Top();
		m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA );
		//プレイヤー情報を開く.
		m_Chara.unitInfo6.StartAnimation();
		KeyAnnounceUpdate();
	}

	//+--------------------------------------------------------------------------+
	//| 職技情報処理.															 |
	//+--------------------------------------------------------------------------+
	void _CreateSkillTreeJobList()
	{
		// Builds the L1/R1 job cycle for the training tree: main, sub and unique jobs first when
		// set, then other activated jobs in saved order. Example: main A, no sub, unique U, owned
		// [B, A, C] with B and C active gives [A, U, B, C].
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

		m_SkillJobAllList.Clear();
		JobLabel JobMain = pChara.GetMainJob();
		JobLabel JobSub = pChara.GetSubJob();
		JobLabel JobUnique = pChara.GetUniqueJob();

		if( JobMain != JobLabel.NONE )
		{
			m_SkillJobAllList.AddEx( JobMain );
		}
		if( JobSub != JobLabel.NONE )
		{
			m_SkillJobAllList.AddEx( JobSub );
		}
		if( JobUnique != JobLabel.NONE )
		{
			m_SkillJobAllList.AddEx( JobUnique );
		}
		for( int i = 0; i < pChara.s.JobList.Count; i++ )
		{
			if( pChara.CheckJobActive( pChara.s.JobList[i].JobLabel ) && pChara.s.JobList[i].JobLabel != JobMain && pChara.s.JobList[i].JobLabel != JobSub && pChara.s.JobList[i].JobLabel != JobUnique )
			{
				m_SkillJobAllList.AddEx( pChara.s.JobList[i].JobLabel );
			}
		}
	}

	//+--------------------------------------------------------------------------+
	//| スキル一覧.																 |
	//+--------------------------------------------------------------------------+
	void InitializeSkillCheckList( eSkillCategory skill_tab )
	{
		// Opens the skill check in browse mode: rebuilds the tabs, selects the first tab whose
		// category is skill_tab (or tab 0), sets up the list for that tab and adds one tab icon
		// per entry.
		m_SkillListType = 0;
		//リスト一覧を作る.
		CreateSkillCheckList();
		//カテゴリ.
		m_StatusSkillCategory = 0;
		// If no tab matches skill_tab, tab 0 (ALL) stays selected.
		for( int i = 0; i < m_StatusSkillCategoryList.Count; i++ )
		{
			if( m_StatusSkillCategoryList[i].category == skill_tab )
			{
				m_StatusSkillCategory = i;
				break;
			}
		}
		//リスト.
		int max = m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count;

		//ウインドウ操作.
		m_Chara.passiveList.Setup( max, OnSkillCheckListUpdate );
		// The list shows MP and power columns.
		m_Chara.passiveList.SetAnimation( eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT );
		m_Chara.passiveList.SetLabelText( SystemTextLabel.TXT_INFO_LABEL_MP, SystemTextLabel.TXT_LIST_LABEL_POW, SystemTextLabel.NONE );

		if( max <= 0 )
		{
			m_Chara.passiveInfo2.EndAnimation();
		}

		m_Chara.passiveList.StartAnimation( false );

		//ウインドウのカテゴリ分け.
		m_Chara.passiveList.InitCategory();
		// ALL gets the all icon; MAIN, SUB and UNIQUE tabs get their job's icon, in the same order
		// as the tab list.
		for( int i = 0; i < m_StatusSkillCategoryList.Count; i++ )
		{
			if( m_StatusSkillCategoryList[i].category == eSkillCategory.ALL )
			{
				m_Chara.passiveList.AddCategory( BaseIconLabel.COMMON_ALL );
			}
			if( m_StatusSkillCategoryList[i].category == eSkillCategory.MAIN ||
				m_StatusSkillCategoryList[i].category == eSkillCategory.SUB ||
				m_StatusSkillCategoryList[i].category == eSkillCategory.UNIQUE )
			{
				m_Chara.passiveList.AddCategory( m_StatusSkillCategoryList[i].job );
			}
		}

		//ウインドウに分け方セット.
		m_Chara.passiveList.SetCategorySelect( m_StatusSkillCategory );
		// SetSkillCheckListCategory saves the current cursor into the selected tab before
		// switching, so here it stores the new list's initial position into that tab and then
		// restores it.
		SetSkillCheckListCategory( m_StatusSkillCategory );
	}

	void SetSkillCheckListCategory( int list_categoty )
	{
		// The outgoing tab saves its cursor and scroll position before the index changes.
		m_StatusSkillCategoryList[m_StatusSkillCategory].select = m_Chara.passiveList.GetSelectPosition();
		m_StatusSkillCategoryList[m_StatusSkillCategory].scroll = m_Chara.passiveList.GetScrollPosition();
		m_StatusSkillCategory = list_categoty;

		// The incoming tab is highlighted and titled: ALL uses the all-skills text, job tabs use
		// the job's SkillListName.
		m_Chara.passiveList.SetCategorySelect( m_StatusSkillCategory );
		if( m_StatusSkillCategoryList[m_StatusSkillCategory].category == eSkillCategory.ALL ) { m_Chara.passiveList.SetWindowText( SystemTextLabel.TXT_LIST_NAME_ALLSKILL ); }
		if( m_StatusSkillCategoryList[m_StatusSkillCategory].category == eSkillCategory.MAIN ||
			m_StatusSkillCategoryList[m_StatusSkillCategory].category == eSkillCategory.SUB ||
			m_StatusSkillCategoryList[m_StatusSkillCategory].category == eSkillCategory.UNIQUE )
		{
			m_Chara.passiveList.SetWindowText( ExcelDBController.GetData( m_StatusSkillCategoryList[m_StatusSkillCategory].job ).SkillListName );
		}

		int max = m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count;
		// The list is re-initialized with the new tab's row count.
		m_Chara.passiveList.Initialize( max, false );
		if( max <= 0 )
		{
			m_Chara.passiveInfo2.EndAnimation();
		}
		// The incoming tab's saved cursor and scroll are restored, so each tab reopens where it
		// was left.
		m_Chara.passiveList.SetSelectPos( m_StatusSkillCategoryList[m_StatusSkillCategory].select );
		m_Chara.passiveList.SetScrollPosition( m_StatusSkillCategoryList[m_StatusSkillCategory].scroll, true );
	}

	SkillLabel GetSkillCheckListSelect()
	{
		// Returns the skill under the cursor in the current tab, or NONE for an out-of-range
		// position.
		int select = m_Chara.passiveList.GetSelectPosition();
		if( ( select < 0 ) || ( select >= m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count ) )
		{
			return SkillLabel.NONE;
		}

		return m_StatusSkillCategoryList[m_StatusSkillCategory].list[select].SkillLabel;
	}

	//一覧リストページ切り替え.
	void OnSkillCheckListUpdate( int _index, int _selectPos, Component _item )
	{
		// Row renderer for the skill check. skill_enable is always true, so browse mode draws in
		// the base color; in AI mode a row turns gray when the equipped weapon type cannot use the
		// skill, AI use is off or the skill forbids AI use.
		bool skill_enable = true;

		UIScrollList_ChildBase pScrollItem = ( _item as UIScrollList_ChildBase );
		pScrollItem.AllDisable();

		// Rows are wiped and then left blank for indices outside the current tab.
		if( ( m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count <= 0 ) || ( _index < 0 ) || ( _index >= m_StatusSkillCategoryList[m_StatusSkillCategory].list.Count ) )
		{
			return;
		}

		CharaSkillInfo chara_skill_info = m_StatusSkillCategoryList[m_StatusSkillCategory].list[_index];
		SkillLabel skill_label = chara_skill_info.SkillLabel;
		Skill data = ExcelDBController.GetData( skill_label );
		int skill_lv = chara_skill_info.GetLv();

		//選択表示にする.
		pScrollItem.selectImage.SetActive( ( _selectPos == _index ) );

		// A row holding skill NONE closes the info window.
		if( skill_label == SkillLabel.NONE )
		{
			m_Chara.passiveInfo2.EndAnimation();
			return;
		}

		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
		Equip equip = pChara.GetEquipDB( eEquipSlot.WEAPON );

		//選択表示にする.
		if( _selectPos == _index )
		{
			m_Chara.passiveInfo2.StartAnimation();
			m_Chara.passiveInfo2.SetParam( pChara, skill_label, m_StatusSkillPage, -1 );
		}

		//使用MP.
		int need_mp = pChara.GetUseMP( skill_label );

		//表示色.
		SetColorLabel label_set = ( skill_enable ? SetColorLabel.COLOR_TXT_BASE : SetColorLabel.COLOR_TXT_GRAY );
		if( m_SkillListType == 1 )
		{
			label_set = SetColorLabel.COLOR_TXT_BASE;
			// Arms is indexed by the weapon's EquipType minus 1.
			if( !data.Arms[( int )equip.EquipType - 1] )
			{
				label_set = SetColorLabel.COLOR_TXT_GRAY;
			}
			if( !chara_skill_info.AISetting || data.AINotUse )
			{
				label_set = SetColorLabel.COLOR_TXT_GRAY;
			}
		}

		//技名.
		WrappingText.SetLanguageText( pScrollItem.txtName, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillName( skill_label ), label_set, true );

		//技レベル.
		if( skill_lv >= 0 )
		{
			// Level display uses the same rule as the passive list: level + 1, or a yellow star
			// once Master is reached.
			if( skill_lv + 1 < data.Master ) { WrappingText.SetNum( pScrollItem.iconNum, skill_lv + 1, SetColorLabel.COLOR_TXT_WHITE ); }
			if( skill_lv + 1 >= data.Master ) { WrappingText.SetTextEx( pScrollItem.iconNum, "★", SetColorLabel.COLOR_TXT_YELLOW ); }
		}

		//アイコン設定.
		string icon_name = data.IconName;
		if( data.ElementType == ElementTypeLabel.WEPON )
		{
			icon_name = pChara.GetElementIconName();
		}
		if( m_SkillListType == 1 )
		{
			// In AI mode, skills with AI off or AI use forbidden show the fixed icon "icon_0142".
			if( !chara_skill_info.AISetting || data.AINotUse )
			{
				icon_name = "icon_0142";
			}
		}
		WrappingImage.SetIcon( pScrollItem.iconImage, icon_name );

		//威力.
		if( data.Power[chara_skill_info.GetLv()] <= 0 )
		{
			WrappingText.SetLanguageText( pScrollItem.object02TxtNum, SystemTextLabel.TXT_COMMON_NONE_ONE, SetColorLabel.COLOR_TXT_GRAY );
		}
		else
		{
			// Power is read at the skill's current level; zero or less shows the none text in
			// gray.
			WrappingText.SetNum( pScrollItem.object02TxtNum, data.Power[chara_skill_info.GetLv()], label_set );
		}

		//使用する武器の場合はMPを使用武器の場合は手に装備してる武器を表示する.
		if( data.Arms[( int )equip.EquipType - 1] )
		{
			// When the equipped weapon type fits, the right column shows MP cost for normal skills
			// or one of five BP icons for SpecialSkill 1 to 5.
			if( data.SpecialSkill <= 0 )
			{
				WrappingText.SetNum( pScrollItem.object01TxtNum, need_mp, label_set );
			}
			else
			{
				if( data.SpecialSkill == 1 )
				{
					WrappingImage.SetIcon( pScrollItem.object01Icon, BaseIconLabel.USE_BP1 );
				}
				if( data.SpecialSkill == 2 )
				{
					WrappingImage.SetIcon( pScrollItem.object01Icon, BaseIconLabel.USE_BP2 );
				}
				if( data.SpecialSkill == 3 )
				{
					WrappingImage.SetIcon( pScrollItem.object01Icon, BaseIconLabel.USE_BP3 );
				}
				if( data.SpecialSkill == 4 )
				{
					WrappingImage.SetIcon( pScrollItem.object01Icon, BaseIconLabel.USE_BP4 );
				}
				if( data.SpecialSkill == 5 )
				{
					WrappingImage.SetIcon( pScrollItem.object01Icon, BaseIconLabel.USE_BP5 );
				}
				lorriMex.RLib.SetAlpha( pScrollItem.object01Icon, 1f );
			}
		}
		else
		{
			// When the weapon type does not fit, the equipped weapon's icon is shown at half
			// alpha.
			WrappingImage.SetIcon( pScrollItem.object01Icon, equip.IconName[0] );
			lorriMex.RLib.SetAlpha( pScrollItem.object01Icon, ( 1f * 0.5f ) );
		}
	}

	//リスト一覧を作る.
	void CreateSkillCheckList()
	{
		//初期化.
		m_StatusSkillCategoryList.Clear();

		//一覧リスト作成.
		CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

		//全部.
		SkillCategoryInfo InfoAll = new SkillCategoryInfo( eSkillCategory.ALL, JobLabel.NONE );
		// ALL is always tab 0; each set job then adds a tab holding its acquired, non-debug,
		// non-passive skills, and each such skill is also added to ALL. With no sub job the tabs
		// are ALL, MAIN, UNIQUE.
		m_StatusSkillCategoryList.AddEx( InfoAll );
		//メジャー.
		JobLabel job = pChara.GetMainJob();
		if( job != JobLabel.NONE )
		{
			SkillCategoryInfo InfoMain = new SkillCategoryInfo( eSkillCategory.MAIN, job );
			Job job_data = ExcelDBController.GetData( job );
			for( int i = 0; i < job_data.Skill.Length; i++ )
			{
				if( job_data.Skill[i] != SkillLabel.NONE )
				{
					CharaSkillInfo skill_data = pChara.GetCharaSkillInfo( job_data.Skill[i] );
					// Skills need character info with level 0 or above, DebugGet false and a
					// non-passive type.
					if( ( skill_data != null ) && ( skill_data.GetLv() >= 0 ) && ( skill_data.DebugGet == false ) && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_data.SkillLabel ).GetDB().SkillType != SkillTypeLabel.PASSIVE )
					{
						InfoMain.list.AddEx( skill_data );
						InfoAll.list.AddEx( skill_data );
					}
				}
			}
			m_StatusSkillCategoryList.AddEx( InfoMain );
		}
		//サブ.
		job = pChara.GetSubJob();
		if( job != JobLabel.NONE )
		{
			SkillCategoryInfo InfoSub = new SkillCategoryInfo( eSkillCategory.SUB, job );
			Job job_data = ExcelDBController.GetData( job );
			for( int i = 0; i < job_data.Skill.Length; i++ )
			{
				if( job_data.Skill[i] != SkillLabel.NONE )
				{
					CharaSkillInfo skill_data = pChara.GetCharaSkillInfo( job_data.Skill[i] );
					if( ( skill_data != null ) && ( skill_data.GetLv() >= 0 ) && ( skill_data.DebugGet == false ) && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_data.SkillLabel ).GetDB().SkillType != SkillTypeLabel.PASSIVE )
					{
						InfoSub.list.AddEx( skill_data );
						InfoAll.list.AddEx( skill_data );
					}
				}
			}
			m_StatusSkillCategoryList.AddEx( InfoSub );
		}
		//ユニーク.
		job = pChara.GetUniqueJob();
		if( job != JobLabel.NONE )
		{
			SkillCategoryInfo InfoUnique = new SkillCategoryInfo( eSkillCategory.UNIQUE, job );
			Job job_data = ExcelDBController.GetData( job );
			for( int i = 0; i < job_data.Skill.Length; i++ )
			{
				if( job_data.Skill[i] != SkillLabel.NONE )
				{
					CharaSkillInfo skill_data = pChara.GetCharaSkillInfo( job_data.Skill[i] );
					if( skill_data != null && skill_data.GetLv() >= 0 && skill_data.DebugGet == false && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc(skill_data.SkillLabel).GetDB().SkillType != SkillTypeLabel.PASSIVE )
					{
						InfoUnique.list.AddEx( skill_data );
						InfoAll.list.AddEx( skill_data );
					}
				}
			}
			m_StatusSkillCategoryList.AddEx( InfoUnique );
		}
	}

	//=================================================================================================
	//***       ___               _       _ _
	//*** MAIN | _ \   _  _   ___ | |_    | | |    ___
	//***      |   /  | || | / -_)|  _|_  | | |   (_-<
	//***      |_|_\   \__/  \___| \__(_) |_|_|   /__/
	//=================================================================================================
	void SceneAwake_SkillCheck()
	{
		// Skill-check handlers have no start or end coroutine; the skill menu calls
		// PhaseStart_SkillCheck.
		RegistPhase( null, PhaseKeyAnnounceUpdate_SkillCheck, PhaseUpdate_SkillCheck, null );
	}

	// KeyAnnounceUpdate.
	//--------------------
	void PhaseKeyAnnounceUpdate_SkillCheck()
	{
		if( GetPhase() == ( int )ePhase.SKILL_CHECK )
		{
			// Browse mode advertises back, info page and P for AI mode; AI mode advertises modify,
			// enabled only for an active skill whose data allows AI use.
			if( m_SkillListType == 0 )
			{
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, true );
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( KeyIconLabel.P, KeyTextLabel.KEY_AI_SKILL, true );
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHECK_SKILL );
			}
			else
			{
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				bool upDown_Check = true;
				SkillLabel select = GetSkillCheckListSelect();
				CharaSkillInfo charaSkill = pChara.GetActiveSkillInfo( select );
				if(  charaSkill == null )
				{
					upDown_Check = false;
				}
				if( ExcelDBController.GetData( select ).AINotUse )
				{
					upDown_Check = false;
				}
			
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_MODIFY, upDown_Check );
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE, true );
				lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_SKILL_ONOFF );

			}
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	// ***
	void PhaseStart_SkillCheck()
	{
		//操作機能を閉じる.
		m_Chara.commandChara.EndMainAnimation( 4 );
		// Both command menus slide out and the list opens on the ALL tab.
		m_Chara.commandChara.EndSubAnimation( 3 );

		//リスト表示.
		InitializeSkillCheckList( eSkillCategory.ALL );
		KeyAnnounceUpdate();
	}

	// ***
	void PhaseEnd_SkillCheck()
	{
		//操作機能を開く.
		m_Chara.commandChara.StartMainAnimation( 4 );
		// Reopens both command menus and closes the list and info window; the caller sets SKILL
		// first.
		m_Chara.commandChara.StartSubAnimation( 3 );

		//リスト削除.
		m_Chara.passiveList.EndAnimation();
		m_Chara.passiveInfo2.EndAnimation();
		KeyAnnounceUpdate();
	}


	// Update.
	//--------------------
	bool PhaseUpdate_SkillCheck()
	{
		// Skill check input: cursor, page, character switch (browse mode only), tab change, AI
		// mode and cancel.
		if( GetPhase() == ( int )ePhase.SKILL_CHECK )
		{
			if( !m_Chara.passiveList.GetUpdateEnable() ) { return true; }

			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			//選択項目切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.U ) ||
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.D ) )
			{
				int add = 0;
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ) { add = -1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) ) { add = 1; }
				if( add != 0 )
				{
					if( m_Chara.passiveList.AddSelectPos( add ) )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );
						KeyAnnounceUpdate();
					}
				}

				return true;
			}
			//リストページ切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.L ) ||
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press( rPad.R ) )
			{
				int add = 0;
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) ) { add = -1; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) ) { add = 1; }
				if( add != 0 )
				{
					if( m_Chara.passiveList.AddPagePos( add, 6 ) )
					{
						lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_PAGE );
						KeyAnnounceUpdate();
					}
				}

				return true;
			}

			// Characters can be switched only in browse mode; AI mode locks L1/R1.
			if( m_SkillListType == 0 )
			{
				//キャラクターリスト変更.
				int old_chara_select = m_SelectChara;
				int max_chara = m_Chara.GetOrderListNum();
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.L1 ) ) { m_SelectChara--; }
				if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.R1 ) ) { m_SelectChara++; }
				if( m_SelectChara < 0 ) { m_SelectChara = max_chara - 1; }
				if( m_SelectChara > ( max_chara - 1 ) ) { m_SelectChara = 0; }
				if( old_chara_select != m_SelectChara )
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CATEGORY );

					//更新.
					UpdateChara( m_SelectChara, -1 );
					CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
					// The passive slot highlight is cleared for the new character.
					m_Chara.unitInfo4.SetParam( pChara, -1 );

					//カテゴリー.
					int old_category = m_StatusSkillCategory;
					//再生成でインスタンスは破棄されて変わっている.
					InitializeSkillCheckList( eSkillCategory.ALL );
					// 変更.
					if( old_category >= m_StatusSkillCategoryList.Count ) { old_category = 0; }
					// The tabs are rebuilt for the new character, then the same tab index is
					// restored, falling back to 0 when the new character has fewer tabs. Example:
					// tab 3 with only two tabs now gives tab 0.
					SetSkillCheckListCategory( old_category );

					return true;
				}
			}

			//スキル切り替え.
			int old_category_select = m_StatusSkillCategory;
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.L2 ) ) { old_category_select--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.R2 ) ) { old_category_select++; }
			// L2/R2 change tabs with wrap-around over the current tab count.
			if( old_category_select != m_StatusSkillCategory )
			{
				if( old_category_select < 0 )
				{
					old_category_select = m_StatusSkillCategoryList.Count - 1;
				}
				if( old_category_select >= m_StatusSkillCategoryList.Count )
				{
					old_category_select = 0;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_LIST_CATE );

				//変更.
				SetSkillCheckListCategory( old_category_select );
				KeyAnnounceUpdate();

				return true;
			}
			
			//リスト切り替え
			if( m_SkillListType == 0 && lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( rPad.Start ) )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				// Start switches to AI mode, locks the panel's L1/R1 and redraws rows in AI
				// colors.
				m_SkillListType = 1;
				m_Chara.SetLRActive( false );
				//表示更新.
				m_Chara.passiveList.Redraw();

				KeyAnnounceUpdate();
				return true;
			}
			
			//説明ページ切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.Y ) )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );

				// The info page flips between 0 and 1 for the selected skill in either mode.
				m_StatusSkillPage = 1 - m_StatusSkillPage;
				SkillLabel select = GetSkillCheckListSelect();
				CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );
				//キャラ情報更新.
				m_Chara.passiveInfo2.SetParam( pChara, select, m_StatusSkillPage, -1 );
				return true;
			}
			//スキルリスト
			if( m_SkillListType == 1 && lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				SkillLabel select = GetSkillCheckListSelect();
				// In AI mode, confirm toggles AISetting on the character's active-skill info;
				// skills without active info or with AINotUse are ignored.
				CharaSkillInfo chara_skill_info = m_Chara.GetOrderListChara( m_SelectChara ).GetActiveSkillInfo( select );
				if( chara_skill_info == null )
				{
					return true;
				}
				if( ExcelDBController.GetData( select ).AINotUse )
				{
					return true;
				}
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				chara_skill_info.AISetting = !chara_skill_info.AISetting;

				m_Chara.passiveList.Redraw();
				return true;
			}

			//キャンセル.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				// Cancel leaves AI mode first; from browse mode it returns to the skill menu.
				if( m_SkillListType == 0 )
				{
					SetPhase( ( int )ePhase.SKILL );
					PhaseEnd_SkillCheck();
				}
				else
				{
					m_SkillListType = 0;
					m_Chara.SetLRActive( true );
					m_Chara.passiveList.Redraw();
					KeyAnnounceUpdate();
				}

				return true;
			}

			return true;
		}

		return false;
	}
	//=================================================================================================
	//***       ___               _         _____    ___    ___   _______
	//*** MAIN | _ \   _  _   ___ | |_      |_   _|  / _ \   (_) |__ / _  \
	//***      |   /  | || | / -_)|  _|_      | |   | (_) |  _    |_ \____/
	//***      |_|_\   \__/  \___| \__(_)     |_|    \___/  (_)  |___/
	//***
	//=================================================================================================
	//+--------------------------------------------------------------------------+
	//| トップメニュー画面.                                                       |
	//+--------------------------------------------------------------------------+
	int m_SelectMenu = 0;
	/// <summary>
	/// Index of the shown character in the order list, shared by every screen; L1/R1 wrap it over
	/// GetOrderListNum.
	/// </summary>
	int m_SelectChara = 0;

	/// <summary>
	/// Top-level menu panels, bound in Seq_IStart and cleared in Seq_IEnd.
	/// </summary>
	WorldMap_Menu_Top m_Top = null;
	/// <summary>
	/// Character menu panels, bound in Seq_IStart; every screen reads and writes through it.
	/// </summary>
	WorldMap_Menu_Chara1 m_Chara = null;

	// Scene_AWakeのみ実行される.
	void SceneAwake_Top()
	{
		// Registers the top screen's start, key announce, update and end handlers.
		RegistPhase(SeqStart_Top, PhaseKeyAnnounceUpdate_Top, PhaseUpdate_Top, SeqEnd_Top);
	}

	//***
	IEnumerator SeqStart_Top()
	{
		// The top screen opens on the first row and first character.
		m_SelectMenu = 0;
		m_SelectChara = 0;
		m_Top.sceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA );
		// The order list is built before UpdateChara reads characters from it.
		m_Chara.InitializeOrderList();
		EnableCharaInfo();
		// TOP is set before UpdateChara and the command menus so later hints read the right phase.
		SetPhase( ( int )ePhase.TOP );
		UpdateChara( m_SelectChara, -1 );

		// The world-map command menu and operation info slide out as the character commands slide
		// in.
		m_Top.commandMenu.EndMainAnimation( 9 );
		m_Top.operationInfo.EndAnimation();
		UpdateMainMenu_Top();
		m_Chara.commandChara.StartMainAnimation( 4 );

		KeyAnnounceUpdate();
		yield break;
	}

	//終了演出、終了画面表示が終了したら終わる.
	IEnumerator SeqEnd_Top()
	{
		// Returns the portrait to the pool when the sequence ends.
		BustupDestroy();
		yield break;
	}

	//***
	void PhaseEnd_Top()
	{
		// Leaves the character menu: panels and portrait slide out (the portrait is destroyed by
		// its callback), the world-map menu returns and the world-map sequence switches back to
		// Menu. The caller sets END afterwards.
		DisableCharaInfo();

		//操作機能を閉じる.
		m_Chara.commandChara.EndMainAnimation( 4 );

		BustupEndAnimation();

		//操作機能を開く.
		m_Top.UpdateMainMenu();
		m_Top.commandMenu.StartMainAnimation( 9 );
		m_Top.operationInfo.StartAnimation();

		//戻る.
		Scene_WorldMap_Behaviour.SEQ.ChangeSeq( ( int )eWorldMapSeq.Menu, false );
	}

	//
	void PhaseKeyAnnounceUpdate_Top()
	{
		// Top hints: X (look change) only for unique units, P (name change) only for other units,
		// with the message following the menu row.
		if( GetPhase() == ( int )ePhase.TOP )
		{
			CharaInfo pChara = m_Chara.GetOrderListChara( m_SelectChara );

			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.B, KeyTextLabel.KEY_BACK, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.Y, KeyTextLabel.KEY_UNIT_INFO, true );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( eKeyConfig.X, KeyTextLabel.KEY_LOOK_CHANGE, pChara.IsUniqueUnit() );
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo( KeyIconLabel.P, KeyTextLabel.KEY_NAME_CHANGE, !pChara.IsUniqueUnit() );

			if( m_SelectMenu == 0 ) { lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_JOB ); }
			if( m_SelectMenu == 1 ) { lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_SKILL ); }
			if( m_SelectMenu == 2 ) { lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_EQUIP ); }
			if( m_SelectMenu == 3 ) { lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_CHARA_FAITH ); }
			lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	// 操作メニュー初期設定.
	void UpdateMainMenu_Top()
	{
		// Writes the four top command rows with m_SelectMenu so the highlight follows the cursor.
		m_Chara.commandChara.SetMainParam( m_SelectMenu, 0, SystemTextLabel.TXT_COMMAND_CHARA_JOB, true, true );
		m_Chara.commandChara.SetMainParam( m_SelectMenu, 1, SystemTextLabel.TXT_COMMAND_CHARA_SKILL, true, true );
		m_Chara.commandChara.SetMainParam( m_SelectMenu, 2, SystemTextLabel.TXT_COMMAND_CHARA_EQUIP, true, true );
		m_Chara.commandChara.SetMainParam( m_SelectMenu, 3, SystemTextLabel.TXT_COMMAND_CHARA_FAITH, true, true );
	}

	//***
	bool PhaseUpdate_Top()
	{
		// Top input: menu cursor, character switch, player info page, face change, name entry,
		// open a screen or leave.
		if( GetPhase() == ( int )ePhase.TOP )
		{
			//言語.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange() )
			{
				return true;
			}

			//選択メニュー変更.
			int old_menu = m_SelectMenu;
			// Four rows wrapping 0..3.
			int max_menu = 4;
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) ) { m_SelectMenu--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) ) { m_SelectMenu++; }
			if( m_SelectMenu < 0 ) { m_SelectMenu = max_menu - 1; }
			if( m_SelectMenu > ( max_menu - 1 ) ) { m_SelectMenu = 0; }
			if( old_menu != m_SelectMenu )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_UI_CSL );
				UpdateMainMenu_Top();
				KeyAnnounceUpdate();
				return true;
			}

			//キャラクターリスト変更.
			int old_chara_select = m_SelectChara;
			// max_menu is reused as the party size for L1/R1.
			max_menu = m_Chara.GetOrderListNum();
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.L1 ) ) { m_SelectChara--; }
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( eKeyConfig.R1 ) ) { m_SelectChara++; }
			if( m_SelectChara < 0 ) { m_SelectChara = max_menu - 1; }
			if( m_SelectChara > ( max_menu - 1 ) ) { m_SelectChara = 0; }
			if( old_chara_select != m_SelectChara )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CATEGORY );

				//編成情報を更新する.
				UpdateChara( m_SelectChara, -1 );
				KeyAnnounceUpdate();
				return true;
			}

			// 情報ページ切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.Y ) )
			{
				// Y flips the player info panel's page.
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				m_Chara.unitInfo6.ChangeAnimation();
				return true;
			}

			//表情の切り替え.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.X ) )
			{
				// Face change needs a unique unit with a rented portrait.
				if( !m_Chara.GetOrderListChara( m_SelectChara ).IsUniqueUnit() || m_BustupCon == null )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				// Faces cycle 0..4; for example face 4 becomes 5 and wraps to 0.
				m_BustupFace++;
				if( m_BustupFace >= 5 ) { m_BustupFace = 0; }

				m_BustupCon.SetFaceNo( m_BustupFace );
				return true;
			}

			//名前の入力.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( rPad.Start ) )
			{
				// Name entry is refused for unique units.
				if( m_Chara.GetOrderListChara( m_SelectChara ).IsUniqueUnit() )
				{
					return true;
				}

				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
				PhaseStart_NameEntry();
				return true;
			}

			//項目選択.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
			{
				// Each row starts its screen; row 1 keeps the top commands visible and adds the
				// sub menu, while the other rows slide them out.
				if( m_SelectMenu == 0 )
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
					PhaseStart_Job();
				}
				if( m_SelectMenu == 1 )
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
					PhaseStart_Skill();
				}
				if( m_SelectMenu == 2 )
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
					PhaseStart_Equip();
				}
				if( m_SelectMenu == 3 )
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_OK );
					PhaseStart_Faith();
				}

				return true;
			}

			//終了.
			if( lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				// PhaseEnd_Top runs before END is set.
				PhaseEnd_Top();
				SetPhase( ( int )ePhase.END );
				return true;
			}

			return true;
		}

		return false;
	}

	//#####################################################################
	//##
	//## RUN
	//##
	//#####################################################################
	// 自分で制御するシーケンス.
	enum ePhase
	{
		/// <summary>
		/// Starting phase before the top screen is set up.
		/// </summary>
		INIT,			// 初期化して演出開始か終了待ちへ.
		/// <summary>
		/// Top screen; every sub-screen returns here.
		/// </summary>
		TOP,			// 演出が終わるまで待って操作を受け付ける.

		JOB,
		JOB_LIST,
		JOB_DIALOG,
		JOB_SKILL_TREE,
		SKILL,
		SKILL_JOB_LIST,
		SKILL_TREE,
		SKILL_LV,
		SKILL_LV_DIALOG,
		SKILL_PASSIVE_SLOT,
		SKILL_PASSIVE_LIST,
		SKILL_PASSIVE_DIALOG,
		SKILL_CHECK,
		EQUIP_SLOT,
		EQUIP_LIST,
		EQUIP_AUTO,
		FAITH,
		NAME_ENTRY,
		END,
	}

	//***
	protected override string GetPhaseName( int no )
	{
		// Returns the ePhase member name for a phase number; a number outside the enum yields its
		// digits, as Enum.ToString does.
		return ( ( ePhase )no ).ToString();
	}

	//***
	public override IEnumerator Senece_IAwake()
	{
		// Registers the handler sets for all eight screens.
		SceneAwake_Top();
		SceneAwake_Job();
		SceneAwake_Skill();
		SceneAwake_Passive();
		SceneAwake_SkillCheck();
		SceneAwake_Equip();
		SceneAwake_Faith();
		SceneAwake_NameEntry();
		yield break;
	}

	// 直前のフェードが終了してから実行される.
	public override IEnumerator Seq_IStart()
	{
		// The panels are bound before Seq_Start_IEnd runs, since the top screen's start coroutine
		// uses them.
		m_Top = Scene_WorldMap_Behaviour.R.MENU.top;
		m_Chara = Scene_WorldMap_Behaviour.R.MENU.chara;
		m_Chara.StartFunc();
		yield return Seq_Start_IEnd();
	}

	// 最後にフェードが実行される前に実行される.
	public override IEnumerator Seq_IEnd()
	{
		// Panel references are dropped only after Seq_End_IEnd has finished.
		yield return Seq_End_IEnd();
		m_Top = null;
		m_Chara = null;
	}


	// シーケンス用メインアップデート.
	public override void Seq_Update()
	{
		// No input is processed while a fade is running.
		if( Scene_System_Behaviour.R.isFade() ) { return; }

		Seq_ListUpdate();
	}
}
