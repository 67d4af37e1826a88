/*
 * Finds a four-direction path across the battle map grid from a start cell to a target cell, and
 * collects each found path as a list of cells. Search checks the target and decides whether zones
 * of control are ignored, then _InitData resets one record per cell and seeds the open list with
 * the start. The loop takes the cheapest open record with _GetMiniCost and scores its four
 * neighbours with _SetCost; the loop ends when the target is taken. _ResetData then follows parent
 * links back from the target and appends the path to m_AsterList, which GetListNum and GetList
 * read. The point list is a separate store that the search does not touch.
 */
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

//==============================================================================
/*
	経路探索を行います。

	動作手順

	・Search()	// 動く方向を探索
  ・GetListNum()	// 探索結果として格納された Index Max を取得。
  ・GetList()	// 探索結果を取得

*/
//==============================================================================
/// <summary>
/// 経路探索を行います。
/// </summary>
public class Astar
{
    void _InitData(int StartX, int StartY, int TargetX, int TargetY)
    {
        m_Start.x = StartX;
        m_Start.y = StartY;
        m_Target.x = TargetX;
        m_Target.y = TargetY;
        // Map size is read again on every search, so the per-cell array follows the current battle
        // map.
        m_MapSize = Scene_Battle_Behaviour.R.battle.GetMapSize();

        // なかった場合
        if (m_Data == null || m_Data.Length != (m_MapSize.x * m_MapSize.y))
        {
            // The array is reallocated only when the cell count changes; otherwise the existing
            // records are reset in place.
            m_Data = new AStartInfo[(m_MapSize.x * m_MapSize.y)];
        }

        // 全てのマップに対して 経路データを作る
        int x, y;
        for (y = 0; y < m_MapSize.y; y++)
        {
            for (x = 0; x < m_MapSize.x; x++)
            {
                // Cells are stored row by row; on a map 10 wide, cell (3, 2) is at index 2 * 10 +
                // 3 = 23.
                int work = y * m_MapSize.x + x;

                // データ領域がなかったら
                if (m_Data[work] == null)
                {
                    m_Data[work] = new AStartInfo();
                }

                // 初期化
                m_Data[work].Initialize();
            }
        }

        // 開始指定ポイント
        AStartInfo start = m_Data[StartY * m_MapSize.x + StartX];
        // The start is marked as costed but keeps Cost 0 and AddCost 0, so CheckCost always
        // answers -1 for it and it never gets a parent; this is what stops path rebuilding at the
        // start.
        start.DataPos.x = StartX;
        start.DataPos.y = StartY;
        start.SetCost = true;

        // オープンリストに追加
        RLib.AddEx<AStartInfo>(m_pOpenList, start);
    }

