/*
 * Moves the user to a chosen map cell before the skill resolves. It plans a path from the model's
 * position to the cell's world position, attaches the battle camera to the user and steps the path
 * once per frame until it finishes. It then records the cell as the user's place on the battle
 * map.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキル処理 575
/// アイテムからの呼び寄せ
/// </summary>
public class SkillFunc_575 : SkillFuncBase
{
	//移動系フラグ
	public override bool GetType_UserMove() { return( true ); }

	//使用前移動
	public override IEnumerator SetSkillParamBefore( CharaInfo pUse, MapInfo pTargetMap, float move_speed )
	{
		if( pTargetMap != null )
		{
			// A speed of zero falls back to 20.
			if( move_speed == 0 )
			{
				move_speed = 20f;
			}

			//指定の位置へ移動
			Vector3 p1 = pUse.Model.GetPosition();
			Vector3 p2 = Scene_Battle_Behaviour.R.battle.GetMapPosition( pTargetMap.x, pTargetMap.y );
			m_MovePath.SetTarget( p1, p2, false, move_speed );

			// One frame passes after SetTarget before the camera attaches and movement begins.
			yield return null;

			//カメラをアタッチ
			Scene_Battle_Behaviour.R.mapCamera.SetAttach( pUse );

			while( m_MovePath.MoveUpdate( pUse.Model.transform ) == false )
			{
				yield return null;
			}

			//移動後の位置を記憶する
			Scene_Battle_Behaviour.R.battle.SetMapChara( pUse, pTargetMap.x, pTargetMap.y );

			//キャラが自由に移動するならバックアップ（封印透明対応）
			if( pUse.s.FuncMove == true )
			{
				// Only characters with FuncMove set also store the cell as their back-up position.
				pUse.s.BackX = pTargetMap.x;
				pUse.s.BackY = pTargetMap.y;
			}
		}
	}
}
