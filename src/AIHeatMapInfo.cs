/*
 * Builds a per-cell score grid for a unit's AI from step-count distances over the battle map.
 * AIDijkstraInfo is one layer: cells seeded with SetNode spread distances to the four neighbours
 * the unit can step onto, the distances are flipped so seeds score highest, and Normalize rescales
 * reached cells to 0..100. AIHeatMapInfo owns a list of such layers, each with a percentage
 * weight, and its MathDijkstra sums the weighted layer scores into one grid scaled to 0..99.
 * Initialize resets weights and seeds, so both are set after it and before MathDijkstra.
 */
using System.Collections.Generic;
using System.Text;
using lorriMex;
using UnityEngine;

[System.Serializable]
public class AIDijkstraInfo
{
    /// <summary>
    /// Score value treated as not reached: Normalize, GetScore and the debug logs skip or zero any
    /// cell holding it.
    /// </summary>
    private int MAX_VALUE = 999999;

    private int[] add_x = new[] { 0, 1, 0, -1 };
    private int[] add_y = new[] { 1, 0, -1, 0 };

    /// <summary>
    /// One entry per cell, indexed y * m_MapSizeX + x; m_DijkstraActive is the open list
    /// MathDijkstra picks from.
    /// </summary>
    private AIDijkstraData[] m_DijkstraData;
    private List<AIDijkstraData> m_DijkstraActive = new List<AIDijkstraData>(512);

    private int m_MapSizeX;
    private int m_MapSizeY;

    private int m_MaxScore;
    private bool m_ParamInverse;

    public void Initialize(int MapSizeX, int MapSizeY)
    {
        // Cells are rebuilt from the battle map only on first use or when the size changes;
        // otherwise the existing cells are reset through ClearData and the open list is emptied.
        if (m_MapSizeX != MapSizeX || m_MapSizeY != MapSizeY || m_DijkstraData == null)
        {
            m_DijkstraData = new AIDijkstraData[MapSizeX * MapSizeY];
            for (int i = 0; i < m_DijkstraData.Length; i++)
                m_DijkstraData[i] = new AIDijkstraData(Scene_Battle_Behaviour.R.battle.GetMapData(i));

            m_MapSizeX = MapSizeX;
            m_MapSizeY = MapSizeY;
        }
        else
            ClearData();
    }

    public void ClearData()
    {
        for (int i = 0; i < m_DijkstraData.Length; i++)
            m_DijkstraData[i].ClearData();
        m_DijkstraActive.Clear();
    }

    public void SetInverse(bool inverse)
    {
        m_ParamInverse = inverse;
    }

    /// <summary>
    /// No bounds check here; AIHeatMapInfo.SetParam filters coordinates. Several seeds may be set,
    /// each starting at distance 0.
    /// </summary>
    public void SetNode(int sx, int sy)
    {
        int pos = sy * m_MapSizeX + sx;
        AIDijkstraData pDijkData = m_DijkstraData[pos];
        pDijkData.Score = 0;

        m_DijkstraActive.AddEx(pDijkData);
    }

