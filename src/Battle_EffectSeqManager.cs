/*
 * Plays a skill's or item's battle presentation as a chain of coroutine steps: camera placement
 * and zoom, the user's attack animation, spawned visual effects and the damage display callbacks.
 * SetParam loads either a skill or an item record and the targets, then runs UpdateSeq to the end.
 * UpdateSeq computes target centers, runs the opening step, then each numbered step through
 * UpdateSeqOne, which in turn uses FuncCamera, FuncAnimation, FuncEffect and EffectDamageOne. The
 * instance fields hold the state for one sequence at a time, and IsBusy reports whether a sequence
 * is still running. Every effect spawned during a run is destroyed when the run ends.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Battle_EffectSeqManager
{
	/// <summary>
	/// Every effect created by _CreateEffectData is added here as soon as it is spawned, whether or
	/// not it has finished loading. UpdateSeq destroys them all and clears the list at the end of a
	/// run.
	/// </summary>
	private List<BattleEffectInfo> m_EffectList = new List<BattleEffectInfo>(64);

	/// <summary>
	/// The animator state hash that FuncAnimation compares against to see when the triggered motion
	/// has started and ended.
	/// </summary>
	private int m_AnimationHash;
	/// <summary>
	/// Phase of FuncAnimation's wait: 0 is waiting for the state to change, 1 is waiting for the
	/// new state to finish, and -1 is set when an arrow hit ended the wait.
	/// </summary>
	private int m_AnimationState;
	/// <summary>
	/// Set by EffectEventOn when the character model raises its effect event. FuncAnimation clears
	/// it before triggering and polls it for EVENT waits.
	/// </summary>
	private bool m_AnimationEvent;

#region Damage_Callback

	/// <summary>
	/// Run once per target index, each as its own coroutine. UpdateSeq passes 0 as the delay, and
	/// EffectDamageOne passes the step's EffectDamage.
	/// </summary>
	public delegate IEnumerator OnEffectDamage(float delay, int target_no);
	public delegate IEnumerator OnEffectDamageAfter();
	/// <summary>
	/// Awaited before the per-target damage coroutines. UpdateSeq passes 0 and EffectDamageOne
	/// passes the step's EffectSpeed.
	/// </summary>
	public delegate IEnumerator OnEffectDamageBefore(float move_speed);

	private OnEffectDamage m_OnEffectDamage;
	private OnEffectDamageBefore m_OnEffectDamageBefore;
	private OnEffectDamageAfter m_OnEffectDamageAfter;

#endregion Damage_Callback

	/// <summary>
	/// Exactly one of m_pSkillDB and m_pItemDB is set by the SetParam overload that was called, and
	/// the other is null. This makes only one of the two SetParam calls on BattleEffectParam run.
	/// </summary>
	private Skill m_pSkillDB;
	private Item m_pItemDB;
	private CharaInfo m_pUseChara;
	private MapInfo m_pTargetMap;
	/// <summary>
	/// Targets indexed by the target_no used across effect placement and damage. The single-target
	/// entries read from m_TargetMapList[no] do not all check the index first, so callers keep no
	/// within range.
	/// </summary>
	private List<MapInfo> m_TargetMapList;
	/// <summary>
	/// One more than the number of CameraPos entries, so that step 0 and steps 1 to Length all
	/// exist. Simple mode sets it to 0 so that no numbered steps run.
	/// </summary>
	private int m_SeqMax;
	private bool m_WorldDark;
	private bool m_IsBusy;
	/// <summary>
	/// Ensures the damage callbacks fire once per sequence: either at the first step with a
	/// positive EffectDamage, or at the end of UpdateSeq as a fallback.
	/// </summary>
	private bool m_DamageFunced;
	/// <summary>
	/// Midpoint of the bounding box of all target positions, computed in UpdateSeq. It is used as
	/// the E camera anchor and as the effect position for a negative target number.
	/// </summary>
	private Vector3 m_TargetPosCenter = Vector3.zero;
	/// <summary>
	/// Midpoint of the bounding box of the targets plus the user, used for the PE camera anchor.
	/// </summary>
	private Vector3 m_PlayerTargetPosCenter = Vector3.zero;
	private bool m_SimpleMode;
	private Battle_Controller m_Battle;

	/// <summary>
	/// Triggers the user's animation for one step and then waits according to AnimeWait. MOTION
	/// waits for the motion to play through. EVENT also finishes early on the model's effect event.
	/// Any other wait type returns right after triggering. An arrow shot ends the wait on the arrow
	/// hit instead. AnimeTime then adds a further per-frame countdown. When the trigger is NONE, or
	/// its data has no animator trigger, nothing plays, but the AnimeTime wait still runs.
	/// </summary>
	public IEnumerator FuncAnimation( BattleEffectParam pEffectInfo )
	{
		var anime_trigger = pEffectInfo.AnimeType;
		var anime_wait = pEffectInfo.AnimeWait;
		var anime_time = pEffectInfo.AnimeTime;

		m_AnimationEvent = false;
		m_AnimationState = 0;
		m_AnimationHash = 0;

		// The hash is read before SetAnime so the wait loop can see the animator move off this
		// pre-trigger state.
		if( anime_wait == eEffectStartType.MOTION ||
			anime_wait == eEffectStartType.EVENT )
		{
			m_AnimationHash = m_pUseChara.Model.GetAnimatorStateInfo().shortNameHash;
		}

		// Attack type is reset on every call. The code below sets it again only for TriggerAttack
		// animations, and _CreateEffectData later reads it to resolve BTL_001_WEAPON.
		m_pUseChara.InitAttackType();

		bool set_animation = false, arrow_view = false;
		if( anime_trigger != AnimeTypeLabel.NONE )
		{
			m_pUseChara.Model.SetEquipRendererEnable( pEffectInfo.WeaponView );
			m_pUseChara.ResetArrowTarget();

			// Routes the model's effect event to EffectEventOn, which raises m_AnimationEvent for
			// the EVENT wait below.
			m_pUseChara.Model.SetEffectEventDelegate( EffectEventOn );

			AnimeType animeData = ExcelDBController.GetData( anime_trigger );
			if( animeData.AnimatorTrigger != eAnimatorTrigger.NONE )
			{
				int trg_type = 0;
				if( animeData.AnimatorTrigger == eAnimatorTrigger.TriggerAttack )
				{
		            // The five equipment attack labels keep trg_type 0 and take the arrow decision
		            // from the attack type that SetAttackType resolved, not from the label itself.
		            if( anime_trigger == AnimeTypeLabel.EQUIP_ATTACK1 ||
						anime_trigger == AnimeTypeLabel.EQUIP_ATTACK2 ||
						anime_trigger == AnimeTypeLabel.EQUIP_ATTACK3 ||
						anime_trigger == AnimeTypeLabel.EQUIP_ATTACK4 ||
						anime_trigger == AnimeTypeLabel.EQUIP_ATTACK5 )
					{
						m_pUseChara.SetAttackType( anime_trigger, pEffectInfo.AttackEffectView );
						// Arrow handling is decided here from the attack type that SetAttackType
						// resolved. For example, EQUIP_ATTACK2 with a bow equipped resolves to BOW
						// and makes arrow_view true.
						arrow_view = m_pUseChara.GetAttackType() == AnimeTypeLabel.BOW || m_pUseChara.GetAttackType() == AnimeTypeLabel.CROSS_BOW;
					}
					else if( anime_trigger == AnimeTypeLabel.BARE_HAND_01 ||
							 anime_trigger == AnimeTypeLabel.BARE_HAND_02 ||
							 anime_trigger == AnimeTypeLabel.BARE_HAND_03 )
					{
						trg_type = m_pUseChara.SetAttackType_Fist( m_pUseChara, anime_trigger, pEffectInfo.AttackEffectView );
						arrow_view = false;
					}
					else
					{
						m_pUseChara.SetAttackType( anime_trigger, pEffectInfo.AttackEffectView );
						trg_type = animeData.AttackType;
						arrow_view = anime_trigger == AnimeTypeLabel.BOW || anime_trigger == AnimeTypeLabel.CROSS_BOW;
					}

					// Rotation is reset to 0 on every attack, so a 90 degree rotation left over
					// from an earlier EQUIP_ATTACK5 does not carry over.
					m_pUseChara.SetAttackRotation( 0.0f );

					if( anime_trigger == AnimeTypeLabel.EQUIP_ATTACK5 )
					{
						m_pUseChara.SetAttackRotation( 90.0f );
					}

					if( arrow_view )
					{
						m_pUseChara.Model.GetWeaponController( Chara3D_ObjectType.Arrow ).gameObject.SetActive( true );

						// Only EQUIP_ATTACK1, BOW and CROSS_BOW aim the arrow. A single target is
						// aimed at directly, several targets aim at m_pTargetMap, and an empty
						// list leaves the arrow without a target.
						if( anime_trigger == AnimeTypeLabel.EQUIP_ATTACK1 || anime_trigger == AnimeTypeLabel.BOW || anime_trigger == AnimeTypeLabel.CROSS_BOW )
						{
							if( m_TargetMapList.Count == 1 )
							{
								m_pUseChara.SetArrowTarget( m_TargetMapList[0].x, m_TargetMapList[0].y, false );
							}

							if( m_TargetMapList.Count > 1 )
							{
								m_pUseChara.SetArrowTarget( m_pTargetMap.x, m_pTargetMap.y, false );
							}
						}
					}

					if( m_pUseChara.GetAttackType() == AnimeTypeLabel.CROSS_BOW )
					{
						m_pUseChara.Model.SetDispShield( false );
					}
				}

				m_pUseChara.SetAnime( animeData.AnimatorTrigger, trg_type, animeData.EventType );

				set_animation = true;
			}
		}

		// The loop runs only when an animation was actually triggered, and it yields one frame
		// each pass.
		while( set_animation )
		{
			// Wait types other than MOTION and EVENT leave on the first pass, so the animation
			// plays on while the sequence continues.
			if( ( anime_wait != eEffectStartType.MOTION && anime_wait != eEffectStartType.EVENT ) ||
				( anime_wait == eEffectStartType.EVENT && m_AnimationEvent == true ) )
			{
				break;
			}

			// For arrow shots, the arrow hit replaces the animator-state tracking as the end
			// condition.
			if( arrow_view )
			{
				if( m_pUseChara.GetOnArrowHit() )
				{
					m_AnimationState = -1;
					break;
				}
			}
			else
			{
				var animatorState = m_pUseChara.Model.GetAnimatorStateInfo();
				// Two-step state tracking. State 0 waits until the animator leaves the recorded
				// state and stores the new hash. State 1 waits until that new state ends or its
				// normalizedTime reaches 1.0.
				if( m_AnimationState == 0 )
				{
					if( animatorState.shortNameHash != m_AnimationHash )
					{
						m_AnimationState = 1;
						m_AnimationHash = animatorState.shortNameHash;
					}
				}
				else if( m_AnimationState == 1 )
				{
					if( animatorState.shortNameHash != m_AnimationHash || animatorState.normalizedTime >= 1.0f )
					{
						break;
					}
				}
			}
			yield return null;
		}

		// Extra fixed wait after the motion, counted down by frame time. For example, 0.5 at 60
		// fps lasts about 30 frames.
		if( anime_time > 0.0f )
		{
			while( anime_time > 0.0f )
			{
				anime_time -= Time.deltaTime;
				yield return null;
			}
		}
	}

	/// <summary>
	/// The effect_id argument is not read. Any effect event marks the animation event as seen.
	/// </summary>
	private void EffectEventOn( int effect_id )
	{
		m_AnimationEvent = true;
	}

	/// <summary>
	/// Points and zooms the battle camera for one step. CameraPos chooses the anchor: the user, the
	/// target center, the m_pTargetMap cell, the user-plus-targets center, or the current map's
	/// center. CameraZoom either auto-zooms around the user and/or each target, or for Z1 to Z3
	/// zooms to the map's ZoomSize entry 0, 1 or 2. With move_wait set, it returns only after the
	/// camera has stopped moving and the map color change has finished.
	/// </summary>
	public IEnumerator FuncCamera( BattleEffectParam pEffectInfo, bool move_wait )
	{
		// カメラ位置.
		if( pEffectInfo.CameraPos == eCameraPos.P )
		{
			Scene_Battle_Behaviour.R.mapCamera.SetAttach( m_pUseChara );
		}

		if( pEffectInfo.CameraPos == eCameraPos.E )
		{
			Scene_Battle_Behaviour.R.mapCamera.SetAttach( m_TargetPosCenter );
		}

		if( pEffectInfo.CameraPos == eCameraPos.T )
		{
			Scene_Battle_Behaviour.R.mapCamera.SetAttach( m_pTargetMap.x, m_pTargetMap.y );
		}

		if( pEffectInfo.CameraPos == eCameraPos.PE )
		{
			Scene_Battle_Behaviour.R.mapCamera.SetAttach( m_PlayerTargetPosCenter );
		}

		if( pEffectInfo.CameraPos == eCameraPos.M )
		{
			var mapData = ExcelDBController.GetData( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.MapC );
			Scene_Battle_Behaviour.R.mapCamera.SetAttach( mapData.MapCenterX, mapData.MapCenterY );
		}

		// ズーム.
		if( pEffectInfo.CameraZoom == eCameraZoom.P || pEffectInfo.CameraZoom == eCameraZoom.PE )
		{
			Scene_Battle_Behaviour.R.mapCamera.SetAnimationAutoZoom( m_pUseChara.s.PosX, m_pUseChara.s.PosY );
		}

		if( pEffectInfo.CameraZoom == eCameraZoom.E || pEffectInfo.CameraZoom == eCameraZoom.PE )
		{
			for( int i = 0 ; i < m_TargetMapList.Count ; i++ )
			{
				Scene_Battle_Behaviour.R.mapCamera.SetAnimationAutoZoom( m_TargetMapList[i].x, m_TargetMapList[i].y );
			}
		}

		if( pEffectInfo.CameraZoom == eCameraZoom.Z1 )
		{
			// Z1 to Z3 do nothing when no map is set, because the zoom size comes from the map
			// record.
			if( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.MapC != MapDataLabel.NONE )
			{
				var mapData = ExcelDBController.GetData( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.MapC );
				Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom( mapData.ZoomSize[0], 0.5f, 0.05f );
			}
		}

		if( pEffectInfo.CameraZoom == eCameraZoom.Z2 )
		{
			if( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.MapC != MapDataLabel.NONE )
			{
				var mapData = ExcelDBController.GetData( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.MapC );
				Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom( mapData.ZoomSize[1], 0.5f, 0.05f );
			}
		}

		if( pEffectInfo.CameraZoom == eCameraZoom.Z3 )
		{
			if( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.MapC != MapDataLabel.NONE )
			{
				var mapData = ExcelDBController.GetData( lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.MapC );
				Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom( mapData.ZoomSize[2], 0.5f, 0.05f );
			}
		}

		// カメラ移動が終了するまでまつ.
		if( move_wait == true )
		{
			while( Scene_Battle_Behaviour.R.battle.IsCameraMove( DF.CAMERA_MOVE_DISTANCE, true, true ) == true )
			{
				yield return null;
			}

			while( Scene_Battle_Behaviour.R.battle.IsColorBusy() == true )
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Spawns one effect and queues its placement. The placement runs in the callback given to
	/// LoadToPlay, after the delay and load, so positions are read at that moment and not at call
	/// time. Returns null, and records nothing, when the label resolves to NONE. Otherwise the
	/// effect is added to m_EffectList at once.
	/// </summary>
	private BattleEffectInfo _CreateEffectData( EffectLabel effect_label, eEffectTargetType target_pos, int no, float effect_speed, float delay )
	{
		// BTL_001_WEAPON stands for the user's current weapon effect, taken from the attack type
		// that FuncAnimation set. If that resolves to NONE, no effect is made.
		if( effect_label == EffectLabel.BTL_001_WEAPON )
		{
			effect_label = m_pUseChara.GetAttackEffect();
		}

		if( effect_label == EffectLabel.NONE )
		{
			return ( null );
		}

		// エフェクト発生.
		BattleEffectInfo pInfo = new BattleEffectInfo( target_pos );

		Scene_Battle_Behaviour.R.StartCoroutine(
			pInfo.LoadToPlay( effect_label, delay, () =>
			{
				// Local position is zeroed first, so attached effects keep a zero offset when
				// SetEffectPosition re-parents them.
				pInfo.go.transform.localPosition = Vector3.zero;
		
				// エフェクトを表示.
				Vector3 begin = Vector3.zero;
				Vector3 end = Vector3.zero;

				// User positions without the A suffix are placed once in world space and face the
				// user's direction. They do not follow the user afterwards.
				if( target_pos == eEffectTargetType.P ||
					target_pos == eEffectTargetType.PR ||
					target_pos == eEffectTargetType.PL ||
					target_pos == eEffectTargetType.PB1 ||
					target_pos == eEffectTargetType.PT1 ||
					target_pos == eEffectTargetType.PB2 ||
					target_pos == eEffectTargetType.PT2 ||
					target_pos == eEffectTargetType.PJ )
				{
					this.SetDirect( pInfo, m_pUseChara.s.Direct );

					begin = end = this.GetEffectPosition( target_pos, no );
					pInfo.go.transform.position = begin;
				}
				else if( target_pos == eEffectTargetType.PA )
				{
					this.SetEffectPosition( pInfo, m_pUseChara, eEffecPos.BASE, true );
				}
				else if( target_pos == eEffectTargetType.PRA )
				{
					this.SetEffectPosition( pInfo, m_pUseChara, eEffecPos.R_HAND, true );
				}
				else if( target_pos == eEffectTargetType.PLA )
				{
					this.SetEffectPosition( pInfo, m_pUseChara, eEffecPos.L_HAND, true );
				}
				else if( target_pos == eEffectTargetType.PB1A )
				{
					this.SetEffectPosition( pInfo, m_pUseChara, eEffecPos.BODY, true );
				}
				else if( target_pos == eEffectTargetType.PJA )
				{
					this.SetEffectPosition( pInfo, m_pUseChara, eEffecPos.HEAD, true );
				}
				else if( target_pos == eEffectTargetType.EA ||
						 target_pos == eEffectTargetType.EB1A )	// アタッチ処理.
				{
					CharaInfo target_chara = null;
					// The target index is range-checked here. If there is no character at that
					// cell, the effect is placed at a fixed position: the target center for a
					// negative index, otherwise the map cell.
					if( no >= 0 )
					{
						if( no < m_TargetMapList.Count )
						{
							target_chara = m_TargetMapList[no].GetCharaInfo( true );
						}
					}
					if( target_chara != null )
					{
						if( target_pos == eEffectTargetType.EA )
						{
							this.SetEffectPosition( pInfo, target_chara, eEffecPos.BASE, true );
						}
						if( target_pos == eEffectTargetType.EB1A )
						{
							this.SetEffectPosition( pInfo, target_chara, eEffecPos.BODY, true );
						}
					}
					else
					{
						begin = end = this.GetEffectPosition( target_pos, no );
						pInfo.go.transform.position = begin;
					}
				}
				else if( target_pos == eEffectTargetType.E ||
						 target_pos == eEffectTargetType.ER ||
						 target_pos == eEffectTargetType.EL ||
						 target_pos == eEffectTargetType.EB1 ||
						 target_pos == eEffectTargetType.ET1 ||
						 target_pos == eEffectTargetType.EB2 ||
						 target_pos == eEffectTargetType.ET2 ||
						 target_pos == eEffectTargetType.EJ  )
				{
					// Only the direction is taken from the target character. The position still
					// comes from GetEffectPosition, which falls back to the map cell when the cell
					// has no character.
					if( no >= 0 )
					{
						if( m_TargetMapList[no].GetCharaInfo( true ) != null )
						{
							this.SetDirect( pInfo, m_TargetMapList[no].GetCharaInfo( true ).s.Direct );
						}
					}

					begin = end = this.GetEffectPosition( target_pos, no );
					pInfo.go.transform.position = begin;
				}
				else if( target_pos == eEffectTargetType.P_E )
				{
					begin = this.GetEffectPosition( eEffectTargetType.P, no );
					end = this.GetEffectPosition( eEffectTargetType.E, no );
					pInfo.go.transform.position = begin;
					pInfo.isMove = true;
					Scene_Battle_Behaviour.R.StartCoroutine( pInfo.IMove( begin, end, effect_speed ) );
				}
				else if( target_pos == eEffectTargetType.PR_E )
				{
					begin = this.GetEffectPosition( eEffectTargetType.PR, no );
					end = this.GetEffectPosition( eEffectTargetType.E, no );
					pInfo.go.transform.position = begin;
					pInfo.isMove = true;
					Scene_Battle_Behaviour.R.StartCoroutine( pInfo.IMove( begin, end, effect_speed ) );
				}
				else if( target_pos == eEffectTargetType.PR_EB1 )
				{
					begin = this.GetEffectPosition( eEffectTargetType.PR, no );
					end = this.GetEffectPosition( eEffectTargetType.EB1, no );
					pInfo.go.transform.position = begin;
					pInfo.isMove = true;
					Scene_Battle_Behaviour.R.StartCoroutine( pInfo.IMove( begin, end, effect_speed ) );
				}
				else if( target_pos == eEffectTargetType.E_P )
				{
					begin = this.GetEffectPosition( eEffectTargetType.E, no );
					end = this.GetEffectPosition( eEffectTargetType.P, no );
					pInfo.go.transform.position = begin;
					pInfo.isMove = true;
					Scene_Battle_Behaviour.R.StartCoroutine( pInfo.IMove( begin, end, effect_speed ) );
				}
				else if( target_pos == eEffectTargetType.T )
				{
					// T and M land on a map cell through the int overload of SetEffectPosition,
					// which lifts the effect 0.1 above the cell position.
					this.SetEffectPosition( pInfo, m_pTargetMap.x, m_pTargetMap.y );
				}
				else if( target_pos == eEffectTargetType.M )
				{
					var sizeV = Scene_Battle_Behaviour.R.battle.GetMapSize();
					// Integer halves of the map size pick the center cell. For example, a 9 by 7
					// map gives cell (4, 3).
					this.SetEffectPosition( pInfo, sizeV.x / 2, sizeV.y / 2 );
				}
			})
		);

		lorriMex.RLib.AddEx<BattleEffectInfo>( m_EffectList, pInfo );
		return ( pInfo );
	}

	/// <summary>
	/// Reduces a placement type to how many effects UpdateSeqOne spawns. P means one effect for the
	/// user, E means one effect per target, and T or M means one effect at a map cell. NONE covers
	/// any type not listed. The moving types count as E, so PR_E launches one projectile per
	/// target.
	/// </summary>
	private eEffectTargetType GetTargetType( eEffectTargetType target_type )
	{
		if( target_type == eEffectTargetType.P  ||
			target_type == eEffectTargetType.PA ||
			target_type == eEffectTargetType.PR  || target_type == eEffectTargetType.PRA ||
			target_type == eEffectTargetType.PL  || target_type == eEffectTargetType.PLA ||
			target_type == eEffectTargetType.PB1 || target_type == eEffectTargetType.PB1A ||
			target_type == eEffectTargetType.PT1 ||
			target_type == eEffectTargetType.PB2 ||
			target_type == eEffectTargetType.PT2 ||
			target_type == eEffectTargetType.PJ  || target_type == eEffectTargetType.PJA ||
			false )
		{
			return( eEffectTargetType.P );
		}
		else if( target_type == eEffectTargetType.E  ||
				 target_type == eEffectTargetType.EA ||
				 target_type == eEffectTargetType.ER  || target_type == eEffectTargetType.EL ||
			 	 target_type == eEffectTargetType.EB1 || target_type == eEffectTargetType.EB1A ||
			 	 target_type == eEffectTargetType.ET1 ||
				 target_type == eEffectTargetType.EB2 || target_type == eEffectTargetType.ET2 ||
				 target_type == eEffectTargetType.EJ  ||
				 false )
		{
			return( eEffectTargetType.E );
		}
		else if( target_type == eEffectTargetType.P_E )
		{
			return( eEffectTargetType.E );
		}
		else if( target_type == eEffectTargetType.PR_E )
		{
			return( eEffectTargetType.E );
		}
		else if( target_type == eEffectTargetType.PR_EB1 )
		{
			return( eEffectTargetType.E );
		}
		else if( target_type == eEffectTargetType.E_P )
		{
			return( eEffectTargetType.E );
		}
		else if( target_type == eEffectTargetType.T )
		{
			return( target_type );	// マップ.
		}
		else if( target_type == eEffectTargetType.M )
		{
			return( target_type );	// マップ.
		}

		return ( eEffectTargetType.NONE );
	}

	/// <summary>
	/// Resolves a placement type to a world position. User types use a named point on the user's
	/// model. Target types use the named point on target no, or the target center when no is
	/// negative, or the cell position when the cell has no character. T is m_pTargetMap's cell, and
	/// M is the map's center cell. Any case that is not handled returns Vector3.zero.
	/// </summary>
	private Vector3 GetEffectPosition( eEffectTargetType target_type, int no )
	{
		if( target_type == eEffectTargetType.P )
		{
			return ( m_pUseChara.FindPosition( eEffecPos.BASE ) );
		}
		else if( target_type == eEffectTargetType.PA )
		{
			return ( m_pUseChara.FindPosition( eEffecPos.BASE ) );
		}
		else if( target_type == eEffectTargetType.PR )
		{
			return ( m_pUseChara.FindPosition( eEffecPos.R_HAND ) );
		}
		else if( target_type == eEffectTargetType.PRA )
		{
			return ( m_pUseChara.FindPosition( eEffecPos.R_HAND ) );
		}
		else if( target_type == eEffectTargetType.PL )
		{
			return ( m_pUseChara.FindPosition( eEffecPos.L_HAND ) );
		}
		else if( target_type == eEffectTargetType.PLA )
		{
			return ( m_pUseChara.FindPosition( eEffecPos.L_HAND ) );
		}
		else if( target_type == eEffectTargetType.PB1 )
		{
			return ( m_pUseChara.FindPosition( eEffecPos.BODY ) );
		}
		else if( target_type == eEffectTargetType.PB1A )
		{
			return ( m_pUseChara.FindPosition( eEffecPos.BODY ) );
		}
		else if( target_type == eEffectTargetType.PT1 )
		{
			return ( m_pUseChara.FindPosition( eEffecPos.TOP ) );
		}
		else if( target_type == eEffectTargetType.PB2 )
		{
			return ( m_pUseChara.FindPosition( eEffecPos.BODY_OF ) );
		}
		else if( target_type == eEffectTargetType.PT2 )
		{
			return ( m_pUseChara.FindPosition( eEffecPos.TOP_OF ) );
		}
		else if( target_type == eEffectTargetType.PJ )
		{
			return ( m_pUseChara.FindPosition( eEffecPos.HEAD ) );
		}
		else if( target_type == eEffectTargetType.PJA )
		{
			return ( m_pUseChara.FindPosition( eEffecPos.HEAD ) );
		}
		else if( target_type == eEffectTargetType.EA ||
			target_type == eEffectTargetType.EB1A )	// アタッチ処理.
		{
			if( no < 0 )
			{
				return ( m_TargetPosCenter );
			}

			CharaInfo target_chara = m_TargetMapList[no].GetCharaInfo( true );
			if( target_chara != null )
			{
				if( target_type == eEffectTargetType.EA )
				{
					return ( target_chara.FindPosition( eEffecPos.BASE ) );
				}
				if( target_type == eEffectTargetType.EB1A )
				{
					return ( target_chara.FindPosition( eEffecPos.BODY ) );
				}
			}
			else
			{
				return ( Scene_Battle_Behaviour.R.battle.GetMapPosition( m_TargetMapList[no].x, m_TargetMapList[no].y ) );
			}
		}
		else if( target_type == eEffectTargetType.E ||
				 target_type == eEffectTargetType.ER ||
				 target_type == eEffectTargetType.EL ||
				 target_type == eEffectTargetType.EB1 ||
				 target_type == eEffectTargetType.ET1 ||
				 target_type == eEffectTargetType.EB2 ||
				 target_type == eEffectTargetType.ET2 ||
				 target_type == eEffectTargetType.EJ  )
		{
			if( no < 0 )
			{
				return( m_TargetPosCenter );
			}

			CharaInfo target_chara = m_TargetMapList[no].GetCharaInfo( true );
			if( target_chara != null )
			{
				if( target_type == eEffectTargetType.E )
				{
					return ( target_chara.FindPosition( eEffecPos.BASE ) );
				}
				else if( target_type == eEffectTargetType.ER )
				{
					return ( target_chara.FindPosition( eEffecPos.R_HAND ) );
				}
				else if( target_type == eEffectTargetType.EL )
				{
					return ( target_chara.FindPosition( eEffecPos.L_HAND ) );
				}
				else if( target_type == eEffectTargetType.EB1 )
				{
					return ( target_chara.FindPosition( eEffecPos.BODY ) );
				}
				else if( target_type == eEffectTargetType.ET1 )
				{
					return ( target_chara.FindPosition( eEffecPos.TOP ) );
				}
				else if( target_type == eEffectTargetType.EB2 )
				{
					return ( target_chara.FindPosition( eEffecPos.BODY_OF ) );
				}
				else if( target_type == eEffectTargetType.ET2 )
				{
					return ( target_chara.FindPosition( eEffecPos.TOP_OF ) );
				}
				else if( target_type == eEffectTargetType.EJ )
				{
					return ( target_chara.FindPosition( eEffecPos.HEAD ) );
				}
			}
			else
			{
				return ( Scene_Battle_Behaviour.R.battle.GetMapPosition( m_TargetMapList[no].x, m_TargetMapList[no].y ) );
			}
		}
		else if( target_type == eEffectTargetType.T )
		{
			return ( Scene_Battle_Behaviour.R.battle.GetMapPosition( m_pTargetMap.x, m_pTargetMap.y ) );
		}
		else if( target_type == eEffectTargetType.M )
		{
			var sizeV = Scene_Battle_Behaviour.R.battle.GetMapSize();
			return ( Scene_Battle_Behaviour.R.battle.GetMapPosition( sizeV.x / 2, sizeV.y / 2 ) );
		}

		return ( Vector3.zero );
	}

	/// <summary>
	/// Places the effect on map cell (x, y), raised 0.1 on the y axis. Effects whose object is not
	/// loaded are left alone.
	/// </summary>
	private void SetEffectPosition( BattleEffectInfo pInfo, int x, int y )
	{
		if( pInfo.go == null )
		{
			return;
		}

		var effectV = Scene_Battle_Behaviour.R.battle.GetMapPosition( x, y );
		effectV.y += 0.1f;
		pInfo.go.transform.position = effectV;
	}

	/// <summary>
	/// With attach false, the effect moves to the character's point in world space. A zero vector
	/// from FindPosition is treated as no point, and the position is left unchanged. With attach
	/// true, the effect is parented to the point's object.
	/// </summary>
	private void SetEffectPosition( BattleEffectInfo pInfo, CharaInfo pChara, eEffecPos effect_pos, bool attach = false )
	{
		if( pInfo.go == null )
		{
			return;
		}

		if( attach == false )
		{
			var effectV = pChara.FindPosition( effect_pos );

			if( effectV == Vector3.zero )
			{
				return;
			}
			pInfo.go.transform.position = effectV;
		}
		else
		{
			var attach_go = pChara.FindObject( effect_pos );	// 感知する場所設定.

			if( attach_go == null )
			{
				return;
			}

			// The local transform is saved before re-parenting and restored after it, so the
			// effect keeps the same offset and angles relative to its new parent.
			var localPos = pInfo.go.transform.localPosition;
			var localAngle = pInfo.go.transform.localEulerAngles;

			lorriMex.RLib.SetParent( pInfo.go, attach_go );
			pInfo.go.transform.localPosition = localPos;
			pInfo.go.transform.localEulerAngles = localAngle;
		}
	}

	private void SetDirect( BattleEffectInfo pInfo, eDirect set_direct )
	{
		pInfo.SetDirect( set_direct );
	}

	/// <summary>
	/// Starts a skill sequence and finishes only when the whole sequence has played. Step 0 is the
	/// skill's opening, and steps 1 to CameraPos.Length follow. Simple mode drops every step, and
	/// the world darkening, in favor of a single UpdateSeqOne(-1).
	/// </summary>
	public IEnumerator SetParam( SkillLabel skill_label, CharaInfo pUseChara, MapInfo pTargetMap, List<MapInfo> targetMapList,
								 OnEffectDamageBefore damage_before_callback,
								 OnEffectDamage damage_callback,
								 OnEffectDamageAfter damage_after_callback,
								 bool simple_mode )
	{
		m_pSkillDB = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_label ).GetDB();
		m_pItemDB = null;
		m_pUseChara = pUseChara;
		m_pTargetMap = pTargetMap;
		m_TargetMapList = targetMapList;
		m_SeqMax = m_pSkillDB.CameraPos.Length + 1;			// カメラ+エフェクト.
		m_OnEffectDamageBefore = damage_before_callback;
		m_OnEffectDamage = damage_callback;
		m_OnEffectDamageAfter = damage_after_callback;
		m_WorldDark = m_pSkillDB.WorldDark;
		m_DamageFunced = false;
		m_SimpleMode = simple_mode;

		// シンプルモードならここでリターン.
		if( m_SimpleMode == true )
		{
			m_SeqMax = 0;
			m_WorldDark = false;
		}

		m_Battle = Scene_Battle_Behaviour.R.battle;

		yield return this.UpdateSeq();
	}

	/// <summary>
	/// Item version of SetParam. The item record supplies the same fields, and the skill record is
	/// cleared so that only the item parameters are read.
	/// </summary>
	public IEnumerator SetParam( ItemLabel item_label, CharaInfo pUseChara, MapInfo pTargetMap, List<MapInfo> targetMapList,
								 OnEffectDamageBefore damage_before_callback,
								 OnEffectDamage damage_callback,
								 OnEffectDamageAfter damage_after_callback,
								 bool simple_mode )
	{
		m_pSkillDB = null;
		m_pItemDB = ExcelDBController.GetData( item_label );
		m_pUseChara = pUseChara;
		m_pTargetMap = pTargetMap;
		m_TargetMapList = targetMapList;
		m_SeqMax = m_pItemDB.CameraPos.Length + 1;			// カメラ+エフェクト.
		m_OnEffectDamageBefore = damage_before_callback;
		m_OnEffectDamage = damage_callback;
		m_OnEffectDamageAfter = damage_after_callback;
		m_WorldDark = m_pItemDB.WorldDark;
		m_DamageFunced = false;
		m_SimpleMode = simple_mode;

		// シンプルモードならここでリターン.
		if( m_SimpleMode == true )
		{
			m_SeqMax = 0;
			m_WorldDark = false;
		}

		m_Battle = Scene_Battle_Behaviour.R.battle;

		yield return this.UpdateSeq();
	}

	public bool IsBusy()
	{
		return( m_IsBusy );
	}

	/// <summary>
	/// Runs one full sequence. In order, it computes the target centers, darkens the map if asked,
	/// plays the opening step (or step -1 in simple mode), plays steps 1 and up, fires the damage
	/// callbacks if no step did, then restores the map, destroys every spawned effect and shows the
	/// equipment again. m_IsBusy is true for the whole run.
	/// </summary>
	private IEnumerator UpdateSeq()
	{
		m_IsBusy = true;

		// ターゲット中心位置計算
		Vector3 min = new Vector3( 999.0f, 999.0f, 999.0f );
		Vector3 max = new Vector3( -999.0f, -999.0f, -999.0f );

		// Null entries are skipped. A cell without a character uses the map position of the cell.
		// For example, targets at x = 2 and x = 6 give a center x of 4.
		for( int i = 0 ; i < m_TargetMapList.Count ; i++ )
		{
			MapInfo mapInfo = m_TargetMapList[i];
			if( mapInfo != null )
			{
				CharaInfo targetCharaInfo = mapInfo.GetCharaInfo( true );
				Vector3 position = Vector3.zero;
				
				if( targetCharaInfo != null )
				{
					position = targetCharaInfo.Model.GetPosition();
				}
				else
				{
					position = m_Battle.GetMapPosition( mapInfo.x, mapInfo.y );
				}

				if( position.x < min.x )
				{
					min.x = position.x;
				}

				if( position.y < min.y )
				{
					min.y = position.y;
				}

				if( position.z < min.z )
				{
					min.z = position.z;
				}

				if( position.x > max.x )
				{
					max.x = position.x;
				}

				if( position.y > max.y )
				{
					max.y = position.y;
				}

				if( position.z > max.z )
				{
					max.z = position.z;
				}
			}
		}

		m_TargetPosCenter = Vector3.zero;

		if( min.x != 999.0f && max.x != -999.0f )
		{
			m_TargetPosCenter = ( max + min ) * 0.5f;
		}

		// プレイヤーとターゲット中心位置計算
		m_PlayerTargetPosCenter = Vector3.zero;

		// The user is folded into the target bounds that were already collected. With no targets,
		// min and max both become the user's position, so the user-plus-targets center is the
		// user.
		Vector3 player_position = m_pUseChara.Model.GetPosition();

		if( player_position.x < min.x )
		{
			min.x = player_position.x;
		}

		if( player_position.y < min.y )
		{
			min.y = player_position.y;
		}

		if( player_position.z < min.z )
		{
			min.z = player_position.z;
		}

		if( player_position.x > max.x )
		{
			max.x = player_position.x;
		}

		if( player_position.y > max.y )
		{
			max.y = player_position.y;
		}

		if( player_position.z > max.z )
		{
			max.z = player_position.z;
		}

		if( min.x != 999.0f && max.x != -999.0f )
		{
			m_PlayerTargetPosCenter = ( max + min ) * 0.5f;
		}

		Scene_Battle_Behaviour.R.mapCamera.SetAutoRotation( false, 0.5f );

		// ダーク化.
		if( m_WorldDark == true )
		{
			m_Battle.SetMapColorEnable( false );
		}

		if( m_SimpleMode == true )
		{
			yield return UpdateSeqOne( -1 );
		}

		// 発動エフェクト.
		if( m_SimpleMode == false )
		{
			// Step 0 always sets the camera with move_wait and always runs FuncAnimation, unlike
			// UpdateSeqOne, which skips the camera and animation when they are NONE.
			var effectParam = new BattleEffectParam();

			if( m_pSkillDB != null )
			{
				effectParam.SetParam( m_pSkillDB, 0 );
			}

			if( m_pItemDB != null )
			{
				effectParam.SetParam( m_pItemDB, 0 );
			}

			yield return FuncCamera( effectParam, true );
			yield return FuncAnimation( effectParam );
			// The opening effect is always made for target 0, whatever its placement type. It is
			// not spread over the targets.
			var pInfo = _CreateEffectData( effectParam.Effect, effectParam.EffectPos, 0, 0.0f, 0.0f );

			float effect_time = effectParam.EndWaitTime;
			// EndWaitTime 0 waits for the effect to die, and a positive value waits for that time.
			// A negative value does not wait.
			while( pInfo != null )
			{
				if( effect_time == 0.0f )
				{
					if( pInfo.IsAlive() == false )
					{
						break;
					}
				}
				else if( effect_time > 0.0f )
				{
					effect_time -= Time.deltaTime;
					if( effect_time <= 0.0f )
					{
						break;
					}
				}
				else
				{
					break;
				}

				yield return null;
			}
		}

		// Numbered steps start at 1 because step 0 has just been played above. In simple mode
		// m_SeqMax is 0, so this loop does nothing.
		for( int i = 1 ; i < m_SeqMax ; i++ )
		{
			yield return UpdateSeqOne( i );
		}

		// ダメージ表記.
		if( m_DamageFunced == false && m_OnEffectDamage != null )
		{
			m_DamageFunced = true;

			if( m_OnEffectDamageBefore != null )
			{
				yield return m_OnEffectDamageBefore( 0.0f );
			}

			List<Coroutine> coroutineList = new List<Coroutine>(16);

			for( int i = 0 ; i < m_TargetMapList.Count ; i++ )
			{
				// All targets' damage coroutines run together. Each one is then awaited in order,
				// so this block continues only after all of them have ended.
				Coroutine coroutine = Scene_Battle_Behaviour.R.StartCoroutine( m_OnEffectDamage( 0.0f, i ) );

				lorriMex.RLib.AddEx<Coroutine>( coroutineList, coroutine );
			}

			for( int i = 0 ; i < coroutineList.Count ; i++ )
			{
				yield return coroutineList[i];
			}

			// After the coroutines end, this waits frame by frame until neither the targets nor
			// the user is still showing damage.
			while( true )
			{
				bool view_off = true;
				for( int i = 0 ; i < m_TargetMapList.Count ; i++ )
				{
					MapInfo mapinfo = m_TargetMapList[i];
					if( mapinfo != null )
					{
						CharaInfo targetCharaInfo = mapinfo.GetCharaInfo( true );
						if( targetCharaInfo != null )
						{
							if( targetCharaInfo.IsDamageView() == true )
							{
								view_off = false;
								break;
							}
						}
					}
				}

				if( m_pUseChara != null )
				{
					if( m_pUseChara.IsDamageView() == true )
					{
						view_off = false;
					}
				}

				if( view_off == true )
				{
					break;
				}

				yield return null;
			}

			if( m_OnEffectDamageAfter != null )
			{
				yield return m_OnEffectDamageAfter();
			}
		}

		// ダーク解除.
		if( m_WorldDark == true )
		{
			m_Battle.SetMapColorEnable( true );
		}

		// Effects are destroyed here even if some were still alive or moving when the sequence
		// ended.
		for( int i = 0 ; i < m_EffectList.Count ; i++ )
		{
			m_EffectList[i].Destroy();
		}

		m_EffectList.Clear();

		// Brings back the equipment, which FuncAnimation may have hidden through WeaponView.
		m_pUseChara.Model.SetEquipRendererEnable( true );

		m_IsBusy = false;
	}

	/// <summary>
	/// Plays one step. It sets the camera and animation if the step has them, spawns its effects,
	/// waits for any moving effects to arrive, fires the damage display if this is the first step
	/// with damage, then waits by EndWaitTime. A positive value counts down that time, 0 waits
	/// until every effect of this step has died, and a negative value does not wait.
	/// </summary>
	private IEnumerator UpdateSeqOne( int seq_no )
	{
		var effectParam = new BattleEffectParam();

		if( m_pSkillDB != null )
		{
			effectParam.SetParam( m_pSkillDB, seq_no );
		}

		if( m_pItemDB != null )
		{
			effectParam.SetParam( m_pItemDB, seq_no );
		}

		// カメラ設定.
		if( effectParam.CameraPos != eCameraPos.NONE ||
			effectParam.CameraZoom != eCameraZoom.NONE )
		{
			yield return FuncCamera( effectParam, true );
		}

		// アニメーション.
		if( effectParam.AnimeType != AnimeTypeLabel.NONE )
		{
			yield return FuncAnimation( effectParam );
		}
		else
		{
			// In simple mode with no animation, this sets the EQUIP_ATTACK1 attack type, which
			// _CreateEffectData reads when the step's effect is BTL_001_WEAPON.
			if( seq_no == -1 && effectParam.AnimeType == AnimeTypeLabel.NONE )
			{
				m_pUseChara.SetAttackType( AnimeTypeLabel.EQUIP_ATTACK1, true );
			}
		}

		// Holds only this step's effects, for the movement and lifetime waits. All effects are
		// also kept in m_EffectList for cleanup.
		List<BattleEffectInfo> effectList = new List<BattleEffectInfo>(16);

		// エフェクト表示.
		if( effectParam.Effect != EffectLabel.NONE )
		{
			eEffectTargetType tarType = this.GetTargetType( effectParam.EffectPos );

			if( tarType == eEffectTargetType.P )
			{
				BattleEffectInfo pInfo = FuncEffect( effectParam, 0, true );
				if( pInfo != null )
				{
					lorriMex.RLib.AddEx<BattleEffectInfo>( effectList, pInfo );
				}
			}
			else if( tarType == eEffectTargetType.E )
			{
				for( int i = 0 ; i < m_TargetMapList.Count ; i++ )
				{
					// Each target's HitFlag decides, together with MissSkip, whether that target
					// gets an effect.
					BattleEffectInfo pInfo = FuncEffect( effectParam, i, m_TargetMapList[i].HitFlag );
					if( pInfo != null )
					{
						lorriMex.RLib.AddEx<BattleEffectInfo>( effectList, pInfo );
					}
				}
			}
			else if( tarType != eEffectTargetType.NONE )
			{
				BattleEffectInfo pInfo = FuncEffect( effectParam, 0, true );
				if( pInfo != null )
				{
					lorriMex.RLib.AddEx<BattleEffectInfo>( effectList, pInfo );
				}
			}

			// 移動完了まち.
			bool hit_check = effectParam.EffectPos == eEffectTargetType.P_E ||
							 effectParam.EffectPos == eEffectTargetType.PR_E ||
							 effectParam.EffectPos == eEffectTargetType.PR_EB1 ||
							 effectParam.EffectPos == eEffectTargetType.E_P;

			while( effectList.Count > 0 && hit_check == true )
			{
				yield return null;
				bool move_now = false;
				for( int i = 0 ; i < effectList.Count ; i++ )
				{
					if( effectList[i].isMove == true )
					{
						move_now = true;
					}
				}
				if( move_now == false )
				{
					break;
				}
			}
		}

		// ダメージ表現.
		if( m_DamageFunced == false && m_OnEffectDamage != null && effectParam.EffectDamage > 0.0f )
		{
			m_DamageFunced = true;
			yield return EffectDamageOne( effectParam );
		}

		// エフェクト処理が終わるまでまち.
		if( effectParam.EndWaitTime > 0.0f )
		{
			float effect_time = effectParam.EndWaitTime;
			while( effect_time > 0.0f )
			{
				effect_time -= Time.deltaTime;
				yield return null;
			}
		}

		// With EndWaitTime 0 and no effects spawned, this loop still waits one frame before it
		// ends.
		if( effectParam.EndWaitTime == 0.0f )
		{
			while( true )
			{
				yield return null;
				bool life_check = true;
				for( int i = 0 ; i < effectList.Count ; i++ )
				{
					if( effectList[i].IsAlive() == true )
					{
						life_check = false;
					}
				}

				if( life_check == true )
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same damage display as the fallback in UpdateSeq, except that it uses the step's EffectSpeed
	/// and EffectDamage. It awaits the before callback, runs every target's damage coroutine and
	/// waits for them, polls until no damage is shown, then awaits the after callback.
	/// </summary>
	private IEnumerator EffectDamageOne( BattleEffectParam effectParam )
	{
		if( m_OnEffectDamageBefore != null )
		{
			yield return m_OnEffectDamageBefore( effectParam.EffectSpeed );
		}

		List<Coroutine> coroutineList = new List<Coroutine>(16);

		for( int i = 0 ; i < m_TargetMapList.Count ; i++ )
		{
			Coroutine coroutine = Scene_Battle_Behaviour.R.StartCoroutine( m_OnEffectDamage( effectParam.EffectDamage, i ) );

			lorriMex.RLib.AddEx<Coroutine>( coroutineList, coroutine );
		}

		for( int i = 0 ; i < coroutineList.Count ; i++ )
		{
			yield return coroutineList[i];
		}

		while( true )
		{
			bool view_off = true;
			for( int i = 0 ; i < m_TargetMapList.Count ; i++ )
			{
				MapInfo mapinfo = m_TargetMapList[i];
				if( mapinfo != null )
				{
					CharaInfo targetCharaInfo = mapinfo.GetCharaInfo( true );
					if( targetCharaInfo != null )
					{
						if( targetCharaInfo.IsDamageView() == true )
						{
							view_off = false;
							break;
						}
					}
				}
			}

			if( m_pUseChara != null )
			{
				if( m_pUseChara.IsDamageView() == true )
				{
					view_off = false;
				}
			}

			if( view_off == true )
			{
				break;
			}

			yield return null;
		}

		if( m_OnEffectDamageAfter != null )
		{
			yield return m_OnEffectDamageAfter();
		}
	}

	/// <summary>
	/// Spawns the step's effect for one target unless MissSkip is set and the target was missed, in
	/// which case it returns null. User and map placements pass true as hit_flag, so they are never
	/// skipped.
	/// </summary>
	private BattleEffectInfo FuncEffect( BattleEffectParam pEffectInfo, int target_no, bool hit_flag )
	{
		BattleEffectInfo pInfo = null;
		if( pEffectInfo.MissSkip == false || hit_flag == true )
		{
			pInfo = this._CreateEffectData( pEffectInfo.Effect, pEffectInfo.EffectPos, target_no, pEffectInfo.EffectSpeed, 0.0f );
		}
		return( pInfo );
	}
}
