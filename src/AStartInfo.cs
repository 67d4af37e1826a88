using UnityEngine;

//==============================================================================
/// <summary>
/// 経路探索の各マスの情報
/// </summary>
//==============================================================================
public class AStartInfo
{
    /// <summary>
    /// Resets every field so a node left over from an earlier search carries no parent, cost or
    /// confirmed flag into the next one.
    /// </summary>
    public void Initialize()
    {
        pParent = null;
        pNext = null;
        Cost = 0;
        AddCost = 0;
        Heuristic = 0;
        DataPos = Vector2Int.zero;
        SetCost = false;
        CheckCount = 0;
        Direct = eDirect.NONE;
    }

    /// <param name="parent">parent node</param>
    /// <param name="sx">x source node</param>
    /// <param name="sy">y source node</param>
    /// <param name="tx">x node</param>
    /// <param name="ty">y node</param>
    /// <param name="cost">sx,sy => tx,ty cost</param>
    /// <param name="add_cost">node enter cost</param>
    /// <param name="check_count">check count</param>
    public void SetParam(AStartInfo parent, int sx, int sy, int tx, int ty, int cost, float add_cost, int check_count)
    {
        pParent = parent;
        DataPos.x = tx;
        DataPos.y = ty;

        // Heuristic is the Manhattan distance from the expanding node to this tile. Neighbours are
        // always one step away, so this is 1 unless a skip over a ledge tile made the step longer.
        int dx = sx - tx;
        int dy = sy - ty;
        if (dx < 0) { dx = -dx; }
        if (dy < 0) { dy = -dy; }

        Direct = eDirect.NONE;
        // Later checks overwrite earlier ones, so a vertical difference wins over a horizontal
        // one.
        int wkx = tx - sx;
        int wky = ty - sy;
        if (wkx > 0) Direct = eDirect.R;
        if (wkx < 0) Direct = eDirect.L;
        if (wky > 0) Direct = eDirect.U;
        if (wky < 0) Direct = eDirect.D;

        // Both totals add up along the parent chain. The caller must supply a non-null parent.
        this.Cost = pParent.Cost + cost;
        this.AddCost = pParent.AddCost + add_cost;
        this.Heuristic = dx + dy;

        this.SetCost = true;
        this.CheckCount = check_count;
    }

    // 親経由のコストの方が小さいなら 1 を返す
    public int CheckCost(AStartInfo pParent, int Cost, float AddCost)
    {
        // A node with zero Cost and zero AddCost, such as the start tile, is never re-parented.
        if (this.Cost == 0 && this.AddCost == 0)
            return -1;

        // Cost is compared first. AddCost only breaks ties, so height and jump penalties never
        // outweigh a single point of tile cost.
        if (this.Cost < pParent.Cost + Cost) return -1;

        if (this.Cost > pParent.Cost + Cost) return 1;

        if (this.AddCost < pParent.AddCost + AddCost) return -1;

        if (this.AddCost > pParent.AddCost + AddCost) return 1;

        return 0;
    }

    /// <summary>
    /// データマップ内でのポジション
    /// </summary>
    public Vector2Int DataPos = Vector2Int.zero;

    /// <summary>
    /// 親ノード
    /// </summary>
    public AStartInfo pParent;

    /// <summary>
    /// 次のノード
    /// </summary>
    public AStartInfo pNext;

    /// <summary>
    /// コスト
    /// </summary>
    public int Cost;

    /// <summary>
    /// 上り下りなどのコスト
    /// </summary>
    public float AddCost;

    /// <summary>
    /// ヒューリスティック値
    /// </summary>
    public int Heuristic;

    /// <summary>
    /// 確定済みかどうか
    /// </summary>
    public bool SetCost;

    /// <summary>
    /// チェックカウント
    /// </summary>
    public int CheckCount;

    /// <summary>
    /// 検索ポイントの到着点から見た方向
    /// </summary>
    public eDirect Direct = eDirect.NONE;
}
