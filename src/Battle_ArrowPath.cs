/*
 * Computes a projectile's curved path from a start to a target, raising the height of a mid-point
 * control point until sampled points along the curve stop touching colliders on the MapCollider
 * layer. It then derives a launch pitch and a flight duration. _HitCheck3Point is the core step:
 * it rebuilds StartPos, CenterPos and TargetPos for a given height and stores in HitRate the first
 * curve parameter that hits, or 0 when the path is clear. SetTarget fills the public fields, and
 * MoveUpdate then moves an object along the stored curve each frame. HitTest runs the same search
 * without keeping a final path.
 */
using UnityEngine;
using lorriMex;

public class Battle_ArrowPath
{
    /// <summary>高さ加算量</summary>
    private float m_ArrowHeightAdd = 0.02f;

    public Vector3 StartPos;
    public Vector3 CenterPos;
    public Vector3 TargetPos;

    public float Height;

    public float AttackRotation;

    public float ElapseTime;
    public float Duration;

    public float HitRate;

    private int m_LayerMask;

    /// <summary>
    /// お試しで飛翔体の当たり判定をする
    /// </summary>
    /// <param name="start_pos">飛翔体スタート地点</param>
    /// <param name="target_pos">飛翔体ターゲット地点</param>
    /// <param name="add_height">飛翔体の経路高さを加算する量</param>
    /// <param name="height_max">飛翔体の経路最大高さ</param>
    /// <returns>true : 衝突判定無し、false : 衝突判定あり</returns>
    public bool HitTest(Vector3 start_pos, Vector3 target_pos, float add_height, float height_max)
    {
        // The layer mask must be set before _HitCheck3Point, which reads it.
        m_LayerMask = (1 << LayerMask.NameToLayer("MapCollider"));

        float height = 0.0f;
        // The height rises before each check, so the first test is at add_height, not 0. For
        // example, add_height 0.5 and height_max 2 test 0.5, 1.0, 1.5 and 2.0. It returns true at
        // the first clear height, and false if every height hits or if height_max is 0 or below,
        // where no check runs.
        while (height < height_max)
        {
            height += add_height;
            _HitCheck3Point(start_pos, target_pos, height);

            if (HitRate == 0)
            {
                return true;
            }

            // 高さが増えない場合は一度だけ判定する
            if (add_height <= 0)
            {
                break;
            }
        }

        return false;
    }

    /// <summary>
    /// 飛翔体の経路を割り出す
    /// </summary>
    /// <param name="start_pos">飛翔体スタート地点</param>
    /// <param name="target_pos">飛翔体ターゲット地点</param>
    /// <param name="add_height">飛翔体の経路高さを加算する量</param>
    /// <param name="move_speed">飛翔速度</param>
    /// <param name="height_max">飛翔体の経路最大高さ</param>
    public void SetTarget(Vector3 start_pos, Vector3 target_pos, float add_height, float move_speed, float height_max)
    {
        // bool で投げてた時の処理をコピー
        _InitTarget(start_pos, target_pos, 0 < add_height, height_max);
        // Climbs from the height chosen by _InitTarget in steps of add_height, clamped to
        // height_max. It stops once the path is clear, add_height is not positive, or the cap is
        // reached, and at least one check always runs.
        do
        {
            Height += add_height;

            if (Height > height_max)
            {
                Height = height_max;
            }

            _HitCheck3Point(start_pos, target_pos, Height);

            // 途中で当たり判定が出たら終了
        } while (HitRate != 0 && 0 < add_height && Height < height_max);

        // 最大まで回って当たり判定ぽい場合は地形参照なしで飛距離が出る程度の距離を求める
        if (HitRate != 0)
        {
            // Fallback when every height tried still hits: half the cap is used. HitRate from this
            // check is kept, so callers can still see that the path collides.
            Height = height_max / 2;
            _HitCheck3Point(start_pos, target_pos, Height);
        }

        _EndTarget(move_speed);
    }

    /// <summary>
    /// 飛翔体の経路を割り出す
    /// </summary>
    /// <param name="start_pos">飛翔体スタート地点</param>
    /// <param name="target_pos">飛翔体ターゲット地点</param>
    /// <param name="add_height">飛翔体の経路高さを加算するか</param>
    /// <param name="move_speed">飛翔速度</param>
    /// <param name="height_max">飛翔体の経路最大高さ</param>
    public void SetTarget(Vector3 start_pos, Vector3 target_pos, bool add_height, float move_speed, float height_max = 10.0f)
    {
        // This overload runs no collision check: HitRate is set to 0 and the control point is the
        // midpoint lifted by the height from _InitTarget.
        _InitTarget(start_pos, target_pos, add_height, height_max);

        //ここまで来たらHIT無しなので、直線で終点を求める
        HitRate = 0;

        StartPos = start_pos;
        TargetPos = target_pos;

        CenterPos = (TargetPos - StartPos) * 0.5f + StartPos;
        CenterPos.y += Height;

        _EndTarget(move_speed);
    }

