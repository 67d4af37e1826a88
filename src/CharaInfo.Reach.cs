/*
 * Works out, for one character on the battle grid, which tiles it can attack, throw an item to, or
 * move to, and a "danger" area made of its move area plus what it could attack from that area's
 * edge. Each Set* method fills a list field and returns early if that list already has entries, so
 * callers must clear it with the matching Init* method after the character moves or its stats
 * change. The work uses scratch fields on the shared MapInfo tiles from
 * Scene_Battle_Behaviour.R.battle (AtkLen, SkillLen, MoveCheck, AtkTargetIgnore, JumpSkip and
 * others). One calculation must therefore finish before another starts. Attack and item ranges
 * come from recursive flood fills (_SetLenAtk, _SetLenItem) that spread from the character's tile
 * in the equipment's extent shape. SetLenDanger and SetLenDangerOutside briefly place the
 * character on each edge tile of its move area, recompute attack range there, then put it back.
 */
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

/* 味方、敵の全てのキャラに対して１つのデータ */


/*エクセルデータもここに詰める*/
public partial class CharaInfo
{

	/// <summary>
	/// Fills m_LenAtkList with the tiles this character can target from its current tile, using the
	/// weapon's extent shape, height tolerance and min/max range. add_len_max widens the max range.
	/// With use_ignore true, each tile added here gets AtkTargetIgnore set, so repeated calls
	/// within one danger pass skip tiles an earlier pass already added.
	/// </summary>
	public void SetLenAtk(bool use_ignore, int add_len_max=0)
	{
		// Cache guard: the list is reused until cleared. It sits before the m_RangeAtkList clear
		// below, so on a cache hit m_RangeAtkList keeps its old contents.
		if (m_LenAtkList.Count > 0) { return; }

		// 最大射程
		m_RangeAtkList.Clear();

		// 装備は武器を参照
		Equip pEquip = GetEquipDB(eEquipSlot.WEAPON);

		// These fields must be set before the tile loop, because _CheckLenAtk and _SetLenAtk read
		// them instead of taking parameters.
		m_LenAtkMin       = GetLenAtkMin();
		m_LenAtkMax       = GetLenAtkMax() + add_len_max;
		m_LenAtkType      = pEquip.ExtentType;
		m_LenAtkArmsHeight = pEquip.Height;
		// The attacker's own tile is dereferenced without a null check, so the character must
		// stand on a valid map tile.
		m_LenAtkHeightTop10 = Scene_Battle_Behaviour.R.battle.GetMapData(s.PosX, s.PosY).HeightTop10;
		{
			// Reset pass over every tile: AtkLen -1 marks "not yet reached" for the flood fill,
			// and whether a tile is a valid target is worked out once here rather than at each
			// visit.
			for (int cnt = Scene_Battle_Behaviour.R.battle.GetMapCount(), i=0; i < cnt; ++i)
			{
				MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(i);

				// レベルマップ生成のリセット処理
				pMap.AtkLen = -1;

				pMap.AtkTargetEnable = _CheckLenAtk(pMap);

				// 弓や銃の場合は射程に高さ状の修正値が入る
				pMap.AddLenMax = 0;
				if ((pEquip.EquipType == EquipTypeLabel.BOWGUN) ||
					(pEquip.EquipType == EquipTypeLabel.BOW))
				{
					// Bow height bonus: +1 max range for every 40 height units the shooter stands
					// above the tile. Example: shooter 120, tile 30 gives 90/40 = 2. A lower
					// shooter gives a penalty, because C# division truncates toward zero (30-120 =
					// -90, /40 = -2).
					pMap.AddLenMax = (m_LenAtkHeightTop10 - pMap.HeightTop10) / 40;
				}
			}
		}

		// Read by _SetLenAtk during the flood, so it has to be stored before the seeds below.
		m_LenAtkUseIgnore = use_ignore;
        
		//-------------
		// 射程リスト生成
		//-------------
		m_LenAtkList.Clear();
		// The flood starts from the neighbours at step 1, not from the character's own tile.
		// NORMAL spreads in four directions (a diamond by Manhattan distance). SQUARE adds the
		// diagonals (a square). LINE gives each seed a direction index 0-3 that the recursion
		// keeps, so four straight rays result.
		int set_x = s.PosX;
		int set_y = s.PosY;
		if (m_LenAtkType == ExtentTypeLabel.NORMAL)
		{
			// 普通
			_SetLenAtk( 1, set_x + 1, set_y + 0, 0 );
			_SetLenAtk( 1, set_x - 1, set_y + 0, 0 );
			_SetLenAtk( 1, set_x + 0, set_y + 1, 0 );
			_SetLenAtk( 1, set_x + 0, set_y - 1, 0 );
		}
		else if (m_LenAtkType == ExtentTypeLabel.SQUARE)
		{
			// 正方（格子状になる）
            _SetLenAtk(1, set_x + 1, set_y - 1, 0);
            _SetLenAtk(1, set_x + 1, set_y + 0, 0);
            _SetLenAtk(1, set_x + 1, set_y + 1, 0);
            _SetLenAtk(1, set_x - 1, set_y - 1, 0);
            _SetLenAtk(1, set_x - 1, set_y + 0, 0);
            _SetLenAtk(1, set_x - 1, set_y + 1, 0);
            _SetLenAtk(1, set_x + 0, set_y + 1, 0);
            _SetLenAtk(1, set_x + 0, set_y - 1, 0);
		}
		else if (m_LenAtkType == ExtentTypeLabel.LINE)
		{
			// 直線状
			_SetLenAtk( 1, set_x + 1, set_y, 0 );
			_SetLenAtk( 1, set_x - 1, set_y, 1 );
			_SetLenAtk( 1, set_x, set_y + 1, 2 );
			_SetLenAtk( 1, set_x, set_y - 1, 3 );
		}
		else
		{
			// An unknown shape leaves m_LenAtkList empty, but the per-tile flags above have
			// already been reset.
			Debug.LogError("使用してはいけない射程形状です >> " + m_LenAtkType.ToString());
		}



	}

