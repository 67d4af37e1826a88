/*
 * Stores an ordered polyline and returns the point found at a given fraction or a given length
 * along it. Points are added with AddPoint, and then Math must run to rebuild the cumulative
 * distance table, because both lookups walk m_DistanceList in step with m_PointList. Each lookup
 * finds the pair of points whose cumulative distances bracket the target and interpolates linearly
 * between them.
 */
namespace lorriMex
{
	using UnityEngine;
	using System.Collections.Generic;

	/// <summary>
	/// Vector3(Point)の指定の%に対応する座標を取得する
	/// lineのポイント変更は適時Math()を呼び出し再計算を行う必要がある
	/// </summary>
	public class Vector3Path
	{
		private List<Vector3>		m_PointList = new List<Vector3>();
		/// <summary>
		/// m_DistanceList[i] holds the length from point 0 to point i, so its first entry is 0 and
		/// its last equals m_AllDistance.
		/// </summary>
		private List<float>			m_DistanceList = new List<float>();
		
		private float		m_AllDistance;

		public void Initialize()
		{
			m_PointList.Clear();
			m_DistanceList.Clear();
			m_AllDistance = 0.0f;
		}

		public void AddPoint( Vector3 add_pos )
		{
			m_PointList.Add(add_pos);
		}

		public int GetPointNum()
		{
			return m_PointList.Count;
		}
		
		public Vector3 GetPointNo(int no)
		{
			if(no < 0 || no >= m_PointList.Count)
			{
				Debug.LogError("IndexOut " + no.ToString() + " / " + m_PointList.Count.ToString());
				return Vector3.zero;
			}
			return m_PointList[no];
		}

		public float GetAllDistance()
		{
			return m_AllDistance;
		}

		/// <summary>
		/// Example: the points (0,0,0), (3,0,0) and (3,4,0) give the table [0, 3, 7] and a total of
		/// 7.
		/// </summary>
		public void Math()
		{
			m_DistanceList.Clear();
			m_DistanceList.Add(0.0f);
			m_AllDistance = 0.0f;
			
			for (int i = 1; i < m_PointList.Count; i++)
			{
				float distance = Vector3.Distance(m_PointList[i - 1], m_PointList[i]);
				m_AllDistance += distance;
				m_DistanceList.Add(m_AllDistance);
			}
		}
		
		public Vector3 GetPointPercent(float percent)
		{
			if(percent <= 0)
			{
				if(m_PointList.Count > 0)	return	m_PointList[0];
				return Vector3.zero;
			}
			if(percent >= 1)
			{
				if(m_PointList.Count > 0)	return	m_PointList[m_PointList.Count-1];
				return Vector3.zero;
			}
			
			if( m_PointList.Count <= 0 ) return Vector3.zero;
			if( m_AllDistance <= 0.0f ) return Vector3.zero;
			
			// With the table [0, 3, 7], percent 0.5 gives a target of 3.5. The loop ends with
			// index1 1 and index2 2, the ratio is (3.5 - 3) / 4 = 0.125, and the result is (3,
			// 0.5, 0).
			float distance = m_AllDistance * percent;
			
			int index1 = 0, index2 = 0;
			for (int i = 0; i < m_PointList.Count; i++)
			{
				if (distance >= m_DistanceList[i])
				{
					index1 = i;
				}
				if (distance <= m_DistanceList[i])
				{
					index2 = i;
					break;
				}
			}
			// A target that lands exactly on a table entry gives equal indices, which also avoids
			// dividing by a zero-length segment.
			if(index1 == index2 )	return m_PointList[index1];
			
			var difference = m_DistanceList[index2] - m_DistanceList[index1];
			var ratio = (distance - m_DistanceList[index1]) / difference;
			return Vector3.Lerp(m_PointList[index1], m_PointList[index2], ratio);
		}
		
		/// <summary>
		/// Same search as GetPointPercent, but the target is an absolute length rather than a
		/// fraction of the total.
		/// </summary>
		public Vector3 GetPointDistance(float distance)
		{
			if(distance <= 0.0f)
			{
				if(m_PointList.Count > 0)	return	m_PointList[0];
				return Vector3.zero;
			}
			if(distance >= m_AllDistance)
			{
				if(m_PointList.Count > 0)	return	m_PointList[m_PointList.Count-1];
				return Vector3.zero;
			}

			if( m_PointList.Count <= 0 ) return Vector3.zero;
			if( m_AllDistance <= 0.0f ) return Vector3.zero;

			int index1 = 0, index2 = 0;
			for (int i = 0; i < m_PointList.Count; i++)
			{
				if (distance >= m_DistanceList[i])
				{
					index1 = i;
				}
				if (distance <= m_DistanceList[i])
				{
					index2 = i;
					break;
				}
			}
			if(index1 == index2 )	return m_PointList[index1];
			
			var difference = m_DistanceList[index2] - m_DistanceList[index1];
			var ratio = (distance - m_DistanceList[index1]) / difference;
			
			return Vector3.Lerp(m_PointList[index1], m_PointList[index2], ratio);
		}
	}
}
