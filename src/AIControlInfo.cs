/*
 * Keeps two grids of path scores for the battle AI, both handled by AIDijkstraInfo: one seeded
 * from the positions of the acting character's own side and one scored against the opposing side.
 * The usual order is Initialize with the map size, SetFellowPos and SetEnemyPos to mark seed
 * cells, MathDijkstra for one character, then GetFellowScore or GetEnemyScore to read cells, and
 * Clear to reset the data. Every set and get checks its coordinates against the stored map size.
 * When the VIEW_AI_LOG debug switch is on, each grid can be printed to the Unity log as a text
 * heat map. AIDijkstraData is a per-cell record holding a score, a done flag and its map cell.
 */
using UnityEngine;
using lorriMex;

[System.Serializable]
public class AIAreaMapInfo
{
    #region data

    int m_ListMax = 0;
    /// <summary>
    /// Bounds for every coordinate check below; they stay 0 until Initialize runs, so before that
    /// every set is ignored and every get returns 0.
    /// </summary>
    int m_MapSizeX = 0;
    int m_MapSizeY = 0;

    #endregion
    #region function

    public void Initialize(int map_size_x, int map_size_y)
    {
        //マップ可動域INFOを初期化
        m_FellowDijkstraList.Initialize(map_size_x, map_size_y);
        m_FellowDijkstraList.SetInverse(true); //座標中心でなくデータ蓄積のリストで処理を行う場合は逆向きにスタートされる
        m_EnemyDijkstraList.Initialize(map_size_x, map_size_y);
        m_EnemyDijkstraList.SetInverse(true); //座標中心でなくデータ蓄積のリストで処理を行う場合は逆向きにスタートされる
        // The sizes are stored only after both lists are initialized; the comparison skips the
        // write when the size is unchanged.
        if (m_MapSizeX != map_size_x || m_MapSizeY != map_size_y)
        {
            m_MapSizeX = map_size_x;
            m_MapSizeY = map_size_y;
        }
    }

    /// <summary>
    /// An out-of-range cell is dropped silently, e.g. on a 10x8 map (10,3) or (4,-1) never reaches
    /// SetNode.
    /// </summary>
    public void SetFellowPos(int sx, int sy)
    {
        //指定がマップ外座標の場合は処理しない
        if (sx < 0 || sx >= m_MapSizeX)
        {
            return;
        }
        if (sy < 0 || sy >= m_MapSizeY)
        {
            return;
        }
        m_FellowDijkstraList.SetNode(sx, sy);
    }

    public void SetEnemyPos(int sx, int sy)
    {
        //指定がマップ外座標の場合は処理しない
        if (sx < 0 || sx >= m_MapSizeX)
        {
            return;
        }
        if (sy < 0 || sy >= m_MapSizeY)
        {
            return;
        }
        m_EnemyDijkstraList.SetNode(sx, sy);
    }

