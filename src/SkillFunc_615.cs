/*
 * Moves the user to the chosen cell before the skill resolves. The model follows a path from its
 * position to the cell's map position while the camera follows it, and after arrival the map data
 * is updated. A move_speed of 0 falls back to 20, and a null cell does nothing.
 */
using UnityEngine;
public class SkillFunc_615 : SkillFuncBase
{
	//============================================================
	// 使用者を移動させる	
	//============================================================
	public override bool GetType_UserMove()
	{
		return (true);
	}

	public override System.Collections.IEnumerator SetSkillParamBefore(CharaInfo pUse, MapInfo pTargetMap, float move_speed)
	{
		if (pTargetMap != null)
		{
			if (move_speed == 0) move_speed = 20f;

			Vector3 v1 = pUse.Model.GetPosition();
			Vector3 v2 = Scene_Battle_Behaviour.R.battle.GetMapPosition(pTargetMap.x, pTargetMap.y);
			m_MovePath.SetTarget(v1, v2, false, move_speed);

			yield return null;

			// カメラ
			Scene_Battle_Behaviour.R.mapCamera.SetAttach(pUse);

			while (!m_MovePath.MoveUpdate(pUse.Model.transform, false))
			{
				yield return null;
			}

			//設置場所とマップデータを変更する
			Scene_Battle_Behaviour.R.battle.SetMapChara(pUse, pTargetMap.x, pTargetMap.y);
			// When FuncMove is set, BackX and BackY also take the new cell.
			if (pUse.s.FuncMove)
			{
				pUse.s.BackX = pTargetMap.x;
				pUse.s.BackY = pTargetMap.y;
			}
		}
	}
}
