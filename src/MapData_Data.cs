using UnityEngine;

/// <summary>
/// Keeps map records in a serialized array inside a ScriptableObject; each record lists file names,
/// an asset bundle name, zoom sizes, a center cell and a flag condition made of FlagLabel,
/// Operation and OperationParam, and is found by MapDataLabel index or label string.
/// </summary>
[System.Serializable]
public class MapData_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(MapDataLabel))]
	public MapData[] ListArray;

	public MapData GetData(MapDataLabel id)
	{
		return ListArray[(int)id];
	}
	public MapData GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].MapDataLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class MapData {
	public MapDataLabel				MapDataLabel				;			// ラベル:マップデータ
	public string					MapDataLabel_string			;			// ラベル名:マップデータ
	public string[]					MmeCFileName				;			// ファイル名
	/// <summary>
	/// The flag condition is only stored here; no method of this class evaluates it.
	/// </summary>
	public FlagLabel				FlagLabel					;			// シナリオ：フラグラベル
	public eComparisonOperation		Operation					;			// シナリオ：シナリオフラグ判定演算子
	public int						OperationParam				;			// シナリオ：シナリオフラグ判定値
	public string					MmeOFileName				;			// ファイル名
	public string					AssetBundleName				;			// アセットバンドル：アセットバンドル名
	public float[]					ZoomSize					;			// カメラズーム
	public int						MapCenterX					;			// マップ中心位置X
	public int						MapCenterY					;			// マップ中心位置Y
}
public class MapData_DataObject : ScriptableObject {
	public MapData_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
