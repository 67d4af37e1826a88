/*
 * Serializable stage table in a ScriptableObject, looked up by StageLabel index or label string.
 * Each Stage ties together script labels resolved through Scp_Data, a map, and a world map entry
 * from WorldMap_Data. It also holds a flag, operator and operand triple, recommended values,
 * edit-unit limits, rewards, and win and lose conditions. Its references are mostly enum labels
 * into other tables.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class Stage_Data
{
	[SerializeField]
	[EnumListLabel(typeof(StageLabel))]
	public Stage[] ListArray;
	/// <summary>
	/// The enum value is the index, so StageLabel order must match ListArray order.
	/// </summary>
	public Stage GetData(StageLabel id){ return(ListArray[(int)id]); }
	public Stage GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			if(ListArray[i].StageLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class Stage
{
	public StageLabel	StageLabel;						
	public string		StageLabel_string;				
	public rLanguageText	ChapterNo;						// 章表記
	public rLanguageText	BattleNo;						// 戦題表記
	public rLanguageText	StageName;						// 部隊名(日英共通)
	public eStageType	Stype;							// ステージ種別
	public string		IconName;						// アイコンファイル名
	public int			StageNo;						// ステージ連続番号
	/// <summary>
	/// These are five ScpLabel fields, and each resolves to a script file name through
	/// Scp_Data.GetData.
	/// </summary>
	public ScpLabel		Rule;							// バトル前ルール文章
	public ScpLabel		Init;							// 初期配置スクリプト
	public ScpLabel		Start;							// スタート位置スクリプト
	public ScpLabel		End;							// ターン終了時スクリプト
	public ScpLabel		Clear;							// クリア後ステージ選択スクリプト
	public MapDataLabel	MapLabel;						// マップデータ
	public FlagLabel	FlagLabel;						// フラグコントローラ
	public eComparisonOperation	Operation;				// オペレーション
	public int			OperationParam;					// オペレーションパラメータ
	public int			SP;								// 必要クリスタル
	public BGMFileLabel	Bgm;							// BGMファイル名
	public int			Turn;							// 制限ターン数
	public int			Lv;								// 推奨レベル
	public int			Num;							// 推奨人数
	public int			Phase;							// 推奨戦力
	public int[]		Pos;							// マップカーソル初期位置
	public int[]		Dsp;							// ステータス画面の表示キャラ位置
	public eDirect		CamDirect;						// マップ見下ろし方向
	public eStoryType	Route;							// ステージルート
	/// <summary>
	/// Nothing here checks that each minimum is at most its maximum.
	/// </summary>
	public int			UnitLvMin;						// エディットユニットの下限レベル
	public int			UnitLvMax;						// エディットユニットの上限レベル
	public int			UnitRankMin;					// エディットユニットの下限ランク
	public int			UnitRankMax;					// エディットユニットの上限ランク

	public FlagLabel	RewardFlag;						// 報酬フラグ
	public eComparisonOperation	RewardFlagOperation;	// 報酬フラグ演算子
	public int			RewardFlagOperationParam;		// 報酬フラグ演算パラメータ
	/// <summary>
	/// Each Num array sits beside its label array, and nothing checks that the two lengths match.
	/// </summary>
	public int[]		RewardMoney;
	public int[]		RewardExp;
	public int[]		RewardJp;
	public ItemLabel[]	RewardItem;
	public int[]		RewardItemNum;
	public EquipLabel[]	RewardEquip;
	public int[]		RewardEquipNum;
	public RuneLabel[]	RewardRune;
	public int[]		RewardRuneNum;
	public rLanguageText	Win1Text;					// 勝利条件１
	/// <summary>
	/// WinAct, WinVal and LogicalOperation are separate arrays; the lose side has LoseAct and
	/// LoseVal but no logical operation array.
	/// </summary>
	public eWinLose[]	WinAct;
	public int[]		WinVal;
	public eLogicalOperation[]	LogicalOperation;
	public rLanguageText	Win2Text;					// 勝利条件２
	public rLanguageText	Win3Text;					// 勝利条件３
	public rLanguageText	Lose1Text;					// 敗北条件１
	public eWinLose[]	LoseAct;
	public int[]		LoseVal;
	public rLanguageText	Lose2Text;					// 敗北条件２
	public rLanguageText	Lose3Text;					// 敗北条件３
	public WorldMapLabel	WorldMap;					// ワールドマップ
	public string		StageThumb;						// ステージ説明図のファイル名
	public MapObjectLabel[]	MapObject;					// マップオブジェクト固定
}


public class Stage_DataObject : ScriptableObject
{
	public Stage_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
