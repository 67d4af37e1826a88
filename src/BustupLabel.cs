using UnityEngine;
//--------------------------------------------------------------------------
//! @file
//! @brief バストアップラベルファイル
//--------------------------------------------------------------------------
//! バストアップラベル
//! @note Property eBustupLabel
//--------------------------------------------------------------------------
public enum BustupLabel{
//! 未定義
	NONE, //!< 未定義
//! フェリクス
	BUP_01_FELIX, //!< フェリクス
//! ヴェンデル
	BUP_02_WENDEL, //!< ヴェンデル
//! ジギルド
	BUP_03_SIEGRID, //!< ジギルド
//! ペトラ
	BUP_04_PETRA, //!< ペトラ
//! サーシャ
	BUP_05_SASCHA, //!< サーシャ
//! シャイマー
	BUP_06_SHAYMAA, //!< シャイマー
//! ニズーリーン
	BUP_07_NISRIIN, //!< ニズーリーン
//! カミーラ
	BUP_08_KAMIILAH, //!< カミーラ
//! ファルク
	BUP_09_FARUQ, //!< ファルク
//! アバース
	BUP_10_ABBAAS, //!< アバース
//! バース
	BUP_11_BARTH, //!< バース
//! サドヴァー
	BUP_12_SABER, //!< サドヴァー
//! ジュネド
	BUP_13_JUNOD, //!< ジュネド
//! ゲッセ
	BUP_14_GESSE, //!< ゲッセ
//! カイ
	BUP_15_KAI, //!< カイ
//! アルバン
	BUP_16_ALBAN, //!< アルバン
//! エルフリーデ
	BUP_17_ELFRIEDE, //!< エルフリーデ
//! フリートホーフ
	BUP_18_FRIEDHOFF, //!< フリートホーフ
//! アシュラフ１
	BUP_19_ASHRAF, //!< アシュラフ１
//! アシュラフ２
	BUP_20_ASHRAF, //!< アシュラフ２
//! デューライ１
	BUP_21_DURAID, //!< デューライ１
//! デューライ２
	BUP_22_DURAID, //!< デューライ２
//! ラシード
	BUP_23_RASHID, //!< ラシード
//! ラフィナ
	BUP_24_RAFINA, //!< ラフィナ
//! ハキマ
	BUP_25_HAKYMAH, //!< ハキマ
//! ギサン１
	BUP_26_GUISAN, //!< ギサン１
//! ギサン２
	BUP_27_GUISAN, //!< ギサン２
//! ボッタ（再登場」
	BUP_28_BOTTA, //!< ボッタ（再登場」
//! フード１
	BUP_29_HOOD, //!< フード１
//! フード２
	BUP_30_HOOD2, //!< フード２
	/// <summary>
	/// The two digits in each name equal its value, so BUP_19_ASHRAF is 19, and Num is 31. ASHRAF,
	/// DURAID and GUISAN each appear twice, so only the number tells those labels apart. Inserting
	/// a label would break the match between digits and value.
	/// </summary>
	Num	
};
