using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Holds item definitions in a serialized array carried by a ScriptableObject; an Item bundles
/// localized text, attack and range values, shop and exchange prices, a flag condition, and camera,
/// animation and effect settings under Simple and Pre prefixes plus an unprefixed set stored as
/// arrays. Entries are fetched by ItemLabel index or by label string.
/// </summary>
[System.Serializable]
public class Item_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(ItemLabel))]
	public Item[] ListArray;

	public Item GetData(ItemLabel id)
	{
		// ListArray has to be laid out in ItemLabel order; the element's own ItemLabel field is
		// not consulted, so a misordered array returns a different item without any error.
		return ListArray[(int)id];
	}
	public Item GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			// ItemLabel_string is the only key this overload reads; when two entries share a name,
			// the one at the lower index is returned.
			if(ListArray[i].ItemLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class Item {
	public ItemLabel				ItemLabel					;			// ラベル:アイテム
	public string					ItemLabel_string			;			// ラベル名:アイテム
	public lorriMex.rLanguageText		ItemName					;			// アイテム名
	public lorriMex.rLanguageText		ItemInfo					;			// 説明テキスト
	public string					IconName					;			// アイコン
	public int						SortID_JP					;			// 並び（日本）
	public int						SortID_EN					;			// 並び（英語）
	public SkillTypeLabel			SkillType					;			// 攻撃手段：スキルタイプ
	/// <summary>
	/// DamageParam and DamageTarget are independent arrays; this class does not tie their lengths
	/// together.
	/// </summary>
	public eDamageParam[]			DamageParam					;			// ダメージ参照値
	public eDamageTarget[]			DamageTarget				;			// ダメージ指定
	public eSkillHit				SkillHit					;			// スキルヒット回数
	public eTargetType				TargetType					;			// 射程タイプ
	public ElementTypeLabel			ElementType					;			// 属性
	public int						Height						;			// 攻撃高低差
	public int						Power						;			// 威力
	/// <summary>
	/// LenType and RangeType share the ExtentTypeLabel type, so either can be passed to
	/// ExtentType_Data.GetData to reach its extent record.
	/// </summary>
	public ExtentTypeLabel			LenType						;			// 範囲タイプ
	public lorriMex.rLanguageText		LenText						;			// 範囲表記
	public int						LenMin						;			// 最小射程
	public int						LenMax						;			// 最大射程
	public ExtentTypeLabel			RangeType					;			// 範囲タイプ
	public lorriMex.rLanguageText		RangeText					;			// 射線表記
	public int						Range						;			// 軸方向
	public int						ParamA						;			// 補助値
	public int						ParamB						;			// 補助値
	public bool						ItemThrow					;			// 投げ可能
	public bool						ItemBoost					;			// ブースト時無効
	public int						BoostA						;			// ATK対象
	public int						BoostB						;			// DEF対象
	/// <summary>
	/// FlagLabel, Operation and OperationParam are only stored together here; no method of this
	/// class evaluates them.
	/// </summary>
	public FlagLabel				FlagLabel					;			//商品扱いフラグ
	public eComparisonOperation		Operation					;			//商品扱いフラグオペレーション
	public int						OperationParam				;			//商品扱いフラグオペレーションの値
	public int						Buy							;			// 購入価格
	public int						Sell						;			// 売却価格
	public bool						Rare						;			// 売却可不可

	public int						PuzzlePieceBuy				;			// 交換価格
	public int						PuzzlePieceSell				;			// 交換排出

	public int						NumMax						;			// 最大所持数
	public eCameraPos				SimpleCameraPos				;			// カメラ：位置（カーソル）
	public eCameraZoom				SimpleCameraZoom			;			// カメラ：拡大（全体）
	public bool						SimpleWeaponView			;			// 武器表示
	public AnimeTypeLabel			SimpleAnime					;			// アニメーション
	public eEffectStartType			SimpleAnimeWait				;			// アニメーション開始待ち
	public float					SimpleAnimeTime				;			// アニメーション時間
	public bool						SimpleMissSkip				;			// miss時在否
	public eEffectTargetType		SimpleEffectPos				;			// エフェクト位置
	public EffectLabel				SimpleEffect				;			// エフェクト
	public float					SimpleEffectDamage			;			// エフェクト到着ダメージ表記開始位置
	public float					SimpleEffectTime			;			// エフェクト時間
	public bool						WorldDark					;			// 射線が届かない場合、薄暗くする
	public eCameraPos				PreCameraPos				;			// カメラ：位置（攻撃側）
	public eCameraZoom				PreCameraZoom				;			// カメラ：拡大（攻撃側）
	public bool						PreWeaponView				;			// 武器表示
	public AnimeTypeLabel			PreAnime					;			// アニメーション
	public eEffectStartType			PreAnimeWait				;			// アニメーション開始待ち
	public float					PreAnimeTime				;			// アニメーション時間
	public eEffectTargetType		PreEffectPos				;			// エフェクト位置
	public EffectLabel				PreEffect					;			// エフェクト
	public float					PreEffectTime				;			// エフェクト時間
	/// <summary>
	/// The unprefixed arrays from CameraPos through EndWait sit side by side, but nothing here
	/// checks that they share a length, so reading them at the same index relies on the asset data.
	/// </summary>
	public eCameraPos[]				CameraPos					;			// カメラ：位置（カーソル）
	public eCameraZoom[]			CameraZoom					;			// カメラ：拡大（全体）
	public bool[]					WeaponView					;			// 武器表示
	public bool[]					AttackEffectView			;			// 攻撃エフェクト表示
	public AnimeTypeLabel[]			Anime						;			// アニメーション
	public eEffectStartType[]		AnimeWait					;			// アニメーション開始待ち
	public float[]					AnimeTime					;			// アニメーション時間
	public bool[]					MissSkip					;			// miss時在否
	public eEffectTargetType[]		EffectPos					;			// エフェクト位置
	public EffectLabel[]			Effect						;			// エフェクト
	public float[]					EffectSpeed					;			// エフェクトスピード
	public float[]					EffectDamage				;			// ダメージ表記開始位置
	public float[]					EndWait						;			// 演出終了待ち

	public int						Hate						;			// 狙われやすさ
}
public class Item_DataObject : ScriptableObject {
	public Item_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
