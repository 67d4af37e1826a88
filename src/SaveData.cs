/*
 * Holds the serializable records for saved game state and the routines that copy and repair them.
 * SaveData carries one playthrough's progress, settings and lists, and SaveDataCamera carries its
 * camera pose. SaveDataSlot bundles a SaveData with copied character, object, event and trap
 * records, and its SetData fills the slot from the live GlobalParam and RandomTableManager state.
 * SaveDataSlotSet stores slots by index and passes them in and out as copies, copying inward on a
 * worker task while a coroutine waits on the slot's busy flag. SaveDataSyatem holds system-wide
 * options, key bindings, debug values and 110 slot headers, and its ArrayNumCheck resizes arrays,
 * fills defaults and saves when anything changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using lorriMex;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One playthrough's state. Initialize gives each array its fixed length and empties the lists, and
/// both CreateCopy and DataArrayCheck rely on those lengths.
/// </summary>
[System.Serializable]
public class SaveData : SaveDataBase
{
	/// <summary>
	/// Set to true, as is useCompress, by SaveDataSlot.SetData when a snapshot is taken;
	/// SaveSlotHeader.SetData copies both into the slot summary.
	/// </summary>
	public bool		isSave;
	public bool		useCompress;

	public int	ClearNum;
	public int	ClearNow;
	public eStoryType	StoryType = eStoryType.DS;

	public StageLabel		StageNow;				// 現在MAPのスコアリストを割り出す為の保存値
	public StageLabel		StageStory;				// 次のMAPの保存値
	public int	Turn;								// 現在のターン数
	public OperationLabel	operation;				// ターン処理


	// 選択データ

	public float	PlayTime;						// プレイ時間保存用

	public int	GameMode;

	public int	GridView;				// マップチップ表示
	public int	DamageBonusView;		// ダメージ表示
	public int	DefListView;			// 戦闘地形表示
	public int	HpBarView;				// HPバー表示

	/// <summary>
	/// SaveDataSlot.SetData overwrites this with RandomTableManager's seed, and RndParam with its
	/// current position, after copying the live data.
	/// </summary>
	public int	RndNum;					// 乱数テーブルの先頭位置決め
	public int	RndParam;				// 乱数テーブルの現在値
	public int	WorldMapRndNum;			// ワールドマップの乱数テーブルの先頭位置決め
	public int	WorldMapRndParam;		// ワールドマップの乱数テーブルの現在値
	public bool	TrapView;				// トラップ表示

	/// <summary>
	/// 1024 is only the starting capacity, not a limit on the item count; DataArrayCheck puts the
	/// capacity back to 1024.
	/// </summary>
	public List<ItemInfo>	HaveList = new List<ItemInfo>( 1024 );
	public int	Mony;				// 所持金
	/// <summary>
	/// Null until Initialize or DataArrayCheck allocates 362 entries; EquipKnow, MapObjectOpen and
	/// the two trophy arrays likewise have no field initializer.
	/// </summary>
	public int[]	Scp_EventFlag4;		// イベントフラグ(SCPで使用)

	public int[]	EquipKnow;			// 鑑定ずみアイテムの鑑定地
	public int[]	MapObjectOpen;		// オブジェクト表示フラグ
	public MapDataLabel	MapC;		// 現在のMAP切り替え

	public int	ForceNow;			// 選択中パーティー
	public int	CslX;				// マップカーソル位置
	public int	CslY;

	public int	SpGetEnemyDed;		// 取得SP	敵死亡時
	public int	SpGetObject;		// 取得SP	オブジェクト消滅時
	public int	SpGetBox;			// 取得SP	宝箱開けた時
	public int	SpGetAllSp;			// 取得SP	味方全員一律

	public int	BeastPower;			// 獣の力の蓄積
	public int	StageBonusExp;		// ステージボーナス経験値
	public int	StageBonusJp;		// ステージボーナス職業熟練度

	public List<RuleAddCharaInfo>		AddCharaList = new List<RuleAddCharaInfo>( 16 );			//追加キャラ一覧

	public int	BattleActiveX;		// 戦闘時のアクティブカーソルX
	public int	BattleActiveY;		// 戦闘時のアクティブカーソルY

	public bool[]	JobknownFlag = new bool[42];		// 職業が判明したフラグ

	public SaveDataCamera	cameraData = new SaveDataCamera();

	// ワールドマップ
	public bool[]	worldMapPopup = new bool[64];		// ポップアップが表示されたかどうか
	public bool[]	worldMapPath = new bool[50];		// パスが表示されたかどうか
	/// <summary>
	/// Initialize does not reallocate this, so a copy keeps the three entries from its field
	/// initializer and CreateCopy writes into them.
	/// </summary>
	public float[]	worldMapCslPos = new float[3];		// 前回表示終了時のカーソル座標
	public float	worldMapZoom;						// 前回表示終了時のズーム値



	public List<ItemInfo>	ShopListOld = new List<ItemInfo>( 1024 );	// ショップ一覧
	public List<ItemInfo>	ShopList = new List<ItemInfo>( 1024 );	// ショップ一覧



	public List<StageLabel>	FreeStageListOld = new List<StageLabel>( 64 );				// 自由探索地一覧
	public List<StageLabel>	FreeStageList = new List<StageLabel>( 64 );				// 自由探索地一覧

	public List<string>		ScpBackLogList = new List<string>(DF.BACK_LOG_MAX);		// SCP専用	会話履歴一覧

	public int	Sort_BattleCharaSet;	// 非表示キャラ設定一覧のソート番号
	public int	Sort_BattleUseSkill;	// スキル使用画面一覧のソート番号
	public int	Sort_BattleUseItem;		// 回復アイテム一覧のソート番号
	public int	Sort_ItemItem;			// アイテム欄アイテム一覧のソート番号
	public int	Sort_ItemEquip1;		// アイテム欄武器防具一覧のソート番号:メイン
	public int	Sort_ItemEquip2;		// アイテム欄武器防具一覧のソート番号:サブ
	public int	Sort_ItemRune;			// アイテム欄ルーン一覧のソート番号
	public int	Sort_ShopItem;			// 商店アイテム一覧のソート番号
	public int	Sort_ShopEquip1;		// 商店 武器防具 メイン一覧のソート番号
	public int	Sort_ShopEquip2;		// 商店 武器防具 サブ一覧のソート番号
	public int	Sort_ShopRune;			// 商店ルーン一覧のソート番号
	public int	Sort_Dismantle;			// 解体用装備一覧のソート番号
	public int	Sort_UpgradeEquip1;		// 改造武器防具 メイン一覧のソート番号
	public int	Sort_UpgradeEquip2;		// 改造武器防具 サブ一覧のソート番号
	public int	Sort_UpgradeRune;		// 改造ルーン一覧のソート番号
	public int	Sort_TransferEquip1;	// 移し替え武器防具 メイン一覧のソート番号
	public int	Sort_TransferEquip2;	// 移し替え武器防具 サブ一覧のソート番号
	public int	Sort_TransferRune;		// 移し替えルーン一覧のソート番号

	public int[]	trophyParam;	// 戦績値
	public int[]	trophyGet;

	/// <summary>
	/// Arrays are replaced with new zeroed ones at their fixed lengths, HaveList is replaced, and
	/// the other lists are emptied in place. Scalar fields and worldMapCslPos are left as they
	/// were, since CreateCopy overwrites them afterwards.
	/// </summary>
	public override void Initialize()
	{
		Scp_EventFlag4 = new int[362];		// イベントフラグ(SCPで使用)

		EquipKnow = new int[258];			// アイテムの鑑定状態
		worldMapPopup = new bool[64];		// ポップアップが表示されたかどうか
		worldMapPath = new bool[50];		// パスが表示されたかどうか
		cameraData = new SaveDataCamera();
		HaveList = new List<ItemInfo>( 1024 );		// 所持アイテム情報

		trophyParam = new int[31];			// 戦績値
		trophyGet = new int[31];

		MapObjectOpen = new int[294];		// オブジェクト表示フラグ	※UNITYで294MAPも認識しているが読みこんでるのは293までの為配列数は294が最大。UNITYはMAP番号-1で沢山用意されている番号。

		JobknownFlag = new bool[42];

		ScpBackLogList.Clear();

		AddCharaList.Clear();

		ShopListOld.Clear();
		ShopList.Clear();

		FreeStageListOld.Clear();
		FreeStageList.Clear();

	}

	/// <summary>
	/// Copies this state into pRet, or into a new SaveData when pRet is null, and returns it. pRet
	/// is cleared by Initialize before any field of this is read, so pRet must be a different
	/// instance. The array loops run to the source length and write into the lengths Initialize
	/// set, so the source arrays must be no longer than those.
	/// </summary>
	public SaveData CreateCopy( SaveData pRet = null )
	{
		if( pRet == null )
		{
			pRet = new SaveData();
		}

		// Empties pRet's lists so the Add loops below append onto empty lists instead of after
		// stale entries.
		pRet.Initialize();

		pRet.isSave				= isSave;
		pRet.useCompress		= useCompress;
		pRet.ClearNum			= ClearNum;
		pRet.ClearNow			= ClearNow;
		pRet.StoryType			= StoryType;
		pRet.StageNow			= StageNow;			// 現在MAPのスコアリストを割り出す為の保存値
		pRet.StageStory			= StageStory;		// 次のMAPの保存値
		pRet.Turn				= Turn;				// 現在のターン数 
		pRet.operation			= operation;		// ターン処理


		// 選択データ

		pRet.PlayTime			= PlayTime;
		pRet.GameMode			= GameMode;			// 難易度

		pRet.GridView			= GridView;
		pRet.DamageBonusView	= DamageBonusView;
		pRet.DefListView		= DefListView;
		pRet.HpBarView			= HpBarView;
		pRet.RndNum				= RndNum;
		pRet.RndParam			= RndParam;
		pRet.WorldMapRndNum		= WorldMapRndNum;
		pRet.WorldMapRndParam	= WorldMapRndParam;
		pRet.TrapView			= TrapView;
		// Each item goes through its own CreateCopy rather than being shared by reference with
		// this instance.
		for( int ii=0; ii<HaveList.Count; ii++ )
		{
			pRet.HaveList.Add( HaveList[ii].CreateCopy(null) );
		}
		pRet.Mony				= Mony;
		for( int ii=0; ii<Scp_EventFlag4.Length; ii++ )
		{
			pRet.Scp_EventFlag4[ii] = Scp_EventFlag4[ii];
		}

		for( int ii=0; ii<EquipKnow.Length; ii++ )
		{
			pRet.EquipKnow[ii] = EquipKnow[ii];
		}

		for( int ii=0; ii<MapObjectOpen.Length; ii++ )
		{
			pRet.MapObjectOpen[ii] = MapObjectOpen[ii];
		}

		pRet.MapC				= MapC;

		pRet.ForceNow			= ForceNow;
		pRet.CslX				= CslX;
		pRet.CslY				= CslY;

		pRet.SpGetEnemyDed		= SpGetEnemyDed;
		pRet.SpGetObject		= SpGetObject;
		pRet.SpGetBox			= SpGetBox;

		pRet.SpGetAllSp			= SpGetAllSp;

		pRet.BeastPower			= BeastPower;
		pRet.StageBonusExp		= StageBonusExp;
		pRet.StageBonusJp		= StageBonusJp;

		for( int ii=0; ii<AddCharaList.Count; ii++ )
		{
			pRet.AddCharaList.Add( AddCharaList[ii].CreateCopy(null) );
		}



		pRet.BattleActiveX		= BattleActiveX;
		pRet.BattleActiveY		= BattleActiveY;

		for( int ii=0; ii<JobknownFlag.Length; ii++ )
		{
			pRet.JobknownFlag[ii] = JobknownFlag[ii];
		}

		// Writes into the camera object Initialize just created for pRet, rather than replacing
		// it.
		cameraData.CreateCopy( pRet.cameraData );

		for( int ii=0; ii<worldMapPopup.Length; ii++ )
		{
			pRet.worldMapPopup[ii] = worldMapPopup[ii];
		}
		for( int ii=0; ii<worldMapPath.Length; ii++ )
		{
			pRet.worldMapPath[ii] = worldMapPath[ii];
		}
		for( int ii=0; ii<worldMapCslPos.Length; ii++ )
		{
			pRet.worldMapCslPos[ii] = worldMapCslPos[ii];
		}
		pRet.worldMapZoom = worldMapZoom;		// 前回表示終了時のズーム値
		for( int ii=0; ii<ShopListOld.Count; ii++ )
		{
			pRet.ShopListOld.Add( ShopListOld[ii].CreateCopy(null) );
		}
		for( int ii=0; ii<ShopList.Count; ii++ )
		{
			pRet.ShopList.Add( ShopList[ii].CreateCopy(null) );
		}

		for( int ii=0; ii<FreeStageListOld.Count; ii++ )
		{
			// These entries, like the ScpBackLogList strings below, are added as they are, with no
			// per-entry copy call.
			pRet.FreeStageListOld.Add( FreeStageListOld[ii] );
		}
		for( int ii=0; ii<FreeStageList.Count; ii++ )
		{
			pRet.FreeStageList.Add( FreeStageList[ii] );
		}

		for( int ii=0; ii<ScpBackLogList.Count; ii++ )
		{
			pRet.ScpBackLogList.Add( ScpBackLogList[ii] );
		}

		pRet.Sort_BattleCharaSet	= Sort_BattleCharaSet;
		pRet.Sort_BattleUseSkill	= Sort_BattleUseSkill;
		pRet.Sort_BattleUseItem		= Sort_BattleUseItem;

		pRet.Sort_ItemItem			= Sort_ItemItem;
		pRet.Sort_ItemEquip1		= Sort_ItemEquip1;
		pRet.Sort_ItemEquip2		= Sort_ItemEquip2;
		pRet.Sort_ItemRune			= Sort_ItemRune;

		pRet.Sort_ShopItem			= Sort_ShopItem;
		pRet.Sort_ShopEquip1		= Sort_ShopEquip1;
		pRet.Sort_ShopEquip2		= Sort_ShopEquip2;
		pRet.Sort_ShopRune			= Sort_ShopRune;

		pRet.Sort_Dismantle			= Sort_Dismantle;

		pRet.Sort_UpgradeEquip1		= Sort_UpgradeEquip1;
		pRet.Sort_UpgradeEquip2		= Sort_UpgradeEquip2;
		pRet.Sort_UpgradeRune		= Sort_UpgradeRune;

		pRet.Sort_TransferEquip1	= Sort_TransferEquip1;
		pRet.Sort_TransferEquip2	= Sort_TransferEquip2;
		pRet.Sort_TransferRune		= Sort_TransferRune;

		for( int ii=0; ii<trophyParam.Length; ii++ )
		{
			pRet.trophyParam[ii] = trophyParam[ii];
		}
		for( int ii=0; ii<trophyGet.Length; ii++ )
		{
			pRet.trophyGet[ii] = trophyGet[ii];
		}

		return pRet;
	}

	/// <summary>
	/// For each of Scp_EventFlag4, EquipKnow, trophyParam, trophyGet and MapObjectOpen, a null
	/// array is allocated, and an array of another length is replaced with one of the target length
	/// that holds the old values at the same indexes. For example, an EquipKnow of 200 entries
	/// becomes 258 with indexes 200 to 257 zero, and one of 300 keeps only its first 258.
	/// </summary>
	public void DataArrayCheck()
	{
		if( Scp_EventFlag4 == null )
		{
			Scp_EventFlag4 = new int[362];		// イベントフラグ(SCPで使用)
		}
		if( Scp_EventFlag4.Length != 362 )
		{
			int[]	pTbl = new int[362];

			for( int ii=0; ii<Scp_EventFlag4.Length; ii++ )
			{
				// Stops at the new length when the old array is longer, dropping the extra tail
				// entries.
				if( ii >= pTbl.Length ) break;
				pTbl[ii] = Scp_EventFlag4[ii];
			}

			Scp_EventFlag4 = pTbl;
		}

		if( EquipKnow == null )
		{
			EquipKnow = new int[258];		// アイテムの鑑定状態
		}
		if( EquipKnow.Length != 258 )
		{
			int[]	pTbl = new int[258];

			for( int ii=0; ii<EquipKnow.Length; ii++ )
			{
				if( ii >= pTbl.Length ) break;
				pTbl[ii] = EquipKnow[ii];
			}

			EquipKnow = pTbl;
		}

		if( trophyParam == null )
		{
			trophyParam = new int[31];		// 戦績値
		}
		if( trophyParam.Length != 31 )
		{
			int[]	pTbl = new int[31];

			for( int ii=0; ii<trophyParam.Length; ii++ )
			{
				if( ii >= pTbl.Length ) break;
				pTbl[ii] = trophyParam[ii];
			}

			trophyParam = pTbl;
		}
		if( trophyGet == null )
		{
			trophyGet = new int[31];
		}
		if( trophyGet.Length != 31 )
		{
			int[]	pTbl = new int[31];

			for( int ii=0; ii<trophyGet.Length; ii++ )
			{
				if( ii >= pTbl.Length ) break;
				pTbl[ii] = trophyGet[ii];
			}

			trophyGet = pTbl;
		}

		if( MapObjectOpen == null )
		{
			MapObjectOpen = new int[294];		// オブジェクト表示フラグ
		}
		if( MapObjectOpen.Length != 294 )
		{
			int[]	pTbl = new int[294];

			for( int ii=0; ii<MapObjectOpen.Length; ii++ )
			{
				if( ii >= pTbl.Length ) break;
				pTbl[ii] = MapObjectOpen[ii];
			}

			MapObjectOpen = pTbl;
		}

		// Puts the list capacities back to the sizes the field initializers use; Count is not
		// changed.
		if( HaveList.Capacity != 1024 )
		{
			HaveList.Capacity = 1024;
		}
		if( ScpBackLogList.Capacity != DF.BACK_LOG_MAX )
		{
			ScpBackLogList.Capacity = DF.BACK_LOG_MAX;
		}

		// Rune slots on equipped items that hold RuneLabel.Num are set to NONE; null entries and
		// entries whose equip is NONE are skipped.
		for( int ii=0; ii<HaveList.Count; ii++ )
		{
			ItemInfo		W_Info = HaveList[ii];

			if( W_Info != null && W_Info.equip != EquipLabel.NONE )
			{
				if( W_Info.e_rune1 == RuneLabel.Num )
				{
					W_Info.e_rune1 = RuneLabel.NONE;
				}
				if( W_Info.e_rune2 == RuneLabel.Num )
				{
					W_Info.e_rune2 = RuneLabel.NONE;
				}
			}
		}
	}
}

/// <summary>
/// Camera pose saved with a SaveData; every field is zero after construction or Initialize.
/// </summary>
[System.Serializable]
public class SaveDataCamera : SaveDataBase
{
	public float	posX			= 0;
	public float	posY			= 0;
	public float	posZ			= 0;
	public float	rotAngleX		= 0;
	public float	rotAngleY		= 0;
	public float	rotAngleZ		= 0;
	public float	rotPosX			= 0;
	public float	rotPosY			= 0;
	public float	rotPosZ			= 0;
	public float	zoom			= 0;
	public int		topDownDirect	= 0;

	public override void Initialize()
	{
		posX = posY = posZ = 0;
		rotAngleX = rotAngleY = rotAngleZ = 0;
		rotPosX = rotPosY = rotPosZ = 0;
		zoom = 0;
		topDownDirect = 0;
	}

	/// <summary>
	/// Copies every field into pRet, or into a new instance when pRet is null, and returns it.
	/// </summary>
	public SaveDataCamera CreateCopy( SaveDataCamera pRet = null )
	{
		if( pRet == null )
		{
			pRet = new SaveDataCamera();
		}

		pRet.posX = posX;
		pRet.posY = posY;
		pRet.posZ = posZ;
		pRet.rotAngleX		= rotAngleX;
		pRet.rotAngleY		= rotAngleY;
		pRet.rotAngleZ		= rotAngleZ;
		pRet.rotPosX		= rotPosX;
		pRet.rotPosY		= rotPosY;
		pRet.rotPosZ		= rotPosZ;
		pRet.zoom			= zoom;
		pRet.topDownDirect = topDownDirect;

		return pRet;
	}

}

/// <summary>
/// A full save slot: the SaveData plus copied records of players, NPCs, ForceAddList entries,
/// enemies, map objects, events and traps.
/// </summary>
[System.Serializable]
public class	SaveDataSlot : SaveDataBase
{
	//実行時用に追加したデータ
	bool							m_Busy = false;
	/// <summary>
	/// True only while TaskCreateCopy is running; SaveDataSlotSet.SetData polls it once per frame
	/// to wait for the copy.
	/// </summary>
	public bool						IsBusy() => m_Busy;

	public SaveData					SaveData = new SaveData();

	public List<SaveDataChara>		PlayerList = new List<SaveDataChara>();
	public List<SaveDataChara>		NpcList = new List<SaveDataChara>();
	public List<SaveDataChara>		ForceAddList = new List<SaveDataChara>();
	public List<SaveDataChara>		EnemyList = new List<SaveDataChara>();
	public List<SaveDataObject>		ObjectList = new List<SaveDataObject>();
	public List<SaveDataEvent>		EventList = new List<SaveDataEvent>();
	public List<SaveDataTrap>		TrapList = new List<SaveDataTrap>();


	/// <summary>
	/// Empties every list in place and replaces SaveData with a new instance rather than resetting
	/// the old one.
	/// </summary>
	public override void Initialize()
	{
		PlayerList.Clear();
		NpcList.Clear();
		ForceAddList.Clear();
		EnemyList.Clear();
		ObjectList.Clear();
		EventList.Clear();
		TrapList.Clear();

		SaveData = new SaveData();
	}

	/// <summary>
	/// Runs FuncCreateCopy on a thread-pool thread. m_Busy is set before the first await, so a
	/// caller that does not await sees IsBusy true as soon as the call returns. The finally block
	/// clears it whether the copy succeeds or throws, and an exception is logged and rethrown to
	/// whoever awaits the task.
	/// </summary>
	public async Task TaskCreateCopy( SaveDataSlot pRet )
	{
		m_Busy = true;

		try
		{
			await Task.Run( () =>
			{
				FuncCreateCopy( pRet );
			} );
		}
		catch( Exception e )
		{
			Debug.LogException( e );
			throw;
		}
		finally
		{
			m_Busy = false;
		}
	}

	/// <summary>
	/// Initialize empties pRet first, then SaveData and each list are copied item by item through
	/// their CreateCopy calls. pRet must not be this slot, since Initialize would empty the source
	/// before it is read.
	/// </summary>
	public void FuncCreateCopy( SaveDataSlot pRet )
	{
		pRet.Initialize();

		SaveData.CreateCopy( pRet.SaveData );


		for( int ii=0; ii<PlayerList.Count; ii++ )
		{
			pRet.PlayerList.Add( PlayerList[ii].CreateCopy(null) );
		}
		for( int ii=0; ii<NpcList.Count; ii++ )
		{
			pRet.NpcList.Add( NpcList[ii].CreateCopy(null) );
		}
		for( int ii=0; ii<ForceAddList.Count; ii++ )
		{
			pRet.ForceAddList.Add( ForceAddList[ii].CreateCopy(null) );
		}
		for( int ii=0; ii<EnemyList.Count; ii++ )
		{
			pRet.EnemyList.Add( EnemyList[ii].CreateCopy(null) );
		}
		for( int ii=0; ii<ObjectList.Count; ii++ )
		{
			pRet.ObjectList.Add( ObjectList[ii].CreateCopy(null) );
		}
		for( int ii=0; ii<EventList.Count; ii++ )
		{
			pRet.EventList.Add( EventList[ii].CreateCopy(null) );
		}
		for( int ii=0; ii<TrapList.Count; ii++ )
		{
			pRet.TrapList.Add( TrapList[ii].CreateCopy(null) );
		}
	}


	/// <summary>
	/// Linear search that returns the first object whose MapEditorID matches, or null when none
	/// does.
	/// </summary>
	public SaveDataObject GetObjectData( int MapEditorID )
	{
		for( int ii=0; ii<ObjectList.Count; ii++ )
		{
			if( ObjectList[ii].MapEditorID == MapEditorID )
			{
				return ObjectList[ii];
			}
		}
		return null;
	}
	
	/// <summary>
	/// The same first-match search over EventList.
	/// </summary>
	public SaveDataEvent GetEventData( int MapEditorID )
	{
		for( int ii=0; ii<EventList.Count; ii++ )
		{
			if( EventList[ii].MapEditorID == MapEditorID )
			{
				return EventList[ii];
			}
		}
		return null;
	}



	/// <summary>
	/// The copy of GlobalParam.I.s comes first because it also copies isSave, useCompress, RndNum
	/// and RndParam from the live data, so those four are set only after it. Each list is cleared
	/// before it is refilled so that entries from an earlier snapshot are not kept.
	/// </summary>
	public void SetData()
	{
		GlobalParam.I.s.CreateCopy( SaveData );

		SaveData.isSave			= true;
		SaveData.useCompress	= true;

		SaveData.RndNum			= RandomTableManager.I.GetSeed();
		SaveData.RndParam		= RandomTableManager.I.GetNowPos();

		PlayerList.Clear();
		NpcList.Clear();
		ForceAddList.Clear();
		EnemyList.Clear();
		ObjectList.Clear();
		EventList.Clear();
		TrapList.Clear();

		for( int ii=0; ii<GlobalParam.I.PlayerList.Count; ii++ )
		{
			PlayerList.Add( GlobalParam.I.PlayerList[ii].s.CreateCopy(null) );
		}
		for( int ii=0; ii<GlobalParam.I.NpcList.Count; ii++ )
		{
			NpcList.Add( GlobalParam.I.NpcList[ii].s.CreateCopy(null) );
		}
		for( int ii=0; ii<GlobalParam.I.CharaAddList.Count; ii++ )
		{
			ForceAddList.Add( GlobalParam.I.CharaAddList[ii].s.CreateCopy(null) );
		}
		for( int ii=0; ii<GlobalParam.I.EnemyList.Count; ii++ )
		{
			EnemyList.Add( GlobalParam.I.EnemyList[ii].s.CreateCopy(null) );
		}
		for( int ii=0; ii<GlobalParam.I.MapObjectList.Count; ii++ )
		{
			ObjectList.Add( GlobalParam.I.MapObjectList[ii].s.CreateCopy(null) );
		}
		for( int ii=0; ii<GlobalParam.I.MapEventList.Count; ii++ )
		{
			EventList.Add( GlobalParam.I.MapEventList[ii].s.CreateCopy(null) );
		}
		for( int ii=0; ii<GlobalParam.I.MapTrapList.Count; ii++ )
		{
			TrapList.Add( GlobalParam.I.MapTrapList[ii].s.CreateCopy(null) );
		}
	}


}

/// <summary>
/// GetData and SetData pass slots in and out as copies, not as shared references to the stored
/// entries.
/// </summary>
[System.Serializable]
public class	SaveDataSlotSet : SaveDataBase
{
	public SaveDataSlot[]	Data = null;

	public override void Initialize()
	{
		Data = null;
	}

	/// <summary>
	/// Returns a copy of slot id, or a new empty slot when the array or that entry is null; id must
	/// be within the array's length.
	/// </summary>
	public SaveDataSlot	GetData( int id )
	{
		if( Data == null || Data[id] == null ) return new SaveDataSlot();

		SaveDataSlot	pWork = new SaveDataSlot();

		Data[id].FuncCreateCopy( pWork );

		return pWork;
	}
		
		/// <summary>
		/// Coroutine that copies pSlot into entry id, creating the array and the entry on first
		/// use. When this creates the array it has two entries, so id must then be 0 or 1.
		/// </summary>
		public IEnumerator	SetData( SaveDataSlot pSlot, int id )
		{
		//非同期処理コルーチン対応版
			if( Data == null )
			{
				Data = new SaveDataSlot[2];
			}
			if( Data[id] == null )
			{
				Data[id] = new SaveDataSlot();
			}

			// The task is not awaited: TaskCreateCopy has already set pSlot's busy flag when it
			// returns, so the loop waits one frame at a time until the worker finishes. A failed
			// copy also clears the flag, which ends the wait the same way.
			pSlot.TaskCreateCopy( Data[id] );

			while( pSlot.IsBusy() )
			{
				yield return null;
			}
		}
}

/// <summary>
/// System-wide data kept apart from the slots: options, key bindings, debug values, the continue,
/// last save/load and autosave slot indexes, and slot headers. A value of -1 marks an option, a key
/// binding or a slot index as unset.
/// </summary>
[System.Serializable]
public class SaveDataSyatem
{
	public int	Version;

	public int[]	Dbg_Param;
	public int	continueSlot;
	public int	lastSaveLoadSlot;
	public float	lastSaveLoadScroll;
	public int	autoSaveSlot;
	public bool	hardClear;
	public bool	trialFastView;
	public bool	saveDataConverter;




	public SaveSlotHeader[]	slotHeader;
	public int[]	option;
	public int[]	keyConfig;

	/// <summary>
	/// Every option and key entry starts at -1, and each slot header is a fresh instance, so reads
	/// of slotHeader find no null entries. Five debug entries get non-zero defaults and the rest
	/// are 0.
	/// </summary>
	public SaveDataSyatem()
	{
		Version = 0;

		// オプション系
		option = new int[100];
		for( int ii=0; ii<option.Length; ii++ )
		{
			option[ii] = -1;
		}

		keyConfig = new int[100];
		for( int ii=0; ii<keyConfig.Length; ii++ )
		{
			keyConfig[ii] = -1;
		}

		continueSlot = -1;
		lastSaveLoadSlot = -1;
		lastSaveLoadScroll = -1;
		autoSaveSlot = -1;
		trialFastView = false;
		//まだデータセット変換されていない
		saveDataConverter = false;

		// スロットヘッダー
		slotHeader = new SaveSlotHeader[110];
		for( int ii=0; ii<slotHeader.Length; ii++ )
		{
			slotHeader[ii] = new SaveSlotHeader();
		}

		// デバッグ用パラメータ
		Dbg_Param = new int[100];
		for( int ii=0; ii<Dbg_Param.Length; ii++ )
		{
			Dbg_Param[ii] = 0;
		}
		Dbg_Param[1]	= 10;
		Dbg_Param[25]	= 20;
		Dbg_Param[15]	= 10;
		Dbg_Param[23]	= 100;
		Dbg_Param[27]	= 3;
	}

	/// <summary>
	/// Each array that is not 100 entries long is rebuilt at 100 with its old values kept at the
	/// same indexes; for example, a 60-entry option array becomes 100 entries with indexes 60 to 99
	/// set to -1. Any change sets W_Save, and the data is then saved once at the end.
	/// </summary>
	public IEnumerator ArrayNumCheck()
	{
		bool	W_Save = false;

		int[]	pTbl;
		
		if( Dbg_Param.Length != 100 )
		{//	セーブデータに保存されている[Dbg_Param]の数が変わっている
			pTbl = new int[Dbg_Param.Length];
			for( int ii=0; ii<pTbl.Length; ii++ )
			{
				pTbl[ii] = Dbg_Param[ii];
			}

			Dbg_Param = new int[100];
			for( int ii=0; ii<Dbg_Param.Length; ii++ )
			{
				Dbg_Param[ii] = 0;
			}

			for( int ii=0; ii<pTbl.Length; ii++ )
			{
				Dbg_Param[ii] = pTbl[ii];
			}

			W_Save = true;
		}

		// A zero here is treated as unset and replaced with the constructor's default, and W_Save
		// records that the change must be written.
		if( Dbg_Param[1] == 0 )
		{//	資金
			Dbg_Param[1]	= 10;
			W_Save = true;
		}
		if( Dbg_Param[25] == 0 )
		{//	歩行速度
			Dbg_Param[25]	= 20;
			W_Save = true;
		}
		if( Dbg_Param[15] == 0 )
		{//	遭遇率数値
			Dbg_Param[15]	= 10;
			W_Save = true;
		}
		if( Dbg_Param[27] == 0 )
		{//	講演NP増分
			Dbg_Param[27]	= 3;
			W_Save = true;
		}


		// オプション系
		if( option.Length != 100 )
		{//	セーブデータに保存されている[option]の数が変わっている
			pTbl = new int[option.Length];
			for( int ii=0; ii<pTbl.Length; ii++ )
			{
				pTbl[ii] = option[ii];
			}

			option = new int[100];
			for( int ii=0; ii<option.Length; ii++ )
			{
				option[ii] = -1;
			}

			for( int ii=0; ii<pTbl.Length; ii++ )
			{
				option[ii] = pTbl[ii];
			}

			W_Save = true;
		}

		// Each option still at -1 takes its table row's InitParam, except when that row's
		// InitParam is -1 or its ViewIndex is 0; then the option stays -1.
		for( int ii=(int)OptionLabel.OPTION_BGM; ii<(int)OptionLabel.Num; ii++ )
		{
			if( option[ii] == -1 )
			{
				Option	W_Info = ExcelDBController.GetData((OptionLabel)ii);

				if( W_Info.InitParam != -1 && W_Info.ViewIndex != 0 )
				{
					option[ii] = W_Info.InitParam;
					W_Save = true;
				}
			}
		}
		// The language takes its own path: the platform's language setup runs and the language it
		// picks is stored. This step alone does not set W_Save.
		if( option[(int)OptionLabel.OPTION_LANGUAGE] == -1 )
		{
			Platform_GameData.Get().InitializeLanguage();
			option[(int)OptionLabel.OPTION_LANGUAGE] = (int)rLanguageSettings.language;
		}
		/*
		パラメータ保存するときは
		
		rLanguageSettings.language
		
		言語保存値で保存すること
		*/

		if( keyConfig.Length != 100 )
		{//	セーブデータに保存されている[keyConfig]の数が変わっている
			pTbl = new int[keyConfig.Length];
			for( int ii=0; ii<pTbl.Length; ii++ )
			{
				pTbl[ii] = keyConfig[ii];
			}

			keyConfig = new int[100];
			for( int ii=0; ii<keyConfig.Length; ii++ )
			{
				keyConfig[ii] = -1;
			}

			for( int ii=0; ii<pTbl.Length; ii++ )
			{
				keyConfig[ii] = pTbl[ii];
			}

			W_Save = true;
		}

		// One save covers all the changes above, and the coroutine yields each frame until the
		// system save reports it is no longer busy.
		if( W_Save )
		{
			StaticParam.system.Save( false, true );

			while( StaticParam.system.IsBusy() )
			{
				yield return null;
			}
		}
	}

}

