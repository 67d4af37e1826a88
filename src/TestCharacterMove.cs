/*
 * Spawns a copy of createObject on the battle map at createPoint and walks it tile by tile along
 * an A* path to targetPoint. Create copies the search result into m_AstartList, _MChara_SetMovePos
 * works out the direction, next tile, per-step offset and jump height for one step, and the _Move
 * coroutine plays that step, snaps to the tile, drops the path head and chains the next step. The
 * fields written by _MChara_SetMovePos are read by _Move, so it must run before each _Move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

public class TestCharacterMove : MonoBehaviour
{
    /// <summary> ジェネレートするポイント </summary>
    public Vector2Int createPoint;
    /// <summary> ジェネレートするオブジェクト </summary>
    public GameObject createObject;
    /// <summary> ターゲットポイント指定 </summary>
    public Vector2Int targetPoint;

    /// <summary> 動作オブジェクト </summary>
    private GameObject m_CreateObject;
    /// <summary> 現在位置 </summary>
    private Vector2Int m_NowPoint;

    /// <summary> 次の移動先 </summary>
    private Vector2Int m_OneTargetPoint;
    /// <summary> 移動オフセット補間の調整位置 </summary>
    public Vector3 offsetPosition = new Vector3(0.0f, 0.1f, -0.01f);
    /// <summary> 移動カウント指定 </summary>
    public int moveCount = 8;
    /// <summary> 表示スケール </summary>
    private float m_Scale = 0.01f;
    /// <summary> 移動スピード </summary>
    private Vector2 m_FrameMove = Vector2.zero;
    /// <summary> 起動ジャンプ有無 </summary>
    private int m_MoveJump = 0;
    /// <summary> 移動カウント指定 </summary>
    private int m_MoveCount = 0;
    /// <summary> 移動経路リスト </summary>
    private List<Vector2Int> m_AstartList = new List<Vector2Int>();
    /// <summary> 移動方向 </summary>
    private CHARA_DIRECT m_MoveDirect = CHARA_DIRECT.l;

    /// <summary>
    /// Sets direction, next tile and per-step offsets for one tile step toward (x,y), using
    /// m_NowPoint as the start.
    /// </summary>
    private void _MChara_SetMovePos(int x, int y)
    {
        m_MoveDirect = CHARA_DIRECT.l;
        int fx = x - m_NowPoint.x;
        int fy = y - m_NowPoint.y;
        if (fx > 0) { m_MoveDirect = CHARA_DIRECT.r; }
        if (fx < 0) { m_MoveDirect = CHARA_DIRECT.l; }
        // The vertical checks come last, so they win: from (4,4) to (5,3), fx=1 gives r, then
        // fy=-1 gives d. With no difference the direction stays l.
        if (fy > 0) { m_MoveDirect = CHARA_DIRECT.u; }
        if (fy < 0) { m_MoveDirect = CHARA_DIRECT.d; }
        Debug.Log("SetMove = " + fx + ", " + fy + " Direct = " + m_MoveDirect);

        // Clamped to 1 to 16 steps per tile, which also keeps the divisions below off zero.
        m_MoveCount = Mathf.Clamp(moveCount, 1, 16);

        if (m_MoveDirect == CHARA_DIRECT.u)
        {
            m_OneTargetPoint.x = m_NowPoint.x + 0;
            m_OneTargetPoint.y = m_NowPoint.y + 1;
        }
        if (m_MoveDirect == CHARA_DIRECT.d)
        {
            m_OneTargetPoint.x = m_NowPoint.x + 0;
            m_OneTargetPoint.y = m_NowPoint.y - 1;
        }
        if (m_MoveDirect == CHARA_DIRECT.r)
        {
            m_OneTargetPoint.x = m_NowPoint.x + 1;
            m_OneTargetPoint.y = m_NowPoint.y + 0;
        }
        if (m_MoveDirect == CHARA_DIRECT.l)
        {
            m_OneTargetPoint.x = m_NowPoint.x - 1;
            m_OneTargetPoint.y = m_NowPoint.y + 0;
        }

        MapInfo nowMapInfo = Scene_Battle_Behaviour.R.battle.GetMapData(m_NowPoint.x, m_NowPoint.y);
        MapInfo moveMapInfo = Scene_Battle_Behaviour.R.battle.GetMapData(m_OneTargetPoint.x, m_OneTargetPoint.y);

        m_MoveJump = 0;
        Debug.Log("SetMove Heigh = " + nowMapInfo.HeightTop10 + ", " + moveMapInfo.HeightTop10);
        if (nowMapInfo.HeightTop10 != moveMapInfo.HeightTop10)
        {
            // Integer math: HeightTop10 30 to 10 gives 20/10*24 = 48, positive when stepping down;
            // a difference of 15 gives 24.
            int height = (nowMapInfo.HeightTop10 - moveMapInfo.HeightTop10) / 10;
            m_MoveJump = height * 24;
        }

        if (m_MoveDirect == CHARA_DIRECT.u)
        {
            // A tile is 48 by 24 units scaled by 0.01; with 8 steps, u moves 0.06 by 0.03 per
            // step.
            m_FrameMove.x = 48f / m_MoveCount * m_Scale;
            m_FrameMove.y = 24f / m_MoveCount * m_Scale;
        }
        else if (m_MoveDirect == CHARA_DIRECT.d)
        {
            m_FrameMove.x = -48f / m_MoveCount * m_Scale;
            m_FrameMove.y = -24f / m_MoveCount * m_Scale;
        }
        else if (m_MoveDirect == CHARA_DIRECT.r)
        {
            m_FrameMove.x = 48f / m_MoveCount * m_Scale;
            m_FrameMove.y = -24f / m_MoveCount * m_Scale;
        }
        else if (m_MoveDirect == CHARA_DIRECT.l)
        {
            m_FrameMove.x = -48f / m_MoveCount * m_Scale;
            m_FrameMove.y = 24f / m_MoveCount * m_Scale;
        }

        // 段差があれば補正
        bool nowStage = ((nowMapInfo.pMapChip.ImageH % 10) != 0);
        // A height mark is set when ImageH is not a multiple of 10. If only one tile has it, y
        // shifts by 12/count*scale, for example 0.015 with 8 steps.
        bool moveStage = ((moveMapInfo.pMapChip.ImageH % 10) != 0);
        if (nowStage != moveStage)
        {
            if (nowMapInfo.HeightTop10 > moveMapInfo.HeightTop10)
            {
                m_FrameMove.y -= 12f / m_MoveCount * m_Scale;
            }
            if (nowMapInfo.HeightTop10 < moveMapInfo.HeightTop10)
            {
                m_FrameMove.y += 12f / m_MoveCount * m_Scale;
            }
        }

        if (m_MoveDirect == CHARA_DIRECT.d || m_MoveDirect == CHARA_DIRECT.r)
        {
            // For d and r, only z is taken from the target tile, while x and y stay where they
            // were.
            Vector3 old_point = m_CreateObject.transform.position;
            m_CreateObject.transform.position =
                Scene_Battle_Behaviour.R.battle.GetMapPosition(m_OneTargetPoint.x, m_OneTargetPoint.y);
            old_point.z = m_CreateObject.transform.position.z;
            m_CreateObject.transform.position = old_point;
        }
    }

    /// <summary>
    /// サンプルの生成
    /// </summary>
    public void Create()
    {
        // The map is reset with CLEN_OPEN before the spawn and the search.
        Scene_Battle_Behaviour.R.battle.ParamReset(eMapReset.CLEN_OPEN);
        m_CreateObject = RLib.Instantiate(createObject);

        m_CreateObject.transform.position = Scene_Battle_Behaviour.R.battle.GetMapPosition(createPoint.x, createPoint.y);

        // The search result is read back through GetListNum and GetList into m_AstartList.
        GlobalParam.I.astar.Search(null, createPoint.x, createPoint.y, targetPoint.x, targetPoint.y, true);

        m_AstartList.Clear();
        int num = GlobalParam.I.astar.GetListNum();
        for (int i = 0; i < num; i++)
        {
            m_AstartList.Add(GlobalParam.I.astar.GetList(i));
        }

        // With an empty path the object stays at createPoint and nothing moves.
        if (m_AstartList.Count <= 0)
        {
            return;
        }

        m_NowPoint = createPoint;
        _MChara_SetMovePos(m_AstartList[0].x, m_AstartList[0].y);

        StartCoroutine(_Move(true));
    }

    /// <summary>
    /// 移動開始
    /// </summary>
    private IEnumerator _Move(bool fast_wait)
    {
        int frame_rate = 16;
        // Steps run at 16 per second, 0.0625 s apart, with the elapsed time checked every frame.
        float waitTime = 1.0f / frame_rate;

        float startTime = Time.realtimeSinceStartup;

        int nowFrame = 0;
        Vector3 point;
        while (true)
        {
            float jikan = Time.realtimeSinceStartup - startTime;
            // Chained calls pass false so their first step happens at once; Create passes true, so
            // its first step waits one interval.
            if (fast_wait == false)
            {
                fast_wait = true;
                jikan = waitTime + 1.0f;
            }

            if (jikan <= waitTime)
            {
                yield return null;
                continue;
            }
            // Exactly m_MoveCount steps are applied before the loop ends.
            if (++nowFrame > m_MoveCount)
            {
                break;
            }

            startTime = Time.realtimeSinceStartup;

            point = m_CreateObject.transform.position;
            point.x += m_FrameMove.x;
            point.y += m_FrameMove.y;

            // ジャンプ前に高さを上げる
            if (m_MoveJump > 0 && (m_MoveCount - nowFrame) == 2)
            {
                // Stepping down: on the step two before the last, y drops by the full jump; with 8
                // steps and a jump of 48, step 6 subtracts 0.48.
                point.y -= (m_MoveJump / 1.0f) * m_Scale;
            }

            // ジャンプ後に高さを下げる
            if (m_MoveJump < 0)
            {
                // Stepping up: two steps each raise y by half the jump (steps 2 and 3 for u/l, 1
                // and 2 for d/r), so -48 adds 0.24 twice.
                if (m_MoveDirect == CHARA_DIRECT.u || m_MoveDirect == CHARA_DIRECT.l)
                {
                    if (nowFrame == 2 || nowFrame == 3)
                    {
                        point.y -= (m_MoveJump / 2.0f) * m_Scale;
                    }
                }
                else
                {
                    if (nowFrame == 1 || nowFrame == 2)
                    {
                        point.y -= (m_MoveJump / 2.0f) * m_Scale;
                    }
                }
            }
            m_CreateObject.transform.position = point;
            yield return null;
        }
        // Snapping to the tile position drops any float drift from the steps; the path head then
        // becomes the current point.
        m_CreateObject.transform.position = Scene_Battle_Behaviour.R.battle.GetMapPosition(m_OneTargetPoint.x, m_OneTargetPoint.y);
        m_NowPoint = m_AstartList[0];
        m_AstartList.RemoveAt(0);

        // Each remaining tile starts a new _Move coroutine, continuing until the list is empty.
        if (m_AstartList.Count > 0)
        {
            _MChara_SetMovePos(m_AstartList[0].x, m_AstartList[0].y);
            StartCoroutine(_Move(false));
        }
    }
}
