/*
 * Switches a list of renderers on or off together; the cached flag starts true and makes repeated
 * SetEnable calls with the same value return early.
 */
using System.Collections.Generic;
using lorriMex;
using UnityEngine;

public class CursorRendererController : MonoBehaviour
{
	//-----------------------------------------
	[SerializeField] public List<Renderer> rendererList = new List<Renderer>();
	bool m_Enable = true;

	//-----------------------------------------
	public bool GetEnable()
	{
		return m_Enable;
	}
	public void SetEnable(bool flag)
	{
		if (m_Enable == flag)
		{
			return;
		}
		m_Enable = flag;

		for (int i = 0; i < rendererList.Count; i++)
		{
			rendererList[i].enabled = flag;
		}
	}
}
