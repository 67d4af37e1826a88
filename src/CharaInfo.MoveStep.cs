/*
 * Sets up and runs one step of a character's move from cell to cell on the battle map. _SetMovePos
 * takes the first queued cell and direction, works out the grid distance and the signed height
 * difference, decides whether the step becomes a jump, sets facing, timing and animation, and then
 * enters the MOVE sequence. MovePosUpdate forwards each frame to _MoveSeqUpdate while a sequence
 * is active. _UpdateJump advances a jump along a quadratic Bezier curve through the control point
 * that _SetJump built. _CheckMoveSkipPos and _IsMovePoint decide whether a cell may join a route,
 * and SetSway lets a character standing on the destination cell react to the one arriving.
 */
using lorriMex;
using UnityEngine;

public partial class CharaInfo
{
    /// <summary>
    /// Reads only the head of m_MoveList and m_DirectList, so both must hold at least one entry. A
    /// target equal to the current cell returns before any state changes, which leaves the previous
    /// move sequence as it was.
    /// </summary>
    private void _SetMovePos()
    {
        int x1 = m_MoveList[ 0 ].x;
        int y1 = m_MoveList[ 0 ].y;

        //
        int dx = ( x1 - s.PosX );
        // m_MoveDist below is abs(dx) + abs(dy): an orthogonal neighbour gives 1, and a diagonal
        // neighbour such as dx=1, dy=-1 gives 2.
        int dy = ( y1 - s.PosY );

        if ( dx == 0 && dy == 0 )
        {
            return;
        }

        //
        eDirect direct = m_DirectList[ 0 ];
        // With a MOVE_TYPE parameter of 7, the queued facing is not applied; diagonal steps still
        // face by their travel angle further down.
        if ( GetParam( eCharaParam.MOVE_TYPE ) == 7 )
        {
            direct = eDirect.NONE;
        }

        //
        m_MoveTimeDelta = 0;

        //
        if ( isDying() == false )
        {
            m_MoveTimeMax = m_MoveSpeed_Normal;
        }
        else
        {
            m_MoveTimeMax = m_MoveSpeed_Dying;
        }

        //
        MapInfo mapStart = Scene_Battle_Behaviour.R.battle.GetMapData( s.PosX, s.PosY );

        //
        m_MoveDist = Mathf.Abs( x1 - s.PosX ) + Mathf.Abs( y1 - s.PosY );

        // 移動先を設定
        TargtX = x1;
        TargtY = y1;

        //
        m_MoveStart = Scene_Battle_Behaviour.R.battle.GetMapPosition( this );
        // Both world positions must be set before _SetJump runs, because it builds its control
        // point from them.
        m_MoveTarget = Scene_Battle_Behaviour.R.battle.GetMapPosition( this, TargtX, TargtY );

        // Transform 設定
        Model.SetPosition( m_MoveStart );

        //
        m_SetJump = false;

        //
        MapInfo mapTarget = Scene_Battle_Behaviour.R.battle.GetMapData( TargtX, TargtY );

        // 高さ
        m_MoveHeight    = ( mapTarget.HeightTop10 - mapStart.HeightTop10 );
        // m_MoveHeight is positive when the target cell is higher and negative when it is lower;
        // later branches use its sign to choose between a climb, a drop or a level hop.
        m_MoveHeightAbs = m_MoveHeight;
        if ( m_MoveHeightAbs < 0 )
        {
            m_MoveHeightAbs = ( -m_MoveHeightAbs );
        }

        // 直線的な移動か
        bool rectilinear = false;
        // This is true only when exactly one axis changes, so any step touching both axes, such as
        // dx=2, dy=1, is not rectilinear.
        if ( dx > 0 && dy == 0 )
        {
            rectilinear = true;;
        }
        if ( dx < 0 && dy == 0 )
        {
            rectilinear = true;;
        }
        if ( dy > 0 && dx == 0 )
        {
            rectilinear = true;;
        }
        if ( dy < 0 && dx == 0 )
        {
            rectilinear = true;;
        }

        // 高低差X と 距離により ジャンプするかどうか
        if ( m_MoveHeightAbs > 10 )
        {
            // 直線
            if ( m_MoveDist == 1 && rectilinear == true )
            {
                m_SetJump = true;;
            }
            // ナナメ
            if ( m_MoveDist > 1 && rectilinear == false )
            {
                m_SetJump = true;
            }

            // A height step above 10 becomes a jump for an orthogonal neighbour or for a diagonal
            // step. The direction passed is +1 when the target is higher and -1 when it is lower.
            if ( m_SetJump == true )
            {
                // _SetJump reads m_MoveStart, m_MoveTarget, m_MoveTimeMax and m_MoveDist, all set
                // above, so it must run after them.
                _SetJump( mapStart.HeightTop10 < mapTarget.HeightTop10 ? 1 : -1, mapStart, mapTarget );
            }
        }

        // 斜め移動アニメ対策
        if ( m_MoveDist > 1 )
        {
            // A straight move across more than one cell is always turned into a level hop with
            // up_down 0, whatever the height, so it is animated as an arc.
            if ( rectilinear == true )
            {
                m_SetJump = true;
                _SetJump( 0, mapStart, mapTarget );
            }
        }

        // 方向をセット
        bool debug_set_direct = true;

        // 斜め用の方向をセットしますか
        bool debug_set_direct2 = false;

        // 斜め移動
        if ( m_MoveDist > 1 && rectilinear == false )
        {
            // A diagonal step takes 1.5 times as long unless it jumps, and it faces along its
            // actual travel angle. Clearing direct stops the later SetDirect call from overriding
            // that angle.
            if ( m_SetJump == false )
            {
                m_MoveTimeMax *= 1.5f;
            }

            debug_set_direct = false;
            SetDirect( direct, debug_set_direct );
            direct = eDirect.NONE;

            // 進んでいる方向
            float area_dx = ( x1 - s.PosX );
            float area_dy = ( y1 - s.PosY );

            float atan2 = Mathf.Atan2( area_dy, area_dx );

            //
            float area_angle = 360.0f - ( atan2 * Mathf.Rad2Deg ) + 90.0f;
            // The angle is turned into a heading where +y maps to 0 and +x to 90, then wrapped
            // into [0, 360). For dx=1, dy=1, atan2 gives 45, so 360-45+90=405, which wraps to 45.
            // For dx=1, dy=-1, it gives -45, so 495, which wraps to 135.
            while( area_angle < 0 )
            {
                area_angle += 360.0f;
            }
            while ( 360.0f <= area_angle )
            {
                area_angle -= 360.0f;
            }

            SetDirect( area_angle );

            debug_set_direct2 = true;
        }

        // 特殊移動以外
        if ( m_MoveSkip == false )
        {
            // A flat or low step sways the occupant of the target cell now, while a jump waits
            // until the top of its arc in _UpdateJump. The occupant is skipped when it is this
            // character.
            if ( m_SetJump == false && m_MoveHeightAbs <= JUMP_WAIT_HEIGHT )
            {
                // 指定位置チェック
                CharaInfo scpTarget = Scene_Battle_Behaviour.R.battle.GetMapChara( TargtX, TargtY );
                if ( scpTarget != null )
                {
                    // 自分ならセットしない
                    if ( this != scpTarget )
                    {
                        scpTarget.SetSway( this );
                    }
                }
            }
        }

        if ( debug_set_direct == true && direct != eDirect.NONE )
        {
            SetDirect( direct, true );
        }

        // 移動時間セット
        m_MoveBeforWait = 0.0f;
        // Both waits are zero for a plain step; _UpdateJump counts m_MoveBeforWait down before the
        // arc starts to move.
        m_MoveAfterWait = 0.0f;

        //
        if ( m_SetJump == true )
        {
            // 下から上へジャンプ
            if ( m_MoveHeight > JUMP_WAIT_HEIGHT )
            {
                // 移動前の待機時間
                m_MoveBeforWait = 0.0f;
                // 移動後の待機時間
                m_MoveAfterWait = HEIGHT_JUMP_AFTER_WAIT;

                // A climb starts the jump animation and clears the model's jump start flag, and
                // _UpdateJump holds until that flag is set again.
                if ( m_MoveSkip == false )
                {
                    SetAnime( eAnimatorTrigger.TriggerJump );
                    Model.SetJumpStartFlag( false );
                }
            }
            else
            // 上から下を下りる際は必ず走る
            if ( m_MoveHeight < -JUMP_WAIT_HEIGHT )
            {
                // 移動前の待機時間
                m_MoveBeforWait = 0.0f;
                // 移動後の待機時間
                m_MoveAfterWait = HEIGHT_JUMP_AFTER_WAIT;

                // A drop larger than JUMP_WAIT_HEIGHT plays the run animation; _UpdateJump
                // switches to the fall animation once the arc reaches its top time.
                if ( m_MoveSkip == false )
                {
                    SetAnime( eAnimatorTrigger.TriggerRun );
                }
            }
            else
            {
                // 移動前の待機時間
                m_MoveBeforWait = DF.JUMP_BEFOR_WAIT;
                // 移動後の待機時間
                m_MoveAfterWait = DF.JUMP_AFTER_WAIT;

                // A level hop uses the DF wait times and triggers run only when it is not already
                // playing, so a chain of hops keeps one run going.
                if ( m_MoveSkip == false )
                {
                    if ( Model.GetAnimationName() != eAnimatorTrigger.TriggerRun )
                    {
                        SetAnime( eAnimatorTrigger.TriggerRun );
                    }
                }
            }
        }
        else
        if ( m_MoveDist == 1 | debug_set_direct2 == true )
        {
            // A step that does not jump starts the run animation only when the move is not skipped
            // and run is not already playing.
            if ( Model.GetAnimationName() != eAnimatorTrigger.TriggerRun )
            {
                if ( m_MoveSkip == false )
                {
                    SetAnime( eAnimatorTrigger.TriggerRun );
                }
            }
        }

        //
        SetMoveSeq( eMoveSeq.MOVE );
    }

