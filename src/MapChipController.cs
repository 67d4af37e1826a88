/*
 * Manages the colored grid overlay drawn on the battle map's cells. CreateMaterial must run first:
 * it builds one material copy per color label. CreatePrefab then rents one chip renderer per
 * drawable cell into a flat row-major array, and ChangePrefab later re-aligns those chips when
 * cell shapes or heights change. Callers mark cells through RegistChip/RegistParam, UpdateParam
 * pushes the marks to the chip renderers, and AllDisable or InitializeParam clear them. Destroy
 * hands every rented chip back to the pool, and it also runs when the component is destroyed.
 */
using lorriMex;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マップチップの色管理をするクラス
/// </summary>
public class MapChipController : MonoBehaviour
{
    /// <summary>
    /// Blink constants. Time advances at 5 × 0.33333 ≈ 1.67 radians per second, and m_Mul and m_Min
    /// map the sine's 0–1 range onto 0.5–1.0.
    /// </summary>
    static readonly float       m_BlinkTimeScale = 0.33333f;
    static readonly float       m_Mul = 0.5f;
    static readonly float       m_Min = 0.5f;
    /// <summary>
    /// Wrap limit for m_Time, half of float.MaxValue, so the accumulator is pulled back before it
    /// can overflow.
    /// </summary>
    static readonly float       m_TimeMax = 1.7014117e+38f;
    /// <summary>
    /// Shader property ID looked up once, so per-frame SetFloat calls avoid a string lookup.
    /// </summary>
    static readonly int         PARAM_ALPHA = Shader.PropertyToID("_Alpha");

    /// <summary>
    /// Scratch lists for the three fence strengths, pre-sized to 64 and cleared and refilled on
    /// each InitializeParam.
    /// </summary>
    private List<Vector2Int>    m_Trap1List = new List<Vector2Int>(64);
    private List<Vector2Int>    m_Trap2List = new List<Vector2Int>(64);
    private List<Vector2Int>    m_Trap3List = new List<Vector2Int>(64);

    /// <summary>
    /// Indexed by (int)MapChipColorLabel. Labels skipped in CreateMaterial stay null, and Update
    /// checks for that.
    /// </summary>
    private Material[]                  m_ChipMaterials;
    /// <summary>
    /// Every object rented from PrefabPoolManager, kept so Destroy and ChangePrefab can give each
    /// one back.
    /// </summary>
    private List<GameObject>            m_RentalList = new List<GameObject>();
    private Vector2Int                  m_MapSize;
    private int                         m_LayerNo;
    /// <summary>
    /// Row-major cell table, index y * m_MapSize.x + x. It is null before CreatePrefab and after
    /// Destroy, and holds null for cells without map data.
    /// </summary>
    private MapChipInfo[]               m_ChipList;
    /// <summary>
    /// Set by any successful RegistParam and cleared by Destroy, AllDisable and InitializeParam.
    /// Update does nothing while it is false.
    /// </summary>
    private bool                        m_UpdateEnable;
    private float                       m_Time;
    private float                       m_TimeSin;



    public void RegistChip( int x, int y ,MapChipColorLabel chip_color) {
        // A position of exactly Vector3.zero is taken to mean the cell has no placement, so no
        // color is registered for it.
        if (Scene_Battle_Behaviour.R.battle.GetMapPosition(x, y) == Vector3.zero) {
            return;
        }

        RegistParam(x, y, chip_color);
    }
    public void RegistChip( List<Vector2Int> pList , MapChipColorLabel color_label) {
        for (int i = 0; i < pList.Count; ++i) {
            RegistChip(pList[i].x, pList[i].y, color_label);
        }
    }

    /// <summary>
    /// Highlights the rule's starting positions, but only those whose cell exists and has
    /// ChipInitPos equal to 1.
    /// </summary>
    public void RegistChip_CharaSet() {
        SCP_RULE_DATA scp_rule_data = GlobalParam.I.ScpRule;
        for (int i = 0; i < scp_rule_data.StartPos.Count; ++i) {
            MapInfo info = Scene_Battle_Behaviour.R.battle.GetMapData(
                scp_rule_data.StartPos[i].x,
                scp_rule_data.StartPos[i].y );
            if (info != null) {
                if (info.ChipInitPos == 1) { // 0 : 移動不可   1 : 移動可
                    RegistChip(scp_rule_data.StartPos[i].x, scp_rule_data.StartPos[i].y, MapChipColorLabel.SET_CHARA);
                }
            }
        }
    }


