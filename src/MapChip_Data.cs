using UnityEngine;

/// <summary>
/// Stores map-chip records in a serialized array inside a ScriptableObject; each record gathers
/// image placement ints, output and cursor modes, skill-area values, a localized terrain name,
/// position offsets, hit and avoid modifiers, terrain switches, and arrays for move cost,
/// movability and stopping. Lookups go by MapChipLabel index or label string.
/// </summary>
[System.Serializable]
public class MapChip_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(MapChipLabel))]
	public MapChip[] ListArray;

	public MapChip GetData(MapChipLabel id)
	{
		return ListArray[(int)id];
	}
	public MapChip GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].MapChipLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class MapChip {
	public MapChipLabel				MapChipLabel				;			// ラベル:マップチップ
	public string					MapChipLabel_string			;			// ラベル名:マップチップ
	public int						ImageNo						;			// 画像参照番号
	public int						PosX						;			// 画像X位置
	public int						ImageH						;			// 画像高さ
	public int						SizeH						;			// 画像高さ参照
	/// <summary>
	/// Del and CDel are noted with the values 0, 1 and 2, but the int type admits any value and
	/// nothing here rejects others.
	/// </summary>
	public int						Del							;			// 画像出力（0:出力 1:先端のみ出力 2:出力しない）
	public int						CDel						;			// カーソル出力（0:出力 1:先端のみ出力 2:出力しない）
	public int						NoTop						;			// 先端非出力（0:出力する 1:出力しない）
	public int						Hide						;			// 移動範囲非表示
	public int						Shape						;			// 形状
	public int						CursorHeight				;			// カーソル位置高さ調査用
	public int[]					Mask						;			// ブロック表示1
	public int						LenCheck					;			// スキルエリアの判定
	public int						LenDraw						;			// スキルエリアの描画
	public lorriMex.rLanguageText		MapChipName					;			// 地形名
	public ShapeTypeLabel			ShapeType					;			// 形状
	public float					PosYAdd						;			// キャラY位置補正
	public float					CursorPosYAdd				;			// カーソルY位置補正
	public int						HitBonus					;			// 命中修正
	public int						AvdBonus					;			// 回避修正
	public bool						TrapFlag					;			// トラップ状態
	public bool						JumpNgFlag					;			// ジャンプ不可
	public bool						WaterFlag					;			// 水エフェクト
	/// <summary>
	/// MoveCost, MoveFlag and StopFlag are three arrays whose lengths are not tied together in this
	/// class.
	/// </summary>
	public int[]					MoveCost					;			// 移動コスト
	public bool[]					MoveFlag					;			// 移動可否
	public bool[]					StopFlag					;			// 停止可否
}
public class MapChip_DataObject : ScriptableObject {
	public MapChip_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
