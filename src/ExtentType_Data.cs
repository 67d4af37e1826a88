using UnityEngine;

/// <summary>
/// Keeps extent-type records, each pairing a label with two localized text fields, in a serialized
/// array inside a ScriptableObject; callers fetch a record by enum index or by label name.
/// </summary>
[System.Serializable]
public class ExtentType_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(ExtentTypeLabel))]
	public ExtentType[] ListArray;

	public ExtentType GetData(ExtentTypeLabel id)
	{
		return ListArray[(int)id];
	}
	public ExtentType GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			// The first match wins, so a duplicated ExtentTypeLabel_string hides later entries;
			// when nothing matches, null is returned.
			if(ListArray[i].ExtentTypeLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class ExtentType {
	public ExtentTypeLabel			ExtentTypeLabel				;			// ラベル:効果範囲タイプ
	public string					ExtentTypeLabel_string		;			// ラベル名:効果範囲タイプ
	public lorriMex.rLanguageText		ExtentLenInfo				;			// 範囲表記
	public lorriMex.rLanguageText		ExtentRangeInfo				;			// 軸方向表記
}
public class ExtentType_DataObject : ScriptableObject {
	public ExtentType_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
