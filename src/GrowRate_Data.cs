using UnityEngine;

/// <summary>
/// Keeps growth-rate records in a serialized array inside a ScriptableObject; each record holds an
/// icon name and a minimum and maximum integer for each of twelve stats, and entries are reached by
/// GrowRateLabel index or by label string.
/// </summary>
[System.Serializable]
public class GrowRate_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(GrowRateLabel))]
	public GrowRate[] ListArray;

	public GrowRate GetData(GrowRateLabel id)
	{
		return ListArray[(int)id];
	}
	public GrowRate GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			// Each call walks the array from index 0, so a name near the end is found only after
			// every earlier entry has been compared.
			if(ListArray[i].GrowRateLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class GrowRate {
	public GrowRateLabel			GrowRateLabel				;			// ラベル:成長率
	public string					GrowRateLabel_string		;			// ラベル名:成長率
	public string					IconName					;			// アイコン名
	/// <summary>
	/// Each Min/Max pair is two plain ints; this class neither orders them nor checks that Min does
	/// not exceed Max.
	/// </summary>
	public int						GrowRateMinHP				;			// HP最小
	public int						GrowRateMaxHP				;			// HP最大
	public int						GrowRateMinMP				;			// MP最小
	public int						GrowRateMaxMP				;			// MP最大
	public int						GrowRateMinATK				;			// ATK最小
	public int						GrowRateMaxATK				;			// ATK最大
	public int						GrowRateMinDEF				;			// DEF最小
	public int						GrowRateMaxDEF				;			// DEF最大
	public int						GrowRateMinMAT				;			// MAT最小
	public int						GrowRateMaxMAT				;			// MAT最大
	public int						GrowRateMinMDF				;			// MDF最小
	public int						GrowRateMaxMDF				;			// MDF最大
	public int						GrowRateMinHIT				;			// HIT最小
	public int						GrowRateMaxHIT				;			// HIT最大
	public int						GrowRateMinAVD				;			// AVD最小
	public int						GrowRateMaxAVD				;			// AVD最大
	public int						GrowRateMinSPD				;			// SPD最小
	public int						GrowRateMaxSPD				;			// SPD最大
	public int						GrowRateMinMPR				;			// MPR最小
	public int						GrowRateMaxMPR				;			// MPR最大
	public int						GrowRateMinMOV				;			// MOV最小
	public int						GrowRateMaxMOV				;			// MOV最大
	public int						GrowRateMinJMP				;			// JMP最小
	public int						GrowRateMaxJMP				;			// JMP最大
}
public class GrowRate_DataObject : ScriptableObject {
	public GrowRate_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
