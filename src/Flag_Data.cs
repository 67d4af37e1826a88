using UnityEngine;

/// <summary>
/// Keeps flag records, each an int value plus a bool, in a serialized array inside a
/// ScriptableObject, fetched by FlagLabel index or by label string.
/// </summary>
[System.Serializable]
public class Flag_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(FlagLabel))]
	public Flag[] ListArray;

	public Flag GetData(FlagLabel id)
	{
		return ListArray[(int)id];
	}
	public Flag GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].FlagLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class Flag {
	public FlagLabel				FlagLabel					;			// ラベル:フラグ
	public string					FlagLabel_string			;			// ラベル名:フラグ
	/// <summary>
	/// Flag is a class and the field is public, so a caller holding the Flag returned by GetData
	/// changes the record stored in the array itself.
	/// </summary>
	public int						Val							;			// 状態
	public bool						Initialize					;			// 戦闘終了時の初期化
}
public class Flag_DataObject : ScriptableObject {
	public Flag_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
