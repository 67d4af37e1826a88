/*
 * Stores experience entries as a serialized array wrapped in a ScriptableObject asset; GetData
 * finds an entry by casting its ExpLabel to an array index or by scanning the label strings.
 */
using UnityEngine;

[System.Serializable]
public class Exp_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(ExpLabel))]
	public Exp[] ListArray;

	public Exp GetData(ExpLabel id)
	{
		// The enum's underlying value is the index, so a label whose value is 3 returns
		// ListArray[3]; an out-of-range value throws instead of returning null.
		return ListArray[(int)id];
	}
	public Exp GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].ExpLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class Exp {
	public ExpLabel					ExpLabel					;			// ラベル:経験値
	public string					ExpLabel_string				;			// ラベル名:経験値
	public int[]					Dead						;			// 討伐
	public int[]					Alive						;			// 救助
	public int[]					Buff						;			// 補助魔法
}
public class Exp_DataObject : ScriptableObject {
	public Exp_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
