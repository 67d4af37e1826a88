using UnityEngine;

/// <summary>
/// Holds map-event records in a serialized array inside a ScriptableObject; each record names a
/// tool and a prefab, a flag condition, a script label, a turn mode, movement switches and a
/// facing, and is fetched by MapEventLabel index or label name.
/// </summary>
[System.Serializable]
public class MapEvent_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(MapEventLabel))]
	public MapEvent[] ListArray;

	public MapEvent GetData(MapEventLabel id)
	{
		return ListArray[(int)id];
	}
	public MapEvent GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].MapEventLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class MapEvent {
	public MapEventLabel			MapEventLabel				;			// ラベル:マップイベント
	public string					MapEventLabel_string		;			// ラベル名:マップイベント
	public string					ToolName					;			// 配置ツール名
	public string					PrefabName					;			// 出現Prefab名
	public FlagLabel				FlagLabel					;			// フラグなし表示条件：フラグラベル
	public eComparisonOperation		Operation					;			// フラグなし表示条件：表示可能時のフラグ判定
	public int						OperationParam				;			// フラグなし表示条件：フラグ値
	public bool						ScpSilent					;
	public ScpLabel					ScpLabel					;			// スクリプトID
	/// <summary>
	/// Turn is noted with three values, 0, 1 and 2, while the field itself accepts any int.
	/// </summary>
	public int						Turn						;			// 0:Turn内 1:off 2:on
	public bool						Command						;
	public bool						Move						;			// 移動可
	public bool						Stop						;			// 停止位置
	public bool						Pass						;			// 通過可
	public eDirect					Direct						;			// 向き
}
public class MapEvent_DataObject : ScriptableObject {
	public MapEvent_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