    //
    private bool    _IsMovePoint( int x, int y )
    {
        // Linear search of the route collected so far, used to keep a cell from being added twice;
        // its cost grows with the route's length.
        for ( int i = 0; i < m_MovePointList.Count; i ++ )
        {
            Vector2Int p = m_MovePointList[ i ];
            if ( p.x == x && p.y == y )
            {
                return true;
            }
        }
        return false;
    }

    // 移動できないマスの判定
    private bool _CheckMoveSkipPos( int x, int y, bool move_through, eCharaSize chara_size )
    {
        // データ取得
        MapInfo mapCell = Scene_Battle_Behaviour.R.battle.GetMapData( x, y );
        // Returns true only when the cell may join a route. The cell must exist and allow this
        // size, must not be blocked or flagged CharaNoTop, and must not already be on the route.
        // No object or event on it may forbid passing, and unless move_through is set it must not
        // hold a character of another UType. Objects or events whose label has no config entry
        // count as passable, and so does a cell holding this character or one of the same UType.
        if ( mapCell == null )
        {
            return false;
        }

        // トグル対策
        {
            if ( GetMoveFlag( mapCell, chara_size ) == false )
            {
                return false;
            }
        }
        // キャラが移動できないマス
        if ( mapCell.CharaMoveFlag == false )
        {
            return false;
        }
        // キャラの移動できない床
        if ( mapCell.CharaNoTop == 1 )
        {
            return false;
        }

        // 移動できないマス
        if ( _GetLenMoveBlockPos( mapCell ) == true )
        {
            return false;
        }

        // すでに移動経路に追加されているなら
        if ( _IsMovePoint( x, y ) == true )
        {
            return false;
        }

        // イベント判定
        {
            MapObjectInfo objInfo = Scene_Battle_Behaviour.R.battle.GetMapObject( mapCell.x, mapCell.y );
            if ( objInfo != null )
            {
                // コンフィグからオブジェクト取得
                MapObject data = ExcelDBController.GetData( objInfo.label );
                if ( data != null )
                {
                    if ( data.MoveOk == false )
                    {
                        return false;
                    }
                }
            }

            // イベント判定
            MapEventInfo eventInfo = Scene_Battle_Behaviour.R.battle.GetMapEvent( mapCell.x, mapCell.y );
            if ( eventInfo != null )
            {
                // コンフィグからイベント取得
                MapEvent data = ExcelDBController.GetData( eventInfo.label );
                if ( data != null )
                {
                    if ( data.Pass == false )
                    {
                        return false;
                    }
                }
            }
        }

        // チームが違う場合は移動スキップ
        if ( move_through == false )
        {
            CharaInfo tCharaInfo = mapCell.GetCharaInfo( true );
            if ( tCharaInfo != null )
            {
                if ( this != tCharaInfo && s.UType != tCharaInfo.s.UType )
                {
                    return false;
                }
            }
        }

        //
        return true;
    }

