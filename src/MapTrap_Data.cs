using UnityEngine;

/// <summary>
/// Stores map-trap records, each an effect label, a bool, an element type and a state label, in a
/// serialized array that a ScriptableObject wraps; MapObject.TrapLabel values select entries
/// through GetData(id).
/// </summary>
[System.Serializable]
public class MapTrap_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(MapTrapLabel))]
	public MapTrap[] ListArray;

	public MapTrap GetData(MapTrapLabel id)
	{
		return ListArray[(int)id];
	}
	public MapTrap GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			// An unknown name yields null, so dereferencing the result without a check throws.
			if(ListArray[i].MapTrapLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class MapTrap {
	public MapTrapLabel				MapTrapLabel				;			// ラベル:マップトラップ
	public string					MapTrapLabel_string			;			// ラベル名:マップトラップ
	public EffectLabel				EffectLabel					;			// エフェクト
	public bool						EffectTarget				;			// エフェクト対象
	public ElementTypeLabel			ElementType					;			// 属性タイプ
	public StateLabel				StateLabel					;			// 付与ステート
}
public class MapTrap_DataObject : ScriptableObject {
	public MapTrap_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
