/*****************************************************

	ItemInfo : アイテム情報保持クラス

 *****************************************************/

using System;


/// <summary>
/// アイテム情報
/// </summary>
[System.Serializable]
public class ItemInfo
{
	/// <summary>
	/// Holds one inventory entry, which is a general item, a rune, or a piece of equipment with up
	/// to two attached runes, along with its count, the number set on characters, a price, a
	/// newly-unlocked flag and a sort key. The constructors fill the label fields on top of
	/// Initialize. CreateCopy and the copy constructor duplicate an entry. The Equals overloads
	/// match entries by label and rune identity only, ignoring counts.
	/// </summary>
	public ItemLabel			item;					//!< アイテム対象
	public RuneLabel			rune;					//!< ルーン
	public EquipLabel			equip;					//!< 装備
	public RuneLabel			e_rune1;				//!< ルーン装着１
	public RuneLabel			e_rune2;				//!< ルーン装着２
	public int					num6;					//!< 個数
	public int					equip_num4;				//!< キャラにセットしている数
	public int					money;					//!< 値段
	public bool					new_flag;				//!< 今回解放されたものか
	public int					sort_param;				//!< ソートパラメータ

	/// <summary>
	/// アイテム情報初期化
	/// </summary>
	public void Initialize( int _num = 0 )
	{
		// Clears every label to NONE and sets the count, but money and sort_param keep whatever
		// values they already had.
		item				= ItemLabel.NONE;
		rune				= RuneLabel.NONE;
		equip				= EquipLabel.NONE;
		e_rune1				= RuneLabel.NONE;
		e_rune2				= RuneLabel.NONE;
		num6				= _num;
		equip_num4			= 0;
		new_flag			= false;
	}

	/// <summary>
	/// アイテム情報コピー作成
	/// </summary>
	public ItemInfo CreateCopy( ItemInfo pRet = null )
	{
		if ( pRet == null )
		{
			// With no target given, a fresh instance is filled and returned. Otherwise the
			// caller's object is overwritten and handed back.
			pRet = new ItemInfo();
		}

		//コピー
		pRet.item				= item;
		pRet.rune				= rune;
		pRet.equip				= equip;
		pRet.e_rune1			= e_rune1;
		pRet.e_rune2			= e_rune2;
		pRet.num6				= num6;
		pRet.equip_num4			= equip_num4;
		pRet.money				= money;
		pRet.new_flag			= new_flag;
		pRet.sort_param			= sort_param;

		return pRet;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ItemInfo()
	{
		Initialize();
	}

	/// <summary>
	/// Each typed constructor resets everything first, so only the matching label field is
	/// non-NONE.
	/// </summary>
	public ItemInfo( ItemLabel _label, int _num )
	{
		Initialize( _num );
		item = _label;
	}

	public ItemInfo( RuneLabel _label, int _num )
	{
		Initialize( _num );
		rune = _label;
	}

	public ItemInfo( EquipLabel _label, int _num )
	{
		Initialize( _num );
		equip = _label;
	}

	public ItemInfo( EquipLabel _label, int _num, RuneLabel _rune1, RuneLabel _rune2 )
	{
		Initialize( _num );
		equip	= _label;
		e_rune1 = _rune1;
		e_rune2 = _rune2;
	}

	public ItemInfo( ItemInfo _pInfo )
	{
		// Unlike CreateCopy, this leaves equip_num4 at 0 and money and sort_param at their
		// defaults, and always clears new_flag.
		Initialize();
		item			= _pInfo.item;
		rune			= _pInfo.rune;
		equip			= _pInfo.equip;
		e_rune1			= _pInfo.e_rune1;
		e_rune2			= _pInfo.e_rune2;
		num6			= _pInfo.num6;
		new_flag		= false;
	}

	/// <summary>
	/// 一致比較
	/// </summary>
	public bool Equals( ItemInfo _pInfo )
	{
		if ( _pInfo == null )
		{
			return false;
		}

		// Quantity, price and flags are not compared, so two stacks of the same item with
		// different counts are equal.
		if ( item		!= _pInfo.item )
		{
			return false;
		}

		if ( rune		!= _pInfo.rune )
		{
			return false;
		}

		if ( equip		!= _pInfo.equip )
		{
			return false;
		}

		if ( e_rune1	!= _pInfo.e_rune1 )
		{
			return false;
		}
		if ( e_rune2	!= _pInfo.e_rune2 )
		{
			return false;
		}

		return true;
	}

	public bool Equals( ItemLabel _label )
	{
		return item == _label;
	}

	public bool Equals( RuneLabel _label )
	{
		return rune == _label;
	}

	public bool Equals( EquipLabel _label, RuneLabel _rune1 = RuneLabel.NONE, RuneLabel _rune2 = RuneLabel.NONE, RuneLabel _rune3 = RuneLabel.NONE )
	{
		if ( equip != _label )
		{
			return false;
		}

		if ( e_rune1 != _rune1 )
		{
			return false;
		}
		if ( e_rune2 != _rune2 )
		{
			return false;
		}

		return true;
	}

	public bool Equals( CharaEquipInfo pCharaEquipInfo )
	{
		if ( pCharaEquipInfo == null )
		{
			return false;
		}

		if ( equip != pCharaEquipInfo.Label4 )
		{
			return false;
		}

		// Rune4 is indexed at 0 and 1, so it must hold at least two entries.
		if ( e_rune1 != pCharaEquipInfo.Rune4[ 0 ] )
		{
			return false;
		}
		if ( e_rune2 != pCharaEquipInfo.Rune4[ 1 ] )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Gives the count not currently set on characters, for example 5 held minus 2 set gives 3.
	/// </summary>
	public int GetSubEquipHave(  )
	{
		return num6 - equip_num4;
	}
}
