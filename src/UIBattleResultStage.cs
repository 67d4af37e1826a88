/*
 * Drives the battle result screen: page 1 lists clear bonus gold, Exp, Jp and reward items, and
 * page 2 is a scrolling list of units, three per row. InitializeList hands the character list to
 * the scroll list, whose rows are filled by OnListUpdate. Repeated UpdateList calls then move each
 * character's pending Exp and Jp into the character a step at a time, flag level-ups and redraw,
 * until nothing is pending. SetSkip makes the next UpdateList move everything at once.
 */
using lorriMex;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIBattleResultStage : MonoBehaviour
{
    [SerializeField]
    private UIAnimation         m_UIAnimation;

    [SerializeField]
    private TextMeshProUGUI     m_TextLabel;

	[Header("▼ Page1")]
	[SerializeField]
    private CanvasGroup			m_Page1;

	[Header("▼ Gold Group")]
	[SerializeField]
	private TextMeshProUGUI		m_TextGoldLabel;

	[SerializeField]
	private TextMeshProUGUI		m_TextGoldNum;

	[Header("▼ Exp Group")]
	[SerializeField]
	private TextMeshProUGUI		m_TextExpLabel;

	[SerializeField]
	private TextMeshProUGUI		m_TextExpNum;

	[Header("▼ Jp Group")]
	[SerializeField]
	private TextMeshProUGUI		m_TextJpLabel;

	[SerializeField]
	private TextMeshProUGUI		m_TextJpNum;

	[Header("▼ ItemList Group")]
	[SerializeField]
	private TextMeshProUGUI		m_TextItemListWindow;

	[SerializeField]
	private TextMeshProUGUI		m_TextItemListLabel;

	[SerializeField]
	private RectTransform		m_ItemListRectTransform;

	[SerializeField]
	private UIScrollList_ChildBase[]	m_ItemListParam;

	[Header("▼ Page2")]
	[SerializeField]
	private CanvasGroup			m_Page2;

	[SerializeField]
    private UIScrollResultList  m_UnitList;
	/// <summary>
	/// When set, UpdateList moves the full pending amounts in one call; InitializeList resets it.
	/// </summary>
	private bool                m_ListSkip		= false;

	private List<CharaInfo>     m_CharaList = new List<CharaInfo>();
    private eUIAnimation        m_StartAnimation    = eUIAnimation.ALPHA_IN;
    private eUIAnimation        m_EndAnimation      = eUIAnimation.ALPHA_OUT;

	public void InitializeList( List<CharaInfo> set_list )
	{
		m_ListSkip	= false;

		m_CharaList	= set_list;
		// Rounds up to whole rows of three: 7 characters give 7 / 3 = 2, and since 6 < 7 the count
		// becomes 3.
		int	row_num = m_CharaList.Count / 3;
		if (row_num * 3 < m_CharaList.Count)
		{
			row_num++;
		}
		m_UnitList.Setup( row_num, OnListUpdate, true );
		m_UnitList.SetAnimation(eUIAnimation.ALPHA_IN, eUIAnimation.ALPHA_OUT);
		m_UnitList.StartAnimation(false);
	}

	public void SetListScroll( float pos )
	{
		m_UnitList.SetScrollPosition( pos );
	}

	public float GetScrollPosition()
	{
		return m_UnitList.GetScrollPosition();
	}

	public float GetListScrollMax()
	{
		return m_UnitList.GetMaxScrollSize();
	}

	public float GetViewportSize()
	{
		return m_UnitList.GetViewportSize();
	}

	public void SetSkip()
	{
		m_ListSkip	= true;
	}

	public bool UpdateList()
	{
		// An empty list returns false at once, and so does a list with nothing pending, since
		// isUpdate is only set when an amount is moved.
		if( m_CharaList.Count == 0 )
		{
			return false;
		}

		bool isUpdate	= false;

		for (int i = 0; i < m_CharaList.Count; ++i)
		{
			var chara = m_CharaList[i];
			if( 0 < chara.ResultExpGet )
			{
				// Moves at most ResultExpOne per call from the pending ResultExpGet: 250 pending
				// with a step of 100 moves 100, 100, then 50, after which this branch stops
				// running.
				int		exp_param	= chara.ResultExpOne;
				if( exp_param > chara.ResultExpGet )
				{
					exp_param	= chara.ResultExpGet;
				}

				if( m_ListSkip )
				{
					exp_param	= chara.ResultExpGet;
				}

				chara.ResultExpGet	-= exp_param;
				if( chara.ResultExpGet < 0 )
				{
					chara.ResultExpGet	= 0;
				}

				chara.AddExp( exp_param, false );

				// Exp4 at 100 or more below level 99 triggers the level-up call, and ResultExpLvup
				// is left set for UIBattleResultUnit.Setup to show and clear.
				if( chara.s.Exp4 >= 100 && chara.s.Lv < 99 )
				{
					chara.AddExp( 0, true );
					chara.ResultExpLvup	= true;
				}

				isUpdate	= true;
			}

			// Main and sub job Jp follow the same stepping and skip rules as Exp, with level-ups
			// detected through JpLvupMain and JpLvupSub.
			if( 0 < chara.ResultJp1Get )
			{
				int		jp_param	= chara.ResultJp1One;
				if( jp_param > chara.ResultJp1Get )
				{
					jp_param	= chara.ResultJp1Get;
				}

				if( m_ListSkip )
				{
					jp_param	= chara.ResultJp1Get;
				}

				chara.ResultJp1Get	-= jp_param;
				if( chara.ResultJp1Get < 0 )
				{
					chara.ResultJp1Get	= 0;
				}

				chara.GetJpMain( jp_param );

				if( chara.JpLvupMain() == true )
				{
					chara.ResultJp1Lvup	= true;
				}

				isUpdate	= true;
			}

			if( 0 < chara.ResultJp2Get )
			{
				int		jp_param	= chara.ResultJp2One;
				if( jp_param > chara.ResultJp2Get )
				{
					jp_param	= chara.ResultJp2Get;
				}

				if( m_ListSkip )
				{
					jp_param	= chara.ResultJp2Get;
				}

				chara.ResultJp2Get	-= jp_param;
				if( chara.ResultJp2Get < 0 )
				{
					chara.ResultJp2Get	= 0;
				}

				chara.GetJpSub( jp_param );

				if( chara.JpLvupSub() == true )
				{
					chara.ResultJp2Lvup	= true;
				}

				isUpdate	= true;
			}
		}
		
		// The list is redrawn only after a change, so its rows show the reduced pending amounts
		// passed in OnListUpdate.
		if( isUpdate )
		{
			m_UnitList.Redraw();
		}

        return	isUpdate;
	}

	/// <summary>
	/// Row _index covers characters _index*3 to _index*3+2; with 7 characters, row 2 shows
	/// character 6 and disables its two remaining slots.
	/// </summary>
	private void OnListUpdate( int _index, int _selectPos, Component _item)
	{
		var item				= _item as UIScrollResultList_Child;

		for( int i = 0; i < 3;i++ )
		{
			if( _index * 3 + i < m_CharaList.Count )
			{
				var chara	= m_CharaList[_index * 3 + i];
				item.unitList[i].Setup( chara, chara.ResultExpGet, chara.ResultJp1Get, chara.ResultJp2Get );
			}
			else
			{
				item.unitList[i].SetDisable();
			}
		}
	}

    void Awake()
    {
        m_UIAnimation.SetTimeScaleEnable( false );
    }

    public void SetDisable()
    {
        m_UIAnimation.SetDisable();
		m_UnitList.SetDisable();
    }

    public void StartAnimation()
    {
        if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
        {
            m_UIAnimation.StartAnimation( m_StartAnimation );
        }
    }

	/// <summary>
	/// Page 0 shows page 1 and page 1 shows page 2; any other value hides both.
	/// </summary>
	public void SetPage( int page )
	{
		m_Page1.alpha	= page == 0 ? 1 : 0;
		m_Page2.alpha	= page == 1 ? 1 : 0;
	}

	public void EndAnimation()
    {
        if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
        {
            m_UIAnimation.StartAnimation( m_EndAnimation );
        }
	}

	public void SetPage1( int gold_num, int exp_num, int jp_num, List<ItemInfo> item_list )
	{
		WrappingText.SetLanguageText( m_TextLabel, SystemTextLabel.TXT_OTHER_CLEAR_BONUS );
		WrappingText.SetLanguageText( m_TextGoldLabel,	SystemTextLabel.TXT_DIALOG_NAME_BONUS_MONEY );
		// N0 adds group separators and no decimals, so 12345 becomes 12,345 in cultures using
		// commas, followed by the money suffix.
		WrappingText.SetTextEx( m_TextGoldNum	,	gold_num.ToString( "N0" ) + DF.LIST_MONEY_G );

		WrappingText.SetLanguageText( m_TextExpLabel,		SystemTextLabel.TXT_DIALOG_NAME_BONUS_EXP );
		WrappingText.SetNum( m_TextExpNum	,		exp_num );

		WrappingText.SetLanguageText( m_TextJpLabel,		SystemTextLabel.TXT_DIALOG_NAME_BONUS_JP );
		WrappingText.SetNum( m_TextJpNum	,		jp_num );

		WrappingText.SetLanguageText( m_TextItemListWindow,	SystemTextLabel.TXT_INFO_LABEL_BONUS_ITEM );
		m_TextItemListLabel.SetText( "", true );

		// The window grows 32 units per item from a base of 72, counting at most two items: 1 item
		// gives 104 and three items give 136.
		int				item_list_num	= item_list.Count;
		if( item_list_num > 2 )
		{
			item_list_num	= 2;
		}

		Vector2			sizeDelta	= m_ItemListRectTransform.sizeDelta;
		sizeDelta.y		= 72 + ( item_list_num * 32 );
		m_ItemListRectTransform.sizeDelta	= sizeDelta;

		// Both slots are cleared first, so a slot with no item in the list stays disabled.
		m_ItemListParam[0].AllDisable();
		m_ItemListParam[1].AllDisable();

		for( int i = 0; i < item_list.Count; i++ )
		{
			var				item		= item_list[i];
			var				item_param	= m_ItemListParam[i];

			// An entry is shown as an item, else as an equipment, else as a rune, checked in that
			// order; an entry with none of them shows the none icon and text without a count.
			if( item.item != ItemLabel.NONE )
			{
				WrappingText.SetLanguageText( item_param.txtName,				ExcelDBController.GetData( item.item ).ItemName, GlobalParam.I.GetNameColor( item, SetColorLabel.COLOR_TXT_BASE ) );
				WrappingImage.SetIcon( item_param.iconImage,		ExcelDBController.GetData( item.item ).IconName );
				WrappingText.SetNum( item_param.object01TxtNum,	item.num6 );
			}
			else if( item.equip != EquipLabel.NONE )
			{
				WrappingText.SetLanguageText( item_param.txtName,				ExcelDBController.GetData( item.equip ).EquipName, GlobalParam.I.GetNameColor( item, SetColorLabel.COLOR_TXT_BASE ) );
				WrappingImage.SetIcon( item_param.iconImage,		ExcelDBController.GetData( item.equip ).IconName[ 0 ] );
				WrappingText.SetNum( item_param.object01TxtNum,	item.num6 );
			}
			else if( item.rune != RuneLabel.NONE )
			{
				WrappingText.SetLanguageText( item_param.txtName,				ExcelDBController.GetData( item.rune ).RuneName, GlobalParam.I.GetNameColor( item, SetColorLabel.COLOR_TXT_BASE ) );
				WrappingImage.SetIcon( item_param.iconImage,		ExcelDBController.GetData( item.rune ).IconName );
				WrappingText.SetNum( item_param.object01TxtNum,	item.num6 );
			}
			else
			{
				WrappingImage.SetIcon( item_param.iconImage,		BaseIconLabel.ICON_NONE );
				WrappingText.SetLanguageText( item_param.txtName,				SystemTextLabel.TXT_COMMON_NONE_TEXT, SetColorLabel.COLOR_TXT_BASE );
			}
		}
	}
}
