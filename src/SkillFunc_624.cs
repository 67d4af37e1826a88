/*
 * An enemy-only summon onto an empty ground cell. UseCheck caps use by the summoner's SummonNum
 * against m_ParamC and by the count of map enemies against m_ParamB. TargetCheck needs a cell with
 * no character, no blocking map object, and a spot the summoner's move type can stop on.
 * SetSkillParam picks a random positive id from ParamA and builds an NPC enemy at the cell. The
 * new enemy copies the summoner's level, AI group, direction and AI type. It is then registered,
 * the turn order is rebuilt, and SummonNum is raised so the next UseCheck sees the new count.
 */
using System.Collections.Generic;
using lorriMex;
public class SkillFunc_624 : SkillFuncBase
{ 
	public override bool GetType_TargetToGround()
	{
		return(true);
	}

	//--------------------------------------------
	//使用条件のチェック
	//--------------------------------------------
	public override bool UseCheck(CharaInfo pUse)
	{
		//敵しか使用できない
		if(pUse.s.UType != eUType.ENEMY) return(false);
		//使用回数が上限
		if (pUse.s.SummonNum >= m_ParamC) return (false);
		//現在数が上限
		int iCount = 0;
		for(int iLoop = 0; iLoop < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.EnemyList.Count ; iLoop++)
		{
			if(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.EnemyList[iLoop] == null)continue;
			if(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.EnemyList[iLoop].s.BattleFlag != eBattleChara.MAP)continue;
			iCount++;
		}
		// Only non-null enemies with BattleFlag MAP are counted. For example, with m_ParamB 3,
		// four counted enemies pass because 3 is not above 3, and five fail.
		if((iCount - 1) > m_ParamB) return(false);

		return(true);
	}

	//--------------------------------------------
	//ターゲットのチェックマップ版
	//--------------------------------------------
	public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
	{
		//キャラがいる場所は対象外
		if(pTargetMap.GetCharaInfo(true) != null)	return(false);

		//召喚対象チェック
		MapObjectInfo pObjectTemp = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
		if (pObjectTemp != null)
		{
			MapObject obj_ball = ExcelDBController.GetData(pObjectTemp.label);
			if (obj_ball != null && obj_ball.MoveOk == false)
			{
				return (false);
			}
		}
		
		//敵の移動タイプを調べる
		Enemy obj = ExcelDBController.GetData(pUse.s.ELabel);
		
		//設置できるか
		return( pUse.CheckLenMoveStopCheckSet(pTargetMap.x, pTargetMap.y, eCharaSize.S1x1, obj.MoveType) ) ;
	}

	//--------------------------------”
	//スキル発動のバトル中だけの特殊処理
	//--------------------------------
	public override System.Collections.IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
	{
		//-------------------------------
		//モンスターはランダムで
		//-------------------------------
		m_SummonList.Clear() ;

		//ランダムで決まった召喚モンスターのリストを作る
		for(int iLoop = 0 ; iLoop < m_SkillDB.ParamA.Length ; iLoop++)
		{
			if (m_SkillDB.ParamA[iLoop] <= 0)continue;

			//召喚リストに突っ込む
			m_SummonList.AddEx(m_SkillDB.ParamA[iLoop]) ;
		}
		//ランダムに決める
		int rand_id	= lorriMex.SingletonMonoBehaviour<lorriMex.RandomTableManager>.I.GetRange(m_SummonList.Count) ;
		//種類ID
		int order_id = m_SummonList[rand_id];

		//マップデータテンポラリ制作
		MAP_ENEMY ene = new MAP_ENEMY();
		ene.MapEditorID				= -1 ;
		ene.EnemyLabel				= (EnemyLabel)order_id ;
		ene.x						= pTargetMap.x ;
		ene.y						= pTargetMap.y ;
		ene.Lv1						= pUse.s.Lv;
		ene.AIGroup					= pUse.s.GmpAIGroup;
		ene.Direct					= pUse.s.Direct;
		ene.AIType					= (int)pUse.s.aiType ;

		//Flag2 = 逃げれるか[false] クリア[false] NPC[true] マップ使用[true]
		ene.Flag2 = new int[9];
		ene.Flag2[(int)eCharaFlag.USE_ESCAPE]		= 0 ;
		ene.Flag2[(int)eCharaFlag.SHOW_STAGE_CLEAR] = 0;
		ene.Flag2[(int)eCharaFlag.NPC]				= 1 ;
		ene.Flag2[(int)eCharaFlag.USE_MAP]			= 1 ;

		CharaInfo pChara = new CharaInfo() ;
		pChara.InitCharaData(ene, true) ;
		pChara.isLoad					= true ;

		yield return CreateCharaModel(pChara, pTargetMap, pUse.s.Direct);
		// Added only when not already present, so EnemyList holds the new unit before
		// CreateBattleOrderList runs.
		if (!lorriMex.SingletonMonoBehaviour<GlobalParam>.I.EnemyList.Contains(pChara))
		{
			lorriMex.SingletonMonoBehaviour<GlobalParam>.I.EnemyList.AddEx(pChara);
		}

		//足が遅いので設定▽
		pChara.s.FuncActv				= false ;
		pChara.s.FuncMove				= false ;
		pChara.s.FuncNum				= 1 ;
		pChara.s.FuncMax				= 1 ;

		//オーダー再設定
		lorriMex.SingletonMonoBehaviour<GlobalParam>.I.CreateBattleOrderList() ;

		//オーダーリスト再作成
		Scene_Battle_Behaviour.R.uiMain.UpdateOrderList() ;
		
		//テンションMAX状態再設定（ͼຶۅຶͽ）
		Scene_Battle_Behaviour.R.battle.SetMainColorPower() ;

		//使用回数追加↑
		pUse.s.SummonNum++;
	}
	private List<int> m_SummonList = new List<int>(8);
}
