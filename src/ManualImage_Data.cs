using UnityEngine;

/// <summary>
/// Keeps manual-image records, each a label and a localized file name, in a serialized array held
/// by a ScriptableObject; Manual.PageImage holds ManualImageLabel values that index into it.
/// </summary>
[System.Serializable]
public class ManualImage_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(ManualImageLabel))]
	public ManualImage[] ListArray;

	public ManualImage GetData(ManualImageLabel id)
	{
		return ListArray[(int)id];
	}
	public ManualImage GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			// Returns the first record whose label string matches exactly, or null.
			if(ListArray[i].ManualImageLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class ManualImage {
	public ManualImageLabel			ManualImageLabel			;			// ラベル:取扱説明画像
	public string					ManualImageLabel_string		;			// ラベル名:取扱説明画像

	public lorriMex.rLanguageText		FileName					;			// ファイル名
}
public class ManualImage_DataObject : ScriptableObject {
	public ManualImage_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
