/*
 * Drives one battle character's on-map presentation and grid movement. The HP bar is scaled
 * against the highest hate among visible characters on the same side. Effect anchors resolve to
 * attach points, and animation triggers are packed into m_AnimationParam. UpDateModel runs every
 * frame to apply easings, sway, damage shake and look-direction turns. Movement starts in
 * SetMoveTarget, which runs the path search over each waypoint; _CreateMoveList turns the result
 * into parallel m_MoveList/m_DirectList queues and prunes corners. _MoveSeqUpdate then walks the
 * states MOVE, MOVE_END, optional DAMAGE/DAMAGE_WAIT/DEAD, MOVE_NEXT and NONE, calling _SetMovePos
 * for each step.
 */
using UnityEngine;
using InControl;
using System;

public partial class CharaInfo
{
	/// <summary>
	/// Shows or hides this character's HP bar on the map. A null model or missing bar controller
	/// returns without touching the bar. A character that is not MAP or DEAD, is at an off-map
	/// position, or has no map cell gets the bar turned off.
	/// </summary>
	public void HpBarDrawMap( int max_hate = -1 ) // Battle_Behaviourのみから.
	{
		if( Model == null )								{ return; }
		if( Model.hpBarController == null )				{ return; }

		// -1 is the sentinel for "not supplied". A caller drawing several bars can compute the
		// maximum once with GetMaxHate and pass it in, avoiding one scan per bar.
		if( max_hate == -1 )
		{
			max_hate = GetMaxHate();
		}

		if( s.BattleFlag != eBattleChara.MAP &&
			s.BattleFlag != eBattleChara.DEAD )			{ HpBarSetActive( false ); return; }

		// The off-map markers are both coordinates at -1 or both at -2. A single -1 coordinate
		// passes this check.
		if( s.PosX == -1 && s.PosY == -1 )				{ HpBarSetActive( false ); return; }
		if( s.PosX == -2 && s.PosY == -2 )				{ HpBarSetActive( false ); return; }

		if( Scene_Battle_Behaviour.R.battle.GetMapData( this ) == null )
		{
			HpBarSetActive( false ); return;
		}

		Model.hpBarController.SetParam( this, max_hate );
	}

	/// <summary>
	/// Scans only this character's own side and keeps the largest Hate among characters that pass
	/// the same filters HpBarDrawMap uses. Example: visible hates 3, 7 and 5 give 7. With no
	/// visible characters, negative hates only, or a UType that is neither PLAYE nor ENEMY, the
	/// result stays 0.
	/// </summary>
	public int GetMaxHate()
	{
		int max_hate = 0;

		if( s.UType == eUType.PLAYE )
		{
			for( int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i ++ )
			{
				CharaInfo chara = GlobalParam.I.BattlePlayerList[ i ];
				if( chara == null )									{ continue; }
				if( chara.Model == null )							{ continue; }
				if( chara.Model.hpBarController == null )			{ continue; }

				if( chara.s.BattleFlag != eBattleChara.MAP &&
					chara.s.BattleFlag != eBattleChara.DEAD )		{ continue; }
				if( chara.s.PosX == -1 && chara.s.PosY == -1 )		{ continue; }
				if( chara.s.PosX == -2 && chara.s.PosY == -2 )		{ continue; }

				if( max_hate < chara.s.Hate ) { max_hate = chara.s.Hate; }
			}
		}

		if( s.UType == eUType.ENEMY )
		{
			for( int i = 0; i < GlobalParam.I.EnemyList.Count; i ++ )
			{
				CharaInfo enemy = GlobalParam.I.EnemyList[ i ];
				if( enemy == null )									{ continue; }
				if( enemy.Model == null )							{ continue; }
				if( enemy.Model.hpBarController == null )			{ continue; }

				if( enemy.s.BattleFlag != eBattleChara.MAP &&
					enemy.s.BattleFlag != eBattleChara.DEAD )		{ continue; }
				if( enemy.s.PosX == -1 && enemy.s.PosY == -1 )		{ continue; }
				if( enemy.s.PosX == -2 && enemy.s.PosY == -2 )		{ continue; }

				if( max_hate < enemy.s.Hate ) { max_hate = enemy.s.Hate; }
			}
		}

		return max_hate;
	}

	/// <summary>
	/// BASE, BODY_OF and TOP_OF all return the model root. Their height offsets are added later by
	/// FindPosition, not here. The remaining labels map to named attach points, and any other label
	/// gives null.
	/// </summary>
	public GameObject FindObject( eEffecPos posLabel )
	{
		if( Model == null )
		{
			return null;
		}

		if( posLabel == eEffecPos.BASE ||
			posLabel == eEffecPos.BODY_OF ||
			posLabel == eEffecPos.TOP_OF )
		{
			return Model.gameObject;
		}
		if( posLabel == eEffecPos.R_HAND ) { return Model.GetAttachPointObject( Chara3D_AttachPoint.attach_R ); }
		if( posLabel == eEffecPos.L_HAND ) { return Model.GetAttachPointObject( Chara3D_AttachPoint.attach_L ); }
		if( posLabel == eEffecPos.BODY ) { return Model.GetAttachPointObject( Chara3D_AttachPoint.root_2 ); }
		if( posLabel == eEffecPos.TOP ) { return Model.GetAttachPointObject( Chara3D_AttachPoint.face ); }
		if( posLabel == eEffecPos.HEAD ) { return Model.GetAttachPointObject( Chara3D_AttachPoint.jaw ); }
		return null;
	}