/// <summary>
/// Summary of one slot, copied from its SaveData, plus the clock time at which it was written.
/// </summary>
[System.Serializable]
public class	SaveSlotHeader
{
	 /// <summary>
	 /// Stays false until SetData copies SaveData.isSave, so a header that was never filled reads
	 /// as holding no save.
	 /// </summary>
	 public bool		isSave				= false;
	 public bool		useCompress			= false;
	 public eStoryType	StoryType;
	 public StageLabel	StageNow;				// 現在のマップ
	 public StageLabel	StageNext;				// 次のマップ
	 public int		Lv;					// パーティーの最高レベル
	 public int		TimeH;				// 現在のプレイ時間
	 public int		TimeM;

	public int		ClearNum;			// クリア回数
	public int		ClearNow;			// 何週目か

	 public int		GameMode;			// 難易度

	 public int		Turn;				// ターン数

	//セーブ日時
	public int	DT_Year;		//	UTC の年、西暦
	public int	DT_Month;		//	1 月 == 1、12 月 == 12
	public int	DT_Day;			//	月中の日、値の範囲 [ 1 から 31 ]。
	public int	DT_Hour;		//	時においての時間、24 時間表示 [ 0 - 23 ]。
	public int	DT_Minute;		//	時間においての分、範囲 [ 0 - 59 ]。
	public int	DT_Second;		//	秒間での秒、範囲 [ 0 - 59 ]。

