/*
 * Runs the battle side of one character: arrow flight for bow and bowgun attacks, follow-up
 * effects after a hit, the guts roll that can leave a defeated unit at 1 HP, and death handling
 * with its experience bonus. An arrow shot goes through SetArrowTarget, which plots the path, then
 * OnArrowEvent, which detaches the arrow and starts the flight, then _ArrowMoveUpdate, which moves
 * it until it lands. Callers poll GetOnArrowHit to learn when the shot is over. GatsuCheck must
 * run before SetBattleDead, because it leaves its roll in GatsuTmp and SetBattleDead uses that
 * result and clears it. DamageNextFunc keeps m_IsBattleAtkAfterBusy raised for its whole run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

[Serializable]
public partial class CharaInfo
{
	//▼ アロー移動用
	private bool	m_UseHitEffect;
	/// <summary>
	/// Holds the arrow's parent while OnArrowEvent has it detached, so _ArrowMoveUpdate can put it
	/// back under the same transform after landing.
	/// </summary>
	private Transform	m_ArrowParent;
	/// <summary>
	/// Cleared when a new target is set or a flight starts. Set when the flight lands or when
	/// OnArrowEvent hides an arrow that has no target. Read through GetOnArrowHit.
	/// </summary>
	private bool	m_OnArrowHit;
	/// <summary>
	/// True from the start of a flight in OnArrowEvent until _ArrowMoveUpdate sees it land. It also
	/// stops OnArrowEvent from starting a second flight mid-air.
	/// </summary>
	private bool	m_ArrowMove;
	/// <summary>
	/// Raised for the full run of DamageNextFunc, including its waits, and exposed through
	/// IsBattleAtkAfterBusy.
	/// </summary>
	private bool	m_IsBattleAtkAfterBusy;
	/// <summary>
	/// The guts effect started in SetBattleDead. BusyGutsEffect drops it once it has ended.
	/// </summary>
	private	BattleEffectInfo	m_GutsEffect;
	private float	m_DamageListWait;
	private bool	m_IsKnockBackBusy;

	//▼ 射程、移動用の変数
	//  射撃
	private		int		m_LenAtkHeightTop10;	//  高さ補正 * 10
	private		int		m_LenAtkArmsHeight;		//  腕とかの効果で地上0高上1高 装備持ってる場合装備で持ってるほうの値をいれておくのだ
	private		int		m_LenAtkMin;
	private		int		m_LenAtkMax;
	private		ExtentTypeLabel	m_LenAtkType;
	private		bool	m_LenAtkUseIgnore;
	//  使用アイテム
	private		int		m_LenItemCharaHeightTop10;	//  高さ補正 * 10
	private		int		m_LenItemHeight;		//  腕とかの効果で地上0高上1高 装備持ってる場合装備で持ってるほうの値をいれておくのだ
	private		int		m_LenItemMin;
	private		int		m_LenItemMax;
	private		ExtentTypeLabel	m_LenItemType;
	//  移動
	private		eMoveType	m_LenMoveType;
	private		int		m_pLenMoveJumMax;
	private		bool	m_ZocThrough;
	//  スキル
	private		int		m_LenSkillCharaHeightTop10;	//  高さ補正 * 10
	private		int		m_LenSkillHeight;		//  腕とかの効果で地上0高上1高 装備持ってる場合装備で持ってるほうの値をいれておくのだ
	private		int		m_LenSkillMin;
	private		int		m_LenSkillMax;
	private		ExtentTypeLabel	m_LenSkillType;

	//▼ モデルで利用するタイプ
	private		AnimeTypeLabel	m_AttackType;
	private		EffectLabel		m_HitEffect;
	private		float			m_AttackRotation;

	//▼ 移動用
	private	eDirect			m_LookDirect;
	private	bool			m_LookDirectActive;
	private bool			m_LookDirectPosActive;
	private eMoveSeq		m_MoveSeq;	//  移動中シーケンス
	private bool			m_MoveSkip;
	private int				m_MoveHeight;
	private int				m_MoveHeightAbs;
	private	Vector3			m_MoveStart;
	private	Vector3			m_MoveTarget;
	private	Vector3			m_MoveP1;
	private float			m_MoveSpeed_Normal;
	private float			m_MoveSpeed_Dying;
	private float			m_MoveTimeDelta;
	private float			m_MoveTimeMax;
	private float			m_JumpTime;
	private float			m_JumpTopTime;
	private int				m_MoveDist;
	private bool			m_SetJump;
	private bool			m_SetFall;
	private float			m_MoveBeforWait;
	private float			m_MoveAfterWait;

	private bool			m_MoveThrough;
	private eCharaSize		m_CharaSize;
	private int				m_Jump;
	//  投げる系の射程
	private	ExtentTypeLabel		m_RangeItemType;
	private	int					m_RangeItemMax;
	private	int					m_RangeItemExLen;
	private	ExtentTypeLabel		m_RangeSkillType;
	private	int					m_RangeSkillMax;
	private	int					m_RangeSkillExLen;

	//▼ debug
	public bool		debugPartyFlag;


	public int			BattleID;			//  バトルID保存しておこうか
	public int			BefMoveX;
	public int			BefMoveY;
	public int			OrderBoost;		//  奥義時のブースト値保存しておいて予告時に参照 / Animにわたしたい
	/// <summary>
	/// Adds to the guts chance in GatsuCheck only while SKILL_491 is equipped as a passive.
	/// SetBattleDead clears it when guts triggers, so it pays out once.
	/// </summary>
	public bool			IndomitableSpirit;
	/// <summary>
	/// Adds to the guts chance only while OPERATION_016 is the active operation for this unit.
	/// SetBattleDead clears it when guts triggers.
	/// </summary>
	public bool			OperationGatsu;
	/// <summary>
	/// Forces the guts chance to 0 in GatsuCheck. DamageNextFunc sets it on the attacker when
	/// damage is reflected, and on this unit for added damage or the death enchant. SetBattleDead
	/// resets it.
	/// </summary>
	public bool			BlockGatsu;
	/// <summary>
	/// Fallback level for the experience bonus in SetBattleDead, used when pDmgSrc is null and this
	/// value is above 0.
	/// </summary>
	public int			DamageLv;		//  倒されたときにも敵が死ぬ用
	public bool			TimeShift;
	public bool			AIRefAtk;		//  アタッカーを狙うAI
	public bool			AIIsBadState;
	public int			AIHpMax;

	//▼ オーブ
	public bool				SkillViewFlag;

	//▼ リザルト
	public bool			ResultExp;
	public int			ResultExpOne;		//  一匹で貰える経験値
	public int			ResultExpGet;		//  増減確認後の経験値
	public bool			ResultExpLvup;
	public bool			ResultJp;
	public int			ResultJp1One;		//  一匹で貰えるJP
	public int			ResultJp2One;		//  一匹で貰えるJP
	public int			ResultJp1Get;		//  増減確認 主
	public int			ResultJp2Get;		//  増減確認 副
	public bool			ResultJp1Lvup;
	public bool			ResultJp2Lvup;

	//▼ バトルで使いたい一時保管変数
	[Header("▼ ")]
	public bool			isLoad;
	/// <summary>
	/// TmpExp and the two hate counters are zeroed by BattleParamReset.
	/// </summary>
	public int			TmpExp;							//  ほんとうにバトル中のみ使うならここで
	public int			TmpHateBase;				//  ダメージ時に累積する値
	public int			TmpHateAdd;					//  ダメージ時に累積する値 / 乗算
	public bool			BoostCheck;					//  ブーストチェック
	public bool			scpCreateFlag;			//  Obect生成アニメをスクリプトから制御する場合TRUE

	/// <summary>
	/// True only after SetBattleDead used a successful guts roll, so the unit survived at 1 HP
	/// instead of dying.
	/// </summary>
	public bool			Gatsu;
	/// <summary>
	/// Result of the latest GatsuCheck roll. SetBattleDead reads it and clears it.
	/// </summary>
	public bool			GatsuTmp;
	public eDirect		SelfDirect;						//  自分の向き
	//▼ デバッグキャラのみで使う用
	public int			DamageTestHp;
	public int			DamageTestMp;

	//▼ バトルFunc用
	[Header("▼ バトルFunc用")]
	public float		DamegeViewTime;
	public eDirect		DamegeDirect;
	public bool			VoiceFlag;
	public bool			DeadBusy;
	public bool			TrapBusy;
	public eDirect		TmpDirect;

	[Header("▼ 移動用")]
	public int			TargtX;
	[Header("▼ 移動用")]
	public int			TargtY;

	private	int			m_SweiCount;
	private	float		m_SweiWait;

	public bool			DirectLock;				//  TRUE時は待機になっても動かない

	//▼ 増援効果
	[Header("▼ 増援効果")]
	public int			AddAtkNum;		//  蓄積された増援数
	public int			AddDefNum;
	public int			HeigtAtk;
	public int			DirectAtk;
	public int			DirectHit;
	public int			SetAtk;
	public int			SetDef;
	public int			SetHit;
	public int			SetAvd;


	/// <summary>
	/// First choice for the level comparison that picks the experience bonus in SetBattleDead.
	/// </summary>
	public CharaInfo			pDmgSrc;
	public CharaInfo			pKabaware;		//  かばおうとするキャラ
	public CharaInfo			pKabai;			//  かばってるキャラ
	public bool					Kabaware;		//  かばおうターンフラグ

	//▼ AI 情報
	[Header("▼ AI 情報")]
	public int		AIHpParam;
	public int		AIMpParam;
	public int		AIHelpFlag;
	public int		AIHelpParam;
	public int		AIHateParam;
	public bool		IsStateDowm;		//  AI判定用
	public int		AINearEnemyLen;		//  最も近い敵の距離
	public int		AIMoveAtkLen;		//  攻撃可能な距離
	public float	AINearEnemyParam;	//  最近敵までの距離に応じて変化するAIパラメータ
	public eAIRange	AITankParam;

	//▼ Model 情報
	[Header("▼ Model 情報")]
	public MapChara_Behaviour	Model;

	private		bool	m_IsLoad;

	/// <summary>
	/// A zero TargetPos counts as "no target" in OnArrowEvent, so after this call the next event
	/// hides the arrow instead of firing it.
	/// </summary>
	public void ResetArrowTarget() {
		m_ArrowPath.TargetPos = Vector3.zero;
	}

	/// <summary>
	/// Returns with no change if the target cell has no map data. Otherwise the shot starts at the
	/// cell given by s.PosX and s.PosY. Both ends are lifted by the same Y offset before the path
	/// is built.
	/// </summary>
	public void SetArrowTarget( int sx, int sy, bool use_hit_effect = true ) {
		if( Scene_Battle_Behaviour.R.battle.GetMapData( sx, sy ) == null ) {
			return;
		}
		Vector3			pos = Scene_Battle_Behaviour.R.battle.GetMapPosition( s.PosX, s.PosY );
		pos.y += DF.ARROW_MAP_POS_ADD_Y;
		Vector3			target_pos = Scene_Battle_Behaviour.R.battle.GetMapPosition( sx, sy );
		target_pos.y += DF.ARROW_MAP_POS_ADD_Y;

		_SetArrowTarget( pos, target_pos, use_hit_effect );
	}

	/// <summary>
	/// Only bows and bowguns get a path. For any other weapon, or none, the earlier target and
	/// flags stay as they were. The centre rate of 0.25 and the weapon's height limit go to the
	/// path. Bowguns use the GUN constant, bows the BOW one. The attack rotation is copied from the
	/// path, and m_OnArrowHit is cleared so pollers wait for this shot.
	/// </summary>
	private void _SetArrowTarget( Vector3 startPos, Vector3 targetPos, bool use_hit_effect ) {
		Equip			equip = GetEquipDB( eEquipSlot.WEAPON );
		if( equip == null || equip.EquipLabel == EquipLabel.NONE ) {
			return;
		}
		if( equip.EquipType != EquipTypeLabel.BOWGUN && equip.EquipType != EquipTypeLabel.BOW ) {
			return;
		}

		float			centerRate = 0.25f;
		float			add_y = DF.ARROW_ADD_Y_MAX_BOW;
		if( equip.EquipType == EquipTypeLabel.BOWGUN ) {
			add_y = DF.ARROW_ADD_Y_MAX_GUN;
		}
		m_ArrowPath.SetTarget( startPos, targetPos, centerRate, DF.ARROW_MOVE_SPEED, add_y );

		SetAttackRotation( m_ArrowPath.AttackRotation );

		m_OnArrowHit = false;
		m_UseHitEffect = use_hit_effect;
	}

	/// <summary>
	/// Does nothing unless a flight is under way. When MoveUpdate reports arrival, the camera is
	/// released and the arrow is put back under its saved parent with an identity local transform.
	/// The arrow is then hidden, the weapon's first HitEft is played at the target if asked for,
	/// and the rotation reset. m_OnArrowHit is set last.
	/// </summary>
	private void _ArrowMoveUpdate() {

		if( m_ArrowMove == true ) {

			MapCharaWeaponModelController		arrow_controller = Model.GetWeaponController( Chara3D_ObjectType.Arrow );

			if( m_ArrowPath.MoveUpdate( arrow_controller.transform, true ) == true ) {

				Scene_Battle_Behaviour.R.mapCamera.ResetAttach();

				arrow_controller.transform.SetParent( m_ArrowParent, false );
              arrow_controller.transform.localScale = Vector3.one;
              arrow_controller.transform.localPosition = Vector3.zero;
              arrow_controller.transform.localEulerAngles = Vector3.zero;

				arrow_controller.TrailDeactivate();
				arrow_controller.gameObject.SetSelfActive( false );

				if( m_UseHitEffect == true ) {
					Equip				equip = GetEquipDB( eEquipSlot.WEAPON );
					BattleEffectInfo	effInfo = new BattleEffectInfo( eEffectTargetType.NONE );
					effInfo.LoadToPlay( equip.HitEft[0], null, Vector3.zero, m_ArrowPath.TargetPos, 0, 0, 0, 0, 0, 0, 0, 0, 0 );
				}

				SetAttackRotation( 0.0f );
				m_ArrowMove = false;

				m_OnArrowHit = true;
			}
		}
	}

	/// <summary>
	/// Draws the preview line through the path's start, centre and target, together with its
	/// HitRate. It only does so when the model has an arrow controller.
	/// </summary>
	public void ViewArrowLine() {

		if( Model.GetWeaponController( Chara3D_ObjectType.Arrow ) != null ) {
			Scene_Battle_Behaviour.R.arrowLine.ViewPoint( m_ArrowPath.StartPos, m_ArrowPath.CenterPos, m_ArrowPath.TargetPos, m_ArrowPath.HitRate );
		}
	}
	
	//  主にバトル前プレビュー時に呼び出す
	//  ターゲット座標をセットしてあるので、装備から障害物の位置がわかるのだ
	//  TRUE : Hit　/　FALSE : Miss
	public bool ArrowHitCheck() {
		Equip			equip = GetEquipDB( eEquipSlot.WEAPON );
		if( equip.EquipType != EquipTypeLabel.BOWGUN && equip.EquipType != EquipTypeLabel.BOW ) {
			return true;

		} else {
			if( m_ArrowPath.HitRate != 0.0f ) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Looks up the target index in the per-cell arrow table of the shooter's map cell. A missing
	/// entry is a miss. A bow reads the bow flag and a bowgun the gun flag. Other weapons hit
	/// without a lookup.
	/// </summary>
	public bool ArrowHitCheckSimple( MapInfo pCharaMap, int target_pos ) {
		Equip			equip = GetEquipDB( eEquipSlot.WEAPON );
		if( equip.EquipType != EquipTypeLabel.BOWGUN && equip.EquipType != EquipTypeLabel.BOW ) {
			return true;

		} else {
			MapInfoArrow		pArrow = pCharaMap.GetMapInfoArrow( target_pos );
			if( pArrow == null ) {
				return false;
			}
			if( equip.EquipType == EquipTypeLabel.BOW ) {
				return pArrow.bow;
			}
			if( equip.EquipType == EquipTypeLabel.BOWGUN ) {
				return pArrow.gun;
			}
		}
		return true;
	}

	/// <summary>
	/// Turns grid coordinates into a row-major index, ty * width + tx. On a map 10 wide, tx 3 and
	/// ty 2 give 23. That index is checked against the map data of the shooter's own cell.
	/// </summary>
	public bool ArrowHitCheckSimple( int tx, int ty ) {
		Equip			equip = GetEquipDB( eEquipSlot.WEAPON );
		if( equip.EquipType != EquipTypeLabel.BOWGUN && equip.EquipType != EquipTypeLabel.BOW ) {
			return true;

		} else {
			Vector2Int		mapSize = Scene_Battle_Behaviour.R.battle.GetMapSize();
			int				target_pos = ty * mapSize.x + tx;
			MapInfo			pCharaMap = Scene_Battle_Behaviour.R.battle.GetMapData( s.PosX, s.PosY );
			return ArrowHitCheckSimple( pCharaMap, target_pos );
		}
	}

	/// <summary>
	/// Fire branch: needs a target and no flight under way. Setting parent to null keeps the
	/// arrow's world position, and StartPos is replaced with that position, so the flight begins
	/// where the model is, not at the lifted cell point. The camera then follows the arrow. Cancel
	/// branch: with no target and the arrow visible, it hides the arrow and marks the shot finished
	/// so waiting code can move on. A target plus a flight already running leaves everything alone.
	/// </summary>
	public void OnArrowEvent() {

		MapCharaWeaponModelController		arrow_controller = Model.GetWeaponController( Chara3D_ObjectType.Arrow );
		if( arrow_controller == null ) {
			return;
		}

		if( (m_ArrowPath.TargetPos != Vector3.zero ) && ( m_ArrowMove == false ) ) {
			m_ArrowParent = arrow_controller.transform.parent;
			arrow_controller.transform.parent = null;
			m_ArrowPath.StartPos = arrow_controller.transform.position;

			arrow_controller.OnTrailEventOn();

			Scene_Battle_Behaviour.R.mapCamera.SetAttach( arrow_controller.gameObject );

			m_ArrowMove = true;
			m_OnArrowHit = false;
			return;
		}

		//  矢が設定されてて attackPoint が設定されてない場合 != OnArrowHit タイミング
		if( ( m_ArrowPath.TargetPos == Vector3.zero ) && ( arrow_controller.gameObject.activeSelf == true ) ) {
			arrow_controller.TrailDeactivate();
			arrow_controller.gameObject.SetSelfActive( false );
			m_ArrowMove = false;
			m_OnArrowHit = true;
		}
	}

	public bool GetOnArrowHit() {
		return m_OnArrowHit;
	}

	public void BattleParamReset() {
		TmpExp = 0;
		TmpHateBase = 0;
		TmpHateAdd = 0;
		DamegeViewTime = 0;
		VoiceFlag = false;
	}

	/// <summary>
	/// Only units whose s.UType is PLAYE can speak. The chance is the character table's VoicePar,
	/// rolled as a percent.
	/// </summary>
	public bool CheckVoice() {
		if( s.UType != eUType.PLAYE ) {
			return false;
		}
		Chara		dbChara = ExcelDBController.GetData( s.CLabel );
		return SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent( dbChara.VoicePar );
	}

	//  汎用
	IEnumerator WaitTime( float wait_time ) {
		while( wait_time > 0 ) {
			wait_time -= Time.deltaTime;
			yield return null;
		}
	}

	public bool IsBattleAtkAfterBusy() {
		return m_IsBattleAtkAfterBusy;
	}

	/// <summary>
	/// A zero chance returns false at once, without the resistance check. Otherwise the chance is
	/// turned into a value for this target against the given resist stat, then checked for the
	/// state.
	/// </summary>
	private	bool	CheckStateRegist( CharaInfo pUse, int add_par_param, eCharaParam regi_type, StateLabel state_type ) {
		if( add_par_param == 0 ) {
			return false;
		}
		int			regist = DF.GetStateRegist( pUse, this, add_par_param, regi_type );
		return DF.CheckStatePer( this, state_type, regist );

	}
	//  バトル時のダメージ計算後に独立して動作を制御するためのコルーチン
	public	IEnumerator	DamageNextFunc( CharaInfo pAtk, int damage ) {
		m_IsBattleAtkAfterBusy = true;

		int			knockBack = pAtk.GetEquipDB( eEquipSlot.WEAPON ).KnockBack;
		knockBack += pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_KNOCKBACK_UP );
		if( knockBack > 0 ) {
			// Knockback chance is the weapon's KnockBack plus its knockback enchant. It is tried
			// only when the total is above 0, and passed with a weight of 1.
			int		oneWeight = 1;
			if( DF.CheckKnockback( pAtk, this, knockBack ) == true ) {
				yield return IKnockBack( pAtk, oneWeight );
			}
		}

		//  ダメージに反射割合を乗じたものを、ダメージ元に持っていく
		if( IsPassiveSkillToEquip( SkillLabel.SKILL_171_DARKMONK_PHYSICREFLECTION ) == true ) {
			int			do_damage = damage * GetSkillParamA( SkillLabel.SKILL_171_DARKMONK_PHYSICREFLECTION ) / 100;
			if( do_damage > 0 ) {
				pAtk.SetDamageView( StateLabel.VIEW_HP_DAMAGE, do_damage, false, SystemTextLabel.NONE );
				pAtk.AddHP( -do_damage );
				pAtk.BlockGatsu = true;
			}
		}
		if( IsState( StateLabel.BUF_REF_PYH ) == true ) {
			int			do_damage = damage * GetStateParamA( StateLabel.BUF_REF_PYH ) / 100;
			if( do_damage > 0 ) {
				pAtk.SetDamageView( StateLabel.VIEW_HP_DAMAGE, do_damage, false, SystemTextLabel.NONE );
				pAtk.AddHP( -do_damage );
				pAtk.BlockGatsu = true;
			}
		}
		// This and the golem passive below reflect only on even turns, where Turn % 2 == 0, and
		// they use parameter B.
		if( IsPassiveSkillToEquip( SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN ) == true
		&&( GlobalParam.I.s.Turn % 2 == 0 ) ) {
			int			do_damage = damage * GetSkillParamB( SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN ) / 100;
			if( do_damage > 0 ) {
				pAtk.SetDamageView( StateLabel.VIEW_HP_DAMAGE, do_damage, false, SystemTextLabel.NONE );
				pAtk.AddHP( -do_damage );
				pAtk.BlockGatsu = true;
			}
		}
		if( IsPassiveSkillToEquip( SkillLabel.SKILL_679_GOLEM_PASSIVE2 ) == true
		&&( GlobalParam.I.s.Turn % 2 == 0 ) ) {
			int			do_damage = damage * GetSkillParamB( SkillLabel.SKILL_679_GOLEM_PASSIVE2 ) / 100;
			if( do_damage > 0 ) {
				pAtk.SetDamageView( StateLabel.VIEW_HP_DAMAGE, do_damage, false, SystemTextLabel.NONE );
				pAtk.AddHP( -do_damage );
				pAtk.BlockGatsu = true;
			}
		}
		if( IsPassiveSkillToEquip( SkillLabel.SKILL_682_GOLEM_PASSIVE5 ) == true ) {
			int			do_damage = damage * GetSkillParamA( SkillLabel.SKILL_682_GOLEM_PASSIVE5 ) / 100;
			if( do_damage > 0 ) {
				pAtk.SetDamageView( StateLabel.VIEW_HP_DAMAGE, do_damage, false, SystemTextLabel.NONE );
				pAtk.AddHP( -do_damage );
				pAtk.BlockGatsu = true;
			}
		}
		int			enchant_par;
		enchant_par = GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_REF_PYH );
		if( enchant_par != 0 ) {
			int			do_damage = damage * enchant_par / 100;
			if( do_damage > 0 ) {
				pAtk.SetDamageView( StateLabel.VIEW_HP_DAMAGE, do_damage, false, SystemTextLabel.NONE );
				pAtk.AddHP( -do_damage );
				pAtk.BlockGatsu = true;
			}
		}
		//  ダメージに吸血率を乗じたものを、ダメージ先に持たせる
		int			absorb_par = 0;
		absorb_par += pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_ABSORB_HP );
		// For positive damage the value is negative. Damage 200 with 10 percent drain gives -20,
		// the heal view gets -20, and AddHP gets +20. MP drain works the same way below.
		int			add_value = - damage * absorb_par / 100;
		if( add_value != 0 ) {
			pAtk.SetDamageView( StateLabel.VIEW_HP_HEAL, add_value, false, SystemTextLabel.NONE );
			pAtk.AddHP( - add_value );
		}
		absorb_par = 0;
		absorb_par += pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_ABSORB_MP );
		add_value = - damage * absorb_par / 100;
		if( add_value != 0 ) {
			pAtk.SetDamageView( StateLabel.VIEW_MP_HEAL, add_value, false, SystemTextLabel.NONE );
			pAtk.AddMP( - add_value );
		}
		//  ダメージ付加
		int			add_damage;
		// Flat added damage is applied whatever the hit did, and it blocks this unit's guts.
		add_damage = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_DMG );
		if( add_damage != 0 ) {
			SetDamageView( StateLabel.VIEW_HP_DAMAGE, add_damage, false, SystemTextLabel.NONE );
			AddHP( -add_damage );
			BlockGatsu = true;
		}
		if( pAtk.IsState( StateLabel.BUF_WEAPON_ADD_DMG ) == true ) {
			int			tmp_add_damage = pAtk.GetStateParamA( StateLabel.BUF_WEAPON_ADD_DMG );
			SetDamageView( StateLabel.VIEW_HP_DAMAGE, tmp_add_damage, false, SystemTextLabel.NONE );
			AddHP( -tmp_add_damage );
			BlockGatsu = true;
		}
		//  ステータス異常付加
		enchant_par = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_SLOW );
		// Each ailment needs a nonzero enchant and a passed resistance check, and lasts 4 turns.
		// Poison uses the attacker's s.Lv as its strength.
		if( enchant_par != 0 
		&&( CheckStateRegist( pAtk, enchant_par, eCharaParam.BAD_SLOW, StateLabel.BAD_SLOW ) == true ) ) {
			SetStateParam( StateLabel.BAD_SLOW, 0, eTurnType.TURN, 4, null, true );
			yield return WaitTime( 0.4f );
		}
		enchant_par = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_POISON );
		if( enchant_par != 0 
		&&( CheckStateRegist( pAtk, enchant_par, eCharaParam.BAD_POISON, StateLabel.BAD_POISON ) == true ) ) {
			SetStateParam( StateLabel.BAD_POISON, pAtk.s.Lv, eTurnType.TURN, 4, null, true );
			yield return WaitTime( 0.4f );
		}
		enchant_par = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_SILENCE );
		if( enchant_par != 0 
		&&( CheckStateRegist( pAtk, enchant_par, eCharaParam.BAD_SILENCE, StateLabel.BAD_SILENCE ) == true ) ) {
			SetStateParam( StateLabel.BAD_SILENCE, 0, eTurnType.TURN, 4, null, true );
			yield return WaitTime( 0.4f );
		}
		enchant_par = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_PARALYZE );
		if( enchant_par != 0 
		&&( CheckStateRegist( pAtk, enchant_par, eCharaParam.BAD_PARALYZE, StateLabel.BAD_PARALYZE ) == true ) ) {
			SetStateParam( StateLabel.BAD_PARALYZE, 0, eTurnType.TURN, 4, null, true );
			yield return WaitTime( 0.4f );
		}
		enchant_par = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_DEAD_COUNT );
		if( enchant_par != 0 
		&&( CheckStateRegist( pAtk, enchant_par, eCharaParam.BAD_DEATH, StateLabel.BAD_DEAD_COUNT ) == true ) ) {
			SetStateParam( StateLabel.BAD_DEAD_COUNT, 0, eTurnType.TURN, DF.COUNT_DEATH_TURN_BASE, null, true );
			yield return WaitTime( 0.4f );
		}
		enchant_par = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_NEAR_DEATH );
		// Skipped when this unit is already dying. HP is set straight to max HP times DF.DYING_PAR
		// / 100, using integer division.
		if( enchant_par != 0 
		&& ( isDying() == false )
		&&( CheckStateRegist( pAtk, enchant_par, eCharaParam.BAD_DEATH, StateLabel.MES_NEAR_DEAD ) == true ) ) {
			EffectPlay( EffectLabel.BTL_059_DEATH_HIT, eEffecPos.BASE );
			s.HpNow = GetParam( eCharaParam.HP, null ) * DF.DYING_PAR / 100;
			yield return WaitTime( 0.4f );
		}
		enchant_par = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_DEATH );
		// HP goes straight to 0. BlockGatsu is set first so the later guts roll cannot save the
		// unit.
		if( enchant_par != 0 
		&&( CheckStateRegist( pAtk, enchant_par, eCharaParam.BAD_DEATH, StateLabel.MES_DEAD ) == true ) ) {
			BlockGatsu = true;
			EffectPlay( EffectLabel.BTL_059_DEATH_HIT, eEffecPos.BASE );
			s.HpNow = 0;
			yield return WaitTime( 0.4f );
		}
		enchant_par = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_ATK_P_DW );
		// Index 0 of each debuff enchant is the chance and index 1 the amount. Each is resisted
		// through REGI_SPIRIT and lasts 2 turns.
		if( enchant_par != 0 
		&&( CheckStateRegist( pAtk, enchant_par, eCharaParam.REGI_SPIRIT, StateLabel.NONE ) == true ) ) {
			int			value = pAtk.GetEquipEnchantParam( 1, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_ATK_P_DW );
			SetStateParam( StateLabel.DEB_ATK_P_DW, value, eTurnType.TURN, 2, null, true );
			EffectPlay( DF.DEB_EFFECT_ATK, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}
		enchant_par = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_DEF_P_DW );
		if( enchant_par != 0 
		&&( CheckStateRegist( pAtk, enchant_par, eCharaParam.REGI_SPIRIT, StateLabel.NONE ) == true ) ) {
			int			value = pAtk.GetEquipEnchantParam( 1, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_DEF_P_DW );
			SetStateParam( StateLabel.DEB_DEF_P_DW, value, eTurnType.TURN, 2, null, true );
			EffectPlay( DF.DEB_EFFECT_DEF, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}
		enchant_par = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_MAT_P_DW );
		if( enchant_par != 0 
		&&( CheckStateRegist( pAtk, enchant_par, eCharaParam.REGI_SPIRIT, StateLabel.NONE ) == true ) ) {
			int			value = pAtk.GetEquipEnchantParam( 1, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_MAT_P_DW );
			SetStateParam( StateLabel.DEB_MAT_P_DW, value, eTurnType.TURN, 2, null, true );
			EffectPlay( DF.DEB_EFFECT_MAT, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}
		enchant_par = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_MDF_P_DW );
		if( enchant_par != 0 
		&&( CheckStateRegist( pAtk, enchant_par, eCharaParam.REGI_SPIRIT, StateLabel.NONE ) == true ) ) {
			int			value = pAtk.GetEquipEnchantParam( 1, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_MDF_P_DW );
			SetStateParam( StateLabel.DEB_MDF_P_DW, value, eTurnType.TURN, 2, null, true );
			EffectPlay( DF.DEB_EFFECT_MDF, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}
		enchant_par = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_HIT_P_DW );
		if( enchant_par != 0 
		&&( CheckStateRegist( pAtk, enchant_par, eCharaParam.REGI_SPIRIT, StateLabel.NONE ) == true ) ) {
			int			value = pAtk.GetEquipEnchantParam( 1, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_HIT_P_DW );
			SetStateParam( StateLabel.DEB_HIT_P_DW, value, eTurnType.TURN, 2, null, true );
			EffectPlay( DF.DEB_EFFECT_HIT, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}
		enchant_par = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_AVD_P_DW );
		if( enchant_par != 0 
		&&( CheckStateRegist( pAtk, enchant_par, eCharaParam.REGI_SPIRIT, StateLabel.NONE ) == true ) ) {
			int			value = pAtk.GetEquipEnchantParam( 1, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_AVD_P_DW );
			SetStateParam( StateLabel.DEB_AVD_P_DW, value, eTurnType.TURN, 2, null, true );
			EffectPlay( DF.DEB_EFFECT_AVD, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}
		enchant_par = pAtk.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_SPD_P_DW );
		if( enchant_par != 0 
		&&( CheckStateRegist( pAtk, enchant_par, eCharaParam.REGI_SPIRIT, StateLabel.NONE ) == true ) ) {
			int			value = pAtk.GetEquipEnchantParam( 1, EnchantCategoryLabel.ENCHANT_WEAPON_ADD_SPD_P_DW );
			SetStateParam( StateLabel.DEB_SPD_P_DW, value, eTurnType.TURN, 2, null, true );
			EffectPlay( DF.DEB_EFFECT_SPD, eEffecPos.BASE );
			yield return WaitTime( 0.4f );
		}


		// Cleared only after every step has run, so callers waiting on IsBattleAtkAfterBusy see
		// the whole sequence.
		m_IsBattleAtkAfterBusy = false;
	}

	/// <summary>
	/// GatsuTmp is cleared first so no stale success carries over. Percent sources are summed, then
	/// one roll is made. For example, 10 from a skill, 5 from an enchant and 20 from the buff give
	/// a 35 percent roll. BlockGatsu overrides everything with 0.
	/// </summary>
	public void GatsuCheck() {
		GatsuTmp = false;
		int		gatsu_par = 0;
		if( IsPassiveSkillToEquip( SkillLabel.SKILL_142_BISHOP_GUTS ) == true ) {
			gatsu_par += GetSkillParamA( SkillLabel.SKILL_142_BISHOP_GUTS );
		}
		if( IsPassiveSkillToEquip( SkillLabel.SKILL_681_GOLEM_PASSIVE4 ) == true ) {
			gatsu_par += GetSkillParamA( SkillLabel.SKILL_681_GOLEM_PASSIVE4 );
		}
		gatsu_par += GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_GUTS_UP );
		if( IsState( StateLabel.BUF_GUTS ) == true ) {
			gatsu_par += GetStateParamA( StateLabel.BUF_GUTS );
		}
		if( GlobalParam.I.GetActiveOperation( this ) == OperationLabel.OPERATION_016
		&& OperationGatsu == true ) {
			gatsu_par += GlobalParam.I.GetOperationParam( OperationLabel.OPERATION_016, 1 );
		}
		if( IsPassiveSkillToEquip( SkillLabel.SKILL_491_ABBAAS_INDOMITABLESPIRIT ) == true 
		&& IndomitableSpirit == true ) {
			gatsu_par += GetSkillParamA( SkillLabel.SKILL_491_ABBAAS_INDOMITABLESPIRIT );
		}
		if( BlockGatsu == true ) {
			gatsu_par = 0;
		}
		if( SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent( gatsu_par ) == true ) {
			GatsuTmp = true;
		}
	}

	/// <summary>
	/// Statuses are reset and BlockGatsu cleared before the branch either way. On a successful
	/// roll, the unit is revived at 1 HP and both one-off guts sources are used up. Otherwise,
	/// tie-break states are removed when the unit held one, the death coroutine runs on the battle
	/// behaviour, and the experience bonus is added only if exp_to_bonus is true.
	/// </summary>
	public void SetBattleDead( bool exp_to_bonus ) {
		Gatsu = false;
		ResetStatus( true );
		SetStatusIcon();
		s.WaitBonusFlag = false;
		BlockGatsu = false;
		if( GatsuTmp == true ) {
			Gatsu = true;
			GatsuTmp = false;
			IndomitableSpirit = false;
			OperationGatsu = false;
			s.HpNow = 1;
			SetDamageView( StateLabel.VIEW_GUTS, 0, false, SystemTextLabel.NONE );
			m_GutsEffect = EffectPlay( EffectLabel.BTL_250_GUTS, eEffecPos.BASE );
			SetAnime( eAnimatorTrigger.TriggerAnimChange );
			SetStatusIcon();
		} else {
			
			//  タイマン用処理
			if( IsState( StateLabel.BUF_TAIMAN ) == true ) {
				Scene_Battle_Behaviour.R.battle.TaimanDelStateAll();
			}
			Scene_Battle_Behaviour.R.battle.StartCoroutine( _IBattleDead() );

			if( exp_to_bonus == false ) {
				return;
			}

			//  経験値撃破ボーナスを獲得する
			int				lv_fff = 0;
			if( pDmgSrc != null ) {
				lv_fff = s.Lv - pDmgSrc.s.Lv;
			} else if( DamageLv > 0 ) {
				lv_fff = s.Lv - DamageLv;
			} else {
				Stage		stage = ExcelDBController.GetData( GlobalParam.I.s.StageNow );
				lv_fff = s.Lv - stage.Lv;
			}

			// A difference of 0 keeps EXP_BASE, and the table caps at ±5. For example, level 12
			// beaten by level 9 gives 3, which picks EXP_P3. Level 4 beaten by level 10 gives -6,
			// which picks EXP_M5.
			ExpLabel	expLabel = ExpLabel.EXP_BASE;
			if( lv_fff >= 5 ) {
				expLabel = ExpLabel.EXP_P5;
			}
			if( lv_fff == 4 ) {
				expLabel = ExpLabel.EXP_P4;
			}
			if( lv_fff == 3 ) {
				expLabel = ExpLabel.EXP_P3;
			}
			if( lv_fff == 2 ) {
				expLabel = ExpLabel.EXP_P2;
			}
			if( lv_fff == 1 ) {
				expLabel = ExpLabel.EXP_P1;
			}
			if( lv_fff == -1 ) {
				expLabel = ExpLabel.EXP_M1;
			}
			if( lv_fff == -2 ) {
				expLabel = ExpLabel.EXP_M2;
			}
			if( lv_fff == -3 ) {
				expLabel = ExpLabel.EXP_M3;
			}
			if( lv_fff == -4 ) {
				expLabel = ExpLabel.EXP_M4;
			}
			if( lv_fff <= -5 ) {
				expLabel = ExpLabel.EXP_M5;
			}

			Exp			expDB = ExcelDBController.GetData( expLabel );
			// The table value is picked by game mode and doubled when s.Boost is set. It is added
			// to the stage bonus total and shown in the function window.
			int			expDead = expDB.Dead[ GlobalParam.I.s.GameMode ];
			if( s.Boost == true ) {
				expDead *= 2;
			}

			GlobalParam.I.s.StageBonusExp += expDead;
			Scene_Battle_Behaviour.R.uiMain.funcWindow.SetParam( "ExpBonus+" + GlobalParam.I.GetIntString( expDead ), BaseIconLabel.PARAM_EXP, -1 );
		}
	}

	/// <summary>
	/// True while the guts effect is still alive. Once it has ended the reference is dropped, so
	/// later calls return false without asking the effect again.
	/// </summary>
	public bool BusyGutsEffect() {
		if( m_GutsEffect != null ) {
			if( m_GutsEffect.IsAlive() == true ) {
				return true;
			}
			m_GutsEffect = null;
		}
		return false;
	}
}