    //
    public void SetSway( CharaInfo pTarget )
    {
        // 上下
        if ( pTarget.s.PosX == s.PosX && pTarget.s.PosY != s.PosY )
        {
            // Each branch starts a sine ease-in-out from an offset of DF.SWAY_PARAM back to zero
            // over DF.SWAY_TIME. When pTarget shares this column, the offset goes on the first
            // component and is negated; a shared row or any other placement, diagonal included,
            // uses the second component.
            m_EasingLerpSway.SetParam(
                new Vector2( -DF.SWAY_PARAM, 0.0f ),
                Vector2.zero,
                DF.SWAY_TIME,
                EasingLerps.EasingLerpsType.Sine,
                EasingLerps.EasingInOutType.EaseInOut
                );
        }
        // 左右
        else
        if ( pTarget.s.PosX != s.PosX && pTarget.s.PosY == s.PosY )
        {
            m_EasingLerpSway.SetParam(
                new Vector2( 0.0f, DF.SWAY_PARAM ),
                Vector2.zero,
                DF.SWAY_TIME,
                EasingLerps.EasingLerpsType.Sine,
                EasingLerps.EasingInOutType.EaseInOut
                );
        }
        // 斜め
        else
        {
            m_EasingLerpSway.SetParam(
                new Vector2( 0.0f, DF.SWAY_PARAM ),
                Vector2.zero,
                DF.SWAY_TIME,
                EasingLerps.EasingLerpsType.Sine,
                EasingLerps.EasingInOutType.EaseInOut
                );
        }
        m_SweiWait = 0.01f;
    }

