/*
 * ScriptableObject that wraps an Effect_Data; GetListArrayNum returns its entry count and throws
 * while Data is null.
 */
using UnityEngine;

public class Effect_DataObject : ScriptableObject
{
	public Effect_Data Data = null;

	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
