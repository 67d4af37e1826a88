using UnityEngine;

/// <summary>
/// Holds job definitions in a serialized array inside a ScriptableObject; each Job gathers
/// localized names, unlock lists, image and model references, per-stat base multipliers paired with
/// growth-rate labels, secondary multipliers, resistance, state, skill and equipment arrays, and AI
/// values. Entries are fetched by JobLabel index or by label string.
/// </summary>
[System.Serializable]
public class Job_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(JobLabel))]
	public Job[] ListArray;

	public Job GetData(JobLabel id)
	{
		// A JobLabel with integer value 5 reads ListArray[5] directly, so inserting an entry in
		// the middle of the array shifts every later job away from its label.
		return ListArray[(int)id];
	}
	public Job GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].JobLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class Job {
	public JobLabel					JobLabel					;			// ラベル:ジョブ
	public string					JobLabel_string				;			// ラベル名:ジョブ
	public lorriMex.rLanguageText		JobName						;			// ジョブ名
	public lorriMex.rLanguageText		ShortName					;			// ジョブ略名
	public lorriMex.rLanguageText		CommandName					;			// コマンド名
	public lorriMex.rLanguageText		SkillListName				;			// 攻撃・魔法項目名
	/// <summary>
	/// JobOpen, JobViewRank and JobOpenRank are separate arrays; this class keeps no link between
	/// their lengths or order.
	/// </summary>
	public JobLabel[]				JobOpen						;			// 変更可能ジョブ
	public int[]					JobViewRank					;			// ジョブ表示ランク
	public int[]					JobOpenRank					;			// ジョブ解放ランク
	/// <summary>
	/// CharaTribe, JobType and JobRank are label values that the matching tables' GetData(id)
	/// overloads, such as JobType_Data and JobRank_Data, take as indexes.
	/// </summary>
	public CharaTribeLabel			CharaTribe					;			// 種族
	public JobTypeLabel				JobType						;			// 職種名
	public JobRankLabel				JobRank						;			// ランク
	public string					IconName					;			// アイコン
	public string					FaceImage					;			// 人：顔アイコン
	public string					ActiveImage					;			// 人：立ち絵
	public string					SkillTree					;			// スキル
	public CharaModelLabel			Model						;			// 共通モデル
	public eCharaSize				CharaSize					;			// キャラサイズ
	public int						LeverageHP					;			// 初期倍率：HP
	/// <summary>
	/// Each GrowRate field names a whole GrowRate record, which carries Min/Max pairs for every
	/// stat, not just the one in this field's name.
	/// </summary>
	public GrowRateLabel			GrowRateHP					;			// 成長率：HP
	public int						LeverageMP					;			// 初期倍率：MP
	public GrowRateLabel			GrowRateMP					;			// 成長率：MP
	public int						LeverageATK					;			// 初期倍率：ATK
	public GrowRateLabel			GrowRateATK					;			// 成長率：ATK
	public int						LeverageDEF					;			// 初期倍率：DEF
	public GrowRateLabel			GrowRateDEF					;			// 成長率：DEF
	public int						LeverageMAT					;			// 初期倍率：MAT
	public GrowRateLabel			GrowRateMAT					;			// 成長率：MAT
	public int						LeverageMDF					;			// 初期倍率：MDF
	public GrowRateLabel			GrowRateMDF					;			// 成長率：MDF
	public int						LeverageHIT					;			// 初期倍率：HIT
	public GrowRateLabel			GrowRateHIT					;			// 成長率：HIT
	public int						LeverageAVD					;			// 初期倍率：AVD
	public GrowRateLabel			GrowRateAVD					;			// 成長率：AVD
	public int						LeverageSPD					;			// 初期倍率：SPD
	public GrowRateLabel			GrowRateSPD					;			// 成長率：SPD
	public int						LeverageSubHP				;			// 初期倍率：HP
	public int						LeverageSubMP				;			// 初期倍率：MP
	public int						LeverageSubATK				;			// 初期倍率：ATK
	public int						LeverageSubDEF				;			// 初期倍率：DEF
	public int						LeverageSubMAT				;			// 初期倍率：MAT
	public int						LeverageSubMDF				;			// 初期倍率：MDF
	public int						LeverageSubHIT				;			// 初期倍率：HIT
	public int						LeverageSubAVD				;			// 初期倍率：AVD
	public int						LeverageSubSPD				;			// 初期倍率：SPD
	public int						MPR							;			// MP回復
	public GrowRateLabel			GrowRateMPR					;			// 成長率：MP回復
	public int						Move						;			// 移動距離
	public GrowRateLabel			GrowRateMOV					;			// 成長率：移動距離
	public int						Jump						;			// 移動高さ制限
	public GrowRateLabel			GrowRateJMP					;			// 成長率：移動高さ制限
	public int[]					Regi						;			// 耐性
	public int[]					State						;			// ステート
	/// <summary>
	/// Skill and SkillLv are two arrays with no length check between them here.
	/// </summary>
	public SkillLabel[]				Skill						;			// スキル状態
	public int[]					SkillLv						;			// スキル状態
	public bool[]					Equip						;			// 装備状態
	public EquipLabel[]				InitEquip					;			// 初期装備状態
	public lorriMex.rLanguageText		JobInfoText					;			// 説明文
	public int[]					AIPersonality				;			// 敵AI
}
public class Job_DataObject : ScriptableObject {
	public Job_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