	/// <summary>
	/// Sets m_RangeAtkList to the single tile (cx,cy) if that tile passes IsLenAtk and holds a
	/// character this one treats as hostile; otherwise the list stays empty.
	/// </summary>
	public void SetRangeAtk(int cx, int cy)
	{
		m_RangeAtkList.Clear();

		if (!IsLenAtk(cx, cy)) { return; }

		// 対象がいない場合はNG
		MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(cx, cy);
		if (pMap == null) { return; }

		CharaInfo pChara = pMap.GetCharaInfo();
		if (pChara == null) { return; }

		// 状態で判断。魅了されている時は逆になる
		if (IsState(StateLabel.OTH_CHRM))
		{
			// While charmed (OTH_CHRM) the sides swap: only characters of the attacker's own UType
			// count as targets.
			if (s.UType != pChara.s.UType) { return; }
		}
		else
		{
			if (s.UType == pChara.s.UType) { return; }
		}

		// 敵として認識できればリストに加える
		m_RangeAtkList.AddEx(pMap.pos);
	}

	// targetable
	// 対象として選択することが出来るか
	
	bool _CheckLenAtk(MapInfo pMap)
	{
		// Says whether a tile may enter the attack list. A false tile is still spread through by
		// the flood; it just isn't added. It rejects hidden-range tiles, tiles nearer than the min
		// range, tiles past the weapon's height tolerance, and tiles holding a non-hostile
		// character. Empty tiles that pass these checks return true.
		if (pMap.pMapChip.LenDraw == 1) { return false; } //  射程を表示しない

		// cost検出
		int	diff_x = s.PosX - pMap.x;
		if (diff_x < 0) { diff_x = -diff_x; }

		int	diff_y = s.PosY - pMap.y;
		if (diff_y < 0) { diff_y = -diff_y; }

		// Manhattan distance below the minimum: with min 2, an adjacent tile (distance 1) is
		// rejected.
		if ((diff_x + diff_y) < m_LenAtkMin) { return false; }

		// 高さ制限
		int height = m_LenAtkHeightTop10 - pMap.HeightTop10;
		if (height < 0) { height = -height; }
		// The height difference is absolute. Example: shooter 100, tile 160, difference 60; a
		// weapon Height of 50 rejects the tile.
		if (m_LenAtkArmsHeight < height) { return false; }

		CharaInfo pCharaInfo = pMap.GetCharaInfo();
		if (pCharaInfo != null)
		{
			// 対象の魅了状態で判断
			// true なら元の陣営と同じになる
			if (IsState(StateLabel.OTH_CHRM))
			{
				if (s.UType != pCharaInfo.s.UType) { return false; }
			}
			else
			{
				if (s.UType == pCharaInfo.s.UType) { return false; }
			}
		}

		return true;
	}

	// 射程に入っているか。キャラクターを対象にするのではなく、マスからチェックする
	void _SetLenAtk(int len, int x, int y, int direct = 0)
	{
		// 対象がいない場合はNG
		MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(x, y);
		// Recursive flood step. len is the number of steps taken to reach (x,y). A tile stores the
		// smallest len seen in AtkLen and is handled again only when reached by a shorter path.
		// Spread stops at off-map tiles, at LenCheck==1 tiles, and once len passes the max range
		// plus the tile's own AddLenMax.
		if (pMap == null) { return; }

		// LenCheck==1 tiles block range: they are neither added nor passed through, so tiles
		// behind them must be reached some other way.
		if (pMap.pMapChip.LenCheck == 1) { return; } // 射程を通過しない

		// 既に射程チェック済み
		if ((pMap.AtkLen >= 0) && (pMap.AtkLen <= len))
		{
			// Pruning that keeps the recursion finite. A tile first reached at len 3 and later at
			// 2 is handled again, so its neighbours get 3 instead of 4; arriving at 3 or more
			// again is dropped.
			return;
		}

		// 射程外
		if (len > (m_LenAtkMax + pMap.AddLenMax))
		{
			// Uses the per-tile bonus from SetLenAtk. A bow with max 3 reaches a tile with
			// AddLenMax 2 at up to len 5, and a tile with -1 only at up to len 2.
			return;
		}


		// レベルが-1 : 通れる場所で射程を計算していない
		if (pMap.AtkLen == -1)
		{
			// 攻撃対象である
			if(pMap.AtkTargetEnable )
			{
				// 攻撃対象無視が設定されていない or 無視対象でない
				if( !m_LenAtkUseIgnore || !pMap.AtkTargetIgnore )
				{
					// Only the first visit (AtkLen still -1) may add the tile, so a tile enters
					// the list at most once per calculation even when a shorter path handles it
					// again.
					m_LenAtkList.AddEx(pMap.pos);

					if( m_LenAtkUseIgnore )
					{
						// AtkTargetIgnore is not reset by SetLenAtk, only by the danger methods.
						// The mark lasts across every SetLenAtk call in the same danger pass.
						pMap.AtkTargetIgnore = true;
					}
				}
			}
		}
		// Written after the -1 check above, so that check still sees whether this is the first
		// visit.
		pMap.AtkLen = len;



		// 射程の計算は元の場所からカウント
		if ((pMap.x != s.PosX) || (pMap.y != s.PosY))
		{
			// Reaching the character's own tile costs nothing, so distance is still measured from
			// the original position.
			++len;
		}

		// NORMAL and SQUARE pass the default direction, which they ignore. For LINE only the
		// seed's direction continues, e.g. direct 1 seeded at x-1 goes on to x-2, x-3 and so on.
		if (m_LenAtkType == ExtentTypeLabel.NORMAL)
		{
			// 普通
			_SetLenAtk(len, x + 1, y + 0);
			_SetLenAtk(len, x - 1, y + 0);
			_SetLenAtk(len, x + 0, y + 1);
			_SetLenAtk(len, x + 0, y - 1);
		}
		else if (m_LenAtkType == ExtentTypeLabel.SQUARE)
		{
			// 正方（格子状になる）
			_SetLenAtk(len, x + 1, y - 1);
			_SetLenAtk(len, x + 1, y + 0);
			_SetLenAtk(len, x + 1, y + 1);
			_SetLenAtk(len, x - 1, y - 1);
			_SetLenAtk(len, x - 1, y + 0);
			_SetLenAtk(len, x - 1, y + 1);
			_SetLenAtk(len, x + 0, y + 1);
			_SetLenAtk(len, x + 0, y - 1);
		}
		else if (m_LenAtkType == ExtentTypeLabel.LINE)
		{
			// 直線状
			if (direct == 0) { _SetLenAtk(len, x + 1, y, direct); }
			if (direct == 1) { _SetLenAtk(len, x - 1, y, direct); }
			if (direct == 2) { _SetLenAtk(len, x, y + 1, direct); }
			if (direct == 3) { _SetLenAtk(len, x, y - 1, direct); }
		}
		else
		{
			Debug.LogError("使用してはいけない射程形状です >> " + m_LenAtkType.ToString());
		}
	}