    /// <summary>
    /// 座標とその祖先候補を引数にして、評価する。
    /// </summary>
    void _SetCost(CharaInfo pChara,
        AStartInfo pData, int Jump,
        int sx, int sy,
        int x, int y, int ax, int ay, int jump_move = 0)
    {
        int tx = x + ax;
        int ty = y + ay;

        // Neighbours off the map are dropped. The recursive jump call also passes through this
        // check.
        if (tx < 0 || ty < 0 || tx >= m_MapSize.x || ty >= m_MapSize.y) return;
        if (sx == tx && sy == ty) return;

        MapInfo map = Scene_Battle_Behaviour.R.battle.GetMapData(sx, sy);
        if (map == null) return;

        MapInfo map2 = Scene_Battle_Behaviour.R.battle.GetMapData(tx, ty);
        if (map2 == null) return;
        // ジャンプできないけどそっちに向かうなら
        // ジャンプできる点まで抜けているかをチェックする
        if (map2.JumpSkip && jump_move == 0)
        {
            // Jump-over case: the neighbour is marked JumpSkip and lies at least JUMP_SKIP_HEIGHT
            // below the source. The cell one further in the same direction is then tried as a
            // landing spot.
            if ((map.HeightTop10 - map2.HeightTop10) >= DF.JUMP_SKIP_HEIGHT)
            {
                // 二つ先が通れるようならそちらに抜けていく
                MapInfo map0 = Scene_Battle_Behaviour.R.battle.GetMapData(tx + ax, ty + ay);
                if (map0 != null)
                {
                    int h = Mathf.Abs(map.HeightTop10 - map0.HeightTop10);
                    int m = Mathf.Abs(map.x - map0.x) + Mathf.Abs(map.y - map0.y);
                    // Landing is allowed when the height difference is under the jump value
                    // divided by the distance, using integer division; with a jump of 50 and a
                    // distance of 2, h must be under 25.
                    if (h < (m_JumpMoveMax / m))
                    {
                        // Recursing with tx, ty as the base scores the next cell on from the same
                        // source and parent. It adds one to jump_move, which raises both cost and
                        // CheckCount.
                        _SetCost(pChara, pData, Jump, sx, sy, tx, ty, ax, ay, jump_move + 1);
                    }
                }
            }
        }

        // Unit-specific passability is checked only when a unit is given.
        if (pChara != null && pChara.CheckMapThrough(sx, sy, tx, ty, Jump) == false) return;
        if (map2.MoveCheck == 0)
            return;

        int cost = map2.MoveCost;
        if (m_ZocThrough == false)
        {
            // pChara is dereferenced here without a null check; this is reachable only with a
            // unit, because Search sets m_ZocThrough to true whenever pChara is null.
            if (map2.ZocType != eUType.NONE && pChara.s.UType != map2.ZocType)
            {
                // Entering another side's zone of control costs 99 instead of the cell's move
                // cost, so such cells are used only as a last resort.
                cost = 99;
            }
        }
        int new_cost = cost + jump_move;

        // pDataの高低差を計算
        int high = map.HeightTop10 - map2.HeightTop10;
        if (high < 0)
        {
            high = -high;
        }

        // A height difference of 20 gives 400 * 0.00001 = 0.004, and each jumped cell adds 0.1.
        // These fractions separate routes whose integer costs are equal.
        float work_high = (high * high) * 0.00001f;
        float work_jmp = jump_move * 0.1f;
        float new_addcost = work_high + work_jmp;

        int pos = ty * m_MapSize.x + tx;

        AStartInfo pMap = m_Data[pos];
        // A cell that already has a record is reparented only when the route through pData is
        // strictly cheaper, comparing Cost first and then AddCost. It is not added to the open
        // list again.
        if (pMap.SetCost == true)
        {
            // コストチェック
            if (pMap.CheckCost(pData, new_cost, new_addcost) == 1)
            {
                // 新たに確定したので張りかえる
                pMap.SetParam(pData, sx, sy, tx, ty, new_cost, new_addcost, m_CheckCount + jump_move);
            }
        }
        else
        {
            // 新たに確定したので張りかえる
            pMap.SetParam(pData, sx, sy, tx, ty, new_cost, new_addcost, m_CheckCount + jump_move);
            // Only newly costed cells join the open list.
            RLib.AddEx<AStartInfo>(m_pOpenList, pMap);
        }
    }

    /// <summary>
    /// オープンリストから最小のコストを持つデータを一つ出して返す。
    /// </summary>
    AStartInfo _GetMiniCost(int count)
    {
        // Search calls this only while the open list is non-empty, so index 0 exists. When count
        // is 0 that first entry is the starting candidate.
        AStartInfo pAstar = m_pOpenList[0];
        AStartInfo pAstarMin = null;

        if (count == 0)
            pAstarMin = pAstar;

        // リストを張りなおす
        int no;
        // Rebuilds the pNext chain in list order so the scan below can walk the open list as a
        // linked chain.
        for (no = 0; no < m_pOpenList.Count; no++)
        {
            AStartInfo pWork = m_pOpenList[no];
            pWork.pNext = null;
            if (no > 0)
            {
                m_pOpenList[no - 1].pNext = pWork;
            }
        }

        while (pAstar != null)
        {
            // Only records whose CheckCount is at most count are eligible. A jump landing gets
            // CheckCount one higher per jumped cell, so it waits that many extra expansions.
            if (pAstar.CheckCount <= count)
            {
                // 引数以下のものをチェックする
                if (pAstarMin != null)
                {
                    // The ranking key is Cost + Heuristic + AddCost. On an exact tie the smaller
                    // Heuristic wins, and otherwise the earlier entry in the list wins.
                    float new_mini_cost = pAstarMin.Cost + pAstarMin.Heuristic + pAstarMin.AddCost;
                    float new_ast_cost = pAstar.Cost + pAstar.Heuristic + pAstar.AddCost;

                    if (new_mini_cost > new_ast_cost)
                    {
                        pAstarMin = pAstar;
                    }
                    // 双方同じコストならヒューリスティック値の小さいほうを優先する
                    else if ((new_mini_cost == new_ast_cost) && pAstarMin.Heuristic > pAstar.Heuristic)
                    {
                        pAstarMin = pAstar;
                    }
                }
                else
                {
                    pAstarMin = pAstar;
                }
            }
            pAstar = pAstar.pNext;
        }

        if (pAstarMin == null && count == 0)
        {
            Debug.LogError("pAstarMin is null  ct =\t" + count);
            return null;
        }

        // 見つからなければ count を小さくして検索しなおす
        if (pAstarMin == null && count > 0)
            return _GetMiniCost(count - 1);

        // The chosen record leaves the open list whether or not it is the target.
        m_pOpenList.Remove(pAstarMin);

        // 目的地にたどり着いたのであれば終了
        if (pAstarMin.DataPos.x == m_Target.x
            && pAstarMin.DataPos.y == m_Target.y)
        {
            // Returning null on reaching the target ends the loop in Search.
            return null;
        }

        return pAstarMin;
    }

