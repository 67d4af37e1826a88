/*
 * Serializable skill table wrapped in a ScriptableObject and looked up by SkillLabel index or
 * label string. Each Skill bundles its rules (damage formula, hit type, targeting, range, costs,
 * unlock data) with its battle presentation and AI scoring. Several fields are labels into other
 * tables: SkillType into SkillType_Data, SkillInfoTextLabel into SkillInfoText_Data, and
 * SkillOpenID back into this table. Most per-skill numbers are arrays, and nothing in these
 * classes checks that related arrays share a length.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class Skill_Data
{
	[SerializeField]
	[EnumListLabel(typeof(SkillLabel))]
	public Skill[] ListArray;
	/// <summary>
	/// As in the other tables, the label's integer value is the array index.
	/// </summary>
	public Skill GetData(SkillLabel id){ return(ListArray[(int)id]); }
	public Skill GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			if(ListArray[i].SkillLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class Skill
{
	public SkillLabel		SkillLabel;											
	public string			SkillLabel_string;									
	public rLanguageText	SkillName;											// 名称
	public string			SkillTag;											// スキルタグ
	public string			IconName;											// アイコンファイル名
	public int				SortID_JP;											// 並びID
	public int				SortID_EN;
	public string			TreeIconName;										// 系譜アイコン
	public SkillTypeLabel	SkillType;											// スキルタイプ

	/// <summary>
	/// DamageParam and DamageTarget are separate arrays, and nothing here ties their lengths
	/// together.
	/// </summary>
	public eDamageParam[]	DamageParam;										// 計算式
	public eDamageTarget[]	DamageTarget;										// 計算範囲

	public eSkillHit		SkillHit;											// 命中タイプ
	public eTargetType		TargetType;											// 攻撃対象
	public ElementTypeLabel	ElementType;										// 属性
	public int				Height;												// 高さ
	public int				Master;												// 最小レベル指定
	public bool				CriticalFlag;										// クリティカルに乗るか
	public bool				PhysicalRef;										// 物理参照
	public bool				MagicRef;											// 魔法参照
	public bool				CounterFlag;										// 反撃を誘発するか
	public bool				GuardFlag;											// 防御したキャラにガード効果がつかないか
	public bool				GutsFlag;											// ガツンと働くか
	public bool				MoveSkip;											// 移動迂回
	public bool				AttackSkill;										// 攻撃技
	public bool				BuffSkill;											// バフ技
	public bool				DebuffSkill;										// デバフ技
	public int				SpecialSkill;										// 特定技
	public int				Hate;												// 一度の攻撃で生じるヘイト
	/// <summary>
	/// SkillOpenLv and SkillOpenID are separate arrays with no length check against each other;
	/// SkillOpenID entries are SkillLabel values of this same table.
	/// </summary>
	public int[]			SkillOpenLv;										// 技レベル開放
	public SkillLabel[]		SkillOpenID;										// 技ID開放
	public int[]			UpgradeCost;										// 技強化コスト
	/// <summary>
	/// Power, Jp and Mp are arrays rather than single values, so the reader must pick the index.
	/// </summary>
	public int[]			Power;												// 威力
	public int[]			Jp;													// 消費JP
	public int[]			Mp;													// 消費MP
	/// <summary>
	/// LenType and RangeType share ExtentTypeLabel; each pairs with a localized text and its own
	/// int arrays (LenMin and LenMax, or Range).
	/// </summary>
	public ExtentTypeLabel	LenType;											// 射撃判定タイプ
	public rLanguageText	LenText;
	public int[]			LenMin;												// 射撃最小
	public int[]			LenMax;												// 射撃最大
	public ExtentTypeLabel	RangeType;											// 効果判定タイプ
	public rLanguageText	RangeText;
	public int[]			Range;												// 効果範囲
	public int[]			ParamA;												// パラメータa
	public int[]			ParamB;												// パラメータb
	public int[]			ParamC;												// パラメータc
	public int[]			ParamD;												// パラメータd
	/// <summary>
	/// Each label indexes SkillInfoText_Data.ListArray when passed to its GetData.
	/// </summary>
	public SkillInfoTextLabel[]	SkillInfoTextLabel;								// 説明
	public bool[]			Arms;												// 使用可能装備武器
	/// <summary>
	/// The Simple and Pre fields are two single-valued presentation sets; the Pre set has no
	/// MissSkip or EffectDamage field.
	/// </summary>
	public eCameraPos		SimpleCameraPos;									// カメラ位置 
	public eCameraZoom		SimpleCameraZoom;									// カメラズーム
	public bool				SimpleWeaponView;									// 武器表示(通常モード)
	public AnimeTypeLabel	SimpleAnime;										// 攻撃アニメ(通常モード)
	public eEffectStartType	SimpleAnimeWait;									// 攻撃エフェクト開始タイミング
	public float			SimpleAnimeTime;									// 攻撃アニメ時間
	public bool				SimpleMissSkip;										// 回避失敗を省略するか
	public eEffectTargetType	SimpleEffectPos;									// エフェクト(通常モード)
	public EffectLabel		SimpleEffect;										// エフェクト(通常モード)
	public float			SimpleEffectDamage;									// ダメージ再生位置
	public float			SimpleEffectTime;									// エフェクト時間
	public bool				WorldDark;											// 登場
	public eCameraPos		PreCameraPos;										// カメラ位置(捨て身モード)
	public eCameraZoom		PreCameraZoom;										// カメラズーム(捨て身モード)
	public bool				PreWeaponView;										// 武器表示(捨て身モード)
	public AnimeTypeLabel	PreAnime;											// 攻撃アニメ(捨て身モード)
	public eEffectStartType	PreAnimeWait;										// 攻撃エフェクト開始タイミング
	public float			PreAnimeTime;										// 攻撃アニメ時間
	public eEffectTargetType	PreEffectPos;										// エフェクト(捨て身モード)
	public EffectLabel		PreEffect;											// エフェクト(捨て身モード)
	public float			PreEffectTime;										// エフェクト時間
	/// <summary>
	/// CameraPos through EndWait are arrays of presentation values, unlike the single-valued Simple
	/// and Pre sets, and nothing here keeps their lengths equal.
	/// </summary>
	public eCameraPos[]		CameraPos;											// カメラ位置
	public eCameraZoom[]	CameraZoom;											// カメラズーム
	public bool[]			WeaponView;											// 武器表示
	public bool[]			AttackEffectView;									// 攻撃エフェクト表示
	public AnimeTypeLabel[]	Anime;												// 攻撃アニメ
	public eEffectStartType[]	AnimeWait;										// エフェクト開始タイミング
	public float[]			AnimeTime;											// 攻撃アニメ時間
	public bool[]			MissSkip;											// 回避失敗を省略するか
	public eEffectTargetType[]	EffectPos;										// エフェクトの位置
	public EffectLabel[]	Effect;												// エフェクト
	public float[]			EffectSpeed;										// エフェクト再生速度
	public float[]			EffectDamage;										// ダメージボイス再生
	public float[]			EndWait;											// 完了ウェイト
	/// <summary>
	/// AINotUse, AIScoreSave, AIScore and AIBonus hold AI settings, and the two int arrays have no
	/// length rule here.
	/// </summary>
	public bool				AINotUse;											// 使用しない
	public bool				AIScoreSave;										// スコア保存
	public int[]			AIScore;											// AIスコア
	public int[]			AIBonus;											// AIスコアボーナス
}


public class Skill_DataObject : ScriptableObject
{
	public Skill_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
