using UnityEngine;
//--------------------------------------------------------------------------
//! @file
//! @brief BGMファイルラベルファイル
//--------------------------------------------------------------------------
//! BGMファイルラベル
//! @note Property eBGMFileLabel
//--------------------------------------------------------------------------
public enum BGMFileLabel{
//! NONE
	NONE, 	//!< NONE 
//! バトル通常1
	BGM_BTL01, 	//!< バトル通常1 
//! バトル通常2
	BGM_BTL02, 	//!< バトル通常2 
//! バトル通常3
	BGM_BTL03, 	//!< バトル通常3 
//! バトル通常4
	BGM_BTL04, 	//!< バトル通常4 
//! バトル通常5
	BGM_BTL05, 	//!< バトル通常5 
//! バトル通常6
	BGM_BTL06, 	//!< バトル通常6 
//! バトル通常7
	BGM_BTL07, 	//!< バトル通常7 
//! バトル通常8
	BGM_BTL08, 	//!< バトル通常8 
//! バトル通常9
	BGM_BTL09, 	//!< バトル通常9 
//! イベント戦闘1
	BGM_EVE01, 	//!< イベント戦闘1 
//! イベント戦闘2(対人)
	BGM_EVE02, 	//!< イベント戦闘2(対人) 
//! イベント戦闘3(光柱)
	BGM_EVE03, 	//!< イベント戦闘3(光柱) 
//! イベント戦闘4(おとぎ話風)
	BGM_EVE04, 	//!< イベント戦闘4(おとぎ話風) 
//! 戦闘リザルト
	BGM_RESULT, 	//!< 戦闘リザルト 
//! ワールドマップ
	BGM_WMAP, 	//!< ワールドマップ 
//! エンディング「白紙の神」
	BGM_ENDING, 	//!< エンディング「白紙の神」 
//! タイトル
	BGM_TITLE, 	//!< タイトル 
	/// <summary>
	/// Num equals the label count: 18, counting NONE. Values follow declaration order, so a track
	/// added anywhere but just above Num renumbers every track after it.
	/// </summary>
	Num	
};
