/*
 * ScriptableObject that wraps a Chara_Data; GetListArrayNum returns its entry count and throws
 * while Data is null.
 */
using UnityEngine;

public class Chara_DataObject : ScriptableObject
{
	public Chara_Data Data = null;

	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