	/// <summary>
	/// -1.0f marks "no override". SetAnime then falls back to DF.RUN_NORMAL or DF.RUN_DEAD.
	/// </summary>
	public void InitRunSpeed()
	{
		m_RunSpeed_Normal			= -1.0f;
		m_RunSpeed_Dying			= -1.0f;
	}

	public void SetRunSpeed( float run_speed, float dying_run_speed )
	{
		m_RunSpeed_Normal			= run_speed;
		m_RunSpeed_Dying			= dying_run_speed;
	}

	/// <summary>
	/// The guard flag is always pushed to the model. The animation-change trigger fires only while
	/// HpNow is above 0.
	/// </summary>
	public void SetIsGuard()
	{
		if( Model == null ) { return; }
		Model.SetIsGuard( s.isDeffence );

		if( s.HpNow > 0 )
		{
			Model.SetTriggerAnimChange();
		}
	}

	/// <summary>
	/// Builds the full animation parameter set and hands it to the model. Passing attack_type 0
	/// reuses the type stored by SetAttackType. The idle type is overwritten in order, and the last
	/// write wins. Dying sets DYING. While a script is active, a hidden equip renderer sets NORMAL,
	/// and event view then sets EVENT. Example: a dying character in event view during a script
	/// ends with EVENT.
	/// </summary>
	public void SetAnime( eAnimatorTrigger CharaAnime, int attack_type = 0, int event_type = 0 )
	{
		// Run speed is only chosen for TriggerRun. Every other trigger carries DF.RUN_NORMAL.
		// Dying characters use the dying override, or DF.RUN_DEAD when that override is -1.
		float run_speed = DF.RUN_NORMAL;
		if( CharaAnime == eAnimatorTrigger.TriggerRun )
		{
			if( isDying() == true )
			{
				if( m_RunSpeed_Dying != -1.0f )		{ run_speed = m_RunSpeed_Dying; }
				if( m_RunSpeed_Dying == -1.0f )		{ run_speed = DF.RUN_DEAD; }
			}
			else
			{
				if( m_RunSpeed_Normal != -1.0f )	{ run_speed = m_RunSpeed_Normal; }
				if( m_RunSpeed_Normal == -1.0f )	{ run_speed = DF.RUN_NORMAL; }
			}
		}

		if( attack_type == 0 ) { attack_type = (int)m_AttackType; }

		m_AnimationParam.AnimName			= CharaAnime;
		m_AnimationParam.AttackType			= (AnimeTypeLabel)attack_type;
		m_AnimationParam.IdleType			= m_IdleType;
		m_AnimationParam.EventType			= event_type;
		m_AnimationParam.isDying			= isDying();
		// isDown is true only for player characters flagged DEAD; enemies never get it.
		m_AnimationParam.isDown				= s.UType == eUType.PLAYE && s.BattleFlag == eBattleChara.DEAD;
		m_AnimationParam.isGuard			= isGuard();
		m_AnimationParam.AttackRotation		= m_AttackRotation;
		m_AnimationParam.RunSpeed			= run_speed;
		m_AnimationParam.AnimatorSpeed		= m_AnimationSpeed;

		if( isDying() == true ) { m_AnimationParam.IdleType = eEquipIdle.DYING; }

		if( ScpManager.IsActive() == true && ScpManager.I.isEnable() == true )
		{
			if( Model != null && Model.GetEquipRendererEnable() == false ) { m_AnimationParam.IdleType = eEquipIdle.NORMAL; }
			if( m_EventViewFlag == true ) { m_AnimationParam.IdleType = eEquipIdle.EVENT; }
		}

		
		if( Model != null ) { Model.SetAnimation( m_AnimationParam ); }
	}

	public void SetAnimationSpeed( float animation_speed )
	{
		m_AnimationSpeed					= animation_speed;
	}

	/// <summary>
	/// Attach-point labels return that object's world position. If the object is missing, an error
	/// is logged and the label falls back to BASE. The BASE-group labels start from the model
	/// position and add a per-model height offset. Index 0 is used normally and index 1 while
	/// dying. Example: BODY_OF with BodyOffset {1.2, 0.5} on a dying character raises y by 0.5.
	/// </summary>
	public Vector3 FindPosition( eEffecPos posLabel = eEffecPos.BASE )
	{
		if( posLabel == eEffecPos.R_HAND ||
			posLabel == eEffecPos.L_HAND ||
			posLabel == eEffecPos.HEAD ||
			posLabel == eEffecPos.BODY ||
			posLabel == eEffecPos.TOP )
		{
			GameObject obj = FindObject( posLabel );

			if( obj != null )							{ return obj.transform.position; }

			Debug.LogError( posLabel.ToString() + " is none" );
			posLabel = eEffecPos.BASE;
		}

		if( posLabel == eEffecPos.BASE ||
			posLabel == eEffecPos.BODY_OF ||
			posLabel == eEffecPos.TOP_OF )
		{
			Vector3 vec_pos = Model.GetPosition();
			CharaModel pmodel = ExcelDBController.GetData( (CharaModelLabel)GetParam( eCharaParam.CHARA_MODEL ) );

			if( posLabel == eEffecPos.BODY_OF )
			{
				vec_pos.y += pmodel.BodyOffset[ isDying() == true ? 1 : 0 ];
			}
			if( posLabel == eEffecPos.TOP_OF )
			{
				vec_pos.y += pmodel.TopOffset[ isDying() == true ? 1 : 0 ];
			}
			return vec_pos;
		}

		return Vector3.zero;
	}