    /// <summary>
    /// Returns false if nothing was seeded or no open cell with map data was ever scanned. Each
    /// round picks the lowest-scored open cell by linear scan, marks it done and lowers each
    /// passable neighbour to its score plus 1 when that is smaller. Jump10 of -1 disables the
    /// height limit.
    /// </summary>
    public bool MathDijkstra(CharaInfo pChara, int Jump10, eUType force_type)
    {

        if (m_DijkstraActive.Count == 0)
            return false;

        eCharaSize charaSize = (eCharaSize)pChara.GetParam(eCharaParam.CHARA_SIZE);

        m_MaxScore = -1;
        while (m_DijkstraActive.Count != 0)
        {
            int sc = 0;
            AIDijkstraData pNextNode = null;
            float min_score = MAX_VALUE;
            for (int i = 0; i < m_DijkstraActive.Count; i++)
            {
                AIDijkstraData pDijkData = m_DijkstraActive[i];

                if (pDijkData.Done == true)
                    continue;

                if (pDijkData.pMap == null)
                    continue;

                if (pDijkData.Score < min_score)
                {
                    min_score = pDijkData.Score;
                    pNextNode = pDijkData;
                }

                // Takes the largest score of any open cell scanned, so it ends as the distance of
                // the farthest reached cell.
                if (m_MaxScore < pDijkData.Score)
                    m_MaxScore = pDijkData.Score;
            }

            if (pNextNode == null)
                break;

            m_DijkstraActive.Remove(pNextNode);
            pNextNode.Done = true;

            // With a force_type set, a cell held by a unit of another type is still scored but
            // does not spread further.
            if (force_type != eUType.NONE)
            {
                CharaInfo pTargetChara = pNextNode.pMap.GetCharaInfo();
                if (pTargetChara != null && force_type != pTargetChara.s.UType)
                    continue;
            }

            for (int i = 0; i < 4; i++)
            {
                int tx = pNextNode.pMap.x + add_x[i];
                int ty = pNextNode.pMap.y + add_y[i];

                if (tx < 0 || tx >= m_MapSizeX)
                    continue;
                if (ty < 0 || ty >= m_MapSizeY)
                    continue;

                int tpos = ty * m_MapSizeX + tx;
                AIDijkstraData pDijkData = m_DijkstraData[tpos];

                if (pDijkData.Done == true)
                    continue;

                if (pDijkData.pMap == null)
                    continue;

                if (pChara.GetNoTop(pDijkData.pMap, charaSize) == 1) // 移動禁止
                    continue;

                if (pDijkData.pMap.pMapChip.LenCheck == 1) // 地形による進入不可
                    continue;

                // A step is allowed only if the top heights differ by at most Jump10; e.g. Jump10
                // 2 allows height 3 to 5 but not 3 to 6.
                if (Jump10 != -1)
                {
                    int height_i = pChara.GetHeightTop(pNextNode.pMap, charaSize);
                    sc = pChara.GetHeightTop(pDijkData.pMap, charaSize);
                    if (Mathf.Abs(height_i - sc) > Jump10)
                        continue;
                }

                if (pNextNode.Score + 1 < pDijkData.Score)
                {
                    pDijkData.Score = pNextNode.Score + 1;

                    // Contains keeps a rescored cell from being queued twice.
                    if (m_DijkstraActive.Contains(pDijkData) == false)
                        m_DijkstraActive.AddEx(pDijkData);
                }
            }
        }

        if (m_MaxScore == -1)
            return false;

        // Flips distances so seeds score highest: with a farthest distance of 3, a seed becomes 3,
        // a distance-1 cell becomes 2, and the farthest cell 0.
        for (int i = 0; i < m_DijkstraData.Length; i++)
        {
            if (m_DijkstraData[i].Score == MAX_VALUE)
                continue;

            m_DijkstraData[i].Score = m_MaxScore - m_DijkstraData[i].Score;
        }

        return true;
    }

    /// <summary>
    /// Rescales reached cells linearly to 0..100 with integer truncation; e.g. 0, 1, 3 become 0,
    /// 33, 100. If all reached cells share one score, len is forced to 1 and all become 0.
    /// </summary>
    public void Normalize()
    {
        int min = 99999;
        int max = -1;
        for (int i = 0; i < m_DijkstraData.Length; i++)
        {
            if (m_DijkstraData[i].Score == MAX_VALUE)
                continue;

            if (m_DijkstraData[i].Score < min)
                min = m_DijkstraData[i].Score;

            if (m_DijkstraData[i].Score > max)
                max = m_DijkstraData[i].Score;
        }

        int len = max - min;
        if (len <= 0)
            len = 1;

        for (int i = 0; i < m_DijkstraData.Length; i++)
        {
            if (m_DijkstraData[i].Score == MAX_VALUE)
                continue;

            m_DijkstraData[i].Score = (m_DijkstraData[i].Score - min) * 100 / len;
        }

        m_MaxScore = 100;
    }

    public int GetScore(int mx, int my)
    {
        if (mx < 0 || mx >= m_MapSizeX)
            return 0;
        if (my < 0 || my >= m_MapSizeY)
            return 0;

        int pos = my * m_MapSizeX + mx;
        return GetScore(pos);
    }