    //
    public bool MovePosUpdate( float delta_time, bool scp_chara = false )
    {
        // 移動シーケンスが何もない
        if ( m_MoveSeq == CharaInfo.eMoveSeq.NONE || m_MoveSeq == eMoveSeq.MAX )
        {
            // With no active sequence the move counts as finished, so a caller polling for
            // completion gets true without reaching _MoveSeqUpdate.
            return true;
        }

        return _MoveSeqUpdate( delta_time, scp_chara );
    }

    // ジャンプのセット
    private void _SetJump( int up_down, MapInfo mapStart, MapInfo mapTarget )
    {
        // 落下フラグ解除
        m_SetFall = false;

        // 高低差
        float heightDif = ( mapStart.HeightTop10 - mapTarget.HeightTop10 );
        // 高低差絶対値
        if ( heightDif < 0.0f )
        {
            heightDif = ( -heightDif );
        }

        // ジャンプ始める高さより大きい
        float heightRatio = ( heightDif - JUMP_WAIT_HEIGHT ) / JUMP_HEIGHT_MAX;

        //
        float up_pi;
        // heightRatio measures the height above JUMP_WAIT_HEIGHT against JUMP_HEIGHT_MAX and
        // scales both the arc peak and where the control point sits along the path.
        float area_jump_height;

        // ジャンプしない
        if ( heightDif <= JUMP_WAIT_HEIGHT )
        {
            // ジャンプ
            area_jump_height = 0.5f;
            // 補間点 P1
            m_MoveP1 = ( m_MoveTarget + m_MoveStart ) * 0.5f;
            // A small height difference gets a low arc: the control point is the midpoint raised
            // by 0.5.
            m_MoveP1.y += area_jump_height;
        }
        else
        {
            // ジャンプして上へ移動
            if ( up_down == 1 )
            {
                // For a climb, the control point sits a fraction of the way along the path (0.7
                // minus a height-scaled share) and above the target so the arc clears the upper
                // edge. For a drop, it sits at JUMP_RATIO_MIN along the path and above the start
                // instead.
                float     area_move_ratio = 0.7f - ( heightRatio * JUMP_RATIO_MIN );
                up_pi           = JUMP_UP_PI_BASE + ( heightRatio * JUMP_UP_PI_ADD_MAX );
                // 補間点 P1
                m_MoveP1 = ( m_MoveTarget - m_MoveStart ) * area_move_ratio;
                m_MoveP1 += m_MoveStart;
                m_MoveP1.y = m_MoveTarget.y + up_pi;
            }
            // ジャンプして下へ移動
            if ( up_down == -1 )
            {
                float     area_move_ratio = JUMP_RATIO_MIN;
                up_pi           = JUMP_DOWN_PI_BASE + ( heightRatio * JUMP_DOWN_PI_ADD_MAX );
                // 補間点 P1
                m_MoveP1 = ( m_MoveTarget - m_MoveStart ) * area_move_ratio;
                m_MoveP1 += m_MoveStart;
                m_MoveP1.y = m_MoveStart.y + up_pi;
            }
            // 段差はパネルの高さが一緒となるまで
            if ( up_down == 0 )
            {
                // A level hop over a large height difference is shaped like a climb.
                float     area_move_ratio = 0.7f - ( heightRatio * JUMP_RATIO_MIN );

                up_pi           = JUMP_UP_PI_BASE + ( heightRatio * JUMP_UP_PI_ADD_MAX );
                // 補間点 P1
                m_MoveP1 = ( m_MoveTarget - m_MoveStart ) * area_move_ratio;
                m_MoveP1 += m_MoveStart;
                m_MoveP1.y = m_MoveTarget.y + up_pi;
            }
        }

        //
        if ( up_down == 0 )
        {
            // 単発ジャンプで移動距離は変更しない
            m_JumpTime      = m_MoveTimeMax * ( m_MoveDist ) * 0.5f;
            // A level hop takes half of m_MoveTimeMax per cell with its top at the midpoint. For
            // example, m_MoveTimeMax 0.2 over 3 cells gives m_JumpTime 0.3 and m_JumpTopTime 0.15.
            m_JumpTopTime   = m_JumpTime * 0.5f;
        }
        else
        {
            if ( heightDif <= JUMP_WAIT_HEIGHT )
            {
                m_JumpTime      = m_MoveTimeMax;
                m_JumpTopTime   = m_JumpTime * 0.5f;
            }
            else
            {
                // For a tall climb or drop, m_MoveTimeMax is divided by 1 minus a height-scaled
                // amount, and the top time is placed JUMP_HEIGHT_RATIO_SUB_FRAME before the end.
                float area_jump_time = 1.0f - ( heightRatio * JUMP_DELTA_TIME_SCALE_MIN );
                m_JumpTime      = m_MoveTimeMax / area_jump_time;
                m_JumpTopTime   = ( m_JumpTime ) - JUMP_HEIGHT_RATIO_SUB_FRAME;
            }
        }
    }