	public SaveSlotHeader()
	{
		isSave = false;
		useCompress = false;
	}

	/// <summary>
	/// PlayTime is treated as seconds: it is truncated to whole seconds and then split into hours
	/// and leftover minutes. For example, 7384.5 gives 123 minutes, so TimeH is 2 and TimeM is 3.
	/// Above 99 hours both fields cap at 99, so 360000 seconds, which is 100 hours, becomes 99 and
	/// 99.
	/// </summary>
	public void	SetData( SaveData pSaveData )
	{
		isSave				= pSaveData.isSave;
		useCompress			= pSaveData.useCompress;
		StoryType			= pSaveData.StoryType;
		StageNow			= pSaveData.StageNow;
		StageNext			= pSaveData.StageStory;

		// プレイ時間
		int M = (int)pSaveData.PlayTime / 60;

		int H = M / 60;
		M %= 60;

		if( H > 99 ){
			H = 99;
			M = 99;
		}
		TimeH				= H;
		TimeM				= M;

		ClearNum			= pSaveData.ClearNum;
		ClearNow			= pSaveData.ClearNow;
		GameMode			= pSaveData.GameMode;

		Turn				= pSaveData.Turn;


		//日付ゲットだぜ
		DateTime now = DateTime.Now;
		DT_Year			= now.Year;
		DT_Month		= now.Month;
		DT_Day			= now.Day;
		DT_Hour			= now.Hour;
		DT_Minute		= now.Minute;
		DT_Second		= now.Second;
	}
}
