using UnityEngine;
//--------------------------------------------------------------------------
//! @file
//! @brief アニメラベルファイル
//--------------------------------------------------------------------------
//! アニメラベル
//! @note Property eAnimeTypeLabel
//--------------------------------------------------------------------------
public enum AnimeTypeLabel{
//! 未定義
	NONE, //!< 未定義
//! 武器格闘待機
	BARE_HAND_01, //!< 武器格闘待機
//! 武器格闘攻撃
	BARE_HAND_02, //!< 武器格闘攻撃
//! 武器格闘移動
	BARE_HAND_03, //!< 武器格闘移動
//! 剣待機
	ONE_HAND_01, //!< 剣待機
//! 剣攻撃
	ONE_HAND_02, //!< 剣攻撃
//! 剣移動
	ONE_HAND_03, //!< 剣移動
//! 槍待機
	TWO_HAND_01, //!< 槍待機
//! 槍攻撃
	TWO_HAND_02, //!< 槍攻撃
//! 槍移動
	TWO_HAND_03, //!< 槍移動
//! 弓
	BOW, //!< 弓
//! クロスボウ
	CROSS_BOW, //!< クロスボウ
//! 二刀
	DOUBLE, //!< 二刀
//! 待機
	IDLE, //!< 待機
//! 移動
	RUN, //!< 移動
//! ジャンプ
	JUMP, //!< ジャンプ
//! ポーズ
	POSE, //!< ポーズ
//! ひるみ,被ダメ
	DAMAGE, //!< ひるみ,被ダメ
//! ガード
	GUARD, //!< ガード
//! シールド構え
	SHIELD, //!< シールド構え
//! 死亡
	DOWN, //!< 死亡
//! 投げる
	THROW, //!< 投げる
//! 詠唱
	CHANT, //!< 詠唱
//! 超必
	ARTS, //!< 超必
//! 魔杖装備攻撃
	EQUIP_ATTACK1, //!< 魔杖装備攻撃
//! モーメント攻撃
	EQUIP_ATTACK2, //!< モーメント攻撃
//! モーメント攻撃2
	EQUIP_ATTACK3, //!< モーメント攻撃2
//! モーメント攻撃3
	EQUIP_ATTACK4, //!< モーメント攻撃3
//! モーメント攻撃4
	EQUIP_ATTACK5, //!< モーメント攻撃4
//! イベント1
	EVENT_01, //!< イベント1
//! イベント2
	EVENT_02, //!< イベント2
//! イベント3
	EVENT_03, //!< イベント3
//! イベント4
	EVENT_04, //!< イベント4
//! イベント5
	EVENT_05, //!< イベント5
//! イベント6
	EVENT_06, //!< イベント6
//! イベント7
	EVENT_07, //!< イベント7
//! イベント8
	EVENT_08, //!< イベント8
//! イベント9
	EVENT_09, //!< イベント9
//! イベント10
	EVENT_10, //!< イベント10
//! イベント11
	EVENT_11, //!< イベント11
//! イベント12
	EVENT_12, //!< イベント12
//! イベント13
	EVENT_13, //!< イベント13
//! イベント14
	EVENT_14, //!< イベント14
//! イベント15
	EVENT_15, //!< イベント15
//! イベント16
	EVENT_16, //!< イベント16
//! イベント17
	EVENT_17, //!< イベント17
//! イベント18
	EVENT_18, //!< イベント18
//! イベント19
	EVENT_19, //!< イベント19
//! イベント20
	EVENT_20, //!< イベント20
	/// <summary>
	/// Values are implicit and sequential: EVENT_20 is 48 and Num is 49, the label count. Inserting
	/// a label anywhere but just above Num shifts every later value. Anything that stores these as
	/// integers, such as a serialized enum field in Unity, would then point at a different label.
	/// </summary>
	Num	
};