	public void SetStatusIcon()
	{
		if( Model == null )								{ return; }
		// Every icon is cleared first, so only states still active after this call are shown.
		Model.statusIconController.SetDisable();

		for( StateLabel label = StateLabel.NONE; label < StateLabel.MAX; label ++ )
		{
			if( IsState( label ) == false ) { continue; }

			// Only BAD_DEAD_COUNT and OTH_DEAD produce icons here, each with its remaining turn
			// count. Other active states are skipped.
			if( label == StateLabel.BAD_DEAD_COUNT )
			{
				Model.statusIconController.AddIconNo( label, GetStateTurn( label ) );
			}
			if( label == StateLabel.OTH_DEAD )
			{
				Model.statusIconController.AddIconNo( label, GetStateTurn( label ) );
			}
		}
	}

	/// <summary>
	/// Per-frame model update. It does nothing when either grid coordinate is -1; note this is an
	/// "or", unlike the "and" checks in HpBarDrawMap. The order of steps matters because later
	/// steps overwrite shared model state.
	/// </summary>
	public void UpDateModel( float delta_time )
	{
		if( Model == null )								{ return; }
		if( s.PosX == -1 || s.PosY == -1 )				{ return; }

		// 透明度 ============================================================.
		{
			if( easingLerpScpAlpha.IsSetParam() == true &&
				easingLerpScpAlpha.IsAnimation() == true )
			{
				float set_alpha = easingLerpScpAlpha.Lerp( delta_time );
				Model.SetAlpha( set_alpha );
			}

			// The dead-fade easing runs after the script easing, so when both animate in the same
			// frame the dead alpha is the one left on the model.
			if( easingLerpDeadAlpha.IsSetParam() == true &&
				easingLerpDeadAlpha.IsAnimation() == true )
			{
				float set_alpha = easingLerpDeadAlpha.Lerp( delta_time );
				Model.SetAlpha( set_alpha );
			}
		}

		// 向き ==============================================================.
		{
			if( easingLerpScpRot.IsSetParam() == true && easingLerpScpRot.IsAnimation() == true )
			{
				float set_rot = easingLerpScpRot.Lerp( delta_time );
				SetDirect( set_rot );
			}
		}

		// 待機モーション.
		if( m_SweiWait > 0.0f )
		{
			// A positive m_SweiWait acts as a running timer. The sway offset starts only after it
			// passes DF.SWAY_WAIT. When the sway easing ends, the timer is reset to 0 and the
			// offset cleared, which stops sway until something sets the timer positive again.
			m_SweiWait += delta_time;

			if( m_SweiWait > DF.SWAY_WAIT )
			{
				Vector2 set_vec = m_EasingLerpSway.Lerp( delta_time );
				m_AddPosition.x = set_vec.x;
				m_AddPosition.y = 0.0f;
				m_AddPosition.z = set_vec.y;
				Model.SetAddPosition( m_AddPosition );

				if( m_EasingLerpSway.IsAnimation() == false )
				{
					m_SweiWait = 0.0f;
					Model.SetAddPosition( Vector3.zero );
				}
			}
		}

		// ダメージ.
		if( DamegeViewTime > 0.0f )
		{
			// m_AddPosition is shared with the sway step. While damage time remains, this block
			// rebuilds it from zero, so the shake replaces any sway offset for that frame.
			m_AddPosition.x = 0.0f;
			m_AddPosition.y = 0.0f;
			m_AddPosition.z = 0.0f;

			DamegeViewTime -= delta_time;

			// Random.Range with int arguments excludes the upper bound, so each axis jitters by
			// 0.00 to 0.19 units.
			float move_x = UnityEngine.Random.Range( 0, 20 ) / 100.0f;
			float move_y = UnityEngine.Random.Range( 0, 20 ) / 100.0f;

			// On the frame the timer runs out, no jitter is added. The zero offset is still sent
			// below, which returns the model to rest.
			if( DamegeViewTime > 0.0f )
			{
				if( DamegeDirect == eDirect.U )
				{
					m_AddPosition.x += move_x;
					m_AddPosition.z -= move_y;
				}
				else if( DamegeDirect == eDirect.R )
				{
					m_AddPosition.x += move_x;
					m_AddPosition.z += move_y;
				}
				else if( DamegeDirect == eDirect.D )
				{
					m_AddPosition.x -= move_x;
					m_AddPosition.z += move_y;
				}
				else if( DamegeDirect == eDirect.L )
				{
					m_AddPosition.x -= move_x;
					m_AddPosition.z -= move_y;
				}
			}

			Model.SetAddPosition( m_AddPosition );
		}

		// Both look updaters drive the same m_EasingLerpRot, so only one of them should be active
		// at a time.
		_UpdateAnimationLookDirect( delta_time );
		_UpdateAnimationLookPos( delta_time );

		_UpdateDamage( delta_time );

		Model.Update_Color();

		_ArrowMoveUpdate();
	}

	public void InitAttackType()
	{
		// Clears both the model's attack effect and the stored hit effect.
		Model.SetAttackEffect( EffectLabel.NONE );
		m_HitEffect						= EffectLabel.NONE;
	}