    /// <summary>
    /// 経路が見つかった場合の後処理を行います。
    /// </summary>
    void _ResetData()
    {
        int pos = m_Target.y * m_MapSize.x + m_Target.x;
        AStartInfo pAst = m_Data[pos];

        // リストを復元できない
        if (pAst.pParent == null)
        {
            // When the target never received a parent, no route exists and m_AsterList is left
            // unchanged.
            m_pOpenList.Clear();

            Debug.LogError("到達できる経路がないよ\tSTART =\t" + m_Start.ToString() + "\tTarget = " + m_Target.ToString());
            return;
        }

        m_DataList.Clear();

        // 復元してリストに設定
        while (pAst.pParent != null)
        {
            // Cells are gathered from the target back to the start and exclude the start. Parent
            // links are cleared while walking.
            RLib.AddEx<Vector2Int>(m_DataList, pAst.DataPos);

            AStartInfo next = pAst.pParent;
            pAst.pParent = null;
            pAst = next;
        }

        // After reversal the first entry is the step next to the start and the last is the target.
        m_DataList.Reverse();

        int no;
        for (no = 0; no < m_DataList.Count; no++)
        {
            // The path is appended, not replaced, so searches run with InitFlag false chain onto
            // the previous path.
            RLib.AddEx<Vector2Int>(m_AsterList, m_DataList[no]);
        }

        // 終わったのでオープンリストをクリア
        m_pOpenList.Clear();
    }

    //========================================================================
    /// <summary>
    /// 検索後経路データを取得
    /// </summary>
    public int GetListNum()
    {
        return m_AsterList.Count;
    }

    /// <summary>
    /// 検索後経路データを取得
    /// </summary>
    public Vector2Int GetList(int no)
    {
        // no must be in 0 to GetListNum() - 1.
        return m_AsterList[no];
    }
    public void Search(CharaInfo pChara,
        int sx, int sy, int tx, int ty, bool InitFlag)
    {
        // Without InitFlag the earlier path and m_CheckCount carry over, so CheckCount values keep
        // rising across chained searches.
        if (InitFlag)
        {
            m_AsterList.Clear();
            m_CheckCount = 0;
        }

        MapInfo map = Scene_Battle_Behaviour.R.battle.GetMapData(sx, sy);
        if (map == null) return;

        // 目的地
        MapInfo target_map = Scene_Battle_Behaviour.R.battle.GetMapData(tx, ty);
        if (target_map == null) return;

        // そもそも通れないのであれば
        if (pChara != null && target_map.MoveStopEnable == false) return;

        // A unit on the target stops the search when it is the searcher standing there already, or
        // when it is another unit. A search without a unit continues either way.
        CharaInfo t_pChara = target_map.GetCharaInfo(true);
        if (t_pChara != null)
        {
            // 目標移動ポイントがプレイヤーで　目標移動がプレイヤー場所のであれば
            if (pChara == t_pChara &&
                pChara.s.PosX == tx &&
                pChara.s.PosY == ty)
            {
                return;
            }

            // 目標ポイントに他者がいるのであれば
            if (pChara != null && pChara != t_pChara)
            {
                return;
            }
        }

        // A search without a unit (TestCharacterMove's) heeds no zone of control.
        m_ZocThrough = pChara == null;

        if (pChara != null && pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_239_ASSASSIN_NOZOC))
            m_ZocThrough = true;

