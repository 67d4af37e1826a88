using UnityEngine;

/// <summary>
/// Holds option records, each with a display position, initial value, maximum and loop switch, in a
/// serialized array inside a ScriptableObject, fetched by OptionLabel index or label string.
/// </summary>
[System.Serializable]
public class Option_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(OptionLabel))]
	public Option[] ListArray;

	public Option GetData(OptionLabel id)
	{
		return ListArray[(int)id];
	}
	public Option GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].OptionLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class Option {
	public OptionLabel				OptionLabel					;			// ラベル:オプション番号
	public string					OptionLabel_string			;			// ラベル名:オプション番号
	public int						ViewIndex					;			// 表示位置
	/// <summary>
	/// InitParam is not checked against MaxParam here; keeping it in range rests on the data.
	/// </summary>
	public int						InitParam					;			// 初期値
	public int						MaxParam					;			// MAX値
	public bool						ParamLoop					;			// ループ
}
public class Option_DataObject : ScriptableObject {
	public Option_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
