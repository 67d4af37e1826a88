using UnityEngine;

/// <summary>
/// Stores input-message records, each a label and one localized text, in a serialized array inside
/// a ScriptableObject, fetched by KeyTextLabel index or label string.
/// </summary>
[System.Serializable]
public class KeyText_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(KeyTextLabel))]
	public KeyText[] ListArray;

	public KeyText GetData(KeyTextLabel id)
	{
		// Negative or too-large enum values throw IndexOutOfRangeException.
		return ListArray[(int)id];
	}
	public KeyText GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].KeyTextLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class KeyText {
	public KeyTextLabel				KeyTextLabel				;			// ラベル:入力メッセージ
	public string					KeyTextLabel_string			;			// ラベル名:入力メッセージ
	public lorriMex.rLanguageText		text						;			// テキスト
}
public class KeyText_DataObject : ScriptableObject {
	public KeyText_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