    /// <summary>
    /// Out-of-range and unreached cells read 0 either way; with inverse set, a reached cell reads
    /// m_MaxScore minus its score, so after Normalize a 70 reads as 30.
    /// </summary>
    public int GetScore(int pos)
    {
        if (pos < 0 || pos >= m_DijkstraData.Length)
            return 0;

        if (m_DijkstraData[pos].Score == MAX_VALUE)
            return 0;

        if (m_ParamInverse == false)
            return m_DijkstraData[pos].Score;

        return m_MaxScore - m_DijkstraData[pos].Score;
    }

    /// <summary>
    /// Each output line is one x column with y running along it; unreached cells show [__] and
    /// scores of 100 are capped at 99 to keep two digits.
    /// </summary>
    public void DebugLogHeatMap(string startString)
    {
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG) == false)
            return;

        string log = startString + "\n";
        log += "Inverse = " + m_ParamInverse.ToString() + "\n";
        Vector2Int map_size = Scene_Battle_Behaviour.R.battle.GetMapSize();
        for (int x = 0; x < map_size.x; x++)
        {
            for (int y = 0; y < map_size.y; y++)
            {
                int pos = y * m_MapSizeX + x;
                if (m_DijkstraData[pos].Score == MAX_VALUE)
                {
                    log += "[__]";
                    continue;
                }

                int score = GetScore(x, y);
                if (score >= 100)
                    score = 99;

                log += "[" + score.ToString( "00" ) + "]";
            }

            log += "\n";
        }

        Debug.Log(log);
    }

    /// <summary>
    /// Same layout, but the stored scores are printed raw, ignoring the inverse flag.
    /// </summary>
    public void DebugLogHeatMapBefore(string startString)
    {
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG) == false)
            return;

        string log = startString + "\n";
        Vector2Int map_size = Scene_Battle_Behaviour.R.battle.GetMapSize();
        for (int x = 0; x < map_size.x; x++)
        {
            for (int y = 0; y < map_size.y; y++)
            {
                int pos = y * m_MapSizeX + x;
                if (m_DijkstraData[pos].Score == MAX_VALUE)
                {
                    log += "[  ]";
                    continue;
                }

                log += "[" + m_DijkstraData[pos].Score.ToString( "00" ) + "]";
            }

            log += "\n";
        }

        Debug.Log(log);
    }
}

[System.Serializable]
public class AIHeatMapInfo
{
    private List<AIDijkstraInfo> m_DijkstraList = new List<AIDijkstraInfo>(32);

    private int m_MaxScore;

    private int m_ListMax;
    private int m_MapSizeX;
    private int m_MapSizeY;

    private int[] m_HeatScore;
    private int[] m_HeatScorePar;

    public void Initialize(int map_size_x, int map_size_y, int list_max = 10)
    {
        // Buffers and layers are rebuilt only when the map size changes; list_max is read only on
        // that path. Both paths leave every weight at 0, so a layer adds nothing until
        // SetDijkstraParam weights it.
        if (m_MapSizeX != map_size_x || m_MapSizeY != map_size_y)
        {
            m_HeatScore = new int[map_size_x * map_size_y];

            m_MapSizeX = map_size_x;
            m_MapSizeY = map_size_y;

            m_DijkstraList.Clear();

            m_ListMax = list_max;
            for (int i = 0; i < m_ListMax; i++)
            {
                AIDijkstraInfo AIDijkstra = new AIDijkstraInfo();
                AIDijkstra.Initialize(map_size_x, map_size_y);

                m_DijkstraList.AddEx(AIDijkstra);
            }

            m_HeatScorePar = new int[m_ListMax];
        }
        else
        {
            for (int i = 0; i < m_ListMax; i++)
            {
                m_DijkstraList[i].Initialize(map_size_x, map_size_y);
                m_HeatScorePar[i] = 0;
            }
        }

        m_MaxScore = 0;
    }

    public void SetDijkstraParam(int list_no, int par, bool inverse = false)
    {
        if (list_no < 0 || list_no >= m_DijkstraList.Count)
            return;

        m_HeatScorePar[list_no] = par;
        m_DijkstraList[list_no].SetInverse(inverse);
    }

