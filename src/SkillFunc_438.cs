/*
 * Moves pTarget to the chosen cell with a fade-out, a camera pan and a fade-in. TargetCheck only
 * accepts a cell holding a character of size 1 that lacks the no-move passive, and whose map
 * object, if any, allows movement. After the character is placed, action chips and ZOC are rebuilt
 * so that later moves see the new position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using lorriMex;

// テレポ！ランダム１マス移動
// 2022.08.24 メルミ　メルミから　転移　範囲内小キャラ１の後方へ　対象を瞬時に移動させる　使っても後方にマスも遮蔽物グリッドもなし
public class SkillFunc_438 : SkillFuncBase
{
	public override bool GetType_TargetToCharaAndGround()
	{
		return true;
	}


	public override bool TargetCheck( CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE )
	{
		// キャラ存在しない場合は、false
		CharaInfo pChara = pTargetMap.GetCharaInfo( true );
		if( pChara == null ) return false;


		// 向かいが移動除外セルだったらNG
		MapObjectInfo pMapObjectInfo = Scene_Battle_Behaviour.R.battle.GetMapObject( pTargetMap.x, pTargetMap.y );
		
		if( pMapObjectInfo != null )
		{
			// マップオブジェ属性にあわせてNG時は、移動先不可
			MapObject pMapObject = ExcelDBController.GetData( pMapObjectInfo.label );
			if( pMapObject != null )
			{
				if( pMapObject.MoveOk == false ) return false;
			}
		}

		// 対象のキャラサイズ保味
		if( pChara.GetParam( eCharaParam.CHARA_SIZE ) != 1 ) return false; 

		// 移動できないキャラはNG
		if( pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_625_ENEMY_PASSIVENOMOVE ) == true ) return false;



		return true;
	}



	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, MapInfo pTargetMap )
	{
		// 向いた向きによって参照マス替えるのでどちらでもOK状態
		Scene_Battle_Behaviour.R.mapCamera.SetAttach( pTarget );								// カメラをキャラに追従させる
		pTarget.EffectPlay( EffectLabel.BTL_153_TELEPORT_OUT, eEffecPos.BASE ); 	// 消えるエフェクト
		// Alpha fades from 1 to 0 over 0.4 seconds, which matches the wait that follows.
		pTarget.easingLerpScpAlpha.SetParam( 1.0f, 0.0f, 0.4f, EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType.EaseOut );
		yield return WaitTime( 0.4f );								// 消える時間分待つ

		Scene_Battle_Behaviour.R.mapCamera.SetAttach( pTargetMap.x, pTargetMap.y  );			// カメラを移動先に追従させる
		// Yields one frame at a time while isMove reports true, then pauses a further 0.5 seconds.
		while( Scene_Battle_Behaviour.R.mapCamera.isMove( DF.CAMERA_MOVE_DISTANCE ) == true )
			yield return null;
		yield return WaitTime( 0.5f );								// 移動する時間分待つ

		pTargetMap.EffectPlay( EffectLabel.BTL_154_TELEPORT_IN, 0.1f ); 	// 出現エフェクト
		// The character is placed while still invisible, then faded back in from 0 to 1.
		Scene_Battle_Behaviour.R.battle.SetMapChara( pTarget, pTargetMap.x, pTargetMap.y );	// マップ上にキャラを移動
		pTarget.easingLerpScpAlpha.SetParam( 0.0f, 1.0f, 0.4f, EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType.EaseOut );
		yield return WaitTime( 0.4f );								// 出現する時間分待つ

		Scene_Battle_Behaviour.R.battle.InitBattleChipAll();							// 移動が終わったので行動チップクリア
		Scene_Battle_Behaviour.R.battle.SetZoc();										// ゾッククリア
	}

}