        if (pChara != null && pChara.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_INVALID_ZOC) > 0)
            m_ZocThrough = true;
        // スロウ・催眠・全裸状態のZOC無効
        if (pChara != null && pChara.IsState(StateLabel.BUF_ZOC_INVALID)) m_ZocThrough = true;

        if (pChara != null && pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN))
            m_ZocThrough = true;
        // パッシブスキル：鬼崎　敵専用ZOC無効化能力
        if (pChara != null && pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2)) m_ZocThrough = true;
        // パッシブスキル：進撃の超大型巨人・進撃の巨大虫　すり抜け能力

        _InitData(sx, sy, tx, ty);

        // 50 is used only when pChara is null (a search without a unit, which skips the unit's
        // stop and pass checks).
        int jump = 50;

        // The jump parameter serves as both the pass-check value for CheckMapThrough and the
        // jump-over limit.
        if (pChara != null)
            jump = pChara.GetParam(eCharaParam.JMP10, null, false);

        m_JumpMoveMax = jump;
        while (m_pOpenList.Count > 0)
        {
            // 一番最小のコストを取得
            AStartInfo pp = _GetMiniCost(m_CheckCount);
            if (pp == null)
                break;

            // The increment comes before expansion, so neighbours set now get CheckCount equal to
            // the count used in the next _GetMiniCost call and are eligible right away.
            m_CheckCount++;

            // The expansion order depends on how the cell was entered: after a vertical step,
            // sideways neighbours are scored first. The order matters because equal-cost entries
            // favour whichever was listed first.
            if (pp.Direct == eDirect.U
                || pp.Direct == eDirect.D)
            {
                _SetCost(pChara, pp, jump,
                    pp.DataPos.x, pp.DataPos.y,
                    pp.DataPos.x, pp.DataPos.y, 1, 0);
                _SetCost(pChara, pp, jump,
                    pp.DataPos.x, pp.DataPos.y,
                    pp.DataPos.x, pp.DataPos.y, -1, 0);
                _SetCost(pChara, pp, jump,
                    pp.DataPos.x, pp.DataPos.y,
                    pp.DataPos.x, pp.DataPos.y, 0, 1);
                _SetCost(pChara, pp, jump,
                    pp.DataPos.x, pp.DataPos.y,
                    pp.DataPos.x, pp.DataPos.y, 0, -1);
            }
            else
            {
                _SetCost(pChara, pp, jump,
                    pp.DataPos.x, pp.DataPos.y,
                    pp.DataPos.x, pp.DataPos.y, 0, 1);
                _SetCost(pChara, pp, jump,
                    pp.DataPos.x, pp.DataPos.y,
                    pp.DataPos.x, pp.DataPos.y, 0, -1);
                _SetCost(pChara, pp, jump,
                    pp.DataPos.x, pp.DataPos.y,
                    pp.DataPos.x, pp.DataPos.y, 1, 0);
                _SetCost(pChara, pp, jump,
                    pp.DataPos.x, pp.DataPos.y,
                    pp.DataPos.x, pp.DataPos.y, -1, 0);
            }
        }

        // Runs both when the target was reached and when the open list ran out.
        _ResetData();
    }

    //========================================================================
    /// <summary>
    /// ポイントデータを初期化
    /// </summary>
    public void InitPoint()
    {
        // The point list is independent of the searched path; SetPoint appends to it, and GetPoint
        // reads it by index.
        m_PointList.Clear();
    }
    /// <summary>
    /// ポイントデータ数を取得
    /// </summary>
    public int GetPointNum()
    {
        return m_PointList.Count;
    }

    /// <summary>
    /// ポイントデータを取得
    /// </summary>
    public Vector2Int GetPoint(int id)
    {
        return m_PointList[id];
    }

    public void SetPoint(int x, int y)
    {
        RLib.AddEx<Vector2Int>(m_PointList, new Vector2Int(x, y));
    }

    Vector2Int m_Start = Vector2Int.zero;
    Vector2Int m_Target = Vector2Int.zero;

    /// <summary>
    /// 経路探索データ
    /// </summary>
    AStartInfo[] m_Data;

    /// <summary>
    /// オープンリスト
    /// </summary>
    List<AStartInfo> m_pOpenList = new List<AStartInfo>(64);

    /// <summary>
    /// 検索した経路一覧
    /// </summary>
    List<Vector2Int> m_AsterList = new List<Vector2Int>(64);
    /// <summary>
    /// Points stored through SetPoint and read back with GetPoint.
    /// </summary>
    List<Vector2Int> m_PointList = new List<Vector2Int>(64);

    /// <summary>
    /// Scratch list used by _ResetData to reverse a path before it is appended.
    /// </summary>
    List<Vector2Int> m_DataList = new List<Vector2Int>(64);
    Vector2Int m_MapSize;

    /// <summary>
    /// Number of expansions so far; it is compared against each record's CheckCount.
    /// </summary>
    int m_CheckCount;
    int m_JumpMoveMax;

    /// <summary>
    /// When true, zone-of-control cells keep their normal move cost.
    /// </summary>
    bool m_ZocThrough = false;
}
