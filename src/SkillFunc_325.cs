/*
 * Revives a fallen ally: the target check accepts only a dead character on the user's side, and
 * the coroutine rolls against the revival chance held in m_ParamA, which the damage preview also
 * shows. Damage calculation is skipped, so the amount restored comes from damage_info[0].
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_325 : SkillFuncBase {
	/// <summary>
	/// ダメージ計算しない場合はtrue
	/// </summary>
	public override bool GetType_DamageFuncSkip(){ return true; }
	
	/// <summary>
	/// 復活確率
	/// </summary>
	public override int GetResurrectionPer(CharaInfo pTarget){ return m_ParamA; }
	
	/// <summary>
	/// ダメージテキスト用設定
	/// </summary>
	public override void AddDamageTest(UIDamageTest pDamageText, CharaInfo pUse, CharaInfo pTarget){
		pDamageText.SetAddParam(StateLabel.OTH_REVIVE, GetResurrectionPer(pTarget) );
	}

	/// <summary>
	/// 死んだ奴だけ
	/// </summary>
	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE){
		CharaInfo target = pTargetMap.GetCharaInfo(true);
		if( target == null ){ return false; }
		if( pUse.s.UType != target.s.UType ){ return false; }
		if( target.s.BattleFlag != eBattleChara.DEAD ){ return false; }
		return true;
	}
	
	/// <summary>
	/// 蘇生
	/// </summary>
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		// On a successful roll, the status is reset and the character is put back on the map
		// before HP is touched. On a failed roll, only a miss label appears.
		if( lorriMex.SingletonMonoBehaviour<lorriMex.RandomTableManager>.I.CheckRandomPercent(GetResurrectionPer(pTarget) ) ){
			pTarget.ResetStatus(false);
			pTarget.s.BattleFlag = eBattleChara.MAP;
			pTarget.SetDamageView(StateLabel.VIEW_HP_HEAL,damage_info[0].damage);
			// HP is zeroed first so that the revived HP comes only from the AddHP call below,
			// which adds the negated damage value.
			pTarget.s.HpNow = 0;
			pTarget.AddHP(-damage_info[0].damage);
			// Hate grows by the absolute amount, so the sign of the damage value does not matter
			// here.
			pUse.TmpHateAdd += Mathf.Abs(damage_info[0].damage);
			pTarget.SetStatusIcon();
		}else{
			pTarget.SetDamageView(StateLabel.VIEW_MISS);
		}
		yield break;
	}
}
