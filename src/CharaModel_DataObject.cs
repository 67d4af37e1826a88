/*
 * ScriptableObject that wraps a CharaModel_Data; GetListArrayNum returns its entry count and
 * throws while Data is null.
 */
using UnityEngine;

public class CharaModel_DataObject : ScriptableObject
{
	public CharaModel_Data Data = null;

	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