    public void SetParam(int list_no, int sx, int sy)
    {
        if (sx < 0 || sx >= m_MapSizeX)
            return;
        if (sy < 0 || sy >= m_MapSizeY)
            return;
        if (list_no < 0 || list_no >= m_DijkstraList.Count)
            return;

        m_DijkstraList[list_no].SetNode(sx, sy);
    }

    /// <summary>
    /// Runs and normalizes every layer with the unit's jump parameter. If no layer produced scores,
    /// m_HeatScore keeps its previous contents and false is returned.
    /// </summary>
    public bool MathDijkstra(CharaInfo pChara, string debug_log_name)
    {
        int Jump10 = pChara.GetParam(eCharaParam.JMP10);

        bool ret = false;
        for (int i = 0; i < m_DijkstraList.Count; i++)
        {
            if (m_DijkstraList[i].MathDijkstra(pChara, Jump10, eUType.NONE))
                ret = true;
            m_DijkstraList[i].Normalize();
        }

        if (ret == true)
        {
            for (int i = 0; i < m_HeatScore.Length; i++)
                m_HeatScore[i] = 0;

            // Weighted sum, truncated per layer: a score of 80 at weight 50 adds 40 and a score of
            // 60 at weight 30 adds 18, for 58.
            for (int i = 0; i < m_HeatScore.Length; i++)
            {
                for (int j = 0; j < m_DijkstraList.Count; j++)
                    m_HeatScore[i] += m_DijkstraList[j].GetScore(i) * m_HeatScorePar[j] / 100;

                // m_MaxScore is reset only by Initialize and Clear, so the scaling below divides
                // by the largest sum since then.
                if (m_MaxScore < m_HeatScore[i])
                    m_MaxScore = m_HeatScore[i];
            }

            // Scales sums to 0..99; e.g. 58 with a maximum of 116 becomes 49. With a maximum of 0
            // the sums stay as they are.
            for (int i = 0; i < m_HeatScore.Length; i++)
            {
                if (m_MaxScore == 0)
                    continue;

                m_HeatScore[i] = m_HeatScore[i] * 99 / m_MaxScore;
            }

            if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG) == true)
                DebugLogHeatMap(debug_log_name);
        }

        return ret;
    }

    public int GetScore(int sx, int sy)
    {
        if (sx < 0 || sx >= m_MapSizeX)
            return 0;
        if (sy < 0 || sy >= m_MapSizeY)
            return 0;

        int pos = sy * m_MapSizeX + sx;
        return m_HeatScore[pos];
    }

    public int GetScore(int pos)
    {
        if (pos < 0 || pos >= m_HeatScore.Length)
            return 0;

        return m_HeatScore[pos];
    }

    /// <summary>
    /// Resets scores and every layer but keeps the layer weights and inverse flags.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < m_HeatScore.Length; i++)
            m_HeatScore[i] = 0;

        m_MaxScore = 0;

        for (int i = 0; i < m_DijkstraList.Count; i++)
            m_DijkstraList[i].ClearData();
    }

    /// <summary>
    /// One line per x column; each cell shows P for a PLAYE unit, E for any other unit, or a blank,
    /// then the two-digit score or blanks for 0.
    /// </summary>
    public void DebugLogHeatMap(string startString)
    {
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG) == false)
            return;

        Vector2Int map_size = Scene_Battle_Behaviour.R.battle.GetMapSize();

        StringBuilder sb = new StringBuilder();
        sb.Append( startString );
        sb.Append( "\n" );
        for (int x = 0; x < map_size.x; x++)
        {
            for (int y = 0; y < map_size.y; y++)
            {
                CharaInfo pChara = Scene_Battle_Behaviour.R.battle.GetMapChara(x, y);

                sb.Append( "[" );
                if (pChara != null && pChara.s.UType == eUType.PLAYE)
                    sb.Append( "P" );
                if (pChara != null && pChara.s.UType != eUType.PLAYE)
                    sb.Append( "E" );
                if (pChara == null)
                    sb.Append( " " );

                int score = GetScore(x, y);
                if (score == 0)
                {
                    sb.Append( "  " );
                }
                else
                {
                    sb.Append( score.ToString( "00" ) );
                }
                sb.Append( "]" );
            }

            sb.Append( "\n" );
        }

        Debug.Log(sb.ToString());
    }
}
