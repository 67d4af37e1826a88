/*
 * Status effect table in a ScriptableObject, looked up by StateLabel index or label string. Each
 * State combines display data (icon, text motion, SetColorLabel color, wait time, per-turn effect,
 * localized texts) with booleans that classify the status and control whether it is kept.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class State_Data
{
	[SerializeField]
	[EnumListLabel(typeof(StateLabel))]
	public State[] ListArray;
	public State GetData(StateLabel id){ return(ListArray[(int)id]); }
	public State GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			if(ListArray[i].StateLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class State
{
	public StateLabel		StateLabel;
	public string			StateLabel_string;								
	public string			IconName;			// アイコンファイル名
	public bool				view;				// UIでの参照の可不可
	public bool				save;				// 戦闘が終わっても保存するか
	public bool				OneFlag;			// 一度だけのフラグか
	/// <summary>
	/// bad, buff, debuff and other are independent bools, and nothing here makes them mutually
	/// exclusive.
	/// </summary>
	public bool				bad;				// 良くも悪くもないもの
	public bool				buff;				// プラスの効果
	public bool				debuff;				// マイナスの効果
	public bool				other;				// その他の効果(ダメージ無効とか)
	public int				ClockSpinningMax;	// ループに入ったら何個分か(0ならストック数は1個扱い)
	public bool				remove;				// 戦闘終了時に解除
	public bool				PreView;			// プレバト用のステータス参照
	public string			TextMotion;			// テキストモーション
	/// <summary>
	/// Resolved through SetColor_Data.
	/// </summary>
	public SetColorLabel	Color;				// テキスト色
	/// <summary>
	/// This float has no range check, so a negative value is stored as is.
	/// </summary>
	public float			NextWait;			// 次のステータスを表示するまでの時間
	public EffectLabel		EffectLabel;		// 毎ターンの始めに生じるエフェクト
	public rLanguageText	ViewText;			// 追加テキスト
	public rLanguageText	StatusName;			// ステータス一覧での名称
	public rLanguageText	StatusInfo;			// ステータス一覧での説明
}

public class State_DataObject : ScriptableObject
{
	public State_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
