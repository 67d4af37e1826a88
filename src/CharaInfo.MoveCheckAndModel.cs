/*
 * Decides which battle-map tiles this character may enter, stop on or target with a skill, and
 * manages the character's on-map model. Larger bodies (3x3, 3x1, 1x3) are handled by also reading
 * the tiles around the centre tile through Scene_Battle_Behaviour.R.battle.GetMapData, and the 3x1
 * and 1x3 spans turn with s.Direct. _SetLenMove spreads a move budget outward recursively, marking
 * each tile's MoveCheck and collecting stoppable tiles in m_LenMoveList. SetLenSkill first resets
 * every tile's SkillLen, target flag and range bonus, and then floods from the caster with
 * _SetLenSkill, so that reset must come first. The model methods do nothing while Model is null,
 * except the ones that create it.
 */
using lorriMex;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

//キャラ個人情報
public partial class CharaInfo
{
    /// <summary>
    /// Reads the chip's MoveFlag entry for m_LenMoveType, indexed as (int)m_LenMoveType - 1, so the
    /// move-type enum is treated as starting at 1. For larger sizes it reads the surrounding tiles
    /// picked per size. A neighbour that is off the map (null) is skipped rather than blocking, and
    /// any neighbour whose flag is false fails the whole body.
    /// </summary>
    public bool GetMoveFlag(MapInfo pMap, eCharaSize chara_size)
    {
        if (pMap == null)
        {
            return false;
        }

        // A single-tile body returns the flag of the given tile directly, with no neighbour
        // lookups.
        if (chara_size == eCharaSize.S1x1)
        {
            return pMap.pMapChip.MoveFlag[(int)m_LenMoveType - 1];
        }

        int pos_x = pMap.x;
        int pos_y = pMap.y;

        // For 3x3 the eight tiles around the centre are read. For example, centre (5,5) reads
        // every tile from (4,4) to (6,6) except (5,5) itself.
        if (chara_size == eCharaSize.S3x3)
        {
            MapInfo p00 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y + 1);
            MapInfo p01 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y + 0);
            MapInfo p02 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y - 1);
            MapInfo p10 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 0, pos_y + 1);
            MapInfo p12 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 0, pos_y - 1);
            MapInfo p20 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y + 1);
            MapInfo p21 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y + 0);
            MapInfo p22 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y - 1);

            if (p00 != null && p00.pMapChip.MoveFlag[(int)m_LenMoveType - 1] == false)
            {
                return false;
            }
            if (p01 != null && p01.pMapChip.MoveFlag[(int)m_LenMoveType - 1] == false)
            {
                return false;
            }
            if (p02 != null && p02.pMapChip.MoveFlag[(int)m_LenMoveType - 1] == false)
            {
                return false;
            }
            if (p10 != null && p10.pMapChip.MoveFlag[(int)m_LenMoveType - 1] == false)
            {
                return false;
            }
            if (p12 != null && p12.pMapChip.MoveFlag[(int)m_LenMoveType - 1] == false)
            {
                return false;
            }
            if (p20 != null && p20.pMapChip.MoveFlag[(int)m_LenMoveType - 1] == false)
            {
                return false;
            }
            if (p21 != null && p21.pMapChip.MoveFlag[(int)m_LenMoveType - 1] == false)
            {
                return false;
            }
            if (p22 != null && p22.pMapChip.MoveFlag[(int)m_LenMoveType - 1] == false)
            {
                return false;
            }
        }
        else if (chara_size == eCharaSize.S3x1)
        {
            // A 3x1 body spans x±1 when facing U or D and y±1 when facing L or R. For any other
            // direction both stay null and the check passes.
            MapInfo p1 = null;
            MapInfo p2 = null;
            if (s.Direct == eDirect.U || s.Direct == eDirect.D)
            {
                p1 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y);
                p2 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y);
            }
            if (s.Direct == eDirect.L || s.Direct == eDirect.R)
            {
                p1 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x, pos_y + 1);
                p2 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x, pos_y - 1);
            }
            if (p1 != null && p1.pMapChip.MoveFlag[(int)m_LenMoveType - 1] == false)
            {
                return false;
            }
            if (p2 != null && p2.pMapChip.MoveFlag[(int)m_LenMoveType - 1] == false)
            {
                return false;
            }
        }
        else if (chara_size == eCharaSize.S1x3)
        {
            // A 1x3 body is the 3x1 layout turned: it spans y±1 when facing U or D and x±1 when
            // facing L or R.
            MapInfo p1 = null;
            MapInfo p2 = null;
            if (s.Direct == eDirect.U || s.Direct == eDirect.D)
            {
                p1 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x, pos_y + 1);
                p2 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x, pos_y - 1);
            }
            if (s.Direct == eDirect.L || s.Direct == eDirect.R)
            {
                p1 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y);
                p2 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y);
            }
            if (p1 != null && p1.pMapChip.MoveFlag[(int)m_LenMoveType - 1] == false)
            {
                return false;
            }
            if (p2 != null && p2.pMapChip.MoveFlag[(int)m_LenMoveType - 1] == false)
            {
                return false;
            }
        }

        // Reached when no checked tile failed, and also for sizes not matched above.
        return true;
    }

    /// <summary>
    /// Uses the same footprint selection as GetMoveFlag but returns an int. It gives 1 when any
    /// checked tile's chip has NoTop == 1, and 0 otherwise. A null pMap returns 1, so a missing
    /// tile counts as a NoTop tile.
    /// </summary>
    public int GetNoTop(MapInfo pMap, eCharaSize chara_size)
    {
        if (pMap == null)
        {
            return 1;
        }

        if (chara_size == eCharaSize.S1x1)
        {
            // A 1x1 body returns the chip value as stored, which may be a value other than 0 or 1.
            return pMap.pMapChip.NoTop;
        }

        int pos_x = pMap.x;
        int pos_y = pMap.y;

        // Returns 1 on the first neighbour with NoTop == 1. Null neighbours off the map edge are
        // ignored.
        if (chara_size == eCharaSize.S3x3)
        {
            MapInfo p00 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y + 1);
            MapInfo p01 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y + 0);
            MapInfo p02 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y - 1);
            MapInfo p10 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 0, pos_y + 1);
            MapInfo p12 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 0, pos_y - 1);
            MapInfo p20 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y + 1);
            MapInfo p21 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y + 0);
            MapInfo p22 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y - 1);

            if (p00 != null && p00.pMapChip.NoTop == 1)
            {
                return 1;
            }
            if (p01 != null && p01.pMapChip.NoTop == 1)
            {
                return 1;
            }
            if (p02 != null && p02.pMapChip.NoTop == 1)
            {
                return 1;
            }
            if (p10 != null && p10.pMapChip.NoTop == 1)
            {
                return 1;
            }
            if (p12 != null && p12.pMapChip.NoTop == 1)
            {
                return 1;
            }
            if (p20 != null && p20.pMapChip.NoTop == 1)
            {
                return 1;
            }
            if (p21 != null && p21.pMapChip.NoTop == 1)
            {
                return 1;
            }
            if (p22 != null && p22.pMapChip.NoTop == 1)
            {
                return 1;
            }
        }
        else if (chara_size == eCharaSize.S3x1)
        {
            MapInfo p1 = null;
            MapInfo p2 = null;
            if (s.Direct == eDirect.U || s.Direct == eDirect.D)
            {
                p1 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y);
                p2 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y);
            }
            if (s.Direct == eDirect.L || s.Direct == eDirect.R)
            {
                p1 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x, pos_y + 1);
                p2 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x, pos_y - 1);
            }
            if (p1 != null && p1.pMapChip.NoTop == 1)
            {
                return 1;
            }
            if (p2 != null && p2.pMapChip.NoTop == 1)
            {
                return 1;
            }
        }
        else if (chara_size == eCharaSize.S1x3)
        {
            MapInfo p1 = null;
            MapInfo p2 = null;
            if (s.Direct == eDirect.U || s.Direct == eDirect.D)
            {
                p1 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x, pos_y + 1);
                p2 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x, pos_y - 1);
            }
            if (s.Direct == eDirect.L || s.Direct == eDirect.R)
            {
                p1 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y);
                p2 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y);
            }
            if (p1 != null && p1.pMapChip.NoTop == 1)
            {
                return 1;
            }
            if (p2 != null && p2.pMapChip.NoTop == 1)
            {
                return 1;
            }
        }

        // No checked tile had NoTop == 1.
        return 0;
    }

    // 移動チェック列挙が可能かどうか
    public bool CheckLenMoveEnable(MapInfo pMap, bool move_through = false)
    {
        // Gate used while enumerating movement. A null tile can never be entered.
        if (pMap == null)
        {
            return false;
        }

        // Refreshes the tile's MoveCost from its chip for the current move type before any of the
        // rejections below. Every tile examined therefore gets its cost updated, including tiles
        // that are then refused.
        pMap.MoveCost = pMap.pMapChip.MoveCost[(int)m_LenMoveType - 1];

        // 移動フラグON？
        if (pMap.CharaMoveFlag == false)
        {
            return false;
        }

        // 角チェック
        if (pMap.CharaNoTop == 1)
        {
            return false;
        }

        // 高さ差チェック
        {
            // Compares the top and bottom heights stored on the same tile. A gap over 20 refuses
            // entry: top 35 with bottom 10 gives 25 and is refused, while 30 with 10 gives exactly
            // 20 and is allowed.
            int height = pMap.CharaHeightTop10 - pMap.CharaHeightBottom10;

            if (height < 0)
            {
                height = -height;
            }

            if (height > 20)
            {
                return false;
            }
        }

        // 移動ラインブロック
        if (_GetLenMoveBlockPos(pMap))
        {
            // _GetLenMoveBlockPos checks the tile itself and then the tiles covered by this
            // character's size.
            return false;        
        }

        // オブジェクトに関する列挙チェック
        {
            // Refuses entry only when an object stands here, its label resolves to a MapObject
            // row, and that row has MoveOk false. A label with no matching row is passable.
            MapObjectInfo oinfo = Scene_Battle_Behaviour.R.battle.GetMapObject(pMap.x, pMap.y);
            if (oinfo != null)
            {
                MapObject dat = ExcelDBController.GetData(oinfo.label) as MapObject;
                if (dat != null)
                {
                    if (dat.MoveOk == false)
                    {
                        return false;
                    }
                }
            }
        }

        // MapEventに関する列挙チェック
        {
            // Map events follow the same rule, using MapEvent.Pass instead of MoveOk.
            MapEventInfo einfo = Scene_Battle_Behaviour.R.battle.GetMapEvent(pMap.x, pMap.y);
            if (einfo != null)
            {
                MapEvent dat = ExcelDBController.GetData(einfo.label) as MapEvent;
                if (dat != null)
                {
                    if (dat.Pass == false)
                    {
                        return false;
                    }
                }
            }
        }

        // 他陣営のキャラがいるマスは通過不可
        if (move_through == false)
        {
            // Unless move_through is set, a tile holding a character of a different UType blocks
            // entry. Allies and this character's own tile stay enterable.
            CharaInfo pCharaInfo = pMap.GetCharaInfo( true );
            if (pCharaInfo != null && pCharaInfo != this)
            {
                if (s.UType != pCharaInfo.s.UType)
                {
                    return false;
                }
            }
        }

        // Every check passed, and MoveCost has been refreshed for the caller.
        return true;
    }

    /// <summary>
    /// Returns true when the tile itself, or any tile of this character's footprint around it, has
    /// MoveBlock set. Unlike GetMoveFlag, the centre tile is tested first.
    /// </summary>
    bool _GetLenMoveBlockPos(MapInfo pMap)
    {
        if (pMap == null)
        {
            return false;
        }

        if (pMap.MoveBlock == true)
        {
            return true;
        }

        // Takes the size from this character's parameters rather than from an argument. Callers
        // therefore cannot check the footprint of a different size here.
        eCharaSize chara_size = (eCharaSize)GetParam(eCharaParam.CHARA_SIZE);

        int pos_x   = pMap.x;
        int pos_y   = pMap.y;

        // Same 3x3 ring as GetMoveFlag. Off-map neighbours do not block.
        if (chara_size == eCharaSize.S3x3)
        {
            MapInfo p00 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y + 1);
            MapInfo p01 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y + 0);
            MapInfo p02 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y - 1);
            MapInfo p10 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 0, pos_y + 1);
            MapInfo p12 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 0, pos_y - 1);
            MapInfo p20 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y + 1);
            MapInfo p21 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y + 0);
            MapInfo p22 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y - 1);

            if (p00 != null && p00.MoveBlock == true)
            {
                return true;
            }
            if (p01 != null && p01.MoveBlock == true)
            {
                return true;
            }
            if (p02 != null && p02.MoveBlock == true)
            {
                return true;
            }
            if (p10 != null && p10.MoveBlock == true)
            {
                return true;
            }
            if (p12 != null && p12.MoveBlock == true)
            {
                return true;
            }
            if (p20 != null && p20.MoveBlock == true)
            {
                return true;
            }
            if (p21 != null && p21.MoveBlock == true)
            {
                return true;
            }
            if (p22 != null && p22.MoveBlock == true)
            {
                return true;
            }
        }
        else if (chara_size == eCharaSize.S3x1)
        {
            // The 3x1 span turns with s.Direct just as in GetMoveFlag.
            MapInfo pMap0 = null;
            MapInfo pMap1 = null;
            if (s.Direct == eDirect.U || s.Direct == eDirect.D)
            {
                pMap0 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y);
                pMap1 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y);
            }
            if (s.Direct == eDirect.L || s.Direct == eDirect.R)
            {
                pMap0 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x, pos_y + 1);
                pMap1 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x, pos_y - 1);
            }

            if (pMap0 != null && pMap0.MoveBlock == true)
            {
                return true;
            }
            if (pMap1 != null && pMap1.MoveBlock == true)
            {
                return true;
            }
        }
        else if (chara_size == eCharaSize.S1x3)
        {
            // The 1x3 span is the turned layout: y±1 for U or D and x±1 for L or R.
            MapInfo pMap0 = null;
            MapInfo pMap1 = null;
            if (s.Direct == eDirect.U || s.Direct == eDirect.D)
            {
                pMap0 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x, pos_y + 1);
                pMap1 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x, pos_y - 1);
            }
            if (s.Direct == eDirect.L || s.Direct == eDirect.R)
            {
                pMap0 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x + 1, pos_y);
                pMap1 = Scene_Battle_Behaviour.R.battle.GetMapData(pos_x - 1, pos_y);
            }

            if (pMap0 != null && pMap0.MoveBlock == true)
            {
                return true;
            }
            if (pMap1 != null && pMap1.MoveBlock == true)
            {
                return true;
            }
        }
        // Nothing in the footprint is blocked.
        return false;
    }

    // 移動列挙処理
    public bool CheckLenMoveStopCheckSet(int x, int y, eCharaSize chara_size, eMoveType move_type)
    {
        // Checks whether the character can end its move with its centre on (x,y). The centre and
        // every footprint tile must each pass _CheckLenMoveStopCheck. Because that helper returns
        // false for a tile off the map, a footprint that hangs over the edge fails here, even
        // though GetMoveFlag ignores off-map neighbours.
        if (_CheckLenMoveStopCheck(x, y, move_type) == false)
        {
            return false;
        }

        // The eight tiles around the centre must all be valid stopping tiles for a 3x3 body.
        if (chara_size == eCharaSize.S3x3)
        {
            if (_CheckLenMoveStopCheck(x + 1, y + 1, move_type) == false)
            {
                return false;
            }
            if (_CheckLenMoveStopCheck(x + 1, y + 0, move_type) == false)
            {
                return false;
            }
            if (_CheckLenMoveStopCheck(x + 1, y - 1, move_type) == false)
            {
                return false;
            }
            if (_CheckLenMoveStopCheck(x + 0, y + 1, move_type) == false)
            {
                return false;
            }
            if (_CheckLenMoveStopCheck(x + 0, y - 1, move_type) == false)
            {
                return false;
            }
            if (_CheckLenMoveStopCheck(x - 1, y + 1, move_type) == false)
            {
                return false;
            }
            if (_CheckLenMoveStopCheck(x - 1, y + 0, move_type) == false)
            {
                return false;
            }
            if (_CheckLenMoveStopCheck(x - 1, y - 1, move_type) == false)
            {
                return false;
            }
        }
        // These size branches are separate ifs, not else-ifs. Since a size matches only one of
        // them, the result is the same.
        if (chara_size == eCharaSize.S3x1)
        {
            if (s.Direct == eDirect.U || s.Direct == eDirect.D)
            {
                if (_CheckLenMoveStopCheck(x + 1, y + 0, move_type) == false)
                {
                    return false;
                }
                if (_CheckLenMoveStopCheck(x - 1, y + 0, move_type) == false)
                {
                    return false;
                }
            }
            if (s.Direct == eDirect.L || s.Direct == eDirect.R)
            {
                if (_CheckLenMoveStopCheck(x + 0, y + 1, move_type) == false)
                {
                    return false;
                }
                if (_CheckLenMoveStopCheck(x + 0, y - 1, move_type) == false)
                {
                    return false;
                }
            }
        }
        // A 1x3 body checks y±1 when facing U or D, and x±1 when facing L or R.
        if (chara_size == eCharaSize.S1x3)
        {
            if (s.Direct == eDirect.U || s.Direct == eDirect.D)
            {
                if (_CheckLenMoveStopCheck(x + 0, y + 1, move_type) == false)
                {
                    return false;
                }
                if (_CheckLenMoveStopCheck(x + 0, y - 1, move_type) == false)
                {
                    return false;
                }
            }
            if (s.Direct == eDirect.L || s.Direct == eDirect.R)
            {
                if (_CheckLenMoveStopCheck(x + 1, y + 0, move_type) == false)
                {
                    return false;
                }
                if (_CheckLenMoveStopCheck(x - 1, y + 0, move_type) == false)
                {
                    return false;
                }
            }
        }

        // The centre and the whole footprint can be stopped on.
        return true;
    }

    //!< 移動列挙ロジック
    bool _CheckLenMoveStopCheck(int x, int y, eMoveType move_type)
    {
        // 探索失敗なら停止しない
        MapInfo pMapTarget = Scene_Battle_Behaviour.R.battle.GetMapData(x, y);
        // A coordinate off the map can never be a stopping tile.
        if (pMapTarget == null)
        {
            return false;
        }

        // 移動行動が止まらない
        if (pMapTarget.pMapChip.StopFlag[(int)move_type - 1] == false)
        {
            // Indexes StopFlag with the move_type argument, not m_LenMoveType. A caller can
            // therefore test stopping for a move type other than the one cached on this character.
            return false;
        }

        // 角部分なら止まらない
        if (pMapTarget.pMapChip.NoTop == 1)
        {
            // Reads the raw chip NoTop value, whereas CheckLenMoveEnable reads the tile's
            // CharaNoTop field.
            return false;
        }

        // 移動ラインブロック
        if (pMapTarget.MoveBlock == true)
        {
            // A tile marked MoveBlock cannot be stopped on.
            return false;
        }

        // オブジェクトに関して、止まらない
        {
            // An object whose MapObject row has MoveOk false prevents stopping. Missing rows are
            // ignored.
            MapObjectInfo oinfo = Scene_Battle_Behaviour.R.battle.GetMapObject(x, y);
            if (oinfo != null)
            {
                MapObject dat = ExcelDBController.GetData(oinfo.label) as MapObject;
                if (dat != null)
                {
                    if (dat.MoveOk == false)
                    {
                        return false;
                    }
                }
            }
        }

        // MapEventに関して、止まらない
        {
            // An event whose MapEvent row has Pass false prevents stopping.
            MapEventInfo einfo = Scene_Battle_Behaviour.R.battle.GetMapEvent(x, y);
            if (einfo != null)
            {
                MapEvent dat = ExcelDBController.GetData(einfo.label) as MapEvent;
                if (dat != null)
                {
                    if (dat.Pass == false)
                    {
                        return false;
                    }
                }
            }
        }

        // キャラクタが乗っていたら止まらない
        if (pMapTarget.GetCharaInfo( true ) != null)
        {
            // Any other character on the tile prevents stopping, allies included. This is stricter
            // than CheckLenMoveEnable, which lets allies be passed through.
            if (pMapTarget.GetCharaInfo( true ) != this)
            {
                return false;
            }
        }

        // The tile is free to stop on.
        return true;
    }

    /// <summary>
    /// Finds the tile one step past pTarget, continuing the direction from this character to the
    /// target. For example, a direction of U with the target at (3,4) tests (3,5). It returns null
    /// if that tile is off the map, cannot be stopped on with this character's size and move type,
    /// or differs in bottom height from the target's tile by 20 or more.
    /// </summary>
    public MapInfo CheckTargetBack(CharaInfo pTarget)
    {
        // If the direction is not one of U, D, L or R, both offsets stay 0 and the target's own
        // tile is tested.
        eDirect direct = MBattle.GetDirect(this, pTarget);
        int move_x = 0;
        int move_z = 0;
        if (direct == eDirect.U)
        {
            move_x = 0;
            move_z = 1;
        }
        if (direct == eDirect.D)
        {
            move_x = 0;
            move_z = -1;
        }
        if (direct == eDirect.L)
        {
            move_x = -1;
            move_z = 0;
        }
        if (direct == eDirect.R)
        {
            move_x = 1;
            move_z = 0;
        }
        MapInfo pMapMove = Scene_Battle_Behaviour.R.battle.GetMapData(pTarget.s.PosX + move_x, pTarget.s.PosY + move_z);
        if (pMapMove == null)
        {
            return null;
        }

        // The stop test uses this character's move type and size, not the target's.
        eMoveType move_type = (eMoveType)GetParam(eCharaParam.MOVE_TYPE);
        eCharaSize chara_size = (eCharaSize)GetParam(eCharaParam.CHARA_SIZE);
        if (CheckLenMoveStopCheckSet(pMapMove.x, pMapMove.y, chara_size, move_type) == false)
        {
            return null;
        }

        MapInfo pMapBase = Scene_Battle_Behaviour.R.battle.GetMapData(pTarget.s.PosX, pTarget.s.PosY);
        if (pMapMove == null)
        {
            return null;
        }

        // GetHeightBottom is asked for both tiles using this character's size, so the comparison
        // matches the footprint used by the stop test.
        int move_height = GetHeightBottom(pMapMove, chara_size);
        int base_height = GetHeightBottom(pMapBase, chara_size);

        int height = move_height - base_height;
        if (height < 0)
        {
            height = -height;
        }

        // The limit is inclusive at 20: bottoms of 30 and 12 differ by 18 and pass, while 32 and
        // 12 differ by 20 and fail. CheckLenMoveEnable allows a gap of exactly 20.
        if (height >= 20)
        {
            return null;
        }

        return pMapMove;
    }

    // 移動キャラクタ情報のセット
    void _SetLenMove(int sx, int sy, int x, int y, int ax, int ay, int move, int jump, int jump_cost, int jump_move)
    {
        // Steps from (x,y) by (ax,ay). (sx,sy) is the tile the step starts from, used for height
        // and jump tests. move is the remaining budget, jump is the limit passed to
        // CheckMapThrough, and jump_move counts nested jump-skip steps, with 0 meaning an ordinary
        // step.
        int tx = x + ax;
        int ty = y + ay;

        // マップ範囲外？
        MapInfo pTarget = Scene_Battle_Behaviour.R.battle.GetMapData(tx, ty);
        if (pTarget == null)
        {
            // Off-map steps end this branch of the recursion.
            return;
        }

        // 登録済み？
        if ((pTarget.MoveCheck != 0) && (pTarget.MoveCheck >= (move + 1)))
        {
            // MoveCheck holds the remaining budget plus one, and 0 means the tile has not been
            // reached. A tile is processed again only when reached with strictly more budget. For
            // example, after an arrival with 3 it holds 4, so a later arrival with 3 stops here
            // while one with 4 goes on. This is what keeps the recursion finite.
            return;
        }

        // スキップ処理？
        if (pTarget.JumpSkip == true && jump_move == 0)
        {
            // Jump skip applies when the target is marked JumpSkip, this is not already a jump
            // step, the start stands at least DF.JUMP_SKIP_HEIGHT above the target, and the budget
            // exceeds the start's MoveCost. The search then also tries to land on the tile one
            // further step in the same direction. The skipped tile itself is still processed
            // normally after this block.
            MapInfo pStart = Scene_Battle_Behaviour.R.battle.GetMapData(sx, sy);
            if ((pStart.HeightTop10 - pTarget.HeightTop10) >= DF.JUMP_SKIP_HEIGHT)
            {
                if ( move > pStart.MoveCost )
                {
                    MapInfo pJumpTarget = Scene_Battle_Behaviour.R.battle.GetMapData(tx + ax, ty + ay);
                    if (pJumpTarget != null)
                    {
                        // 段差許容値の調整
                        int JumpHeight = Mathf.Abs(pStart.HeightTop10 - pJumpTarget.HeightTop10);

                        // 距離取得
                        int SrcLen = Mathf.Abs(pStart.x - pJumpTarget.x) + Mathf.Abs(pStart.y - pJumpTarget.y);

                        // The landing is allowed when its height difference from the start is
                        // below m_pLenMoveJumMax divided, as integers, by the Manhattan distance.
                        // A straight jump over one tile has distance 2, so a limit of 60 allows
                        // differences under 30. The recursive call keeps (sx,sy) as the start,
                        // moves (x,y) to the skipped tile, charges pStart.MoveCost, and sets
                        // jump_move to 1 so no further skip chains from it.
                        if (JumpHeight < m_pLenMoveJumMax / SrcLen)
                        {
                            _SetLenMove(sx, sy, tx, ty, ax, ay, move - pStart.MoveCost, jump, pStart.MoveCost, jump_move + 1);
                        }
                    }
                }
            }
        }

        // 経由出来るマップかどうかチェック
        if (CheckMapThrough(sx, sy, tx, ty, jump) == false)
        {
            // CheckMapThrough compares the start and target tiles. It rejects an unenterable
            // target or a height change too steep for jump.
            return;
        }

        // 移動コスト計算
        move -= pTarget.MoveCost;

        // 0以下にはならない
        if (move < 0)
        {
            // A step costing more than the remaining budget still reaches the tile, with 0 left.
            // For example, move 2 into cost 3 gives -1, clamped to 0, and MoveCheck is set to 1.
            // The tile is recorded but the search does not spread from it.
            move = 0;
        }

        // ZOC判定OFFか？
        if (m_ZocThrough == false && pTarget.ZocType != eUType.NONE)
        {
            // A tile in another side's zone of control ends movement there: it stays reachable but
            // the budget drops to 0. Setting m_ZocThrough, or a ZocType of NONE, skips this rule.
            if (s.UType != pTarget.ZocType)
            {
                move = 0;
            }
        }

        // 移動チェック初回ならリストに追加
        if (pTarget.MoveCheck == 0 && pTarget.MoveStopEnable == true)
        {
            // A tile is added to the move list only on its first visit, and only if it allows
            // stopping. Tiles that can be passed through but not stopped on are traversed without
            // being listed.
            m_LenMoveList.AddEx(pTarget.pos);
        }

        // 初めて通過するマス
        pTarget.MoveCheck = (move + 1);

        // 移動可能ならさらに再帰呼び出し
        if (move > 0)
        {
            // Spreads to the four orthogonal neighbours with the new tile as start, so each later
            // CheckMapThrough compares adjacent tiles. jump_move is reset so jump skips become
            // possible again.
            _SetLenMove(tx, ty, tx, ty, 1, 0, move, jump, 0, 0);
            _SetLenMove(tx, ty, tx, ty, -1, 0, move, jump, 0, 0);
            _SetLenMove(tx, ty, tx, ty, 0, 1, move, jump, 0, 0);
            _SetLenMove(tx, ty, tx, ty, 0, -1, move, jump, 0, 0);
        }
    }


    //-----スキル関連-----//
    // スキル射程範囲リスト取得
    public List<Vector2Int> GetLenSkillList()
    {
        // Returns the list object itself, so callers see later changes to it, including clears
        // made by InitLenSkill.
        return m_LenSkillList;
    }

    // 射程初期化
    public void InitLenSkill()
    {
        // リスト初期化
        m_LenSkillList.Clear();

        // Must run before building a new range, because SetLenSkill returns at once while
        // m_LenSkillList still holds entries.
        m_RangeSkillList.Clear();
    }
    // スキル射程リストに存在するか
    public bool IsLenSkill(int cx, int cy)
    {
        // Linear scan over the range list, comparing both coordinates.
        for (int i = 0; i < m_LenSkillList.Count; i++)
        {
            if (m_LenSkillList[i].x == cx)
            {
                if (m_LenSkillList[i].y == cy)
                {
                    return true;
                }
            }
        }

        return false;
    }

    // スキル射程の作成
    public void SetLenSkill(CharaSkillInfo pSkill, int override_len_min = -99999, int override_len_max = -99999)
    {
        // A non-empty list counts as an already built range and is kept as is. Call InitLenSkill
        // first to rebuild it.
        if (m_LenSkillList.Count > 0)
        {
            return;
        }

        // Counts range builds only when the AI log debug option is on.
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG) == true)
        {
            GlobalParam.I.AILenNum_Skill++;
        }

        m_LenSkillMin = 0;
        m_LenSkillMax = 0;
        // Caches the caster's tile top height once. _CheckLenSkill and the bow bonus below compare
        // every tile against this value.
        m_LenSkillCharaHeightTop10 = Scene_Battle_Behaviour.R.battle.GetMapData(s.PosX, s.PosY).HeightTop10;

        m_RangeSkillList.Clear();

        Equip       equip = GetEquipDB(eEquipSlot.WEAPON);
        Skill       skill = GlobalParam.I.GetSkillFunc(pSkill.SkillLabel).GetDB();

        // Range bounds come from the skill's per-level arrays, indexed by the skill's current
        // level.
        m_LenSkillMin = skill.LenMin[pSkill.GetLv()];
        m_LenSkillMax = skill.LenMax[pSkill.GetLv()];

        // -99999 means no override was given. Any other value replaces the skill's min or max.
        if (override_len_min != -99999)
        {
            m_LenSkillMin = override_len_min;
        }
        if (override_len_max != -99999)
        {
            m_LenSkillMax = override_len_max;
        }
        m_LenSkillType = skill.LenType;
        m_LenSkillHeight = skill.Height;

        bool len_weapon = false;

        // A weapon-type range takes its shape, min, max and height from the equipped weapon. This
        // replaces both the skill table values and any override arguments.
        if (m_LenSkillType == ExtentTypeLabel.WEPON)
        {
            len_weapon = true;

            m_LenSkillType = equip.ExtentType;

            m_LenSkillMin = GetLenAtkMin();
            m_LenSkillMax = GetLenAtkMax();
            m_LenSkillHeight = equip.Height;
        }

        // A negative skill height falls back to the weapon's height.
        if (m_LenSkillHeight < 0)
        {
            m_LenSkillHeight = equip.Height;
        }

        // リセット
        {
            // Resets every map tile before flooding. SkillLen -1 marks a tile as unvisited for
            // _SetLenSkill. SkillLenTargetEnable is computed here from the min range and height
            // set above, so this must run after them.
            int meshmax = Scene_Battle_Behaviour.R.battle.GetMapCount();
            for (int i = 0; i < meshmax; ++i)
            {
                MapInfo chip = Scene_Battle_Behaviour.R.battle.GetMapData(i);
                chip.SkillLen = -1;
                chip.SkillLenTargetEnable = _CheckLenSkill(chip);

                chip.AddLenMax = 0;

                // ボウガン弓系は高さ補正を掛ける
                if (len_weapon == true)
                {
                    if (equip.EquipType == EquipTypeLabel.BOWGUN || equip.EquipType == EquipTypeLabel.BOW)
                    {
                        // Bows and bowguns using weapon range gain one extra max range per 40
                        // height units the caster stands above a tile, with integer division
                        // truncating toward zero. A caster at 100 over a tile at 15 gets 85/40 =
                        // 2, while a tile 50 higher gets -1.
                        chip.AddLenMax = (m_LenSkillCharaHeightTop10 - chip.HeightTop10 ) / 40;
                    }
                }
            }
        }

        int cx = s.PosX;
        int cz = s.PosY;

        // Seeds the flood at the caster with distance 0. The spreading shapes expand from this
        // call.
        _SetLenSkill(0, cx, cz);
        // A max range of 0 or less leaves at most the caster's own tile.
        if (m_LenSkillMax <= 0)
        {
            return;
        }

        if (m_LenSkillType == ExtentTypeLabel.LINE)
        {
            // LINE range is built here as four straight arms from min to max. Each call stops
            // after marking its own tile, because _SetLenSkill does not spread LINE. When min is 0
            // the caster tile is offered again but already holds SkillLen 0 and is skipped.
            for (int i = m_LenSkillMin; i <= m_LenSkillMax; i++)
            {
                _SetLenSkill(i, cx + i, cz);
                _SetLenSkill(i, cx - i, cz);
                _SetLenSkill(i, cx, cz + i);
                _SetLenSkill(i, cx, cz - i);
            }
        }
    }

    // 射程をセットする
    void _SetLenSkill(int len, int x, int y, eDirect direct = eDirect.NONE)
    {
        // Coordinates off the map are ignored.
        MapInfo pTarget = Scene_Battle_Behaviour.R.battle.GetMapData(x, y);
        if (pTarget == null)
        {
            return;
        }

        // A chip with LenCheck == 1 is neither marked nor spread through, so it blocks range
        // behind it.
        if (pTarget.pMapChip.LenCheck == 1)
        {
            return;
        }

        int skill_len = pTarget.SkillLen;
        // Stops when the tile was already reached at an equal or shorter distance. For example, a
        // tile marked 2 ignores later arrivals at 2 or 3 but accepts one at 1. This keeps the
        // shortest distance and ends the recursion.
        if (skill_len >= 0 && skill_len <= len)
        {
            return;
        }

        // The per-tile limit is the max range plus that tile's AddLenMax. A bow's bonus therefore
        // lets lower tiles be reached farther, but only along paths whose intermediate tiles are
        // also within their own limits.
        if (len > m_LenSkillMax + pTarget.AddLenMax)
        {
            return;
        }

        // A tile is listed only on its first visit and only if it is a valid target. Tiles inside
        // the min range, or too high or low, are still marked and spread through but not listed.
        if (pTarget.SkillLen == -1)
        {
            if (pTarget.SkillLenTargetEnable == true)
            {
                m_LenSkillList.AddEx(pTarget.pos);
            }
        }

        pTarget.SkillLen = len;
        // The neighbours visited below are one step farther.
        len++;

        if (m_LenSkillMax <= 0)
        {
            return;
        }

        // WHOLE range marks only the seed tile here.
        if (m_LenSkillType == ExtentTypeLabel.WHOLE)
        {
            return;
        }

        // NORMAL spreads to the four orthogonal neighbours, giving a diamond by Manhattan
        // distance. For example, max 2 on open ground covers 13 tiles.
        if (m_LenSkillType == ExtentTypeLabel.NORMAL)
        {
            _SetLenSkill(len, x + 1, y, direct);
            _SetLenSkill(len, x - 1, y, direct);
            _SetLenSkill(len, x, y + 1, direct);
            _SetLenSkill(len, x, y - 1, direct);
            return;
        }

        // SQUARE also spreads diagonally, so distance is the larger axis offset. For example, max
        // 1 covers a 3x3 block.
        if (m_LenSkillType == ExtentTypeLabel.SQUARE)
        {
            _SetLenSkill(len, x + 1, y - 1, direct);
            _SetLenSkill(len, x + 1, y, direct);
            _SetLenSkill(len, x + 1, y + 1, direct);
            _SetLenSkill(len, x - 1, y + 1, direct);
            _SetLenSkill(len, x - 1, y, direct);
            _SetLenSkill(len, x - 1, y - 1, direct);
            _SetLenSkill(len, x, y + 1, direct);
            _SetLenSkill(len, x, y - 1, direct);
            return;
        }

        if (m_LenSkillType == ExtentTypeLabel.LINE)
        {
            // 直線はスキルから始まっていて、方向によって数が変わる故に
            // この関数では処理が行われない。
        }
        else
        {
            // Any shape other than WHOLE, NORMAL, SQUARE or LINE is logged as an error and marks
            // only the tile itself.
            Debug.LogError("使用してはいけない射程形状です >> " + m_LenSkillType.ToString());
        }
    }

    /// <summary>
    /// Decides whether a tile can be listed as a target. It excludes LenDraw == 1 chips, NoTop == 1
    /// chips, tiles whose height differs from the caster's by more than m_LenSkillHeight, and tiles
    /// closer than the min range. Distance is Manhattan even for SQUARE shapes, so with min 2 the
    /// diagonal tile (1,1) counts as distance 2 and is allowed.
    /// </summary>
    bool _CheckLenSkill(MapInfo pMap)
    {
        if (pMap.pMapChip.LenDraw == 1)
        {
            return false;
        }

        if (pMap.pMapChip.NoTop == 1)
        {
            return false;
        }

        int height = m_LenSkillCharaHeightTop10 - pMap.HeightTop10;

        if (height < 0)
        {
            height = -height;
        }

        // The height limit is inclusive: with a limit of 20, a difference of exactly 20 is still a
        // target.
        if (m_LenSkillHeight < height)
        {
            return false;
        }

        int dx = s.PosX - pMap.x;
        if (dx < 0)
        {
            dx = -dx;
        }

        int dz = s.PosY - pMap.y;
        if (dz < 0)
        {
            dz = -dz;
        }

        // With min 2, the four adjacent tiles at distance 1 are excluded, while the caster tile at
        // distance 0 is excluded whenever min is above 0.
        if ((dx + dz) < m_LenSkillMin)
        {
            return false;
        }

        return true;
    }

    // 通過出来るかチェックする
    public bool CheckMapThrough(int sx, int sy, int tx, int ty, int jump)
    {
        // Start and target must both be on the map.
        MapInfo pStart = Scene_Battle_Behaviour.R.battle.GetMapData(sx, sy);
        if (pStart == null)
        {
            return false;
        }

        MapInfo pTarget = Scene_Battle_Behaviour.R.battle.GetMapData(tx, ty);
        if (pTarget == null)
        {
            return false;
        }

        // A tile with MoveEnable false can never be entered, whatever the heights.
        if (pTarget.MoveEnable == false)
        {
            return false;
        }

        int height = pTarget.CharaHeightTop10 - pStart.CharaHeightTop10;
        if (height < 0)
        {
            height = -height;
        }

        int dx = pStart.x - pTarget.x;
        if (dx < 0)
        {
            dx = -dx;
        }
        int dz = pStart.y - pTarget.y;
        if (dz < 0)
        {
            dz = -dz;
        }

        // The height change times the Manhattan distance must not exceed jump. An adjacent step
        // with height 15 against jump 20 passes at 15, while a two-tile jump with height 15 gives
        // 30 and fails, so longer jumps tolerate less height.
        if ((height * (dx + dz)) > jump)
        {
            return false;
        }

        return true;
    }

    // キャラクター ModelController作成
    public void CreateMapCharaController(Vector3 model_pos)
    {
        // The model is created from the pool only once and then reused. The lines after this block
        // run on every call, re-disabling the sub-features and resetting colour and position.
        if (Model == null)
        {
            string key = "Battle_MapChara";
            string prefab_path = "Assets/AssetBundle/UIPrefab/Scenes/Battle/Prefab/Battle_MapChara.prefab";

            // マップ上モデルの作成
            Model = GlobalParam.I.poolRes.Load2Create<MapChara_Behaviour>(prefab_path, "prefabs", key, Scene_Battle_Behaviour.R.mapChara.transform);
            // Registers the created object in the global list of created character models.
            GlobalParam.I.createCharaModelList.AddEx(Model.gameObject);

            // 初期は非表示
            SetMapCharaActive(false);
        }

        // 必要な機能を無効化しておく
        Model.statusIconController.SetDisable();
        // Turns off the status icons and the text canvas on the map model.
        Model.canvasFont.SetDisable();

        // カラーはグレー
        Model.SetStateColor(lorriMex.RLib.NewColor(128, 128, 128));

        // 位置をセットしておく
        Model.SetPosition(model_pos);
    }

    // キャラクタのモデルとアニメーターを削除する
    public void DestroyMapCharaController()
    {
        // Does nothing when no model exists, so calling it twice is harmless.
        if (Model == null)
        {
            return;
        }

        // Damage display is torn down before the model itself is destroyed.
        DestroyDamage();

        Model.Destroy();
        // Destroys the model's GameObject with no delay after the model's own cleanup.
        lorriMex.RLib.Destroy( Model.gameObject, 0f );
        // Clearing the field makes the other model methods do nothing, and lets
        // CreateMapCharaController build a new model later.
        Model = null;
    }

    // キャラクタのモデルを作成する
    public IEnumerator CreateMapModel(Vector3 model_pos)
    {
        // Coroutine: ensures the controller exists, works out the idle pose from the equipment,
        // then waits for the model's prefab creation to finish.
        if (Model == null)
        {
            CreateMapCharaController(model_pos);
        }

        // The weapon slot is read without a null check, so a weapon entry is expected here.
        Equip       equip   = GetEquipDB(eEquipSlot.WEAPON);
        m_IdleType  = equip.EquipIdle;
        Equip       sild    = GetEquipDB( eEquipSlot.SHIELD );

        // An item in the shield slot that is not a shield type switches the idle pose to DOUBLE.
        // ChangeMapModelEquip repeats this rule, and the two must be kept in step.
        if ( sild != null && sild.EquipLabel != EquipLabel.NONE && sild.EquipType != EquipTypeLabel.SILD )
        {
            m_IdleType = eEquipIdle.DOUBLE;
        }


        EquipLabel  weapon  = _GetWeaponLabel();
        EquipLabel  shield  = _GetSildLabel();

        CharaModelLabel model_prefab = (CharaModelLabel)GetParam(eCharaParam.CHARA_MODEL);

        // Yielding the model's own coroutine makes the caller wait for it. OnArrowEvent is passed
        // to the model as a callback.
        yield return Model.ModelPrefabCreate(this, model_prefab, weapon, shield, m_IdleType, OnArrowEvent);
    }

    /// <summary>
    /// Re-applies the weapon and shield to an existing model using the same idle rule as
    /// CreateMapModel, then triggers an animation change so the new pose takes effect.
    /// </summary>
    public void ChangeMapModelEquip()
    {
        if (Model == null)
        {
            return;
        }

        Equip       equip   = GetEquipDB(eEquipSlot.WEAPON);
        m_IdleType  = equip.EquipIdle;
        Equip       sild    = GetEquipDB(eEquipSlot.SHIELD);

        if (sild != null && sild.EquipLabel != EquipLabel.NONE && sild.EquipType != EquipTypeLabel.SILD)
        {
            m_IdleType = eEquipIdle.DOUBLE;
        }

        EquipLabel weapon = _GetWeaponLabel();
        EquipLabel shield = _GetSildLabel();

        Model.ChangeMapModelEquip(weapon, shield, m_IdleType);
        SetAnime(eAnimatorTrigger.TriggerAnimChange);
    }

    public void SetMapCharaActive(bool flag)
    {
        if (Model == null)
        {
            return;
        }

        // Toggles the model's renderers rather than deactivating its GameObject.
        Model.SetRendererEnable(flag);
    }

    public void SetPositionModel(Vector3 set_pos)
    {
        if (Model == null)
        {
            return;
        }

        Model.SetPosition(set_pos);
    }
    public void SetDirect(eDirect direct, bool model_rotation = true)
    {
        // While DirectLock is set, neither the stored direction nor the model's facing changes.
        if (DirectLock == true)
        {
            return;
        }

        s.Direct = direct;

        // With model_rotation false, only s.Direct is updated and the model keeps its current
        // facing.
        if (Model == null || model_rotation == false)
        {
            return;
        }

        Model.SetDirect(s.Direct);
    }
    /// <summary>
    /// This overload turns only the model by angle and leaves s.Direct unchanged.
    /// </summary>
    public void SetDirect(float rot_y)
    {
        if (DirectLock == true)
        {
            return;
        }

        if (Model == null)
        {
            return;
        }

        Model.SetDirect( rot_y );
    }
    public eDirect GetLookDirect(CharaInfo pTarget)
    {
        // The object overloads forward a position to GetLookDirect(int, int). A null argument
        // keeps the current direction.
        if (pTarget != null)
        {
            return GetLookDirect(pTarget.s.PosX, pTarget.s.PosY);
        }

        return s.Direct;
    }
    public eDirect GetLookDirect(MapInfo pTarget)
    {
        if (pTarget != null)
        {
            return GetLookDirect(pTarget.x, pTarget.y);
        }

        return s.Direct;
    }
    public eDirect GetLookDirect(MapObjectInfo pObject)
    {
        if (pObject != null)
        {
            return GetLookDirect(pObject.x, pObject.y);
        }

        return s.Direct;
    }
    public eDirect GetLookDirect(MapEventInfo pEvent)
    {
        if (pEvent != null)
        {
            return GetLookDirect(pEvent.x, pEvent.y);
        }

        return s.Direct;
    }
    /// <summary>
    /// Picks the direction of the larger axis offset toward (x,y), with ties going to the vertical
    /// axis. For example, offset (3,1) gives R and offset (2,-2) gives D. Positive y maps to U, and
    /// the caster's own tile keeps the current direction.
    /// </summary>
    public eDirect GetLookDirect(int x, int y)
    {
        if (x == s.PosX && y == s.PosY)
        {
            return s.Direct;
        }

        int dx = x - s.PosX;
        int dz = y - s.PosY;

        int dx1 = dx;
        if (dx1 < 0)
        {
            dx1 = -dx1;
        }
        int dz1 = dz;
        if (dz1 < 0)
        {
            dz1 = -dz1;
        }
        if (dx1 > dz1)
        {
            if (dx < 0)
            {
                return eDirect.L;
            }
            else if (dx > 0)
            {
                return eDirect.R;
            }
        }
        else
        {
            if (dz < 0)
            {
                return eDirect.D;
            }
            else if (dz > 0)
            {
                return eDirect.U;
            }
        }

        return s.Direct;
    }

    public float GetDirectAngle()
    {
        // Without a model the angle is reported as 0.
        if (Model == null)
        {
            return 0f;
        }

        return Model.GetDirectAngle();
    }
    public GameObject GetMapCharaObject()
    {
        if (Model == null)
        {
            // Returns null when no map model exists.
            return null;
        }

        return Model.gameObject;
    }

    public void HpBarSetActive(bool flag)
    {
        if (Model == null)
        {
            return;
        }

        // Both the model and its HP bar controller are checked before toggling the bar.
        if (Model.hpBarController == null)
        {
            return;
        }

        Model.hpBarController.SetActive(flag);
    }
}
