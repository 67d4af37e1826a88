/*
 * ScriptableObject that wraps an Enemy_Data; GetListArrayNum returns its entry count and throws
 * while Data is null.
 */
using UnityEngine;

public class Enemy_DataObject : ScriptableObject
{
	public Enemy_Data Data = null;

	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
