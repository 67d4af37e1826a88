/*
 * Adds one to the shared battle turn counter, shows a turn-added label on the target, then waits
 * while the target's turn-based states update.
 */
using System.Collections;
using lorriMex;

public class SkillFunc_335 : SkillFuncBase {
	public override IEnumerator SetSkillParam (CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info){
		SingletonMonoBehaviour<GlobalParam>.I.BattleTimeStatus.Turn ++;
		pTarget.SetDamageView(StateLabel.MES_TURN_ADD,0);
		yield return pTarget.UpdateStateTuenSub( eTurnType.TURN );
	}
}
