/*
 * Moves an ally to the end of the action order. The target must be on the user's side, on the map,
 * not yet acted, and not already under the effect; the coroutine sets the state, then rebuilds the
 * order list and its display.
 */
using System.Collections;
using lorriMex;

public class SkillFunc_347 : SkillFuncBase {
	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE){
		CharaInfo target = pTargetMap.GetCharaInfo(true);
		if( target == null ){ return false; }
		if( !base.TargetCheck( pUse, target, override_type ) ){ return false; }
		//プレイヤー側
		if( pUse.s.UType != target.s.UType ){ return false; }
		//すでにスキル使って行動ずみ
		if( target.s.FuncActv ){ return false; }
		//もう使ってるのはダメ
		if( target.IsState(StateLabel.OTH_TIME_LEAP) ){ return false; }
		//出陣してるよ～
		if( target.s.BattleFlag == eBattleChara.MAP ){ return true; }
		return false;
	}
	
	/// <summary>
	/// 対象の行動順番を最後に
	/// </summary>
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		//最後に行動する状態にする
		pTarget.SetStateParam( StateLabel.OTH_TIME_LEAP, 1, eTurnType.TURN, 1 );

		// The order list is rebuilt after the state is set so that the new state is seen when the
		// list is built.
		SingletonMonoBehaviour<GlobalParam>.I.CreateBattleOrderList();
		Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();
		Scene_Battle_Behaviour.R.battle.SetMainColorPower();
		yield break;
	}
}
