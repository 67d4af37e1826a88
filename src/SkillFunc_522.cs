/*
 * Moves the user's model along a path to the chosen map cell as a coroutine, then places the user
 * at that cell on the battle map. GetType_UserMove answers true for this skill.
 */
using lorriMex;
using System.Collections;
using UnityEngine;

public class SkillFunc_522 : SkillFuncBase
{
	public override bool GetType_UserMove()
	{
		return true;
	}

	//移動先を設定する
	public override IEnumerator SetSkillParamBefore( CharaInfo pUse, MapInfo pTargetMap , float move_speed )
	{
		// A null target map ends the coroutine with no movement. A move_speed of 0 falls back to
		// 20, and any other value is used as given.
		if( pTargetMap != null )
		{
			if( move_speed == 0f )
			{
				move_speed = 20f;
			}
			Vector3 vStart = pUse.Model.GetPosition();
			Vector3 vEnd = Scene_Battle_Behaviour.R.battle.GetMapPosition( pTargetMap.x, pTargetMap.y );
			m_MovePath.SetTarget( vStart, vEnd, false, move_speed, 0.0f );

			// One frame passes after SetTarget. The camera then attaches to the user, and
			// MoveUpdate is polled each frame until it returns true.
			yield return null;
			Scene_Battle_Behaviour.R.mapCamera.SetAttach( pUse );
			while( !m_MovePath.MoveUpdate( pUse.Model.transform, false ) )
			{
				yield return null;
			}
			// The user is set on the map cell only after the path finishes. When FuncMove is set,
			// BackX and BackY also take the new cell.
			Scene_Battle_Behaviour.R.battle.SetMapChara( pUse, pTargetMap.x, pTargetMap.y, true );
			if( pUse.s.FuncMove )
			{
				pUse.s.BackX = pTargetMap.x;
				pUse.s.BackY = pTargetMap.y;
			}
		}
	}
}
