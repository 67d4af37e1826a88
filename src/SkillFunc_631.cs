/*
 * Moves the user along a path to the chosen cell before the skill resolves, using 20 when
 * move_speed is 0. It then updates the map data and, if FuncMove is set, BackX and BackY.
 * SetOneSkill_Target gives the target ONE_RES_DW of m_ParamB, of type ONE with a count of 1.
 */
using UnityEngine;
public class SkillFunc_631 : SkillFuncBase
{
	// 使用者を移動させる	
	public override bool GetType_UserMove()
	{
		return(true);
	}

	//個別スキルのターゲット
	public override void SetOneSkill_Target(CharaInfo pTarget)
	{
		pTarget.SetStateParam(StateLabel.ONE_RES_DW, m_ParamB, eTurnType.ONE, 1);
	}

	public override System.Collections.IEnumerator SetSkillParamBefore(CharaInfo pUse, MapInfo pTargetMap, float move_speed)
	{
		if (pTargetMap != null)
		{
			if (move_speed == 0f)
			{
				move_speed = 20f;
			}
			Vector3 pos = pUse.Model.GetPosition();
			Vector3 pos2 = Scene_Battle_Behaviour.R.battle.GetMapPosition(pTargetMap.x, pTargetMap.y);
			m_MovePath.SetTarget(pos, pos2, false, move_speed);
			yield return null;
			Scene_Battle_Behaviour.R.mapCamera.SetAttach(pUse);
			while (!m_MovePath.MoveUpdate(pUse.Model.transform, false))
			{
				yield return null;
			}
			Scene_Battle_Behaviour.R.battle.SetMapChara(pUse, pTargetMap.x, pTargetMap.y);
			if (pUse.s.FuncMove)
			{
				pUse.s.BackX = pTargetMap.x;
				pUse.s.BackY = pTargetMap.y;
			}
		}
	}
}