    /// <summary>
    /// JMP10 is read once and passed as jmp_tbl to both calculations. The fellow grid is scored for
    /// the character's own UType and the enemy grid for the opposite side, so a UType that is
    /// neither PLAYE nor ENEMY only updates the fellow grid.
    /// </summary>
    public void MathDijkstra(CharaInfo pChara, string debug_log_name)
    {
        int jmp_tbl = pChara.GetParam(eCharaParam.JMP10);
        m_FellowDijkstraList.MathDijkstra(pChara, jmp_tbl, pChara.s.UType);
        if (pChara.s.UType == eUType.PLAYE)
        {     //プレイヤーキャラは敵を対象に探索
            m_EnemyDijkstraList.MathDijkstra(pChara, jmp_tbl, eUType.ENEMY);
        }
        if (pChara.s.UType == eUType.ENEMY)
        {    //敵キャラはプレイヤーを対象に探索
            m_EnemyDijkstraList.MathDijkstra(pChara, jmp_tbl, eUType.PLAYE);
        }

        //表形式
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            // The log names get "_Fellow" and "_Enemy" suffixes so the two tables can be told
            // apart.
            DebugLogHeatMap_FellowScore(debug_log_name + "_Fellow");
            DebugLogHeatMap_EnemyScore(debug_log_name + "_Enemy");
        }
    }

    /// <summary>
    /// Off-map reads return 0 instead of reaching the list, so callers can probe neighbour cells
    /// near the edge.
    /// </summary>
    public int GetFellowScore(int sx, int sy)
    {
        //指定がマップ外座標の場合は処理しない
        if (sx < 0 || sx >= m_MapSizeX)
        {
            return 0;
        }
        if (sy < 0 || sy >= m_MapSizeY)
        {
            return 0;
        }
        return m_FellowDijkstraList.GetScore(sx, sy);
    }

    public int GetEnemyScore(int sx, int sy)
    {
        //指定がマップ外座標の場合は処理しない
        if (sx < 0 || sx >= m_MapSizeX)
        {
            return 0;
        }
        if (sy < 0 || sy >= m_MapSizeY)
        {
            return 0;
        }
        return m_EnemyDijkstraList.GetScore(sx, sy);
    }

    /// <summary>
    /// Only the score data is reset; the stored map size and the inverse setting from Initialize
    /// are kept.
    /// </summary>
    public void Clear()
    {
        m_FellowDijkstraList.ClearData(); ;
        m_EnemyDijkstraList.ClearData();
    }

    /// <summary>
    /// Size comes from the live battle map, not from m_MapSizeX/Y, and GetScore is called without
    /// the range checks used elsewhere. The outer loop is x, so each printed row is one x column.
    /// Each cell is "[", an occupant mark (P for a player unit, E for any other unit, a space if
    /// empty), a two-character score, then "]".
    /// </summary>
    public void DebugLogHeatMap_FellowScore(string startString = "")
    {
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG) == false) { return; }
        Vector2Int size = Scene_Battle_Behaviour.R.battle.GetMapSize();
        System.Text.StringBuilder output = new System.Text.StringBuilder();
        output.Append(startString);
        output.Append("\n");
        for (int x = 0; x < size.x; x++)
        {
            for (int y = 0; y < size.y; y++)
            {
                CharaInfo pChara = Scene_Battle_Behaviour.R.battle.GetMapChara(x, y);
                output.Append("[");
                if (pChara != null && pChara.s.UType == eUType.PLAYE)
                {
                    output.Append("P");
                }
                if (pChara != null && pChara.s.UType != eUType.PLAYE)
                {
                    output.Append("E");
                }
                if (pChara == null)
                {
                    output.Append(" ");
                }
                // Scores are clamped and padded to two characters, e.g. 7 prints as "07", 100
                // prints as "99", and 0 prints as two spaces, so the columns line up.
                int score = m_FellowDijkstraList.GetScore(x, y);
                if (score == 100)
                {
                    score = 99;
                }
                if (score == 0)
                {
                    output.Append("  ");    //スコア0は空白表示
                }
                else
                {
                    output.Append($"{score:00}");
                }
                output.Append("]");
            }
            output.Append("\n");
        }
        Debug.Log(output.ToString());
    }

    /// <summary>
    /// Same layout as DebugLogHeatMap_FellowScore, but it reads the enemy-side grid.
    /// </summary>
    public void DebugLogHeatMap_EnemyScore(string startString = "")
    {
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG) == false) { return; }
        Vector2Int size = Scene_Battle_Behaviour.R.battle.GetMapSize();
        System.Text.StringBuilder output = new System.Text.StringBuilder();
        output.Append(startString);
        output.Append("\n");
        for (int x = 0; x < size.x; x++)
        {
            for (int y = 0; y < size.y; y++)
            {
                CharaInfo pChara = Scene_Battle_Behaviour.R.battle.GetMapChara(x, y);
                output.Append("[");
                if (pChara != null && pChara.s.UType == eUType.PLAYE)
                {
                    output.Append("P");
                }
                if (pChara != null && pChara.s.UType != eUType.PLAYE)
                {
                    output.Append("E");
                }
                if (pChara == null)
                {
                    output.Append(" ");
                }
                int score = m_EnemyDijkstraList.GetScore(x, y);
                if (score == 100)
                {
                    score = 99;
                }
                if (score == 0)
                {
                    output.Append("  ");    //スコア0は空白表示
                }
                else
                {
                    output.Append($"{score:00}");
                }
                output.Append("]");
            }
            output.Append("\n");
        }
        Debug.Log(output.ToString());
    }
    #endregion
    #region dijkstra test data

    /// <summary>
    /// Two separate instances, so fellow and enemy scores never overwrite each other; Initialize,
    /// Clear and MathDijkstra always handle both.
    /// </summary>
    AIDijkstraInfo m_FellowDijkstraList = new AIDijkstraInfo();     //プレイヤー側
    AIDijkstraInfo m_EnemyDijkstraList = new AIDijkstraInfo();      //敵側

    #endregion
}

/// <summary>
/// One node of the score search. ClearData sets Score to rLibValue.COMMON_999999 and Done to false,
/// and the constructor calls it, so a new node starts in the same state as a cleared one.
/// </summary>
[System.Serializable]
public class AIDijkstraData
{
    public int Score;
    public bool Done;
    /// <summary>
    /// The map cell this node stands for; ClearData leaves it unchanged.
    /// </summary>
    public MapInfo pMap;

    //コンストラクタ的な奴
    public AIDijkstraData(MapInfo _pMap)
    {
        pMap = _pMap;
        ClearData();
    }

    //スコアをクリアする
    public void ClearData()
    {
        Score = lorriMex.rLibValue.COMMON_999999;
        Done = false;
    }
}
