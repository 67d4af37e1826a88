/*
 * Shows a pointer drawn from four directional renderers, one per eTYPE entry, and picks the one
 * that faces down for the current yaw. SetPointType reads the local Y rotation, folds it into 0 to
 * 360, then uses GetDirect to map each logical direction to a list index and activates only the
 * one mapped from D. SetEnable switches the renderers' enabled flags, which is separate from the
 * gameObject active state that SetPointType sets.
 */
using System.Collections.Generic;
using lorriMex;
using UnityEngine;

public class CursorPointController : MonoBehaviour
{
	public enum eTYPE
	{
		L,
		R,
		D,
		U,
		ALL,
	}
	//-----------------------------------------
	[SerializeField, EnumListLabel(typeof(eTYPE))] 
	public List<Renderer> rendererList = new List<Renderer>();
	bool m_Enable = true;

	float	m_RotAngle;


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
	public void SetPointType()
	{
		m_RotAngle = this.transform.localEulerAngles.y;
		// Folding example: a yaw of -90 becomes 270, while 360 itself is left as is.
		while (m_RotAngle < 0.0f)
		{
			m_RotAngle += 360.0f;
		}
		while (m_RotAngle > 360.0f)
		{
			m_RotAngle -= 360.0f;
		}

		//ポインタが常に下に来るように調整する
		lorriMex.RLib.SetSelfActive(rendererList[GetDirect(eTYPE.L)].gameObject, false);
		lorriMex.RLib.SetSelfActive(rendererList[GetDirect(eTYPE.R)].gameObject, false);
		lorriMex.RLib.SetSelfActive(rendererList[GetDirect(eTYPE.U)].gameObject, false);
		lorriMex.RLib.SetSelfActive(rendererList[GetDirect(eTYPE.D)].gameObject, true);
	}

	//---------------------------------------
	int GetDirect(eTYPE type)
	{
		//ポインタの方向がプレイヤーの方向とあっていない場合
		if (m_RotAngle > 80 && m_RotAngle < 99) //右に90°ずれている場合
		{
			if (type == eTYPE.L) { return (int)eTYPE.R; }
			else if (type == eTYPE.R) { return (int)eTYPE.D; }
			else if (type == eTYPE.U) { return (int)eTYPE.L; }
			else if (type == eTYPE.D) { return (int)eTYPE.U; }
		}
		if (m_RotAngle > 170 && m_RotAngle < 189) //右に180°ずれている場合
		{
			if (type == eTYPE.L) { return (int)eTYPE.D; }
			else if (type == eTYPE.R) { return (int)eTYPE.U; }
			else if (type == eTYPE.U) { return (int)eTYPE.R; }
			else if (type == eTYPE.D) { return (int)eTYPE.L; }
		}
		if (m_RotAngle > 260 && m_RotAngle < 279) //右に270°ずれている場合
		{
			if (type == eTYPE.L) { return (int)eTYPE.U; }
			else if (type == eTYPE.R) { return (int)eTYPE.L; }
			else if (type == eTYPE.U) { return (int)eTYPE.D; }
			else if (type == eTYPE.D) { return (int)eTYPE.R; }
		}
		// Angles outside the three windows, such as 0 or 45, keep the direction unchanged; at 90,
		// D maps to U's index, so the U renderer is the one activated.
		return (int)type;

	}
}