	/// <summary>
	/// Picks an attack-type slot from def_type and stores the weapon's attack type and idle type.
	/// EQUIP_ATTACK1 to 4 map to slots 0 to 3, and EQUIP_ATTACK5 and any other label map to slot 0.
	/// A shield slot holding equipment whose type is not SILD sets hip_sild. That moves
	/// EQUIP_ATTACK1 to slot 4 and forces the DOUBLE idle.
	/// </summary>
	public void SetAttackType( AnimeTypeLabel def_type, bool hit_effect = true )
	{
		Equip equip				= GetEquipDB( eEquipSlot.WEAPON );
		Equip shield			= GetEquipDB( eEquipSlot.SHIELD );

		bool hip_sild			= shield != null && shield.EquipLabel != EquipLabel.NONE && shield.EquipType != EquipTypeLabel.SILD;

		// 装備の攻撃タイプ.
		int type_num = 0;

		if( def_type == AnimeTypeLabel.EQUIP_ATTACK1 ) { type_num = 0; }
		if( def_type == AnimeTypeLabel.EQUIP_ATTACK2 ) { type_num = 1; }
		if( def_type == AnimeTypeLabel.EQUIP_ATTACK3 ) { type_num = 2; }
		if( def_type == AnimeTypeLabel.EQUIP_ATTACK4 ) { type_num = 3; }
		if( def_type == AnimeTypeLabel.EQUIP_ATTACK5 ) { type_num = 0; }
		if( def_type == AnimeTypeLabel.EQUIP_ATTACK1 )
		{
			if( hip_sild == true ) { type_num = 4; }
		}

		m_AttackType					= equip.EquipAttackType[ type_num ];
		m_IdleType						= equip.EquipIdle;
		if( hip_sild == true )			{ m_IdleType = eEquipIdle.DOUBLE; }

		// With hit_effect false, the attack and idle types are still updated; only the effects are
		// cleared.
		if( hit_effect == false ) { InitAttackType(); return; }

		CharaTribeLabel tribe_label		= (CharaTribeLabel)GetParam( eCharaParam.TRIBE );
		// The use-effect table is chosen by tribe, and any tribe other than DOG, CAT or LIZ uses
		// the DOG table. The hit effect does not depend on tribe.
		if( tribe_label == CharaTribeLabel.DOG ) { Model.SetAttackEffect( equip.UseEftDog[ type_num ] ); }
		else if( tribe_label == CharaTribeLabel.CAT ) { Model.SetAttackEffect( equip.UseEftCat[ type_num ] ); }
		else if( tribe_label == CharaTribeLabel.LIZ ) { Model.SetAttackEffect( equip.UseEftLiz[ type_num ] ); }
		else { Model.SetAttackEffect( equip.UseEftDog[ type_num ] ); }
		m_HitEffect						= equip.HitEft[ type_num ];
	}

	// return AttackTypeNum.
	public int SetAttackType_Fist( CharaInfo pChara, AnimeTypeLabel def_type, bool hit_effect )
	{
		// Uses the fixed no-weapon equipment entry. BARE_HAND_01 to 03 map to slots 1 to 3, and
		// anything else maps to slot 0. The tribe comes from pChara, not from this character.
		// Unlike SetAttackType, this leaves m_AttackType, m_IdleType and m_HitEffect untouched.
		// The return value is the attack type read from the attack-type data for that slot.
		Equip equip				= ExcelDBController.GetData( EquipLabel.EQUIP_NOWEAPON );

		// 装備の攻撃タイプ.
		var type_num = 0;

		if( def_type == AnimeTypeLabel.BARE_HAND_01 ) { type_num = 1; }
		if( def_type == AnimeTypeLabel.BARE_HAND_02 ) { type_num = 2; }
		if( def_type == AnimeTypeLabel.BARE_HAND_03 ) { type_num = 3; }

		if( hit_effect == false ) { Model.SetAttackEffect( EffectLabel.NONE ); }
		else
		{
			CharaTribeLabel tribe_label		= (CharaTribeLabel)pChara.GetParam( eCharaParam.TRIBE );
			if( tribe_label == CharaTribeLabel.DOG ) { Model.SetAttackEffect( equip.UseEftDog[ type_num ] ); }
			else if( tribe_label == CharaTribeLabel.CAT ) { Model.SetAttackEffect( equip.UseEftCat[ type_num ] ); }
			else if( tribe_label == CharaTribeLabel.LIZ ) { Model.SetAttackEffect( equip.UseEftLiz[ type_num ] ); }
			else { Model.SetAttackEffect( equip.UseEftDog[ type_num ] ); }
		}

		return ExcelDBController.GetData( equip.EquipAttackType[ type_num ] ).AttackType;
	}

	public AnimeTypeLabel GetAttackType()
	{
		return m_AttackType;
	}

	public void SetAttackRotation( float set_rotation )
	{
		m_AttackRotation					= set_rotation;
	}

	public void SetEventViewMode( bool flag )
	{
		m_EventViewFlag						= flag;
	}

