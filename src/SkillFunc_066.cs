/*
 * Moves the user onto the chosen target tile before the skill resolves. SetSkillParamBefore does
 * nothing for a null tile. Otherwise it moves the model along m_MovePath one frame at a time with
 * the camera attached, then records the user at the new tile on the battle map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//ターゲットを選択すると、そのターゲットのいるマスに一瞬で直結移動する
public class SkillFunc_066 : SkillFuncBase
{
	//ユーザーの位置を変更するなら

	public override bool	GetType_UserMove()
	{
		return true;
	}

	public override IEnumerator	SetSkillParamBefore( CharaInfo pUse , MapInfo pTargetMap , float move_speed )
	{
		if( pTargetMap != null )
		{
			// A move_speed of 0 falls back to 20.
			if (move_speed == 0)  move_speed = 20.0f;

			//移動
			Vector3 source_pos = pUse.Model.GetPosition();
			Vector3 target_pos = Scene_Battle_Behaviour.R.battle.GetMapPosition( pTargetMap.x , pTargetMap.y );
			m_MovePath.SetTarget( source_pos , target_pos , false , move_speed );
			yield return null;

			Scene_Battle_Behaviour.R.mapCamera.SetAttach( pUse );
			while( m_MovePath.MoveUpdate( ( ( Component )pUse.Model ).transform , false ) == false )
			{
					yield return null;
			}

			Scene_Battle_Behaviour.R.battle.SetMapChara( pUse , pTargetMap.x , pTargetMap.y );

			//動いた後が戻っても使える元の位置にする
			if( pUse.s.FuncMove )
			{
				// These fields are updated only when FuncMove is set, so the stored back position
				// then becomes the new tile.
				pUse.s.BackX = pTargetMap.x;
				pUse.s.BackY = pTargetMap.y;
			}

		}
	}
}