    /// <summary>
    /// A second call logs an error but still rebuilds the array and discards the earlier materials.
    /// Each entry is a new Material built from the pooled asset, so later SetFloat calls change
    /// only this controller's copies, not the loaded asset.
    /// </summary>
    public void CreateMaterial() {
        if (m_ChipMaterials != null) {
            Debug.LogError("多重初期化してますよ");
        }
        m_LayerNo = LayerMask.NameToLayer("Map");

        // The object stays inactive until CreatePrefab has finished placing its chips.
        RLib.SetSelfActive(gameObject, false);

        int max_num = (int)MapChipColorLabel.Max;
        m_ChipMaterials = new Material[max_num];
        for (int i = 0; i < max_num; ++i) {
            MapChipColor map_chip_color = ExcelDBController.GetData((MapChipColorLabel)i);

            if (map_chip_color.MapChipColorLabel == MapChipColorLabel.NONE) {
                continue;
            }
            if (string.IsNullOrEmpty(map_chip_color.MaterialName)) {
                continue;
            }

            // マテリアル登録
            string file_path = lorriMex.Sbt.i + @"Assets/AssetBundle/3Dmap/MapCursor/MapChip/Materials/" + map_chip_color.MaterialName + ".mat";
            // Entries whose label is NONE or whose database row has no material name stay null.
            m_ChipMaterials[i] =
                new Material(
                    GlobalParam.I.poolRes.Load2Data<Material>(
                        file_path,
                        "map_cursor",
                        map_chip_color.MaterialName
                    )
                );
        }
    }

    /// <summary>
    /// Rebuilds the whole grid for an mx by my map. It calls Destroy first so that previously
    /// rented chips go back to the pool before new ones are rented.
    /// </summary>
    public void CreatePrefab(int mx, int my)
    {
        Destroy();

        // With a zero or negative size, the earlier Destroy has already dropped the grid, so the
        // controller is left empty and inactive.
        if (mx <= 0 || my <= 0) {
            return;
        }

        m_MapSize.x = mx;
        m_MapSize.y = my;
        m_ChipList = new MapChipInfo[mx * my];

        for (int y = 0; y < my; y++)
        {
            for (int x = 0; x < mx; x++)
            {
                MapInfo mapInfo = Scene_Battle_Behaviour.R.battle.GetMapData(x, y);
                if (mapInfo == null) {
                    continue;
                }

                MapChipInfo map_chip_info = new MapChipInfo();
                {
                    // マップチップの約0.5mm上にカーソル
                    map_chip_info.position = Scene_Battle_Behaviour.R.battle.GetMapPosition(x, y);                                        
                    if ( mapInfo.pMapChip.CursorHeight != 0 ) {
                        // The cursor is lowered by CursorHeight × 0.05. For example, a
                        // CursorHeight of 2 moves it 0.1 units down.
                        map_chip_info.position.y -= (mapInfo.pMapChip.CursorHeight * 0.5f / 10f);
                    }

                    // カーソルの位置をChip表示と合わせるように調整
                    map_chip_info.cursolPosition = new Vector3(map_chip_info.position.x, map_chip_info.position.y, map_chip_info.position.z );
                    // The rendered chip uses this second offset, while position keeps only the
                    // CursorHeight adjustment.
                    map_chip_info.cursolPosition.y -= mapInfo.pMapChip.CursorPosYAdd;

                    Vector3 v = Vector3.zero;
                    v.y = ExcelDBController.GetData(mapInfo.pMapChip.ShapeType).Rotation;
                    map_chip_info.rotation = Quaternion.Euler(v);
                    map_chip_info.chipLabel = mapInfo.pMapChip.ShapeType;

                    // 表示なしだったら描画しない
                    if (mapInfo.pMapChip.LenDraw == 0) {
                        GameObject obj = PrefabPoolManager.I.Rental_MapChip(mapInfo.pMapChip.ShapeType, transform);
                        map_chip_info.chip_con = obj.GetComponent<ChipRendererController>();

                        // Only these four labels are given materials on the chip. Each chip starts
                        // disabled until a color is registered.
                        map_chip_info.chip_con.SetMaterial(MapChipColorLabel.MOVE, m_ChipMaterials[(int)MapChipColorLabel.MOVE]);
                        map_chip_info.chip_con.SetMaterial(MapChipColorLabel.ATTACK_OUTSIDE, m_ChipMaterials[(int)MapChipColorLabel.ATTACK_OUTSIDE]);
                        map_chip_info.chip_con.SetMaterial(MapChipColorLabel.RANGE, m_ChipMaterials[(int)MapChipColorLabel.RANGE]);
                        map_chip_info.chip_con.SetMaterial(MapChipColorLabel.SET_CHARA, m_ChipMaterials[(int)MapChipColorLabel.SET_CHARA]);
                        map_chip_info.chip_con.SetDisable();

                        RLib.SetLayerRecursively(obj, m_LayerNo);
                        obj.gameObject.transform.localRotation = map_chip_info.rotation;
                        obj.gameObject.transform.localPosition = map_chip_info.cursolPosition;

                        m_RentalList.Add(obj);
                    }


                }

                // Cells without a rendered chip still get an entry here, with chip_con left null,
                // so callers can still read their positions.
                int num = y * mx + x;
                m_ChipList[num] = map_chip_info;
            }
        }

        RLib.SetSelfActive(gameObject, true);
    }