	/// <summary>
	/// Starts an eased turn to a cardinal direction along the shorter way around. Example: from 350
	/// to 10, discount_a is 340 and discount_b is 20, so the turn ends at 370 instead of 10. From
	/// 30 to 10, discount_a is 20 and the turn ends at 10. A tie turns the negative way. The Back
	/// easing overshoots slightly before settling.
	/// </summary>
	public void SetAnimationLookDirect( eDirect set_direct, float rot_time = 0.25f )
	{
		if( GetParam( eCharaParam.MOVE_TYPE ) == (int)eMoveType.OBJECT ) { return; }	// アイテム特殊.
		
		float now_rot				= GetDirectAngle();
		float set_rot				= DF.GetDirectRot( set_direct );

		if( now_rot == set_rot ) { return; }

		float discount_a			= now_rot - set_rot;
		// Both differences are wrapped into 0 to 360 by repeated addition, so each is a
		// non-negative distance in one turning sense.
		for( ; discount_a < 0.0f; discount_a += 360.0f );

		float discount_b			= set_rot - now_rot;
		for( ; discount_b < 0.0f; discount_b += 360.0f );

		if( discount_a <= discount_b ) { m_EasingLerpRot.SetParam( now_rot, now_rot - discount_a, rot_time, lorriMex.EasingLerps.EasingLerpsType.Back, lorriMex.EasingLerps.EasingInOutType.EaseOut ); }
		if( discount_a > discount_b ) { m_EasingLerpRot.SetParam( now_rot, now_rot + discount_b, rot_time, lorriMex.EasingLerps.EasingLerpsType.Back, lorriMex.EasingLerps.EasingInOutType.EaseOut ); }

		m_LookDirect				= set_direct;
		m_LookDirectActive			= true;
	}

	/// <summary>
	/// Turns toward a grid cell without changing s.Direct or m_LookDirect. The final angle is
	/// whatever the easing ends on, since _UpdateAnimationLookPos does not snap to a cardinal
	/// direction.
	/// </summary>
	public void SetAnimationLookPos( int x, int y, float rot_time = 0.25f )
	{
		if( x == s.PosX && y == s.PosY ) { return; }		// なにもない.
		if( GetParam( eCharaParam.MOVE_TYPE ) == (int)eMoveType.OBJECT ) { return; }	// アイテム特殊.

		float now_rot				= GetDirectAngle();

		float dif_x					= x - s.PosX;
		float dif_y					= y - s.PosY;
		float angle					= Mathf.Atan2( dif_y, dif_x ) * Mathf.Rad2Deg;

		// ある意味unity特殊かも.
		float set_rot				= 360.0f - angle + 90.0f;

		for( ; set_rot < 0.0f; set_rot += 360 );
		for( ; set_rot >= 360.0f; set_rot -= 360 );

		if( now_rot == set_rot ) { return; }

		float discount_a			= now_rot - set_rot;
		for( ; discount_a < 0.0f; discount_a += 360.0f );

		float discount_b			= set_rot - now_rot;
		for( ; discount_b < 0.0f; discount_b += 360.0f );

		if( discount_a <= discount_b ) { m_EasingLerpRot.SetParam( now_rot, now_rot - discount_a, rot_time, lorriMex.EasingLerps.EasingLerpsType.Back, lorriMex.EasingLerps.EasingInOutType.EaseOut ); }
		if( discount_a > discount_b ) { m_EasingLerpRot.SetParam( now_rot, now_rot + discount_b, rot_time, lorriMex.EasingLerps.EasingLerpsType.Back, lorriMex.EasingLerps.EasingInOutType.EaseOut ); }

		m_LookDirectPosActive			= true;
	}

	/// <summary>
	/// While the easing runs, each frame applies its angle. When it ends, the enum direction is
	/// written into s.Direct and applied again as a direction, so the character ends facing exactly
	/// that cardinal direction even if the eased angle fell past 360.
	/// </summary>
	private void _UpdateAnimationLookDirect( float delta_time )
	{
		if( m_LookDirectActive == false ) { return; }
		if( m_EasingLerpRot.IsSetParam() == false ) { return; }

		if( m_EasingLerpRot.IsAnimation() == true )
		{
			SetDirect( m_EasingLerpRot.Lerp( delta_time ) );
		}
		else
		{
			m_EasingLerpRot.Stop();

			s.Direct				= m_LookDirect;

			SetDirect( m_LookDirect, true );	// 角度では整数値ではない方向があるかもしれないので.

			m_LookDirectActive		= false;
		}
	}

	/// <summary>
	/// Same flow as the direct version, but on finish it only stops the easing and clears its flag.
	/// The last eased angle stays as the facing.
	/// </summary>
	private void _UpdateAnimationLookPos( float delta_time )
	{
		if( m_LookDirectPosActive == false ) { return; }
		if( m_EasingLerpRot.IsSetParam() == false ) { return; }

		if( m_EasingLerpRot.IsAnimation() == true )
		{
			SetDirect( m_EasingLerpRot.Lerp( delta_time ) );
		}
		else
		{
			m_EasingLerpRot.Stop();

			m_LookDirectPosActive		= false;
		}
	}

	private void SetMoveSeq( eMoveSeq seq )
	{
		m_MoveSeq					= seq;
	}

