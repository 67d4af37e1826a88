/*
 * Builds and drives the save/load slot screen: it fills two slot lists from the saved slot
 * headers, shows one of them in a scroll list, and swaps the title and list when the category
 * changes. Initialize must run first, because it fills the lists that SetCategory, GetListSelect
 * and OnListUpdate index into. m_CategoryType selects the list: 0 is the regular slots and 1 is
 * the battle slots. The scroll list calls OnListUpdate back for each visible row. EndAnimation
 * chains into SetDisable through the animation callback, so the panel turns itself off after
 * fading out.
 */
using System;
using System.Collections.Generic;
using lorriMex;
using UnityEngine;
using UnityEngine.UI;

public class UISaveLoad : MonoBehaviour
{
	[SerializeField] private UIAnimation	m_UIAnimation;
	[SerializeField] private Image			m_ImageBG;
	[SerializeField] private UISceneName_Short		m_UISceneName;
	[SerializeField] private UICategory				m_UICategory;
	[SerializeField] private UIScrollSaveLoadList	m_UIScrollList;

	/// <summary>
	/// Regular slots 0 to 98, in slot order; rebuilt by CreateList on every Initialize.
	/// </summary>
	private List<SaveLoadSlotInfo>	m_SlotList		= new List<SaveLoadSlotInfo>(128);
	/// <summary>
	/// Slots 99 to 108, reordered by BattleSlotSort after being filled.
	/// </summary>
	private List<SaveLoadSlotInfo>	m_BattleList	= new List<SaveLoadSlotInfo>(128);

	private int		m_CategoryType = 0;
	private bool	m_UseCategory = false;

	private SystemTextLabel	m_SceneNameLabel;

	private eUIAnimation	m_StartAnimation = eUIAnimation.ALPHA_IN;
	private eUIAnimation	m_EndAnimation   = eUIAnimation.ALPHA_OUT;

	private void Awake( )
    {
		m_UIAnimation.SetTimeScaleEnable( false );
	}

	public void SetDisable()
	{
		m_UIAnimation.SetDisable();

		m_UISceneName.SetDisable();
		m_UICategory.SetDisable();
		m_UIScrollList.SetDisable();
		m_ImageBG.enabled = false;
	}

