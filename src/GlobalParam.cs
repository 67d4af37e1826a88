/*
 * Holds the game's shared state in one singleton component: character rosters, map object lists,
 * the save data s, battle scratch values and AI tuning numbers, plus helpers that read and change
 * them. Inventory calls resolve an ItemInfo to its item, rune or equipment label, search
 * s.HaveList linearly, and look up buy, sell, puzzle-piece and cap values through
 * ExcelDBController. Trophy helpers add to counters in s.trophyParam, clamp them to table maxima
 * and compare them with present thresholds, split by the DS or CS route that GetStoryType folds
 * out of the saved story type. Battle helpers build the speed-sorted order list and pick the next
 * character to act. Initialize resets state and creates the shared render texture, and every
 * camera and raw image registered through SetRenderTexture follows that texture whenever it is
 * rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.Playables;
using TMPro;
using lorriMex;

/// <summary>
/// Other code reaches this through GlobalParam.I. Many methods here also go through GlobalParam.I
/// instead of this, so they act on the singleton instance whichever instance they are called on.
/// </summary>
public class GlobalParam : lorriMex.SingletonMonoBehaviour<GlobalParam>
{
	/// <summary>
	/// Scratch buffer for GetRandomName. It is cleared and refilled on every call, so its contents
	/// mean something only inside that call.
	/// </summary>
	private List<RandomNameLabel>		m_RandomNameList = new List<RandomNameLabel>( 256 );

	[Header( "▼ キャラ情報" )]
	public List<CharaInfo>				PlayerList = new List<CharaInfo>( 32 );
	/// <summary>
	/// Searched and replaced in place by GetNpcInfo and UpdateNpcInfo. Initialize does not clear
	/// this list, and MapModelDestroy destroys each NPC's map controller but keeps the entries.
	/// </summary>
	public List<CharaInfo>				NpcList = new List<CharaInfo>( 16 );
	/// <summary>
	/// Enemy roster. Battle loops skip null entries, and MapModelDestroy clears the list after
	/// destroying each controller.
	/// </summary>
	public List<CharaInfo>				EnemyList = new List<CharaInfo>( 32 );
	/// <summary>
	/// Players taking part in the current battle. CreateBattleOrderList and DelOneStateAll read
	/// this list and skip null entries.
	/// </summary>
	public List<CharaInfo>				BattlePlayerList = new List<CharaInfo>( 32 );
	public List<CharaInfo>				CharaAddList = new List<CharaInfo>( 32 );
	public List<CharaInfo>				RangeTargetCharaList = new List<CharaInfo>( 32 );
	public List<CharaInfo>				RefCharaList = new List<CharaInfo>( 16 );
	public List<CharaInfo>				LvUpCharaList = new List<CharaInfo>( 32 );

	[Header( "▼ 職情報" )]
	public GlobalJob					job = new GlobalJob();
	
	[Header( "▼ マップオブジェクト情報" )]
	public List<MapObjectInfo>			MapObjectList = new List<MapObjectInfo>( 32 );

	[Header( "▼ マップイベント情報" )]
	public List<MapEventInfo>			MapEventList = new List<MapEventInfo>( 32 );

	[Header( "▼ マップトラップ情報" )]
	public List<MapTrapInfo>			MapTrapList = new List<MapTrapInfo>( 64 );

	[Header( "▼ マップポイント情報" )]
	public List<MapPointInfo>			MapPointList = new List<MapPointInfo>( 32 );

	[Header( "▼ セーブデータ" )]
	public SaveData						s = new SaveData();

	[HideInInspector]
	public SaveDataSlot					SlotData1 = new SaveDataSlot();
	[HideInInspector]
	public SaveDataSlot					SlotData2 = new SaveDataSlot();
	[HideInInspector]
	public SAVE_SLOT					loadSlot = SAVE_SLOT.MAX;
	public eTitleMenuPos				titleSelectPos = eTitleMenuPos.MAX;
	[Header( "▼ サウンド関連" )]
	public AudioMixer					audioMixer;
	public AudioMixerGroup				audioMixerGroup;

	public Pool_Resources				poolRes = new Pool_Resources();

	[HideInInspector]
	public List<WorldMap_Point>			popUpJumpPointList = new List<WorldMap_Point>( 16 );
	[HideInInspector]
	public int							CharaInfoPage = -1;

	[Header( "▼ その他" )]
	public StageLabel					stageSelect;
	public bool							aiFunc;							// 暗躍テスト用
	public float						aiFuncParam;					// 暗躍テスト用
	public bool							aiKeyEnable;					// 暗躍テスト用
	[HideInInspector]
	public eSwitchOperationMode			switchMode;						// 今入替えモード
	[HideInInspector]
	public eScpEnd						ScpEndFunc;						// 戦闘終了後処理
	[HideInInspector]
	public bool							backWorldMap;					// ワールドマップへ帰還
	[HideInInspector]
	public bool							nextDialogView;					// 先に次のスクリプトを読み込むか
	[HideInInspector]
	public int							turnLimit;						// バトル終了までのターン数
	[HideInInspector]
	public int							aiFunc_ResultPos;				// AI暗躍の結果位置
	[HideInInspector]
	public AIResultInfo					aiFunc_ResultInfo;				// AI暗躍の結果情報
	[HideInInspector]
	public SCP_RULE_DATA				ScpRule = new SCP_RULE_DATA();	// ルール適用
	[HideInInspector]
	public CharaInfo					ActiveChara;					// アクティブなキャラ情報
	[HideInInspector]
	public int							specialParam;
	[HideInInspector]
	public int							battleOrderListSelect;			// バトルオーダーリストの選択中
	[HideInInspector]
	public float						battleOrderListScrollPos;		// バトルオーダーリストの表示位置
	[HideInInspector]
	public eBattleState					battleInitState;				// 戦闘開始状態
	[HideInInspector]
	public bool							worldMapLoad;					// ワールドマップロード
	[HideInInspector]
	public bool							autoSaveSkip;					// オートセーブスキップ

	[HideInInspector]
	public eBattleFunc					BattleFunc;						// 戦闘中物理・魔法選択
	[HideInInspector]
	public CharaStatusInfo				BattleTimeStatus;				// 戦闘中の計算上ステータス
	[HideInInspector]
	public CharaInfo					BattleActiveChara;				// 戦闘中対象キャラ情報
	[HideInInspector]
	public MapObjectInfo				BattleTargetObjectInfo;			// 戦闘中アクションを行うオブジェクト
	[HideInInspector]
	public bool							BattleTargetObjectUnLock;		// 戦闘中アクションを行うオブジェクトの解錠フラグ
	[HideInInspector]
	public MapEventInfo					BattleTargetEventInfo;			// 戦闘中対象イベント情報
	[HideInInspector]
	public CharaSkillInfo				BattleActiveSkill;				// 戦闘中対象スキル情報
	[HideInInspector]
	public ItemLabel					BattleActiveItem;				// 戦闘中対象アイテム情報
	[HideInInspector]
	public MapInfo						BattleTarget2ndMap;				// 戦闘中対象マスポイント情報
	
	[HideInInspector]
	public SkillFuncBase[]				SkillFunc;						// 実行スキルベース(戦闘魔法・バフ・デバフ等)
	[HideInInspector]
	public ItemFuncBase[]				ItemFunc;						// 実行アイテムベース

	[HideInInspector]
	public int							dropMoney;						// 現在ドロップしているお金のアイテム　0ならば無し

	[HideInInspector]
	public CharaEquipInfo				Fist = new CharaEquipInfo();
	[HideInInspector]
	public Astar						astar = new Astar();
	[HideInInspector]
	public AIThinking					aiThinking = new AIThinking();
	[HideInInspector]
	public List<BACK_LOG_INFO>			battleBackLogList = new List<BACK_LOG_INFO>();

	[HideInInspector]
	public List<StateLabel>				oneStateList = new List<StateLabel>( 64 );						// 必殺武器が出やすい状態異常リスト

	[HideInInspector]
	public List<OrderInfo>				battleOrderList = new List<OrderInfo>( 32 );				// バトルオーダーリスト

	[HideInInspector]
	public List<rLanguageText>			winMessage = new List<rLanguageText>( 8 );				// 勝利条件メッセージリスト
	[HideInInspector]
	public List<rLanguageText>			loseMessage = new List<rLanguageText>( 8 );				// 敗北条件メッセージリスト

	[HideInInspector]
	public List<CharaInfo>				BattleTargetCharaList = new List<CharaInfo>( 32 );		// スキルの対象となるマスリストから抜いたキャラリスト
	[HideInInspector]
	public List<MapInfo>				BattleTargetMapList = new List<MapInfo>( 32 );			// スキルの対象となるキャラ情報のマスリスト
	[HideInInspector]
	public List<ItemInfo>				dropItemList = new List<ItemInfo>( 16 );					// 現在ドロップしているお金のアイテム以外のリスト
	[HideInInspector]
	public AIDijkstraInfo				DengerDijkstraInfo = new AIDijkstraInfo();				// AI戦闘で使うダイクストラ法の状態
	[HideInInspector]
	public AIAreaMapInfo				AreaMapInfo = new AIAreaMapInfo();

	public List<GameObject>				createCharaModelList = new List<GameObject>( 32 );		// 生成されたキャラモデルリスト

	public LaungageChange				laungageChange = new LaungageChange();

	[HideInInspector]
	public int[]						forceHeatMapScoreP;											// 味方全体のヒートマップ制圧予測値
	[HideInInspector]
	public int[]						forceHeatMapScoreE;
	[HideInInspector]
	public int							HeatInfoView				= 0;							// ヒートマップ位置

	// AIスキル使用スコアを算出する際に使用する係数
	[HideInInspector]
	public int							AIMathScoreNum_Buff			= 0;							// バフ効果の係数
	[HideInInspector]
	public int							AIMathScoreNum_DeBuff		= 0;							// デバフ効果の係数
	[HideInInspector]
	public int							AIMathScoreNum_Heal			= 0;							// 回復効果の係数
	[HideInInspector]
	public int							AIMathScoreNum_Skill		= 0;							// スキル効果の係数
	[HideInInspector]
	public int							AIMathScoreNum_Summon		= 0;							// 召喚スキルの係数
	[HideInInspector]
	public int							AIMathScoreNum_Resurrection	= 0;							// 蘇生スキルの係数

	[HideInInspector]
	public int							AILenNum_Skill		= 0;								// 攻撃スキルの詠唱係数
	[HideInInspector]
	public int							AIRangeNum_Skill	= 0;								// 攻撃スキルの射程に対する重要度


	/// <summary>
	/// Empties only the inventory. Initialize calls this right after s.Initialize.
	/// </summary>
	public void InitializeItem()
	{
		// アイテムリストの初期化
		s.HaveList.Clear();
	}

	// 入手価格
	public int GetPrice(
		ItemInfo pItemInfo,
		bool Sell
	)
	{
		// Labels are tried in the order item, rune, equipment, so the first label that is not NONE
		// decides the price and the rest are ignored. Sell selects the table's Sell column,
		// otherwise Buy.
		int				Price = 0;

		if( pItemInfo.item != ItemLabel.NONE )
		{
			if( Sell == false )	Price	= ExcelDBController.GetData( pItemInfo.item ).Buy;
			if( Sell == true )	Price	= ExcelDBController.GetData( pItemInfo.item ).Sell;
			return ( Price );
		}

		if( pItemInfo.rune != RuneLabel.NONE )
		{
			if( Sell == false )	Price	= ExcelDBController.GetData( pItemInfo.rune ).Buy;
			if( Sell == true )	Price	= ExcelDBController.GetData( pItemInfo.rune ).Sell;
			return ( Price );
		}

		if( pItemInfo.equip != EquipLabel.NONE )
		{
			if( Sell == false )	Price	= ExcelDBController.GetData( pItemInfo.equip ).Buy;
			if( Sell == true )	Price	= ExcelDBController.GetData( pItemInfo.equip ).Sell;
			// add_percent is fixed at 100, so the scaling below leaves Price unchanged, e.g.
			// 37*100/100 = 37.
			int	add_percent			= 100;
			// Fitted runes add their Sell value whether the equipment is being bought or sold.
			// Example: equipment with Buy 200 and one rune that sells for 30 gives 230.
			if( pItemInfo.e_rune1 != RuneLabel.NONE ) Price += ExcelDBController.GetData( pItemInfo.e_rune1 ).Sell;
			if( pItemInfo.e_rune2 != RuneLabel.NONE ) Price += ExcelDBController.GetData( pItemInfo.e_rune2 ).Sell;
			// The floor of 10 applies only to a positive total. Equipment worth 0 with no runes
			// stays 0, while a total of 7 becomes 10.
			if( Price > 0 )
			{
				// 特殊効果による道具の価値
				Price	= ( ( Price * add_percent )/100 );

				// 10以下は10にする
				if( Price <= 10 )
				{
					Price = 10;
				}
			}
			return ( Price );
		}

		return ( 0 );
	}

	// 入手価格
	public int GetPriceBuy(
		EquipLabel		equip_label
	)
	{
		if( equip_label != EquipLabel.NONE )
		{
			// Returns the table's Buy value alone; no rune values are added, unlike GetPrice.
			return ExcelDBController.GetData( equip_label ).Buy;
		}

		return ( 0 );
	}
	
	// 入手可能パズルピース数
	public int GetPuzzle(
		ItemInfo pItemInfo,
		bool Sell
	)
	{
		// An item label is checked first. Any entry with a rune label falls through to the final
		// return of 0, so runes yield no puzzle pieces. An entry with neither a rune nor equipment
		// returns Price, which is still 0.
		int				Price = 0;

		if( pItemInfo.item != ItemLabel.NONE )
		{
			if( Sell == false )	Price	= ExcelDBController.GetData( pItemInfo.item ).PuzzlePieceBuy;
			if( Sell == true )	Price	= ExcelDBController.GetData( pItemInfo.item ).PuzzlePieceSell;
			return ( Price );
		}
		if( pItemInfo.rune == RuneLabel.NONE )
		{
			if( pItemInfo.equip != EquipLabel.NONE )
			{
				// まだ未確認の装備品はパズルピース換算不可
				if( ExcelDBController.GetData( pItemInfo.equip ).ListOpen == true )
				{
					if( GlobalParam.I.s.EquipKnow[ (int)pItemInfo.equip ] == 0 )
					{
						return 0;
					}
				}

				if( Sell == false )	Price	= ExcelDBController.GetData( pItemInfo.equip ).PuzzlePieceBuy;
				if( Sell == true )	Price	= ExcelDBController.GetData( pItemInfo.equip ).PuzzlePieceSell;
			}
			return ( Price );
		}

		return ( 0 );
	}

	// 装備情報から使用欄にある装備品かを特定する
	public void SetEqipNum(
		ItemInfo pItemInfo
		)
	{
		// Counts how many equipment slots across the whole PlayerList hold gear equal to pItemInfo
		// and stores the count in equip_num4. A null argument leaves everything untouched.
		if( pItemInfo == null )
		{
			return;
		}

		// Reset first so that repeated calls recount instead of adding to the last result.
		pItemInfo.equip_num4				= 0;
		
		for( int cnt = 0; cnt < GlobalParam.I.PlayerList.Count; cnt++ )
		{
			CharaInfo	pChara = GlobalParam.I.PlayerList[ cnt ];
			// Only slots 0 to 3 are inspected, so EquipInfo needs at least four elements. Empty
			// slots (Label4 NONE) are skipped before the comparison. Two players each wearing the
			// item give a count of 2.
			for( int num = 0; num < 4; num++ )
			{
				if( pChara.s.EquipInfo[ num ].Label4 == EquipLabel.NONE )
				{
					continue;
				}

				if( pItemInfo.Equals( pChara.s.EquipInfo[ num ] ) == false )
				{
					continue;
				}

				// 同じ装備を装備していたら数を加算
				pItemInfo.equip_num4			+= 1;
			}
		}
	}

	public ItemInfo GetHaveInfo(
		ItemInfo pInfo
	)
	{
		// Dispatches on the first label that is not NONE, in the order item, rune, equipment.
		// Equipment lookups pass both rune slots, so a piece fitted with runes matches only a held
		// entry with the same fitting.
		if( pInfo == null )		return ( null );

		if( pInfo.item != ItemLabel.NONE )			return ( GetHaveInfo( pInfo.item ) );
		if( pInfo.rune != RuneLabel.NONE )			return ( GetHaveInfo( pInfo.rune ) );
		if( pInfo.equip != EquipLabel.NONE )		return ( GetHaveInfo( pInfo.equip, pInfo.e_rune1, pInfo.e_rune2 ) );

		return ( null );
	}

	public ItemInfo GetHaveInfo(
		ItemLabel id
	)
	{
		if( id == ItemLabel.NONE )		return ( null );
		// Linear search that returns the first match. The held ItemInfo itself is returned, so a
		// caller that changes its num6 changes the inventory.
		for( int cnt=0; cnt<s.HaveList.Count; cnt++ )
		{
			if( s.HaveList[ cnt ].Equals( id ) == true )	return ( s.HaveList[ cnt ] );
		}
		return ( null );
	}

	public ItemInfo GetHaveInfo(
		EquipLabel id,
		RuneLabel rune1 = RuneLabel.NONE,
		RuneLabel rune2 = RuneLabel.NONE
	)
	{
		// NONE and EQUIP_NOWEAPON are rejected before the search, so bare-handed gear never maps
		// to an inventory entry. rune1 and rune2 default to NONE, so a call with only the label
		// finds the stack that has no runes.
		if( id == EquipLabel.NONE )			return ( null );
		if( id == EquipLabel.EQUIP_NOWEAPON )		return ( null );
		for( int cnt=0; cnt<s.HaveList.Count; cnt++ )
		{
			if( s.HaveList[ cnt ].Equals( id, rune1, rune2, RuneLabel.NONE ) == true )	return ( s.HaveList[ cnt ] );
		}
		return ( null );
	}

	public ItemInfo GetHaveInfo(
		CharaEquipInfo pCharaEquipInfo
		)
	{
		// Same lookup as the EquipLabel overload, but the runes come from Rune4[0] and Rune4[1] of
		// the worn equipment.
		if( pCharaEquipInfo == null )				return ( null );
		if( pCharaEquipInfo.Label4 == EquipLabel.NONE )		return ( null );
		if( pCharaEquipInfo.Label4 == EquipLabel.EQUIP_NOWEAPON )		return ( null );
		for( int cnt=0; cnt<s.HaveList.Count; cnt++ )
		{
			if( s.HaveList[ cnt ].Equals( pCharaEquipInfo.Label4, pCharaEquipInfo.Rune4[ 0 ], pCharaEquipInfo.Rune4[ 1 ], RuneLabel.NONE ) == true )	return ( s.HaveList[ cnt ] );
		}
		return ( null );
	}

	public ItemInfo GetHaveInfo(
		RuneLabel id
	)
	{
		if( id == RuneLabel.NONE )		return ( null );
		for( int cnt=0; cnt<s.HaveList.Count; cnt++ )
		{
			if( s.HaveList[ cnt ].Equals( id ) == true )	return ( s.HaveList[ cnt ] );
		}
		return ( null );
	}

	public int GetHaveNum(
		ItemInfo pItemInfo
	)
	{
		// This overload checks equipment first, then item, then rune. GetHaveInfo(ItemInfo) checks
		// item first, so the two can resolve differently when more than one label is set.
		if( pItemInfo == null )					return ( 0 );
		
		if( pItemInfo.equip != EquipLabel.NONE )	return ( GetHaveNum( pItemInfo.equip, pItemInfo.e_rune1, pItemInfo.e_rune2 ) );
		if( pItemInfo.item != ItemLabel.NONE )		return ( GetHaveNum( pItemInfo.item ) );
		if( pItemInfo.rune != RuneLabel.NONE )		return ( GetHaveNum( pItemInfo.rune ) );
		
		return ( 0 );
	}

	/// <summary>
	/// The three label overloads share one shape: look up the held stack and return its num6, or 0
	/// when there is none.
	/// </summary>
	public int GetHaveNum(
		ItemLabel id
	)
	{
		ItemInfo	pInfo = GetHaveInfo( id );
		if( pInfo == null )	return ( 0 );
		return ( pInfo.num6 );
	}

	public int GetHaveNum(
		EquipLabel id,
		RuneLabel rune1 = RuneLabel.NONE,
		RuneLabel rune2 = RuneLabel.NONE
	)
	{
		ItemInfo	pInfo = GetHaveInfo( id, rune1, rune2 );
		if( pInfo == null )	return ( 0 );
		return ( pInfo.num6 );
	}

	public int GetHaveNum(
		RuneLabel id
	)
	{
		ItemInfo	pInfo = GetHaveInfo( id );
		if( pInfo == null )	return ( 0 );
		return ( pInfo.num6 );
	}

	// マジックアイテム
	public int GetHaveMagicNum()
	{
		// Counts inventory stacks, not units: equipment with a positive count and at least one
		// rune. Three identical runed swords in one stack count as 1, while two stacks with
		// different runes count as 2.
		int		max = 0;
		for( int num = 0; num < s.HaveList.Count; num++ )
		{
			ItemInfo	pItemInfo = s.HaveList[ num ];

			if( pItemInfo == null )
			{
				continue;
			}

			if( pItemInfo.equip == EquipLabel.NONE )
			{
				continue;
			}
			if( pItemInfo.num6 <= 0 )
			{
				continue;
			}

			if( pItemInfo.e_rune1 == RuneLabel.NONE &&
				pItemInfo.e_rune2 == RuneLabel.NONE )
			{
				continue;
			}

			max++;
		}
		return ( max );
	}


	/// <summary>
	/// Dispatches equipment first, then item, then rune, carrying the entry's two runes for
	/// equipment. num may be negative to take stock away.
	/// </summary>
	public ItemInfo AddHave(
		ItemInfo pInfo,
		int		num = 1
	)
	{
		if( pInfo == null )				return ( null );
		if( pInfo.equip != EquipLabel.NONE )	return ( AddHave( pInfo.equip, num, pInfo.e_rune1, pInfo.e_rune2 ) );
		if( pInfo.item != ItemLabel.NONE )	return ( AddHave( pInfo.item, num ) );
		if( pInfo.rune != RuneLabel.NONE )	return ( AddHave( pInfo.rune, num ) );
		return ( null );
	}

	public ItemInfo AddHave(
		EquipLabel	id,
		int			num = 1,
		RuneLabel	rune1 = RuneLabel.NONE,
		RuneLabel	rune2 = RuneLabel.NONE
	)
	{
		// Fetches the matching stack or creates one that starts at num. Both paths then go through
		// the same cap and removal steps.
		if( id == EquipLabel.NONE )		return ( null );
		if( id == EquipLabel.EQUIP_NOWEAPON )		return ( null );
		ItemInfo	info = GetHaveInfo( id, rune1, rune2 );
		if( info == null )
		{
			info = new ItemInfo( id, num, rune1, rune2 );
			s.HaveList.AddEx( info );
		}
		else
		{
			info.num6			= info.num6 + num;
		}

		// The cap comes from GetHaveMax(info), which reads only info.item. An entry whose item
		// label is NONE therefore gets the default cap of 99.
		int					max = GetHaveMax( info );
		if( info.num6 > max )	info.num6 = max;

		// マイナス数の時の対処
		if( info.num6 <= 0 )
		{
			// A stack brought to zero or below leaves HaveList, but the method still returns it.
			// Example: holding 3 and adding -5 returns a detached entry with num6 at -2. A new
			// entry created with a negative num is added and removed at once.
			s.HaveList.Remove( info );
		}

		// 初入手
		if( num > 0 )
		{
			// Marks the equipment as known on any positive gain, even when the cap clipped the
			// count. GetPuzzle reads this flag.
			GlobalParam.I.s.EquipKnow[ (int)id ] = 1;
		}

		return ( info );
	}

	public ItemInfo AddHave(
		ItemLabel id,
		int num
	)
	{
		if( id == ItemLabel.NONE )		return ( null );
		// Same flow as the equipment overload, without rune matching and without touching
		// EquipKnow. Example: holding 95 of an item capped at 99 and adding 10 gives 105, which is
		// clipped to 99.
		ItemInfo	info = GetHaveInfo( id );
		if( info == null )
		{
			info = new ItemInfo( id, num );
			s.HaveList.AddEx( info );
		}
		else
		{
			info.num6 = info.num6 + num;
		}

		int					max = GetHaveMax( info );
		if( info.num6 > max )	info.num6 = max;

		// マイナス数の時の対処
		if( info.num6 <= 0 )
		{
			s.HaveList.Remove( info );
		}

		return ( info );
	}

	public ItemInfo AddHave(
		RuneLabel id,
		int num = 1
	)
	{
		if( id == RuneLabel.NONE )		return ( null );
		// Rune stacks follow the same flow. Their cap also comes from GetHaveMax(info) and so from
		// the entry's item label.
		ItemInfo	info = GetHaveInfo( id );
		if( info == null )
		{
			info = new ItemInfo( id, num );
			s.HaveList.AddEx( info );
		}
		else
		{
			info.num6 = info.num6 + num;
		}

		int					max = GetHaveMax( info );
		if( info.num6 > max )	info.num6 = max;

		// マイナス数の時の対処
		if( info.num6 <= 0 )
		{
			s.HaveList.Remove( info );
		}

		return ( info );
	}

	public int GetHaveMax(
		ItemInfo	pItemInfo
		)
	{
		// Only the item label is looked at. A null entry and any entry without an item label both
		// get the default from the ItemLabel overload, which is 99.
		if( pItemInfo != null ) return ( GetHaveMax( pItemInfo.item ) );
		return ( GetHaveMax( ItemLabel.NONE ) );
	}

	public int GetHaveMax(
		ItemLabel id
	)
	{
		// Rules in order: NONE gets 99; a table NumMax other than -1 is a fixed cap; otherwise the
		// cap is the base plus an amount for each bag item held.
		if( id == ItemLabel.NONE )		return ( 99 );
		
		// 個別アイテムの制限値
		Item	table		= ExcelDBController.GetData( id );
		if( table.NumMax != -1 )		return ( table.NumMax );

		// 通常アイテムの所持制限(アイテム編)
		int max	= DF.ITEM_MAX_BASE;

		// 通常アイテムの所持制限(袋選び)
		int upper_leve	= GlobalParam.I.GetHaveNum( ItemLabel.ITEM_042_BOX_01 );
		Item	t	= ExcelDBController.GetData( ItemLabel.ITEM_042_BOX_01 );
		max	+= ( t.ParamA * upper_leve );

		return ( max );
	}

	public bool OverCheck(
		ItemLabel id, 
		int get_num
	)
	{
		// Returns true when taking get_num more would pass the cap and leaves the inventory
		// untouched. Example: holding 95 with a cap of 99, get_num 4 fits and 5 overflows.
		int now_num	= GlobalParam.I.GetHaveNum( id );
		int max		= GlobalParam.I.GetHaveMax( id );

		if( ( now_num + get_num ) > max )
		{
			return ( true );
		}
		return ( false );
	}
	
	public bool OverCheck(
		EquipLabel id,
		int get_num
	)
	{
		// Uses a fixed cap of 99. GetHaveNum(id) here counts only the stack without runes, because
		// the rune arguments default to NONE.
		int now_num	= GlobalParam.I.GetHaveNum( id );
		int max		= 99;
		if( ( now_num + get_num ) > max )
		{
			return ( true );
		}
		return ( false );
	}

	public bool OverCheck(
		RuneLabel id,
		int get_num
	)
	{
		// Fixed cap of 99, the same default that GetHaveMax gives entries without an item label.
		int now_num	= GlobalParam.I.GetHaveNum( id );
		int max		= 99;
		if( ( now_num + get_num ) > max )
		{
			return ( true );
		}
		return ( false );
	}
	
	public int GetHavePuzzle()
	{
		// Puzzle pieces are a separate item for each route. GetStoryType folds the route variants,
		// so DS routes read ITEM_040 and CS routes read ITEM_041; with no route nothing is read
		// and the result is 0.
		ItemInfo	pInfo = null;

		// 道具袋のパズルピースを参照
		if( GetStoryType() == eStoryType.DS )		pInfo = GetHaveInfo( ItemLabel.ITEM_040_PUZZLEPIECE_01 );
		if( GetStoryType() == eStoryType.CS )		pInfo = GetHaveInfo( ItemLabel.ITEM_041_PUZZLEPIECE_02 );

		if( pInfo == null )		return ( 0 );
		return ( pInfo.num6 );
	}
	
	public int GetPuzzleMax()
	{
		// 道具袋のパズルピースを参照
		if( GetStoryType() == eStoryType.DS )		return ( GetHaveMax( ItemLabel.ITEM_040_PUZZLEPIECE_01 ) );
		if( GetStoryType() == eStoryType.CS )		return ( GetHaveMax( ItemLabel.ITEM_041_PUZZLEPIECE_02 ) );
		return ( 0 );
	}

	public SetColorLabel GetNameColor(
		ItemInfo pItemInfo,
		SetColorLabel base_color = SetColorLabel.COLOR_TXT_BASE
	)
	{
		// Priority: null is gray; rare equipment is yellow even when fitted with runes; non-rare
		// equipment with any rune is blue; otherwise item or rune rarity decides. Plain equipment
		// falls through to base_color.
		if( pItemInfo == null )					return ( SetColorLabel.COLOR_TXT_GRAY );

		if( pItemInfo.equip != EquipLabel.NONE )
		{
			if( ExcelDBController.GetData( pItemInfo.equip ).Rare == true )
			{
				return SetColorLabel.COLOR_TXT_YELLOW;
			}
			if( pItemInfo.e_rune1 != RuneLabel.NONE ||
				pItemInfo.e_rune2 != RuneLabel.NONE )
			{
				return SetColorLabel.COLOR_TXT_BLUE;
			}
		}

		if( pItemInfo.item != ItemLabel.NONE )		return ( GetNameColor( pItemInfo.item, base_color ) );
		if( pItemInfo.rune != RuneLabel.NONE )		return ( GetNameColor( pItemInfo.rune, base_color ) );

		return ( base_color );
	}

	public SetColorLabel GetNameColor(
		CharaEquipInfo pCharaEquipInfo,
		SetColorLabel base_color = SetColorLabel.COLOR_TXT_BASE
	)
	{
		// Same rules for worn gear, with the runes read from Rune4[0] and Rune4[1]. A slot
		// labelled NONE gets base_color, not gray.
		if( pCharaEquipInfo == null )			return ( SetColorLabel.COLOR_TXT_GRAY );

		if( pCharaEquipInfo.Label4 != EquipLabel.NONE )
		{
			if( ExcelDBController.GetData( pCharaEquipInfo.Label4 ).Rare == true )
			{
				return SetColorLabel.COLOR_TXT_YELLOW;
			}
			if( pCharaEquipInfo.Rune4[0] != RuneLabel.NONE ||
				pCharaEquipInfo.Rune4[1] != RuneLabel.NONE )
			{
				return SetColorLabel.COLOR_TXT_BLUE;
			}
		}
		return ( base_color );
	}
	
	public SetColorLabel GetNameColor(
		EquipLabel	equip_label,
		SetColorLabel base_color = SetColorLabel.COLOR_TXT_BASE
	)
	{
		// The single-label overloads pass the label straight to the table lookup, so NONE is
		// looked up like any other label.
		if( ExcelDBController.GetData( equip_label ).Rare == true )
		{
			return SetColorLabel.COLOR_TXT_YELLOW;
		}
		return ( base_color );
	}
	
	public SetColorLabel GetNameColor(
		ItemLabel	item_label,
		SetColorLabel base_color = SetColorLabel.COLOR_TXT_BASE
	)
	{
		if( ExcelDBController.GetData( item_label ).Rare == true )
		{
			return SetColorLabel.COLOR_TXT_YELLOW;
		}
		return ( base_color );
	}
	
	public SetColorLabel GetNameColor(
		RuneLabel	rune_label,
		SetColorLabel base_color = SetColorLabel.COLOR_TXT_BASE
	)
	{
		if( ExcelDBController.GetData( rune_label ).Rare == true )
		{
			return SetColorLabel.COLOR_TXT_YELLOW;
		}
		return ( base_color );
	}

	public OperationLabel GetItemToOperationLabel(
		ItemLabel	item_label
	)
	{
		// Walks every operation in label order, skipping NONE and OPERATION_001, and returns the
		// first one whose three OpenItem slots contain the item. If two operations list the same
		// item, the lower label wins.
		if( item_label == ItemLabel.NONE )
		{
			return ( OperationLabel.NONE );
		}
		
		for( OperationLabel id = OperationLabel.NONE; id < OperationLabel.Num; id++ )
		{
			if( id == OperationLabel.NONE )
			{
				continue;
			}
			
			// 秘伝の書はskip
			if( id == OperationLabel.OPERATION_001 )
			{
				continue;
			}
			Operation	table		= ExcelDBController.GetData( id );
			if( table.OpenItem[ 0 ] == item_label )
			{
				return table.OperationLabel;
			}
			if( table.OpenItem[ 1 ] == item_label )
			{
				return table.OperationLabel;
			}
			if( table.OpenItem[ 2 ] == item_label )
			{
				return table.OperationLabel;
			}
		}
		
		
		return ( OperationLabel.NONE );
	}
	
	// アイテムから暗躍のレベルを特定する
	public int GetItemToOperationLv(
		ItemLabel	item_label
	)
	{
		if( item_label == ItemLabel.NONE )
		{
			return ( 0 );
		}
		// The level is the position of the item in that operation's OpenItem slots plus one: slot
		// 2 gives 3 and slot 0 gives 1. Slots are checked from the highest down.
		OperationLabel	io		= GetItemToOperationLabel( item_label );
		if( io == OperationLabel.NONE )
		{
			return ( 0 );
		}
		
		Operation	t			= ExcelDBController.GetData( io );
		if( ( t.OpenItem[ 2 ] != ItemLabel.NONE ) &&
			( t.OpenItem[ 2 ] == item_label )
		)
		{
			return 3;
		}
		if( ( t.OpenItem[ 1 ] != ItemLabel.NONE ) &&
			( t.OpenItem[ 1 ] == item_label )
		)
		{
			return 2;
		}
		if( ( t.OpenItem[ 0 ] != ItemLabel.NONE ) &&
			( t.OpenItem[ 0 ] == item_label )
		)
		{
			return 1;
		}
		
		return ( 0 );
	}
	
	public RandomNameLabel	GetRandomName(
		CharaTribeLabel	chara_type
	)
	{
		// Rebuilds the candidate list on every call from all random names whose table tribe equals
		// chara_type, in label order.
		m_RandomNameList.Clear();
		
		// タイプが一致する物を探す
		for( RandomNameLabel random_name = RandomNameLabel.NONE; random_name < RandomNameLabel.MAX; random_name++ )
		{
			if( ExcelDBController.GetData( random_name ).CharaTribe != chara_type )
			{
				continue;
			}
			m_RandomNameList.AddEx( random_name );
		}
		
		// 既に名前に設定されていたら候補から削除
		for( int num = 0; num < GlobalParam.I.PlayerList.Count; num++ )
		{
			CharaInfo	pInfo	= GlobalParam.I.PlayerList[ num ];
			if( pInfo.s.RandomName != RandomNameLabel.NONE )
			{
				// Names worn by players are removed first, then names worn by enemies. A name
				// already removed, or one from another tribe, returns -1 and is skipped, so a
				// shared name is not removed twice.
				int	no	= GetRandomNameNo( pInfo.s.RandomName );
				if( no != -1 )
				{
					m_RandomNameList.RemoveAt( no );
				}
			}
		}
		
		for( int num = 0; num < GlobalParam.I.EnemyList.Count; num++ )
		{
			CharaInfo	pInfo	= GlobalParam.I.EnemyList[ num ];
			if( pInfo.s.RandomName != RandomNameLabel.NONE )
			{
				int	no	= GetRandomNameNo( pInfo.s.RandomName );
				if( no != -1 )
				{
					m_RandomNameList.RemoveAt( no );
				}
			}
		}
		
		// The index from RandomTableManager.GetRange(Count) is used directly on the trimmed list,
		// so it must fall within 0 to Count-1.
		int		select = RandomTableManager.I.GetRange( m_RandomNameList.Count );
		return ( m_RandomNameList[ select ] );
	}
	
	private int GetRandomNameNo(
		RandomNameLabel		random_name
	)
	{
		// Returns the first index of random_name in the scratch list, or -1 when it is absent.
		int	num;
		for( num = 0; num < m_RandomNameList.Count; num++ )
		{
			if( m_RandomNameList[ num ] != random_name )
			{
				continue;
			}
			return ( num );
		}
		return ( -1 );
	}
	
	// 対象となるマスに居るキャラ情報を抜き出す
	public void SetTargetCharaList()
	{
		// Collects the character standing on each square of BattleTargetMapList, dropping empty
		// squares and repeats, then sorts the result with TargetCharaListCompare.
		BattleTargetCharaList.Clear();
		for( int cnt = 0; cnt < BattleTargetMapList.Count; cnt++ )
		{
			CharaInfo	pChara = BattleTargetMapList[ cnt ].GetCharaInfo( true );
			if( pChara == null )
			{
				continue;
			}

			// 既に登録していたらスルー
			if( BattleTargetCharaContains( pChara ) == true )
			{
				continue;
			}

			BattleTargetCharaList.AddEx( pChara );
		}

		// ソートする　味方→敵
		BattleTargetCharaList.Sort( 
			new Comparison<CharaInfo>(
				TargetCharaListCompare
			) 
		);
	}

	private bool BattleTargetCharaContains(
		CharaInfo	pChara
	)
	{
		// Compares by reference, so two distinct CharaInfo objects describing the same character
		// both count.
		for( int cnt = 0; cnt < BattleTargetCharaList.Count; cnt++ )
		{
			if( BattleTargetCharaList[ cnt ] != pChara )
			{
				continue;
			}
			return ( true );
		}
		return ( false );
	}

	// リストのソート比較
	static private int TargetCharaListCompare(
		CharaInfo	rInfo,
		CharaInfo	lInfo
	)
	{
		// Orders by OrderID[0], the first action slot that CreateBattleOrderList numbers. Equal
		// values return 0, and List.Sort is not stable, so ties have no fixed order.
		if( rInfo.s.OrderID[0] < lInfo.s.OrderID[0] )
		{
			return ( MCompare.LEFT_DOWN );
		}
		if( rInfo.s.OrderID[0] > lInfo.s.OrderID[0] )
		{
			return ( MCompare.LEFT_UP );
		}
		return( 0 );
	}
	
	// エディタ専用情報初期化
	public void InitializeEditorPath()
	{
		// Builds only the integer string cache, which GetIntString needs before its first call.
		_Initialize_IntString();

		// Gameバージョン専用で使用しないため、Editorデータ初期化を抜ける
		// ※実行環境上ファイル取得から生成イメージが不能なのもある
	}
	
	/// <summary>
	/// Cached decimal strings for 0 to 9999 and for their negatives, each indexed by magnitude.
	/// </summary>
	private string[]					m_IntString_P;
	private string[]					m_IntString_M;

	private string[]					m_EditorPath_ActiveWindow;
	
	private string[]					m_EditorPath_ActiveCharaImage_CLabel;
	private string[]					m_EditorPath_ActiveCharaImage_JLabel;
	private string[]					m_EditorPath_ActiveCharaImage_ELabel;
	
	private string[]					m_EditorPath_FaceFile_CLabel;
	private string[]					m_EditorPath_FaceFile_JLabel;
	private string[]					m_EditorPath_FaceFile_ELabel;
	
	private string[]					m_EditorPath_FaceBG_Player;
	private string[]					m_EditorPath_FaceBG_Enemy;
	
	private string[]					m_EditorPath_KeyIcon;
	private string[]					m_EditorPath_KeyIcon_Xbox;
	private string[]					m_EditorPath_KeyIcon_Keyboard;
	private string[]					m_EditorPath_KeyIcon_PS4;
	private string[]					m_EditorPath_KeyIcon_PS5;

	private Dictionary<string,string>	m_EditorPath_Icon;

	private string[]					m_EditorPath_StageThumb;
	private string[]					m_EditorPath_SkillTreeIcon;
	private string[]					m_EditorPath_WorldMapIcon;

	private string[]					m_EditorPath_StateIcon_DeadCount;
	private string[]					m_EditorPath_StateIcon_Dead;

	private string[]					m_EditorPath_MapObjectIcon;
	private string[]					m_EditorPath_MapEventPrefab;
	private string[]					m_EditorPath_MapObjectPrefab;
	private string[]					m_EditorPath_CharaModelPrefab;
	private string[]					m_EditorPath_WeapobModelPrefab;
	private string[]					m_EditorPath_WeapobModelSubPrefab;
	private string[]					m_EditorPath_WeapobModelArrowPrefab;
	private string[]					m_EditorPath_BustupPrefab;
	private string[]					m_EditorPath_CutInPrefab;
	
	private string[]					m_EditorPath_SkillTreePrefab;
	private string[]					m_EditorPath_EffectPrefab;

	private string[]					m_EditorPath_ManualPrefab_ja;
	private string[]					m_EditorPath_ManualPrefab_en;


	private void _Initialize_IntString()
	{
		// 10000 entries each. Index 0 of the negative table holds "0", because -0 is 0.
		m_IntString_P	= new string[10000];
		m_IntString_M	= new string[10000];
		for( int num = 0; num < 10000; num++ )
		{
			m_IntString_P[ num ]	= num.ToString();
			m_IntString_M[ num ]	= (-num).ToString();
		}
	}

	public string GetIntString(
		int num
	)
	{
		// Zero takes the first branch. Values from -9999 to 9999 come from the cache; anything
		// else, such as 12345 or -10000, is formatted on the spot. The caches are null until
		// InitializeEditorPath has run.
		if( num >= 0 && num < m_IntString_P.Length )
		{
			return ( m_IntString_P[ num ] );
		}
		else if( num <= 0 && -num < m_IntString_M.Length )
		{
			return ( m_IntString_M[ -num ] );
		}
		else
		{
			return ( num.ToString() );
		}
	}


	private void _InitializeEditorPath_ActiveWindow()
	{
		// Sized by eUType.MAX, but only the PLAYE and ENEMY slots are filled, so other types read
		// null.
		m_EditorPath_ActiveWindow						= new string[(int)eUType.MAX];
		m_EditorPath_ActiveWindow[ (int)eUType.PLAYE ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_actwindow_player.png";
		m_EditorPath_ActiveWindow[ (int)eUType.ENEMY ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_actwindow_enemy.png";
	}
	
	public string GetEditorPath_ActiveWindow(
		eUType	utype
		)
	{
		// The path getters return an empty string while their table is null or empty. Otherwise
		// they use the label as a raw index, so an out-of-range label throws.
		if( m_EditorPath_ActiveWindow == null || m_EditorPath_ActiveWindow.Length == 0 )		return ( "" );
		return ( m_EditorPath_ActiveWindow[ (int)utype ] );
	}
	
	private void _InitializeEditorPath_ActiveImage()
	{
		// Builds one path per label from the table's ActiveImage name as
		// .../ActiveImage/<name>.png. Character, job and enemy labels each have their own array.
		m_EditorPath_ActiveCharaImage_CLabel		= new string[(int)CharaLabel.Num];
		for( int cnt=0; cnt<m_EditorPath_ActiveCharaImage_CLabel.Length; cnt++ )
		{
			string	active_image	= ExcelDBController.GetData( (CharaLabel)cnt).ActiveImage;
			m_EditorPath_ActiveCharaImage_CLabel[ cnt ]		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/ActiveImage/" + active_image + ".png";
		}
		
		m_EditorPath_ActiveCharaImage_JLabel		= new string[(int)JobLabel.Num];
		for( int cnt=0; cnt<m_EditorPath_ActiveCharaImage_JLabel.Length; cnt++ )
		{
			string	active_image	= ExcelDBController.GetData( (JobLabel)cnt).ActiveImage;
			m_EditorPath_ActiveCharaImage_JLabel[ cnt ]		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/ActiveImage/" + active_image + ".png";
		}
		
		m_EditorPath_ActiveCharaImage_ELabel		= new string[(int)EnemyLabel.MAX];
		for( int cnt=0; cnt<m_EditorPath_ActiveCharaImage_ELabel.Length; cnt++ )
		{
			string	active_image	= ExcelDBController.GetData( (EnemyLabel)cnt).ActiveImage;
			m_EditorPath_ActiveCharaImage_ELabel[ cnt ]		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/ActiveImage/" + active_image + ".png";
		}
	}
	
	public string GetEditorPath_ActiveImage(
		CharaLabel	label
	)
	{
		if( m_EditorPath_ActiveCharaImage_CLabel == null || m_EditorPath_ActiveCharaImage_CLabel.Length == 0 )		return ( "" );
		return ( m_EditorPath_ActiveCharaImage_CLabel[ (int)label ] );
	}
	
	public string GetEditorPath_ActiveImage(
		JobLabel	label
	)
	{
		if( m_EditorPath_ActiveCharaImage_JLabel == null || m_EditorPath_ActiveCharaImage_JLabel.Length == 0 )		return ( "" );
		return ( m_EditorPath_ActiveCharaImage_JLabel[ (int)label ] );
	}
	
	public string GetEditorPath_ActiveImage(
		EnemyLabel	label
	)
	{
		if( m_EditorPath_ActiveCharaImage_ELabel == null || m_EditorPath_ActiveCharaImage_ELabel.Length == 0 )		return ( "" );
		return ( m_EditorPath_ActiveCharaImage_ELabel[ (int)label ] );
	}
	
	private void _InitializeEditorPath_FaceFile()
	{
		// Same scheme as the active images, using the FaceImage column and the FaceImage folder.
		m_EditorPath_FaceFile_CLabel				= new string[(int)CharaLabel.Num];
		for( int cnt=0; cnt<m_EditorPath_FaceFile_CLabel.Length; cnt++ )
		{
			string	face_image					= ExcelDBController.GetData( (CharaLabel)cnt).FaceImage;
			m_EditorPath_FaceFile_CLabel[ cnt ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/FaceImage/" + face_image + ".png";
		}
		
		m_EditorPath_FaceFile_JLabel				= new string[(int)JobLabel.Num];
		for( int cnt=0; cnt<m_EditorPath_FaceFile_JLabel.Length; cnt++ )
		{
			string	face_image					= ExcelDBController.GetData( (JobLabel)cnt).FaceImage;
			m_EditorPath_FaceFile_JLabel[ cnt ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/FaceImage/" + face_image + ".png";
		}
		
		m_EditorPath_FaceFile_ELabel				= new string[(int)EnemyLabel.MAX];
		for( int cnt=0; cnt<m_EditorPath_FaceFile_ELabel.Length; cnt++ )
		{
			string	face_image					= ExcelDBController.GetData( (EnemyLabel)cnt).FaceImage;
			m_EditorPath_FaceFile_ELabel[ cnt ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/FaceImage/" + face_image + ".png";
		}
	}
	
	public string GetEditorPath_FaceFile(
		CharaLabel	label
	)
	{
		if( m_EditorPath_FaceFile_CLabel == null || m_EditorPath_FaceFile_CLabel.Length == 0 )		return ( "" );
		return ( m_EditorPath_FaceFile_CLabel[ (int)label ] );
	}
	
	public string GetEditorPath_FaceFile(
		JobLabel	label
	)
	{
		if( m_EditorPath_FaceFile_JLabel == null || m_EditorPath_FaceFile_JLabel.Length == 0 )		return ( "" );
		return ( m_EditorPath_FaceFile_JLabel[ (int)label ] );
	}
	
	public string GetEditorPath_FaceFile(
		EnemyLabel	label
	)
	{
		if( m_EditorPath_FaceFile_ELabel == null || m_EditorPath_FaceFile_ELabel.Length == 0 )		return ( "" );
		return ( m_EditorPath_FaceFile_ELabel[ (int)label ] );
	}
	
	private void _InitializeEditorPath_FaceBG()
	{
		// Indexed by tribe. CAT, DOG and LIZ get their own background and every other tribe gets
		// the none variant. The player and enemy sets differ only by the _p and _e suffix.
		m_EditorPath_FaceBG_Player					= new string[(int)CharaTribeLabel.MAX];
		for( int cnt=0; cnt<m_EditorPath_FaceBG_Player.Length; cnt++ )
		{
			string	pathName		= "UI_img_facebg_none_p";
			if( cnt == (int)CharaTribeLabel.CAT ){	pathName = "UI_img_facebg_cat_p";	}
			if( cnt == (int)CharaTribeLabel.DOG ){	pathName = "UI_img_facebg_dog_p";	}
			if( cnt == (int)CharaTribeLabel.LIZ ){	pathName = "UI_img_facebg_liz_p";	}
			m_EditorPath_FaceBG_Player[ cnt ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/" + pathName + ".png";
		}
		
		m_EditorPath_FaceBG_Enemy					= new string[(int)CharaTribeLabel.MAX];
		for( int cnt=0; cnt<m_EditorPath_FaceBG_Enemy.Length; cnt++ )
		{
			string	pathName		= "UI_img_facebg_none_e";
			if( cnt == (int)CharaTribeLabel.CAT ){	pathName = "UI_img_facebg_cat_e";	}
			if( cnt == (int)CharaTribeLabel.DOG ){	pathName = "UI_img_facebg_dog_e";	}
			if( cnt == (int)CharaTribeLabel.LIZ ){	pathName = "UI_img_facebg_liz_e";	}
			m_EditorPath_FaceBG_Enemy[ cnt ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/" + pathName + ".png";
		}
	}
	
	public string GetEditorPath_FaceBG(
		CharaLabel	label
	)
	{
		if( m_EditorPath_FaceBG_Player == null || m_EditorPath_FaceBG_Player.Length == 0 )		return ( "" );
		// Looks up the character's tribe first and then indexes the tribe table, so all characters
		// of one tribe share a face background.
		return ( m_EditorPath_FaceBG_Player[ (int)ExcelDBController.GetData( label ).CharaTribe ] );
	}
	
	public string GetEditorPath_FaceBG(
		EnemyLabel	label
	)
	{
		if( m_EditorPath_FaceBG_Enemy == null || m_EditorPath_FaceBG_Enemy.Length == 0 )		return ( "" );
		return ( m_EditorPath_FaceBG_Enemy[ (int)ExcelDBController.GetData( label ).CharaTribe ] );
	}
	
	private void _InitializeEditorPath_KeyIcon()
	{
		m_EditorPath_KeyIcon				= new string[(int)KeyIconLabel.Num];
		m_EditorPath_KeyIcon_Xbox			= new string[(int)KeyIconLabel.Num];
		m_EditorPath_KeyIcon_Keyboard		= new string[(int)KeyIconLabel.Num];
		m_EditorPath_KeyIcon_PS4			= new string[(int)KeyIconLabel.Num];
		m_EditorPath_KeyIcon_PS5			= new string[(int)KeyIconLabel.Num];

		// The directory comes from Platform_GameData. Each key icon gets five paths, the plain
		// name plus four prefixed variants for particular controller families, all built from the
		// same GetKeyIconName result.
		string	dir_path	= Platform_GameData.Get().GetKeyIconEditorDirPath();
		for( int cnt = 0; cnt < m_EditorPath_KeyIcon.Length; cnt++ )
		{
			KeyIcon		icon		= ExcelDBController.GetData( (KeyIconLabel)cnt );
			string		file_name	= Platform_GameData.Get().GetKeyIconName( icon );
			m_EditorPath_KeyIcon[ cnt ]			= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/" + dir_path + "/" + file_name + ".png";
			
			file_name					= "Xbox_" + Platform_GameData.Get().GetKeyIconName( icon );
			m_EditorPath_KeyIcon_Xbox[ cnt ]		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/" + dir_path + "/" + file_name + ".png";
			
			file_name					= "PC_" + Platform_GameData.Get().GetKeyIconName( icon );
			m_EditorPath_KeyIcon_Keyboard[ cnt ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/" + dir_path + "/" + file_name + ".png";
			
			file_name					= "PS4_" + Platform_GameData.Get().GetKeyIconName( icon );
			m_EditorPath_KeyIcon_PS4[ cnt ]		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/" + dir_path + "/" + file_name + ".png";
			
			file_name					= "PS5_" + Platform_GameData.Get().GetKeyIconName( icon );
			m_EditorPath_KeyIcon_PS5[ cnt ]		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/" + dir_path + "/" + file_name + ".png";
		}
	}
	
	public string GetEditorPath_KeyIcon(
		KeyIconLabel	label
	)
	{
		if( m_EditorPath_KeyIcon == null || m_EditorPath_KeyIcon.Length == 0 )		return ( "" );
		return ( m_EditorPath_KeyIcon[ (int)label ] );
	}
	
	public string GetEditorPath_KeyIcon_Xbox(
		KeyIconLabel	label
	)
	{
		if( m_EditorPath_KeyIcon_Xbox == null || m_EditorPath_KeyIcon_Xbox.Length == 0 )		return ( "" );
		return ( m_EditorPath_KeyIcon_Xbox[ (int)label ] );
	}
	
	public string GetEditorPath_KeyIcon_Keyboard(
		KeyIconLabel	label
	)
	{
		if( m_EditorPath_KeyIcon_Keyboard == null || m_EditorPath_KeyIcon_Keyboard.Length == 0 )		return ( "" );
		return ( m_EditorPath_KeyIcon_Keyboard[ (int)label ] );
	}
	
	public string GetEditorPath_KeyIcon_PS4(
		KeyIconLabel	label
	)
	{
		if( m_EditorPath_KeyIcon_PS4 == null || m_EditorPath_KeyIcon_PS4.Length == 0 )		return ( "" );
		return ( m_EditorPath_KeyIcon_PS4[ (int)label ] );
	}
	
	public string GetEditorPath_KeyIcon_PS5(
		KeyIconLabel	label
	)
	{
		if( m_EditorPath_KeyIcon_PS5 == null || m_EditorPath_KeyIcon_PS5.Length == 0 )		return ( "" );
		return ( m_EditorPath_KeyIcon_PS5[ (int)label ] );
	}

	private void _InitializeEditorPath_Icon()
	{
		m_EditorPath_Icon				= new Dictionary<string, string>();
		// Keys run from icon_0000 to icon_0300, padded to four digits by the "0000" format.
		// Dictionary.Add throws on a duplicate key, so filling the fresh dictionary created above
		// is what keeps this from failing.
		for( int cnt = 0; cnt < 301; cnt++ )
		{
			string		icon_name	= "icon_" + cnt.ToString( "0000" );
			string		icon_path	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIIcon/" + icon_name + ".png";

			m_EditorPath_Icon.Add( icon_name, icon_path );
		}
	}
	
	public string GetEditorPath_Icon(
		string	icon_name
	)
	{
		// An unknown name and an unbuilt dictionary both give an empty string instead of throwing.
		if( m_EditorPath_Icon == null || 
			m_EditorPath_Icon.Count <= 0 )
		{ 
			return ( "" );
		}
		if( m_EditorPath_Icon.ContainsKey( icon_name ) == false ) 
		{
			return ( "" );
		}
		return ( m_EditorPath_Icon[ icon_name ] );
	}

	private void _InitializeEditorPath_StageThumb()
	{
		m_EditorPath_StageThumb				= new string[(int)StageLabel.MAX];
		for( int cnt=0; cnt<m_EditorPath_StageThumb.Length; cnt++ )
		{
			// Stage thumbnails, skill tree icons, world map icons and map object icons repeat one
			// pattern: one path per label, built from a table name column and a fixed folder.
			string	image					= ExcelDBController.GetData( (StageLabel)cnt).StageThumb;
			m_EditorPath_StageThumb[ cnt ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/StageThumb/" + image + ".png";
		}
	}
	
	public string GetEditorPath_StageThumb(
		StageLabel	label
	)
	{
		if( m_EditorPath_StageThumb == null || m_EditorPath_StageThumb.Length == 0 )		return ( "" );
		return ( m_EditorPath_StageThumb[ (int)label ] );
	}
	
	private void _InitializeEditorPath_SkillTreeIcon()
	{
		m_EditorPath_SkillTreeIcon				= new string[(int)SkillLabel.MAX];
		for( int cnt=0; cnt<m_EditorPath_SkillTreeIcon.Length; cnt++ )
		{
			string	image					= ExcelDBController.GetData( (SkillLabel)cnt).TreeIconName;
			m_EditorPath_SkillTreeIcon[ cnt ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/" + image + ".png";
		}
	}
	
	public string GetEditorPath_SkillTreeIcon(
		SkillLabel	label
	)
	{
		if( m_EditorPath_SkillTreeIcon == null || m_EditorPath_SkillTreeIcon.Length == 0 )		return ( "" );
		return ( m_EditorPath_SkillTreeIcon[ (int)label ] );
	}
	
	private void _InitializeEditorPath_WorldMapIcon()
	{
		m_EditorPath_WorldMapIcon				= new string[(int)WorldMapLabel.Num];
		for( int cnt=0; cnt<m_EditorPath_WorldMapIcon.Length; cnt++ )
		{
			string	image					= ExcelDBController.GetData( (WorldMapLabel)cnt).IconName;
			m_EditorPath_WorldMapIcon[ cnt ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/WorldMap/" + image + ".png";
		}
	}
	
	public string GetEditorPath_WorldMapIcon(
		WorldMapLabel	label
	)
	{
		if( m_EditorPath_WorldMapIcon == null || m_EditorPath_WorldMapIcon.Length == 0 )		return ( "" );
		return ( m_EditorPath_WorldMapIcon[ (int)label ] );
	}
	
	private void _InitializeEditorPath_StateIcon()
	{
		// Both arrays are sized DF.DEADCOUNT_MAX, but five slots are written, so that constant
		// must be at least 5.
		m_EditorPath_StateIcon_DeadCount				= new string[DF.DEADCOUNT_MAX];
		m_EditorPath_StateIcon_DeadCount[ 0 ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_mapicon07.png";
		m_EditorPath_StateIcon_DeadCount[ 1 ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_mapicon06.png";
		m_EditorPath_StateIcon_DeadCount[ 2 ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_mapicon05.png";
		m_EditorPath_StateIcon_DeadCount[ 3 ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_mapicon04.png";
		m_EditorPath_StateIcon_DeadCount[ 4 ]	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_mapicon03.png";
		
		m_EditorPath_StateIcon_Dead				= new string[DF.DEADCOUNT_MAX];
		m_EditorPath_StateIcon_Dead[ 0 ]		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_mapicon12.png";
		m_EditorPath_StateIcon_Dead[ 1 ]		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_mapicon11.png";
		m_EditorPath_StateIcon_Dead[ 2 ]		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_mapicon10.png";
		m_EditorPath_StateIcon_Dead[ 3 ]		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_mapicon09.png";
		m_EditorPath_StateIcon_Dead[ 4 ]		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_mapicon08.png";
	}
	
	public string GetEditorPath_StateIcon(
		StateLabel	label,
		int			count
	)
	{
		// A count from 1 to 5 maps to index count-1, e.g. count 3 reads slot 2. Any other label or
		// count gives an empty string.
		if( m_EditorPath_StateIcon_DeadCount != null && m_EditorPath_StateIcon_DeadCount.Length != 0 && 
			label == StateLabel.BAD_DEAD_COUNT && 
			count >= 1 && count <= 5 
		)
		{
			return ( m_EditorPath_StateIcon_DeadCount[ count-1 ] );
		}
		else if( m_EditorPath_StateIcon_Dead != null && m_EditorPath_StateIcon_Dead.Length != 0 && 
			label == StateLabel.OTH_DEAD && 
			count >= 1 && count <= 5 
		)
		{
			return ( m_EditorPath_StateIcon_Dead[ count-1 ] );
		}
		
		return ( "" );
	}
	
	private void _InitializeEditorPath_MapObjectIcon()
	{
		m_EditorPath_MapObjectIcon								= new string[(int)MapObjectLabel.Num];
		for( int cnt=0; cnt<m_EditorPath_MapObjectIcon.Length; cnt++ )
		{
			string	image										= ExcelDBController.GetData( (MapObjectLabel)cnt).UIIconName;
			m_EditorPath_MapObjectIcon[ cnt ]					= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/" + image + ".png";
		}
	}
	
	public string GetEditorPath_MapObjectIcon(
		MapObjectLabel	label
	)
	{
		if( m_EditorPath_MapObjectIcon == null || m_EditorPath_MapObjectIcon.Length == 0 )		return ( "" );
		return ( m_EditorPath_MapObjectIcon[ (int)label ] );
	}
	
	private void _InitializeEditorPath_MapEventPrefab()
	{
		m_EditorPath_MapEventPrefab								= new string[(int)MapEventLabel.Num];
		for( int cnt=0; cnt<m_EditorPath_MapEventPrefab.Length; cnt++ )
		{
			string	fileName									= ExcelDBController.GetData( (MapEventLabel)cnt).PrefabName;
			// Map events and map objects use the same prefab folder; only the table they read the
			// PrefabName from differs.
			m_EditorPath_MapEventPrefab[ cnt ]					= "Assets/AssetBundle/3Dmap/Common/MapObject/Prefabs/" + fileName + ".prefab";
		}
	}
	
	public string GetEditorPath_MapEventPrefab(
		MapEventLabel	label
	)
	{
		if( m_EditorPath_MapEventPrefab == null || m_EditorPath_MapEventPrefab.Length == 0 )		return ( "" );
		return ( m_EditorPath_MapEventPrefab[ (int)label ] );
	}
	
	private void _InitializeEditorPath_MapObjectPrefab()
	{
		m_EditorPath_MapObjectPrefab							= new string[(int)MapObjectLabel.Num];
		for( int cnt=0; cnt<m_EditorPath_MapObjectPrefab.Length; cnt++ )
		{
			string	fileName									= ExcelDBController.GetData( (MapObjectLabel)cnt).PrefabName;
			m_EditorPath_MapObjectPrefab[ cnt ]					= "Assets/AssetBundle/3Dmap/Common/MapObject/Prefabs/" + fileName + ".prefab";
		}
	}
	
	public string GetEditorPath_MapObjectPrefab(
		MapObjectLabel	label
	)
	{
		if( m_EditorPath_MapObjectPrefab == null || m_EditorPath_MapObjectPrefab.Length == 0 )		return ( "" );
		return ( m_EditorPath_MapObjectPrefab[ (int)label ] );
	}
	
	private void _InitializeEditorPath_CharaModelPrefab()
	{
		m_EditorPath_CharaModelPrefab							= new string[(int)CharaModelLabel.MAX];
		for( int cnt=0; cnt<m_EditorPath_CharaModelPrefab.Length; cnt++ )
		{
			string	fileName									= ExcelDBController.GetData( (CharaModelLabel)cnt).FileName;
			string	dirName										= ExcelDBController.GetData( (CharaModelLabel)cnt).DirName;
			m_EditorPath_CharaModelPrefab[ cnt ]				= "Assets/AssetBundle/3DChara/" + dirName + "/" + fileName + ".prefab";
		}
	}
	
	public string GetEditorPath_CharaModelPrefab(
		CharaModelLabel	label
	)
	{
		if( m_EditorPath_CharaModelPrefab == null || m_EditorPath_CharaModelPrefab.Length == 0 )		return ( "" );
		return ( m_EditorPath_CharaModelPrefab[ (int)label ] );
	}
	
	private void _InitializeEditorPath_WeapobModelPrefab()
	{
		m_EditorPath_WeapobModelPrefab							= new string[(int)WeaponModelLabel.Num];
		m_EditorPath_WeapobModelSubPrefab						= new string[(int)WeaponModelLabel.Num];
		m_EditorPath_WeapobModelArrowPrefab						= new string[(int)WeaponModelLabel.Num];
		// The main, sub and arrow prefabs share the model's directory and differ only in which
		// file name column they read.
		for( int cnt=0; cnt<m_EditorPath_WeapobModelPrefab.Length; cnt++ )
		{
			string	fileName									= ExcelDBController.GetData( (WeaponModelLabel)cnt).FileName;
			string	dirName										= ExcelDBController.GetData( (WeaponModelLabel)cnt).DirName;
			m_EditorPath_WeapobModelPrefab[ cnt ]				= "Assets/AssetBundle/3DWeapon/" + dirName + "/" + fileName + ".prefab";
			
			fileName											= ExcelDBController.GetData( (WeaponModelLabel)cnt).SubFileName;
			m_EditorPath_WeapobModelSubPrefab[ cnt ]			= "Assets/AssetBundle/3DWeapon/" + dirName + "/" + fileName + ".prefab";
			
			fileName											= ExcelDBController.GetData( (WeaponModelLabel)cnt).ArrowFileName;
			m_EditorPath_WeapobModelArrowPrefab[ cnt ]			= "Assets/AssetBundle/3DWeapon/" + dirName + "/" + fileName + ".prefab";
		}
	}
	
	public string GetEditorPath_WeapobModelPrefab(
		WeaponModelLabel	label
	)
	{
		if( m_EditorPath_WeapobModelPrefab == null || m_EditorPath_WeapobModelPrefab.Length == 0 )		return ( "" );
		return ( m_EditorPath_WeapobModelPrefab[ (int)label ] );
	}
	
	public string GetEditorPath_WeapobModelSubPrefab(
		WeaponModelLabel	label
	)
	{
		if( m_EditorPath_WeapobModelSubPrefab == null || m_EditorPath_WeapobModelSubPrefab.Length == 0 )		return ( "" );
		return ( m_EditorPath_WeapobModelSubPrefab[ (int)label ] );
	}
	
	public string GetEditorPath_WeapobModelArrowPrefab(
		WeaponModelLabel	label
	)
	{
		if( m_EditorPath_WeapobModelArrowPrefab == null || m_EditorPath_WeapobModelArrowPrefab.Length == 0 )		return ( "" );
		return ( m_EditorPath_WeapobModelArrowPrefab[ (int)label ] );
	}
	
	private void _InitializeEditorPath_BustupPrefab()
	{
		m_EditorPath_BustupPrefab								= new string[(int)BustupLabel.Num];
		for( int cnt=0; cnt<m_EditorPath_BustupPrefab.Length; cnt++ )
		{
			string	fileName									= ExcelDBController.GetData( (BustupLabel)cnt).BustupFileName;
			m_EditorPath_BustupPrefab[ cnt ]					= "Assets/AssetBundle/CharaBustup/Prefabs/" + fileName + ".prefab";
		}
	}
	
	public string GetEditorPath_BustupPrefab(
		BustupLabel	label
	)
	{
		if( m_EditorPath_BustupPrefab == null || m_EditorPath_BustupPrefab.Length == 0 )		return ( "" );
		return ( m_EditorPath_BustupPrefab[ (int)label ] );
	}
	
	private void _InitializeEditorPath_CutInPrefab()
	{
		// Cut-in prefabs are indexed by BustupLabel and sit in the bust-up folder; they differ
		// only by the CutInFileName column.
		m_EditorPath_CutInPrefab								= new string[(int)BustupLabel.Num];
		for( int cnt=0; cnt<m_EditorPath_CutInPrefab.Length; cnt++ )
		{
			string	fileName									= ExcelDBController.GetData( (BustupLabel)cnt).CutInFileName;
			m_EditorPath_CutInPrefab[ cnt ]						= "Assets/AssetBundle/CharaBustup/Prefabs/" + fileName + ".prefab";
		}
	}
	
	public string GetEditorPath_CutInPrefab(
		BustupLabel	label
	)
	{
		if( m_EditorPath_CutInPrefab == null || m_EditorPath_CutInPrefab.Length == 0 )		return ( "" );
		return ( m_EditorPath_CutInPrefab[ (int)label ] );
	}
	
	private void _InitializeEditorPath_SkillTreePrefab()
	{
		// One skill tree prefab per job, named by the job table's SkillTree column.
		m_EditorPath_SkillTreePrefab							= new string[(int)JobLabel.Num];
		for( int cnt=0; cnt<m_EditorPath_SkillTreePrefab.Length; cnt++ )
		{
			string	fileName									= ExcelDBController.GetData( (JobLabel)cnt).SkillTree;
			m_EditorPath_SkillTreePrefab[ cnt ]					= "Assets/AssetBundle/UIPrefab/SkillTree/" + fileName + ".prefab";
		}
	}
	
	public string GetEditorPath_SkillTreePrefab(
		JobLabel	label
	)
	{
		if( m_EditorPath_SkillTreePrefab == null || m_EditorPath_SkillTreePrefab.Length == 0 )		return ( "" );
		return ( m_EditorPath_SkillTreePrefab[ (int)label ] );
	}
	
	private void _InitializeEditorPath_EffectPrefab()
	{
		m_EditorPath_EffectPrefab							= new string[(int)EffectLabel.MAX];
		for( int cnt=0; cnt<m_EditorPath_EffectPrefab.Length; cnt++ )
		{
			string	fileName									= ExcelDBController.GetData( (EffectLabel)cnt).FileName;
			m_EditorPath_EffectPrefab[ cnt ]					= "Assets/AssetBundle/effect/Prefabs/" + fileName + ".prefab";
		}
	}
	
	public string GetEditorPath_EffectPrefab(
		EffectLabel	label
	)
	{
		if( m_EditorPath_EffectPrefab == null || m_EditorPath_EffectPrefab.Length == 0 )		return ( "" );
		return ( m_EditorPath_EffectPrefab[ (int)label ] );
	}
	
	private void _InitializeEditorPath_ManualPrefab()
	{
		// Both language tables are filled from the same row's FileName.ja and FileName.en.
		m_EditorPath_ManualPrefab_ja						= new string[(int)ManualImageLabel.Num];
		m_EditorPath_ManualPrefab_en						= new string[(int)ManualImageLabel.Num];
		for( int cnt=0; cnt<m_EditorPath_ManualPrefab_ja.Length; cnt++ )
		{
			ManualImage		table							= ExcelDBController.GetData( (ManualImageLabel)cnt);
			m_EditorPath_ManualPrefab_ja[ cnt ]				= "Assets/AssetBundle/UIPrefab/Manual/" + table.FileName.ja + ".prefab";
			m_EditorPath_ManualPrefab_en[ cnt ]				= "Assets/AssetBundle/UIPrefab/Manual/" + table.FileName.en + ".prefab";
		}
	}
	
	public string GetEditorPath_ManualPrefab(
		ManualImageLabel	label,
		rLanguageType		language_type
	)
	{
		// Only JP reads the Japanese table; every other language uses the English one.
		if( language_type == rLanguageType.JP )
		{
			if( m_EditorPath_ManualPrefab_ja == null || m_EditorPath_ManualPrefab_ja.Length == 0 )		return ( "" );
			return ( m_EditorPath_ManualPrefab_ja[ (int)label ] );
		}
		else
		{
			if( m_EditorPath_ManualPrefab_en == null || m_EditorPath_ManualPrefab_en.Length == 0 )		return ( "" );
			return ( m_EditorPath_ManualPrefab_en[ (int)label ] );
		}
	}


	//---------------------------------------------------------------------
	// トロフィー系の関数 ココから
	//---------------------------------------------------------------------
	public void Trophy_AddParam( TrophyTableLabel label, int param )
	{
		// Adds, then clamps to the table's TrophyValMax, so 98 + 5 with a maximum of 100 stores
		// 100. A negative param can lower the counter, because only the upper bound is enforced.
		// TrophyManager.Check runs after every update.
		GlobalParam.I.s.trophyParam[ (int)label ] += param;
		// 最大値以上にはしない
		TrophyTable		table	= ExcelDBController.GetData( label );
		if( GlobalParam.I.s.trophyParam[ (int)label ] > table.TrophyValMax )
		{
			GlobalParam.I.s.trophyParam[ (int)label ] = table.TrophyValMax;
		}
		TrophyManager.Check();
	}
	
	public void Trophy_SetParam( TrophyTableLabel label, int param )
	{
		// Keeps the highest value seen. A smaller param leaves the counter alone, and a larger one
		// replaces it and is then clamped, so a call with 7 after 10 keeps 10.
		if( GlobalParam.I.s.trophyParam[ (int)label ] < param )
		{
			GlobalParam.I.s.trophyParam[ (int)label ] = param;
		}
		// 最大値以上にはしない
		TrophyTable		table	= ExcelDBController.GetData( label );
		if( GlobalParam.I.s.trophyParam[ (int)label ] > table.TrophyValMax )
		{
			GlobalParam.I.s.trophyParam[ (int)label ] = table.TrophyValMax;
		}
		TrophyManager.Check();
	}
	
	public bool Trophy_IsTableEnable( TrophyTableLabel label )
	{
		TrophyTable		table	= ExcelDBController.GetData( label );
		// A row whose label is NONE counts as absent. On the DS route, CS tables are hidden, and
		// DS_TRUE is hidden until ClearNum is above 0; the CS route mirrors this. With no route,
		// every real table is enabled, true-route ones included.
		if( table.TrophyTableLabel == TrophyTableLabel.NONE )
		{
			return ( false );
		}
		
		eStoryType			NowRoute	= GlobalParam.I.GetStoryType();
		
		// DS
		//-----------------------------------------------------------------
		if( NowRoute == eStoryType.DS )
		{
			if( table.Route == eStoryType.CS )		return ( false );
			if( table.Route == eStoryType.CS_WAR )	return ( false );
			if( table.Route == eStoryType.CS_TRUE )	return ( false );
			if( GlobalParam.I.s.ClearNum <= 0 )	// 隠し通路はクリアが必須
			{
				if( table.Route == eStoryType.DS_TRUE )	return ( false );
			}
		}
		
		// CS
		//-----------------------------------------------------------------
		if( NowRoute == eStoryType.CS )
		{
			if( table.Route == eStoryType.DS )		return ( false );
			if( table.Route == eStoryType.DS_WAR )	return ( false );
			if( table.Route == eStoryType.DS_TRUE )	return ( false );
			if( GlobalParam.I.s.ClearNum <= 0 )	// 隠し通路はクリアが必須
			{
				if( table.Route == eStoryType.CS_TRUE )	return ( false );
			}
		}
		return ( true );
	}
	
	// 渡していないトロフィーの数を算出
	public int Trophy_GetPresentNum()
	{
		// Counts ranks that are reached but not yet claimed, across all enabled tables. trophyGet
		// holds how many ranks were claimed, so rank r counts when it is reached and r >
		// trophyGet. Example: thresholds 5, 10, 20, a counter of 12 and trophyGet 1 give one
		// present, rank 2.
		int		output		= 0;
		// もっかIDの条件を満たしているか検索する
		for( TrophyTableLabel id = TrophyTableLabel.NONE; id < TrophyTableLabel.Num; id++ )
		{
			if( Trophy_IsTableEnable( (TrophyTableLabel)id ) == false )
			{
				continue;
			}
			
			TrophyTable		table		= ExcelDBController.GetData( (TrophyTableLabel)id );
			for( int rank=1; rank < table.TrophyMaxRank+1; rank++ )
			{
				if( Trophy_Check( id, rank ) == false )
				{
					continue;
				}
				
				// 既に受取済みのトロフィーならプレゼントはカウントしない
				if( rank <= GlobalParam.I.s.trophyGet[ (int)id ] )
				{
					continue;
				}
				
				output++;
			}
		}
		return ( output );
	}
	
	// ここだけ引数が異なるのに注意
	public bool Trophy_Check( TrophyTableLabel trophyTableLabel, int level )
	{
		// level is 1-based, so level 1 reads TrophyPresent[0], and it must not exceed the length
		// of that array. The debug TROPHY_ALL switch passes every enabled table without looking at
		// the counter. Otherwise a level counts as reached when the counter is at least that
		// present's TrophyVal.
		if( Trophy_IsTableEnable( trophyTableLabel ) == false )
		{
			return ( false );
		}

		if( StaticParam.GetDebugEnable( eDebugSave.TROPHY_ALL ) == true )
		{
			return ( true );
		}
		
		TrophyTable		table	= ExcelDBController.GetData( trophyTableLabel );
		TrophyPresent	present	= ExcelDBController.GetData( table.TrophyPresent[ level-1 ] );
		
		// 一致するかどうかのチェック
		if( GlobalParam.I.s.trophyParam[ (int)trophyTableLabel ] >= present.TrophyVal )
		{
			return ( true );
		}
		
		return ( false );
	}
	public bool Trophy_Check( TrophyPresentLabel trophyPresentLabel )
	{
		// Uses the first table whose present list contains this present, so that table's route
		// filter applies. A present that belongs to no table returns false.
		TrophyTableLabel	trophyTableLabel		= GetTrophyTableLabel( trophyPresentLabel );
		if( trophyTableLabel == TrophyTableLabel.NONE )
		{
			return ( false );
		}
		if( Trophy_IsTableEnable( trophyTableLabel ) == false )
		{
			return ( false );
		}

		if( StaticParam.GetDebugEnable( eDebugSave.TROPHY_ALL ) == true )
		{
			return ( true );
		}
		
		TrophyTable		table	= ExcelDBController.GetData( trophyTableLabel );
		TrophyPresent	present	= ExcelDBController.GetData( trophyPresentLabel );
		
		// 一致するかどうかのチェック
		if( GlobalParam.I.s.trophyParam[ (int)trophyTableLabel ] >= present.TrophyVal )
		{
			return ( true );
		}
		return ( false );
	}
	
	public TrophyTableLabel GetTrophyTableLabel(
		TrophyPresentLabel present_label	
	)
	{
		// Linear scan over every table and its present slots. Returns the first owner's label, or
		// NONE when there is no owner.
		for( int num = 0; num < (int)TrophyTableLabel.Num; num++ )
		{
			TrophyTable	table		= ExcelDBController.GetData( (TrophyTableLabel)num );
			for( int cnt = 0; cnt < table.TrophyPresent.Length; cnt++ )
			{
				if( table.TrophyPresent[ cnt ] != present_label )
				{
					continue;
				}
				return ( table.TrophyTableLabel );
			}
		}
		return ( TrophyTableLabel.NONE );
	}
	
	public int Trophy_GetNextPresentNo( TrophyTableLabel trophyTableLabel )
	{
		TrophyTable		table	= ExcelDBController.GetData( trophyTableLabel );
		// Because trophyGet counts claimed ranks, it is also the 0-based index of the next
		// present: with 2 claimed, the next is TrophyPresent[2]. Returns -1 once all TrophyMaxRank
		// ranks are claimed.
		int				nownum	= GlobalParam.I.s.trophyGet[ (int)trophyTableLabel ];
		if( nownum >= table.TrophyMaxRank )
		{
			return ( -1 );
		}
		
		// 現在の達成している表彰状の条件
		// なので取得済みの番号はスキップする
		return ( nownum );
	}
	
	public int Trophy_GetNowLevel( TrophyTableLabel trophyTableLabel )
	{
		TrophyTable		table	= ExcelDBController.GetData( trophyTableLabel );
		int				nowval	= GlobalParam.I.s.trophyParam[ (int)trophyTableLabel ];
		// Scans ranks from 0, ignoring empty slots and claimed ranks, and returns the first rank
		// whose threshold the counter has not reached. Example: thresholds 5, 10, 20, counter 12,
		// 1 claimed gives 2. If every remaining threshold is met, TrophyMaxRank is returned.
		for( int rank=0; rank<table.TrophyPresent.Length; rank++ )
		{
			if( table.TrophyPresent[ rank ] == TrophyPresentLabel.NONE )
			{
				continue;
			}
			
			// 取得前＆パラメータより上の最小値がレベルなので
			TrophyPresent	val	= ExcelDBController.GetData( table.TrophyPresent[ rank ] );
			if( GlobalParam.I.s.trophyGet[ (int)trophyTableLabel ] <= rank )
			{
				if( nowval < val.TrophyVal )
				{
					return ( rank );
				}
			}
		}
		
		return ( table.TrophyMaxRank );
	}
	
	public void Trophy_SetStageClear( StageLabel stage_label )
	{
		// クエスト・イベント戦闘時のみ反映させる
		Stage	stage = ExcelDBController.GetData( stage_label );
		// Records the highest stage number cleared on each route family through Trophy_SetParam. A
		// stage on the other family's route is ignored, because each branch also checks the
		// current route.
		if( stage.Stype != eStageType.STORY_BATTLE && 
			stage.Stype != eStageType.EVENT)
		{
			return;
		}
		
		// ルートに関わらず攻略した最後のステージ番号
		eStoryType		NowRoute	= GlobalParam.I.GetStoryType();
		if( NowRoute == eStoryType.DS )
		{
			if( stage.Route == eStoryType.DS )			Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_DS01, stage.StageNo );
			// War and true-route stages on the DS side subtract 21 from the stage number, e.g.
			// stage 25 stores 4.
			if( stage.Route == eStoryType.DS_WAR )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_DS02, stage.StageNo-21 );
			if( stage.Route == eStoryType.DS_TRUE )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_DS03, stage.StageNo-21 );
		}
		if( NowRoute == eStoryType.CS )
		{
			if( stage.Route == eStoryType.CS )			Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_CS01, stage.StageNo );
			// The CS side subtracts 22, e.g. stage 25 stores 3.
			if( stage.Route == eStoryType.CS_WAR )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_CS02, stage.StageNo-22 );
			if( stage.Route == eStoryType.CS_TRUE )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_CS03, stage.StageNo-22 );
		}
	}
	
	public void Trophy_SetCharaLv( int chara_lv )
	{
		// ルートに関わらず最大値を保持
		eStoryType		NowRoute	= GlobalParam.I.GetStoryType();
		// Keeps the highest level seen through the keep-maximum rule of Trophy_SetParam. With no
		// route nothing is recorded.
		if( NowRoute == eStoryType.DS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_DS04, chara_lv );
		if( NowRoute == eStoryType.CS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_CS04, chara_lv );
	}
	
	public void Trophy_AddSkillLvUp( int param )
	{
		// ルートに関わらず足し算
		eStoryType		NowRoute	= GlobalParam.I.GetStoryType();
		// The Add helpers below all add into the current route's table. With no route the call
		// does nothing.
		if( NowRoute == eStoryType.DS )		Trophy_AddParam( TrophyTableLabel.TROPHY_TABLE_DS05, param );
		if( NowRoute == eStoryType.CS )		Trophy_AddParam( TrophyTableLabel.TROPHY_TABLE_CS05, param );
	}
	
	public void Trophy_AddSpecialUse( int param )
	{
		// ルートに関わらず足し算
		eStoryType		NowRoute	= GlobalParam.I.GetStoryType();
		if( NowRoute == eStoryType.DS )		Trophy_AddParam( TrophyTableLabel.TROPHY_TABLE_DS06, param );
		if( NowRoute == eStoryType.CS )		Trophy_AddParam( TrophyTableLabel.TROPHY_TABLE_CS06, param );
	}
	
	public void Trophy_AddEquipCustom( int param )
	{
		// ルートに関わらず足し算
		eStoryType		NowRoute	= GlobalParam.I.GetStoryType();
		if( NowRoute == eStoryType.DS )		Trophy_AddParam( TrophyTableLabel.TROPHY_TABLE_DS07, param );
		if( NowRoute == eStoryType.CS )		Trophy_AddParam( TrophyTableLabel.TROPHY_TABLE_CS07, param );
	}
	
	public void Trophy_AddPuzzleUse( int param )
	{
		// ルートに関わらず足し算
		eStoryType		NowRoute	= GlobalParam.I.GetStoryType();
		if( NowRoute == eStoryType.DS )		Trophy_AddParam( TrophyTableLabel.TROPHY_TABLE_DS08, param );
		if( NowRoute == eStoryType.CS )		Trophy_AddParam( TrophyTableLabel.TROPHY_TABLE_CS08, param );
	}
	
	public void Trophy_AddSubJobSet( int param )
	{
		// ルートに関わらず足し算
		eStoryType		NowRoute	= GlobalParam.I.GetStoryType();
		if( NowRoute == eStoryType.DS )		Trophy_AddParam( TrophyTableLabel.TROPHY_TABLE_DS09, param );
		if( NowRoute == eStoryType.CS )		Trophy_AddParam( TrophyTableLabel.TROPHY_TABLE_CS09, param );
	}
	
	public void Trophy_AddFreeBattleClear( int param )
	{
		// ルートに関わらず足し算
		eStoryType		NowRoute	= GlobalParam.I.GetStoryType();
		if( NowRoute == eStoryType.DS )		Trophy_AddParam( TrophyTableLabel.TROPHY_TABLE_DS10, param );
		if( NowRoute == eStoryType.CS )		Trophy_AddParam( TrophyTableLabel.TROPHY_TABLE_CS10, param );
	}
	
	public void Trophy_SetJobChange( JobLabel job_label )
	{
		// ルートに関わらず最大値を保持する
		eStoryType		NowRoute	= GlobalParam.I.GetStoryType();
		// Each job line maps its three tiers, across the three tribes, to values 1, 2 and 3 in one
		// table. SetParam keeps the highest tier reached, so changing back to a lower job does not
		// lower it.
		if( job_label == JobLabel.JOB_DOG_FIGHTER || 
			job_label == JobLabel.JOB_CAT_FIGHTER || 
			job_label == JobLabel.JOB_LIZ_FIGHTER )
		{
			if( NowRoute == eStoryType.DS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_DS11, 1 );
			if( NowRoute == eStoryType.CS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_CS11, 1 );
		}
		if( job_label == JobLabel.JOB_DOG_KNIGHT || 
			job_label == JobLabel.JOB_CAT_KNIGHT || 
			job_label == JobLabel.JOB_LIZ_KNIGHT )
		{
			if( NowRoute == eStoryType.DS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_DS11, 2 );
			if( NowRoute == eStoryType.CS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_CS11, 2 );
		}
		if( job_label == JobLabel.JOB_DOG_HEAVYKNIGHT || 
			job_label == JobLabel.JOB_CAT_HEAVYKNIGHT || 
			job_label == JobLabel.JOB_LIZ_HEAVYKNIGHT )
		{
			if( NowRoute == eStoryType.DS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_DS11, 3 );
			if( NowRoute == eStoryType.CS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_CS11, 3 );
		}
		if( job_label == JobLabel.JOB_DOG_PRIEST || 
			job_label == JobLabel.JOB_CAT_PRIEST || 
			job_label == JobLabel.JOB_LIZ_PRIEST )
		{
			if( NowRoute == eStoryType.DS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_DS12, 1 );
			if( NowRoute == eStoryType.CS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_CS12, 1 );
		}
		if( job_label == JobLabel.JOB_DOG_BISHOP || 
			job_label == JobLabel.JOB_CAT_BISHOP || 
			job_label == JobLabel.JOB_LIZ_BISHOP )
		{
			if( NowRoute == eStoryType.DS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_DS12, 2 );
			if( NowRoute == eStoryType.CS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_CS12, 2 );
		}
		if( job_label == JobLabel.JOB_DOG_POPE || 
			job_label == JobLabel.JOB_CAT_POPE || 
			job_label == JobLabel.JOB_LIZ_POPE )
		{
			if( NowRoute == eStoryType.DS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_DS12, 3 );
			if( NowRoute == eStoryType.CS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_CS12, 3 );
		}
		if( job_label == JobLabel.JOB_DOG_WIZARD ||
			job_label == JobLabel.JOB_CAT_WIZARD || 
			job_label == JobLabel.JOB_LIZ_WIZARD )
		{
			if( NowRoute == eStoryType.DS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_DS13, 1 );
			if( NowRoute == eStoryType.CS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_CS13, 1 );
		}
		if( job_label == JobLabel.JOB_DOG_MAGE ||
			job_label == JobLabel.JOB_CAT_MAGE || 
			job_label == JobLabel.JOB_LIZ_MAGE )
		{
			if( NowRoute == eStoryType.DS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_DS13, 2 );
			if( NowRoute == eStoryType.CS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_CS13, 2 );
		}
		if( job_label == JobLabel.JOB_DOG_SUMMONER ||
			job_label == JobLabel.JOB_CAT_SUMMONER || 
			job_label == JobLabel.JOB_LIZ_SUMMONER )
		{
			if( NowRoute == eStoryType.DS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_DS13, 3 );
			if( NowRoute == eStoryType.CS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_CS13, 3 );
		}
	}
	
	public void Trophy_AddTreasureBoxOpen( int param )
	{
		// ルートに関わらず足し算
		eStoryType		NowRoute	= GlobalParam.I.GetStoryType();
		if( NowRoute == eStoryType.DS )		Trophy_AddParam( TrophyTableLabel.TROPHY_TABLE_DS14, param );
		if( NowRoute == eStoryType.CS )		Trophy_AddParam( TrophyTableLabel.TROPHY_TABLE_CS14, param );
	}
	
	public void Trophy_SetBattleDamage( CharaInfo pChara, int param )
	{
		// Only positive damage dealt by player characters is recorded, and only the largest single
		// value is kept.
		if( pChara == null )
		{
			return;
		}
		if( pChara.s.UType != eUType.PLAYE )
		{
			return;
		}
		
		if( param <= 0 )
		{
			return;
		}
		
		// ルートに関わらず最大値を保持
		eStoryType		NowRoute	= GlobalParam.I.GetStoryType();
		if( NowRoute == eStoryType.DS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_DS15, param );
		if( NowRoute == eStoryType.CS )		Trophy_SetParam( TrophyTableLabel.TROPHY_TABLE_CS15, param );
	}
	//---------------------------------------------------------------------
	// トロフィー系の関数 ココまで
	//---------------------------------------------------------------------

	// 各自メンバーの初期化
	public void Initialize()
	{
		// Adds the aspect-ratio component only when it is missing, then saves the screen size
		// before the render texture is sized from StaticParam.ScreenSize at the end of this
		// method.
		AspectRatioController	aspectRatio = gameObject.GetComponent<AspectRatioController>();
		if( aspectRatio == null )
		{
			// アスペクト比を調整用の付与
			gameObject.AddComponent<AspectRatioController>();
		}
		
		// アスペクト比を保存
		StaticParam.SaveScreenSize();

		// Clears the rosters and map lists. NpcList, RangeTargetCharaList, RefCharaList,
		// LvUpCharaList and the battle scratch fields keep their contents.
		PlayerList.Clear();
		BattlePlayerList.Clear();
		EnemyList.Clear();
		CharaAddList.Clear();
		oneStateList.Clear();

		MapObjectList.Clear();
		MapEventList.Clear();
		MapTrapList.Clear();
		MapPointList.Clear();

		// The save data is reset before InitializeItem clears s.HaveList; the job data and the
		// Fist gear follow.
		s.Initialize();
		InitializeItem();

		job.Initialize();

		Fist.Initialize();
		Fist.Label4 = EquipLabel.EQUIP_NOWEAPON;


		//------------------------------------------------------
		// URP レンダースケール
		UniversalRenderPipelineAsset	urpAsset = (UniversalRenderPipelineAsset)GraphicsSettings.renderPipelineAsset;
		// The direct cast passes a null pipeline asset through as null, which is then skipped. A
		// pipeline asset of another type would make the cast throw.
		if( urpAsset != null )
		{
			urpAsset.renderScale = 1.0f;
		}

		CreateRenderTexture( StaticParam.Get3DMapSumplingRate() );
	}
	
	/// <summary>
	/// Cameras and raw images registered by SetRenderTexture. CreateRenderTexture repoints all of
	/// them whenever it builds a new texture, and OnSelfDestroy detaches them.
	/// </summary>
	private List<Camera>			m_RenderTextureCameraList = new List<Camera>();
	private List<RawImage>			m_RenderTextureRawImageList = new List<RawImage>();
	/// <summary>
	/// Supplies the settings for each new texture, so it must be assigned before
	/// CreateRenderTexture builds one.
	/// </summary>
	public  RenderTexture			templateRenderTexture;
	public  RenderTexture			createRenderTexture;
	
	public void CreateRenderTexture( float rate )
	{
		// Sizes truncate toward zero: 1920x1080 at rate 0.5 gives 960x540, and at 0.333 gives
		// 639x359.
		int		width	= (int)( StaticParam.ScreenSize.x * rate );
		int		height	= (int)( StaticParam.ScreenSize.y * rate );
		
		if( createRenderTexture == null ||
			createRenderTexture.width != width || 
			createRenderTexture.height != height)
		{
			// The new texture takes the computed width and height, so the size check above
			// matches it on the next call with the same rate.
			RenderTexture	temp	= new RenderTexture( templateRenderTexture );

			temp.width	= width;
			temp.height	= height;
			
			// Every registered target moves to the new texture before the old one is released, so
			// no camera or image is left pointing at a released texture. In the battle scene the
			// post-process volume is refreshed afterwards.
			for( int cnt = 0; cnt < m_RenderTextureCameraList.Count; cnt++ )
			{
				m_RenderTextureCameraList[ cnt ].targetTexture	= temp;
			}
			for( int cnt = 0; cnt < m_RenderTextureRawImageList.Count; cnt++ )
			{
				m_RenderTextureRawImageList[ cnt ].texture	= temp;
			}
			
			if( createRenderTexture != null )
			{
				createRenderTexture.Release();
				createRenderTexture	= null;
			}
			createRenderTexture	= temp;
			
			if( SingletonMonoBehaviour<SceneBehaviourManager>.IsActive()	== true )
			{
				if( SingletonMonoBehaviour<SceneBehaviourManager>.I.GetNowSceneLabel() == eSceneLabel.Battle )
				{
					Scene_Battle_Behaviour.R.battle.SetPostProcessVolume();
				}
			}
		}
	}
	
	public void SetRenderTexture(
		Camera	set_camera,
		RawImage	raw_image
	)
	{
		// Each camera and image is registered once. Both get the current texture at once and
		// follow later rebuilds; if no texture exists yet, they stay without one until
		// CreateRenderTexture runs.
		if( m_RenderTextureCameraList.Contains( set_camera ) == false )
		{
			set_camera.targetTexture	= GlobalParam.I.createRenderTexture;
			m_RenderTextureCameraList.Add( set_camera );
		}
		
		if( m_RenderTextureRawImageList.Contains( raw_image ) == false )
		{
			raw_image.texture	= GlobalParam.I.createRenderTexture;
			m_RenderTextureRawImageList.Add( raw_image );
		}
	}
	
	protected override void OnSelfDestroy ()
	{
		// Detaches every registered target before the texture is destroyed, so none keeps a
		// reference to a destroyed object.
		for( int cnt = 0; cnt < m_RenderTextureCameraList.Count; cnt++ )
		{
			m_RenderTextureCameraList[ cnt ].targetTexture	= null;
		}
		for( int cnt = 0; cnt < m_RenderTextureRawImageList.Count; cnt++ )
		{
			m_RenderTextureRawImageList[ cnt ].texture	= null;
		}
		
		if( createRenderTexture != null )
		{
			GameObject.Destroy( createRenderTexture );
			createRenderTexture	= null;
		}
	}

	
	private Color[]					m_ColorList;
	private TMP_ColorGradient[]		m_ColorGradientList;
	private rLanguageText			m_SkillName		= new rLanguageText();

	// 色の初期化
	public void InitializeColor(
		ColorList		colorList
	)
	{
		// 色の参照テーブルを初期化
		m_ColorList					= new Color[(int)SetColorLabel.Num];
		m_ColorGradientList			= new TMP_ColorGradient[(int)SetColorLabel.Num];
		// The loop starts at 1, so index 0 keeps its default: transparent black for Color and null
		// for the gradient. Every other label resolves its color and gradient from the table's
		// FileName through colorList.
		for( int i = 1; i < (int)SetColorLabel.Num; i++ )
		{
			SetColor	set			= ExcelDBController.GetData( (SetColorLabel)i );

			m_ColorList[ i ]		= colorList.GetColor( set.FileName );
			m_ColorGradientList[ i ]	= colorList.GetGradient( set.FileName );
		}
	}

	public Color GetColor(
		SetColorLabel	label
	)
	{
		// Reads the table directly, so it needs InitializeColor to have run, or the array is null.
		return ( m_ColorList[ (int)label ] );
	}

	public TMP_ColorGradient GetColorGradient(
		SetColorLabel	label
	)
	{
		return ( m_ColorGradientList[ (int)label ] );
	}

	// プレイヤーの情報を返す
	public CharaInfo GetPlayerInfo(
		CharaLabel		chara_label,
		RandomNameLabel	random_label = RandomNameLabel.NONE
		)
	{
		// Both the character label and the random name must match. The default NONE finds only an
		// entry without a random name, and the first match wins.
		for( int cnt=0; cnt<PlayerList.Count; cnt++ )
		{
			if( PlayerList[ cnt ].s.CLabel != chara_label )		continue;
			if( PlayerList[ cnt ].s.RandomName != random_label )		continue;
			return ( PlayerList[ cnt ] );
		}
		return ( null );
	}
	
	// NPCの情報を返す
	public CharaInfo GetNpcInfo(
		CharaLabel		chara_label,
		RandomNameLabel	random_label
		)
	{
		for( int cnt=0; cnt<NpcList.Count; cnt++ )
		{
			if( NpcList[ cnt ].s.CLabel != chara_label )		continue;
			if( NpcList[ cnt ].s.RandomName != random_label )		continue;
			return ( NpcList[ cnt ] );
		}
		return ( null );
	}
	
	// NPCの情報を更新する
	public void UpdateNpcInfo(
		CharaLabel		chara_label,
		RandomNameLabel	random_label,
		CharaInfo		pChara
		)
	{
		// Replaces the first matching entry in place. With no match the list is unchanged and
		// pChara is not added.
		for( int cnt=0; cnt<NpcList.Count; cnt++ )
		{
			if( NpcList[ cnt ].s.CLabel != chara_label )		continue;
			if( NpcList[ cnt ].s.RandomName != random_label )		continue;
			NpcList[ cnt ]	= pChara;
			return ;
		}
	}

	public eStoryType GetStoryType()
	{
		// Folds the plain, TRUE and WAR variants into DS or CS; anything else, NONE included,
		// gives NONE. Most route-dependent helpers in this class branch on this folded value.
		if( s.StoryType == eStoryType.DS )			return ( eStoryType.DS );
		if( s.StoryType == eStoryType.DS_TRUE )		return ( eStoryType.DS );
		if( s.StoryType == eStoryType.DS_WAR )		return ( eStoryType.DS );

		if( s.StoryType == eStoryType.CS )			return ( eStoryType.CS );
		if( s.StoryType == eStoryType.CS_TRUE )		return ( eStoryType.CS );
		if( s.StoryType == eStoryType.CS_WAR )		return ( eStoryType.CS );

		return ( eStoryType.NONE );
	}

	public eStoryType GetStoryType(
		StageLabel label
	)
	{
		// Returns the stage's raw route without folding, so it can be DS_TRUE or CS_WAR.
		return ( ExcelDBController.GetData( label ).Route );
	}

	// 獲得可能なキャラの枠
	public int GetUnitMax()
	{
		// Example: 6 unique units with an ADD_CHARA_MAX of 4 give 10.
		return ( GetUniqueUnitNum() + DF.ADD_CHARA_MAX );
	}
	
	public int GetPlayerNum()
	{
		// Counts party members without the NPC or guest flag. GetUniqueUnitNum applies the same
		// filters and also requires IsUniqueUnit.
		int		num = 0;
		for( int cnt = 0; cnt < PlayerList.Count; cnt++ )
		{
			CharaInfo	pChara = PlayerList[ cnt ];
			if( pChara.s.NpcFlag == true )
			{
				continue;
			}
			if( pChara.s.GuestFlag == true )
			{
				continue;
			}
			num++;
		}
		return ( num );
	}
	
	public int GetUniqueUnitNum()
	{
		int		num = 0;
		for( int cnt = 0; cnt < PlayerList.Count; cnt++ )
		{
			CharaInfo	pChara = PlayerList[ cnt ];
			if( pChara.s.NpcFlag == true )
			{
				continue;
			}
			if( pChara.s.GuestFlag == true )
			{
				continue;
			}
			if( pChara.IsUniqueUnit() == false )
			{
				continue;
			}
			num++;
		}
		return ( num );
	}


	public OperationLabel GetActiveOperation( CharaInfo pChara )
	{
		// 戦闘中以外は無視
		if( !SingletonMonoBehaviour<SceneBehaviourManager>.IsActive() )
		{
			return ( OperationLabel.NONE );
		}
		if( SceneBehaviourManager.I.GetNowSceneLabel() != eSceneLabel.Battle )
		{
			return ( OperationLabel.NONE );
		}

		// プレイヤー以外も無視
		if( pChara != null )
		{
			if( pChara.s.UType != eUType.PLAYE )
			{
				return ( OperationLabel.NONE );
			}
		}

		return s.operation;
	}

	public int GetOperationLv( OperationLabel label )
	{
		if( label == OperationLabel.NONE )
		{
			return ( 0 );
		}

		Operation	operation = ExcelDBController.GetData( label );

		// The level is the highest OpenItem slot whose item is held, where 0x3 - 1 is slot 2.
		// Holding only the slot 0 and slot 2 items gives 3, and holding none gives 0. This depends
		// on the inventory, unlike GetItemToOperationLv.
		if( operation.OpenItem[ 0x3 - 1 ] != ItemLabel.NONE &&
			GetHaveNum( operation.OpenItem[ 0x3 - 1 ] ) > 0
		)
		{
			return ( 3 );
		}

		if( operation.OpenItem[ 0x2 - 1 ] != ItemLabel.NONE &&
			GetHaveNum( operation.OpenItem[ 0x2 - 1 ] ) > 0
		)
		{
			return ( 2 );
		}

		if( operation.OpenItem[ 0x1 - 1 ] != ItemLabel.NONE &&
			GetHaveNum( operation.OpenItem[ 0x1 - 1 ] ) > 0
		)
		{
			return ( 1 );
		}

		return ( 0 );
	}

	public int GetOperationParam( OperationLabel label, int no = 0 )
	{
		// no selects ParamA, ParamB or ParamC, and the level selects the column, e.g. level 2 with
		// no 1 reads ParamB[1]. A level of 0, or a no outside 0 to 2, gives 0.
		int		lv = GetOperationLv( label );
		if( lv == 0 )
		{
			return ( 0 );
		}

		Operation	operation = ExcelDBController.GetData( label );

		if( no == 0 ) return ( operation.ParamA[ lv - 1 ] );
		if( no == 1 ) return ( operation.ParamB[ lv - 1 ] );
		if( no == 2 ) return ( operation.ParamC[ lv - 1 ] );

		return ( 0 );
	}

	// プレイヤーリストからインデックスを返す
	public int GetPlayerListIndex( CharaInfo pChara )
	{
		// Compares by reference and returns -1 when the character is absent.
		for( int i = 0; i < PlayerList.Count; i++ )
		{
			if( PlayerList[ i ] == pChara )
			{
				return ( i );
			}
		}
		return ( -1 );
	}


	// 戦闘マップの勝利条件・敗北想定テキスト受取
	public void SetWinLoseMessage( StageLabel stage_label )
	{
		Stage	stage = ExcelDBController.GetData( stage_label );
		
		winMessage.Clear();
		// Keeps up to three non-empty win texts in order, and each TURN condition overwrites
		// turnLimit. The lose loop runs afterwards, so a TURN lose condition takes precedence over
		// a TURN win condition.
		for( int wcnt = 0; wcnt < 3; wcnt++ )
		{
			rLanguageText	message = (wcnt == 0 ? stage.Win1Text : wcnt == 1 ? stage.Win2Text : stage.Win3Text );
			if( string.IsNullOrEmpty( message.Get() ) == false )
			{
				winMessage.AddEx( message );
				if( stage.WinAct[ wcnt ] == eWinLose.TURN )
				{
					// ゲームオーバーターン数
					turnLimit	= stage.WinVal[ wcnt ];
				}
			}
		}
		
		loseMessage.Clear();
		for( int wcnt = 0; wcnt < 3; wcnt++ )
		{
			rLanguageText	message = (wcnt == 0 ? stage.Lose1Text : wcnt == 1 ? stage.Lose2Text : stage.Lose3Text );
			if( string.IsNullOrEmpty( message.Get() ) == false )
			{
				loseMessage.AddEx( message );
				if( stage.LoseAct[ wcnt ] == eWinLose.TURN )
				{
					// ゲームオーバーターン数
					turnLimit	= stage.LoseVal[ wcnt ];
				}
			}
		}
	}
	
	public void AddMony( int add )
	{
		// Adds, then clamps to 0..DF.MAX_MONY, so overspending stops at 0 instead of going
		// negative.
		if( add == 0 )
		{
			return;
		}
		
		s.Mony			+= add;
		if( s.Mony > DF.MAX_MONY )
		{
			s.Mony	= DF.MAX_MONY;
		}
		if( s.Mony < 0 )
		{
			s.Mony	= 0;
		}
	}
	
	public void AddPuzzle( int add )
	{
		// Sends the change into the current route's puzzle piece item through AddHave, so that
		// item's cap and the removal at zero apply. With no route nothing changes.
		if( add == 0 )
		{
			return;
		}
		
		// 道具袋のパズルピースを加算
		if( GetStoryType() == eStoryType.DS )		AddHave( ItemLabel.ITEM_040_PUZZLEPIECE_01, add );
		if( GetStoryType() == eStoryType.CS )		AddHave( ItemLabel.ITEM_041_PUZZLEPIECE_02, add );
	}

	// ビースト値が見える状況か
	public bool GetBeastPowerOpen()
	{
		// フラグの管理
		if( SingletonMonoBehaviour<ScpManager>.I.GetFlagParam( FlagLabel.FlagBPOpen ) != 1 )
		{
			// Beast power counts as open only when the script flag FlagBPOpen is exactly 1.
			return ( false );
		}
		
		return ( true );
	}
	
	public void GetBeastPower( int add )
	{
		// Adds to s.BeastPower only once the open flag is set, then clamps to 0..599, e.g. 590 +
		// 20 stores 599.
		if( GetBeastPowerOpen() == false )
		{
			return;
		}
		
		s.BeastPower			+= add;
		if( s.BeastPower > 599 )
		{
			s.BeastPower	= 599;
		}
		if( s.BeastPower < 0 )
		{
			s.BeastPower	= 0;
		}
	}
	
	public bool CheckFlag( 
		FlagLabel				pos, 
		eComparisonOperation	check, 
		int						param
	)
	{
		// Compares the saved event flag at pos with param using the chosen operator, e.g. a flag
		// of 3 with GREATER_EQUAL against 2 is true. An unknown operator returns false.
		if( pos <= FlagLabel.NONE )	// フラグ指定なしは常に成立
		{
			return ( true );
		}
		int			flag_param	= s.Scp_EventFlag4[ (int)pos ];
		
		if( ( check == eComparisonOperation.EQUAL ) && 
			( flag_param == param ) )
		{
			return ( true );
		}
		
		if( ( check == eComparisonOperation.GREATER ) && 
			( flag_param > param ) )
		{
			return ( true );
		}
		
		if( ( check == eComparisonOperation.GREATER_EQUAL ) && 
			( flag_param >= param ) )
		{
			return ( true );
		}
		
		if( ( check == eComparisonOperation.LESS ) && 
			( flag_param < param ) )
		{
			return ( true );
		}
		
		if( ( check == eComparisonOperation.LESS_EQUAL ) && 
			( flag_param <= param ) )
		{
			return ( true );
		}
		if( ( check == eComparisonOperation.NOT_EQUAL ) && 
			( flag_param != param ) )
		{
			return ( true );
		}
		
		return ( false );
	}
	
	public SkillFuncBase GetSkillFunc( SkillLabel skill_label )
	{
		// Indexes directly, so InitializeSkillFunc must have completed before this is called.
		return ( SkillFunc[ (int)skill_label ] );
	}
	
	public IEnumerator InitializeSkillFunc()
	{
		// Looks up a class by name for each label, e.g. label 7 becomes SkillFunc_007 because
		// "000" pads to three digits, and falls back to a plain SkillFuncBase when no such type
		// exists. Type.GetType with a bare name searches only the calling assembly and the core
		// library.
		SkillFunc			= new SkillFuncBase[(int)SkillLabel.MAX];
		for( SkillLabel i = SkillLabel.NONE; i < SkillLabel.MAX; i++ )
		{
			string	name	= "SkillFunc_" + ((int)i).ToString( "000" );
			SkillFuncBase	skill = null;
			Type	type	= System.Type.GetType( name );
			if( type != null )
			{
				skill		= (SkillFuncBase)System.Activator.CreateInstance( type );
			}
			if( skill == null )
			{
				skill		= new SkillFuncBase();
			}
			skill.Initialize( i );
			
			SkillFunc[ (int)i ]	= skill;
		}
		// There is no yield before this point, so the whole table is built on the coroutine's
		// first step.
		yield break;
	}
	
	public ItemFuncBase GetItemFunc(
		ItemLabel item_label,
		CharaInfo pChara
	)
	{
		// Returns the shared instance after binding pChara, so a later call for the same item
		// rebinds it. Use the result before asking for the same item again.
		ItemFuncBase	item	= ItemFunc[ (int)item_label ];
		item.SetChara( pChara );
		return ( item );
	}
	
	public IEnumerator InitializeItemFunc()
	{
		// Same naming scheme with the ItemFunc_ prefix, e.g. ItemFunc_012, and the same fallback
		// to the base class.
		ItemFunc			= new ItemFuncBase[(int)ItemLabel.Num];
		for( ItemLabel i = ItemLabel.NONE; i < ItemLabel.Num; i++ )
		{
			string	name	= "ItemFunc_" + ((int)i).ToString( "000" );
			ItemFuncBase	item = null;
			Type	type	= System.Type.GetType( name );
			if( type != null )
			{
				item		= (ItemFuncBase)System.Activator.CreateInstance( type );
			}
			if( item == null )
			{
				item		= new ItemFuncBase();
			}
			item.Initialize( i );
			
			ItemFunc[ (int)i ]	= item;
		}
		yield break;
	}
	
	// 取得経験値計算レベル
	public int GetExpMode()
	{
		return ( s.GameMode );
	}

	public void CreateBattleOrderList()
	{
		// Players are added before enemies, then MCompare.OrderInfoSort orders all entries. Each
		// entry then writes its 1-based position into its character's OrderID at its action index,
		// so a character that acts twice gets two IDs.
		battleOrderList.Clear();

		for( int num = 0; num < BattlePlayerList.Count; num++ )
		{
			CharaInfo	pChara = BattlePlayerList[ num ];
			if( pChara == null )
			{
				continue;
			}

			_AddBattleOrderList( pChara );
		}

		for( int num = 0; num < EnemyList.Count; num++ )
		{
			CharaInfo	pChara = EnemyList[ num ];
			if( pChara == null )
			{
				continue;
			}

			_AddBattleOrderList( pChara );
		}

		battleOrderList.Sort( 
			new Comparison<OrderInfo>(
				MCompare.OrderInfoSort
			) 
		);

		for( int cnt = 0; cnt < battleOrderList.Count; cnt++ )
		{
			battleOrderList[ cnt ].pChara.s.OrderID[ battleOrderList[ cnt ].num ] = cnt + 1;
		}

		// Seeds the active position from the first entry only while it is still (0,0).
		// _AddBattleOrderList compares against this position when it sets OrderBoost.
		if( ( battleOrderList.Count > 0 ) && 
			( s.BattleActiveX == 0 ) && 
			( s.BattleActiveY == 0 ) )
		{
			s.BattleActiveX = battleOrderList[ 0 ].pChara.s.PosX;
			s.BattleActiveY = battleOrderList[ 0 ].pChara.s.PosY;
		}
	}

	private void _AddBattleOrderList( CharaInfo pChara )
	{
		// OrderBoost is reset at every rebuild and set to FuncNum + 1 only for the character
		// standing on the active position.
		pChara.OrderBoost = 0;

		// 複数行動中/複数行動判定
		//------------------------------
		if( s.BattleActiveX == pChara.s.PosX && s.BattleActiveY == pChara.s.PosY )
		{
			pChara.OrderBoost = pChara.s.FuncNum + 1;
		}


		// リストの初期化
		for( int i = 0; i < pChara.s.OrderID.Length; i++ )
		{
			// OrderID is cleared before the eligibility checks, so an excluded character ends up
			// with all zeros.
			pChara.s.OrderID[ i ] = 0;
		}

		// Players enter the order while on the map or dead; enemies enter only while on the map.
		// Everyone else is left out.
		if( pChara.s.UType == eUType.PLAYE &&
			pChara.s.BattleFlag != eBattleChara.MAP &&
			pChara.s.BattleFlag != eBattleChara.DEAD )
		{
			// プレイヤーキャラが以下のパラメータならスルー
			return;
		}
		if( pChara.s.UType == eUType.ENEMY &&
			pChara.s.BattleFlag != eBattleChara.MAP )
		{
			// 敵キャラが以下のパラメータならスルー
			return;
		}

		// 重複
		//--------------------------------------
		for( int cnt = 0; cnt < battleOrderList.Count; cnt++ )
		{
			// A character already listed is not added again, e.g. one that appears in both
			// rosters.
			if( battleOrderList[ cnt ].pChara == pChara )
			{
				return;
			}
		}

		// 基礎の行動速度を設定
		int		nSpeed	= pChara.GetParam( eCharaParam.SPD, null );
		// Entry 0 carries the full speed from GetParam; entries for extra actions follow.
		battleOrderList.AddEx( new OrderInfo( pChara, 0, nSpeed ) );

		// 二回行動
		//--------------------------------------
		int		nDblCnt = 0;
		// The number of extra actions is each of these skills' ParamA minus one, plus the
		// OTH_TIME_LEAP state value.
		if( pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_565_ENEMY_DOUBLEACTION ) )
		{
			nDblCnt += pChara.GetSkillParamA( SkillLabel.SKILL_565_ENEMY_DOUBLEACTION ) - 1;
		}
		if( pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_566_ENEMY_TRIPLEACTION ) )
		{
			nDblCnt += pChara.GetSkillParamA( SkillLabel.SKILL_566_ENEMY_TRIPLEACTION ) - 1;
		}

		// 永続バフ
		if( pChara.IsState( StateLabel.OTH_TIME_LEAP ) )
		{
			nDblCnt += pChara.GetStateParamA( StateLabel.OTH_TIME_LEAP );
		}

		for( int cnt = 0; cnt < nDblCnt; cnt++ )
		{
			// Each extra action halves the previous speed with integer division. Speed 41 with two
			// extra actions gives entries of 41, 20 and 10, and FuncMax becomes 3.
			nSpeed /= 2;
			battleOrderList.AddEx( new OrderInfo( pChara, cnt + 1, nSpeed ) );
		}

		pChara.s.FuncMax = nDblCnt + 1;
	}

	public CharaInfo GetFastChara()
	{
		// 速いキャラを返しているだけ
		for( int cnt = 0; cnt < battleOrderList.Count; cnt++ )
		{
			// Returns the first usable character in sorted order. It skips non-players at 0 HP,
			// characters with BattleFlag NONE or OFF, characters at (-1,-1), and characters whose
			// last action slot is not active. Players at 0 HP are not skipped here. Returns null
			// when none remain.
			CharaInfo		pChara = battleOrderList[ cnt ].pChara;

			// プレイヤー以外はHPが0ならスルー
			if( pChara.s.UType != eUType.PLAYE )
			{
				if( pChara.s.HpNow == 0 )
				{
					continue;
				}
			}

			// 戦闘中以外はキャラコントローラがない
			if( pChara.s.BattleFlag == eBattleChara.NONE )
			{
				continue;
			}
			if( pChara.s.BattleFlag == eBattleChara.OFF )
			{
				continue;
			}
			if( pChara.s.PosX == -1 && pChara.s.PosY == -1 )
			{
				continue;
			}

			// 行動済みならスルー
			if( pChara.GetFuncActive( pChara.s.FuncMax - 1 ) == false )
			{
				continue;
			}

			return ( pChara );
		}
		return ( null );
	}

	public WorldMapLabel GetNextWorldMapPoint()
	{
		WorldMapLabel		next_world_map_point;

		// Scans every stage in label order, and later matches overwrite earlier ones. The result
		// is the world map of the highest-labelled story or event stage whose flag condition
		// holds, or NONE when none qualify.
		next_world_map_point = WorldMapLabel.NONE;

		// ストーリーバトルが選択可能なフラグ条件に一致しているかを調べて
		// バトル可能なものはワールドマップを表示する
		for( StageLabel label = StageLabel.NONE; label < StageLabel.MAX; label++ )
		{
			Stage	pstage;

			pstage = ExcelDBController.GetData( label );

			if( pstage.Stype != eStageType.STORY_BATTLE &&
				pstage.Stype != eStageType.EVENT )
			{
				continue;
			}
			if( CheckFlag( pstage.FlagLabel, pstage.Operation, pstage.OperationParam ) == false )
			{
				continue;
			}

			next_world_map_point = pstage.WorldMap;
		}

		return ( next_world_map_point );
	}

	public StageLabel GetNextStage()
	{
		StageLabel		next_stage;

		// Same scan as GetNextWorldMapPoint but returns the stage label, so the two agree while
		// the save flags stay unchanged between the calls.
		next_stage = StageLabel.NONE;

		// ストーリーバトルが選択可能なフラグ条件に一致しているかを調べる
		for( StageLabel label = StageLabel.NONE; label < StageLabel.MAX; label++ )
		{
			Stage	pstage;

			pstage = ExcelDBController.GetData( label );

			if( pstage.Stype != eStageType.STORY_BATTLE &&
				pstage.Stype != eStageType.EVENT )
			{
				continue;
			}
			if( CheckFlag( pstage.FlagLabel, pstage.Operation, pstage.OperationParam ) == false )
			{
				continue;
			}

			next_stage = pstage.StageLabel;
		}

		return ( next_stage );
	}

	// 作成したマップオブジェクトを破棄
	public void MapModelDestroy()
	{
		// Destroys and clears the map objects, events and points. Traps are only cleared, with no
		// Destroy call.
		for( int cnt = 0; cnt < MapObjectList.Count; cnt++ )
		{
			MapObjectList[ cnt ].Destroy();
		}
		MapObjectList.Clear();

		for( int cnt = 0; cnt < MapEventList.Count; cnt++ )
		{
			MapEventList[ cnt ].Destroy();
		}
		MapEventList.Clear();

		MapTrapList.Clear();

		for( int cnt = 0; cnt < MapPointList.Count; cnt++ )
		{
			MapPointList[ cnt ].Destroy();
		}
		MapPointList.Clear();

		// キャラコントローラーの破棄
		for( int cnt = 0; cnt < NpcList.Count; cnt++ )
		{
			// NPC controllers are torn down first, and any player entry with the NPC's label and
			// no random name is removed from PlayerList, so the player loop below no longer visits
			// it.
			NpcList[ cnt ].DestroyMapCharaController();

			// 加入させていてもマップ移動後は未加入に戻しておく
			CharaInfo	pInfo = GetPlayerInfo( NpcList[ cnt ].s.CLabel, RandomNameLabel.NONE );
			if( pInfo != null )
			{
				PlayerList.Remove( pInfo );
			}
		}
		for( int cnt = 0; cnt < PlayerList.Count; cnt++ )
		{
			PlayerList[ cnt ].DestroyMapCharaController();
		}
		for( int cnt = 0; cnt < EnemyList.Count; cnt++ )
		{
			if( EnemyList[ cnt ] != null )
			{
				EnemyList[ cnt ].DestroyMapCharaController();
			}
		}
		EnemyList.Clear();

		// スクリプト系で生成するキャラモデル
		for( int cnt = 0; cnt < createCharaModelList.Count; cnt++ )
		{
			// Models spawned by scripts are destroyed through RLib.Destroy and the list is
			// emptied.
			lorriMex.RLib.Destroy( createCharaModelList[ cnt ] );
		}
		createCharaModelList.Clear();
	}

	public bool PercentCheck(
		CharaInfo pAtk,
		CharaInfo pDef,
		int per,
		string debug_string
	)
	{
		bool	debug	= false;

		// A rate of 0 or less always fails and 100 or more always succeeds, without touching the
		// random table. In between, GetPercentChange chooses CheckRandomPercentDouble or
		// CheckRandomPercent. debug is always false here.
		if( per <= 0 )
		{
			return ( false );
		}
		else if( per >= 100 )
		{
			return ( true );
		}

		bool	b_require	= GetPercentChange( pAtk, pDef, per );
		if( b_require == true )
		{
			return ( RandomTableManager.I.CheckRandomPercentDouble( per, debug, debug_string ) );
		}
		else if( b_require == false )
		{
			return ( RandomTableManager.I.CheckRandomPercent( per, debug, debug_string ) );
		}
		return ( false );
	}
	
	// 成功ならtrue
	public bool GetPercentChange( CharaInfo pAtk, CharaInfo pDef, int per )
	{
		if( per <= 0 )
		{
			return ( false );
		}
		else if( per >= 100 )
		{
			return ( false );
		}

		// Net result for rates 1 to 99: with a player attacker it is true exactly when per is 50
		// or more; with a non-player attacker it is true only when the defender is a player and
		// per is below 50. Example: an enemy hitting a player gives true at 30 and false at 60.
		if( pAtk.s.UType != eUType.PLAYE &&
			pDef.s.UType == eUType.PLAYE )
		{
			if( per < 50 )
			{
				return ( true );
			}
		}
		if( pAtk.s.UType == eUType.PLAYE &&
			pDef.s.UType != eUType.PLAYE )
		{
			if( per >= 50 )
			{
				return ( true );
			}
		}

		if( pAtk.s.UType == eUType.PLAYE )
		{
			if( per >= 50 )
			{
				return ( true );
			}
			else
			{
				return ( false );
			}
		}
		else
		{
			if( per >= 50 )
			{
				return ( false );
			}
		}

		if( pAtk.s.UType != eUType.PLAYE )
		{
			if( per >= 50 )
			{
				return ( true );
			}
		}

		return ( false );
	}

	// オプションの変更後に実行するパラメータ設定フェーズ
	public void FuncOptionParam( OptionLabel index, int param, bool play_func )
	{
		if( index == OptionLabel.OPTION_LANGUAGE )
		{
			// The option value arrives as an integer. Language casts it to rLanguageType and
			// refreshes on-screen text only when play_func is set.
			rLanguageSettings.language = ( rLanguageType )param;
			if( play_func == true )
			{
				SingletonMonoBehaviour<GlobalParam>.I.laungageChange.UpdateObject();
			}
		}
		if( index == OptionLabel.OPTION_BGM )
		{
			// Volume is param/10, e.g. 7 gives 0.7.
			SingletonMonoBehaviour<SoundManager>.I.SetOptionBGMVolume( ( float )param / 10.0f );
		}
		if( index == OptionLabel.OPTION_SE )
		{
			SingletonMonoBehaviour<SoundManager>.I.SetOptionSEVolume( ( float )param / 10.0f );
			if( play_func == true )
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE( (int)DF.SE_OK );
			}
		}
		if( index == OptionLabel.OPTION_GRID_VIEW )
		{
			if( play_func == true )
			{
				if( SceneBehaviourManager.I.GetNowSceneLabel() == eSceneLabel.Battle )
				{
					// For the grid, vibration and depth-of-field options, a value of 0 means on.
					Scene_Battle_Behaviour.R.battle.SetGridView( param == 0 ? true : false );
				}
			}
		}
		if( index == OptionLabel.OPTION_MAP_CSL_REP_START )
		{
			for( rPad pad = rPad.L; pad < rPad.MAX; pad++ )
			{
				// The repeat start time is 0.75 - 0.05*param for every pad, e.g. param 3 gives
				// 0.6.
				SingletonMonoBehaviour<GameSystem>.I.SetRrepeatStartTime( pad, 0.75f - ( param * 0.05f ) );
			}
		}
		if( index == OptionLabel.OPTION_MAP_CSL_REP_TIME )
		{
			for( rPad pad = rPad.L; pad < rPad.MAX; pad++ )
			{
				// The repeat interval is 0.15 - 0.01*param for every pad, e.g. param 5 gives 0.1.
				SingletonMonoBehaviour<GameSystem>.I.SetRepeatTime( pad, 0.15f - ( param * 0.01f ) );
			}
		}
		if( index == OptionLabel.OPTION_VIB )
		{
			// The setting is always applied. The 0.2 test vibration plays only when play_func is
			// set, vibration is on and a controller is in use.
			Platform_GamePad.SetVibrationSetting( param == 0 ? true : false );
			if( ( play_func == true ) && 
				( param == 0 ) && 
				( GamePadTypeManager.IsController == true ) )
			{
				SingletonMonoBehaviour<GameSystem>.I.SetVibration( 0.2f );
			}
		}
		if( index == OptionLabel.OPTION_DOF )
		{
			if( play_func )
			{
				if( SceneBehaviourManager.I.GetNowSceneLabel() == eSceneLabel.Battle )
				{
					// Toggling depth of field needs the battle scene and a volume that was found;
					// outside battle nothing is changed here.
					DOFUrpVolume	dof = Scene_Battle_Behaviour.R.battle.GetDOFUrpVolume();
					if( dof != null )
					{
						dof.active = ( param == 0 ? true : false );
					}
				}
			}
		}
	}
	
	// 戦闘マップ上の状態異常付加演出を一掃
	public void DelOneStateAll()
	{
		// 味方
		for( int cnt = 0; cnt < GlobalParam.I.BattlePlayerList.Count; cnt++ )
		{
			// Skips null entries and characters with a negative coordinate. Players and enemies
			// are handled the same way.
			CharaInfo	pChara = GlobalParam.I.BattlePlayerList[ cnt ];
			if( pChara == null )
			{
				continue;
			}
			if( pChara.s.PosX < 0 || pChara.s.PosY < 0 )
			{
				continue;
			}
			pChara.DelOneStateAll();
		}

		// 敵
		for( int cnt = 0; cnt < GlobalParam.I.EnemyList.Count; cnt++ )
		{
			CharaInfo	pChara = GlobalParam.I.EnemyList[ cnt ];
			if( pChara == null )
			{
				continue;
			}
			if( pChara.s.PosX < 0 || pChara.s.PosY < 0 )
			{
				continue;
			}
			pChara.DelOneStateAll();
		}
	}

	// マップオブジェクトのトラップを表示・非表示
	public void SetMapObjectTrapView( bool flag )
	{
		// デバッグ時は全部表示
		if( StaticParam.GetDebugEnable( eDebugSave.TRAP_VIEW ) == true )
		{
			// The debug override is applied before the scene check, but outside battle the method
			// still returns without changes.
			flag = true;
		}

		if( SceneBehaviourManager.I.GetNowSceneLabel() != eSceneLabel.Battle )
		{
			return;
		}

		for( int cnt = 0; cnt < GlobalParam.I.MapObjectList.Count; cnt++ )
		{
			MapObjectInfo		pInfo = GlobalParam.I.MapObjectList[ cnt ];
			// Opened objects, objects without a trap and objects whose MoveFunc is false are left
			// alone.
			if( GlobalParam.I.s.MapObjectOpen[ (int)pInfo.label ] == 1 )
			{
				continue;
			}

			MapObject		pMapObject = ExcelDBController.GetData( pInfo.label );
			if( pMapObject.TrapLabel == MapTrapLabel.NONE )
			{
				continue;
			}
			if( pMapObject.MoveFunc == false )
			{
				continue;
			}

			// Each affected object is left locked after its view is set, whatever its lock state
			// was before.
			pInfo.SetUILock( false );
			pInfo.SetUIOpen( flag );
			pInfo.SetUILock( true );
		}
	}	

	// 参加リストにキャラが登録されているかを識別
	public bool AddCharaContains( int no )
	{
		// Linear search of the saved joining list by its no field.
		for( int cnt = 0; cnt < GlobalParam.I.s.AddCharaList.Count; cnt++ )
		{
			if( GlobalParam.I.s.AddCharaList[ cnt ].no != no )
			{
				continue;
			}
			return ( true );
		}
		return ( false );
	}
	
	// スキル名を取得
	public rLanguageText GetSkillName(
		SkillLabel	label
		)
	{
		return ( ExcelDBController.GetData( label ).SkillName );
	}

	public void OnNotificationModeChanged()
	{
	}

}
