/*
 * Strips states from the target. Buffs are removed with a flag that is true only when user and
 * target have different unit types, and debuffs are always attempted. A message then reports which
 * kinds were removed. The AI and the score favour enemies with removable buffs and allies with
 * removable debuffs, at ten points per state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// 2022.08.16 ルフィナ　クレンジング　打撃　近距離　１　前方扇型　１０１％　敵のバフ削除　現系列統債務減消す　
public class SkillFunc_436 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info )
	{
		// ｎブランケ解除の処理
		bool buff = pTarget.RemoveBuffStateAll( pUse.s.UType != pTarget.s.UType );
		bool debuff = pTarget.RemoveDebuffStateAll();
		// When neither removal reports success, no message is shown.
		if( buff && debuff )pTarget.SetDamageView( StateLabel.MES_ALL_REMOVE );
		if( buff && !debuff )pTarget.SetDamageView( StateLabel.MES_BUFF_REMOVE );
		if( !buff && debuff )pTarget.SetDamageView( StateLabel.MES_DEBUFF_REMOVE );
		yield break;
	}
	
	public override bool GetAIUseCheck( CharaInfo pUse, CharaInfo pTarget )
	{
		if( pUse.s.UType != pTarget.s.UType && GetDeleateBuffNum( pTarget ) > 0 ) return true;
		if( pUse.s.UType == pTarget.s.UType && GetDeleateDebuffNum( pTarget ) > 0 ) return true;
		return false;
	}

	public override int GetBestScore( CharaInfo pUse, CharaInfo pTarget )
	{
		// 敵へのバフ攻撃ならおおいほどよい
		if( pUse.s.UType != pTarget.s.UType )
		{
			return GetDeleateBuffNum( pTarget ) * 10;;
		}

		if( pUse.s.UType == pTarget.s.UType )
		{
			return GetDeleateDebuffNum( pTarget ) * 10;;
		}

		return 0;
	}
}