    /// <summary>
    /// Updates an existing grid in place instead of rebuilding it. m_MapSize is not changed here,
    /// so mx must equal the width given to CreatePrefab for the indices to match. m_ChipList must
    /// already exist.
    /// </summary>
    public void ChangePrefab( int mx, int my ) {
        if (mx <= 0 || my <= 0) {
            return;
        }

        for (int y = 0; y < my; y++) {
            for (int x = 0; x < mx; x++) {
                MapInfo mapInfo = Scene_Battle_Behaviour.R.battle.GetMapData( x, y );
                if (mapInfo == null) {
                    continue;
                }

                int index = y * mx + x;
                if (m_ChipList[index] == null) {
                    continue;
                }

                MapChipInfo map_chip_info = m_ChipList[index];
                {
                    // マップチップの約0.5mm上にカーソル
                    map_chip_info.position = Scene_Battle_Behaviour.R.battle.GetMapPosition(x, y);
                    if (mapInfo.pMapChip.CursorHeight != 0) {
                        map_chip_info.position.y -= (mapInfo.pMapChip.CursorHeight * 0.5f / 10f);
                    }

                    // カーソルの位置をChip表示と合わせるように調整
                    map_chip_info.cursolPosition = new Vector3(map_chip_info.position.x, map_chip_info.position.y, map_chip_info.position.z);
                    map_chip_info.cursolPosition.y -= mapInfo.pMapChip.CursorPosYAdd;

                    Vector3 v = Vector3.zero;
                    v.y = ExcelDBController.GetData(mapInfo.pMapChip.ShapeType).Rotation;
                    map_chip_info.rotation = Quaternion.Euler(v);

                    // 形状が違ったらPrefab作り直し
                    if (map_chip_info.chipLabel == mapInfo.pMapChip.ShapeType) {
                        // Unchanged shape keeps the existing chip, moved to the new cursor position.
                        if (map_chip_info.chip_con != null) {
                            map_chip_info.chip_con.transform.localRotation = map_chip_info.rotation;
                            map_chip_info.chip_con.transform.localPosition = map_chip_info.cursolPosition;
                        }
                        continue;
                    }

                    map_chip_info.chipLabel = mapInfo.pMapChip.ShapeType;
                    // 前のチップは返却
                    if (map_chip_info.chip_con != null) {
                        // The chip is removed from the rental list before being returned, so a
                        // later Destroy does not return it a second time.
                        m_RentalList.Remove(map_chip_info.chip_con.gameObject);
                        PrefabPoolManager.I.Return_MapChip(map_chip_info.chip_con.gameObject);
                        map_chip_info.chip_con = null;
                    }
                    // 表示なしだったら描画しない
                    if (mapInfo.pMapChip.LenDraw == 0) {
                        GameObject obj = PrefabPoolManager.I.Rental_MapChip(mapInfo.pMapChip.ShapeType, transform);
                        map_chip_info.chip_con = obj.GetComponent<ChipRendererController>();

                        map_chip_info.chip_con.SetMaterial(MapChipColorLabel.MOVE, m_ChipMaterials[(int)MapChipColorLabel.MOVE]);
                        map_chip_info.chip_con.SetMaterial(MapChipColorLabel.ATTACK_OUTSIDE, m_ChipMaterials[(int)MapChipColorLabel.ATTACK_OUTSIDE]);
                        map_chip_info.chip_con.SetMaterial(MapChipColorLabel.RANGE, m_ChipMaterials[(int)MapChipColorLabel.RANGE]);
                        map_chip_info.chip_con.SetMaterial(MapChipColorLabel.SET_CHARA, m_ChipMaterials[(int)MapChipColorLabel.SET_CHARA]);
                        map_chip_info.chip_con.SetDisable();

                        RLib.SetLayerRecursively(obj, m_LayerNo);
                        obj.gameObject.transform.localRotation = map_chip_info.rotation;
                        obj.gameObject.transform.localPosition = map_chip_info.cursolPosition;

                        m_RentalList.Add(obj);
                    }
                }
            }
        }

        // Reactivates the object, because CreateMaterial left it inactive.
        RLib.SetSelfActive(gameObject, true);
    }


