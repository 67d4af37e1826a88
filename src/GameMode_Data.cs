using UnityEngine;

/// <summary>
/// Stores game-mode tuning records in a serialized array inside a ScriptableObject; each record
/// mixes integer corrections, bool switches and two int arrays, and is fetched by GameModeLabel
/// index or by label string.
/// </summary>
[System.Serializable]
public class GameMode_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(GameModeLabel))]
	public GameMode[] ListArray;

	public GameMode GetData(GameModeLabel id)
	{
		// An enum value past the end of ListArray throws IndexOutOfRangeException rather than
		// returning null, unlike the string overload below.
		return ListArray[(int)id];
	}
	public GameMode GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].GameModeLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class GameMode {
	public GameModeLabel			GameModeLabel				;			// ラベル:ゲームモード
	public string					GameModeLabel_string		;			// ラベル名:ゲームモード
	public int						EnemyParam					;			// 敵補正
	public int						CrtAdd						;			// クリ補正
	/// <summary>
	/// Boost and BoostParam are separate arrays; nothing in this class keeps their lengths in step.
	/// </summary>
	public int[]					Boost						;			// ブースト減算対象
	public int[]					BoostParam					;			// ブースト減算補正
	public int						DeadTurn					;			// 死亡カウント
	public bool						DeadOnes					;			// ジョブ毎死亡できるのは一回のみ
	public int						StartMpPlayer				;			// 開始時MP補正（味方）
	public int						StartMpEnemy				;			// 開始時MP補正（敵） 
	public int						DropItemAdd					;			// ドロ率補正
	public int						DropMoneyAdd				;			// 獲得マネー補正
	public bool						LvUpHeal					;			// 戦闘終了時にレベルアップ回復
	public bool						ParyCheck					;			// パリィ
	public bool						GuardCheck					;			// ガード
	public bool						MagicRefCheck				;			// 法撃返し
	public int						KillBonus					;			// 遺志を継ぎ勇気の勲章
	public bool						GatsuCheck					;			// 端末ガツン
	public bool						HealNG						;			// 回復無効
	public int						Hit0Bonus					;			// 勇者の錯覚
	public int						Hit50Bonus					;			// 英雄の諦観
	public bool						Hit100Bonus					;			// 魔王の諦念
}
public class GameMode_DataObject : ScriptableObject {
	public GameMode_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
