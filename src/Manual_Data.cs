using UnityEngine;

/// <summary>
/// Holds manual page records in a serialized array inside a ScriptableObject; each record points by
/// label to ManualText entries for its title and message and to a list of ManualImage entries, with
/// lookups by ManualLabel index or label string.
/// </summary>
[System.Serializable]
public class Manual_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(ManualLabel))]
	public Manual[] ListArray;

	public Manual GetData(ManualLabel id)
	{
		return ListArray[(int)id];
	}
	public Manual GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].ManualLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class Manual {
	public ManualLabel				ManualLabel					;			// ラベル:取扱説明ID
	public string					ManualLabel_string			;			// ラベル名:取扱説明ID
	/// <summary>
	/// Category and ManualType are bare ints; this class attaches no range or meaning to them.
	/// </summary>
	public int						Category					;			// カテゴリ
	public lorriMex.rLanguageText		NameText					;			// 名前
	public int						ManualType					;			// 取扱説明タイプ
	public ManualTextLabel			PageTitleText				;			// テキスト：ページタイトル
	public ManualTextLabel			PageMessageText				;			// テキスト：メッセージ
	public ManualImageLabel[]		PageImage					;			// 画像
}
public class Manual_DataObject : ScriptableObject {
	public Manual_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
