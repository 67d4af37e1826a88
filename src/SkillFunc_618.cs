/*
 * Lifts a target, drops it onto a random cell and rebuilds battle state. TargetCheck allows only
 * targets that pass the base check, are size S1x1 and lack the no-move passive. On a hit,
 * SetSkillParam raises the model 20 units and picks a cell with GetRandomStopMap. It waits for the
 * camera, moves the map data, and lowers the model from 20 units above its new position. Then it
 * shakes the camera, plays an effect, and calls InitBattleChipAll(null) and SetZoc.
 */
using UnityEngine;
public class SkillFunc_618 : SkillFuncBase
{ 
	//----------------------------------------------
	// ターゲットのチェック
	//----------------------------------------------
	public override bool TargetCheck(CharaInfo pUse, CharaInfo pTarget, eTargetType override_type = eTargetType.NONE)
	{
		//ターゲットがいない
		if (pTarget == null) return(false);
		//ターゲットがNGか
		if (!base.TargetCheck(pUse, pTarget, override_type)) return (false);
		//ボスは対象外
		if (pTarget.GetParam(eCharaParam.CHARA_SIZE) != (int)eCharaSize.S1x1) return(false);
		//移動無効のパッシブをつけているか
		if(pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_625_ENEMY_PASSIVENOMOVE)) return(false);

		return(true);
	}

	//-------------------------------------
	// スキル発動
	//-------------------------------------
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag,  DamageInfo[] damage_info)
	{
		//ヒットしなかったので終了
		if (!hit_flag) yield break;

		//初期値
		m_StartPosition = pTarget.Model.GetPosition() ;
		m_TargetPosition = m_StartPosition;
		m_TargetPosition.y += 20.0f;
		//上に上がってから
		m_MovePath.SetTarget(m_StartPosition, m_TargetPosition, false, m_MoveSpeed);
		while (!m_MovePath.MoveUpdate(pTarget.Model.transform, false))
		{
			yield return null;
		}

		//移動できる先を探して
		MapInfo mov_point = Scene_Battle_Behaviour.R.battle.GetRandomStopMap(pTarget);

		//カメラ
		Scene_Battle_Behaviour.R.mapCamera.SetAttach(mov_point.x, mov_point.y) ;
		while( Scene_Battle_Behaviour.R.mapCamera.isMove( DF.CAMERA_MOVE_DISTANCE ) )
		{
			yield return 0 ;
		}
		// The map data moves only after the camera stops, and before the new model position is
		// read for the drop.
		Scene_Battle_Behaviour.R.battle.SetMapChara(pTarget, mov_point.x, mov_point.y) ;

		//………現在
		m_TargetPosition = pTarget.Model.GetPosition() ;
		m_StartPosition = m_TargetPosition ;
		m_StartPosition.y += 20.0f ;

		//引き上げて設置スタート
		m_MovePath.SetTarget(m_StartPosition, m_TargetPosition, false, m_MoveSpeed);
		while (!m_MovePath.MoveUpdate(pTarget.Model.transform, false))
		{
			yield return null;
		}
		
		//揺れる
		float val1 = 0.3f ;
		float val2 = 0.3f ;
		Scene_Battle_Behaviour.R.mapCamera.SetQuake( val1, val2, true ) ;
		
		//エフェクト発動
		pTarget.EffectPlay( EffectLabel.BTL_247_BODYSLUM2 , eEffecPos.BASE ) ;

		//アクションを全部インターセプトする
		Scene_Battle_Behaviour.R.battle.InitBattleChipAll(null);

		//Zocを再構築する
		Scene_Battle_Behaviour.R.battle.SetZoc();
	}

	/// <summary>
	/// Speed shared by the lift and drop paths; both position fields are rewritten before each path
	/// starts.
	/// </summary>
	private float m_MoveSpeed = 40f;
	private Vector3 m_StartPosition;
	private Vector3 m_TargetPosition;
}
