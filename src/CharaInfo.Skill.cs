/*
 * Works out which map tiles an item or a skill can reach when aimed at tile (x, y), and manages
 * the character's learned skills, passive slots, upgrade counts and use checks. SetRangeItem and
 * SetRangeSkill first reset SkillRange and SkillRangeTargetEnable on every MapInfo and apply a
 * height filter. Then they either collect every valid tile for WHOLE, or stamp a shape through the
 * recursive _SetRangeItem and _SetRangeSkill into m_RangeItemList or m_RangeSkillList. Those
 * per-tile fields are shared map state, so whichever method ran last decides what they hold. Skill
 * lookups go through GetCharaSkillInfo, and ActiveSkillList and PassiveSkillList are rebuilt from
 * s.SkillList only when SetActiveSkillList and SetPassiveSkillList run.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CharaInfo
{
	// 使用する道具の範囲
	public void SetRangeItem( ItemLabel item_label, int x, int y )
	{
		// Cleared first so that an out-of-reach target leaves an empty list instead of the
		// previous result; the map flags are not reset on that early return.
		m_RangeItemList.Clear();

		if ( IsLenItem(x,y) == false ) { return; }

		Equip equip_weapon = GetEquipDB(eEquipSlot.WEAPON);

		ItemFuncBase func_item = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetItemFunc( item_label, this );
		Item db_item = func_item.GetDB();
		// The height limit starts as the item's own value; a WEPON branch replaces it with the
		// weapon's, and a negative value falls back to the weapon's below.
		m_LenItemHeight = db_item.Height;
		// 射程
		m_LenItemType = db_item.LenType;
		// When either the reach type or the range type is WEPON, m_LenItemMin, m_LenItemMax and
		// the height come from the weapon; otherwise this method does not assign the min and max,
		// and they keep whatever they last held.
		if ( m_LenItemType == ExtentTypeLabel.WEPON )
		{
			// 武器から射程を引っ張ってくる
			m_LenItemType = equip_weapon.ExtentType;
			m_LenItemMin = GetLenAtkMin();
			m_LenItemMax = GetLenAtkMax();
			m_LenItemHeight = equip_weapon.Height;
		}

		// 範囲
		m_RangeItemType = db_item.RangeType;
		if ( m_RangeItemType == ExtentTypeLabel.WEPON )
		{
			// 武器から射程を引っ張ってくる
			m_RangeItemType = equip_weapon.ExtentType;
			m_LenItemMin = GetLenAtkMin();
			m_LenItemMax = GetLenAtkMax();
			m_LenItemHeight = equip_weapon.Height;
		}

		if ( m_LenItemHeight < 0 ) { m_LenItemHeight = equip_weapon.Height; }

		// Range is the shape size used by the branches below; for WHOLE it is overridden, but
		// WHOLE returns before any shape is drawn.
		m_RangeItemMax = db_item.Range;
		// 射程が「ＷＨＯＬＥ」の場合、有効エリア全体なので上書きする
		if ( m_RangeItemType == ExtentTypeLabel.WHOLE ) { m_RangeItemMax = 99; }

		// The first pass walks every tile index, resetting state and collecting targets for WHOLE;
		// the shape pass after it starts from (x, y).
		Battle_Controller pBattle = Scene_Battle_Behaviour.R.battle;
		int max = pBattle.GetMapCount();
		for( int inum = 0; inum < max; inum++ )
		{
			MapInfo pMap = pBattle.GetMapData(inum);
			if ( pMap != null )
			{
				// -1 means unvisited to _SetRangeItem, which lists a tile only on that first
				// visit; 0 marks a tile collected by WHOLE.
				pMap.SkillRange = -1;

				// 対象となるマスのターゲットの可不可
				pMap.SkillRangeTargetEnable = true;
				// If the character's own tile is not found, the height filter is skipped and every
				// tile keeps its target flag.
				MapInfo pMapMy = pBattle.GetMapData( s.PosX, s.PosY );

				if ( pMapMy != null )
				{
					// Height filter: the absolute difference of HeightTop10 between the own tile
					// and this tile must not exceed the limit. For example, limit 2, own 5, target
					// 8 gives 3 > 2, so the tile can still be marked by the shape but is never
					// listed.
					int abs = pMapMy.HeightTop10 - pMap.HeightTop10;
					if ( abs < 0 ) { abs = -abs; }
					if ( m_LenItemHeight < abs )
					{
						pMap.SkillRangeTargetEnable = false;
					}
				}

				// Such tiles lose targeting whatever their height, yet the recursive pass can
				// still mark them and spread through them.
				if ( pMap.pMapChip.LenDraw == 1 )
				{	// バフエリア、影響の射程もある為、表示のみ不可としておく。
					pMap.SkillRangeTargetEnable = false;
				}

				// 「射程全体」の場合は射程全体に表示
				if ( pMap.SkillRangeTargetEnable &&
					m_RangeItemType == ExtentTypeLabel.WHOLE &&
					func_item.TargetCheck( this, pMap, eTargetType.NONE ) == true )
				{
					// For WHOLE, each tile that passes both filters and TargetCheck is listed.
					pMap.SkillRange = 0;
					lorriMex.RLib.AddEx( m_RangeItemList, pMap.pos );
				}
			}
		}

		// 「射程全体」の場合はここでおしまい。
		if ( m_RangeItemType == ExtentTypeLabel.WHOLE ) { return; }

		// A range of 0 or less gives only the aimed tile, whatever the shape type, LINE and COLUMN
		// included.
		if ( m_RangeItemMax <= 0 )
		{	// 最大１マス
			_SetRangeItem( item_label, x, y, 1 );
		}
		else
		if ( m_RangeItemType == ExtentTypeLabel.NORMAL )
		{	// ひし形
			// The centre gets budget 1 and each orthogonal neighbour gets the full range, so the
			// diamond radius equals the range: range 2 covers every tile within 2 orthogonal
			// steps, 13 tiles on open ground.
			_SetRangeItem( item_label, x,   y,   1   );
			_SetRangeItem( item_label, x+1, y,   m_RangeItemMax  );
			_SetRangeItem( item_label, x-1, y,   m_RangeItemMax  );
			_SetRangeItem( item_label, x,   y+1, m_RangeItemMax  );
			_SetRangeItem( item_label, x,   y-1, m_RangeItemMax  );
		}
		else
		if ( m_RangeItemType == ExtentTypeLabel.SQUARE )
		{	// 四角形
			// All eight neighbours get the full range and spread diagonally too, so range n covers
			// a (2n+1) by (2n+1) block; range 2 gives 5 by 5.
			_SetRangeItem( item_label, x,   y,   1   );

			_SetRangeItem( item_label, x+1, y-1, m_RangeItemMax  );
			_SetRangeItem( item_label, x+1, y,   m_RangeItemMax  );
			_SetRangeItem( item_label, x+1, y+1, m_RangeItemMax  );

			_SetRangeItem( item_label, x-1, y-1, m_RangeItemMax  );
			_SetRangeItem( item_label, x-1, y,   m_RangeItemMax  );
			_SetRangeItem( item_label, x-1, y+1, m_RangeItemMax  );

			_SetRangeItem( item_label, x,   y+1, m_RangeItemMax  );
			_SetRangeItem( item_label, x,   y-1, m_RangeItemMax  );
		}
		else
		if ( m_RangeItemType == ExtentTypeLabel.LINE )
		{	// 直線
			// Half-width by integer division: range 5 gives 2, a 5-tile line; range 4 gives 1, a
			// 3-tile line.
			m_RangeItemExLen = ( m_RangeItemMax - 1 ) / 2;

			// 向きを計算する
			eDirect direct = MBattle.GetDirect( this, x, y );

			_SetRangeItem( item_label, x,   y,   1   );
			for ( int i = 1; i <= m_RangeItemExLen; i ++ )
			{
				// The line runs across the facing: facing U or D spreads along x, and facing L or
				// R spreads along y.
				if ( direct == eDirect.U || direct == eDirect.D )
				{
					_SetRangeItem( item_label, x+i,   y,   1   );
					_SetRangeItem( item_label, x-i,   y,   1   );
				}
				if ( direct == eDirect.L || direct == eDirect.R )
				{
					_SetRangeItem( item_label, x,   y+i,   1   );
					_SetRangeItem( item_label, x,   y-i,   1   );
				}
			}
		}
		else
		if ( m_RangeItemType == ExtentTypeLabel.COLUMN )
		{	// 縦列
			m_RangeItemExLen = ( m_RangeItemMax - 1 ) / 2;

			// 向きを計算する
			eDirect direct = MBattle.GetDirect( this, x, y );

			// COLUMN uses (x, y) only to pick the direction. Each distance ic from m_LenItemMin to
			// m_LenItemMax, measured from the character's position, draws one cross row of width 2
			// times the half-width plus 1. For example, min 1, max 3 and range 3 give three rows
			// of 3 tiles; if min exceeds max, nothing is drawn.
			for ( int ic = m_LenItemMin; ic <= m_LenItemMax; ic ++ )
			{	// 列数が２以上の場合

				// 起点の計算
				int px = s.PosX;
				int py = s.PosY;
				// U adds to y, D subtracts, R adds to x and L subtracts; any other direction value
				// leaves the row starting on the character's own tile.
				if ( direct == eDirect.U ) { py += ic; }
				if ( direct == eDirect.D ) { py -= ic; }
				if ( direct == eDirect.R ) { px += ic; }
				if ( direct == eDirect.L ) { px -= ic; }

				_SetRangeItem( item_label, px,   py,   1   );
				for ( int i = 1; i <= m_RangeItemExLen; i ++ )
				{
					if ( direct == eDirect.U || direct == eDirect.D )
					{
						_SetRangeItem( item_label, px+i,   py,   1   );
						_SetRangeItem( item_label, px-i,   py,   1   );
					}
					if ( direct == eDirect.L || direct == eDirect.R )
					{
						_SetRangeItem( item_label, px,   py+i,   1   );
						_SetRangeItem( item_label, px,   py-i,   1   );
					}
				}
			}

		}
		else
		{
			// The list stays empty here, because the first pass adds tiles only for WHOLE.
			Debug.LogError( "使用してはいけない範囲形状です >> " + m_RangeItemType.ToString() );
		}
	}

	/// <summary>
	/// Marks (x, y) with a remaining budget len and spreads with len-1, so budget n reaches tiles
	/// n-1 steps away. A tile that already holds len+1 or more is skipped, since the earlier visit
	/// covers everything this one could reach. A tile is listed only when it is first visited and
	/// its target flag is set.
	/// </summary>
	private void _SetRangeItem( ItemLabel item_label, int x, int y, int len )
	{
		MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData( x, y );
		if ( pMap == null ) { return; }
		// LenCheck 1 stops the tile from being marked, listed or passed through, so it also blocks
		// the shape behind it.
		if ( pMap.pMapChip.LenCheck == 1 ) { return; }
		if ( pMap.SkillRange >= 0 && pMap.SkillRange >= (len+1) ) { return; }
		if ( pMap.SkillRange == -1 && pMap.SkillRangeTargetEnable )
		{
			lorriMex.RLib.AddEx( m_RangeItemList, pMap.pos );
		}

		pMap.SkillRange = len;

		len--;
		// Calls made with len 1, as for the centre, LINE and COLUMN, end here once the tile is
		// marked.
		if ( len <= 0 ) { return; }

		// Only NORMAL and SQUARE pass a starting budget above 1, so only they reach the spreading
		// below.
		if ( m_RangeItemType == ExtentTypeLabel.NORMAL )
		{	// ひし形
			_SetRangeItem( item_label, x+1, y,   len  );
			_SetRangeItem( item_label, x-1, y,   len  );
			_SetRangeItem( item_label, x,   y+1, len  );
			_SetRangeItem( item_label, x,   y-1, len  );
		}
		else
		if ( m_RangeItemType == ExtentTypeLabel.SQUARE )
		{	// 四角形
			_SetRangeItem( item_label, x+1, y,   len  );
			_SetRangeItem( item_label, x-1, y,   len  );
			_SetRangeItem( item_label, x,   y+1, len  );
			_SetRangeItem( item_label, x,   y-1, len  );

			_SetRangeItem( item_label, x+1, y+1, len  );
			_SetRangeItem( item_label, x-1, y-1, len  );
			_SetRangeItem( item_label, x+1, y-1, len  );
			_SetRangeItem( item_label, x-1, y+1, len  );
		}
		else
		{
			Debug.LogError( "使用してはいけない範囲形状です >> " + m_RangeItemType.ToString() );
		}
	}

	// 使用するスキルの範囲
	public List<Vector2Int> GetRangeSkillList() { return m_RangeSkillList; }
	/// <summary>
	/// Clears only the list; the per-tile SkillRange and target flags keep their values.
	/// </summary>
	public void InitRangeSkill()
	{
		m_RangeSkillList.Clear();
	}
	/// <summary>
	/// Linear scan of the list; returns false when it is empty.
	/// </summary>
	public bool IsRangeSkill( int cx, int cy )
	{
		for( int i=0; i<m_RangeSkillList.Count; i++ )
		{
			if ( m_RangeSkillList[i].x == cx )
			{
				if ( m_RangeSkillList[i].y == cy )
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Same pipeline as SetRangeItem but for a skill. The range is read per skill level, and tiles
	/// that fail LenDraw or height skip the WHOLE step with their flag false, so the WHOLE test
	/// needs no flag check of its own.
	/// </summary>
	public void SetRangeSkill( CharaSkillInfo pSkill, int x, int y )
	{
		m_RangeSkillList.Clear();

		if ( IsLenSkill(x,y) == false ) { return; }

		// Counts calls that pass the reach test, only while the VIEW_AI_LOG debug switch is on.
		if ( StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG) )
		{
			lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AIRangeNum_Skill++;
		}

		Equip equip_weapon = GetEquipDB(eEquipSlot.WEAPON);

		SkillFuncBase func_skill = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc(pSkill.SkillLabel);
		Skill db_skill = func_skill.GetDB();
		m_LenSkillHeight = db_skill.Height;

		// 射程
		m_LenSkillType = db_skill.LenType;
		if ( m_LenSkillType == ExtentTypeLabel.WEPON )
		{
			// 武器から射程を引っ張ってくる
			m_LenSkillType = equip_weapon.ExtentType;
			m_LenSkillMin = GetLenAtkMin();
			m_LenSkillMax = GetLenAtkMax();
			m_LenSkillHeight = equip_weapon.Height;
		}

		// 範囲
		m_RangeSkillType = db_skill.RangeType;
		if ( m_RangeSkillType == ExtentTypeLabel.WEPON )
		{
			// 武器から射程を引っ張ってくる
			m_RangeSkillType = equip_weapon.ExtentType;
			m_LenSkillMin = GetLenAtkMin();
			m_LenSkillMax = GetLenAtkMax();
			m_LenSkillHeight = equip_weapon.Height;
		}

		if ( m_LenSkillHeight < 0 ) { m_LenSkillHeight = equip_weapon.Height; }

		// Range is indexed by the skill level, so the table needs an entry for every level GetLv
		// returns; level 3 reads Range[3].
		m_RangeSkillMax = db_skill.Range[ pSkill.GetLv() ];
		// 射程が「ＷＨＯＬＥ」の場合、有効エリア全体なので上書きする
		if ( m_RangeSkillType == ExtentTypeLabel.WHOLE ) { m_RangeSkillMax = 99; }

		Battle_Controller pBattle = Scene_Battle_Behaviour.R.battle;
		int max = pBattle.GetMapCount();

		// The own tile is looked up once here; if it is null the height filter is skipped.
		MapInfo pMapMy = pBattle.GetMapData( s.PosX, s.PosY );
		for( int inum = 0; inum < max; inum++ )
		{
			MapInfo pMap = pBattle.GetMapData(inum);
			if ( pMap != null )
			{
				pMap.SkillRange = -1;

				if ( pMap.pMapChip.LenDraw == 1 )
				{	// ターゲットになれるマスじゃない場合は射程だけタップ不可にしておく
					pMap.SkillRangeTargetEnable = false;
					// The flag stays false, which also stops the shape pass from listing this
					// tile.
					continue;
				}

				if ( pMapMy != null )
				{
					int abs = pMapMy.HeightTop10 - pMap.HeightTop10;
					if ( abs < 0 ) { abs = -abs; }
					if ( m_LenSkillHeight < abs )
					{
						pMap.SkillRangeTargetEnable = false;
						continue;
					}
				}

				// 「射程全体」の場合は射程全体に表示
				if ( m_RangeSkillType == ExtentTypeLabel.WHOLE &&
					func_skill.TargetCheck( this, pMap, eTargetType.NONE ) == true )
				{
					pMap.SkillRange = 0;
					lorriMex.RLib.AddEx( m_RangeSkillList, pMap.pos );
				}

				// 対象となるマスのターゲットの可不可
				pMap.SkillRangeTargetEnable = true;
			}
		}

		// 「射程全体」の場合はここでおしまい。
		if ( m_RangeSkillType == ExtentTypeLabel.WHOLE ) { return; }

		// A range of 0 or less covers only the aimed tile, for any shape.
		if ( m_RangeSkillMax <= 0 )
		{	// 最大１マス
			_SetRangeSkill( x, y, 1 );
		}
		else
		if ( m_RangeSkillType == ExtentTypeLabel.NORMAL )
		{	// ひし形
			_SetRangeSkill( x,   y,   1   );
			_SetRangeSkill( x+1, y,   m_RangeSkillMax  );
			_SetRangeSkill( x-1, y,   m_RangeSkillMax  );
			_SetRangeSkill( x,   y+1, m_RangeSkillMax  );
			_SetRangeSkill( x,   y-1, m_RangeSkillMax  );
		}
		else
		if ( m_RangeSkillType == ExtentTypeLabel.SQUARE )
		{	// 四角形
			_SetRangeSkill( x,   y,   1   );

			_SetRangeSkill( x+1, y-1, m_RangeSkillMax  );
			_SetRangeSkill( x+1, y,   m_RangeSkillMax  );
			_SetRangeSkill( x+1, y+1, m_RangeSkillMax  );

			_SetRangeSkill( x-1, y-1, m_RangeSkillMax  );
			_SetRangeSkill( x-1, y,   m_RangeSkillMax  );
			_SetRangeSkill( x-1, y+1, m_RangeSkillMax  );

			_SetRangeSkill( x,   y+1, m_RangeSkillMax  );
			_SetRangeSkill( x,   y-1, m_RangeSkillMax  );
		}
		else
		if ( m_RangeSkillType == ExtentTypeLabel.LINE )
		{	// 直線
			// Half-width as in the item version: range 5 gives 2 tiles to each side.
			m_RangeSkillExLen = ( m_RangeSkillMax - 1 ) / 2;

			// 向きを計算する
			eDirect direct = MBattle.GetDirect( this, x, y );

			_SetRangeSkill( x,   y,   1   );
			for ( int i = 1; i <= m_RangeSkillExLen; i ++ )
			{
				if ( direct == eDirect.U || direct == eDirect.D )
				{
					_SetRangeSkill( x+i,   y,   1   );
					_SetRangeSkill( x-i,   y,   1   );
				}
				if ( direct == eDirect.L || direct == eDirect.R )
				{
					_SetRangeSkill( x,   y+i,   1   );
					_SetRangeSkill( x,   y-i,   1   );
				}
			}
		}
		else
		if ( m_RangeSkillType == ExtentTypeLabel.COLUMN )
		{	// 縦列
			m_RangeSkillExLen = ( m_RangeSkillMax - 1 ) / 2;

			// 向きを計算する
			eDirect direct = MBattle.GetDirect( this, x, y );

			// Rows along the facing from the character's position, from m_LenSkillMin to
			// m_LenSkillMax, with the values left by the WEPON branches or earlier calls.
			for ( int ic = m_LenSkillMin; ic <= m_LenSkillMax; ic ++ )
			{	// 列数が２以上の場合

				// 起点の計算
				int px = s.PosX;
				int py = s.PosY;
				if ( direct == eDirect.U ) { py += ic; }
				if ( direct == eDirect.D ) { py -= ic; }
				if ( direct == eDirect.R ) { px += ic; }
				if ( direct == eDirect.L ) { px -= ic; }

				_SetRangeSkill( px,   py,   1   );
				for ( int i = 1; i <= m_RangeSkillExLen; i ++ )
				{
					if ( direct == eDirect.U || direct == eDirect.D )
					{
						_SetRangeSkill( px+i,   py,   1   );
						_SetRangeSkill( px-i,   py,   1   );
					}
					if ( direct == eDirect.L || direct == eDirect.R )
					{
						_SetRangeSkill( px,   py+i,   1   );
						_SetRangeSkill( px,   py-i,   1   );
					}
				}
			}

		}
		else
		{
			Debug.LogError( "使用してはいけない範囲形状です >> " + m_RangeSkillType.ToString() );
		}
	}

	/// <summary>
	/// Same flood as _SetRangeItem, but it records into m_RangeSkillList and reads
	/// m_RangeSkillType; both write the same MapInfo.SkillRange field.
	/// </summary>
	private void _SetRangeSkill( int x, int y, int len )
	{
		MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData( x, y );
		if ( pMap == null ) { return; }
		if ( pMap.pMapChip.LenCheck == 1 ) { return; }
		if ( pMap.SkillRange >= 0 && pMap.SkillRange >= (len+1) ) { return; }
		if ( pMap.SkillRange == -1 && pMap.SkillRangeTargetEnable )
		{
			lorriMex.RLib.AddEx( m_RangeSkillList, pMap.pos );
		}

		pMap.SkillRange = len;

		len--;
		if ( len <= 0 ) { return; }

		if ( m_RangeSkillType == ExtentTypeLabel.NORMAL )
		{	// ひし形
			_SetRangeSkill( x+1, y,   len  );
			_SetRangeSkill( x-1, y,   len  );
			_SetRangeSkill( x,   y+1, len  );
			_SetRangeSkill( x,   y-1, len  );
		}
		else
		if ( m_RangeSkillType == ExtentTypeLabel.SQUARE )
		{	// 四角形
			_SetRangeSkill( x+1, y,   len  );
			_SetRangeSkill( x-1, y,   len  );
			_SetRangeSkill( x,   y+1, len  );
			_SetRangeSkill( x,   y-1, len  );

			_SetRangeSkill( x+1, y+1, len  );
			_SetRangeSkill( x-1, y-1, len  );
			_SetRangeSkill( x+1, y-1, len  );
			_SetRangeSkill( x-1, y+1, len  );
		}
		else
			{
				Debug.LogError( "使用してはいけない範囲形状です >> " + m_RangeSkillType.ToString() );
			}

	}

	/// <summary>
	/// 初期化処理（現在のところ、おそらく１回しか通らない）
	/// 全兵種のLv0スキルを初期化して推奨Lvで設定
	/// </summary>
	/// <param name="chara_label"></param>
	public void InitializeSkill( CharaLabel chara_label, int set_skill_lv = -1 )
	{
		// Only jobs with Rank4 > 0 contribute. A skill granted by an earlier job is skipped by
		// later jobs, because it already has Lv4 > 0.
		s.SkillList.Clear();// 既に入ってるはずはないが1度リセットしておく

		for ( int i = 0; i < s.JobList.Count; i ++ )
		{
			if ( s.JobList[i].Rank4 > 0 )
			{
				SetJobInitSkill( s.JobList[i].JobLabel, set_skill_lv );
			}
		}
	}

	/// <summary>
	/// Grants each of the job's skills whose default level is positive, unless the character
	/// already has a real entry at Lv4 &gt; 0. A set_skill_lv other than -1 replaces every default,
	/// and SetSkillLv caps it at Master.
	/// </summary>
	public void SetJobInitSkill( JobLabel job_label, int set_skill_lv = -1 )
	{
		if ( job_label == JobLabel.NONE ) { return; }

		Job db_job = ExcelDBController.GetData( job_label );

		// スキル初期化
		for ( int i = 0; i < db_job.Skill.Length; ++i )
		{
			// LV0の物だけ設定して行く
			if ( db_job.Skill[i]	!= SkillLabel.NONE &&
				 db_job.SkillLv[i] > 0 )
			{
				CharaSkillInfo charaSkill = GetCharaSkillInfo( db_job.Skill[i] );

				// Entries made by the debug fallback count as not learned, so a real entry gets
				// created.
				if ( charaSkill == null || charaSkill.DebugGet || charaSkill.Lv4 <= 0 )
				{
					int lv = db_job.SkillLv[i];
					if ( set_skill_lv != -1 ) { lv = set_skill_lv; }

					// 推奨Lvで設定
					SetSkillLv( db_job.Skill[i], lv );
				}
			}
		}
	}


	/// <summary>
	/// アクティブスキルのリストを検索して作成する
	/// </summary>
	public void SetActiveSkillList()
	{
		// Rebuilt from s.SkillList, so debug-fallback skills, which are not stored there, never
		// appear in it.
		ActiveSkillList.Clear();

		for ( int i = 0; i < s.SkillList.Count; i ++ )
		{
			if ( ExcelDBController.GetData( (SkillLabel)s.SkillList[i].SkillLabel ).SkillType != SkillTypeLabel.PASSIVE )
			{
				lorriMex.RLib.AddEx( ActiveSkillList, (SkillLabel)s.SkillList[i].SkillLabel );
			}
		}

	}
	/// <summary>
	/// パッシブスキルのリストを検索して作成する
	/// </summary>
	public void SetPassiveSkillList()
	{
			// Holds the PASSIVE counterpart of ActiveSkillList, from the same source.
			PassiveSkillList.Clear();

		for ( int i = 0; i < s.SkillList.Count; i ++ )
		{
			if ( ExcelDBController.GetData( (SkillLabel)s.SkillList[i].SkillLabel ).SkillType == SkillTypeLabel.PASSIVE )
			{
				lorriMex.RLib.AddEx( PassiveSkillList, (SkillLabel)s.SkillList[i].SkillLabel );
			}
		}
	}
	/// <summary>
	/// パッシブリストをリストから探して設定する
	/// </summary>
	public void AutoEquipPassiveSkill()
	{
		// Empties every slot, then fills in three passes: job 0's passives, job 1's passives, then
		// any other learned passive. num is the next slot and advances only on success.
		// CheckEquipPassiveSkill keeps a skill from taking two slots. A refused slot ends the
		// current pass, and later passes are refused again for the same num, so filling stops.
		int num = 0;

		// パッシブスキルを全部置く
		for ( int i = 0; i < s.EquipPassive.Length; i ++ )
		{
			s.EquipPassive[i] = SkillLabel.NONE;
		}

		Job pJob = null;

		// 兵種１
		pJob = ExcelDBController.GetData( s.JobLabel[0] );
		// Passives are tried in PassiveSkillList order and kept only if they appear in this job's
		// Skill table.
		for ( int i = 0; i < PassiveSkillList.Count; i ++ )
		{
			bool sw = false;

			for ( int j = 0; j < pJob.Skill.Length; j ++ )
			{
				if ( pJob.Skill[j] == PassiveSkillList[i] )
				{
					sw = true;
					break;
				}
			}

			if ( sw )
			{
				CharaSkillInfo pCharaSkillInfo = GetCharaSkillInfo( PassiveSkillList[i] );

				// A skill counts as learned when an entry exists and its level is 0 or more.
				if ( pCharaSkillInfo != null && pCharaSkillInfo.GetLv() >= 0 )
				{	// 自分が習得している
					if ( CheckEquipPassiveSkill( PassiveSkillList[i] ) == false )
					{	// 未装備
						if ( SetAutoEquipPassiveSkill( num,PassiveSkillList[i] ) == false )
						{	// パッシブスキルはこれ以上入らない
							break;
						}

						num++;
					}
				}
			}
		}

		// The second pass runs only when a second job is set.
		if ( s.JobLabel[1] != JobLabel.NONE )
		{
			// 兵種２
			pJob = ExcelDBController.GetData( s.JobLabel[1] );
			for ( int i = 0; i < PassiveSkillList.Count; i ++ )
			{
				bool sw = false;

				for ( int j = 0; j < pJob.Skill.Length; j ++ )
				{
					if ( pJob.Skill[j] == PassiveSkillList[i] )
					{
						sw = true;
						break;
					}
				}

				if ( sw )
				{
					CharaSkillInfo pCharaSkillInfo = GetCharaSkillInfo( PassiveSkillList[i] );

					if ( pCharaSkillInfo != null && pCharaSkillInfo.GetLv() >= 0 )
					{	// 自分が習得している
						if ( CheckEquipPassiveSkill( PassiveSkillList[i] ) == false )
						{	// 未装備
							if ( SetAutoEquipPassiveSkill( num,PassiveSkillList[i] ) == false )
							{	// パッシブスキルはこれ以上入らない
								break;
							}

							num++;
						}
					}
				}
			}
		}

		// 習得済み
		for ( int i = 0; i < PassiveSkillList.Count; i ++ )
		{
			// The last pass takes any learned passive not yet equipped, whatever job it belongs
			// to.
			CharaSkillInfo pCharaSkillInfo = GetCharaSkillInfo( PassiveSkillList[i] );

			if ( pCharaSkillInfo != null && pCharaSkillInfo.GetLv() >= 0 )
			{	// 自分が習得している
				if ( CheckEquipPassiveSkill( PassiveSkillList[i] ) == false )
				{	// 未装備
					if ( SetAutoEquipPassiveSkill( num,PassiveSkillList[i] ) == false )
					{	// パッシブスキルはこれ以上入らない
						break;
					}

					num++;
				}
			}
		}

	}

	/// <summary>
	/// 装備済みか調査する
	/// </summary>
	/// <param name="skill_label"></param>
	/// <returns></returns>
	private bool CheckEquipPassiveSkill( SkillLabel skill_label )
	{
		for ( int j = 0; j < s.EquipPassive.Length; j ++ )
		{
			if ( s.EquipPassive[j] == skill_label )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// For characters whose SUMMON_TYPE is 0 and whose UType is PLAYE, slots 0 and 1 are open, and
	/// higher slots need level thresholds. The checks add up: slot 4 must meet PASSIVE_UP3,
	/// PASSIVE_UP4 and PASSIVE_UP5. Other characters are limited only by the array length.
	/// </summary>
	private bool SetAutoEquipPassiveSkill( int slot, SkillLabel skill_label )
	{
		if ( GetParam( eCharaParam.SUMMON_TYPE ) == 0 &&
			 s.UType == eUType.PLAYE )
		{
			if ( slot >= 2 )
			{
				if ( s.Lv < DF.PASSIVE_UP3 )
				{
					return false;
				}
			}
			if ( slot >= 3 )
			{
				if ( s.Lv < DF.PASSIVE_UP4 )
				{
					return false;
				}
			}
			if ( slot >= 4 )
			{
				if ( s.Lv < DF.PASSIVE_UP5 )
				{
					return false;
				}
			}
			if ( slot >= 5 )
			{
				if ( s.Lv < DF.PASSIVE_UP6 )
				{
					return false;
				}
			}
		}

		// A slot past the array end is refused, which ends AutoEquipPassiveSkill's filling.
		if ( slot >= s.EquipPassive.Length ) { return false; }

		s.EquipPassive[ slot ] = skill_label;
		return true;
	}

	// 敵専用
	public void InitializeSkill( EnemyLabel enemy_label )
	{
		// The stored game mode plus 1 is cast to a GameModeLabel, which selects the level column
		// below.
		GameMode db_mode = ExcelDBController.GetData( (GameModeLabel)( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1 ) );

		s.SkillList.Clear();// 既に入ってるはずはないが1度リセットしておく

		Enemy db_enemy = ExcelDBController.GetData( enemy_label );

		// スキル初期化
		for ( int i = 0; i < db_enemy.Skill.Length; ++i )
		{
			if ( db_enemy.Skill[i] != SkillLabel.NONE )
			{
				int lv = 0;

				// If the mode matches none of the four labels, lv stays 0 and the skill is
				// skipped. Levels here are not capped at Master, unlike in SetSkillLv.
				if ( db_mode.GameModeLabel == GameModeLabel.Easy ) { lv = db_enemy.EasyLv[i]; }
				if ( db_mode.GameModeLabel == GameModeLabel.Normal ) { lv = db_enemy.NormalLv[i]; }
				if ( db_mode.GameModeLabel == GameModeLabel.Hard ) { lv = db_enemy.HardLv[i]; }
				if ( db_mode.GameModeLabel == GameModeLabel.Maniac ) { lv = db_enemy.ManiacLv[i]; }

				if ( lv > 0 )
				{
					CharaSkillInfo addSkill = new CharaSkillInfo( db_enemy.Skill[i] );
					addSkill.Lv4 = lv;
					addSkill.AISetting = true;
					lorriMex.RLib.AddEx( s.SkillList, addSkill );
				}
			}
		}
	}

	/// <summary>
	/// このキャラが習得しているスキルか調査してCharaSkillInfoを返す
	/// </summary>
	/// <param name="skill_label"></param>
	/// <returns></returns>
	public CharaSkillInfo GetCharaSkillInfo( SkillLabel skill_label )
	{
		// Returns the first entry with this label, so a duplicate entry is never seen.
		for ( int i = 0; i < s.SkillList.Count; i ++ )
		{
			if ( s.SkillList[i].SkillLabel == skill_label )
			{
				return s.SkillList[i];
			}
		}

		// Debug fallback, used only in an active Battle scene with SKILL_ALL above 0. It returns a
		// new entry each call, which is not stored in s.SkillList, so edits to it are not kept.
		// Its level is the debug value capped at Master: 10 with Master 5 gives 5.
		if (
			lorriMex.SingletonMonoBehaviour<lorriMex.SceneBehaviourManager>.IsActive() == true &&
			lorriMex.SingletonMonoBehaviour<lorriMex.SceneBehaviourManager>.I.GetNowSceneLabel() == eSceneLabel.Battle &&
			StaticParam.GetDebugEnable() == true && StaticParam.GetDebugParam( eDebugSave.SKILL_ALL ) > 0 )
		{
			// Passives get no debug entry, so passive slot logic only ever sees real skills.
			if ( ExcelDBController.GetData(skill_label).SkillType != SkillTypeLabel.PASSIVE )
			{
				CharaSkillInfo addSkill = new CharaSkillInfo( skill_label );

				Skill db_skill = ExcelDBController.GetData( skill_label );

				addSkill.Lv4 = StaticParam.GetDebugParam( eDebugSave.SKILL_ALL );
				if ( addSkill.Lv4 > db_skill.Master )
				{
					addSkill.Lv4 = db_skill.Master;
				}
				addSkill.DebugGet = true;

				return addSkill;
			}
		}

		return null;
	}

	/// <summary>
	/// このキャラが習得しているアクティブスキルか調査してCharaSkillInfoを返す
	/// </summary>
	/// <param name="label"></param>
	/// <returns></returns>
	public CharaSkillInfo GetActiveSkillInfo( SkillLabel label )
	{
		// Checks ActiveSkillList membership first, so the answer depends on when
		// SetActiveSkillList last ran.
		for ( int i = 0; i < ActiveSkillList.Count; i ++ )
		{
			if ( ActiveSkillList[i] == label )
			{
				return GetCharaSkillInfo( label );
			}
		}

		return null;
	}
	/// <summary>
	/// このキャラが習得しているパッシブスキルか調査してCharaSkillInfoを返す
	/// </summary>
	/// <param name="label"></param>
	/// <returns></returns>
	public CharaSkillInfo GetPassiveSkillInfo( SkillLabel label )
	{
		// Same as GetActiveSkillInfo, using PassiveSkillList.
		for ( int i = 0; i < PassiveSkillList.Count; i ++ )
		{
			if ( PassiveSkillList[i] == label )
			{
				return GetCharaSkillInfo( label );
			}
		}
		return null;
	}

	/// <summary>
	/// Returns 0 when the skill is unlearned or its level is negative; otherwise it indexes ParamA
	/// by level. The B, C and D variants below follow the same pattern.
	/// </summary>
	public int GetSkillParamA( SkillLabel label )
	{
		CharaSkillInfo pCharaSkill = GetCharaSkillInfo( label );
		if ( pCharaSkill == null ) { return 0; }

		int lv = pCharaSkill.GetLv();
		if ( lv < 0 ) { return 0; }

		return ExcelDBController.GetData(label).ParamA[ lv ];
	}
	public int GetSkillParamB( SkillLabel label )
	{
		CharaSkillInfo pCharaSkill = GetCharaSkillInfo( label );
		if ( pCharaSkill == null ) { return 0; }

		int lv = pCharaSkill.GetLv();
		if ( lv < 0 ) { return 0; }

		return ExcelDBController.GetData(label).ParamB[ lv ];
	}
	public int GetSkillParamC( SkillLabel label )
	{
		CharaSkillInfo pCharaSkill = GetCharaSkillInfo( label );
		if ( pCharaSkill == null ) { return 0; }

		int lv = pCharaSkill.GetLv();
		if ( lv < 0 ) { return 0; }

		return ExcelDBController.GetData(label).ParamC[ lv ];
	}
	public int GetSkillParamD( SkillLabel label )
	{
		CharaSkillInfo pCharaSkill = GetCharaSkillInfo( label );
		if ( pCharaSkill == null ) { return 0; }

		int lv = pCharaSkill.GetLv();
		if ( lv < 0 ) { return 0; }

		return ExcelDBController.GetData(label).ParamD[ lv ];
	}
	/// <summary>
	/// Returns 0 both for an unlearned skill and for a learned one at level 0.
	/// </summary>
	public int GetSkillLv( SkillLabel label )
	{
		CharaSkillInfo pCharaSkill = GetCharaSkillInfo( label );
		if ( pCharaSkill == null ) { return 0; }

		return pCharaSkill.GetLv();
	}

	/// <summary>
	/// スキルがアンロックされているかをチェック
	/// </summary>
	/// <param name="skill_label"></param>
	/// <returns></returns>
	public bool GetSkillOpenFlag( SkillLabel skill_label )
	{
		Skill db_skill = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_label ).GetDB();

		// Every prerequisite pair with a label other than NONE and a level above 0 must be met at
		// Lv4 or above; any miss returns false, and a skill with no prerequisites is open.
		// Debug-fallback entries can meet non-passive prerequisites.
		for ( int i = 0; i < db_skill.SkillOpenID.Length; i ++ )
		{
			if ( db_skill.SkillOpenID[ i ] != SkillLabel.NONE &&
				 db_skill.SkillOpenLv[ i ] > 0 )
			{
				CharaSkillInfo upSkill = GetCharaSkillInfo( db_skill.SkillOpenID[ i ] );

				if ( upSkill == null || upSkill.Lv4 < db_skill.SkillOpenLv[ i ] )
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// スキルの必要アップグレード回数を計算
	/// </summary>
	/// <param name="skill_label"></param>
	/// <param name="select_lv"></param>
	/// <returns></returns>
	public int GetSkillUpgradeNum( SkillLabel skill_label, int select_lv = -1 )
	{
		Skill db_skill = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_label ).GetDB();

		CharaSkillInfo pCharaSkill = GetCharaSkillInfo( skill_label );

		// With a target level, the result is the target minus the current Lv4, where an unlearned
		// skill counts as 0, or 0 if the target is not higher: Lv4 2 and target 5 give 3. Without
		// a target it returns 1.
		if ( select_lv != -1 )
		{
			int up_nums = 0;
			int now_lv = 0;

			if ( pCharaSkill != null ) { now_lv = pCharaSkill.Lv4; }
			for ( int i = now_lv; i < select_lv; ++i )
			{
				up_nums ++;
			}
			return up_nums;
		}
		return 1;
	}

	/// <summary>
	/// スキルのアップグレードに必要なコスト計算
	/// </summary>
	/// <param name="skill_label"></param>
	/// <param name="select_lv"></param>
	/// <returns></returns>
	public int GetSkillUpgradeCost( SkillLabel skill_label, int select_lv = -1 )
	{
		Skill db_skill = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_label ).GetDB();

		CharaSkillInfo pCharaSkill = GetCharaSkillInfo( skill_label );

		if ( select_lv != -1 )
		{
			// Sums the step costs from the current Lv4 up to the target: Lv4 1 and target 3 give
			// UpgradeCost[1] + UpgradeCost[2]; a target at or below the current level gives 0.
			int up_cost = 0;
			int now_lv = 0;

			if ( pCharaSkill != null ) { now_lv = pCharaSkill.Lv4; }
			for ( int i = now_lv; i < select_lv; ++i )
			{
				up_cost += db_skill.UpgradeCost[ i ];
			}
			return up_cost;
		}

		// Without a target, returns the cost of the next step from Lv4. An unlearned skill uses
		// index 0, and a level past the table's end returns 0.
		if ( pCharaSkill != null ) { select_lv = pCharaSkill.Lv4; }

		if ( select_lv < 0 ) { select_lv = 0; }

		if ( select_lv >= db_skill.UpgradeCost.Length )
		{	// 限界突破していた場合
			return 0;
		}
		return db_skill.UpgradeCost[ select_lv ];
	}

	/// <summary>
	/// Performs the same slot scan as CheckEquipPassiveSkill, exposed publicly.
	/// </summary>
	public bool IsPassiveSkillToEquip( SkillLabel skill_label )
	{
		for ( int i = 0; i < s.EquipPassive.Length; i ++ )
		{
			if ( s.EquipPassive[i] == skill_label )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Caps the level at Master and treats debug-fallback entries as absent, so a real entry is
	/// made. The same level does nothing, and a level of 0 or less removes the entry. New entries
	/// get AISetting true. The active and passive lists and the equipped slots are not updated
	/// here.
	/// </summary>
	public void SetSkillLv( SkillLabel skill_label, int lv )
	{
		Skill db_skill = ExcelDBController.GetData( skill_label );
		if ( lv > db_skill.Master ) { lv = db_skill.Master; }

		CharaSkillInfo pCharaSkill = GetCharaSkillInfo( skill_label );
		if ( pCharaSkill != null && pCharaSkill.DebugGet ) { pCharaSkill = null; }	// デバッグ取得スキルは関係ない

		if ( pCharaSkill != null )
		{
			if ( pCharaSkill.Lv4 == lv )
			{	// 変更がないので何もしない
				return;
			}

			pCharaSkill.Lv4 = lv;
			pCharaSkill.DebugGet = false;

			if ( lv <= 0 )
			{
				// Lv4 is written before removal, so the removed object carries the new level.
				s.SkillList.Remove( pCharaSkill );
			}
		}
		else
		{
			if ( lv == 0 )
			{	// 変更がないので何もしない
				return;
			}

			// 新規スキル
			CharaSkillInfo addSkill = new CharaSkillInfo( skill_label );
			addSkill.Lv4 = lv;
			addSkill.DebugGet = false;
			addSkill.AISetting = true;
			lorriMex.RLib.AddEx( s.SkillList, addSkill );
		}


	}

	/// <summary>
	/// パッシブスキルを設定する
	/// </summary>
	/// <param name="slot"></param>
	/// <param name="skill_label"></param>
	public void SetPassiveSkill( int slot, SkillLabel skill_label )
	{
		// NONE empties the slot with no learned check; the slot must lie inside the EquipPassive
		// array.
		if ( skill_label == SkillLabel.NONE )
		{
			s.EquipPassive[ slot ] = skill_label;
			return;
		}

		// 習得済みかチェック
		CharaSkillInfo pCharaSkillInfo = GetPassiveSkillInfo( skill_label );

		// Accepts only skills present in PassiveSkillList that have an entry; there is no
		// slot-level check here, and on failure the slot keeps its old value.
		if ( pCharaSkillInfo != null )
		{
			s.EquipPassive[ slot ] = skill_label;
		}
		else
		if ( pCharaSkillInfo == null )
		{	// 習得していない
			Debug.LogWarning( "習得していないスキルです >> " + skill_label.ToString() );
		}
	}

	/// <summary>
	/// このスキルが使用可か調べる
	/// </summary>
	/// <param name="skill_label"></param>
	/// <param name="ai_check"></param>
	/// <returns></returns>
	public bool UseSkillCheck( SkillLabel skill_label, bool ai_check = false )
	{
		// Checks run in order, and the first failure returns false.
		if ( skill_label == SkillLabel.NONE ) { return false; }

		SkillFuncBase func_skill = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_label );

		// 習得しているかチェック
		CharaSkillInfo charaSkillInfo = GetCharaSkillInfo( skill_label );
		if ( charaSkillInfo == null ) { return false; }

		// The skill function object gets this character's level before any of its checks below
		// run.
		func_skill.SetLv( charaSkillInfo.GetLv() );

		Skill db_skill = func_skill.GetDB();

		// パッシブスキルは使えない
		if ( db_skill.SkillType == SkillTypeLabel.PASSIVE ) { return false; }

		// 沈黙状態
		if ( IsState( StateLabel.BAD_SILENCE ) == true ) { return false; }
		// アイテムNG
		if ( IsState( StateLabel.DEB_SKILL_ITEM_NG ) == true ) { return false; }

		// AI判断用の場合は固有スキル使えない
		if ( ai_check )
		{	// アビリティはAIは使わない
			// AI callers never get skills whose SpecialSkill is above 0.
			if ( db_skill.SpecialSkill > 0 ) { return false; }
		}

		// The negative-level test comes after the learned test, so null is handled first.
		if ( charaSkillInfo.GetLv() < 0 ) { return false; }

		if ( skill_label == SkillLabel.SKILL_164_MONK_POSERUSH )
		{
			// ポーズ状態でない場合は使えない
			if ( GetStateParamA( StateLabel.BUF_POSE ) <= 0 ) { return false; }
		}

		// デバッグ機能が有効な場合は次へ
		if ( StaticParam.GetDebugEnable() == false || StaticParam.GetDebugParam( eDebugSave.SKILL_ALL ) <= 0 )
		{
			// 属性スキルか判定
			if ( db_skill.SpecialSkill <= 0 )
			{	// 通常スキルの場合、MP判定
				// These cost checks are skipped while the SKILL_ALL debug option is active. Normal
				// skills need enough MP, and special skills need BeastPower of at least
				// SpecialSkill times 100; for example, 2 needs 200.
				if ( GetUseMP( skill_label ) > s.MpNow ) { return false; }
			}
			else
			{	// ビーストパワーがたりるか
				if ( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.BeastPower < db_skill.SpecialSkill * 100 ) { return false; }
			}
		}

		// ＨＰが危険領域？
		if ( func_skill.GetType_UserDying() && isDying(false) == false ) { return false; }

		// ＨＰは足りるか
		int use_hp = func_skill.GetUseHpCost( this );
		// Skills flagged by GetType_UserDying need isDying(false) to hold. The HP cost must stay
		// strictly below current HP: a cost of 30 fails at 30 HP and passes at 31.
		if ( use_hp > 0 && s.HpNow <= use_hp ) { return false; }

		// Arms is indexed by the weapon's EquipType minus 1.
		Equip weapon = GetEquipDB(eEquipSlot.WEAPON);
		Equip sield = GetEquipDB(eEquipSlot.SHIELD);

		// 使用可能な武器種か調べる
		if ( db_skill.Arms[ (int)weapon.EquipType-1 ] == false ) { return false; }
		// Skills that require a shield need one whose label is not NONE.
		if ( func_skill.GetType_EquipSield() )
		{	// 盾の装備が必須の場合
			if ( sield == null || sield.EquipLabel == EquipLabel.NONE ) { return false; }
		}
		// The skill's own UseCheck runs last, after every shared condition has passed.
		return func_skill.UseCheck( this );
	}

	/// <summary>
	/// Runs only the weapon-type and shield part of UseSkillCheck, with no level, cost or state
	/// tests.
	/// </summary>
	public bool UseSkillCheckEquip( SkillLabel skill_label )
	{
		SkillFuncBase func_skill = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_label );
		Skill db_skill = func_skill.GetDB();

		Equip weapon = GetEquipDB(eEquipSlot.WEAPON);
		Equip sield = GetEquipDB(eEquipSlot.SHIELD);

		// 使用可能な武器種か調べる
		if ( db_skill.Arms[ (int)weapon.EquipType-1 ] == false ) { return false; }
		if ( func_skill.GetType_EquipSield() )
		{	// 盾の装備が必須の場合
			if ( sield == null || sield.EquipLabel == EquipLabel.NONE ) { return false; }
		}

		return true;
	}

	/// <summary>
	/// 状態異常かチェックする
	/// </summary>
	/// <param name="label"></param>
	/// <returns></returns>
	public bool IsState( StateLabel label )
	{
		// True when GetStateInfo finds an entry for the label.
		return GetStateInfo(label) == null ? false : true;
	}

} /* CharaInfo */
