/*
 * Holds a serialized point prefab and material. It exposes calls that take grid positions
 * (Vector2Int lists or one skip point), plus draw and hide calls. No method here reads or changes
 * any state.
 */
using System.Collections.Generic;
using UnityEngine;

public class Battle_MovePointView : MonoBehaviour
{
	[SerializeField]
	private GameObject m_PointPrefab;

	[SerializeField]
	private Material m_PointMaterial;

	private void Awake()
	{
	}

	private void OnDestroy()
	{
	}

	public void Initialize()
	{
	}

	public void SetPointList(List<Vector2Int> point_list)
	{
	}

	public void SetTargetList(List<Vector2Int> target_list)
	{
	}

	public void SetSkipPoint(Vector2Int skip_point)
	{
	}

	public void DrwPoint()
	{
	}

	private void SetSphere(Vector2Int pos, int no, Vector3 scale, Color color)
	{
	}

	public void HidePoint()
	{
	}
}
