/*
 * Holds the serializable runtime and save-data classes for objects, movement points, traps, enemy
 * and event placement and rule data of a battle map. MapObjectInfo wraps a
 * MapObjectModelController. CreateObject builds the model from the object's table row, SetPosition
 * places it on a grid cell, and the colour, open and UI methods forward to the model only while it
 * exists. FuncTrap resolves a trap against a character by reading the trap row through the
 * object's row, and can open every object in the global list that shares the label. The save-data
 * classes duplicate their fields through CreateCopy, which fills a passed target or a new
 * instance.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

[Serializable]
public class MapObjectInfo
{
	/// <summary>
	/// Key into ExcelDBController for prefab, icon, direction and trap data, and also the index
	/// into the global MapObjectOpen table in SetOpen.
	/// </summary>
	public MapObjectLabel	label;
	public int				x;
	public int				y;
	public bool				ui_open;
	/// <summary>
	/// Null until CreateObject loads a prefab and again after Destroy; the forwarding methods test
	/// it, so calling them before creation changes no visuals.
	/// </summary>
	public MapObjectModelController Model;
	/// <summary>
	/// When true, SetMapColor leaves the model's colour alone; highlight power is still applied.
	/// </summary>
	public bool				colorSetIgnore;
	/// <summary>
	/// Set by SelectBlinkStart and read by Update_Color, so the blink only shows while Update_Color
	/// is called repeatedly.
	/// </summary>
	private bool			m_BlinkEnable;

	/// <summary>
	/// Persisted part of the object; only the editor ID from the constructor is stored in it.
	/// </summary>
	public SaveDataObject s = new SaveDataObject();

	//	コンストラクタ.
	public MapObjectInfo( int _editor_id, MapObjectLabel _label)
	{
		s.MapEditorID	= _editor_id;
		label		= _label;
	}
	//	実物生成.
	public	void CreateObject( Transform parent, bool open_flag )
	{
		// Destroy runs first so a repeated CreateObject replaces the old model instead of leaving
		// it in the scene.
		this.Destroy();

		MapObject pData = ExcelDBController.GetData( label );
		string prefab_name		= pData.PrefabName;
		string iconName			= pData.UIIconName;

		// A row with no prefab name gets no model, and the Destroy above has already left Model
		// null.
		if( string.IsNullOrEmpty( prefab_name ) )
		{
			return;
		}
		string path				= lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_MapObjectPrefab( label );
		GameObject pModel		= lorriMex.SingletonMonoBehaviour<GlobalParam>.I.poolRes.Load2Create( path, "map_common", prefab_name, parent );
		Model					= pModel.GetComponent<MapObjectModelController>();

		string iconPath			= lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_MapObjectIcon( label );
		// Passes KeyIconLabel.NONE, so map objects show no key icon, unlike MapPointInfo which
		// passes the A key.
		Model.Initialize( pData.UIIconPosY, iconName, iconPath, KeyIconLabel.NONE );

		if( Model != null )
		{
			// Applies the open state without animation, so a freshly built model shows its state
			// at once.
			Model.SetOpen( open_flag, false );
		}

	}
	//	位置設置.
	public	void	SetPosition( int _x, int _y )
	{
		x		= _x;
		y		= _y;

		if( Model == null )
		{
			return;
		}

		MapInfo pMap		= Scene_Battle_Behaviour.R.battle.GetMapData( x, y );
		Vector3 vec_pos		= Scene_Battle_Behaviour.R.battle.GetMapPosition( x, y );
		Model.transform.position	= vec_pos;
		// Only the Y axis is rotated, from the table's Direct value converted by DF.GetDirectRot.
		float rot_y			= DF.GetDirectRot( ExcelDBController.GetData( label ).Direct );
		RLib.SetLocalEulerAngles( Model.gameObject, 0, rot_y, 0);
	}
	//	アニメオープン.
	public	void	SetOpen( bool flag, bool animation )
	{
		// The global open table is written before the model check, so the state is recorded even
		// when no model exists.
		SingletonMonoBehaviour<GlobalParam>.I.s.MapObjectOpen[ (int)label ]	= flag ? 1 : 0;

		if( Model != null )
		{
			Model.SetOpen( flag, animation );
		}
	}
	//	破棄.
	public	void	Destroy()
	{
		if( Model != null )
		{
			Model.Destroy();
			UnityEngine.GameObject.Destroy( Model.gameObject );
			Model = null;
		}
	}
	//	点滅開始.
	public	void	SelectBlinkStart()
	{
		m_BlinkEnable = true;
	}
	//	点滅停止.
	public	void	SelectBlinkStop()
	{
		// Power is reset to 1 before blinking stops so the model is not left at an in-between
		// blink value.
		SetHighlightColorPower( 1 );
		m_BlinkEnable = false;
	}
	//	色アニメ.
	public	void	Update_Color()
	{
		if( m_BlinkEnable )
		{
			// The blink value comes from the battle, so all blinking objects pulse in step;
			// without a battle scene nothing changes.
			if( Scene_Battle_Behaviour.R != null )
			{
				float i_param			= Scene_Battle_Behaviour.R.battle.GetMapBlinkParam();
				SetHighlightColorPower( i_param );
			}
		}
	}
	//	UIロック.
	public	void	SetUILock( bool flag )
	{
		if( Model != null )
		{
			Model.SetUILock( flag );
		}
	}
	//	オープン・クローズ.
	public	void	SetUIOpen( bool flag )
	{
		if( Model != null )
		{
			Model.SetUIOpen( flag );
		}
	}
	//	マップの色.
	public	void	SetMapColor( float param )
	{
		if( Model != null )
		{
			if( !colorSetIgnore )
			{
				Model.SetMapColor( param );
			}
		}
	}
	//	基点の色.
	public	void	SetHighlightColorPower( float param )
	{
		if( Model != null )
		{
			Model.SetHighlightColorPower( param );
		}
	}
	//	トラップエフェクト.
	public	bool	PlayTrapEffect( BattleEffectInfo pTrapEffect, CharaInfo pTarget )
	{
		MapObject		pData		= ExcelDBController.GetData( label );
		MapTrap			pTrap		= ExcelDBController.GetData( pData.TrapLabel );
		// Returns true only when the trap row names an effect. A non-targeted effect plays at the
		// cell's world position; a targeted one attaches to the target model at its BASE position.
		if( pTrap.EffectLabel != EffectLabel.NONE )
		{
			if( !pTrap.EffectTarget )
			{
				Vector3		vec_pos		= Scene_Battle_Behaviour.R.battle.GetMapPosition( x, y );
				pTrapEffect.LoadToPlay( pTrap.EffectLabel, null, vec_pos, vec_pos );
			}
			else
			{
				pTrapEffect.LoadToPlay( pTrap.EffectLabel, pTarget.Model.transform, Vector3.zero, pTarget.FindPosition( eEffecPos.BASE ) );
			}
			return	true;
		}
		return	false;
	}
	//	トラップ機能.
	public void FuncTrap( CharaInfo pTarget )
	{
		MapObject		pData		= ExcelDBController.GetData( label );
		MapTrap			pTrap		= ExcelDBController.GetData( pData.TrapLabel );

		// MAX marks "no status ailment"; only these five trap states map to a resistance
		// parameter.
		eCharaParam state_regist	= eCharaParam.MAX;

		if( pTrap.StateLabel == StateLabel.BAD_SLOW )			state_regist	= eCharaParam.BAD_SLOW;
		if( pTrap.StateLabel == StateLabel.BAD_POISON )			state_regist	= eCharaParam.BAD_POISON;
		if( pTrap.StateLabel == StateLabel.BAD_SILENCE )		state_regist	= eCharaParam.BAD_SILENCE;
		if( pTrap.StateLabel == StateLabel.BAD_PARALYZE )		state_regist	= eCharaParam.BAD_PARALYZE;
		if( pTrap.StateLabel == StateLabel.BAD_DEAD_COUNT )		state_regist	= eCharaParam.BAD_DEATH;

		//	無効化スキル等々
		bool disable			= pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_574_ENEMY_TRAPBREAK);	//	スキルで無効.

		// Besides the passive skill, any character size other than 1 also disables the trap.
		if( pTarget.GetParam( eCharaParam.CHARA_SIZE, null, false ) != 1 )disable = true;

		// A disabled trap shows VIEW_DESTROY_TRAP, but only when it carries one of the five states
		// or an element; other traps show nothing.
		if( disable )
		{
			//	マスギミック無効.
			if( pTrap.StateLabel == StateLabel.BAD_SLOW )			 pTarget.SetDamageView( StateLabel.VIEW_DESTROY_TRAP, 0 );
			else if( pTrap.StateLabel == StateLabel.BAD_POISON )	 pTarget.SetDamageView( StateLabel.VIEW_DESTROY_TRAP, 0 );
			else if( pTrap.StateLabel == StateLabel.BAD_SILENCE )	 pTarget.SetDamageView( StateLabel.VIEW_DESTROY_TRAP, 0 );
			else if( pTrap.StateLabel == StateLabel.BAD_PARALYZE )	 pTarget.SetDamageView( StateLabel.VIEW_DESTROY_TRAP, 0 );
			else if( pTrap.StateLabel == StateLabel.BAD_DEAD_COUNT ) pTarget.SetDamageView( StateLabel.VIEW_DESTROY_TRAP, 0 );
			else if( pTrap.ElementType != ElementTypeLabel.NONE )	 pTarget.SetDamageView( StateLabel.VIEW_DESTROY_TRAP, 0 );
		}

		//	マスギミックの持ち主.
		bool ForUserChara		= SingletonMonoBehaviour<GlobalParam>.I.GetActiveOperation( pTarget ) == OperationLabel.OPERATION_015;//	マスギミックの持ち主.

		// An enabled trap hitting a character whose active operation is OPERATION_015 shows
		// VIEW_INVALID_TRAP and, by the condition below, applies no effect.
		if( !disable )
		{
			if( ForUserChara )	//	マスギミックを仕掛けた側.
			{
				if( pTrap.StateLabel == StateLabel.BAD_SLOW )			 pTarget.SetDamageView( StateLabel.VIEW_INVALID_TRAP, 0 );
				else if( pTrap.StateLabel == StateLabel.BAD_POISON )	 pTarget.SetDamageView( StateLabel.VIEW_INVALID_TRAP, 0 );
				else if( pTrap.StateLabel == StateLabel.BAD_SILENCE )	 pTarget.SetDamageView( StateLabel.VIEW_INVALID_TRAP, 0 );
				else if( pTrap.StateLabel == StateLabel.BAD_PARALYZE )	 pTarget.SetDamageView( StateLabel.VIEW_INVALID_TRAP, 0 );
				else if( pTrap.StateLabel == StateLabel.BAD_DEAD_COUNT ) pTarget.SetDamageView( StateLabel.VIEW_INVALID_TRAP, 0 );
				else if( pTrap.ElementType != ElementTypeLabel.NONE )	 pTarget.SetDamageView( StateLabel.VIEW_INVALID_TRAP, 0 );
			}
		}


		//	正当.
		if( !disable && !ForUserChara )
		{
			// Status path: DF.GetBadStateRegist derives a level from ParamA, DF.CheckStatePer
			// rolls against it, and a failed roll shows VIEW_MISS.
			if( state_regist != eCharaParam.MAX )
			{
				//	登録レベル.
				int	param				= DF.GetBadStateRegist( null, pTarget, pData.ParamA, state_regist );
				//	確率判定.
				if( DF.CheckStatePer( pTarget, pTrap.StateLabel, param ) )
				{
					// Ordinary states last 4 turns; the death count uses DF.COUNT_DEATH_TURN_BASE
					// turns instead.
					if( pTrap.StateLabel != StateLabel.BAD_DEAD_COUNT )
					{
						pTarget.SetStateParam( pTrap.StateLabel, 0, eTurnType.TURN, 4 );
					}
					if( pTrap.StateLabel == StateLabel.BAD_DEAD_COUNT )
					{
						pTarget.SetStateParam( pTrap.StateLabel, 0, eTurnType.TURN, DF.COUNT_DEATH_TURN_BASE );
					}
				}else{
					//	レジストされた.
					pTarget.SetDamageView( StateLabel.VIEW_MISS, 0 );
				}
			}

			// The element path runs independently of the status path, so a trap with both a state
			// and an element applies both.
			if( pTrap.ElementType != ElementTypeLabel.NONE )
			{
				// Physical resistance is the default for any element not listed below.
				state_regist		= eCharaParam.REGI_PHYSICS;
				if( pTrap.ElementType == ElementTypeLabel.PHYSICS ) state_regist = eCharaParam.REGI_PHYSICS;
				if( pTrap.ElementType == ElementTypeLabel.FIRE	  ) state_regist = eCharaParam.REGI_FIRE;
				if( pTrap.ElementType == ElementTypeLabel.WATER	  ) state_regist = eCharaParam.REGI_WATER;
				if( pTrap.ElementType == ElementTypeLabel.WIND	  ) state_regist = eCharaParam.REGI_WIND;

				//	ダメージ.
				Stage	pStage		= ExcelDBController.GetData( SingletonMonoBehaviour<GlobalParam>.I.s.StageNow );
				// Hit chance uses integer division; stage Lv 15 gives 50 + 7 = 57 percent.
				int		per			= 50 + ((pStage.Lv) / 2 );

				if( RandomTableManager.I.CheckRandomPercent( per ) )
				{
					// Damage scales by 200 minus the resistance, in integer math: ParamA 40 with
					// resistance 100 deals 40, with resistance 150 deals 20.
					int damage			= pData.ParamA * ( 200 - pTarget.GetParam( state_regist, null, false ) ) / 100;
					SystemTextLabel resi_text_label		= pTarget.GetAddRegiLabel( state_regist );
					pTarget.SetDamageView( StateLabel.VIEW_HP_DAMAGE, damage, false, resi_text_label );
	
					pTarget.AddHP( -damage );
				}
				else
				{
					//	属性ダメージがミス.
					pTarget.SetDamageView( StateLabel.VIEW_MISS, 0 );
				}
			}

			// FuncEnd clears both flags, ending the target's movement and action.
			if( pData.FuncEnd )
			{
				//	ターン終了.
				pTarget.s.FuncMove			= false;
				pTarget.s.FuncActv			= false;	//	動いた.
			}
		}

		// FuncDestroy is applied whether the trap was disabled or not, opening every listed object
		// with this label, this one included.
		if( pData.FuncDestroy )
		{
			//	破壊.
			for( int i  = 0; i  < SingletonMonoBehaviour<GlobalParam>.I.MapObjectList.Count; i ++ )
			{
				MapObjectInfo pInfo			= SingletonMonoBehaviour<GlobalParam>.I.MapObjectList[ i ];
				if( pInfo.label == label )
				{
					pInfo.SetOpen( true, false );
				}
			}
		}
	}
}

[Serializable]
public class SaveDataObject : SaveDataBase
{
	public int MapEditorID;

	public override	void Initialize()
	{
	}

	/// <summary>
	/// Reuses pRet when one is passed, otherwise allocates; either way the filled object is
	/// returned.
	/// </summary>
	public	SaveDataObject	CreateCopy( SaveDataObject pRet = null )
	{
		if( pRet == null )
		{
			pRet	= new SaveDataObject();
		}

		pRet.MapEditorID	= this.MapEditorID;

		return	pRet;
	}
}


/// <summary>
/// A fixed point marker on a grid cell whose prefab and icon paths are hard-coded rather than read
/// from a table.
/// </summary>
[Serializable]
public class MapPointInfo
{
	public int			x;
	public int			y;
	public bool			ui_open;
	public MapObjectModelController Model;
	private	float		m_UIIconPosY		= 8;
	private string		m_UIIconName		= "UI_img_mapicon13";
	private string		m_UIIconPath		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/";

	//	実物生成.
	public	void CreateObject( Transform parent, bool open_flag )
	{
		this.Destroy();

		string prefab_name	= "MapObject_Point";
		string path			= "Assets/AssetBundle/3Dmap/Common/MapObject/Prefabs/" + prefab_name + ".prefab";
		GameObject pModel	= lorriMex.SingletonMonoBehaviour<GlobalParam>.I.poolRes.Load2Create( path, "map_common", prefab_name, parent );
		Model				= pModel.GetComponent<MapObjectModelController>();

		// The icon path is folder plus name plus ".png", and the A key icon is attached to the
		// marker.
		Model.Initialize( m_UIIconPosY, m_UIIconName, m_UIIconPath +m_UIIconName + ".png", DF.GetKeyIcon( eKeyConfig.A ) );
		Model.SetUILock( false );
		// Unlike MapObjectInfo, the point opens with animation and also sets the UI open state to
		// match.
		Model.SetOpen( open_flag, true );
		Model.SetUIOpen( open_flag );
	}

	//	位置設置.
	public	void	SetPosition( int _x, int _y )
	{
		x		= _x;
		y		= _y;

		if( Model == null )
		{
			return;
		}

		MapInfo pMap		= Scene_Battle_Behaviour.R.battle.GetMapData( x, y );
		Vector3 vec_pos		= Scene_Battle_Behaviour.R.battle.GetMapPosition( x, y );
		Model.transform.position	= vec_pos;
		// Points have no facing, so the rotation is reset to zero.
		RLib.SetLocalEulerAngles( Model.gameObject, 0, 0, 0);
	}
	//	オープン・クローズ.
	public	void	SetUIOpen( bool flag )
	{
		if( Model != null )
		{
			Model.SetUIOpen( flag );
		}
	}
	//	破棄.
	public	void	Destroy()
	{
		if( Model != null )
		{
			Model.Destroy();
			UnityEngine.GameObject.Destroy( Model.gameObject );
			Model = null;
		}
	}
}

[Serializable]
public class MapTrapInfo
{
	public SaveDataTrap	s = new SaveDataTrap();
	/// <summary>
	/// Stores the skill label as its int value so the save data holds only ints.
	/// </summary>
	public	MapTrapInfo( SkillLabel _skill_label, int _paramA, int _paramB, int		_x, int _y, int _use_lv )
	{
		s.SkillLabel	= (int)_skill_label;
		s.paramA		= _paramA;
		s.paramB		= _paramB;
		s.x				= _x;
		s.y				= _y;
		s.useLv			= _use_lv;
	}

	/// <summary>
	/// Copies field by field, so later edits to s do not change _saveData.
	/// </summary>
	public	MapTrapInfo( SaveDataTrap _saveData )
	{
		s.SkillLabel	= _saveData.SkillLabel;
		s.paramA		= _saveData.paramA;
		s.paramB		= _saveData.paramB;
		s.x				= _saveData.x;
		s.y				= _saveData.y;
		s.useLv			= _saveData.useLv;
	}
}


[Serializable]
public class SaveDataTrap: SaveDataBase
{
	public int SkillLabel;
	public int paramA;
	public int paramB;
	public int x;
	public int y;
	public int useLv;

	public override	void Initialize()
	{
	}

	/// <summary>
	/// Reuses pRet when given, otherwise allocates, then copies all six fields.
	/// </summary>
	public	SaveDataTrap	CreateCopy( SaveDataTrap pRet = null )
	{
		if( pRet == null )
		{
			pRet	= new SaveDataTrap();
		}

		pRet.SkillLabel	= this.SkillLabel;
		pRet.paramA		= this.paramA;
		pRet.paramB		= this.paramB;
		pRet.x			= this.x;
		pRet.y			= this.y;
		pRet.useLv		= this.useLv;

		return	pRet;
	}
}


[Serializable]
public class MAP_EVENT
{
	public int				MapEditorID;
	public MapEventLabel	MapEventLabel;
	public int				x;
	public int				y;

}

/////////////////////////////////////////////////////////////////.
[Serializable]
public class MAP_ENEMY
{
	public int				MapEditorID;
	public EnemyLabel		EnemyLabel;
	public int				x;
	public int				y;
	public int				Lv1;
	public int				AIGroup;
	public eDirect			Direct;
	public int				AIType;
	//	条件.
	public int[]			Flag2;

	public	MAP_ENEMY()
	{
		// The condition array always has 9 entries after construction.
		Flag2		= new int[ 9 ];
	}
}

/////////////////////////////////////////////////////////////////
[Serializable]
public class MAP_OBJECT
{
	public int				MapEditorID;
	public MapObjectLabel	MapObjectLabel;
	public int				x;
	public int				y;
	/// <summary>
	/// Hidden in the Inspector but still a public field set at runtime.
	/// </summary>
	[HideInInspector]	public Animator	animator;	//	マップアニメ.
}

//---------------------------------------------.
//	ルールデータ.
[Serializable]
public class SCP_RULE_DATA
{
	public List<RuleForceInfo>		ForceList;
	public List<RurlePosData>		StartPos;
	public List<Vector2Int>			BlockPos;
	public List<RurleDeadPlayInfo>	DeadPlayList;
	//---------------------------------------------.
	//	コンストラクタ.
	//---------------------------------------------.
	public	SCP_RULE_DATA()
	{
		// Lists are pre-sized; Initialize only clears them, so reuse keeps their capacity.
		ForceList		= new List<RuleForceInfo>( 8 );
		StartPos		= new List<RurlePosData>( 16 );
		BlockPos		= new List<Vector2Int>( 32 );
		DeadPlayList	= new List<RurleDeadPlayInfo>( 16 );
		
		Initialize();
	}
	public	void Initialize()
	{
		ForceList.Clear();
		StartPos.Clear();
		BlockPos.Clear();
		DeadPlayList.Clear();
	}

}
[Serializable]
public class RuleForceInfo
{
	public CharaLabel	label;
	public int			x;
	public int			y;
	public eDirect		direct;
}
[Serializable]
public class RuleAddCharaInfo
{
	public FlagLabel	flag;
	public int			turn;
	public int			no;
	public int			x;
	public int			y;
	public eDirect		direct;
	public int			dead_chara;
	public int			rest_num;
	public int			all_dead;
	public bool			func_end;

	/// <summary>
	/// Reuses pRet when given and copies every field, returning the filled copy.
	/// </summary>
	public	RuleAddCharaInfo	CreateCopy( RuleAddCharaInfo pRet = null )
	{
		if( pRet == null )
		{
			pRet	= new RuleAddCharaInfo();
		}

		pRet.flag		= flag;
		pRet.turn		= turn;
		pRet.no			= no;
		pRet.x			= x;
		pRet.y			= y;
		pRet.direct		= direct;
		pRet.dead_chara	= dead_chara;
		pRet.rest_num	= rest_num;
		pRet.all_dead	= all_dead;
		pRet.func_end	= func_end;

		return	pRet;
	}

}


[Serializable]
public class RurlePosData
{
	//---------------------------------------------.
	//	コンストラクタ.
	//---------------------------------------------.
	public	RurlePosData( int _x, int _y, eDirect _direct )
	{
		x			= _x;
		y			= _y;
		direct		= _direct;
	}

	//	変数.
	public int		x;
	public int		y;
	public eDirect	direct;
}
[Serializable]
public class RurleDeadPlayInfo
{
	//---------------------------------------------.
	//	コンストラクタ.
	//---------------------------------------------.
	public	RurleDeadPlayInfo( CharaLabel _chara_label, ScpLabel _scp_label )
	{
		// Type PLAYE with enemyLabel NONE marks which label is meaningful; the enemy constructor
		// does the reverse.
		charaType	= eUType.PLAYE;
		charaLabel	= _chara_label;
		enemyLabel	= EnemyLabel.NONE;
		scpLabel	= _scp_label;
	}
	public	RurleDeadPlayInfo( EnemyLabel _enemy_label, ScpLabel _scp_label )
	{
		charaType	= eUType.ENEMY;
		charaLabel	= CharaLabel.NONE;
		enemyLabel	= _enemy_label;
		scpLabel	= _scp_label;
	}
	//	変数.
	public eUType		charaType;
	public CharaLabel	charaLabel;
	public EnemyLabel	enemyLabel;
	public ScpLabel		scpLabel;
}