    void OnDestroy()
    {
        Destroy();
    }

    public void Destroy()
    {
        // Rented chips are returned only while the pool still exists, for example during OnDestroy
        // at teardown. The list is cleared either way.
        if (m_RentalList.Count > 0 && PrefabPoolManager.IsActive() ) {
            for (int i = 0; i < m_RentalList.Count; ++i) {
                PrefabPoolManager.I.Return_MapChip(m_RentalList[i]);
            }
        }
        m_RentalList.Clear();

        // References to chips are dropped before the array is released, so no stale cell entry
        // points at a returned chip.
        if (m_ChipList != null) {
            for (int i = 0; i < m_ChipList.Length; ++i) {
                if (m_ChipList[i] != null) {
                    m_ChipList[i].chip_con = null;
                }
            }
            m_ChipList = null;
        }
        m_UpdateEnable = false;
    }

    /// <summary>
    /// Turns off every chip and stops the blink update. m_ChipList must be non-null.
    /// </summary>
    public void AllDisable() {
        for (int i = 0; i < m_ChipList.Length; ++i) {
            if (m_ChipList[i] == null) {
                continue;
            }
            if (m_ChipList[i].chip_con == null) {
                continue;
            }

            m_ChipList[i].chip_con.SetDisable();
        }

        m_UpdateEnable = false;
    }

    /// <summary>
    /// 状態リセット用
    /// </summary>
    public void InitializeParam()
    {
        // Clears each chip's color flags without disabling it, then re-registers the fixed fence
        // traps.
        for (int i = 0; i < m_ChipList.Length; ++i) {
            if (m_ChipList[i] == null) {
                continue;
            }
            if (m_ChipList[i].chip_con == null) {
                continue;
            }

            m_ChipList[i].chip_con.SetEnableFlag( false );
        }

        m_UpdateEnable = false;

        // The three trap lists are cleared only when there are traps to place. With an empty
        // MapTrapList they keep their old contents but are not registered.
        if ( GlobalParam.I.MapTrapList.Count > 0 ) {
            m_Trap1List.Clear();
            m_Trap2List.Clear();
            m_Trap3List.Clear();
            // Grid上に固定で設置される罠を設置
            for ( int i = 0; i < GlobalParam.I.MapTrapList.Count; ++i ) {
                Vector2Int v = new Vector2Int( GlobalParam.I.MapTrapList[ i ].s.x, GlobalParam.I.MapTrapList[ i ].s.y );

                // Skill labels 107, 108 and 109 go to TRAP01, TRAP02 and TRAP03. Any other label
                // falls back to TRAP01.
                if ( GlobalParam.I.MapTrapList[ i ].s.SkillLabel == 107 ) {
                    // 柵 弱
                    m_Trap1List.AddEx( v );
                } else if ( GlobalParam.I.MapTrapList[ i ].s.SkillLabel == 108 ) {
                    // 柵 中
                    m_Trap2List.AddEx( v );
                } else if ( GlobalParam.I.MapTrapList[ i ].s.SkillLabel == 109 ) {
                    // 柵 強
                    m_Trap3List.AddEx( v );
                } else {
                    // 未設定時は1を使用
                    m_Trap1List.AddEx( v );
                }
            }

            // Each registration runs through RegistChip, so cells at Vector3.zero or without a
            // chip renderer are skipped silently.
            if ( m_Trap1List.Count > 0 ) {
                RegistChip( m_Trap1List, MapChipColorLabel.TRAP01 );
            }

            if ( m_Trap2List.Count > 0 ) {        
                RegistChip( m_Trap2List, MapChipColorLabel.TRAP02 );
            }

            if ( m_Trap3List.Count > 0 ) {
                RegistChip( m_Trap3List, MapChipColorLabel.TRAP03 );
            }
        }
    }