    private void _InitTarget(Vector3 start_pos, Vector3 target_pos, bool add_height, float height_max)
    {
        m_LayerMask = (1 << LayerMask.NameToLayer("MapCollider"));

        ElapseTime = 0f;
        Duration = 0f;

        // The starting arch height depends on the relative heights of start and target, and stays
        // 0 when add_height is false.
        Height = 0.0f;

        if (add_height)
        {
            // 一定高さ以下は山なり投擲をしない
            if (target_pos.y < start_pos.y - 1f)
            {
                // Target more than 1 below the start: a fixed small arch of 0.5.
                Height = 0.5f;
            }
            // 3レベル（＝0.75）上からは下にも撃てない
            else if (target_pos.y > start_pos.y + 1f)
            {
                // Target more than 1 above the start: the height difference plus 0.25, capped at
                // half of height_max. For example, a difference of 2 with height_max 10 gives
                // 2.25.
                Height = Mathf.Abs(start_pos.y - target_pos.y) + 0.25f;
                if (Height > height_max / 2)
                {
                    Height = height_max / 2;
                }
            }
            else
            {
                // Near-level shots: the arch grows with the x+z distance, 0.25 for every 4 units,
                // capped at 1.5. For example, a distance of 8 gives 0.5.
                float distance = Mathf.Abs(start_pos.x - target_pos.x) + Mathf.Abs(start_pos.z - target_pos.z);

                Height = 0 + (distance / 4 * 0.25f);

                if (Height > 1.5f)
                {
                    Height = 1.5f;
                }
            }
        }

        if (Height > height_max)
        {
            Height = height_max;
        }
    }

    private void _EndTarget(float move_speed)
    {
        // The pitch is the angle between the vector from the curve's halfway point back to the
        // start and its horizontal projection. It is made negative when the start is above that
        // halfway point.
        Vector3 center_pos = Bezier.CalcLerpPoint(StartPos, CenterPos, TargetPos, 0.5f);
        Vector3 direction = StartPos - center_pos;
        Vector3 xz_direction = direction;
        xz_direction.y = 0f;
        AttackRotation = Vector3.Angle(direction, xz_direction);

        if (StartPos.y > center_pos.y)
        {
            AttackRotation = -AttackRotation;
        }

        float move_distance = Vector3.Distance(StartPos, center_pos) + Vector3.Distance(center_pos, TargetPos);
        // The path length is taken as the two straight legs through the curve's halfway point.
        Duration = move_distance / move_speed;
    }

    public bool MoveUpdate(Transform arrow_object, bool set_rotation = true)
    {
        // Both being zero means no path has been set up by _EndTarget yet, so the move reports
        // done at once.
        if (ElapseTime == 0f && Duration == 0)
        {
            return true;
        }

        if (ElapseTime < Duration)
        {
            ElapseTime += Time.deltaTime;
            // Clamped so that the final frame lands exactly on TargetPos (parameter 1).
            if (ElapseTime > Duration)
            {
                ElapseTime = Duration;
            }

            Vector3 arrow_pos = Bezier.CalcLerpPoint(StartPos, CenterPos, TargetPos, ElapseTime / Duration);

            if (set_rotation)
            {
                // LookAt runs before the position update, so the object turns from its old
                // position toward the new one and faces its direction of travel.
                arrow_object.LookAt(arrow_pos);
            }
            arrow_object.position = arrow_pos;

            if (ElapseTime >= Duration)
            {
                return true;
            }
        }

        return false;
    }

    private void _HitCheck3Point(Vector3 start, Vector3 target, float add_height)
    {
        HitRate = 0;
        StartPos = start;

        // 3rdPointを割り出す
        TargetPos = target;
        CenterPos = (TargetPos - StartPos) * 0.5f + StartPos;
        CenterPos.y += add_height;

        // Samples the curve from 0.02 up to below 1 in steps of 0.02, never at 0 or 1, so a stored
        // HitRate is always above 0 and 0 can mean clear. Each sample tests a sphere of radius
        // DF.ARROW_LAY_SIZE.
        for (float i = m_ArrowHeightAdd; i < 1f; i += m_ArrowHeightAdd)
        {
            Vector3 pos = Bezier.CalcLerpPoint(StartPos, CenterPos, TargetPos, i);
            bool hit_test = Physics.CheckSphere(pos, DF.ARROW_LAY_SIZE, m_LayerMask);

            if (hit_test)
            {
                HitRate = i;
                break;
            }
        }
    }
}
