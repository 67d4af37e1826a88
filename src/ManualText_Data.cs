using UnityEngine;

/// <summary>
/// Stores manual text records, each a label and a localized text, in a serialized array inside a
/// ScriptableObject; Manual.PageTitleText and PageMessageText hold ManualTextLabel values usable
/// with GetData(id).
/// </summary>
[System.Serializable]
public class ManualText_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(ManualTextLabel))]
	public ManualText[] ListArray;

	public ManualText GetData(ManualTextLabel id)
	{
		// The label's integer value is the array index, so labels and array order must stay
		// aligned.
		return ListArray[(int)id];
	}
	public ManualText GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].ManualTextLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class ManualText {
	public ManualTextLabel			ManualTextLabel				;			// ラベル:取扱説明テキスト
	public string					ManualTextLabel_string		;			// ラベル名:取扱説明テキスト

	public lorriMex.rLanguageText		NameText					;			// テキスト
}
public class ManualText_DataObject : ScriptableObject {
	public ManualText_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
