/*
 * Dismisses the caster's own elemental summon. Nothing happens unless the target has
 * OTH_ELEMENTAL_CHARA, is on the caster's side, and stores the caster's label. When all three
 * hold, the camera attaches and zooms to the target and waits, then the target's HP is set to zero
 * and a heal effect plays.
 */
using lorriMex;
using UnityEngine;
using System.Collections;

public class SkillFunc_471 : SkillFuncBase
{
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		//既に召喚しているキャラ召喚を消して
		if(pTarget.IsState(StateLabel.OTH_ELEMENTAL_CHARA) && pTarget.s.UType == pUse.s.UType
		&& pTarget.GetStateParamA(StateLabel.OTH_ELEMENTAL_CHARA) == (int)pUse.s.CLabel)
		{
			yield return WaitTime(0.5f);
			Scene_Battle_Behaviour.R.mapCamera.SetAttach(pTarget);
			//カメラを補正を変えて動かす
			Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom(eCameraZoom.Z1, 0.5f, 0.05f);
			yield return WaitTime(0.8f);
			// BlockGatsu is set before HP drops to zero.
			pTarget.BlockGatsu = true;
			pTarget.s.HpNow = 0;
			pTarget.EffectPlay(EffectLabel.BTL_049_HEAL_CURE2, eEffecPos.BASE);
		}
	}
}
