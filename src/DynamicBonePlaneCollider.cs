/*
 * Keeps dynamic-bone particles on one side of an infinite plane. Prepare must run before Collide.
 * It builds the plane from the transform axis chosen by m_Direction and the world position of
 * m_Center. Collide then projects any particle that is on the wrong side back onto the plane and
 * returns true when it moved one.
 */
using UnityEngine;

[AddComponentMenu("Dynamic Bone/Dynamic Bone Plane Collider")]
public class DynamicBonePlaneCollider : DynamicBoneColliderBase
{
	//--------------------------------------------
	// 宣言
	//--------------------------------------------
	Plane m_Plane = new Plane();	// 平面の判定オブジェクト


	//--------------------------------------------
	// 関数
	//--------------------------------------------
	void OnValidate()
	{

	}

	// 更新
	public override void Prepare()
	{
		// ワークオブジェクト設定
		Vector3 center		= m_Center;

		// 法線ベクトル
		Vector3 n = Vector3.up;		// 法線ベクトル
		switch (m_Direction)
		{
		case Direction.X: n = transform.right; break;
		case Direction.Y: n = transform.up; break;
		case Direction.Z: n = transform.forward; break;
		}

		// 中心座標を変換
		Vector3 wp = transform.TransformPoint(center);
		m_Plane.SetNormalAndPosition (n, wp);
	}

	// 衝突処理
	public override bool Collide(ref Vector3 particlePosition, float particleRadius)
	{
		// ワークオブジェクト設定
		float d = m_Plane.GetDistanceToPoint(particlePosition);

		// 判定範囲チェック
		switch (m_Bound)
		{
			// 外側
		case Bound.Outside :
			if( d<0 )
			{
				// Here d is negative, so subtracting normal*d moves the point forward by |d| onto
				// the plane; with d = -0.3 and the normal pointing up, it rises 0.3.
				particlePosition -= m_Plane.normal * d;
				return true;
			}
			break;

			// 内側
		default :
			if( d>0 )
			{
				particlePosition -= m_Plane.normal * d;
				return true;
			}
			break;
		}

		return false;
	}

	// ギズモ表示
	void OnDrawGizmosSelected()
	{
		if (!enabled)
			return;

		// Rebuilds the plane so the gizmo reflects the current transform.
		Prepare();

		// 色を変更
		switch (m_Bound)
		{
		case Bound.Outside :	Gizmos.color = Color.yellow;	break;
		default :				Gizmos.color = Color.magenta;	break;
		}

		// 平面ガイド
		Vector3 center	= m_Center;
		Vector3 wp		= transform.TransformPoint(center);
		Gizmos.DrawLine (wp, wp + m_Plane.normal);
	}
}