	//----------------------------------------------------------------------------
	/**
	 *	@brief	キャラの危険半径リストを取得
	 */
	//-----------------------------------------------------------------------------
	public List<Vector2Int> GetLenDangerList()
	{
		// Returns the list field itself, so the caller sees later Clear or refill calls.
		return m_LenDangerList;
	}

	//! 外からの危険半径リストを取得
	public List<Vector2Int> GetLenDangerOutsideList()
	{
		return m_LenDangerOutsideList;
	}

	//! 移動射程、攻撃射程を初期化
	public void InitLenAll()
	{
		// Clears every range cache, so the next Set* call for each kind recalculates instead of
		// returning the old list.
		InitLenMove();
		InitLenAtk();
		InitLenDanger();
		InitLenDangerOutside();
		InitLenSkill();
	}

	//! 危険半径を初期化
	public void InitLenDanger()
	{
		m_LenDangerList.Clear();
	}

	//! 危険半径初期化
	public void InitLenDangerOutside()
	{
		m_LenDangerOutsideList.Clear();
	}

	//----------------------------------------------------------------------------
	/**
	 *	@brief	危険半径を求める
	 */
	//-----------------------------------------------------------------------------
	public void SetLenDanger()
	{
		// キャッシュ作っているので
		// 座標が変わった時にキャッシュ初期化してください
		if (m_LenDangerList.Count > 0) { return; }

		// 位置退避
		int x = s.PosX;
		// The real position is saved because the loop below moves the character onto each edge
		// tile of its move area.
		int y = s.PosY;

		// 前回の危険半径を消す
		m_LenDangerList.Clear();

		// Danger area: every tile the character can move to plus every tile it could attack from
		// the edge of that area. Attack is only tried from m_LenMoveOutsideList tiles, not from
		// inner move tiles.
		int map_cnt= Scene_Battle_Behaviour.R.battle.GetMapCount();

		for (int i = 0; i < map_cnt; i++)
		{
			//無視状態を初期化
			MapInfo mapinfo= Scene_Battle_Behaviour.R.battle.GetMapData(i);
			// Ignore flags stay on the shared tiles from any earlier danger calculation, so they
			// are cleared before this one marks its own.
			mapinfo.AtkTargetIgnore= false;
		}


		// 移動の範囲を計算
		SetLenMove(s.PosX, s.PosY, -1, true);

		// SetLenMove returns without recalculating when m_LenMoveList is already filled, and the
		// outside list is only rebuilt when it does calculate, so the move cache should be clear
		// before calling this.
		for (int i = 0; i < m_LenMoveList.Count; i++)
		{
			// 移動範囲　最後に取ってくるとき無駄なやつまで取ってくる可能性もあるので
			// ここからリストに加えた(Setに加えられている処理からしたら条件が抜けている箇所としては被るけど)
			m_LenDangerList.AddEx(m_LenMoveList[i]);

			//無視対象とする
			MapInfo mapinfo= Scene_Battle_Behaviour.R.battle.GetMapData(m_LenMoveList[i].x,m_LenMoveList[i].y);
			// Move tiles are already in the list, so they are marked ignored to keep the attack
			// passes (use_ignore true) from adding them again.
			mapinfo.AtkTargetIgnore = true;
		}

		// 移動領域内から外に出る場所を探していく
		for (int i = 0; i < m_LenMoveOutsideList.Count; i++)
		{
			// その位置に置いたと想定して処理したいので置く
			Scene_Battle_Behaviour.R.battle.SetMapChara(this, m_LenMoveOutsideList[i].x, m_LenMoveOutsideList[i].y, false);

			//射程リセットしないとだめ
			InitLenAtk();

			// 攻撃の範囲を計算　弓／魔法なので範囲ありで
			SetLenAtk(true, 0);

			// 危険区域(攻撃の範囲）の追加
			for (int j = 0; j < m_LenAtkList.Count; j++)
			{
				// Because use_ignore is true, a tile added from one edge position is marked and
				// skipped by later positions. The list gains each attack tile once, and never a
				// move tile. SetLenAtk measures from s.PosX/PosY, so the placement above must come
				// before it.
				m_LenDangerList.AddEx(m_LenAtkList[j]);
			}
		}

		// 元に戻す
		Scene_Battle_Behaviour.R.battle.SetMapChara(this,x, y, false);

		// The attack cache now describes the last edge tile tried, not the real position, so it is
		// cleared for the next normal SetLenAtk.
		InitLenAtk();
	}

	//----------------------------------------------------------------------------
	/**
	 *	@brief	任意の座標を中心とした危険半径を求める
	 */
	//-----------------------------------------------------------------------------
	public void SetLenDangerOutside(int pos_x, int pos_y)
	{
		//-------------------
		// 移動、攻撃を抽出するだけ
		//-------------------

		// キャッシュ作っているので
		// 座標が変わった時にキャッシュ初期化してください
		if (m_LenDangerOutsideList.Count > 0) { return; }

		// 位置退避
		int x = s.PosX;
		// Works like SetLenDanger but measures the move area from (pos_x,pos_y) and keeps move
		// tiles out of the list. Only attack tiles beyond the move area are collected. The
		// character is still placed on each edge tile and put back on its saved real position.
		int y = s.PosY;

		// 前回の危険半径を消す
		m_LenDangerOutsideList.Clear();

		int map_cnt = Scene_Battle_Behaviour.R.battle.GetMapCount();

		for (int i = 0; i < map_cnt; i++)
		{
			//無視状態を初期化
			MapInfo mapinfo = Scene_Battle_Behaviour.R.battle.GetMapData(i);
			mapinfo.AtkTargetIgnore = false;
		}

		// 移動の範囲を計算
		SetLenMove(pos_x, pos_y, -1, true);

		for (int i = 0; i < m_LenMoveList.Count; i++)
		{
			//無視対象とする
			MapInfo mapinfo = Scene_Battle_Behaviour.R.battle.GetMapData(m_LenMoveList[i].x, m_LenMoveList[i].y);
			// Move tiles are marked ignored so they stay out of the list, since unlike
			// SetLenDanger they are never added.
			mapinfo.AtkTargetIgnore = true;
		}

		// 移動領域内から外に出る場所を探していく
		for (int i = 0; i < m_LenMoveOutsideList.Count; i++)
		{
			//その位置に置いたと思って処理したいので置く
			Scene_Battle_Behaviour.R.battle.SetMapChara(this, m_LenMoveOutsideList[i].x, m_LenMoveOutsideList[i].y, false);

			//射程リセットしないとだめ
			InitLenAtk();

			// 攻撃の範囲を計算　弓／魔法なので範囲ありで
			SetLenAtk(true, 0);

			// 危険区域(攻撃の範囲）の追加
			for (int j = 0; j < m_LenAtkList.Count; j++)
			{
				// Each tile is added at most once across all edge positions, because use_ignore
				// marks it on first addition.
				m_LenDangerOutsideList.AddEx(m_LenAtkList[j]);
			}
		}

		// 元に戻す
		Scene_Battle_Behaviour.R.battle.SetMapChara(this, x, y, false);

		// Clears the attack cache, which was computed from a temporary position.
		InitLenAtk();
	}





