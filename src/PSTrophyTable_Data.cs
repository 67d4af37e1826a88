using UnityEngine;

/// <summary>
/// Trophy rows, stored at the index equal to their PSTrophyTableLabel value.
/// </summary>
[System.Serializable]
public class PSTrophyTable_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(PSTrophyTableLabel))]
	public PSTrophyTable[] ListArray;

	/// <summary>
	/// Indexes by the enum value, so a label past the end throws.
	/// </summary>
	public PSTrophyTable GetData(PSTrophyTableLabel id)
	{
		return ListArray[(int)id];
	}
	/// <summary>
	/// Case-sensitive linear search. The first duplicate wins, and a miss returns null.
	/// </summary>
	public PSTrophyTable GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].PSTrophyTableLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class PSTrophyTable {
	public PSTrophyTableLabel       PSTrophyTableLabel          ;           // ラベル:Pstrophytable
	public string                   PSTrophyTableLabel_string   ;           // ラベル名:Pstrophytable
	/// <summary>
	/// ID is stored independently of the label index, so it need not equal the array position.
	/// </summary>
	public int                      ID                          ;           // ID
	public bool                     Hidden                      ;           // 隠し
	public long                     Kind                        ;           // 種別
}
