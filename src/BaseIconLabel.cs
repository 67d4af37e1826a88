using UnityEngine;
//--------------------------------------------------------------------------
//! @file
//! @brief アイコンラベルファイル
//--------------------------------------------------------------------------
//! アイコンラベル
//! @note Property eBaseIconLabel
//--------------------------------------------------------------------------
public enum BaseIconLabel{
//! 未定義
	NONE, //!< 未定義
//! 無いかいけない時のアイコン
	ICON_NONE, //!< 無いかいけない時のアイコン
//! 鍵
	COMMON_LOCK, //!< 鍵
//! すべて確認
	COMMON_ALL, //!< すべて確認
//! レベル
	PARAM_LV, //!< レベル
//! 経験値
	PARAM_EXP, //!< 経験値
//! HP
	PARAM_HP, //!< HP
//! MP
	PARAM_MP, //!< MP
//! JP
	PARAM_JP, //!< JP
//! ヘイト
	PARAM_HATE, //!< ヘイト
//! 攻撃力
	PARAM_ATK, //!< 攻撃力
//! 物理防御力
	PARAM_DEF, //!< 物理防御力
//! 魔術攻撃力
	PARAM_MAT, //!< 魔術攻撃力
//! 魔術防御力
	PARAM_MDF, //!< 魔術防御力
//! 命中力
	PARAM_HIT, //!< 命中力
//! 回避力
	PARAM_AVD, //!< 回避力
//! 速度
	PARAM_SPD, //!< 速度
//! 魔術速度
	PARAM_MPR, //!< 魔術速度
//! 会心力
	PARAM_CRT, //!< 会心力
//! 抵抗力
	PARAM_GRD, //!< 抵抗力
//! 移動力
	PARAM_MOV, //!< 移動力
//! 跳躍力
	PARAM_JMP, //!< 跳躍力
//! 耐性なし
	PARAM_RES_NONE, //!< 耐性なし
//! 物理属性
	PARAM_RES_PHYSICAL, //!< 物理属性
//! 炎魔術耐性
	PARAM_RES_FIRE, //!< 炎魔術耐性
//! 水魔術耐性
	PARAM_RES_WATER, //!< 水魔術耐性
//! 風魔術耐性
	PARAM_RES_WIND, //!< 風魔術耐性
//! 精神魔術耐性
	PARAM_RES_SPIRIT, //!< 精神魔術耐性
//! 低下魔術耐性
	PARAM_RES_SLOW, //!< 低下魔術耐性
//! 毒魔術耐性
	PARAM_RES_POISON, //!< 毒魔術耐性
//! 沈黙魔術耐性
	PARAM_RES_SILENCE, //!< 沈黙魔術耐性
//! 麻痺魔術耐性
	PARAM_RES_PARALYZE, //!< 麻痺魔術耐性
//! 即死魔術耐性
	PARAM_RES_DEATH, //!< 即死魔術耐性
//! 状態異常
	COMMON_ABNORMAL, //!< 状態異常
//! 効果（バフ）
	COMMON_BUFF, //!< 効果（バフ）
//! 耐性効果（秘匿」
	COMMON_BUFF_FIX, //!< 耐性効果（秘匿」
//! デバフ
	COMMON_DEBUFF, //!< デバフ
//! デバフ（秘匿」
	COMMON_DEBUFF_FIX, //!< デバフ（秘匿」
//! クリティカル
	COMMON_OTHER, //!< クリティカル
//! ナイフ
	EQUIP_KNIFE, //!< ナイフ
//! 片手剣
	EQUIP_ONESWORD, //!< 片手剣
//! 両手剣
	EQUIP_TWOSWORD, //!< 両手剣
//! 特殊武器（主に魔法を保持するもの」
	EQUIP_STAFF, //!< 特殊武器（主に魔法を保持するもの」
//! 打撃武器（メイス）
	EQUIP_MACE, //!< 打撃武器（メイス）
//! 格闘武器（グローブ）
	EQUIP_GLOVE, //!< 格闘武器（グローブ）
//! 槍
	EQUIP_SPEAR, //!< 槍
//! 弓
	EQUIP_BOW, //!< 弓
//! 銃
	EQUIP_GUN, //!< 銃
//! 盾
	EQUIP_SHIELD, //!< 盾
//! 布装備
	EQUIP_CLOTH, //!< 布装備
//! 軽装備
	EQUIP_LIGHTARMOR, //!< 軽装備
//! 重装備
	EQUIP_HEAVYARMOR, //!< 重装備
//! ヘルム
	EQUIP_HELM, //!< ヘルム
//! アクセサリ
	EQUIP_RING, //!< アクセサリ
//! 靴
	EQUIP_SHOES, //!< 靴
//! ナイフ用の盾
	EQUIP_SHIELD_KNIFE, //!< ナイフ用の盾
//! 片手剣用の盾
	EQUIP_SHIELD_ONESWORD, //!< 片手剣用の盾
//! 打撃武器用の盾
	EQUIP_SHIELD_MACE, //!< 打撃武器用の盾
//! 銃用の盾
	EQUIP_SHIELD_GUN, //!< 銃用の盾
//! 二刀（ナイフ」
	EQUIP_DOUBLE_KNIFE, //!< 二刀（ナイフ」
//! 二刀（片手剣」
	EQUIP_DOUBLE_ONESWORD, //!< 二刀（片手剣」
//! AI
	COMMON_AI, //!< AI
//! 味方
	COMMON_PL, //!< 味方
//! 敵
	COMMON_EN, //!< 敵
//! ターン
	COMMON_TURN, //!< ターン
//! 時間
	COMMON_TIME, //!< 時間
//! オプション
	COMMON_OPTION, //!< オプション
//! バトル
	COMMON_BATTLE, //!< バトル
//! イベント
	COMMON_EVENT, //!< イベント
//! フリー
	COMMON_FREE, //!< フリー
//! 操作方法
	COMMON_OPERATION, //!< 操作方法
//! ルーン
	COMMON_RUNE, //!< ルーン
//! ルーン（カテゴリ１」
	COMMON_RUNE_CATEGORY01, //!< ルーン（カテゴリ１」
//! ルーン（カテゴリ２」
	COMMON_RUNE_CATEGORY02, //!< ルーン（カテゴリ２」
//! ルーン（カテゴリ３」
	COMMON_RUNE_CATEGORY03, //!< ルーン（カテゴリ３」
//! ルーン（カテゴリ４」
	COMMON_RUNE_CATEGORY04, //!< ルーン（カテゴリ４」
//! ルーン（カテゴリ５」
	COMMON_RUNE_CATEGORY05, //!< ルーン（カテゴリ５」
//! ルーン（カテゴリ６」
	COMMON_RUNE_CATEGORY06, //!< ルーン（カテゴリ６」
//! 装備者パッシブスキル
	COMMON_PASSIVE_SKILL, //!< 装備者パッシブスキル
//! 「？」
	COMMON_QUESTION, //!< 「？」
//! 金
	COMMON_MONEY, //!< 金
//! 漢字の骨
	COMMON_GOLD_BONE, //!< 漢字の骨
//! 金の魚
	COMMON_GOLD_FISH, //!< 金の魚
//! 右手（武器」
	EQUIPSLOT_RIGHTHAND, //!< 右手（武器」
//! 左手（武器」
	EQUIPSLOT_LEFTHAND, //!< 左手（武器」
//! 体
	EQUIPSLOT_BODY, //!< 体
//! アクセサリー
	EQUIPSLOT_ACCESSORY, //!< アクセサリー
//! 換装
	COMMON_CHANGE, //!< 換装
//! 無効攻撃に出す
	COMMON_DISABLE, //!< 無効攻撃に出す
//! 感電
	COMMON_CAUTION, //!< 感電
//! ヘイト数
	MAPICON_HATE, //!< ヘイト数
//! HPが赤い
	MAPICON_HP, //!< HPが赤い
//! 右下の方アイコンなし
	MAPICON_NO, //!< 右下の方アイコンなし
//! BSPスキル
	BP_SKILL, //!< BSPスキル
//! 消耗（少」
	USE_BP1, //!< 消耗（少」
//! 消耗（中」
	USE_BP2, //!< 消耗（中」
//! 消耗（大」
	USE_BP3, //!< 消耗（大」
//! 消耗（激」
	USE_BP4, //!< 消耗（激」
//! 消耗（神」
	USE_BP5, //!< 消耗（神」
//! X（剣）
	SKILL_CATEGORY01, //!< X（剣）
//! Y（盾」
	SKILL_CATEGORY02, //!< Y（盾」
//! B（杖」
	SKILL_CATEGORY03, //!< B（杖」
//! 良い
	COMMON_CHECK, //!< 良い
//! 検死1日
	DEAD_COUNT5, //!< 検死1日
//! 検死2日
	DEAD_COUNT4, //!< 検死2日
//! 検死3日
	DEAD_COUNT3, //!< 検死3日
//! 検死4日
	DEAD_COUNT2, //!< 検死4日
//! 検死5日
	DEAD_COUNT1, //!< 検死5日
//! 解放行為
	TRY_BUY, //!< 解放行為
//! 待機時の表示
	TREASURE_BOX, //!< 待機時の表示
	/// <summary>
	/// Num equals the label count: 110, counting NONE, and TREASURE_BOX is 109. NONE (0) and
	/// ICON_NONE (1) are separate values. Values follow declaration order, so DEAD_COUNT5 is 103
	/// and DEAD_COUNT1 is 107. The digit in those names runs opposite to the value and to the day
	/// count in their comments. Runs such as COMMON_RUNE_CATEGORY01 to 06 (72 to 77), USE_BP1 to 5
	/// (94 to 98) and SKILL_CATEGORY01 to 03 (99 to 101) are consecutive. A label inserted inside a
	/// run breaks that adjacency, and one inserted anywhere before Num renumbers every later label.
	/// </summary>
	Num	
};