	//----------------------------------------------------------------------------
	/**
	 *	@brief	キャラの射程リストを取得
	 */
	//-----------------------------------------------------------------------------
	public List<Vector2Int> GetLenItemList()
	{
		return m_LenItemList;
	}

	/// <summary>
	/// Clears both the item range and item target lists, so the next SetLenItem recalculates.
	/// </summary>
	public void InitLenItem()
	{
		m_LenItemList.Clear();
		m_RangeItemList.Clear();
	}

	/// <summary>
	/// Linear search over the cached list; returns false if SetLenItem has not filled it.
	/// </summary>
	public bool IsLenItem(int cx, int cy)
	{
		for (int i = 0; i < m_LenItemList.Count; ++i)
		{
			if (m_LenItemList[i].x == cx)
			{
				if (m_LenItemList[i].y == cy)
				{
					return true;
				}
			}
		}

		return false;
	}

	// アイテム射程
	public void SetLenItem(ItemLabel item_label, int override_len_min=-99999, int override_len_max=-99999)
	{
		// Cache guard: returns early while the list has entries, with all item fields unchanged
		// from the last calculation.
		if (m_LenItemList.Count > 0) { return; }

		// 最大射程
		m_LenItemMin = 0;
		m_LenItemMax = 0;
		// Item height checks compare against the thrower's own tile height, stored here; the tile
		// must exist.
		m_LenItemCharaHeightTop10 = Scene_Battle_Behaviour.R.battle.GetMapData(s.PosX, s.PosY).HeightTop10;
		m_RangeItemList.Clear();

		// 装備は武器を参照
		Equip pEquip = GetEquipDB(eEquipSlot.WEAPON);

		//-------------
		// 射程の取得
		//-------------
		Item pItem = ExcelDBController.GetData(item_label);
        m_LenItemMin = pItem.LenMin;
		m_LenItemMax = pItem.LenMax;


        if (IsPassiveSkillToEquip(SkillLabel.SKILL_349_ALCHEMIST_ITEMTHROW))
        {
            // The passive throw skill adds its A parameter to the item's max range. This happens
            // before the overrides, so an override replaces the bonus too.
            m_LenItemMax += GetSkillParamA(SkillLabel.SKILL_349_ALCHEMIST_ITEMTHROW);
        }

        // -99999 means "not given". Example: item LenMax 3, skill +2 gives 5; override_len_max 4
        // gives 4.
        if (override_len_min != -99999) { m_LenItemMin = override_len_min; }
		if (override_len_max != -99999) { m_LenItemMax = override_len_max; }

		
		m_LenItemType	= pItem.LenType;
		m_LenItemHeight = pItem.Height;
		// A WEPON item takes shape, min/max and height from the weapon. This runs after the
		// overrides, so it replaces them and the skill bonus.
		if (m_LenItemType == ExtentTypeLabel.WEPON)
		{
			m_LenItemType	= pEquip.ExtentType;
			m_LenItemMin	= GetLenAtkMin();
			m_LenItemMax	= GetLenAtkMax();
			m_LenItemHeight	= pEquip.Height;


		}
		// A negative item height falls back to the weapon's height tolerance.
		if (m_LenItemHeight < 0)
		{
			m_LenItemHeight = pEquip.Height;
		}

		// 射程取得
		{

			int set_x = s.PosX;
			int set_y = s.PosY;

			// 配置チェック
			int map_count= Scene_Battle_Behaviour.R.battle.GetMapCount();
			// Resets SkillLen to -1 (not reached) and works out each tile's target validity once
			// before the flood.
			for( int i=0; i < map_count;++i )
			{
				MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(i);

				// レベルマップ生成のリセット処理
				pMap.SkillLen = -1;

				// 範囲内かチェックしておく
				pMap.SkillLenTargetEnable = _CheckLenItem(pMap);
			}

			// Visits the thrower's own tile with budget 1. The budget drops to 0, so it does not
			// spread, and the tile is added only if it passes _CheckLenItem (distance 0 passes
			// only when min is 0 or below).
			_SetLenItem(s.PosX, s.PosY, 1);


			// 射程範囲にならない設定がされている
			if (m_LenItemMax <= 0) { return; }

			// 全体
			if (m_LenItemType == ExtentTypeLabel.WHOLE)
			{
				return;
			}
			// 普通
			if (m_LenItemType == ExtentTypeLabel.NORMAL)
			{
				// Item range counts down: each neighbour starts with the full max as its budget.
				// With max 3 the fill goes 3, 2, 1 and stops, reaching 3 steps out.
				_SetLenItem(set_x + 1, set_y + 0, m_LenItemMax);
				_SetLenItem(set_x - 1, set_y + 0, m_LenItemMax);
				_SetLenItem(set_x + 0, set_y + 1, m_LenItemMax);
				_SetLenItem(set_x + 0, set_y - 1, m_LenItemMax);
			}
			// 正方（格子状になる）
			else if (m_LenItemType == ExtentTypeLabel.SQUARE)
			{
				_SetLenItem(set_x + 1, set_y - 1, m_LenItemMax);
				_SetLenItem(set_x + 1, set_y + 0, m_LenItemMax);
				_SetLenItem(set_x + 1, set_y + 1, m_LenItemMax);
				_SetLenItem(set_x - 1, set_y - 1, m_LenItemMax);
				_SetLenItem(set_x - 1, set_y + 0, m_LenItemMax);
				_SetLenItem(set_x - 1, set_y + 1, m_LenItemMax);
				_SetLenItem(set_x + 0, set_y + 1, m_LenItemMax);
				_SetLenItem(set_x + 0, set_y - 1, m_LenItemMax);
			}
			// 直線状
			else if (m_LenItemType == ExtentTypeLabel.LINE)
			{
				// 射程の塗りつぶしに対応してません
				for (int _len = m_LenItemMin; _len <= m_LenItemMax; _len++)
				{
					// LINE marks, for each distance from min to max, the four axis tiles at that
					// distance, each with budget 1 so none spread. A LenCheck tile along the line
					// skips only itself, not the tiles behind it.
					_SetLenItem(set_x + _len, set_y, 1);
					_SetLenItem(set_x - _len, set_y, 1);
					_SetLenItem(set_x, set_y + _len, 1);
					_SetLenItem(set_x, set_y - _len, 1);
				}
			}
			else
			{
				Debug.LogError("使用してはいけない射程形状です >> " + m_LenItemType.ToString());
			}
		}
	}