    //
    private bool _UpdateJump( float delta_time )
    {
        // Advances one frame of a jump and returns true once it has finished. A skipped move snaps
        // to the target and finishes at once.
        if ( m_MoveSkip == true )
        {
            m_MoveBeforWait = 0.0f;
            Model.SetPosition( m_MoveTarget );
            return true;
        }

        // ジャンプ前の持ち時間
        if ( m_MoveBeforWait > 0.0f )
        {
            // Every frame of the pre-jump wait returns false without moving. After the wait, a
            // climb also holds until the model reports the jump start flag that _SetMovePos
            // cleared.
            m_MoveBeforWait -= delta_time;

            //
            return false;
        }
        //
        else
        {
            // 上へ移動
            if ( m_MoveHeight > JUMP_WAIT_HEIGHT )
            {
                //
                if ( Model.GetJumpStartFlag() == false )
                {
                    return false;
                }
            }
        }

        //
        m_MoveTimeDelta += delta_time;
        // The clamp keeps t = m_MoveTimeDelta / m_JumpTime at or below 1, so the model ends
        // exactly on m_MoveTarget and the final comparison returns true on that frame.
        if ( m_MoveTimeDelta > m_JumpTime )
        {
            m_MoveTimeDelta = m_JumpTime;
        }

        // ベジェ曲線 移動位置計算
        Vector3 pos = Bezier.CalcLerpPoint(
            m_MoveStart, m_MoveP1, m_MoveTarget, m_MoveTimeDelta / m_JumpTime
            );
        Model.SetPosition( pos );

        //
        if ( m_SetFall == false )
        {
            // m_SetFall latches so the top-of-arc actions run once per jump: a tall climb signals
            // the model to change animation, a tall drop switches to the fall animation, and the
            // occupant of the target cell sways.
            if ( m_MoveTimeDelta >= m_JumpTopTime )
            {
                m_SetFall = true;

                //
                if ( m_MoveHeightAbs > JUMP_WAIT_HEIGHT )
                {
                    if ( m_MoveHeight >= JUMP_WAIT_HEIGHT )
                    {
                        Model.SetTriggerAnimChange();
                    }

                    // 下りたらジャンプのアニメに切り替え
                    if ( m_MoveHeight <= -JUMP_WAIT_HEIGHT )
                    {
                        SetAnime( eAnimatorTrigger.TriggerFall );
                    }
                }

                // 特殊移動以外
                if ( m_MoveSkip == false )
                {
                    // 指定位置チェック
                    CharaInfo scpTarget = Scene_Battle_Behaviour.R.battle.GetMapChara( TargtX, TargtY );
                    if ( scpTarget != null )
                    {
                        // 自分ならセットしない
                        if ( this != scpTarget )
                        {
                            scpTarget.SetSway( this );
                        }
                    }
                }
            }
        }

        //
        return ( m_MoveTimeDelta >= m_JumpTime );
    }
}
