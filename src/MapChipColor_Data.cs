using UnityEngine;

/// <summary>
/// Keeps map-chip color records, each a label and a material name string, in a serialized array
/// that a ScriptableObject wraps; records come back by MapChipColorLabel index or by label string.
/// </summary>
[System.Serializable]
public class MapChipColor_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(MapChipColorLabel))]
	public MapChipColor[] ListArray;

	public MapChipColor GetData(MapChipColorLabel id)
	{
		return ListArray[(int)id];
	}
	public MapChipColor GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			// A null label_name matches only entries whose label string is also null.
			if(ListArray[i].MapChipColorLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class MapChipColor {
	public MapChipColorLabel		MapChipColorLabel			;			// ラベル:マップチップ（高さ）
	public string					MapChipColorLabel_string	;			// ラベル名:マップチップ（高さ）
	public string					MaterialName				;			// マテリアル名
}
public class MapChipColor_DataObject : ScriptableObject {
	public MapChipColor_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