	// 射程に入っているか。キャラクターを対象にするのではなく、マスからチェックする
	void _SetLenItem(int x, int y, int len, eDirect direct = eDirect.NONE)
	{
		// 対象がいない場合はNG
		MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(x, y);
		// Flood step with a remaining budget. SkillLen holds the largest budget a tile has been
		// reached with, and a tile is handled again only when the new budget is at least as large.
		// This terminates because each step lowers the budget.
		if (pMap == null) { return; }

		if (pMap.pMapChip.LenCheck == 1) { return; } // 射程を通過しない

		// 射程リストの生成リセット処理
		if (pMap.SkillLen >= 0)
		{
			// Example: stored 2, arriving with 2 gets handled again (2 >= 3 is false); arriving
			// with 1 returns (2 >= 2).
			if (pMap.SkillLen >= len + 1) { return; }
		}

		// レベルが-1 : まだ射程を計算していない
		if (pMap.SkillLen == -1)
		{
			// 対象の条件はマップを管理している親で行うので選択の判定なし

			if (pMap.SkillLenTargetEnable)
			{
				// Only the first visit may add the tile, so each tile enters the list at most
				// once. Unlike _CheckLenAtk, the occupant of the tile is not looked at.
				m_LenItemList.AddEx(pMap.pos);
			}
		}
		pMap.SkillLen = len;

		// 射程は1短くしてチェック
		--len;
		// マイナスになる場合はそれ以上調べる必要なし
		if (len <= 0) { return; }


		if (m_LenItemType == ExtentTypeLabel.NORMAL)
		{
			// 普通
			_SetLenItem(x + 1, y + 0, len, direct);
			_SetLenItem(x - 1, y + 0, len, direct);
			_SetLenItem(x + 0, y + 1, len, direct);
			_SetLenItem(x + 0, y - 1, len, direct);
		}
		else if (m_LenItemType == ExtentTypeLabel.SQUARE)
		{
			// 正方（格子状になる）
			_SetLenItem(x + 1, y - 1, len, direct);
			_SetLenItem(x + 1, y + 0, len, direct);
			_SetLenItem(x + 1, y + 1, len, direct);
			_SetLenItem(x - 1, y + 1, len, direct);
			_SetLenItem(x - 1, y + 0, len, direct);
			_SetLenItem(x - 1, y - 1, len, direct);
			_SetLenItem(x + 0, y + 1, len, direct);
			_SetLenItem(x + 0, y - 1, len, direct);
		}
		else
		{
			Debug.LogError("使用してはいけない射程形状です >> " + m_LenItemType.ToString());
		}
	}

	private bool _CheckLenItem(MapInfo pMap)
	{
		// Rejects hidden-range tiles, tiles that cannot be stood on top of, tiles past the item's
		// height tolerance, and tiles nearer than the item's min range.
		if (pMap.pMapChip.LenDraw == 1) { return false; } // 射程を表示しない
		if (pMap.pMapChip.NoTop == 1) { return false; }   // 上に置かれない

		// 高さ制限
		int height = m_LenItemCharaHeightTop10 - pMap.HeightTop10;
		if (height < 0) { height = -height; }
		if (m_LenItemHeight < height) { return false; }

		// 距離
		int diff_x = s.PosX - pMap.x;
		if (diff_x < 0) { diff_x = -diff_x; }
		int diff_y = s.PosY - pMap.y;
		if (diff_y < 0) { diff_y = -diff_y; }

		// COSTが射程範囲に入っているか。（底上げがない場合は0なので通る）
		if ((diff_x + diff_y) < m_LenItemMin) { return false; }

		return true;
	}



	//----------------------------------------------------------------------------
	/**
	 *	@brief	キャラの移動力リストを取得
	 */
	//-----------------------------------------------------------------------------
	public List<Vector2Int> GetLenMoveList()
	{
		return m_LenMoveList;
	}

	//! キャラの移動力外リストを取得
	public List<Vector2Int> GetLenMoveOutsideList()
	{
		return m_LenMoveOutsideList;
	}

	//! 移動射程を初期化
	public void InitLenMove()
	{
		// Clears both the move list and its edge list; needed before SetLenMove will recalculate.
		m_LenMoveList.Clear();
		m_LenMoveOutsideList.Clear();
	}

	//! 移動リストに座標が含まれているか確認
	public bool IsLenMove(int cx, int cy)
	{
		for (int i = 0; i < m_LenMoveList.Count; ++i)
		{
			if (m_LenMoveList[i].x == cx)
			{
				if (m_LenMoveList[i].y == cy)
				{
					return true;
				}
			}
		}

		return false;
	}