	public void StartAnimation()
	{
		if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_StartAnimation, 1.0f, 1.0f, 1.0f );
        }
	}

	public void EndAnimation()
	{
		// Only runs while the fade-in is current, so repeated calls do not restart the fade-out or
		// register the callback twice.
		if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_EndAnimation, 1.0f, 1.0f, 1.0f );
			m_UIAnimation.SetCallback( SetDisable );

			m_UICategory	.EndAnimation();
			m_UISceneName	.EndAnimation();
		}
	}

	public bool IsAnimation()
	{
		return m_UIAnimation.IsAnimation();
	}

	public bool GetUpdateEnable()
	{
		return m_UIScrollList.GetUpdateEnable();
	}

	public bool AddSelectPos( int add_pos )
	{
		return m_UIScrollList.AddSelectPos( add_pos, true );
	}

	public bool AddPagePos( int add_pos )
	{
		return m_UIScrollList.AddPagePos( add_pos, 5, true );
	}

	public void Initialize( SystemTextLabel scene_name, bool use_category, bool use_bg )
	{
		// Lists are filled first because SetCategory below reads their counts.
		CreateList();

		m_CategoryType	 = 0;
		m_UseCategory	 = use_category;

		m_SceneNameLabel	= scene_name;

		m_ImageBG.enabled	= use_bg;

		m_UIScrollList.Setup( 0, OnListUpdate, true );
		m_UIScrollList.SetAnimation( eUIAnimation.ALPHA_IN, eUIAnimation.ALPHA_OUT );
		m_UIScrollList.StartAnimation( false );

		m_UISceneName.StartAnimation();

		if( m_UseCategory )
		{
			m_UICategory.Initialize( 2 );

			m_UICategory.SetButtonText( SystemTextLabel.TXT_TAB_LOAD			, false );
			m_UICategory.SetButtonText( SystemTextLabel.TXT_TAB_CONTINUE_LOAD	, false );

			m_UICategory.StartAnimation();
		}

		// Category 0 is applied before the saved cursor is restored, so the restored values below
		// are the last ones set.
		SetCategory( 0 );

		// A stored value of 0 leaves the cursor wherever SetCategory put it, so slot 0 is never
		// explicitly restored.
		if( StaticParam.system.Data.lastSaveLoadSlot > 0 )
		{
			m_UIScrollList.SetSelectPos( StaticParam.system.Data.lastSaveLoadSlot );
        }

		if( StaticParam.system.Data.lastSaveLoadScroll > 0.0f )
		{
			m_UIScrollList.SetScrollPosition( StaticParam.system.Data.lastSaveLoadScroll, false );
        }

		m_UIScrollList.Redraw();
	}

	public void SetSelectPos( int select_pos, float scroll_pos )
	{
		m_UIScrollList.SetSelectPos( select_pos );
		m_UIScrollList.SetScrollPosition( scroll_pos, false );

		m_UIScrollList.Redraw();
	}

	public void SetCategory( int categoty )
	{
		m_CategoryType = categoty;

		// Category 0 always shows the label passed to Initialize.
		if( m_CategoryType == 0 )
		{
			m_UISceneName.Initialize( m_SceneNameLabel );
		}

		// Category 1 changes the title only when the screen was opened with TXT_SCENE_LOAD; with
		// any other label the title from category 0 stays.
		if( m_CategoryType == 1 )
		{
			if( m_SceneNameLabel == SystemTextLabel.TXT_SCENE_LOAD )
			{
				m_UISceneName.Initialize( SystemTextLabel.TXT_SCENE_CONTINUE_LOAD );
			}
		}

		m_UICategory.SetButtonActive( m_CategoryType );

		int list_num = 0;

		if( m_CategoryType == 0 ) { list_num = m_SlotList.Count; }
		if( m_CategoryType == 1 ) { list_num = m_BattleList.Count; }

		// The list length follows the category, 99 for regular slots and 10 for battle slots, so
		// the scroll list is reset to that length on every switch.
		m_UIScrollList.SetListMaxToInitPos( list_num, true );
	}

	public int GetCategory( )
	{
		return m_CategoryType;
	}

	public int GetSelectPosition()
	{
		return m_UIScrollList.GetSelectPosition();
	}

	/// <summary>
	/// Returns the slot number of the highlighted row rather than its row index, because the battle
	/// list is reordered and its rows no longer match slot order.
	/// </summary>
	public int GetListSelect()
	{
		int select = m_UIScrollList.GetSelectPosition();

		if( m_CategoryType == 0 ) { return m_SlotList [select].slotNo; }
		if( m_CategoryType == 1 ) { return m_BattleList[select].slotNo; }

		// Only reached for a category other than 0 or 1.
		return 0;
	}

	public float GetScrollPos()
	{
		return m_UIScrollList.GetScrollPosition();
	}

	public void ListRedraw()
	{
		m_UIScrollList.Redraw();
	}

	private void OnListUpdate( int _index, int _selectPos, Component _item )
	{
		var item = _item as UIScrollSaveLoadList_Child;

		SAVE_SLOT slot = SAVE_SLOT.SLOT;

		// The row index is mapped through the current category's list, so after sorting, battle
		// row 0 may show any slot from 99 to 108.
		if( m_CategoryType == 0 ) { slot = (SAVE_SLOT)m_SlotList [_index].slotNo; }
		if( m_CategoryType == 1 ) { slot = (SAVE_SLOT)m_BattleList[_index].slotNo; }

		// The row is highlighted when it is the selected row, and the last argument marks battle
		// slots.
		item.OnListUpdate( slot, _selectPos == _index, m_CategoryType == 1 );
	}

	private void CreateList()
	{
		m_SlotList.Clear();
		// Each regular slot uses the same number for data and slot, for example i = 5 gives data 5
		// and slot 5.
		for( int i = 0; i < 99; i++ )
		{
			int data_no = i;
			int slot_no = i;

			SaveSlotHeader  header  = StaticParam.system.Data.slotHeader[slot_no];

			m_SlotList.AddEx( new SaveLoadSlotInfo( data_no, slot_no, header ) );
		}

		m_BattleList.Clear();
		for( int i = 99; i < 99 + 10; i++ )
		{
			// Battle slots keep their real slot number but count their data from 0; for example, i
			// = 101 gives data 2 and slot 101.
			int data_no = i - 99;
			int slot_no = i;

			SaveSlotHeader  header  = StaticParam.system.Data.slotHeader[slot_no];

			m_BattleList.AddEx( new SaveLoadSlotInfo( data_no, slot_no, header ) );
		}

		m_BattleList.Sort( BattleSlotSort );
	}

	/// <summary>
	/// Slot 99 is ranked apart from every other battle slot. The rest are compared by header
	/// timestamp from year down to second, and the first field that differs decides. Two identical
	/// timestamps return 0.
	/// </summary>
	private int BattleSlotSort( object r, object l )
	{
		SaveLoadSlotInfo rd = (SaveLoadSlotInfo)r;
		SaveLoadSlotInfo ld = (SaveLoadSlotInfo)l;

		if( rd.slotNo == 99 && ld.slotNo != 99 ) { return MCompare.LEFT_DOWN; }
		if( rd.slotNo != 99 && ld.slotNo == 99 ) { return MCompare.LEFT_UP; }

		if( rd.pHeader.DT_Year  > ld.pHeader.DT_Year  ) { return MCompare.LEFT_DOWN; }
		if( rd.pHeader.DT_Year  < ld.pHeader.DT_Year  ) { return MCompare.LEFT_UP; }

		if( rd.pHeader.DT_Month > ld.pHeader.DT_Month ) { return MCompare.LEFT_DOWN; }
		if( rd.pHeader.DT_Month < ld.pHeader.DT_Month ) { return MCompare.LEFT_UP; }

		if( rd.pHeader.DT_Day   > ld.pHeader.DT_Day   ) { return MCompare.LEFT_DOWN; }
		if( rd.pHeader.DT_Day   < ld.pHeader.DT_Day   ) { return MCompare.LEFT_UP; }

		if( rd.pHeader.DT_Hour  > ld.pHeader.DT_Hour  ) { return MCompare.LEFT_DOWN; }
		if( rd.pHeader.DT_Hour  < ld.pHeader.DT_Hour  ) { return MCompare.LEFT_UP; }

		if( rd.pHeader.DT_Minute> ld.pHeader.DT_Minute) { return MCompare.LEFT_DOWN; }
		if( rd.pHeader.DT_Minute< ld.pHeader.DT_Minute) { return MCompare.LEFT_UP; }

		if( rd.pHeader.DT_Second> ld.pHeader.DT_Second) { return MCompare.LEFT_DOWN; }
		if( rd.pHeader.DT_Second< ld.pHeader.DT_Second) { return MCompare.LEFT_UP; }

		return 0;
	}
}
