using UnityEngine;

/// <summary>
/// Keeps button-icon records in a serialized array inside a ScriptableObject; each record stores
/// one icon name each for SWITCH, PS, XBOX and PC plus a search and a replace string, and is
/// reached by KeyIconLabel index or label name.
/// </summary>
[System.Serializable]
public class KeyIcon_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(KeyIconLabel))]
	public KeyIcon[] ListArray;

	public KeyIcon GetData(KeyIconLabel id)
	{
		return ListArray[(int)id];
	}
	public KeyIcon GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			// When no entry matches, null is returned rather than an exception.
			if(ListArray[i].KeyIconLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class KeyIcon {
	public KeyIconLabel				KeyIconLabel				;			// ラベル:ボタンアイコン
	public string					KeyIconLabel_string			;			// ラベル名:ボタンアイコン
	public string					KeyIconNameSwitch			;			// アイコン:SWITCH
	public string					KeyIconNamePS				;			// アイコン:PS
	public string					KeyIconNameXbox				;			// アイコン:XBOX
	public string					KeyIconNamePC				;			// アイコン:PC
	public string					KeySearch					;			// 検索キーワード
	public string					KeyReplace					;			// 置換キーワード
}
public class KeyIcon_DataObject : ScriptableObject {
	public KeyIcon_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