	//----------------------------------------------------------------------------
	/**
	 *	@brief	指定された位置を中心とした移動力を計算
	 *			
	 *	@param	sx	指定位置X
	 *	@param	sy	指定位置Y
	 *	@param	set_move	-1	パラメータを使用
	 *	@param	set_outside	移動領域内から外に出る場所を検出するか
	 */
	//-----------------------------------------------------------------------------
	public	bool	SetLenMove( int sx, int sy, int set_move = -1, bool set_outside = false )
	{
		// Cache guard. It returns false when the list is reused and true when it recalculates. A
		// calculation always adds the start tile, so the list is never empty afterwards.
		if (m_LenMoveList.Count > 0) { return false; }

		int move = GetParam(eCharaParam.MOV);
		int jump = GetParam(eCharaParam.JMP10);

		// 状態を見て処理
		// ステータスアップもあるがスローが最優先
		if (IsState(StateLabel.BAD_SLOW))
		{
			// Slow caps move at 2 and jump at 20. Both checks come before set_move, so an explicit
			// set_move still overrides the cap: MOV 5 slowed gives 2, set_move 4 gives 4.
			if (move > 2) { move = 2; }
		}

		if (IsState(StateLabel.BAD_SLOW))
		{
			if (jump > 20) { jump = 20; }
		}
		
		if( set_move != -1 )
		{
			move = set_move;
		}

		// InitLenMove(sx,sy,move) reads this stored jump value, so it must be set before that
		// call.
		m_pLenMoveJumMax	= jump;
		// Reset here, then set true if any one of the five checks below passes (passive skills, an
		// equipment enchant, or a buff state).
		m_ZocThrough		= false;

		//! ＡＤＤスキルチェック
		{
			if ( IsPassiveSkillToEquip(SkillLabel.SKILL_239_ASSASSIN_NOZOC) )
			{
				m_ZocThrough	= true;
			}
		}

		//! ＥＧスキル刻インチェック
		{
			if ( GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_INVALID_ZOC ) > 0)
			{
				m_ZocThrough	= true;
			}
		}

		//! バフ無効
		{
			if (IsState(StateLabel.BUF_ZOC_INVALID))
			{
				m_ZocThrough	= true;
			}
		}

