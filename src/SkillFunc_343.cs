/*
 * Swaps places with a target character. The target must pass the base check, occupy one cell, and
 * not carry the passive that blocks being moved. After the swap, the user's back point follows
 * when FuncMove is set, and chips and zone of control are rebuilt.
 */
using System.Collections;
using UnityEngine;

public class SkillFunc_343 : SkillFuncBase {
	/// <summary>
	/// 入れ替えられる1マスのキャラだけ
	/// </summary>
	public override bool TargetCheck(CharaInfo pUse, CharaInfo pTarget, eTargetType override_type = eTargetType.NONE){
		if( !base.TargetCheck( pUse, pTarget, override_type ) ){ return false; }
		//誰かいない場合ダメ
		if( pTarget == null ){ return false; }
		//2マスはダメ
		if( pTarget.GetParam(eCharaParam.CHARA_SIZE) != 1 ){ return false; }
		//対象からのパッシブスキルで防がれてたらダメ
		if( pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_625_ENEMY_PASSIVENOMOVE) ){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// 対象と入れ替わる
	/// </summary>
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		//対象がいる
		int use_x = pUse.s.PosX;
		int use_y = pUse.s.PosY;
		int t_x = pTarget.s.PosX;
		int t_y = pTarget.s.PosY;
		Scene_Battle_Behaviour.R.battle.SetMapChara( pUse, t_x, t_y );
		Scene_Battle_Behaviour.R.battle.SetMapChara( pTarget, use_x, use_y );
		
		//攻撃追加時の基準点変更
		if( pUse.s.FuncMove ){
			pUse.s.BackX = t_x;
			pUse.s.BackY = t_y;
		}
		//チップ色変更
		Scene_Battle_Behaviour.R.battle.InitBattleChipAll();
		Scene_Battle_Behaviour.R.battle.SetZoc();
		yield break;
	}
}