	/// <summary>
	/// Advances the per-step movement state machine and returns true when the whole move is over.
	/// The state checks run one after another in the same call, so one call can pass through
	/// several states. For example, MOVE_END sets MOVE_NEXT, which then starts the next step
	/// immediately. A false return means the move is still moving or waiting on a trap or death.
	/// </summary>
	private bool _MoveSeqUpdate( float delta_time, bool scp_chara )
	{
		if( m_MoveSeq == eMoveSeq.MOVE )
		{
			// A zero m_MoveTimeMax means no step is in progress, so the sequence ends at once.
			if( m_MoveTimeMax == 0.0f )
			{
				SetMoveSeq( eMoveSeq.NONE );
				return true;
			}

			// With skip on, the step is run repeatedly until it reaches MOVE_END, finishing it
			// within one frame.
			if( m_MoveSkip == true )
				while( m_MoveSeq == eMoveSeq.MOVE ) { _MoveSeqUpdateOne( delta_time, scp_chara ); }

			_MoveSeqUpdateOne( delta_time, scp_chara );
		}

		if( m_MoveSeq == eMoveSeq.MOVE_END )
		{
			// Drops the head entries of both queues, which belong to the step just finished. The
			// two lists stay index-aligned.
			if( m_MoveList.Count > 0 )
			{
				m_MoveList.RemoveAt( 0 );
			}
			if( m_DirectList.Count > 0 )
			{
				m_DirectList.RemoveAt( 0 );
			}

			SetMoveSeq( eMoveSeq.MOVE_NEXT );

			// Map events, the UI refresh and trap checks apply only to non-script characters. Map
			// events fire only for players, on the cell just reached.
			if( scp_chara == false )
			{
				if( s.UType == eUType.PLAYE )
				{
					MapEventInfo ei = Scene_Battle_Behaviour.R.battle.GetMapEvent( s.PosX, s.PosY );

					// 移動イベント.
					if( ei != null )
					{
						MapEvent ed = ExcelDBController.GetData( ei.label );
						if( ed != null && ed.Move == true )
						{
							// A Stop event clears the remaining path, so the character halts on
							// this cell. A non-stop event with a script label starts that script
							// instead.
							if( ed.Stop == true )
							{
								m_MoveList.Clear();
								m_DirectList.Clear();
							}
							if( ed != null && ed.Move == true && ed.Stop == false )
							{
								if( ed.ScpLabel != ScpLabel.NONE )
								{
									GlobalParam.I.ScpEndFunc		= eScpEnd.NONE;
									ScpManager.I.SetData( ed.ScpLabel, !ed.ScpSilent );

									// A silent script is driven frame by frame inside this call
									// until it finishes, so the move continues only after it is
									// done.
									if( ed.ScpSilent == true )
									{
										do
										{
											ScpManager.I.UpdateFrame();
										}
										while( ScpManager.I.isEnable() == true );
									}
								}
							}
						}
					}

					Scene_Battle_Behaviour.R.battle.SetUIOpen( this );
				}

				if( CheckBattleTrap() == true )
				{
					SetMoveSeq( eMoveSeq.DAMAGE );
				}
			}
		}
		if( m_MoveSeq == eMoveSeq.DAMAGE )
		{

			// BlockGatsu stays true from the trap until the DEAD state finishes, or until the
			// character survives the trap.
			BlockGatsu				= true;
			SetBattleTrap();

			SetMoveSeq( eMoveSeq.DAMAGE_WAIT );
		}
		if( m_MoveSeq == eMoveSeq.DAMAGE_WAIT )
		{
			if( TrapBusy == true ) { return false; }
			SetMoveSeq( eMoveSeq.MOVE_NEXT );
			// If neither FuncMove nor FuncActv is set, the rest of the path is dropped and the
			// character stops on the trap cell.
			if( s.FuncMove == false && s.FuncActv == false )
			{
				m_MoveList.Clear();
				m_DirectList.Clear();
			}

			if( s.HpNow <= 0 )
			{
				// The drop totals are reset before GatsuCheck and SetBattleDead. The DEAD state
				// then reports whatever money and items they hold.
				GlobalParam.I.dropMoney = 0;
				GlobalParam.I.dropItemList.Clear();

				GatsuCheck();

				SetBattleDead( s.UType == eUType.ENEMY );
				SetMoveSeq( eMoveSeq.DEAD );
			}
		}
		if( m_MoveSeq == eMoveSeq.DEAD )
		{
			// Waits for the death handling to finish. While BusyGutsEffect reports busy, it
			// returns true without leaving DEAD.
			if( DeadBusy == true ) { return false; }
			if( BusyGutsEffect() == true ) { return true; }
			BlockGatsu				= false;
			SetMoveSeq( eMoveSeq.MOVE_NEXT );

			// Money is shown only when above zero, formatted with group separators; each dropped
			// item is shown separately.
			if( GlobalParam.I.dropMoney > 0 )
			{
				Scene_Battle_Behaviour.R.uiMain.funcWindow.SetParam( GlobalParam.I.dropMoney.ToString( "N0" ) + DF.LIST_MONEY_G, BaseIconLabel.COMMON_MONEY, -1 );
			}

			for( int i = 0; i < GlobalParam.I.dropItemList.Count; i ++ )
			{
				Scene_Battle_Behaviour.R.uiMain.funcWindow.GetItem( GlobalParam.I.dropItemList[ i ] );
			}

			m_MoveTimeMax = 0.0f;

			m_MoveList.Clear();
			m_DirectList.Clear();

			SetMoveSeq( eMoveSeq.NONE );
			return true;
		}
		// Starts the next queued step, or ends the move with an animation-change trigger when the
		// queue is empty.
		if( m_MoveSeq == eMoveSeq.MOVE_NEXT )
		{
			SetMoveSeq( eMoveSeq.NONE );

			if( m_MoveList.Count > 0 )
			{
				_SetMovePos();
			}
			else
			{
				Model.SetTriggerAnimChange();
				m_MoveList.Clear();
				m_DirectList.Clear();
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Runs one frame of the current step. Completion is signalled by setting MOVE_END rather than
	/// by the return value. Linear move example: with m_MoveTimeMax 0.2 and 0.1 elapsed, time_lerp
	/// is 0.5, which puts the model halfway between the cells.
	/// </summary>
	private bool _MoveSeqUpdateOne( float delta_time, bool scp_chara )
	{
		if( m_MoveSkip == true )
		{
			// Skip forces the step's elapsed time to its maximum and drops the after-step wait, so
			// the step completes on this call.
			m_MoveAfterWait			= 0.0f;
			m_MoveTimeDelta			= m_MoveTimeMax;
		}

		if( m_SetJump == true )
		{
			// 移動する.
			if( _UpdateJump( delta_time ) == false )
			{
				return false;
			}
		}
		else if( m_MoveSkip == false )
		{
			// 移動する.
			m_MoveTimeDelta += delta_time;
			float time_lerp = Mathf.Clamp( m_MoveTimeDelta / m_MoveTimeMax, 0.0f, 1.0f );
			Vector3 set_vec = Vector3.Lerp( m_MoveStart, m_MoveTarget, time_lerp );
			Model.SetPosition( set_vec );
		}
		else
		{
			Model.SetPosition( m_MoveTarget );
		}

		if( m_MoveTimeDelta >= m_MoveTimeMax )
		{
			// 移動ウエイトがあったら、待つ.
			if( m_MoveAfterWait > 0.0f )
			{
				// After arrival, the remaining wait is counted down before the step is committed.
				m_MoveAfterWait			-= delta_time;
				return false;
			}

			if( m_MoveSkip == false )
			{
				// ジャンプしているなら、ドスンするのを待つ.
				if( m_SetJump == true && m_MoveHeightAbs > JUMP_WAIT_HEIGHT )
				{
					if( Model.GetAnimationStateName() != "idle" ) { return false; }
				}

				Model.SetJumpStartFlag( false );
			}

			m_MoveTimeMax = 0.0f;
			// The grid position changes only here, when the step is committed. The model is then
			// snapped to that cell's map position to remove any rounding left by the lerp.
			s.PosX = TargtX;
			s.PosY = TargtY;

			Model.SetPosition( Scene_Battle_Behaviour.R.battle.GetMapPosition( this ) );

			if( scp_chara == false )
			{
				SetDirect( s.Direct, true );
			}

			SetMoveSeq( eMoveSeq.MOVE_END );
		}

		return false;
	}

	/// <summary>
	/// Reports moving while a step timer is set, while steps are queued, or while the state is
	/// anything other than NONE or MAX.
	/// </summary>
	public bool isMoveing()
	{
		if( m_MoveTimeMax > 0.0f ) { return true; }
		if( m_MoveList.Count != 0 ) { return true; }
		if( m_MoveSeq == eMoveSeq.NONE ) { return false; }
		if( m_MoveSeq == eMoveSeq.MAX ) { return false; }
		return true;
	}

	public int GetMoveListCount()
	{
		return m_MoveList.Count;
	}

	public void SetMoveSpeed( float move_speed, float move_speed_dying )
	{
		m_MoveSpeed_Normal			= move_speed;
		m_MoveSpeed_Dying			= move_speed_dying;
	}

	public void MoveParamClear()
	{
		m_MoveList.Clear();
		m_DirectList.Clear();
	}

	/// <summary>
	/// Plans a path to (ex, ey) through the search's waypoints and starts the first step. For
	/// non-script characters, option value 2 turns on skip for enemies only, and value 1 turns it
	/// on for everyone. The returned MapInfo is always null.
	/// </summary>
	public MapInfo SetMoveTarget( int ex, int ey, bool scp_chara )
	{
		MapInfo result				= null;

		m_MoveSkip					= false;
		if( scp_chara == false )
		{
			// 設定で即移動.
			if( StaticParam.GetOption( OptionLabel.OPTION_MOVE_TYPE ) == 2 )
			{
				if( s.UType == eUType.ENEMY ) { m_MoveSkip = true; }
			}

			// 設定で移動速度x2.
			if( StaticParam.GetOption( OptionLabel.OPTION_MOVE_TYPE ) == 1 )
			{
				m_MoveSkip			= true;
			}
		}

		//実はポイントのほうが長さが一つ長い.
		int bai_point_count			= GlobalParam.I.astar.GetPointNum() + 1;
		int start_x					= s.PosX;
		int start_y					= s.PosY;

		for( int i = 0; i < bai_point_count; i ++ )
		{
			int goal_x;
			int goal_y;

			if( i == bai_point_count - 1 )
			{
				goal_x				= ex;
				goal_y				= ey;
			}
			else
			{
				goal_x				= GlobalParam.I.astar.GetPoint( i ).x;
				goal_y				= GlobalParam.I.astar.GetPoint( i ).y;
			}

			bool is_first;

			if( i == 0 ) { is_first = true; } else { is_first = false; }

			GlobalParam.I.astar.Search( this, start_x, start_y, goal_x, goal_y, is_first );

			start_x					= goal_x;
			start_y					= goal_y;
		}

		// 移動リスト追加.
		_CreateMoveList();

		// Waypoints are cleared after the list is built, so they do not carry into the next move.
		GlobalParam.I.astar.InitPoint();

		if( m_MoveList.Count > 0 )
		{
			_SetMovePos();
		}

		return result;
	}

	/// <summary>
	/// Fills the queues from the last search. A leading entry for the current cell with direction
	/// NONE is added so that pruning and the preview can see the start. That entry is removed at
	/// the end. Each direction comes from the step delta: +x is R, -x is L, +y is U, -y is D, and
	/// anything else is NONE.
	/// </summary>
	private void _CreateMoveList()
	{
		m_MoveList.Clear();
		m_DirectList.Clear();

		int move_num					= GlobalParam.I.astar.GetListNum();
		
		m_MoveList.Add( new Vector2Int( s.PosX, s.PosY ) );
		m_DirectList.Add( eDirect.NONE );

		int prev_x						= s.PosX;
		int prev_y						= s.PosY;

		for( int i = 0; i < move_num; i ++ )
		{
			Vector2Int now				= GlobalParam.I.astar.GetList( i );
			int now_x					= now.x;
			int now_y					= now.y;

			m_MoveList.Add( now );

			int dif_x					= now_x - prev_x;
			int dif_y					= now_y - prev_y;

			if( dif_x > 0 && dif_y == 0 ) { m_DirectList.Add( eDirect.R ); }
			else if( dif_x < 0 && dif_y == 0 ) { m_DirectList.Add( eDirect.L ); }
			else if( dif_y > 0 && dif_x == 0 ) { m_DirectList.Add( eDirect.U ); }
			else if( dif_y < 0 && dif_x == 0 ) { m_DirectList.Add( eDirect.D ); }
			else { m_DirectList.Add( eDirect.NONE ); }

			prev_x					= now.x;
			prev_y					= now.y;
		}

		m_MovePointList.Clear();
		var point_num = GlobalParam.I.astar.GetPointNum();
		
		for( int i = 0; i < point_num; i ++ )
		{
			m_MovePointList.Add( GlobalParam.I.astar.GetPoint( i ) );
		}

		m_MoveThrough				= false;
		if( IsPassiveSkillToEquip( SkillLabel.SKILL_567_ENEMY_THROUGH ) == true ) { m_MoveThrough = true; }
		if( GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_MOVE_PASS ) > 0 ) { m_MoveThrough = true; }

		m_CharaSize					= (eCharaSize)GetParam( eCharaParam.CHARA_SIZE );

		m_Jump						= GetParam( eCharaParam.JMP10 );
		// While BAD_SLOW is active, the jump value used by the corner check is capped at 20.
		if( IsState( StateLabel.BAD_SLOW ) == true &&
			m_Jump > 20 ) { m_Jump = 20; }


		Model.movePointView.Initialize();

		//移動ポイントの余分をリストから削除しちゃう.
		for( int i = 0; i < m_MoveList.Count; i ++ )
		{
			if( _MovePointSkipCheck( i ) == true )
			{
				Model.movePointView.SetSkipPoint( m_MoveList[ i + 1 ] );
				m_MoveList.RemoveAt( i + 1 );
				m_DirectList.RemoveAt( i + 1 );
			}
		}

		Model.movePointView.SetPointList( m_MoveList );
		Model.movePointView.SetTargetList( m_MovePointList );
		Model.movePointView.DrwPoint();


		// The start cell is removed only after the preview is drawn, so the preview includes the
		// starting point.
		m_MoveList.RemoveAt( 0 );
		m_DirectList.RemoveAt( 0 );
	}

	/// <summary>
	/// Reports whether the middle point of three consecutive path points can be skipped. Each of a
	/// to b and b to c must be a single orthogonal step, and the two steps must turn. Both map
	/// checks must also pass. Example: (0,0), (1,0), (1,1) turns, so (1,0) can be skipped. (0,0),
	/// (1,0), (2,0) is straight, so nothing is skipped.
	/// </summary>
	private bool _MovePointSkipCheck( int now_pos )
	{
		if( now_pos + 2 >= m_MoveList.Count ) { return false; }

		Vector2Int a = m_MoveList[ now_pos + 0 ];
		Vector2Int b = m_MoveList[ now_pos + 1 ];
		Vector2Int c = m_MoveList[ now_pos + 2 ];

		MapInfo amd = Scene_Battle_Behaviour.R.battle.GetMapData( a.x, a.y );
		MapInfo bmd = Scene_Battle_Behaviour.R.battle.GetMapData( b.x, b.y );
		MapInfo cmd = Scene_Battle_Behaviour.R.battle.GetMapData( c.x, c.y );

		if( amd == null ) { return false; }
		if( bmd == null ) { return false; }
		if( cmd == null ) { return false; }

		if( _CheckMoveSkipPos( bmd.x, bmd.y, m_MoveThrough, m_CharaSize ) == false ) { return false; }

		if( CheckMapThrough( amd.x, amd.y, cmd.x, cmd.y, m_Jump ) == false ) { return false; }

		int dx1						= bmd.x - amd.x;
		int dy1						= bmd.y - amd.y;
		int dx2						= cmd.x - bmd.x;
		int dy2						= cmd.y - bmd.y;

		if( Mathf.Abs( dx1 ) + Mathf.Abs( dy1 ) != 1 ) { return false; }
		if( Mathf.Abs( dx2 ) + Mathf.Abs( dy2 ) != 1 ) { return false; }
		if( dx1 == dx2 && dy1 == dy2 ) { return false; }

		return true;
	}
}
