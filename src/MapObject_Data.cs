using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Keeps map-object records in a serialized array inside a ScriptableObject; each record names a
/// tool and a prefab, an icon, a set of behavior switches, trap data and treasure contents, and is
/// fetched by MapObjectLabel index or label string.
/// </summary>
[System.Serializable]
public class MapObject_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(MapObjectLabel))]
	public MapObject[] ListArray;

	public MapObject GetData(MapObjectLabel id)
	{
		return ListArray[(int)id];
	}
	public MapObject GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].MapObjectLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class MapObject {
	public MapObjectLabel			MapObjectLabel				;			// ラベル:マップオブジェクト
	public string					MapObjectLabel_string		;			// ラベル名:マップオブジェクト
	public string					ToolName					;			// 配置ツール名
	public string					PrefabName					;			// 出現Prefab名
	public float					UIIconPosY					;			// UIアイコン表示位置
	public string					UIIconName					;			// アイコン名
	public bool						SearchFootFunc				;			// 足元探索イベント
	public bool						SearchFrontFunc				;			// 前方探索イベント
	public bool						MoveFunc					;			// 移動イベント
	public bool						FuncEnd						;			// 調査後に機能停止
	public bool						FuncDestroy					;			// 機能を持たない
	public bool						MoveOk						;			// 移動可
	public bool						TreasureBox					;			// 宝箱
	public bool						StageReset					;			// ステージリセット
											// トラップ情報
	public MapTrapLabel				TrapLabel					;			// 罠No
	public int						ParamA						;			// パラメータ
	public eDirect					Direct						;			// 向き
											// 宝箱情報
	public ItemLabel				TreasureItem				;			// アイテム
	public int						TreasureItemNum				;			// アイテム個数
	public EquipLabel				TreasureEquip				;			// アイテム
	public int						TreasureEquipNum			;			// アイテム個数
	public RuneLabel				TreasureRune				;			// アイテム
	public int						TreasureRuneNum				;			// アイテム個数
	public int						Mony						;			// 獲得マネー
}
public class MapObject_DataObject : ScriptableObject {
	public MapObject_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