    public void RegistParam( int x, int y, MapChipColorLabel chip_color ) {
        if (chip_color == MapChipColorLabel.NONE) {
            return;
        }
        // There is no bounds check here, so callers must pass in-grid coordinates. For example,
        // with a width of 10, cell (3, 2) maps to index 23.
        int num = y * m_MapSize.x + x;

        if (m_ChipList[num] == null) {
            return;
        }

        MapChipInfo map_chip_info = m_ChipList[num];
        if (map_chip_info.chip_con == null) {
            return;
        }

        // This only sets the flag; UpdateParam applies the flags to the renderers. The
        // registration also turns on the blink update.
        map_chip_info.chip_con.SetEnableFlag( chip_color, true );

        m_UpdateEnable = true;
    }
    public void RegistParam(
        int x,
        int y,
        MapChipColorLabel set_color,
        MapChipColorLabel replace_color ) {
        if (set_color == MapChipColorLabel.NONE
         || replace_color == MapChipColorLabel.NONE ) {
            return;
        }

        int num = y * m_MapSize.x + x;

        if (m_ChipList[num] == null) {
            return;
        }

        MapChipInfo map_chip_info = m_ChipList[num];
        if (map_chip_info.chip_con == null) {
            return;
        }

        // 指定した色が登録されていたら切る
        map_chip_info.chip_con.SetEnableFlag( replace_color, false );
        // Clearing before setting means that when set_color equals replace_color, the color ends
        // up on.
        map_chip_info.chip_con.SetEnableFlag( set_color, true );
        m_UpdateEnable = true;
    }

    /// <summary>
    /// Pushes the flags set by RegistParam or InitializeParam into each chip renderer. It expects
    /// CreatePrefab to have built the grid.
    /// </summary>
    public void UpdateParam() {
        for (int i = 0; i < m_ChipList.Length; ++i) {
            if (m_ChipList[i] == null) {
                continue;
            }
            if (m_ChipList[i].chip_con == null) {
                continue;
            }

            m_ChipList[i].chip_con.UpdateEnableFlag();
        }
    }

    /// <summary>
    /// The bounds come from the battle's current map size, but the index uses the width stored at
    /// CreatePrefab. It returns null for negative or out-of-range coordinates and for cells without
    /// map data.
    /// </summary>
    public MapChipInfo GetInfo( int x, int y) {
        if (x < 0 || y < 0) {
            return null;
        }

        Vector2Int map_size = Scene_Battle_Behaviour.R.battle.GetMapSize();

        if (x >= map_size.x || y >= map_size.y) {
            return null;
        }

        int num = y * m_MapSize.x + x;
        return m_ChipList[num];
    }

    void Update()
    {
        if (m_ChipList == null) {
            return;
        }
        if (!m_UpdateEnable) {
            return;
        }

        // Runs only after something has been registered. Wrapping at m_TimeMax keeps the
        // accumulator finite.
        m_Time += Time.deltaTime * 5f * m_BlinkTimeScale;
        if (m_Time > m_TimeMax) {
            m_Time -= m_TimeMax;
        }
        // The result ranges from 0.5, when the sine is −1, to 1.0, when the sine is 1.
        m_TimeSin = (Mathf.Sin( m_Time ) * 0.5f + 0.5f) * m_Mul + m_Min;


        // Null material slots are skipped. Only the four labels given to chips in CreatePrefab
        // have their _Alpha set to a fixed 0.5 each frame.
        for (MapChipColorLabel i = MapChipColorLabel.NONE; i < MapChipColorLabel.Max; ++i ) {
            if (m_ChipMaterials[(int)i] == null) {
                continue;
            }

            // 透明化なしだったらすり抜けるからやめる
            switch (i) {
                case MapChipColorLabel.MOVE:
                case MapChipColorLabel.ATTACK_OUTSIDE:
                case MapChipColorLabel.RANGE:
                case MapChipColorLabel.SET_CHARA:
                    m_ChipMaterials[(int)i].SetFloat( PARAM_ALPHA, 0.5f );
                    break;
                default:
                    break;
            }
        }
    }
}
