/*
 * Holds one renderer per map chip color and shows or hides them in two steps: the SetEnableFlag
 * overloads only record the wanted states, and UpdateEnableFlag later applies those that changed
 * since the last apply.
 */
using System.Collections.Generic;
using lorriMex;
using UnityEngine;

public class ChipRendererController : MonoBehaviour
{
	//-----------------------------------------
	[SerializeField] 
	List<Renderer>  m_RendererList = new List<Renderer>();

	// どの色のチップが有効範囲内にあるか
	bool[] m_ViewFlag = new bool[10];
	/// <summary>
	/// Last state applied to each renderer; UpdateEnableFlag compares against it so unchanged
	/// renderers are not touched.
	/// </summary>
	bool[] m_ViewFlagSave = new bool[10];
	//-----------------------------------------
	public void SetMaterial(MapChipColorLabel no, Material set_material)
	{
		// Labels are 1-based: a label with value 1 addresses index 0.
		m_RendererList[(int)no-1].material = set_material;
	}
	public void SetEnableFlag(MapChipColorLabel no, bool flag)
	{
		m_ViewFlag[ (int)no - 1 ] = flag;
	}
	public void SetEnableFlag(bool flag)
	{
		for (int i = 0; i < m_RendererList.Count; i++)
		{
			m_ViewFlag[i] = flag;
		}
	}
	public void UpdateEnableFlag()
	{
		//表示OFFのものを非表示にする
		for (int i = 1; i < 10;i++)
		{
			int idx = i - 1;
			if( m_ViewFlagSave[idx] != m_ViewFlag[idx] )
			{
				m_RendererList[idx].enabled = m_ViewFlag[idx];
				m_ViewFlagSave[idx] = m_ViewFlag[idx];
			}
		}
	}
	public void SetDisable()
	{
		for (int i = 0; i < m_RendererList.Count; i++)
		{
			m_RendererList[i].enabled = false;
			m_ViewFlag[i] = false;
			m_ViewFlagSave[i] = false;
		}
	}
}
