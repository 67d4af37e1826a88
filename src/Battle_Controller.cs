/*
 * Holds the battle map as a flat grid of MapInfo cells and answers position, occupancy,
 * zone-of-control and UI queries against it. MapLoad and MapDataChange start coroutines that build
 * or refill the grid from scriptable-object data; both lower the load flag before starting and
 * raise it last, and InitCharaSet and ParamReset do nothing until it is raised. Characters, map
 * objects, events, traps and points live in lists on GlobalParam.I; the methods here scan those
 * lists and write flags onto the cells or onto the entries themselves. LateUpdate advances the
 * camera, the map fade and the blink value once a map is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

using lorriMex;


/// <summary>
/// Cells are stored row-major: cell (x, y) sits at index y * width + x, and GetMapData(x, y) is the
/// guarded way in. The source data lists cells column by column, so both load loops reorder the
/// cells while copying them. OnDestroy calls MapRelease, so the map prefab is destroyed together
/// with this component.
/// </summary>
public class Battle_Controller : MonoBehaviour
{
    //------------------------------------------------------------
    // マップの色を変更する為のパラメーター
    //------------------------------------------------------------
    private bool m_ColorFlag = false;
    /// <summary>
    /// Target of the running fade: true fades toward colour value 0.0, false toward 1.0. MapUpdate
    /// only reads it while m_ColorFlag is set.
    /// </summary>
    private bool m_ColorEnable = true;
    /// <summary>
    /// Per-frame step of the fade in MapUpdate. With 1/15 a full fade from 0.0 to 1.0 takes about
    /// fifteen LateUpdate calls; float rounding in the repeated additions can add one more.
    /// </summary>
    private float m_ColorAddParam = 1.0f / 15.0f;

    //------------------------------------------------------------
    // 次に踏めるエリアを仮登録
    //------------------------------------------------------------
    private List<Vector2Int> m_ZocList = new List<Vector2Int>(0x20);

    //------------------------------------------------------------
    // マップの色を変更
    //------------------------------------------------------------
    private float m_MapColorParam = 0.0f;

    //------------------------------------------------------------
    // マップの点滅
    //------------------------------------------------------------
    private EasingLerpFloat m_EasingLerpBlink = new EasingLerpFloat();
    /// <summary>
    /// Latest value sampled from m_EasingLerpBlink in MapUpdate and handed out by GetMapBlinkParam.
    /// It stays 0.0 until a map has been initialised, because the easing is only configured in
    /// _MapDataInitialize.
    /// </summary>
    private float m_BlinkParam = 0.0f;

    //------------------------------------------------------------
    // マップのデータ
    //------------------------------------------------------------
    private MapInfo[] m_MapDatas = null;

    //------------------------------------------------------------
    // マップサイズ(固定値なので変数資料いらない)
    //------------------------------------------------------------
    private Vector2Int m_MapSize = Vector2Int.zero;

    //------------------------------------------------------------
    // マップ関連
    //------------------------------------------------------------
    private bool m_MapLoadEnd = false;
    /// <summary>
    /// Component on the instantiated map prefab. It is null while no map is loaded and also when
    /// the map entry has no asset bundle name, so each pass-through method below checks it before
    /// use.
    /// </summary>
    private MapController m_MapController = null;
    /// <summary>
    /// True only after _MapLoad actually instantiated a prefab. MapRelease uses it to decide
    /// whether there is a GameObject to destroy.
    /// </summary>
    private bool m_MapFileLoad = false;

    //------------------------------------------------------------
    // 配置キャラセット初期化
    //------------------------------------------------------------
    public void InitBattleChipAll(CharaInfo pIgnore = null)
    {
        //==========================
        // プレイヤー
        //==========================
        for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            var pChara = GlobalParam.I.BattlePlayerList[i];
            if (pChara != null)
            {
                // Players are refreshed while on the map or dead, so a fallen ally still gets
                // InitLenAll. The enemy loop below needs positive HP and the MAP state, so dead
                // enemies are left untouched.
                if (pChara.s.BattleFlag == eBattleChara.MAP || pChara.s.BattleFlag == eBattleChara.DEAD)
                {
                    // pIgnore is compared by reference. Passing null skips nobody, because entries
                    // that reach this point are never null.
                    if (pChara != pIgnore)
                    {
                        pChara.InitLenAll();
                    }
                }
            }
        }

        //==========================
        // エネミー
        //==========================
        for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
        {
            var pChara = GlobalParam.I.EnemyList[i];

            if (pChara != null)
            {
                if (pChara.s.HpNow > 0 && pChara.s.BattleFlag == eBattleChara.MAP)
                {
                    if (pChara != pIgnore)
                    {
                        pChara.InitLenAll();
                    }
                }
            }
        }
    }

    //------------------------------------------------
    // キャラ配置データ
    //------------------------------------------------
    public void InitCharaSet()
    {
        // Resets ChipInitPos to 0 on each cell, the mark that SetCharaSet sets to 1. Before the
        // load flag is raised it returns at once, so it only takes effect after MapLoadEnd()
        // reports true.
        if (MapLoadEnd() == false) return;          // マップがロードされていない

        if (m_MapDatas == null) return;

        for (int i = 0; i < m_MapDatas.Length; i++)
        {
            MapInfo pMap = m_MapDatas[i];
            if (pMap != null) pMap.ChipInitPos = 0;
        }
    }
    public void SetCharaSet(RurlePosData pData)
    {
        // The lookup goes through GetMapData, so positions outside the grid or on cells without a
        // valid chip are ignored rather than marked.
        MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(pData.x, pData.y);
        if (pMap == null) return;

        // ChipInitPos 1 together with initDirect records a start position and its facing on the
        // cell; InitCharaSet is the matching reset.
        pMap.ChipInitPos = 1;
        pMap.initDirect = pData.direct;
    }
    public void SetCharaSetAll()
    {
        // Rebuilds ScpRule.StartPos so that each cell with chip data and without the NoTop ban
        // becomes a start position facing U. It needs only the cell array, not the load flag.
        // Because it reads the array directly, the chip-label NONE filter of GetMapData is not
        // applied here.
        if (m_MapDatas == null) return;

        //============================
        // キャラ配置情報を初期化しておく
        //============================
        GlobalParam.I.ScpRule.StartPos.Clear();

        for (int i = 0; i < m_MapDatas.Length; i++)
        {
            MapInfo pMap = m_MapDatas[i];
            if (pMap == null) continue;

            //============================
            // 空か
            //============================
            if (pMap.pMapChip == null) continue;               // データが割り当てられていない
            if (pMap.pMapChip.NoTop == 1) continue;            // 配置禁止

            //============================
            // 配置できるか
            //============================
            var pData = new RurlePosData(pMap.x, pMap.y, eDirect.U);
            // StartPos is cleared before the loop, so it ends up holding the cells that pass both
            // checks, in array order. For a 2x2 map that order is (0,0), (1,0), (0,1), (1,1).
            GlobalParam.I.ScpRule.StartPos.AddEx(pData);
        }
    }

    //------------------------------------------------------------
    //------------------------------------------------------------
    public List<Vector2Int> GetZocList() { return m_ZocList; }    
    //------------------------------------------------------------
    //------------------------------------------------------------
    private void _InitZoc()
    {
        // Resets the per-turn zone data: the list of ZOC cells, each cell's ZocType and each
        // cell's MoveBlock flag. Every array entry is indexed without a null check; this holds
        // because _MapDataInitialize creates a MapInfo for each index. GetZocList returns this
        // same list object, so a caller keeping it sees it emptied and refilled on each SetZoc.
        m_ZocList.Clear();
        for (int i = 0; i < m_MapDatas.Length; i++)
        {
            m_MapDatas[i].ZocType = eUType.NONE;
            m_MapDatas[i].MoveBlock = false;
        }
    }
    //------------------------------------------------------------
    // ターン開始時のみ更新するよ
    //------------------------------------------------------------
    public void SetZoc()
    {
        // Only the reset has to come first. After it, character ZOC and the three MoveBlock
        // sources (rule block positions, map objects, active events) are independent and
        // accumulate, so one cell can carry both a ZocType and MoveBlock.
        _InitZoc();

        //=================
        // エネミー
        //=================
        for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
        {
            // Enemies are marked before players. _SetZocChara keeps the first side that claims a
            // cell and turns the cell into P_E when the other side also claims it, so the final
            // ZocType does not depend on this order; only the order of the m_ZocList entries does.
            _SetZoc(GlobalParam.I.EnemyList[i]);
        }

        //=================
        // プレイヤー
        //=================
        for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            _SetZoc(GlobalParam.I.BattlePlayerList[i]);
        }

        //=================
        // 移動不可
        //=================
        for (int i = 0; i < GlobalParam.I.ScpRule.BlockPos.Count; i++)
        {
            // Rule-defined block positions make their cell impassable. Positions that GetMapData
            // rejects (off the grid or without a valid chip) are skipped.
            var pMap = GetMapData(GlobalParam.I.ScpRule.BlockPos[i].x, GlobalParam.I.ScpRule.BlockPos[i].y);
            if (pMap != null)
            {
                pMap.MoveBlock = true;
            }
        }

        //=================
        // マップオブジェクト情報
        //=================
        for (int i = 0; i < GlobalParam.I.MapObjectList.Count; i++)
        {
            var pInfo = GlobalParam.I.MapObjectList[i];
            var pDB = ExcelDBController.GetData(pInfo.label);
            // An object blocks movement whenever its database entry has MoveOk false. Its open
            // state is not consulted here.
            if (pDB.MoveOk == false)
            {
                var pMap = GetMapData(pInfo.x, pInfo.y);
                if (pMap != null)
                {
                    pMap.MoveBlock = true;
                }
            }
        }

        //=================
        // マップイベント情報
        //=================
        for (int i = 0; i < GlobalParam.I.MapEventList.Count; i++)
        {
            var pInfo = GlobalParam.I.MapEventList[i];
            var pDB = ExcelDBController.GetData(pInfo.label);
            // An event blocks its cell only while its flag condition holds and its entry does not
            // allow passing. When the flag condition stops holding, the cell is open again at the
            // next SetZoc.
            if (GlobalParam.I.CheckFlag(pDB.FlagLabel, pDB.Operation, pDB.OperationParam) == true)
            {
                if (pDB.Pass == false)
                {
                    var pMap = GetMapData(pInfo.x, pInfo.y);
                    if (pMap != null)
                    {
                        pMap.MoveBlock = true;
                    }
                }
            }
        }
    }
    //------------------------------------------------------------
    //------------------------------------------------------------
    private void _SetZoc(CharaInfo pChara)
    {
        if (pChara == null) return;                             // キャラクターが居ない
        if (pChara.s.HpNow <= 0) return;                        // キャラクターが死んでる
        if (pChara.s.BattleFlag != eBattleChara.MAP) return;    // キャラクターがマップにいない

        //----------------------
        // ZOCを持っているか確認
        //----------------------
        bool bZoc = false;
        // ZOC comes from either the equipped passive skill or the BUF_ZOC_ADD state. Having both
        // gives the same result as having one, because the area is marked once per call.
        if (pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_061_HEAVYKNIGHT_ZOC) == true)
        {
            bZoc = true;
        }

        if (pChara.IsState(StateLabel.BUF_ZOC_ADD) == true)
        {
            bZoc = true;
        }

        if (bZoc == false) return;  // ZOCを持っていない

        //----------------------
        // 範囲指定
        //----------------------
        var size = (eCharaSize)pChara.GetParam(eCharaParam.CHARA_SIZE);
        // Each size projects a fixed pattern around the anchor (PosX, PosY) that depends on
        // Direct, with U meaning +y and R meaning +x, as in CameraMove. Cells outside the grid are
        // dropped by _SetZocChara. A Direct that matches none of the four values, or a size that
        // matches none of the four shapes, projects nothing.
        if (size == eCharaSize.S1x1)
        {
            // 1x1: the cell ahead in the facing direction plus the two side cells; the cell behind
            // is never marked. Example at (5,5) facing U: (5,6), (6,5) and (4,5).
            if (pChara.s.Direct == eDirect.U)
            {
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY + 1);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY    );
            }

            if (pChara.s.Direct == eDirect.D)
            {
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY    );
            }

            if (pChara.s.Direct == eDirect.L)
            {
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY + 1);
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY    );
            }

            if (pChara.s.Direct == eDirect.R)
            {
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY + 1);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY    );
            }
        }
        else if (size == eCharaSize.S3x3)
        {
            // A 3x3 occupies x-1..x+1 and y-1..y+1 (see SetMapChara). Facing U it marks the row at
            // y-2 (three cells) and the columns at x-2 and x+2 over y-1..y+1, nine cells in all.
            // The row at y+2 and the diagonal corners are left out.
            if (pChara.s.Direct == eDirect.U)
            {
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY - 2);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY - 2);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY - 2);

                _SetZocChara(pChara, pChara.s.PosX + 2, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX + 2, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX + 2, pChara.s.PosY + 1);

                _SetZocChara(pChara, pChara.s.PosX - 2, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX - 2, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX - 2, pChara.s.PosY + 1);
            }
            // Facing D mirrors U: the row at y+2 takes the place of the row at y-2, and the two
            // side columns stay the same.
            if (pChara.s.Direct == eDirect.D)
            {
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY + 2);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY + 2);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY + 2);

                _SetZocChara(pChara, pChara.s.PosX + 2, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX + 2, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX + 2, pChara.s.PosY + 1);

                _SetZocChara(pChara, pChara.s.PosX - 2, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX - 2, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX - 2, pChara.s.PosY + 1);
            }
            // Facing L or R, both rows y-2 and y+2 are marked and only one column is added: x-2
            // for L and x+2 for R.
            if (pChara.s.Direct == eDirect.L)
            {
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY - 2);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY - 2);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY - 2);

                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY + 2);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY + 2);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY + 2);

                _SetZocChara(pChara, pChara.s.PosX - 2, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX - 2, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX - 2, pChara.s.PosY + 1);
            }
            if (pChara.s.Direct == eDirect.R)
            {
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY - 2);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY - 2);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY - 2);

                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY + 2);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY + 2);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY + 2);

                _SetZocChara(pChara, pChara.s.PosX + 2, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX + 2, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX + 2, pChara.s.PosY + 1);
            }
        }
        else if (size == eCharaSize.S3x1)
        {
            // A 3x1 facing U or D lies along x (x-1..x+1 on row y). Facing U it marks the three
            // cells of row y-1 plus the end cells (x-2, y) and (x+2, y). Facing D it uses row y+1
            // instead.
            if (pChara.s.Direct == eDirect.U)
            {
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY - 1);

                _SetZocChara(pChara, pChara.s.PosX + 2, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX - 2, pChara.s.PosY    );
            }

            if (pChara.s.Direct == eDirect.D)
            {
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY + 1);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY + 1);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY + 1);

                _SetZocChara(pChara, pChara.s.PosX + 2, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX - 2, pChara.s.PosY    );
            }

            // Facing L or R the body lies along y, so the three-cell strip is column x-1 (L) or
            // x+1 (R), and the end cells are (x, y-2) and (x, y+2).
            if (pChara.s.Direct == eDirect.L)
            {
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY + 1);

                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY + 2);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY - 2);
            }

            if (pChara.s.Direct == eDirect.R)
            {
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY + 1);

                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY + 2);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY - 2);
            }
        }
        else if (size == eCharaSize.S1x3)
        {
            // A 1x3 facing U or D lies along y (y-1..y+1 in column x). It marks both side columns
            // x-1 and x+1 over y-1..y+1 plus one end cell, (x, y-2) for U or (x, y+2) for D, seven
            // cells in all.
            if (pChara.s.Direct == eDirect.U)
            {
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY - 2);
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY + 1);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY + 1);
            }

            if (pChara.s.Direct == eDirect.D)
            {
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY + 2);
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY + 1);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY + 1);
            }

            // A 1x3 facing L or R lies along x. It marks both rows y-1 and y+1 over x-1..x+1 plus
            // one end cell: (x-2, y) for L or (x+2, y) for R.
            if (pChara.s.Direct == eDirect.L)
            {
                _SetZocChara(pChara, pChara.s.PosX - 2, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY + 1);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY + 1);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY + 1);
            }

            if (pChara.s.Direct == eDirect.R)
            {
                _SetZocChara(pChara, pChara.s.PosX + 2, pChara.s.PosY    );
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY - 1);
                _SetZocChara(pChara, pChara.s.PosX - 1, pChara.s.PosY + 1);
                _SetZocChara(pChara, pChara.s.PosX    , pChara.s.PosY + 1);
                _SetZocChara(pChara, pChara.s.PosX + 1, pChara.s.PosY + 1);
            }
        }
    }
    //------------------------------------------------------------
    //------------------------------------------------------------
    private void _SetZocChara(CharaInfo pChara, int x, int y)
    {
        // GetMapData already rejects off-grid cells and cells without a valid chip, so a pattern
        // that runs past the map edge just loses those cells.
        var pMap = GetMapData(x, y);
        if (pMap != null)
        {
            if (pMap.pMapChip != null)
            {
                // Cells flagged NoTop never receive ZOC; SetCharaSetAll excludes the same cells
                // from start positions.
                if (pMap.pMapChip.NoTop == 0)
                {
                    if (pMap.ZocType == eUType.NONE)
                    {
                        // A position joins m_ZocList only when its cell goes from NONE to a side,
                        // so each cell is listed once per SetZoc even when several characters
                        // cover it.
                        m_ZocList.AddEx(pMap.pos);
                        pMap.ZocType = pChara.s.UType;
                    }
                    else
                    {
                        // A claim from the other side turns the cell into P_E, and P_E stays until
                        // the next _InitZoc. Example: an enemy marks (3,4) and it becomes ENEMY; a
                        // player marks it and it becomes P_E; another enemy marks it and it stays
                        // P_E.
                        if (pMap.ZocType != pChara.s.UType)
                        {
                            pMap.ZocType = eUType.P_E;
                        }
                    }
                }
            }
        }
    }

    //------------------------------------------------------------
    // 表示色を書き換える
    //------------------------------------------------------------
    public bool IsColorBusy() { return m_ColorFlag; }

    //------------------------------------------------------------
    // カメラが移動中であるか
    //------------------------------------------------------------
    public bool IsCameraMove(float distance_min = 0.0f, bool rotation_check = true, bool zoom_check = true)
    {
        // カメラの移動
        if (Scene_Battle_Behaviour.R.mapCamera.isMove(distance_min) == true) { return true; }

        // カメラの回転
        if (rotation_check == true)
        {
            // Position is always checked. The caller can leave out rotation and zoom, so that a
            // camera that is only rotating or zooming counts as stopped. distance_min is passed
            // straight to isMove.
            if (Scene_Battle_Behaviour.R.mapCamera.isRotation() == true) { return true; }
        }

        // カメラのズーム
        if (zoom_check == true)
        {
            if (Scene_Battle_Behaviour.R.mapCamera.isZoom() == true) { return true; }
        }

        // 止まってる
        return false;
    }

    //------------------------------------------------------------
    // マップをロードが完了したか
    //------------------------------------------------------------
    public bool MapLoadEnd()
    {
        // 終了してる
        return m_MapLoadEnd;
    }
    /// <summary>
    /// Drops all grid state and the map prefab. The load flag is lowered first, so MapLoadEnd()
    /// reports false from here until a load coroutine finishes. The render image is hidden only
    /// when Scene_Battle_Behaviour.R is non-null, which lets this also run from OnDestroy.
    /// </summary>
    public void MapRelease()
    {
        m_MapLoadEnd = false;
        m_MapColorParam = 0.0f;

        m_MapDatas = null;
        m_MapSize = Vector2Int.zero;

        // Destroy is only called when _MapLoad actually instantiated a prefab; for maps without an
        // asset bundle, m_MapController was never set.
        if (m_MapFileLoad == true)
        {
            // 3Dモデル破棄
            Destroy(m_MapController.gameObject);
        }
        m_MapController = null;

        // 見た目を消す
        if (Scene_Battle_Behaviour.R != null)
        {
            Scene_Battle_Behaviour.R.m_RenderImage.enabled = false;
        }

        m_MapFileLoad = false;
    }
    //------------------------------------------------------------
    // ※マップロードに別スレを使わない
    //------------------------------------------------------------
    public void MapLoad(MapDataLabel map_label, bool c_test_change = false)
    {
        // The flag is lowered before the coroutine starts, not inside it, so a caller polling
        // MapLoadEnd() in the same frame already sees false. The coroutine belongs to this
        // MonoBehaviour, so destroying it or deactivating its GameObject stops the load part-way
        // with the flag still false.
        m_MapLoadEnd = false;
        StartCoroutine(_MapLoad(map_label, c_test_change));
    }
    /// <summary>
    /// Steps in order: look up the map entry, clear the chips and the cursor, release the old map,
    /// wait a frame, load and instantiate the 3D prefab if there is one, pick and load the cell
    /// data, build the grid, then raise the load flag. Everything runs on the main thread; the
    /// yields only spread the work over several frames.
    /// </summary>
    private IEnumerator _MapLoad(MapDataLabel map_label, bool c_test_change = false)
    {
        //--------------------
        // マップチップ配置有無
        //--------------------
        var pMapDataDB = ExcelDBController.GetData(map_label);

        //--------------------
        // 介在キャラ消去
        //--------------------
        if (Scene_Battle_Behaviour.R != null)
        {
            // Skipped when Scene_Battle_Behaviour.R is null; in that case the load only rebuilds
            // the data side.
            Scene_Battle_Behaviour.R.mapChip.Destroy();
            Scene_Battle_Behaviour.R.mapCursor.SetDisable();
        }

        //--------------------
        // マップ破棄
        //--------------------
        MapRelease();

        // One frame passes between releasing the old map and loading the new one. Unity destroys
        // objects at the end of the frame, so the prefab destroyed in MapRelease is gone before
        // the new one is created.
        yield return null;

        //--------------------
        // マップ読み込み
        //--------------------
        if (string.IsNullOrEmpty(pMapDataDB.AssetBundleName) == false)
        {
            // Yielding the loader's enumerator makes this coroutine wait until the bundle load
            // finishes before the prefab is requested from it.
            yield return AssetBundleSystemManager.ILoadAssetBundle(pMapDataDB.AssetBundleName, false);

            // Bundle, folder and prefab names all come from AssetBundleName. For the name 'forest'
            // the prefab is 'forest_Prefab' and the path ends in
            // 3Dmap/forest/forest_Prefab.prefab.
            var pFileName = pMapDataDB.AssetBundleName + "_Prefab";
            var path = Sbt.i + "Assets/AssetBundle/3Dmap/" + pMapDataDB.AssetBundleName + "/" + pFileName + ".prefab";

            // The prefab is created under this object's parent, not under this object. It has to
            // carry a MapController, because LightmapLoad is called on that component one frame
            // later.
            GameObject pMapObj = GlobalParam.I.poolRes.Load2Create(path, pMapDataDB.AssetBundleName, pFileName, this.transform.parent, false);
            m_MapController = pMapObj.GetComponent<MapController>();

            yield return null;

            m_MapController.LightmapLoad();
            if (Scene_Battle_Behaviour.R != null)
            {
                Scene_Battle_Behaviour.R.m_RenderImage.enabled = true;
            }

            m_MapFileLoad = true;
            // ※各種ファイル読み込みを別スレッドを使っていない(時間かかる
        }

        //--------------------
        // マップデータ割り当て
        //--------------------
        var pMapCName = pMapDataDB.MmeCFileName[0] + "_c";
        // The cell data comes from MmeCFileName[0] by default. MmeCFileName[1] is used when it is
        // non-empty and either the entry's flag condition holds or c_test_change is true. Example:
        // with ['m01', 'm01b'] and the flag met, the file is 'm01b_c'. When [1] is empty, neither
        // the flag nor c_test_change is checked and 'm01_c' is used.
        if (string.IsNullOrEmpty(pMapDataDB.MmeCFileName[1]) == false)
        {
            if (GlobalParam.I.CheckFlag(pMapDataDB.FlagLabel, pMapDataDB.Operation, pMapDataDB.OperationParam) == true)
            {
                // A初期データとフラグで分岐しているデータは変更
                pMapCName = pMapDataDB.MmeCFileName[1] + "_c";
            }
            if (c_test_change == true)
            {
                pMapCName = pMapDataDB.MmeCFileName[1] + "_c";
            }
        }

        // The _c asset is read through the resource pool from the 'map' bundle. Its MapSizeX,
        // MapSizeY and pData5 feed _MapDataInitialize.
        var pMapCPath = Sbt.i + "Assets/AssetBundle/map/Assets/" + pMapCName + ".asset";
        var pMapDataInfo = GlobalParam.I.poolRes.Load2Data<Map_C_ScriptableObject>(pMapCPath, "map", pMapCName);

        // The grid is rebuilt from scratch, with a new MapInfo per cell, so no per-cell state from
        // the previous map survives.
        _MapDataInitialize(pMapDataInfo);

        //--------------------
        // マップリセット
        //--------------------
        ParamReset(eMapReset.ALL);

        //------------------------
        // マップデータ反映完了
        //------------------------
        m_MapLoadEnd = true;
    }

    //------------------------------------------------------------
    // ※マップロードに別スレを使わない
    //------------------------------------------------------------
    public void MapDataChange(MapDataLabel map_label)
    {
        // Swaps only the cell contents (chip and height) of the current map. The prefab, the
        // MapInfo objects and the grid size stay as they are. Like MapLoad, it lowers the flag
        // before starting, and the coroutine raises it at the end.
        m_MapLoadEnd = false;
        StartCoroutine(_MapDataChange(map_label));
    }
    private IEnumerator _MapDataChange(MapDataLabel map_label)
    {
        //--------------------
        // マップデータ割り当て
        //--------------------
        var pMapDataDB = ExcelDBController.GetData(map_label);
        // Uses the same default/alternative choice as _MapLoad but without the test override, so
        // only the flag condition can select MmeCFileName[1].
        var pMapCName = pMapDataDB.MmeCFileName[0] + "_c";
        if (string.IsNullOrEmpty(pMapDataDB.MmeCFileName[1]) == false)
        {
            if(GlobalParam.I.CheckFlag(pMapDataDB.FlagLabel, pMapDataDB.Operation, pMapDataDB.OperationParam) == true)
            {
                pMapCName = pMapDataDB.MmeCFileName[1] + "_c";
            }
        }

        var pMapCPath = Sbt.i + "Assets/AssetBundle/map/Assets/" + pMapCName + ".asset";
        var pMapDataInfo = GlobalParam.I.poolRes.Load2Data<Map_C_ScriptableObject>(pMapCPath, "map", pMapCName);

        //--------------------
        // マップの広さが違います！
        //--------------------
        if (m_MapSize.x != pMapDataInfo.MapSizeX || m_MapSize.y != pMapDataInfo.MapSizeY)
        {
            Debug.LogError("マップサイズが変更されています (" + m_MapSize.x + ", " + m_MapSize.y + ") (" + pMapDataInfo.MapSizeX + ", " + pMapDataInfo.MapSizeY + ")");
        }

        //--------------------
        // マップデータ切り替え
        //--------------------
        int ypos = 0;
        int xpos = 0;
        // Uses the same column-to-row reorder as _MapDataInitialize, but only overwrites pMapChip
        // and HeightTop10 on existing cells; x, y, pos and every other MapInfo field are left
        // alone by this loop.
        for (int i = 0; i < m_MapDatas.Length; i++)
        {
            int t = ypos * m_MapSize.x + xpos;

            // マップ情報
            m_MapDatas[t].pMapChip = ExcelDBController.GetData(pMapDataInfo.pData5[i].chipLabel);
            m_MapDatas[t].HeightTop10 = pMapDataInfo.pData5[i].chipHeight10;

            ypos++;
            if (ypos >= m_MapSize.y) { ypos = 0; xpos++; }
        }

        //--------------------
        // 戦闘ビュー外して待機
        //--------------------
        Scene_Battle_Behaviour.R.mapChip.ChangePrefab(m_MapSize.x, m_MapSize.y);
        Scene_Battle_Behaviour.R.mapCursor.SetActive();

        //--------------------
        // 割当完了するまで一フレ待機
        // プレファブがＯＦＦ状態のまま戦闘描画を有効にするとエラーが発生する為一フレ待機
        //--------------------
        yield return null;

        //--------------------
        // マップリセット
        //--------------------
        ParamReset(eMapReset.ALL);

        //--------------------
        // マップ情報(アローシールド設置情報)割り当て
        //--------------------
        MapLoadAFile(map_label);

        //------------------------
        // マップデータ反映完了
        //------------------------
        m_MapLoadEnd = true;
    }

    //------------------------------------------------------------
    // マップ情報(オブジェクト設置情報)割り当て
    //------------------------------------------------------------
    public Map_O_ScriptableObject MapLoadOFile(MapDataLabel map_label)
    {
        // Returns the object-placement asset for a map, or null when the label is NONE or the
        // entry names no O file. Nothing is stored on this controller, so the caller applies the
        // result. Example: MmeOFileName 'm01' loads the asset 'm01_o'.
        if (map_label == MapDataLabel.NONE) return null;

        var pMapDataDB = ExcelDBController.GetData(map_label);
        if (string.IsNullOrEmpty(pMapDataDB.MmeOFileName) == true) return null;

        var pOName = pMapDataDB.MmeOFileName + "_o";
        var pOPath = Sbt.i + "Assets/AssetBundle/map/Assets/" + pOName + ".asset";
        return GlobalParam.I.poolRes.Load2Data<Map_O_ScriptableObject>(pOPath, "map", pOName);
    }

    //------------------------------------------------------------
    // マップ情報(アローシールド設置情報)割り当て
    //------------------------------------------------------------
    public void MapLoadAFile(MapDataLabel map_label)
    {
        // 情報クリア
        for (int a = 0; a < m_MapDatas.Length; a++)
        {
            // Every cell's arrow list is emptied first, so an early return below (a NONE label or
            // a null asset) leaves the map with no arrow data rather than stale entries.
            if (m_MapDatas[a] != null)
            {
                m_MapDatas[a].ArrowInfoList.Clear();
            }
        }

        //--------------------
        // マップデータ割り当て
        //--------------------
        if (map_label == MapDataLabel.NONE) return;

        // The _a file uses the same default/alternative choice by flag condition as the _c file in
        // _MapDataChange, so the arrow data follows the cell data chosen under the same flag
        // state.
        var pMapDataDB = ExcelDBController.GetData(map_label);
        var pMapAName = pMapDataDB.MmeCFileName[0] + "_a";
        if (string.IsNullOrEmpty(pMapDataDB.MmeCFileName[1]) == false)
        {
            if (GlobalParam.I.CheckFlag(pMapDataDB.FlagLabel, pMapDataDB.Operation, pMapDataDB.OperationParam) == true)
            {
                // A初期データとフラグで分岐しているデータは変更
                pMapAName = pMapDataDB.MmeCFileName[1] + "_a";
            }
        }

        // Aファイルがない場合
        if (string.IsNullOrEmpty(pMapAName) == true) return;

        // 情報をもっていないファイルは参照しないようにする
        var pMapAPath = Sbt.i + "Assets/AssetBundle/map/AssetsArrow/" + pMapAName + ".asset";
        var map_a_so = GlobalParam.I.poolRes.Load2Data<Map_A_ScriptableObject>(pMapAPath, "map", pMapAName);

        // When Load2Data returns null, the error logs the full path. The lists are already
        // cleared, so the map keeps no arrow data.
        if (map_a_so == null)
        {
            Debug.LogError("指定の _a ファイルがありません >> " + pMapAPath);
            return;
        }

        // 情報の割り当て
        for (int a = 0; a < map_a_so.list.Count; a++)
        {
            // マップ配置した座標情報
            MapArrowList mapArrowList = map_a_so.list[a];

            // 座標
            int pos = mapArrowList.p;

            // マップ情報
            if (m_MapDatas[pos] != null)
            {
                // Each list entry's p is used directly as the flat index into m_MapDatas
                // (row-major, y * width + x). The asset's p values therefore have to lie in
                // 0..Length-1.
                for (int b = 0; b < mapArrowList.list.Count; b++)
                {
                    MapInfoArrow mapArrowInfo = new MapInfoArrow();

                    //----------------------
                    // マップチップ指定座標
                    //----------------------
                    // 10000 が存在する場合 true
                    // 20000 が存在する場合 true
                    // 30000 が存在する場合 true
                    int pos3 = mapArrowList.list[b].p;
                    // Each sub-entry packs a kind into its ten-thousands digit. Quotient 1 sets
                    // both bow and gun, 2 sets bow only, 3 sets gun only; any other quotient
                    // leaves both false and keeps the value unchanged as the position. Example:
                    // 20057 gives pos 57 with bow true and gun false; 10057 gives pos 57 with both
                    // true; 57 gives pos 57 with neither.
                    bool t10000 = (pos3 / 10000) == 1;
                    bool t20000 = (pos3 / 10000) == 2;
                    bool t30000 = (pos3 / 10000) == 3;

                    if (t10000 == true) { pos3 -= 10000; }
                    if (t20000 == true) { pos3 -= 20000; }
                    if (t30000 == true) { pos3 -= 30000; }

                    // 各種
                    mapArrowInfo.pos = pos3;

                    //----------------------
                    // マップチップ割り当て
                    //----------------------
                    mapArrowInfo.bow = t10000 | t20000;
                    // bow and gun are ORs of the matching flags, which is how the 1xxxx form sets
                    // both at once.
                    mapArrowInfo.gun = t10000 | t30000;

                    //--------------------
                    // 登録
                    //--------------------
                    m_MapDatas[pos].ArrowInfoList.AddEx(mapArrowInfo);
                }
            }
        }
    }

    //------------------------------------------------------------
    // マップデータ割り当て
    //------------------------------------------------------------
    private void _MapDataInitialize(Map_C_ScriptableObject pMapDataInfo)
    {
        // Builds a new grid of MapSizeX * MapSizeY cells from the _c asset. pData5 needs at least
        // that many entries, because each index i is read once.
        m_MapSize = new Vector2Int(pMapDataInfo.MapSizeX, pMapDataInfo.MapSizeY);

        // バトルマップ
        m_MapDatas = new MapInfo[m_MapSize.x * m_MapSize.y];

        int ypos = 0;
        int xpos = 0;
        for (int i = 0; i < m_MapDatas.Length; i++)
        {
            // pData5 is read column by column (y changes fastest), while m_MapDatas is row-major.
            // Example for a 3x2 map: i = 0..5 visit (0,0), (0,1), (1,0), (1,1), (2,0), (2,1) and
            // land at t = 0, 3, 1, 4, 2, 5, so every slot is filled exactly once.
            int t = ypos * m_MapSize.x + xpos;

            // マップ情報
            m_MapDatas[t] = new MapInfo();
            m_MapDatas[t].x = xpos;
            m_MapDatas[t].y = ypos;
            m_MapDatas[t].pos = new Vector2Int(xpos, ypos);
            // If the resulting chip is null or carries MapChipLabel.NONE, the MapInfo still
            // exists, but GetMapData(x, y) treats the cell as absent for ZOC, placement and cursor
            // moves.
            m_MapDatas[t].pMapChip = ExcelDBController.GetData(pMapDataInfo.pData5[i].chipLabel);
            m_MapDatas[t].HeightTop10 = pMapDataInfo.pData5[i].chipHeight10;

            ypos++;
            if (ypos >= m_MapSize.y) { ypos = 0; xpos++; }
        }

        // パラメータ
        float flash_min = 1.0f;
        // The blink easing gets ends 1.0 and 4.0, a 0.5 interval, sine ease-in-out and reverse
        // looping. MapUpdate samples it every frame into m_BlinkParam. It is configured on each
        // map build.
        float flash_max = 4.0f;
        float interval = 0.5f;
        var easing_type = EasingLerps.EasingLerpsType.Sine;
        var easing_inout_type = EasingLerps.EasingInOutType.EaseInOut;
        m_EasingLerpBlink.SetParam(flash_min, flash_max, interval, easing_type, easing_inout_type);
        m_EasingLerpBlink.SetLoopReverseFlag(true);
    }

    //------------------------------------------------------------
    // 表示色を書き換える
    //------------------------------------------------------------
    public void SetMapColor(float color_param)
    {
        // Only a changed value is applied, so repeated calls with the same value do nothing.
        if (m_MapColorParam != color_param)
        {
            // 色設定
            m_MapColorParam = color_param;

            // キャラクター
            for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
            {
                var pChara = GlobalParam.I.EnemyList[i];
                // A character counts as placed when both coordinates are non-negative.
                // colorSetIgnore lets a character stay out of the fade.
                if (pChara != null && pChara.s.PosX >= 0 && pChara.s.PosY >= 0 && pChara.colorSetIgnore == false)
                {
                    // Character alpha is the inverse of the map colour value: 0.0 gives alpha 1.0,
                    // 1.0 gives alpha 0.0, and 0.4 gives 0.6.
                    pChara.Model.SetAlpha(1.0f - m_MapColorParam);
                }
            }
            for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
            {
                var pChara = GlobalParam.I.BattlePlayerList[i];
                if (pChara != null && pChara.s.PosX >= 0 && pChara.s.PosY >= 0 && pChara.colorSetIgnore == false)
                {
                    pChara.Model.SetAlpha(1.0f - m_MapColorParam);
                }
            }

            // マップオブジェクト
            for (int i = 0; i < GlobalParam.I.MapObjectList.Count; i++)
            {
                // Objects, events and the map prefab receive the colour value itself, not the
                // inverted alpha.
                GlobalParam.I.MapObjectList[i].SetMapColor(m_MapColorParam);
            }
            // マップイベント
            for (int i = 0; i < GlobalParam.I.MapEventList.Count; i++)
            {
                GlobalParam.I.MapEventList[i].SetMapColor(m_MapColorParam);
            }

            // マップ
            if (m_MapController != null)
            {
                m_MapController.SetMapColor(m_MapColorParam);
            }
        }
    }

    //------------------------------------------------------------
    // キャラまたはモデルが未割り当ての場合は Vector3.zero になるってよ
    //------------------------------------------------------------
    public Vector3 GetMapPosition(CharaInfo pChara)
    {
        // pChara.s is read before any null check, so this overload needs a non-null character.
        return GetMapPosition(pChara, pChara.s.PosX, pChara.s.PosY);
    }
    //------------------------------------------------------------
    // アイテム購入時のモデル表示の為
    //------------------------------------------------------------
    public Vector3 GetMapPosition(CharaInfo pChara, int x, int y)
    {
        // Vector3.zero doubles as the failure value. A real result never equals it, because a
        // valid cell always gives x and z of at least 0.5.
        if(pChara == null) { return Vector3.zero; }
        if(x < 0 || y < 0) { return Vector3.zero; }

        Vector3 init_vec = Vector3.zero;
        // The model stands at the centre of the cell: cell (3, 5) gives x 3.5 and z 5.5.
        // _GetMapPosition supplies the height.
        init_vec.x = x + 0.5f;
        init_vec.z = y + 0.5f;
        return _GetMapPosition(init_vec, x, y);
    }
    //------------------------------------------------------------
    // アイテム購入時のモデル表示の為
    //------------------------------------------------------------
    public Vector3 GetMapPosition(int x, int y)
    {
        if (x < 0 || y < 0) { return Vector3.zero; }
        if (GetMapData(x, y) == null) { return Vector3.zero; }

        Vector3 init_vec = Vector3.zero;
        init_vec.x = x + 0.5f;
        init_vec.z = y + 0.5f;
        return _GetMapPosition(init_vec, x, y);
    }
    //------------------------------------------------------------
    //------------------------------------------------------------
    private Vector3 _GetMapPosition(Vector3 init_vec, int x, int y)
    {
        // World height is HeightTop10 * 0.5 / 10, plus 0.01, minus the chip's PosYAdd and its
        // shape's PosYAdd. Example: HeightTop10 30 with both offsets 0 gives 1.5 + 0.01 = 1.51.
        MapInfo pMap = GetMapData(x, y);
        if (pMap == null) { return Vector3.zero; }

        // マップの高さ
        init_vec.y = pMap.HeightTop10 * 0.5f / 10.0f;
        // マップ高さの微調整
        init_vec.y += 0.01f;

        // モデル高さの調整
        if (pMap.pMapChip != null)
        {
            // Both PosYAdd values are subtracted, so a positive offset lowers the model. The shape
            // entry is looked up from the chip's ShapeType on every call.
            init_vec.y -= pMap.pMapChip.PosYAdd + ExcelDBController.GetData(pMap.pMapChip.ShapeType).PosYAdd;
        }

        // 座標取得
        return init_vec;
    }

    //------------------------------------------------------------
    // マップのサイズ x / y
    //------------------------------------------------------------
    public Vector2Int GetMapSize() { return m_MapSize; }
    //------------------------------------------------------------
    // マップの総数(誰も乗っていなくとも Max 数を返す)
    //------------------------------------------------------------
    public int GetMapCount() { return m_MapDatas.Length; }

    //------------------------------------------------------------
    // 指定位置のマップ情報を取得　※x/yの値は0開始
    //------------------------------------------------------------
    public MapInfo GetMapData(int x, int y)
    {
        //--------------------
        // 指定座標にマップ情報はない
        //--------------------
        if (x < 0 || y < 0 || x >= m_MapSize.x || y >= m_MapSize.y) { return null; }

        //--------------------
        // 指定座標割り当て
        //--------------------
        int st = y * m_MapSize.x + x;
        // Holes count as missing just like off-grid coordinates: an unallocated slot, a null chip
        // or a chip labelled NONE all return null. Example on a 4x3 map: (2,1) reads index 1 * 4 +
        // 2 = 6, while (4,0) is rejected before any indexing.
        if (m_MapDatas[st] == null) { return null; }

        //--------------------
        // 指定座標にマップ情報がない
        //--------------------
        if (m_MapDatas[st].pMapChip == null || m_MapDatas[st].pMapChip.MapChipLabel == MapChipLabel.NONE) { return null; }

        //--------------------
        // 返却
        //--------------------
        return m_MapDatas[st];
    }

    //------------------------------------------------------------
    //------------------------------------------------------------
    public MapInfo GetMapData(int no)
    {
        // Raw access by flat index. Only the range is checked, so unlike GetMapData(x, y) this can
        // return a cell whose chip is null or NONE.
        if (no < 0 || no >= m_MapDatas.Length) { return null; }
        return m_MapDatas[no];
    }

    //------------------------------------------------------------
    // キャラ座標 x / y に存在するマップ情報を取得
    //------------------------------------------------------------
    public MapInfo GetMapData(CharaInfo pChara)
    {
        // A null character gives null. Otherwise it returns the character's anchor cell, filtered
        // for holes in the same way as GetMapData(x, y).
        if (pChara == null) { return null; }
        return GetMapData(pChara.s.PosX, pChara.s.PosY);
    }

    //------------------------------------------------------------
    // 指定座標のモデルを返却
    //------------------------------------------------------------
    public CharaInfo GetMapChara(int x, int y)
    {
        MapInfo pMap = GetMapData(x, y);
        if (pMap == null) { return null; }

        // Returns whatever the cell's GetCharaInfo(true) reports; holes and off-grid coordinates
        // give null.
        return pMap.GetCharaInfo(true);
    }

    //------------------------------------------------------------
    // 指定座標のモデルを返却
    //------------------------------------------------------------
    public CharaInfo GetMapChara(int no)
    {
        MapInfo pMap = GetMapData(no);
        if (pMap == null) { return null; }
        return pMap.GetCharaInfo(true);
    }

    //------------------------------------------------------------
    // 指定座標にイベント情報が存在するか
    //------------------------------------------------------------
    public MapEventInfo GetMapEvent(int x, int y)
    {
        //--------------------
        // イベント情報が存在しない場合は返却
        //--------------------
        if (GetMapData(x, y) == null) { return null; }

        //--------------------
        // イベント情報の割り当て
        //--------------------
        for (int i = 0; i < GlobalParam.I.MapEventList.Count; i++)
        {
            // Several events can share a coordinate. The first one in MapEventList whose flag
            // condition holds is returned; an event whose condition fails is passed over and the
            // search goes on.
            if (GlobalParam.I.MapEventList[i].x == x && GlobalParam.I.MapEventList[i].y == y)
            {
                var pInfo = GlobalParam.I.MapEventList[i];
                var pEventDB = ExcelDBController.GetData(pInfo.label);
                if (GlobalParam.I.CheckFlag(pEventDB.FlagLabel, pEventDB.Operation, pEventDB.OperationParam) == true)
                {
                    return pInfo;
                }
            }
        }

        //--------------------
        // 指定位置にイベント情報は存在しない場合
        //--------------------
        return null;
    }

    //------------------------------------------------------------
    // 指定座標にイベント情報が存在するか
    //------------------------------------------------------------
    public MapEventInfo GetMapEvent_UIOpenCheck(int base_height, int x, int y)
    {
        //--------------------
        // イベント情報が存在しない場合は返却
        //--------------------
        var pMap = GetMapData(x, y);
        // Same search as GetMapEvent, with two more filters (a model must exist and the entry must
        // be a Command type) and a height window between the caller's cell and the target.
        if(pMap == null) { return null; }
        
        //--------------------
        // 高さチェック
        //--------------------
        int z = pMap.HeightTop10 - base_height;
        // Example with base_height 20: a target of 35 gives z 15 and is accepted; 36 gives 16 and
        // is rejected; 4 gives -16 and is rejected.
        if (z > 15) { return null; }        // ここから先に行くには高さ 1.5 以上だよ
        if (z < -15) { return null; }       // ここから後に行くには高さ 1.5 以上下だよ（ガケとか下駄）

        //--------------------
        // イベント情報の割り当て
        //--------------------
        for (int i = 0; i < GlobalParam.I.MapEventList.Count; i++)
        {
            if (GlobalParam.I.MapEventList[i].x == x && GlobalParam.I.MapEventList[i].y == y)
            {
                if (GlobalParam.I.MapEventList[i].Model == null) continue;

                var pInfo = GlobalParam.I.MapEventList[i];
                var pEventDB = ExcelDBController.GetData(pInfo.label);
                if (pEventDB.Command == true)                              // ジュモンで起動できるタイプか
                {
                    if (GlobalParam.I.CheckFlag(pEventDB.FlagLabel, pEventDB.Operation, pEventDB.OperationParam) == true)
                    {
                        return pInfo;
                    }
                }
            }
        }

        //--------------------
        // 指定位置にイベント情報は存在しない場合
        //--------------------
        return null;
    }

    //------------------------------------------------------------
    // 指定座標にマップオブジェクト情報が存在するか
    //------------------------------------------------------------
    public MapObjectInfo GetMapObject(int x, int y)
    {
        //--------------------
        // イベント情報が存在しない場合は返却
        //--------------------
        if (GetMapData(x, y) == null) { return null; }

        //--------------------
        // イベント情報の割り当て
        //--------------------
        for (int i = 0; i < GlobalParam.I.MapObjectList.Count; i++)
        {
            // No flag or open-state filter here: the first object at the coordinate is returned
            // whatever its state.
            if (GlobalParam.I.MapObjectList[i].x == x && GlobalParam.I.MapObjectList[i].y == y)
            {
                return GlobalParam.I.MapObjectList[i];
            }
        }

        //--------------------
        // 指定位置にイベント情報は存在しない場合
        //--------------------
        return null;
    }
    //------------------------------------------------------------
    // 指定座標にマップオブジェクト情報が存在するか
    //------------------------------------------------------------
    public MapObjectInfo GetMapObject_UIOpenCheck(int base_height, int x, int y)
    {
        //--------------------
        // イベント情報が存在しない場合は返却
        //--------------------
        var pMap = GetMapData(x, y);
        // Uses the same height window as GetMapEvent_UIOpenCheck, followed by an object-specific
        // open check.
        if (pMap == null) { return null; }
        //--------------------
        // 高さチェック
        //--------------------
        int z = pMap.HeightTop10 - base_height;
        if (z > 15) { return null; }        // ここから先に行くには高さ 1.5 以上だよ
        if (z < -15) { return null; }       // ここから後に行くには高さ 1.5 以上下だよ（ガケとか下駄）

        //--------------------
        // イベント情報の割り当て
        //--------------------
        for (int i = 0; i < GlobalParam.I.MapObjectList.Count; i++)
        {
            var pInfo = GlobalParam.I.MapObjectList[i];
            if (pInfo.x == x && pInfo.y == y)
            {
                if (pInfo.Model == null) continue;
                // Open state is kept in MapObjectOpen indexed by the object's label, so all
                // objects that share a label share one open state.
                if (GlobalParam.I.s.MapObjectOpen[(int)pInfo.label] == 1) continue; // 開けた宝箱はUI出ないように

                return pInfo;
            }
        }

        //--------------------
        // 指定位置にイベント情報は存在しない場合
        //--------------------
        return null;
    }

    //------------------------------------------------------------
    //------------------------------------------------------------
    public MapTrapInfo GetMapSkillTrap(int x, int y)
    {
        // A plain scan of MapTrapList by coordinate. The grid is not consulted, so it also answers
        // for coordinates outside the map.
        for (int i = 0; i < GlobalParam.I.MapTrapList.Count; i++)
        {
            if (GlobalParam.I.MapTrapList[i].s.x == x && GlobalParam.I.MapTrapList[i].s.y == y)
            {
                return GlobalParam.I.MapTrapList[i];
            }
        }

        //--------------------
        // 指定位置にイベント情報は存在しない場合
        //--------------------
        return null;
    }

    //------------------------------------------------------------
    //------------------------------------------------------------
    public MapObjectInfo GetMapObjectTrap(int x, int y)
    {
        for (int i = 0; i < GlobalParam.I.MapObjectList.Count; i++)
        {
            var pInfo = GlobalParam.I.MapObjectList[i];
            if (pInfo.x == x && pInfo.y == y)
            {
                // An opened object is skipped and the search continues, so a second object on the
                // same cell can still be returned.
                if (GlobalParam.I.s.MapObjectOpen[(int)pInfo.label] == 1) continue; // 開けた宝箱はトラップ発動しないように

                var pDB = ExcelDBController.GetData(pInfo.label);
                // Both conditions must hold: a trap is linked and the entry is a step-on
                // (MoveFunc) type.
                if (pDB.TrapLabel != MapTrapLabel.NONE)  // 罠が関連付けされている
                {
                    if (pDB.MoveFunc == true)        // 踏んだら関数発動タイプの場合
                    {
                        return pInfo;
                    }
                }
            }
        }

        //--------------------
        // 指定位置にイベント情報は存在しない場合
        //--------------------
        return null;
    }

    //------------------------------------------------------------
    //------------------------------------------------------------
    public MapObjectInfo GetMapObjectTrap(int no)
    {
        // Takes an index into MapObjectList, not a cell, and the list is indexed before any check,
        // so the index must be valid. It applies the same three filters as the coordinate
        // overload: not opened, trap linked, MoveFunc set.
        var pInfo = GlobalParam.I.MapObjectList[no];
        if (GlobalParam.I.s.MapObjectOpen[(int)pInfo.label] == 1) return null;  // 開けた宝箱はトラップ発動しないように

        var pDB = ExcelDBController.GetData(pInfo.label);

        if (pDB.TrapLabel == MapTrapLabel.NONE)  return null;                   // 罠が関連付けされていない場合は返さない
        if(pDB.MoveFunc == false) return null;                                  // 踏んだら関数発動タイプでない場合は返さない

        return pInfo;
    }

    //------------------------------------------------------------
    //------------------------------------------------------------
    public void SetMapSkillTrap(SkillLabel skill_label, int paramA, int paramB, int x, int y, int use_lv)
    {
        // 登録済みの情報をチェック
        MapTrapInfo pTrap = GetMapSkillTrap(x, y);

        // 登録済みの情報を削除
        if (pTrap != null)
        {
            // Removing the trap already on the cell before adding the new one keeps one trap per
            // cell, as long as traps are only added through this method.
            GlobalParam.I.MapTrapList.Remove(pTrap);
        }

        GlobalParam.I.MapTrapList.AddEx(new MapTrapInfo(skill_label, paramA, paramB, x, y, use_lv));
    }

    //------------------------------------------------------------
    // 指定座標にマップポイント情報が存在するか
    //------------------------------------------------------------
    public MapPointInfo GetMapPoint(int x, int y)
    {
        //--------------------
        // イベント情報が存在しない場合は返却
        //--------------------
        if (GetMapData(x, y) == null) { return null; }

        //--------------------
        // イベント情報の割り当て
        //--------------------
        for (int i = 0; i < GlobalParam.I.MapPointList.Count; i++)
        {
            // The first point in MapPointList at the coordinate wins.
            if (GlobalParam.I.MapPointList[i].x == x && GlobalParam.I.MapPointList[i].y == y)
            {
                return GlobalParam.I.MapPointList[i];
            }
        }

        //--------------------
        // 指定位置にイベント情報は存在しない場合
        //--------------------
        return null;
    }

    //------------------------------------------------------------
    // 登録されているマップポイント情報にフラグを設定
    //------------------------------------------------------------
    public void SetMapPointFlag(bool flag)
    {
        for (int i = 0; i < GlobalParam.I.MapPointList.Count; i++)
        {
            var pInfo = GlobalParam.I.MapPointList[i];

            // マップエリアに存在する場合のみ有効に
            MapInfo pMap = GetMapData(pInfo.x, pInfo.y);
            if (pMap != null)
            {
                // マップを開く対象にキャラクターが存在している場合は処理しない等
                if (flag == false || (flag == true && pMap.GetCharaInfo(true) == null))
                {
                    // Closing (flag false) reaches every point on a valid cell. Opening skips
                    // points whose cell reports an occupant through GetCharaInfo(true). Points on
                    // holes or off the grid are not touched either way.
                    pInfo.SetUIOpen(flag);
                }
            }
        }
    }

    //------------------------------------------------------------
    // 色替え
    //------------------------------------------------------------
    public void SetMapColorEnable(bool flag)
    {
        // Starts a fade that MapUpdate carries out: the target is 0.0 for true and 1.0 for false.
        // Calling again mid-fade retargets from the current value. MapUpdate clears m_ColorFlag in
        // the step where the remaining distance is no larger than the step.
        m_ColorFlag = true;
        m_ColorEnable = flag;
    }

    //------------------------------------------------------------
    // 移動で使用するマップカメラ関連のプロセスを更新
    //------------------------------------------------------------
    private void MapUpdate()
    {
        //------------------
        // ロード完了チェック
        //------------------
        if (!m_MapLoadEnd) return;

        //------------------
        // 初期処理である程度入れているので入れてない場合は処理しない
        //------------------
        if (Scene_Battle_Behaviour.R == null) return;

        //------------------
        // カメラ
        //------------------
        Scene_Battle_Behaviour.R.mapCamera.MapUpdate();

        //------------------
        // マップの表示色を変更
        //------------------
        if (m_ColorFlag == true)
        {
            // Each LateUpdate moves the value one m_ColorAddParam step toward the target, with the
            // sign set by the direction. Example fading from 0.0 toward 1.0: 1/15, 2/15 and so on,
            // until the distance measured before a step is at most 1/15; in that step the value is
            // set exactly to 1.0 and m_ColorFlag is cleared.
            float end_param = m_ColorEnable == true ? 0.0f : 1.0f;      // 目標値を事前に取得
            float now_param = m_MapColorParam;                          // 現在値

            // ColorAdd 値を考慮せず、差がどの程度あるのか
            float dis_param = end_param - now_param;
            if (dis_param < 0.0f) { dis_param = -dis_param; }

            // ColorAdd 値を実際に使うのは、データを割り当てるのが怖かったので一時保存領域
            float add_param = m_ColorAddParam;
            if ((end_param - now_param) < 0.0f) { add_param = -add_param; }

            //-----------------
            // ColorAdd 値で処理
            //-----------------
            now_param = now_param + add_param;

            //-----------------
            // ＭＩＮ値・ＭＡＸ値を超えてしまう場合は強制で合せる
            //-----------------
            if (dis_param <= add_param)
            {
                now_param = end_param;
                m_ColorFlag = false;
            }

            // 適正化
            if (now_param < 0.0f) { now_param = 0.0f; }
            // The clamp keeps the value passed to SetMapColor inside 0.0..1.0.
            if (now_param > 1.0f) { now_param = 1.0f; }

            // 更新
            SetMapColor(now_param);
        }

        //------------------
        // マップの表示色をブリーンクさせている場合は値を更新
        //------------------
        if (m_EasingLerpBlink.IsSetParam() == true && m_EasingLerpBlink.IsAnimation() == true)
        {
            // The blink value only advances while the easing is set and animating, and keeps its
            // last value otherwise. The early returns above also freeze it while no map is loaded.
            m_BlinkParam = m_EasingLerpBlink.Lerp();
        }
    }

    //------------------------------------------------------------
    // マップ カメラ移動
    //------------------------------------------------------------
    public bool CameraMove()
    {
        //-------------------
        // 移動前の座標を保存
        //-------------------
        int old_x = GlobalParam.I.s.CslX;
        // old_x and old_y start as the current cursor and become the candidate after one step: L
        // and R change x by 1, U adds 1 to y, and D subtracts 1.
        int old_y = GlobalParam.I.s.CslY;

        //-------------------
        // カーソル移動
        //-------------------
        var direct = Scene_Battle_Behaviour.R.mapCamera.CameraMoveDirect();

        // 移動方向
        if (direct == eDirect.L) { old_x--; } else
        if (direct == eDirect.R) { old_x++; } else
        if (direct == eDirect.U) { old_y++; } else
        if (direct == eDirect.D) { old_y--; }

        // 補正
        if (old_y < 0) { old_y = 0; }
        // The candidate is clamped into the grid. Example on a 10x8 map with the cursor at (0,3)
        // and direction L: x becomes -1 and clamps back to 0, so the cursor is unchanged and the
        // call falls through to the camera-pan branch.
        if (old_y >= m_MapSize.y) { old_y = m_MapSize.y - 1; }

        if (old_x < 0) { old_x = 0; }
        if (old_x >= m_MapSize.x) { old_x = m_MapSize.x - 1; }

        //-------------------
        // 移動する場合のみ更新
        //-------------------
        if (old_x != GlobalParam.I.s.CslX || old_y != GlobalParam.I.s.CslY)
        {
            // A candidate on a hole returns false and leaves the cursor where it was, so the
            // cursor cannot enter cells without valid chip data. The camera is not panned in that
            // case.
            if (GetMapData(old_x, old_y) == null) { return false; }     // 移動できない場合は返さない

            // Returning true tells the caller that the cursor moved; this method does not move the
            // camera to follow it.
            GlobalParam.I.s.CslX = old_x;
            GlobalParam.I.s.CslY = old_y;
            return true;
        }
        else
        {
            //-------------------
            // カメラの移動
            //-------------------
            Vector2 vec2 = Scene_Battle_Behaviour.R.mapCamera.CameraMoveDirectStick_Vector2();
            // Reached whenever the candidate equals the current cursor, for example with no
            // direction or with a step clamped at the edge. Only then does a non-zero stick vector
            // pan the camera, at DF.CAMERA_LSTICK_SPEED.
            if (vec2.x != 0.0f || vec2.y != 0.0f)
            {
                Scene_Battle_Behaviour.R.mapCamera.SetMoveMap(vec2.x, vec2.y, DF.CAMERA_LSTICK_SPEED);
            }
        }

        //-------------------
        // カーソル移動ではない
        //-------------------
        return false;
    }

    //------------------------------------------------------------
    // グリッドコントローラー取得
    //------------------------------------------------------------
    public MapGridController GetGridController(string find_name)
    {
        // These pass-throughs return null or do nothing while no map prefab exists, including
        // during a load and for maps without an asset bundle.
        if (m_MapController != null) { return m_MapController.GetGridController(find_name); }
        return null;
    }
    //------------------------------------------------------------
    // グリッドコントローラーに対して処理
    //------------------------------------------------------------
    public void SetGridView(bool flag)
    {
        if (m_MapController != null) { m_MapController.SetGridView(flag); }
    }

    //------------------------------------------------------------
    // オブジェクトコントローラー取得
    //------------------------------------------------------------
    public MapObjectController GetMapObjectController(string find_name)
    {
        if (m_MapController != null) { return m_MapController.GetMapObjectController(find_name); }
        return null;
    }

    // 演出で使うポストプロセスコントローラー取得
    public void SetPostProcessVolume()
    {
        if (m_MapController != null) { m_MapController.SetPostProcessVolume(); }
    }

    public DOFUrpVolume GetDOFUrpVolume()
    {
        if (m_MapController != null) { return m_MapController.GetDOFUrpVolume(); }
        return null;
    }

    public MobilePostProcessVolume GetMobilePostProcessVolume()
    {
        if (m_MapController != null) { return m_MapController.GetMobilePostProcessVolume(); }
        return null;
    }

    //------------------------------------------------------------
    // マップのキャラを消す（グリッドを解放する）
    //------------------------------------------------------------
    public void RemoveMapChara(int x, int y)
    {
        // Clears the occupant at (x, y) whoever it is, then releases the extra cells of a large
        // character. The footprint is recomputed from the current size and Direct, so it matches
        // what SetMapChara claimed only if Direct has not changed since; 3x1 and 1x3 cover
        // different cells in the two orientations.
        MapInfo pMap = GetMapData(x, y);
        if (pMap == null) { return; }

        if (pMap.pUnit == null) { return; }

        //-------------------
        // ボスの場合は来ない可能性もあるかもしれない
        //-------------------
        var pChara = pMap.pUnit;

        // pUnit is only set on the anchor cell, so clearing it frees the character's own cell. 1x1
        // characters need nothing more.
        pMap.pUnit = null;

        if (pChara == null) return;

        //-------------------
        // 登録解除処理座標範囲登録
        //-------------------
        eCharaSize size = (eCharaSize)pChara.GetParam(eCharaParam.CHARA_SIZE);
        if (size == eCharaSize.S1x1)
        {
            return;
        }

        pMap = GetMapData(x, y);
        // A cell's pBig is cleared only if it still points at this character, so removing one
        // large unit does not wipe another unit's claim on a shared cell.
        if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }

        if (size == eCharaSize.S3x3)
        {
            pMap = GetMapData(x - 1, y - 1);
            if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }
            pMap = GetMapData(x, y - 1);
            if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }
            pMap = GetMapData(x + 1, y - 1);
            if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }

            pMap = GetMapData(x - 1, y);
            if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }
            pMap = GetMapData(x + 1, y);
            if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }

            pMap = GetMapData(x - 1, y + 1);
            if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }
            pMap = GetMapData(x, y + 1);
            if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }
            pMap = GetMapData(x + 1, y + 1);
            if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }
        }

        // Footprints: a 3x1 spans x-1..x+1 when facing U or D and y-1..y+1 when facing L or R; a
        // 1x3 is the other way round. Example: a 3x1 at (4,4) facing L covers (4,3), (4,4) and
        // (4,5).
        if (size == eCharaSize.S3x1)
        {
            if (pChara.s.Direct == eDirect.U || pChara.s.Direct == eDirect.D)
            {
                pMap = GetMapData(x + 1, y);
                if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }
                pMap = GetMapData(x - 1, y);
                if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }
            }

            if (pChara.s.Direct == eDirect.L || pChara.s.Direct == eDirect.R)
            {
                pMap = GetMapData(x, y + 1);
                if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }

                pMap = GetMapData(x, y - 1);
                if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }
            }
        }

        if (size == eCharaSize.S1x3)
        {
            if (pChara.s.Direct == eDirect.U || pChara.s.Direct == eDirect.D)
            {
                pMap = GetMapData(x, y + 1);
                if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }

                pMap = GetMapData(x, y - 1);
                if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }
            }

            if (pChara.s.Direct == eDirect.L || pChara.s.Direct == eDirect.R)
            {
                pMap = GetMapData(x + 1, y);
                if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }
                pMap = GetMapData(x - 1, y);
                if (pMap != null && pMap.pBig == pChara) { pMap.pBig = null; }
            }
        }
    }

    //------------------------------------------------------------
    // マップにキャラを登録（グリッドを確保する）
    //------------------------------------------------------------
    public void SetMapChara(CharaInfo pChara, int x, int y, bool set_view = true)
    {
        // Places a character with its anchor at (x, y). It frees the old position if it differs,
        // stores the new one, sets pUnit, optionally shows and positions the model, and claims the
        // extra cells of large characters.
        if (pChara == null)
        {
            return;
        }

        // A target that GetMapData rejects leaves the character, its stored position and the grid
        // unchanged.
        MapInfo pMap = GetMapData(x, y);
        if (pMap == null) { return; }

        //-------------------
        // 情報更新
        //-------------------
        if (pChara.s.PosX != x || pChara.s.PosY != y)
        {
            // Removal uses the old coordinates before they are overwritten. A character not yet on
            // the map has negative coordinates, which GetMapData rejects, so for it the removal
            // does nothing.
            RemoveMapChara(pChara.s.PosX, pChara.s.PosY);

            pChara.s.PosX = x;
            pChara.s.PosY = y;
        }

        //-------------------
        // 初期座標
        //-------------------
        pMap.pUnit = pChara;

        //-------------------
        // 見た目を出す
        //-------------------
        if (set_view)
        {
            // This comes after PosX and PosY are updated, because GetMapPosition(pChara) reads the
            // stored position. With set_view false, only the grid is updated.
            pChara.SetMapCharaActive(true);
            pChara.SetPositionModel(GetMapPosition(pChara));
        }

        //-------------------
        // 登録解除処理座標範囲登録
        //-------------------
        eCharaSize size = (eCharaSize)pChara.GetParam(eCharaParam.CHARA_SIZE);
        if (size == eCharaSize.S1x1)
        {
            return;
        }

        pMap = GetMapData(x, y);
        // Claims are first-come: a cell whose pBig already belongs to another character keeps it.
        // The anchor cell gets pBig as well as pUnit, and footprint cells off the grid are
        // skipped.
        if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }

        if (size == eCharaSize.S3x3)
        {
            pMap = GetMapData(x - 1, y - 1);
            if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }
            pMap = GetMapData(x, y - 1);
            if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }
            pMap = GetMapData(x + 1, y - 1);
            if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }

            pMap = GetMapData(x - 1, y);
            if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }
            pMap = GetMapData(x + 1, y);
            if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }

            pMap = GetMapData(x - 1, y + 1);
            if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }
            pMap = GetMapData(x, y + 1);
            if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }
            pMap = GetMapData(x + 1, y + 1);
            if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }
        }

        if (size == eCharaSize.S3x1)
        {
            if (pChara.s.Direct == eDirect.U || pChara.s.Direct == eDirect.D)
            {
                pMap = GetMapData(x + 1, y);
                if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }
                pMap = GetMapData(x - 1, y);
                if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }
            }

            if (pChara.s.Direct == eDirect.L || pChara.s.Direct == eDirect.R)
            {
                pMap = GetMapData(x, y + 1);
                if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }

                pMap = GetMapData(x, y - 1);
                if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }
            }
        }

        if (size == eCharaSize.S1x3)
        {
            if (pChara.s.Direct == eDirect.U || pChara.s.Direct == eDirect.D)
            {
                pMap = GetMapData(x, y + 1);
                if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }

                pMap = GetMapData(x, y - 1);
                if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }
            }

            if (pChara.s.Direct == eDirect.L || pChara.s.Direct == eDirect.R)
            {
                pMap = GetMapData(x + 1, y);
                if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }
                pMap = GetMapData(x - 1, y);
                if (pMap != null && pMap.pBig == null) { pMap.pBig = pChara; }
            }
        }
    }

    //------------------------------------------------------------
    // マップリセット
    //------------------------------------------------------------
    public void ParamReset(eMapReset reset)
    {
        // Like InitCharaSet, it requires a finished load.
        if (MapLoadEnd() == false) return;          // マップがロードされていない

        if (m_MapDatas == null) return;

        for (int i = 0; i < m_MapDatas.Length; i++)
        {
            MapInfo pMap = m_MapDatas[i];
            if (pMap != null)
            {
                // CLEN, CLENRNG and ALL zero MoveCheck, and CLEN_OPEN sets it to 1. Only ALL also
                // clears pUnit and pBig, which leaves the grid with no occupants until SetMapChara
                // runs again. Any other value changes nothing.
                if(reset == eMapReset.CLEN || reset == eMapReset.CLENRNG || reset == eMapReset.ALL)
                {
                    pMap.MoveCheck = 0;
                }
                if (reset == eMapReset.CLEN_OPEN)
                {
                    pMap.MoveCheck = 1;
                }
                if (reset == eMapReset.ALL)
                {
                    pMap.pUnit = null;
                    pMap.pBig = null;
                }
            }
        }
    }

    //------------------------------------------------------------
    // テスト用で起動した場合それ以前のダメージ情報が残ってしまうので削除する
    //------------------------------------------------------------
    public void InitializeDamageTest(CharaInfo pActive)
    {
        // maxHate is computed once per side before that side's loop. HpBarDrawMap is called only
        // for characters whose test HP or MP was non-zero, while DamageAtk and DamageDef are
        // re-initialised for every placed character whatever its test values.
        int maxHate = 0;

        //------------------
        // エネミー
        //------------------
        maxHate = GetMaxHate(eUType.ENEMY);
        for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
        {
            var pChara = GlobalParam.I.EnemyList[i];
            if (pChara != null && pChara.s.PosX >= 0 && pChara.s.PosY >= 0)
            {
                if (pChara.DamageTestHp != 0 || pChara.DamageTestMp != 0)
                {
                    pChara.DamageTestHp = 0;
                    pChara.DamageTestMp = 0;
                    pChara.HpBarDrawMap(maxHate);
                }

                pChara.DamageAtk.Initialize();
                pChara.DamageDef.Initialize();
            }
        }

        //------------------
        // プレイヤー
        //------------------
        maxHate = GetMaxHate(eUType.PLAYE);
        for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            var pChara = GlobalParam.I.BattlePlayerList[i];
            if (pChara != null && pChara.s.PosX >= 0 && pChara.s.PosY >= 0)
            {
                if (pChara.DamageTestHp != 0 || pChara.DamageTestMp != 0)
                {
                    pChara.DamageTestHp = 0;
                    pChara.DamageTestMp = 0;
                    pChara.HpBarDrawMap(maxHate);
                }

                pChara.DamageAtk.Initialize();
                pChara.DamageDef.Initialize();
            }
        }

        // 使用者の順番表示
        Scene_Battle_Behaviour.R.uiMain.SelectOrderList(pActive);
    }

    //------------------------------------------------------------
    // 全てのキャラのブリーンクを止める
    //------------------------------------------------------------
    public void SelectBlinkStop()
    {
        //-------------------
        // エネミー
        //-------------------
        for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
        {
            var pChara = GlobalParam.I.EnemyList[i];
            if (pChara != null && pChara.s.PosX >= 0 && pChara.s.PosY >= 0)
            {
                pChara.Model.SelectBlinkStop();
            }
        }

        //-------------------
        // プレイヤー
        //-------------------
        for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            var pChara = GlobalParam.I.BattlePlayerList[i];
            if (pChara != null && pChara.s.PosX >= 0 && pChara.s.PosY >= 0)
            {
                pChara.Model.SelectBlinkStop();
            }
        }

        //-------------------
        // マップオブジェクト
        //-------------------
        for (int i = 0; i < GlobalParam.I.MapObjectList.Count; i++)
        {
            // Characters are filtered by placement, but every map object and event is told to stop
            // blinking, placed or not.
            GlobalParam.I.MapObjectList[i].SelectBlinkStop();
        }

        //-------------------
        // マップイベント
        //-------------------
        for (int i = 0; i < GlobalParam.I.MapEventList.Count; i++)
        {
            GlobalParam.I.MapEventList[i].SelectBlinkStop();
        }
    }

    //------------------------------------------------------------
    // スキル使用時に相性等のＵＩを事前表示
    //------------------------------------------------------------
    public void SetCharaCanvasFont(CharaInfo pActive, SkillLabel skill_label = SkillLabel.NONE, ItemLabel item_label = ItemLabel.NONE)
    {
        //------------------
        // チェック対象の勢力取得
        //------------------
        eUType type = eUType.PLAYE;
        // The side to inspect is the opponent of pActive: a player actor checks ENEMY characters,
        // and any other UType checks PLAYE.
        if(pActive.s.UType == eUType.PLAYE) { type = eUType.ENEMY; }

        //------------------
        // 登録する物理耐性を取得
        //------------------
        eCharaParam regi_type = eCharaParam.MAX;
        // Resistance type: with neither label set it comes from the actor's normal attack, with
        // only a skill from that skill, and with only an item from that item. With both labels set
        // no branch runs, regi_type stays MAX and no element label is shown.
        if (skill_label == SkillLabel.NONE && item_label == ItemLabel.NONE)
        {
            regi_type = pActive.GetAttackRegiType();
        }

        if (skill_label != SkillLabel.NONE && item_label == ItemLabel.NONE)
        {
            var pSkill = ExcelDBController.GetData(skill_label);
            regi_type = pActive.GetSkillRegiType(skill_label);
        }

        if (skill_label == SkillLabel.NONE && item_label != ItemLabel.NONE)
        {
            var pItem = ExcelDBController.GetData(item_label);
            regi_type = pActive.GetItemRegiType(item_label);
        }

        //-------------------
        // エネミー
        //-------------------
        for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
        {
            var pChara = GlobalParam.I.EnemyList[i];
            if (pChara != null && pChara.s.PosX >= 0 && pChara.s.PosY >= 0)
            {
                pChara.Model.canvasFont.SetDisable();

                // Both lists are scanned and filtered by UType, not by which list a character is
                // in. Every placed character has its font cleared first, so characters outside the
                // inspected side end with nothing displayed.
                if (pChara.s.UType == type)
                {
                    //--------------------
                    // 物理効果設定
                    //--------------------
                    if (regi_type != eCharaParam.MAX && regi_type != eCharaParam.REGI_NOT)
                    {
                        // The element label appears only for a real resistance type (not MAX or
                        // REGI_NOT), and only if the character returns a label for it.
                        var pLabel = pChara.GetAddRegiLabel(regi_type);
                        if (pLabel != SystemTextLabel.NONE)
                        {
                            pChara.Model.canvasFont.SetReserveElement(pLabel);
                        }
                    }

                    //--------------------
                    // 物理反射効果設定
                    //--------------------
                    if (pChara.DmgTest_RefPhysice(9999, type, skill_label, item_label) > 0)
                    {
                        // Reflection markers are reserved when the character's reflection test
                        // returns a positive value for this side and skill or item.
                        pChara.Model.canvasFont.SetReserveState(StateLabel.BUF_REF_PYH);
                    }

                    //--------------------
                    // 魔法反射効果設定
                    //--------------------
                    if (pChara.DmgTest_RefMagic(9999, type, skill_label, item_label) > 0)
                    {
                        pChara.Model.canvasFont.SetReserveState(StateLabel.BUF_REF_MAG);
                    }

                    // 表示させてあげることにより結果が正しく反映されて演出が可能になる
                    pChara.Model.canvasFont.SetPosition();
                }
            }
        }

        //-------------------
        // プレイヤー
        //-------------------
        for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            var pChara = GlobalParam.I.BattlePlayerList[i];
            if (pChara != null && pChara.s.PosX >= 0 && pChara.s.PosY >= 0)
            {
                pChara.Model.canvasFont.SetDisable();

                if (pChara.s.UType == type)
                {
                    //--------------------
                    // 物理効果設定
                    //--------------------
                    if (regi_type != eCharaParam.MAX && regi_type != eCharaParam.REGI_NOT)
                    {
                        var pLabel = pChara.GetAddRegiLabel(regi_type);
                        if (pLabel != SystemTextLabel.NONE)
                        {
                            pChara.Model.canvasFont.SetReserveElement(pLabel);
                        }
                    }

                    //--------------------
                    // 物理反射効果設定
                    //--------------------
                    if (pChara.DmgTest_RefPhysice(9999, type, skill_label, item_label) > 0)
                    {
                        pChara.Model.canvasFont.SetReserveState(StateLabel.BUF_REF_PYH);
                    }

                    //--------------------
                    // 魔法反射効果設定
                    //--------------------
                    if (pChara.DmgTest_RefMagic(9999, type, skill_label, item_label) > 0)
                    {
                        pChara.Model.canvasFont.SetReserveState(StateLabel.BUF_REF_MAG);
                    }

                    // 表示させてあげることにより結果が正しく反映されて演出が可能になる
                    pChara.Model.canvasFont.SetPosition();
                }
            }
        }
    }

    //------------------------------------------------------------
    // キャラクターのＵＩを全て非表示に
    //------------------------------------------------------------
    public void ResetCanvasFont()
    {
        //-------------------
        // エネミー
        //-------------------
        for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
        {
            var pChara = GlobalParam.I.EnemyList[i];
            // Hides the fonts that SetCharaCanvasFont reserved, for placed characters only.
            if (pChara != null && pChara.s.PosX >= 0 && pChara.s.PosY >= 0)
            {
                pChara.Model.canvasFont.SetDisable();
            }
        }

        //-------------------
        // プレイヤー
        //-------------------
        for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            var pChara = GlobalParam.I.BattlePlayerList[i];
            if (pChara != null && pChara.s.PosX >= 0 && pChara.s.PosY >= 0)
            {
                pChara.Model.canvasFont.SetDisable();
            }
        }
    }

    //------------------------------------------------------------
    // マップオブジェクトＵＩを閉じた状態にする
    //------------------------------------------------------------
    public void InitUIOpen()
    {
        //-------------------
        // マップオブジェクト
        //-------------------
        for (int i = 0; i < GlobalParam.I.MapObjectList.Count; i++)
        {
            // Closes the UI of every map object and event, placed or not.
            GlobalParam.I.MapObjectList[i].SetUIOpen(false);
        }

        //-------------------
        // マップイベント
        //-------------------
        for (int i = 0; i < GlobalParam.I.MapEventList.Count; i++)
        {
            GlobalParam.I.MapEventList[i].SetUIOpen(false);
        }
    }
    public void SetUIOpen(CharaInfo pChara)
    {
        //-------------------
        // マップオブジェクト
        //-------------------
        for (int i = 0; i < GlobalParam.I.MapObjectList.Count; i++)
        {
            // Works in two passes. First every ui_open flag is cleared and the qualifying ones are
            // set; then SetUIOpen is called once per entry with its final flag. An entry next to
            // the player therefore gets a single open call instead of a close followed by an open.
            GlobalParam.I.MapObjectList[i].ui_open = false;
        }

        //-------------------
        // マップイベント
        //-------------------
        for (int i = 0; i < GlobalParam.I.MapEventList.Count; i++)
        {
            GlobalParam.I.MapEventList[i].ui_open = false;
        }

        //-------------------
        // 少し凝った計算していて間違えられると困るので、プレイヤーが非表示対象だけ先に割り当てる
        //-------------------
        if (pChara.s.UType == eUType.PLAYE)
        {
            // Only a player opens neighbouring UIs; for any other side every entry ends closed.
            // The player's cell has to exist, because its HeightTop10 is read without a null
            // check; it is the base for the height window in the UIOpenCheck methods.
            int base_height = GetMapData(pChara.s.PosX, pChara.s.PosY).HeightTop10;

            // 右にマップオブジェクト
            var pMapObjectInfo = Scene_Battle_Behaviour.R.battle.GetMapObject_UIOpenCheck(base_height, pChara.s.PosX + 1, pChara.s.PosY);
            // The four orthogonal neighbours are checked: x+1, x-1, y+1 and y-1. Diagonal cells
            // never open a UI, and several entries can be open at once when more than one
            // neighbour qualifies.
            if (pMapObjectInfo != null) { pMapObjectInfo.ui_open = true; }

            // 左にマップオブジェクト
            pMapObjectInfo = Scene_Battle_Behaviour.R.battle.GetMapObject_UIOpenCheck(base_height, pChara.s.PosX - 1, pChara.s.PosY);
            if (pMapObjectInfo != null) { pMapObjectInfo.ui_open = true; }
            // 奥にマップオブジェクト
            pMapObjectInfo = Scene_Battle_Behaviour.R.battle.GetMapObject_UIOpenCheck(base_height, pChara.s.PosX, pChara.s.PosY + 1);
            if (pMapObjectInfo != null) { pMapObjectInfo.ui_open = true; }

            // 手前にマップオブジェクト
            pMapObjectInfo = Scene_Battle_Behaviour.R.battle.GetMapObject_UIOpenCheck(base_height, pChara.s.PosX, pChara.s.PosY - 1);
            if (pMapObjectInfo != null) { pMapObjectInfo.ui_open = true; }


            // 右にマップイベント
            var pMapEventInfo = Scene_Battle_Behaviour.R.battle.GetMapEvent_UIOpenCheck(base_height, pChara.s.PosX + 1, pChara.s.PosY);
            if (pMapEventInfo != null) { pMapEventInfo.ui_open = true; }

            // 左にマップイベント
            pMapEventInfo = Scene_Battle_Behaviour.R.battle.GetMapEvent_UIOpenCheck(base_height, pChara.s.PosX - 1, pChara.s.PosY);
            if (pMapEventInfo != null) { pMapEventInfo.ui_open = true; }
            // 奥にマップイベント
            pMapEventInfo = Scene_Battle_Behaviour.R.battle.GetMapEvent_UIOpenCheck(base_height, pChara.s.PosX, pChara.s.PosY + 1);
            if (pMapEventInfo != null) { pMapEventInfo.ui_open = true; }

            // 手前にマップイベント
            pMapEventInfo = Scene_Battle_Behaviour.R.battle.GetMapEvent_UIOpenCheck(base_height, pChara.s.PosX, pChara.s.PosY - 1);
            if (pMapEventInfo != null) { pMapEventInfo.ui_open = true; }
        }

        //-------------------
        // マップオブジェクト
        //-------------------
        for (int i = 0; i < GlobalParam.I.MapObjectList.Count; i++)
        {
            GlobalParam.I.MapObjectList[i].SetUIOpen(GlobalParam.I.MapObjectList[i].ui_open);
        }

        //-------------------
        // マップイベント
        //-------------------
        for (int i = 0; i < GlobalParam.I.MapEventList.Count; i++)
        {
            GlobalParam.I.MapEventList[i].SetUIOpen(GlobalParam.I.MapEventList[i].ui_open);
        }
    }
    //------------------------------------------------------------
    // 全キャラのアウトラインを初期色に戻す
    //------------------------------------------------------------
    public void ResetOutlineColor()
    {
        //-------------------
        // エネミー
        //-------------------
        for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
        {
            var pChara = GlobalParam.I.EnemyList[i];
            if (pChara != null && pChara.s.PosX >= 0 && pChara.s.PosY >= 0)
            {
                // Outline colour and width are reset together, for placed characters only.
                pChara.Model.SetOutLineColor(DF.OUTLINE_BLACK);
                pChara.Model.SetOutLineWidth(DF.OUTLINE_BLACK_WIDTH);
            }
        }

        //-------------------
        // プレイヤー
        //-------------------
        for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            var pChara = GlobalParam.I.BattlePlayerList[i];
            if (pChara != null && pChara.s.PosX >= 0 && pChara.s.PosY >= 0)
            {
                pChara.Model.SetOutLineColor(DF.OUTLINE_BLACK);
                pChara.Model.SetOutLineWidth(DF.OUTLINE_BLACK_WIDTH);
            }
        }
    }

    //------------------------------------------------------------
    // 全キャラの明るさを行動可否に合わせる
    //------------------------------------------------------------
    public void SetMainColorPower()
    {
        //-------------------
        // エネミー
        //-------------------
        for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
        {
            var pChara = GlobalParam.I.EnemyList[i];
            if (pChara != null && pChara.s.PosX >= 0 && pChara.s.PosY >= 0)
            {
                if (pChara.Model == null)
                {
                    Debug.LogError("Enemy [" + i + "] Model is null");
                }
                // Brightness is 1.0 when GetFuncActive returns true for the last slot index
                // FuncMax - 1, and 0.5 otherwise. Example: FuncMax 3 checks slot 2.
                pChara.Model.SetMainColorPower((pChara.GetFuncActive(pChara.s.FuncMax - 1)) ? 1.0f : 0.5f);
            }
        }

        //-------------------
        // プレイヤー
        //-------------------
        for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            var pChara = GlobalParam.I.BattlePlayerList[i];
            if (pChara != null && pChara.s.PosX >= 0 && pChara.s.PosY >= 0)
            {
                if (pChara.Model == null)
                {
                    Debug.LogError("Player [" + i + "] Model is null");
                }
                pChara.Model.SetMainColorPower((pChara.GetFuncActive(pChara.s.FuncMax - 1)) ? 1.0f : 0.5f);
            }
        }
    }

    //------------------------------------------------------------
    // マップにキャラが表示しているＨＰ等を一括表示させます
    //------------------------------------------------------------
    public void HpBarDrawAll()
    {
        int i = 0;
        int maxHate = 0;

        //-------------------
        // プレイヤー
        //-------------------
        maxHate = GetMaxHate(eUType.PLAYE);
        // Each side is redrawn with its own maximum hate. No placement filter is applied here:
        // every non-null character in each list gets HpBarDrawMap.
        for (; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            if (GlobalParam.I.BattlePlayerList[i] != null)
            {
                GlobalParam.I.BattlePlayerList[i].HpBarDrawMap(maxHate);
            }
        }

        //-------------------
        // エネミー
        //-------------------
        maxHate = GetMaxHate(eUType.ENEMY);
        for (i = 0; i < GlobalParam.I.EnemyList.Count; i++)
        {
            if (GlobalParam.I.EnemyList[i] != null)
            {
                GlobalParam.I.EnemyList[i].HpBarDrawMap(maxHate);
            }
        }
    }

    //------------------------------------------------------------
    // 勢力別ＨＡＴＥ最大値取得
    //------------------------------------------------------------
    public int GetMaxHate(eUType chara_type)
    {
        // Returns the largest Hate among characters of the requested side that have a model with
        // an HP bar controller, are in the MAP or DEAD state, and are not at exactly (-1,-1) or
        // (-2,-2). Because it starts at 0, an empty side, a side with only negative Hate, or a
        // UType other than PLAYE or ENEMY all give 0. Example: Hate 3, 7 and 9 with the 9 at
        // (-1,-1) gives 7.
        int maxHate = 0;

        if (chara_type == eUType.PLAYE)
        {
            for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
            {
                var pChara = GlobalParam.I.BattlePlayerList[i];

                if (pChara == null) { continue; }
                if (pChara.Model == null) { continue; }
                if (pChara.Model.hpBarController == null) { continue; }

                //-------------------
                // 出現していないキャラクターは無視
                //-------------------
                if (pChara.s.BattleFlag != eBattleChara.MAP && pChara.s.BattleFlag != eBattleChara.DEAD) continue;

                //-------------------
                // 座標を持っていないキャラは無視
                //-------------------
                if (pChara.s.PosX == -1 && pChara.s.PosY == -1) continue;

                //-------------------
                // 座標を持っていないキャラは無視
                //-------------------
                if (pChara.s.PosX == -2 && pChara.s.PosY == -2) continue;

                //-------------------
                // 強いか？
                //-------------------
                if (maxHate < pChara.s.Hate)
                {
                    maxHate = pChara.s.Hate;
                }
            }
        }

        if (chara_type == eUType.ENEMY)
        {
            for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
            {
                var pChara = GlobalParam.I.EnemyList[i];

                if (pChara == null) { continue; }
                if (pChara.Model == null) { continue; }
                if (pChara.Model.hpBarController == null) { continue; }

                //-------------------
                // 出現していないキャラクターは無視
                //-------------------
                if (pChara.s.BattleFlag != eBattleChara.MAP && pChara.s.BattleFlag != eBattleChara.DEAD) continue;

                //-------------------
                // 座標を持っていないキャラは無視
                //-------------------
                if (pChara.s.PosX == -1 && pChara.s.PosY == -1) continue;

                //-------------------
                // 座標を持っていないキャラは無視
                //-------------------
                if (pChara.s.PosX == -2 && pChara.s.PosY == -2) continue;

                //-------------------
                // 強いか？
                //-------------------
                if (maxHate < pChara.s.Hate)
                {
                    maxHate = pChara.s.Hate;
                }
            }
        }

        return maxHate;
    }

    //------------------------------------------------------------
    // 金剛発動してるキャラが持っている共通フラグを初期化
    //------------------------------------------------------------
    public void AfterGatsuClearAll()
    {
        int i = 0;
        // Clears the four flags on every non-null character of both sides, placed or not.
        for (; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            if (GlobalParam.I.BattlePlayerList[i] != null)
            {
                GlobalParam.I.BattlePlayerList[i].IndomitableSpirit = false;
                GlobalParam.I.BattlePlayerList[i].OperationGatsu = false;
                GlobalParam.I.BattlePlayerList[i].BlockGatsu = false;
                GlobalParam.I.BattlePlayerList[i].DamageLv = 0;
            }
        }

        i = 0;
        for (; i < GlobalParam.I.EnemyList.Count; i++)
        {
            if (GlobalParam.I.EnemyList[i] != null)
            {
                GlobalParam.I.EnemyList[i].IndomitableSpirit = false;
                GlobalParam.I.EnemyList[i].OperationGatsu = false;
                GlobalParam.I.EnemyList[i].BlockGatsu = false;
                GlobalParam.I.EnemyList[i].DamageLv = 0;
            }
        }
    }

    //------------------------------------------------------------
    // 全キャラのダメージ源を削除
    //------------------------------------------------------------
    public void DamageSrcClearAll()
    {
        int i = 0;
        // pDmgSrc is cleared on every non-null character in both lists.
        for (; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            if (GlobalParam.I.BattlePlayerList[i] != null)
            {
                GlobalParam.I.BattlePlayerList[i].pDmgSrc = null;
            }
        }

        i = 0;
        for (; i < GlobalParam.I.EnemyList.Count; i++)
        {
            if (GlobalParam.I.EnemyList[i] != null)
            {
                GlobalParam.I.EnemyList[i].pDmgSrc = null;
            }
        }
    }

    //------------------------------------------------------------
    // 演出強制発動フラグをクリア
    //------------------------------------------------------------
    public void FuncGatsuFlagClearAll()
    {
        int i = 0;
        // Gatsu is cleared on every non-null character in both lists, placed or not.
        for (; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            if (GlobalParam.I.BattlePlayerList[i] != null)
            {
                GlobalParam.I.BattlePlayerList[i].Gatsu = false;
            }
        }

        i = 0;
        for (; i < GlobalParam.I.EnemyList.Count; i++)
        {
            if (GlobalParam.I.EnemyList[i] != null)
            {
                GlobalParam.I.EnemyList[i].Gatsu = false;
            }
        }
    }

    //------------------------------------------------------------
    // 死亡キャラクターのオートスキルステートを解除(戦闘終了時)
    //------------------------------------------------------------
    public void TaimanDelStateAll()
    {
        //-------------------
        // プレイヤー
        //-------------------
        for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            // BUF_TAIMAN is removed from every non-null character on both sides, alive or dead.
            var pChara = GlobalParam.I.BattlePlayerList[i];
            if (pChara != null)
            {
                pChara.DelStateParam(StateLabel.BUF_TAIMAN);
            }
        }

        //-------------------
        // エネミー
        //-------------------
        for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
        {
            var pChara = GlobalParam.I.EnemyList[i];
            if (pChara != null)
            {
                pChara.DelStateParam(StateLabel.BUF_TAIMAN);
            }
        }
    }

    //------------------------------------------------------------
    // マップの点滅パラメータを返す
    //------------------------------------------------------------
    public float GetMapBlinkParam() { return m_BlinkParam; }

    //------------------------------------------------------------
    // ランダム移動用関数 マップ取得
    //------------------------------------------------------------
    private List<MapInfo> m_StopMapList = new List<MapInfo>();
    /// <summary>
    /// Collects each cell that CheckLenMoveStopCheckSet accepts for the character's size and move
    /// type, reading the array directly so holes are offered too, then picks one through
    /// RandomTableManager. The list is a field cleared on each call, so its contents only reflect
    /// the latest call. If no cell qualifies, the list is empty and indexing it throws.
    /// </summary>
    public MapInfo GetRandomStopMap(CharaInfo pChara)
    {
        eMoveType moveArea = (eMoveType)pChara.GetParam(eCharaParam.MOVE_TYPE);
        eCharaSize type = (eCharaSize)pChara.GetParam(eCharaParam.CHARA_SIZE);
        
        // リスト初期化
        m_StopMapList.Clear();

        // マップ総数分ループさせてあげて
        for (int i = 0; i < m_MapDatas.Length; i++)
        {
            var pMap = m_MapDatas[i];

            // 移動して止まれる位置か
            if (pChara.CheckLenMoveStopCheckSet(pMap.x, pMap.y, type, moveArea))
            {
                // 結果をリストに入れなおす
                m_StopMapList.AddEx(pMap);
            }
        }

        // 取得できたリストから、ランダムで位置を返す
        int randTable_ST = RandomTableManager.I.GetRange(0, m_StopMapList.Count);

        return m_StopMapList[randTable_ST];
    }

    //------------------------------------------------------------
    // 全データクリーン
    //------------------------------------------------------------
    private void OnDestroy()
    {
        // Destroys the map prefab together with this component and hides the battle render image
        // if the scene root still exists.
        MapRelease();
    }

    //------------------------------------------------------------
    //------------------------------------------------------------
    public void LateUpdate()
    {
        //-------------------
        // マップ関連
        //-------------------
        MapUpdate();
    }

    //------------------------------------------------------------
    // キーアナウンス表示
    //------------------------------------------------------------
    public void PhaseKeyAnnounceUpdate_Map()
    {
        // Camera hints: rotate on L2/R2, change camera with right stick left/right, zoom with
        // right stick up/down.
        UIKeyAnnounce.I.AddInfo(eKeyConfig.L2, eKeyConfig.R2, KeyTextLabel.KEY_CAMERA_ROTATE, true);
        UIKeyAnnounce.I.AddInfo(KeyIconLabel.RS_LEFTRIGHT, KeyTextLabel.KEY_CAMERA_CHANGE, true);
        UIKeyAnnounce.I.AddInfo(KeyIconLabel.RS_UPDOWN, KeyTextLabel.KEY_ZOOM, true);
    }

    //------------------------------------------------------------
    // キーアナウンス表示
    //------------------------------------------------------------
    public void PhaseKeyAnnounceUpdate_Stick(bool use_buff_list, bool use_unit_status = false)
    {
        //-------------------
        // ユニットステータスは起動確立高い
        //-------------------
        var pChara = Scene_Battle_Behaviour.R.battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
        // The unit-detail hint appears only when use_unit_status is set and a character is under
        // the cursor. In every other case pChara ends up null, and the right-stick hint names the
        // HP bar display mode for the current HpBarView.
        if (use_unit_status)
        {
            if (pChara != null)
            {
                UIKeyAnnounce.I.AddInfo(KeyIconLabel.RS_P, KeyTextLabel.KEY_INFO_DETAIL, true);
            }
        }
        else
        {
            pChara = null;
        }

        //-------------------
        // 表示タイプ設定
        //-------------------
        if (pChara == null && GlobalParam.I.s.HpBarView == 0)
        {
            // HpBarView maps one to one onto the hint: 0 gives HP_DISP, 1 NO_DISP, 2 OFF_DISP and
            // 3 HATE_DISP. A value outside 0..3 adds no right-stick hint.
            UIKeyAnnounce.I.AddInfo(KeyIconLabel.RS_P, KeyTextLabel.KEY_HP_DISP, true);
        }
        if (pChara == null && GlobalParam.I.s.HpBarView == 1)
        {
            UIKeyAnnounce.I.AddInfo(KeyIconLabel.RS_P, KeyTextLabel.KEY_NO_DISP, true);
        }
        if (pChara == null && GlobalParam.I.s.HpBarView == 2)
        {
            UIKeyAnnounce.I.AddInfo(KeyIconLabel.RS_P, KeyTextLabel.KEY_OFF_DISP, true);
        }
        if (pChara == null && GlobalParam.I.s.HpBarView == 3)
        {
            UIKeyAnnounce.I.AddInfo(KeyIconLabel.RS_P, KeyTextLabel.KEY_HATE_DISP, true);
        }

        //-------------------
        // バフリストは起動確立全キャラ見れる
        //-------------------
        if (use_buff_list)
        {
            // With use_buff_list the status hint is always added, but it is enabled only when a
            // character is under the cursor; the lookup is repeated here, whatever use_unit_status
            // was.
            pChara = Scene_Battle_Behaviour.R.battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
            UIKeyAnnounce.I.AddInfo(KeyIconLabel.LS_P, KeyTextLabel.KEY_STATUS, pChara != null);
        }

    }

    //------------------------------------------------------------
    // 右スティック処理
    //------------------------------------------------------------
    public bool Update_RightStick(Action OnStartUnitStatus = null)
    {
        var pChara = Scene_Battle_Behaviour.R.battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

        // On a right-stick press: with a character under the cursor and a callback supplied, the
        // callback runs; otherwise the OK sound plays, HpBarView cycles and every HP bar is
        // redrawn. Any press returns true.
        if (GameSystem.I.GetPad_Trigger(rPad.RS_P))
        {
            // ユニットステータスで処理しないとき
            if (pChara != null && OnStartUnitStatus != null)
            {
                // ユニットステータスイベント送り
                if (OnStartUnitStatus != null) { OnStartUnitStatus(); }
            }
            else
            {
                SoundManager.I.PlaySE((int)DF.SE_OK);

                // HPバー表示切り替え
                GlobalParam.I.s.HpBarView++;
                // Example: HpBarView 3 becomes 4 and wraps to 0, so the cycle is 0, 1, 2, 3, 0.
                if (GlobalParam.I.s.HpBarView >= 4)
                {
                    GlobalParam.I.s.HpBarView = 0;
                }

                // HPバー描画
                Scene_Battle_Behaviour.R.battle.HpBarDrawAll();

            }

            return true;
        }

        return false;
    }
    //------------------------------------------------------------
    // 左スティック処理
    //------------------------------------------------------------
    public bool Update_LeftStick()
    {
        // Returns true only when the left stick is pressed while a character is under the cursor;
        // a press over an empty cell returns false.
        var pChara = Scene_Battle_Behaviour.R.battle.GetMapChara(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);

        // 行動済み行動終了を出す場合もあるから一応
        if (pChara != null && GameSystem.I.GetPad_Trigger(rPad.LS_P)) { return true; }

        return false;
    }
}