		// 強制敵チェック
		{
			if ( IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN) )
			{
				m_ZocThrough	= true;
			}
		}

		//! スキル１：温故知新チェック
		{
			if ( IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2) )
			{
				m_ZocThrough	= true;
			}
		}

		// Prepares the per-tile move flags, but only within Manhattan distance move of the start;
		// tiles farther out get MoveEnable false.
		InitLenMove(sx, sy, move);

		//-------------
		// 移動リストにチェック追加
		//-------------
		m_LenMoveList.Clear();
		m_LenMoveOutsideList.Clear();
		MapInfo pMapi = Scene_Battle_Behaviour.R.battle.GetMapData(sx, sy);
		// The start tile is marked and listed first, so the character can always stay where it is.
		pMapi.MoveCheck = 1;
		m_LenMoveList.AddEx(pMapi.pos);

		if (move > 0)
		{
			// Four walks start in the orthogonal directions with the full move and jump budgets.
			// With move 0 only the start tile is listed.
			_SetLenMove(sx, sy, sx, sy, 1, 0, move, jump, 0, 0);
			_SetLenMove(sx, sy, sx, sy, -1, 0, move, jump, 0, 0);
			_SetLenMove(sx, sy, sx, sy, 0, 1, move, jump, 0, 0);
			_SetLenMove(sx, sy, sx, sy, 0, -1, move, jump, 0, 0);
		}

		// An edge tile is a move tile with an orthogonal neighbour whose MoveCheck is still 0
		// after the walk. Tiles outside the move radius keep 0 from InitLenMove, so they count as
		// outside.
		if (set_outside)
		{
			for (int i = 0; i < m_LenMoveList.Count; ++i)
			{
				var pos = m_LenMoveList[i];

				if (GetMoveOutSideCheck(pos))
				{
					m_LenMoveOutsideList.AddEx(pos);
				}
			}
		}

		return true;
	}

	//! 移動領域外に出るか
	private bool GetMoveOutSideCheck(Vector2Int pPos)
	{
		// True if any existing orthogonal neighbour has MoveCheck 0. Off-map neighbours (null) do
		// not count, so the map border alone doesn't make a tile an edge.
		MapInfo pMap = null;

		// 左
		pMap = Scene_Battle_Behaviour.R.battle.GetMapData(pPos.x - 1, pPos.y);
		if ((pMap != null)
			&& (pMap.MoveCheck == 0))
		{
			return true;
		}

		// 右
		pMap = Scene_Battle_Behaviour.R.battle.GetMapData(pPos.x + 1, pPos.y);
		if ((pMap != null)
			&& (pMap.MoveCheck == 0))
		{
			return true;
		}

		// 上
		pMap = Scene_Battle_Behaviour.R.battle.GetMapData(pPos.x , pPos.y + 1);
		if ((pMap != null)
			&& (pMap.MoveCheck == 0))
		{
			return true;
		}

		// 下
		pMap = Scene_Battle_Behaviour.R.battle.GetMapData(pPos.x, pPos.y - 1);
		if ((pMap != null)
			&& (pMap.MoveCheck == 0))
		{
			return true;
		}

		return false;

	}


	//----------------------------------------------------------------------------
	/**
	 *	@brief	事前に移動範囲を調べて以後キャッシュに入っているものを使用する
	 */
	//-----------------------------------------------------------------------------
	public void SetLenMoveAll()
	{
		// Whole-map move precalculation with no radius limit. It returns silently when no battle
		// scene exists. Here MoveCheck becomes 1 for tiles that are both enterable and stoppable,
		// and 0 for the rest.
		if( Scene_Battle_Behaviour.R == null )
		{
			return;
		}
		//-------------
		//  移動タイプを取得
		//-------------
		m_LenMoveType = (eMoveType)GetParam(eCharaParam.MOVE_TYPE);

		if (m_LenMoveType == eMoveType.NONE)
		{
			// A missing move type is logged but not fatal; the loop still runs with NONE.
			Debug.LogError("移動タイプが存在しません >> " + s.CLabel.ToString() + " / " + s.ELabel.ToString());
		}

		//-------------
		// 高さ情報を取得
		//-------------
		eCharaSize chara_size = (eCharaSize)GetParam(eCharaParam.CHARA_SIZE);


		//-------------
		// マップの移動情報を更新
		//-------------
		int map_count = Scene_Battle_Behaviour.R.battle.GetMapCount();
		for( int i=0; i < map_count;++i )
		{
			MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(i);
			// 移動初期化
			pMap.MoveCheck = 0;
			pMap.MoveStopEnable = false;

			// 高さ情報キャッシュ
			pMap.CharaHeightTop10 = GetHeightTop(pMap, chara_size);
			pMap.CharaHeightBottom10 = GetHeightBottom(pMap, chara_size);
			pMap.CharaMoveFlag = GetMoveFlag(pMap, chara_size);
			pMap.CharaNoTop = GetNoTop(pMap, chara_size);

			pMap.MoveEnable = CheckLenMoveEnable(pMap, true);

			if ( pMap.MoveEnable )
			{
				// 移動禁止
				pMap.MoveStopEnable = CheckLenMoveStopCheckSet(pMap.x, pMap.y, chara_size, m_LenMoveType);
			}

			// ここで受け取れる最終的な移動情報
			if ( pMap.MoveEnable && pMap.MoveStopEnable )
			{
				pMap.MoveCheck = 1;
			}
		}
	}

	//----------------------------------------------------------------------------
	/**
	 *	@brief	指定の位置を中心に移動できる情報を更新
	 */
	//-----------------------------------------------------------------------------
	public void InitLenMove(int sx, int sy, int move)
	{
		// Resets move flags on every tile and works out, for tiles within Manhattan distance move
		// of (sx,sy), whether the character can enter, stop on, and jump past each one. It returns
		// with nothing done if no battle scene exists.
		if( Scene_Battle_Behaviour.R == null )
		{
			return;
		}

		m_LenMoveType = (eMoveType)GetParam(eCharaParam.MOVE_TYPE);

		if (m_LenMoveType == eMoveType.NONE)
		{
			Debug.LogError("移動タイプが存在しません >> " + s.CLabel.ToString() + " / " + s.ELabel.ToString());
		}


		//-------------
		// すり抜けチェック
		//-------------
		bool pan_zoc_ignore = false; // 移動タイプを無視して移動できる状態

		if (IsPassiveSkillToEquip(SkillLabel.SKILL_567_ENEMY_THROUGH))
		{
			pan_zoc_ignore = true;
		}

		// Either the pass-through skill or a nonzero enchant sets the flag that is handed to
		// CheckLenMoveEnable for each tile.
		if (GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_MOVE_PASS) > 0)
		{
			pan_zoc_ignore = true;
		}


		//-------------
		// 高さ情報を取得
		//-------------
		eCharaSize chara_size = (eCharaSize)GetParam(eCharaParam.CHARA_SIZE);

		//-------------
		// マップの移動情報を更新
		//-------------
		int map_count = Scene_Battle_Behaviour.R.battle.GetMapCount();


		// スキップできるジャンプ回数
		int skip_jump_count = m_pLenMoveJumMax / 20;

		for( int i=0; i < map_count;++i )
		{
			MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(i);

			// 移動初期化
			pMap.MoveCheck = 0;
			pMap.MoveStopEnable = false;
			pMap.JumpSkip = false;

			// 範囲外の場合は調べない
			int diff_x = sx - pMap.x;
			if (diff_x < 0) { diff_x = -diff_x; }

			int diff_y = sy - pMap.y;
			if (diff_y < 0) { diff_y = -diff_y; }

			// Example: centre (5,5), move 3; tile (7,7) is 4 away, so it is disabled and skips
			// every later check.
			if ((diff_x + diff_y) > move)
			{
				pMap.MoveEnable = false;
				continue;
			}

			// 高さ情報キャッシュ
			pMap.CharaHeightTop10	= GetHeightTop(pMap, chara_size);
			pMap.CharaHeightBottom10= GetHeightBottom(pMap, chara_size);
			pMap.CharaMoveFlag = GetMoveFlag(pMap, chara_size);
			pMap.CharaNoTop = GetNoTop(pMap, chara_size);

			pMap.MoveEnable = CheckLenMoveEnable(pMap,pan_zoc_ignore);
			if ( pMap.MoveEnable )
			{
				// 移動禁止
				pMap.MoveStopEnable = CheckLenMoveStopCheckSet(pMap.x, pMap.y, chara_size, m_LenMoveType);
			}

			// 別陣営のキャラが居る場所は
			// すり抜けない
			CharaInfo pCharaInfo = pMap.GetCharaInfo();
			
			// The checks below only decide JumpSkip; MoveEnable and MoveStopEnable computed above
			// stay as set. A tile is jumped past only if it has no character of another side, no
			// MoveBlock, no JumpNgFlag, and the jump count is above zero.
			if( pCharaInfo != null )
			{
				if( pCharaInfo.s.UType != s.UType )
				{
					pMap.JumpSkip = false;
					continue;
				}
			}
			if (pMap.MoveBlock)
			{
				pMap.JumpSkip = false;
				continue;
			}
			if (pMap.pMapChip.JumpNgFlag)
			{
				pMap.JumpSkip = false;
				continue;
			}

			// ジャンプ回数がゼロならスキップできない
			if (skip_jump_count <= 0)
			{
				pMap.JumpSkip = false;
				continue;
			}

			pMap.JumpSkip = true;
		}
	}

	// 指定キャラのサイズで一番標高の高いものを返す
	public int GetHeightTop(MapInfo pMap, eCharaSize chara_size)
	{
		// Returns the highest HeightTop10 under the character's footprint: its own tile for S1x1,
		// the full 3x3 block for S3x3, or the tile plus two neighbours along one axis for S3x1 and
		// S1x3. Off-map tiles are ignored. Example: centre 30, neighbours 50 and 20 gives 50. A
		// null tile gives 0.
		if (pMap == null) { return 0; }

		if (chara_size == eCharaSize.S1x1)
		{
			return pMap.HeightTop10;
		}


		int x = pMap.x;
		int y = pMap.y;
		int height_top = pMap.HeightTop10;

		if (chara_size == eCharaSize.S3x3)
		{
			MapInfo map_1100 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y + 1);
			MapInfo map_1000 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y + 0);
			MapInfo map_1001 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y - 1);
			MapInfo map_0100 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 0, y + 1);
			MapInfo map_0001 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 0, y - 1);
			MapInfo map_1101 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y + 1);
			MapInfo map_1010 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y + 0);
			MapInfo map_1011 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y - 1);

			if ((map_1100 != null) && (height_top < map_1100.HeightTop10))
			{
				height_top = map_1100.HeightTop10;
			}
			if ((map_1000 != null) && (height_top < map_1000.HeightTop10))
			{
				height_top = map_1000.HeightTop10;
			}
			if ((map_1001 != null) && (height_top < map_1001.HeightTop10))
			{
				height_top = map_1001.HeightTop10;
			}
			if ((map_0100 != null) && (height_top < map_0100.HeightTop10))
			{
				height_top = map_0100.HeightTop10;
			}
			if ((map_0001 != null) && (height_top < map_0001.HeightTop10))
			{
				height_top = map_0001.HeightTop10;
			}
			if ((map_1101 != null) && (height_top < map_1101.HeightTop10))
			{
				height_top = map_1101.HeightTop10;
			}
			if ((map_1010 != null) && (height_top < map_1010.HeightTop10))
			{
				height_top = map_1010.HeightTop10;
			}
			if ((map_1011 != null) && (height_top < map_1011.HeightTop10))
			{
				height_top = map_1011.HeightTop10;
			}
		}
		else if (chara_size == eCharaSize.S3x1)
		{
			MapInfo map_n1m = null;
			MapInfo map_p1m = null;
			// S3x1 spreads along x when facing U or D and along y when facing L or R; S1x3 does
			// the opposite. For any other facing both stay null and only the centre height counts.
			if (s.Direct == eDirect.U || s.Direct == eDirect.D)
			{
				map_n1m = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y);
				map_p1m = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y);
			}
			if (s.Direct == eDirect.L || s.Direct == eDirect.R)
			{
				map_n1m = Scene_Battle_Behaviour.R.battle.GetMapData(x, y + 1);
				map_p1m = Scene_Battle_Behaviour.R.battle.GetMapData(x, y - 1);
			}

			if ((map_n1m != null) && (height_top < map_n1m.HeightTop10))
			{
				height_top = map_n1m.HeightTop10;
			}
			if ((map_p1m != null) && (height_top < map_p1m.HeightTop10))
			{
				height_top = map_p1m.HeightTop10;
			}
		}
		else if (chara_size == eCharaSize.S1x3)
		{
			MapInfo map_n1m = null;
			MapInfo map_p1m = null;
			if (s.Direct == eDirect.U || s.Direct == eDirect.D)
			{
				map_n1m = Scene_Battle_Behaviour.R.battle.GetMapData(x, y + 1);
				map_p1m = Scene_Battle_Behaviour.R.battle.GetMapData(x, y - 1);
			}
			if (s.Direct == eDirect.L || s.Direct == eDirect.R)
			{
				map_n1m = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y);
				map_p1m = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y);
			}

			if ((map_n1m != null) && (height_top < map_n1m.HeightTop10))
			{
				height_top = map_n1m.HeightTop10;
			}
			if ((map_p1m != null) && (height_top < map_p1m.HeightTop10))
			{
				height_top = map_p1m.HeightTop10;
			}
		}

		return height_top;
	}

	// 指定キャラのサイズで一番標高の低いものを返す
	public int GetHeightBottom(MapInfo pMap, eCharaSize chara_size)
	{
		// Same footprints as GetHeightTop but keeps the lowest surface height; both compare
		// HeightTop10. Example: centre 30, neighbours 50 and 20 gives 20. A null tile gives 0.
		if (pMap == null) { return 0; }

		if (chara_size == eCharaSize.S1x1)
		{
			return pMap.HeightTop10;
		}


		int x = pMap.x;
		int y = pMap.y;
		int height_bottom = pMap.HeightTop10;

		if (chara_size == eCharaSize.S3x3)
		{
			MapInfo map_1100 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y + 1);
			MapInfo map_1000 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y + 0);
			MapInfo map_1001 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y - 1);
			MapInfo map_0100 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 0, y + 1);
			MapInfo map_0001 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 0, y - 1);
			MapInfo map_1101 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y + 1);
			MapInfo map_1010 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y + 0);
			MapInfo map_1011 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y - 1);

			if ((map_1100 != null) && (height_bottom > map_1100.HeightTop10))
			{
				height_bottom = map_1100.HeightTop10;
			}
			if ((map_1000 != null) && (height_bottom > map_1000.HeightTop10))
			{
				height_bottom = map_1000.HeightTop10;
			}
			if ((map_1001 != null) && (height_bottom > map_1001.HeightTop10))
			{
				height_bottom = map_1001.HeightTop10;
			}
			if ((map_0100 != null) && (height_bottom > map_0100.HeightTop10))
			{
				height_bottom = map_0100.HeightTop10;
			}
			if ((map_0001 != null) && (height_bottom > map_0001.HeightTop10))
			{
				height_bottom = map_0001.HeightTop10;
			}
			if ((map_1101 != null) && (height_bottom > map_1101.HeightTop10))
			{
				height_bottom = map_1101.HeightTop10;
			}
			if ((map_1010 != null) && (height_bottom > map_1010.HeightTop10))
			{
				height_bottom = map_1010.HeightTop10;
			}
			if ((map_1011 != null) && (height_bottom > map_1011.HeightTop10))
			{
				height_bottom = map_1011.HeightTop10;
			}
		}
		else if (chara_size == eCharaSize.S3x1)
		{
			MapInfo map_n1m = null;
			MapInfo map_p1m = null;
			if (s.Direct == eDirect.U || s.Direct == eDirect.D)
			{
				map_n1m = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y);
				map_p1m = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y);
			}
			if (s.Direct == eDirect.L || s.Direct == eDirect.R)
			{
				map_n1m = Scene_Battle_Behaviour.R.battle.GetMapData(x, y + 1);
				map_p1m = Scene_Battle_Behaviour.R.battle.GetMapData(x, y - 1);
			}

			if ((map_n1m != null) && (height_bottom > map_n1m.HeightTop10))
			{
				height_bottom = map_n1m.HeightTop10;
			}
			if ((map_p1m != null) && (height_bottom > map_p1m.HeightTop10))
			{
				height_bottom = map_p1m.HeightTop10;
			}
		}
		else if (chara_size == eCharaSize.S1x3)
		{
			MapInfo map_n1m = null;
			MapInfo map_p1m = null;
			if (s.Direct == eDirect.U || s.Direct == eDirect.D)
			{
				map_n1m = Scene_Battle_Behaviour.R.battle.GetMapData(x, y + 1);
				map_p1m = Scene_Battle_Behaviour.R.battle.GetMapData(x, y - 1);
			}
			if (s.Direct == eDirect.L || s.Direct == eDirect.R)
			{
				map_n1m = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y);
				map_p1m = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y);
			}

			if ((map_n1m != null) && (height_bottom > map_n1m.HeightTop10))
			{
				height_bottom = map_n1m.HeightTop10;
			}
			if ((map_p1m != null) && (height_bottom > map_p1m.HeightTop10))
			{
				height_bottom = map_p1m.HeightTop10;
			}
		}

		return height_bottom;
	}
}
