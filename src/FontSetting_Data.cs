using UnityEngine;
using TMPro;

/// <summary>
/// Lists font settings, each naming font and material entries plus a size, three integer color
/// channels and an italic switch, in a serialized array that a ScriptableObject wraps; entries are
/// found by FontSettingLabel index or by label name.
/// </summary>
[System.Serializable]
public class FontSetting_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(FontSettingLabel))]
	public FontSetting[] ListArray;

	public FontSetting GetData(FontSettingLabel id)
	{
		return ListArray[(int)id];
	}
	public FontSetting GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			// The string comparison is ordinal and case-sensitive; an empty ListArray yields null,
			// while a null ListArray throws.
			if(ListArray[i].FontSettingLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class FontSetting {
	public FontSettingLabel			FontSettingLabel			;			// ラベル:フォント設定
	public string					FontSettingLabel_string		;			// ラベル名:フォント設定
	public string					FontFilePath				;			// フォント管理名
	public string					MaterialFilePath			;			// フォントマテリアル管理名
	public int						size						;			// 文字サイズ
	public int						ColorR						;			// 文字色R
	public int						ColorG						;			// 文字色G
	public int						ColorB						;			// 文字色B
	public bool						Italic						;			// イタリック
}
public class FontSetting_DataObject : ScriptableObject {
	public FontSetting_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
