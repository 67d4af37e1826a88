using UnityEngine;

/// <summary>
/// Holds faith records (icon, localized god name and description, a RuneLabel list) in a serialized
/// array carried by a ScriptableObject asset; lookups go by FaithLabel index or by label string.
/// </summary>
[System.Serializable]
public class Faith_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(FaithLabel))]
	public Faith[] ListArray;

	public Faith GetData(FaithLabel id)
	{
		// Reads the slot at the enum's integer value without consulting the element's own
		// FaithLabel field, so array order has to follow the enum.
		return ListArray[(int)id];
	}
	public Faith GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].FaithLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class Faith {
	public FaithLabel				FaithLabel					;			// ラベル:信仰
	public string					FaithLabel_string			;			// ラベル名:信仰
	public string					IconName					;			// アイコン
	public lorriMex.rLanguageText		GodName						;			// 神の名前
	public RuneLabel[]				EnchantMagicAbility			;
	public lorriMex.rLanguageText		FaithInfo					;			// 信仰の説明
}
public class Faith_DataObject : ScriptableObject {
	public Faith_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
