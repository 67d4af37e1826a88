/*
 * Loads 63 game data tables from the asset bundle named "exceldb" into static fields and serves
 * lookups on them, either by a label enum or by a label string. LoadExcelData is a coroutine that
 * calls every Load method in a fixed order and invokes the caller's callback after each one.
 * Through FrameWaitCheck it yields to the next frame only once more than WAIT_TIME of real time
 * has passed, so several tables can load in one frame. Each Load method fills its field only while
 * that field is null and the ASSET_BUNDLE_USE define is reported, so repeat calls do nothing.
 * Every GetData method reads its field without a null check, so the matching table must be loaded
 * before any lookup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every member is static, so the loaded tables form one shared set for the whole program and stay
/// reachable for as long as these static fields hold them, across scene changes as well.
/// </summary>
public class ExcelDBController
{
	//===========================================================================
	//=====================       定数・変数・定義        =======================
	//===========================================================================
	public static readonly int	LOAD_MAX		= 63;
	/// <summary>
	/// Real-time budget in seconds that loading may use before giving up the frame. FrameWaitCheck
	/// compares with a strict greater-than, so exactly 0.02 s elapsed does not yet count as spent.
	/// </summary>
	private static readonly float	WAIT_TIME	= 0.02f;
	/// <summary>
	/// Holds the Time.realtimeSinceStartup value from the last time FrameWaitCheck returned true.
	/// Starting at 0 means the very first check returns true as soon as the application has run
	/// longer than 0.02 s. Since realtimeSinceStartup ignores Time.timeScale, pausing game time
	/// does not stall the budget.
	/// </summary>
	private static float m_OldSinceLevelLoad	= 0f;

	// 進捗バー用
	private static bool m_Loaded				= false;

	/// <summary>
	/// One field per table, each null until its Load method assigns it. The GetData pairs below
	/// dereference these fields directly.
	/// </summary>
	private static AIType_DataObject m_AITypeDataObject;
	private static AnimeType_DataObject m_AnimeTypeDataObject;
	private static BaseIcon_DataObject m_BaseIconDataObject;
	private static BGMFile_DataObject m_BGMFileDataObject;
	private static Bustup_DataObject m_BustupDataObject;
	private static CharaModel_DataObject m_CharaModelDataObject;
	private static CharaTribe_DataObject m_CharaTribeDataObject;
	private static CharaType_DataObject m_CharaTypeDataObject;
	private static Chara_DataObject m_CharaDataObject;
	private static DropRune_DataObject m_DropRuneDataObject;
	private static Effect_DataObject m_EffectDataObject;
	private static ElementType_DataObject m_ElementTypeDataObject;
	private static EnchantCategory_DataObject m_EnchantCategoryDataObject;
	private static EndingImage_DataObject m_EndingImageDataObject;
	private static EndingText_DataObject m_EndingTextDataObject;
	private static Enemy_DataObject m_EnemyDataObject;
	private static EquipType_DataObject m_EquipTypeDataObject;
	private static Equip_DataObject m_EquipDataObject;
	private static Exp_DataObject m_ExpDataObject;
	private static ExtentType_DataObject m_ExtentTypeDataObject;
	private static Faith_DataObject m_FaithDataObject;
	private static Flag_DataObject m_FlagDataObject;
	private static FontSetting_DataObject m_FontSettingDataObject;
	private static GameMode_DataObject m_GameModeDataObject;
	private static GrowRate_DataObject m_GrowRateDataObject;
	private static Item_DataObject m_ItemDataObject;
	private static JobRank_DataObject m_JobRankDataObject;
	private static JobType_DataObject m_JobTypeDataObject;
	private static Job_DataObject m_JobDataObject;
	private static KeyIcon_DataObject m_KeyIconDataObject;
	private static KeyText_DataObject m_KeyTextDataObject;
	private static ManualImage_DataObject m_ManualImageDataObject;
	private static ManualText_DataObject m_ManualTextDataObject;
	private static Manual_DataObject m_ManualDataObject;
	private static MapChipColor_DataObject m_MapChipColorDataObject;
	private static MapChip_DataObject m_MapChipDataObject;
	private static MapData_DataObject m_MapDataDataObject;
	private static MapEvent_DataObject m_MapEventDataObject;
	private static MapObject_DataObject m_MapObjectDataObject;
	private static MapTrap_DataObject m_MapTrapDataObject;
	private static Operation_DataObject m_OperationDataObject;
	private static Option_DataObject m_OptionDataObject;
	private static PSTrophyTable_DataObject m_PSTrophyTableDataObject;
	private static RandomName_DataObject m_RandomNameDataObject;
	private static RuneType_DataObject m_RuneTypeDataObject;
	private static Rune_DataObject m_RuneDataObject;
	private static ScpText1_DataObject m_ScpText1DataObject;
	private static ScpText2_DataObject m_ScpText2DataObject;
	private static Scp_DataObject m_ScpDataObject;
	private static SEFile_DataObject m_SEFileDataObject;
	private static SetColor_DataObject m_SetColorDataObject;
	private static ShapeType_DataObject m_ShapeTypeDataObject;
	private static SkillInfoText_DataObject m_SkillInfoTextDataObject;
	private static SkillType_DataObject m_SkillTypeDataObject;
	private static Skill_DataObject m_SkillDataObject;
	private static Stage_DataObject m_StageDataObject;
	private static State_DataObject m_StateDataObject;
	private static SystemText_DataObject m_SystemTextDataObject;
	private static TrophyPresent_DataObject m_TrophyPresentDataObject;
	private static TrophyTable_DataObject m_TrophyTableDataObject;
	private static WeaponModel_DataObject m_WeaponModelDataObject;
	private static WorldMapPath_DataObject m_WorldMapPathDataObject;
	/// <summary>
	/// Last of the 63 table fields. The count matches LOAD_MAX and the number of Load calls in
	/// LoadExcelData.
	/// </summary>
	private static WorldMap_DataObject m_WorldMapDataObject;


	//===========================================================================
	//=====================       ExcelDB管理メソッド     =======================
	//===========================================================================
	//  1フレームの待ち時間を考慮して実行してくれるかを意味する
	//  falseだと1フレームの待ち時間を考慮せずにそのまま実行される
	public static bool FrameWaitCheck()
	{
		//  前回時間チェックしてから、WAIT_TIME経ってたら
		if (Time.realtimeSinceStartup - m_OldSinceLevelLoad > WAIT_TIME)
		{
			//  前回時間更新
			m_OldSinceLevelLoad = Time.realtimeSinceStartup;

			//  1フレーム(WAIT_TIME)待つ
			return true;
		}

		// Returning false lets LoadExcelData go straight on to the next table within the same
		// frame. Example: the mark is 1.000 s; a check at 1.015 s returns false, and one at 1.025
		// s returns true and moves the mark to 1.025. The mark moves before the yield, so the
		// frame time spent waiting counts against the next budget. At 60 fps about 16.7 ms are
		// already used on resume, and a 5 ms table then pushes past 20 ms. The method is public
		// and its mark is shared, so any other caller moves the same mark.
		return false;
	}

	//  StartupのLoadExcelDataにて処理を実行する(ExcelDB読み込み)
	public static IEnumerator LoadExcelData(System.Action loadDelegate)
	{
		// LOAD_MAX (63) equals the number of Load calls below, each followed by exactly one
		// loadDelegate call. A caller that counts callbacks therefore reaches LOAD_MAX just as the
		// last table is handled, and adding or removing a table means changing both.
		LoadAIType();
		// The callback runs after every table, whether or not the Load call actually assigned
		// anything. The ?. lets a caller pass null to skip progress reporting.
		loadDelegate?.Invoke();
		// When driven by StartCoroutine, yield return null resumes this method on the next frame.
		// Because the yield is conditional, the number of frames used depends on how fast tables
		// load rather than being fixed at 63.
		if( FrameWaitCheck() ) yield return null;
		LoadAnimeType();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadBaseIcon();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadBGMFile();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadBustup();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadCharaModel();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadCharaTribe();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadCharaType();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		// A callback that reads a table before its turn in this list finds the field still null.
		// For example, a lookup of Skill (55th) made from the callback after Chara (9th) would
		// throw.
		LoadChara();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadDropRune();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadEffect();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadElementType();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadEnchantCategory();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadEndingImage();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadEndingText();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadEnemy();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadEquipType();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadEquip();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadExp();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadExtentType();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadFaith();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadFlag();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadFontSetting();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadGameMode();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadGrowRate();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadItem();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadJobRank();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadJobType();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadJob();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadKeyIcon();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadKeyText();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadManualImage();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadManualText();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadManual();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadMapChipColor();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadMapChip();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadMapData();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadMapEvent();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadMapObject();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadMapTrap();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadOperation();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadOption();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadPSTrophyTable();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadRandomName();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadRuneType();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadRune();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadScpText1();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadScpText2();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadScp();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadSEFile();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadSetColor();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadShapeType();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadSkillInfoText();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadSkillType();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadSkill();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadStage();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadState();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadSystemText();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadTrophyPresent();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadTrophyTable();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadWeaponModel();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		LoadWorldMapPath();
		loadDelegate?.Invoke();
		if( FrameWaitCheck() ) yield return null;
		// WorldMap is the 63rd and last table; after its callback, loadDelegate has run LOAD_MAX
		// times.
		LoadWorldMap();
		loadDelegate?.Invoke();
		// This last check can still yield one more frame before m_Loaded is set, so IsLoaded can
		// turn true a frame after the final callback.
		if( FrameWaitCheck() ) yield return null;

		// ロード完了したと見なす
		m_Loaded = true;
	}

	public static bool IsLoaded()
	{
		// m_Loaded only records that the sequence reached its end. It is set even when
		// ASSET_BUNDLE_USE is not defined and every field stayed null. No shown code sets it back
		// to false, so a second run of LoadExcelData leaves it true throughout, while still firing
		// all 63 callbacks.
		return m_Loaded;
	}

	// AIType の読み込み
	public static void LoadAIType()
	{
		// The null guard makes this a no-op once the table is set, so LoadExcelData can run again,
		// or this method can be called on its own, without reloading. It also means an attempt
		// that left the field null is tried again on the next call.
		if( m_AITypeDataObject == null ){
			// Without the ASSET_BUNDLE_USE define nothing is assigned and the field stays null;
			// this class assigns the field nowhere else.
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				// Reads the asset "AIType_DB" from the "exceldb" bundle. The as cast yields null
				// instead of throwing when the result is not an AIType_DataObject, which leaves
				// the guard open for another try.
				m_AITypeDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("AIType_DB", typeof(AIType_DataObject)) as AIType_DataObject;
			}
		}
	}

	// AIType の取得（ラベル指定）
	public static AIType GetData(AITypeLabel id)
	{
		// The compiler chooses this overload from the AITypeLabel argument type. The lookup itself
		// is delegated to the Data object of the loaded asset, and while the field is still null
		// this call throws NullReferenceException.
		return m_AITypeDataObject.Data.GetData(id);
	}

	// AIType の取得（文字列指定）
	public static AIType GetDataAIType(string label_name)
	{
		// A string cannot select an overload by type, so each table gets a string variant with its
		// own name. It reaches the same Data.GetData with the label text instead of the enum
		// value.
		return m_AITypeDataObject.Data.GetData(label_name);
	}

	// AnimeType の読み込み
	public static void LoadAnimeType()
	{
		// AnimeType is second in LoadExcelData's order. The field is tested before the define, so
		// once it is assigned, StaticParam is never consulted again for this table.
		if( m_AnimeTypeDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_AnimeTypeDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("AnimeType_DB", typeof(AnimeType_DataObject)) as AnimeType_DataObject;
			}
		}
	}

	// AnimeType の取得（ラベル指定）
	public static AnimeType GetData(AnimeTypeLabel id)
	{
		return m_AnimeTypeDataObject.Data.GetData(id);
	}

	// AnimeType の取得（文字列指定）
	public static AnimeType GetDataAnimeType(string label_name)
	{
		// This has the same precondition as the enum getter: LoadAnimeType or LoadExcelData must
		// have assigned the field first.
		return m_AnimeTypeDataObject.Data.GetData(label_name);
	}

	// BaseIcon の読み込み
	public static void LoadBaseIcon()
	{
		// BaseIcon is third of the 63. Loading it alone through this method skips the progress
		// callback and leaves m_Loaded untouched.
		if( m_BaseIconDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_BaseIconDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("BaseIcon_DB", typeof(BaseIcon_DataObject)) as BaseIcon_DataObject;
			}
		}
	}

	// BaseIcon の取得（ラベル指定）
	public static BaseIcon GetData(BaseIconLabel id)
	{
		// This returns whatever Data.GetData yields for the label; the wrapper adds no caching or
		// checks of its own.
		return m_BaseIconDataObject.Data.GetData(id);
	}

	// BaseIcon の取得（文字列指定）
	public static BaseIcon GetDataBaseIcon(string label_name)
	{
		return m_BaseIconDataObject.Data.GetData(label_name);
	}

	// BGMFile の読み込み
	public static void LoadBGMFile()
	{
		// BGMFile is fourth. Each Load call asks AssetBundleSystemManager for the "exceldb" bundle
		// afresh rather than keeping a bundle reference in this class.
		if( m_BGMFileDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_BGMFileDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("BGMFile_DB", typeof(BGMFile_DataObject)) as BGMFile_DataObject;
			}
		}
	}

	// BGMFile の取得（ラベル指定）
	public static BGMFile GetData(BGMFileLabel id)
	{
		return m_BGMFileDataObject.Data.GetData(id);
	}

	// BGMFile の取得（文字列指定）
	public static BGMFile GetDataBGMFile(string label_name)
	{
		return m_BGMFileDataObject.Data.GetData(label_name);
	}

	// Bustup の読み込み
	public static void LoadBustup()
	{
		// Bustup is fifth, so loadDelegate has run four times before this table and five times
		// after its callback, out of LOAD_MAX 63.
		if( m_BustupDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_BustupDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Bustup_DB", typeof(Bustup_DataObject)) as Bustup_DataObject;
			}
		}
	}

	// Bustup の取得（ラベル指定）
	public static Bustup GetData(BustupLabel id)
	{
		return m_BustupDataObject.Data.GetData(id);
	}

	// Bustup の取得（文字列指定）
	public static Bustup GetDataBustup(string label_name)
	{
		return m_BustupDataObject.Data.GetData(label_name);
	}

	// CharaModel の読み込み
	public static void LoadCharaModel()
	{
		// CharaModel is sixth. The asset name is the table name plus "_DB", and the cast target is
		// the matching _DataObject type; a name and type that disagree leave the field null.
		if( m_CharaModelDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_CharaModelDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("CharaModel_DB", typeof(CharaModel_DataObject)) as CharaModel_DataObject;
			}
		}
	}

	// CharaModel の取得（ラベル指定）
	public static CharaModel GetData(CharaModelLabel id)
	{
		return m_CharaModelDataObject.Data.GetData(id);
	}

	// CharaModel の取得（文字列指定）
	public static CharaModel GetDataCharaModel(string label_name)
	{
		return m_CharaModelDataObject.Data.GetData(label_name);
	}

	// CharaTribe の読み込み
	public static void LoadCharaTribe()
	{
		// CharaTribe is seventh. Whether loading happens depends on this field guard, not on
		// m_Loaded, so calling it after IsLoaded turned true reloads nothing.
		if( m_CharaTribeDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_CharaTribeDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("CharaTribe_DB", typeof(CharaTribe_DataObject)) as CharaTribe_DataObject;
			}
		}
	}

	// CharaTribe の取得（ラベル指定）
	public static CharaTribe GetData(CharaTribeLabel id)
	{
		return m_CharaTribeDataObject.Data.GetData(id);
	}

	// CharaTribe の取得（文字列指定）
	public static CharaTribe GetDataCharaTribe(string label_name)
	{
		return m_CharaTribeDataObject.Data.GetData(label_name);
	}

	// CharaType の読み込み
	public static void LoadCharaType()
	{
		// CharaType is eighth and comes before Chara, but no Load method here reads another table,
		// so the order only decides when each callback fires.
		if( m_CharaTypeDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_CharaTypeDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("CharaType_DB", typeof(CharaType_DataObject)) as CharaType_DataObject;
			}
		}
	}

	// CharaType の取得（ラベル指定）
	public static CharaType GetData(CharaTypeLabel id)
	{
		return m_CharaTypeDataObject.Data.GetData(id);
	}

	// CharaType の取得（文字列指定）
	public static CharaType GetDataCharaType(string label_name)
	{
		return m_CharaTypeDataObject.Data.GetData(label_name);
	}

	// Chara の読み込み
	public static void LoadChara()
	{
		// Chara is ninth; once its callback runs, 9 of 63 steps, about one seventh, are done.
		if( m_CharaDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_CharaDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Chara_DB", typeof(Chara_DataObject)) as Chara_DataObject;
			}
		}
	}

	// Chara の取得（ラベル指定）
	public static Chara GetData(CharaLabel id)
	{
		return m_CharaDataObject.Data.GetData(id);
	}

	// Chara の取得（文字列指定）
	public static Chara GetDataChara(string label_name)
	{
		// Lets a label held as text reach the same table as the CharaLabel overload. It still
		// throws NullReferenceException if LoadChara has not assigned the field.
		return m_CharaDataObject.Data.GetData(label_name);
	}

	// DropRune の読み込み
	public static void LoadDropRune()
	{
		// DropRune is tenth. The 63 guards are independent, so a run where some assets fail leaves
		// a mix of set and null fields, and only the null ones load on a later call.
		if( m_DropRuneDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_DropRuneDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("DropRune_DB", typeof(DropRune_DataObject)) as DropRune_DataObject;
			}
		}
	}

	// DropRune の取得（ラベル指定）
	public static DropRune GetData(DropRuneLabel id)
	{
		return m_DropRuneDataObject.Data.GetData(id);
	}

	// DropRune の取得（文字列指定）
	public static DropRune GetDataDropRune(string label_name)
	{
		return m_DropRuneDataObject.Data.GetData(label_name);
	}

	// Effect の読み込み
	public static void LoadEffect()
	{
		// Effect is eleventh. A successful load keeps the asset object in this static field, and
		// no shown code clears it.
		if( m_EffectDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_EffectDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Effect_DB", typeof(Effect_DataObject)) as Effect_DataObject;
			}
		}
	}

	// Effect の取得（ラベル指定）
	public static Effect GetData(EffectLabel id)
	{
		return m_EffectDataObject.Data.GetData(id);
	}

	// Effect の取得（文字列指定）
	public static Effect GetDataEffect(string label_name)
	{
		// The label string is passed through unchanged; any matching rules such as case handling
		// belong to Data.GetData.
		return m_EffectDataObject.Data.GetData(label_name);
	}

	// ElementType の読み込み
	public static void LoadElementType()
	{
		// ElementType is twelfth; the load happens synchronously inside this call, and any pause
		// comes only from the yield in LoadExcelData.
		if( m_ElementTypeDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_ElementTypeDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("ElementType_DB", typeof(ElementType_DataObject)) as ElementType_DataObject;
			}
		}
	}

	// ElementType の取得（ラベル指定）
	public static ElementType GetData(ElementTypeLabel id)
	{
		return m_ElementTypeDataObject.Data.GetData(id);
	}

	// ElementType の取得（文字列指定）
	public static ElementType GetDataElementType(string label_name)
	{
		return m_ElementTypeDataObject.Data.GetData(label_name);
	}

	// EnchantCategory の読み込み
	public static void LoadEnchantCategory()
	{
		// EnchantCategory is 13th. Like the others, this method has no return value, so a caller
		// can tell whether it worked only by a later lookup succeeding.
		if( m_EnchantCategoryDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_EnchantCategoryDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("EnchantCategory_DB", typeof(EnchantCategory_DataObject)) as EnchantCategory_DataObject;
			}
		}
	}

	// EnchantCategory の取得（ラベル指定）
	public static EnchantCategory GetData(EnchantCategoryLabel id)
	{
		return m_EnchantCategoryDataObject.Data.GetData(id);
	}

	// EnchantCategory の取得（文字列指定）
	public static EnchantCategory GetDataEnchantCategory(string label_name)
	{
		return m_EnchantCategoryDataObject.Data.GetData(label_name);
	}

	// EndingImage の読み込み
	public static void LoadEndingImage()
	{
		// EndingImage is 14th; after its callback the count stands at 14 of 63, about 22 percent.
		if( m_EndingImageDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_EndingImageDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("EndingImage_DB", typeof(EndingImage_DataObject)) as EndingImage_DataObject;
			}
		}
	}

	// EndingImage の取得（ラベル指定）
	public static EndingImage GetData(EndingImageLabel id)
	{
		return m_EndingImageDataObject.Data.GetData(id);
	}

	// EndingImage の取得（文字列指定）
	public static EndingImage GetDataEndingImage(string label_name)
	{
		return m_EndingImageDataObject.Data.GetData(label_name);
	}

	// EndingText の読み込み
	public static void LoadEndingText()
	{
		// EndingText is 15th and follows EndingImage in the same list, though neither reads the
		// other.
		if( m_EndingTextDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_EndingTextDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("EndingText_DB", typeof(EndingText_DataObject)) as EndingText_DataObject;
			}
		}
	}

	// EndingText の取得（ラベル指定）
	public static EndingText GetData(EndingTextLabel id)
	{
		return m_EndingTextDataObject.Data.GetData(id);
	}

	// EndingText の取得（文字列指定）
	public static EndingText GetDataEndingText(string label_name)
	{
		return m_EndingTextDataObject.Data.GetData(label_name);
	}

	// Enemy の読み込み
	public static void LoadEnemy()
	{
		// Enemy is 16th. An exception thrown here ends the coroutine, so the remaining 47 tables
		// are not loaded and m_Loaded stays false.
		if( m_EnemyDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_EnemyDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Enemy_DB", typeof(Enemy_DataObject)) as Enemy_DataObject;
			}
		}
	}

	// Enemy の取得（ラベル指定）
	public static Enemy GetData(EnemyLabel id)
	{
		return m_EnemyDataObject.Data.GetData(id);
	}

	// Enemy の取得（文字列指定）
	public static Enemy GetDataEnemy(string label_name)
	{
		// The string form of the Enemy lookup; the Enemy_DataObject field must already be set.
		return m_EnemyDataObject.Data.GetData(label_name);
	}

	// EquipType の読み込み
	public static void LoadEquipType()
	{
		// EquipType is 17th; it loads before Equip in the same way CharaType precedes Chara.
		if( m_EquipTypeDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_EquipTypeDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("EquipType_DB", typeof(EquipType_DataObject)) as EquipType_DataObject;
			}
		}
	}

	// EquipType の取得（ラベル指定）
	public static EquipType GetData(EquipTypeLabel id)
	{
		return m_EquipTypeDataObject.Data.GetData(id);
	}

	// EquipType の取得（文字列指定）
	public static EquipType GetDataEquipType(string label_name)
	{
		return m_EquipTypeDataObject.Data.GetData(label_name);
	}

	// Equip の読み込み
	public static void LoadEquip()
	{
		// Equip is 18th. Its asset name is "Equip_DB", separate from "EquipType_DB", so the two
		// tables are distinct assets in one bundle.
		if( m_EquipDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_EquipDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Equip_DB", typeof(Equip_DataObject)) as Equip_DataObject;
			}
		}
	}

	// Equip の取得（ラベル指定）
	public static Equip GetData(EquipLabel id)
	{
		return m_EquipDataObject.Data.GetData(id);
	}

	// Equip の取得（文字列指定）
	public static Equip GetDataEquip(string label_name)
	{
		return m_EquipDataObject.Data.GetData(label_name);
	}

	// Exp の読み込み
	public static void LoadExp()
	{
		// Exp is 19th; a single call loads the whole Exp_DataObject asset at once.
		if( m_ExpDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_ExpDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Exp_DB", typeof(Exp_DataObject)) as Exp_DataObject;
			}
		}
	}

	// Exp の取得（ラベル指定）
	public static Exp GetData(ExpLabel id)
	{
		return m_ExpDataObject.Data.GetData(id);
	}

	// Exp の取得（文字列指定）
	public static Exp GetDataExp(string label_name)
	{
		return m_ExpDataObject.Data.GetData(label_name);
	}

	// ExtentType の読み込み
	public static void LoadExtentType()
	{
		// ExtentType is 20th. After its callback, 20 of 63 steps have completed.
		if( m_ExtentTypeDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_ExtentTypeDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("ExtentType_DB", typeof(ExtentType_DataObject)) as ExtentType_DataObject;
			}
		}
	}

	// ExtentType の取得（ラベル指定）
	public static ExtentType GetData(ExtentTypeLabel id)
	{
		return m_ExtentTypeDataObject.Data.GetData(id);
	}

	// ExtentType の取得（文字列指定）
	public static ExtentType GetDataExtentType(string label_name)
	{
		return m_ExtentTypeDataObject.Data.GetData(label_name);
	}

	// Faith の読み込み
	public static void LoadFaith()
	{
		// Faith is 21st, so its callback marks exactly one third of LOAD_MAX (21 of 63).
		if( m_FaithDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_FaithDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Faith_DB", typeof(Faith_DataObject)) as Faith_DataObject;
			}
		}
	}

	// Faith の取得（ラベル指定）
	public static Faith GetData(FaithLabel id)
	{
		return m_FaithDataObject.Data.GetData(id);
	}

	// Faith の取得（文字列指定）
	public static Faith GetDataFaith(string label_name)
	{
		return m_FaithDataObject.Data.GetData(label_name);
	}

	// Flag の読み込み
	public static void LoadFlag()
	{
		// Flag is 22nd. Repeated calls return at once without touching the bundle once the field
		// is set.
		if( m_FlagDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_FlagDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Flag_DB", typeof(Flag_DataObject)) as Flag_DataObject;
			}
		}
	}

	// Flag の取得（ラベル指定）
	public static Flag GetData(FlagLabel id)
	{
		return m_FlagDataObject.Data.GetData(id);
	}

	// Flag の取得（文字列指定）
	public static Flag GetDataFlag(string label_name)
	{
		return m_FlagDataObject.Data.GetData(label_name);
	}

	// FontSetting の読み込み
	public static void LoadFontSetting()
	{
		// FontSetting is 23rd. Since the GetData methods throw while fields are null, reading font
		// settings before this point in the sequence fails.
		if( m_FontSettingDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_FontSettingDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("FontSetting_DB", typeof(FontSetting_DataObject)) as FontSetting_DataObject;
			}
		}
	}

	// FontSetting の取得（ラベル指定）
	public static FontSetting GetData(FontSettingLabel id)
	{
		return m_FontSettingDataObject.Data.GetData(id);
	}

	// FontSetting の取得（文字列指定）
	public static FontSetting GetDataFontSetting(string label_name)
	{
		return m_FontSettingDataObject.Data.GetData(label_name);
	}

	// GameMode の読み込み
	public static void LoadGameMode()
	{
		// GameMode is 24th in order.
		if( m_GameModeDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_GameModeDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("GameMode_DB", typeof(GameMode_DataObject)) as GameMode_DataObject;
			}
		}
	}

	// GameMode の取得（ラベル指定）
	public static GameMode GetData(GameModeLabel id)
	{
		return m_GameModeDataObject.Data.GetData(id);
	}

	// GameMode の取得（文字列指定）
	public static GameMode GetDataGameMode(string label_name)
	{
		return m_GameModeDataObject.Data.GetData(label_name);
	}

	// GrowRate の読み込み
	public static void LoadGrowRate()
	{
		// GrowRate is 25th; the null test on the field runs first, so a loaded table costs one
		// comparison per later call.
		if( m_GrowRateDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_GrowRateDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("GrowRate_DB", typeof(GrowRate_DataObject)) as GrowRate_DataObject;
			}
		}
	}

	// GrowRate の取得（ラベル指定）
	public static GrowRate GetData(GrowRateLabel id)
	{
		return m_GrowRateDataObject.Data.GetData(id);
	}

	// GrowRate の取得（文字列指定）
	public static GrowRate GetDataGrowRate(string label_name)
	{
		return m_GrowRateDataObject.Data.GetData(label_name);
	}

	// Item の読み込み
	public static void LoadItem()
	{
		// Item is 26th. Its two getters below share this one field.
		if( m_ItemDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_ItemDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Item_DB", typeof(Item_DataObject)) as Item_DataObject;
			}
		}
	}

	// Item の取得（ラベル指定）
	public static Item GetData(ItemLabel id)
	{
		return m_ItemDataObject.Data.GetData(id);
	}

	// Item の取得（文字列指定）
	public static Item GetDataItem(string label_name)
	{
		// Both Item lookups go through m_ItemDataObject.Data, so they see the same loaded rows.
		return m_ItemDataObject.Data.GetData(label_name);
	}

	// JobRank の読み込み
	public static void LoadJobRank()
	{
		// JobRank is 27th, the first of three job tables loaded in the order JobRank, JobType,
		// Job.
		if( m_JobRankDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_JobRankDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("JobRank_DB", typeof(JobRank_DataObject)) as JobRank_DataObject;
			}
		}
	}

	// JobRank の取得（ラベル指定）
	public static JobRank GetData(JobRankLabel id)
	{
		return m_JobRankDataObject.Data.GetData(id);
	}

	// JobRank の取得（文字列指定）
	public static JobRank GetDataJobRank(string label_name)
	{
		return m_JobRankDataObject.Data.GetData(label_name);
	}

	// JobType の読み込み
	public static void LoadJobType()
	{
		// JobType is 28th.
		if( m_JobTypeDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_JobTypeDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("JobType_DB", typeof(JobType_DataObject)) as JobType_DataObject;
			}
		}
	}

	// JobType の取得（ラベル指定）
	public static JobType GetData(JobTypeLabel id)
	{
		return m_JobTypeDataObject.Data.GetData(id);
	}

	// JobType の取得（文字列指定）
	public static JobType GetDataJobType(string label_name)
	{
		return m_JobTypeDataObject.Data.GetData(label_name);
	}

	// Job の読み込み
	public static void LoadJob()
	{
		// Job is 29th, the last of the three job tables.
		if( m_JobDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_JobDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Job_DB", typeof(Job_DataObject)) as Job_DataObject;
			}
		}
	}

	// Job の取得（ラベル指定）
	public static Job GetData(JobLabel id)
	{
		return m_JobDataObject.Data.GetData(id);
	}

	// Job の取得（文字列指定）
	public static Job GetDataJob(string label_name)
	{
		return m_JobDataObject.Data.GetData(label_name);
	}

	// KeyIcon の読み込み
	public static void LoadKeyIcon()
	{
		// KeyIcon is 30th; 33 tables remain after its callback.
		if( m_KeyIconDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_KeyIconDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("KeyIcon_DB", typeof(KeyIcon_DataObject)) as KeyIcon_DataObject;
			}
		}
	}

	// KeyIcon の取得（ラベル指定）
	public static KeyIcon GetData(KeyIconLabel id)
	{
		return m_KeyIconDataObject.Data.GetData(id);
	}

	// KeyIcon の取得（文字列指定）
	public static KeyIcon GetDataKeyIcon(string label_name)
	{
		return m_KeyIconDataObject.Data.GetData(label_name);
	}

	// KeyText の読み込み
	public static void LoadKeyText()
	{
		// KeyText is 31st, loaded right after KeyIcon and before any of the manual tables.
		if( m_KeyTextDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_KeyTextDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("KeyText_DB", typeof(KeyText_DataObject)) as KeyText_DataObject;
			}
		}
	}

	// KeyText の取得（ラベル指定）
	public static KeyText GetData(KeyTextLabel id)
	{
		return m_KeyTextDataObject.Data.GetData(id);
	}

	// KeyText の取得（文字列指定）
	public static KeyText GetDataKeyText(string label_name)
	{
		return m_KeyTextDataObject.Data.GetData(label_name);
	}

	// ManualImage の読み込み
	public static void LoadManualImage()
	{
		// ManualImage is 32nd, just past the halfway point: 32 of 63 steps.
		if( m_ManualImageDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_ManualImageDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("ManualImage_DB", typeof(ManualImage_DataObject)) as ManualImage_DataObject;
			}
		}
	}

	// ManualImage の取得（ラベル指定）
	public static ManualImage GetData(ManualImageLabel id)
	{
		return m_ManualImageDataObject.Data.GetData(id);
	}

	// ManualImage の取得（文字列指定）
	public static ManualImage GetDataManualImage(string label_name)
	{
		return m_ManualImageDataObject.Data.GetData(label_name);
	}

	// ManualText の読み込み
	public static void LoadManualText()
	{
		// ManualText is 33rd.
		if( m_ManualTextDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_ManualTextDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("ManualText_DB", typeof(ManualText_DataObject)) as ManualText_DataObject;
			}
		}
	}

	// ManualText の取得（ラベル指定）
	public static ManualText GetData(ManualTextLabel id)
	{
		return m_ManualTextDataObject.Data.GetData(id);
	}

	// ManualText の取得（文字列指定）
	public static ManualText GetDataManualText(string label_name)
	{
		return m_ManualTextDataObject.Data.GetData(label_name);
	}

	// Manual の読み込み
	public static void LoadManual()
	{
		// Manual is 34th and loads after its image and text tables.
		if( m_ManualDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_ManualDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Manual_DB", typeof(Manual_DataObject)) as Manual_DataObject;
			}
		}
	}

	// Manual の取得（ラベル指定）
	public static Manual GetData(ManualLabel id)
	{
		return m_ManualDataObject.Data.GetData(id);
	}

	// Manual の取得（文字列指定）
	public static Manual GetDataManual(string label_name)
	{
		return m_ManualDataObject.Data.GetData(label_name);
	}

	// MapChipColor の読み込み
	public static void LoadMapChipColor()
	{
		// MapChipColor is 35th and opens the run of six map tables that ends with MapTrap at 40th.
		if( m_MapChipColorDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_MapChipColorDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("MapChipColor_DB", typeof(MapChipColor_DataObject)) as MapChipColor_DataObject;
			}
		}
	}

	// MapChipColor の取得（ラベル指定）
	public static MapChipColor GetData(MapChipColorLabel id)
	{
		return m_MapChipColorDataObject.Data.GetData(id);
	}

	// MapChipColor の取得（文字列指定）
	public static MapChipColor GetDataMapChipColor(string label_name)
	{
		return m_MapChipColorDataObject.Data.GetData(label_name);
	}

	// MapChip の読み込み
	public static void LoadMapChip()
	{
		// MapChip is 36th.
		if( m_MapChipDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_MapChipDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("MapChip_DB", typeof(MapChip_DataObject)) as MapChip_DataObject;
			}
		}
	}

	// MapChip の取得（ラベル指定）
	public static MapChip GetData(MapChipLabel id)
	{
		return m_MapChipDataObject.Data.GetData(id);
	}

	// MapChip の取得（文字列指定）
	public static MapChip GetDataMapChip(string label_name)
	{
		return m_MapChipDataObject.Data.GetData(label_name);
	}

	// MapData の読み込み
	public static void LoadMapData()
	{
		// MapData is 37th. Its field is named m_MapDataDataObject because the table itself is
		// called MapData.
		if( m_MapDataDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_MapDataDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("MapData_DB", typeof(MapData_DataObject)) as MapData_DataObject;
			}
		}
	}

	// MapData の取得（ラベル指定）
	public static MapData GetData(MapDataLabel id)
	{
		// The enum type here is MapDataLabel, which keeps this overload apart from MapChipLabel
		// and the other label types at compile time.
		return m_MapDataDataObject.Data.GetData(id);
	}

	// MapData の取得（文字列指定）
	public static MapData GetDataMapData(string label_name)
	{
		return m_MapDataDataObject.Data.GetData(label_name);
	}

	// MapEvent の読み込み
	public static void LoadMapEvent()
	{
		// MapEvent is 38th.
		if( m_MapEventDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_MapEventDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("MapEvent_DB", typeof(MapEvent_DataObject)) as MapEvent_DataObject;
			}
		}
	}

	// MapEvent の取得（ラベル指定）
	public static MapEvent GetData(MapEventLabel id)
	{
		return m_MapEventDataObject.Data.GetData(id);
	}

	// MapEvent の取得（文字列指定）
	public static MapEvent GetDataMapEvent(string label_name)
	{
		return m_MapEventDataObject.Data.GetData(label_name);
	}

	// MapObject の読み込み
	public static void LoadMapObject()
	{
		// MapObject is 39th.
		if( m_MapObjectDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_MapObjectDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("MapObject_DB", typeof(MapObject_DataObject)) as MapObject_DataObject;
			}
		}
	}

	// MapObject の取得（ラベル指定）
	public static MapObject GetData(MapObjectLabel id)
	{
		return m_MapObjectDataObject.Data.GetData(id);
	}

	// MapObject の取得（文字列指定）
	public static MapObject GetDataMapObject(string label_name)
	{
		return m_MapObjectDataObject.Data.GetData(label_name);
	}

	// MapTrap の読み込み
	public static void LoadMapTrap()
	{
		// MapTrap is 40th and the last of the map tables in this sequence.
		if( m_MapTrapDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_MapTrapDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("MapTrap_DB", typeof(MapTrap_DataObject)) as MapTrap_DataObject;
			}
		}
	}

	// MapTrap の取得（ラベル指定）
	public static MapTrap GetData(MapTrapLabel id)
	{
		return m_MapTrapDataObject.Data.GetData(id);
	}

	// MapTrap の取得（文字列指定）
	public static MapTrap GetDataMapTrap(string label_name)
	{
		return m_MapTrapDataObject.Data.GetData(label_name);
	}

	// Operation の読み込み
	public static void LoadOperation()
	{
		// Operation is 41st.
		if( m_OperationDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_OperationDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Operation_DB", typeof(Operation_DataObject)) as Operation_DataObject;
			}
		}
	}

	// Operation の取得（ラベル指定）
	public static Operation GetData(OperationLabel id)
	{
		return m_OperationDataObject.Data.GetData(id);
	}

	// Operation の取得（文字列指定）
	public static Operation GetDataOperation(string label_name)
	{
		return m_OperationDataObject.Data.GetData(label_name);
	}

	// Option の読み込み
	public static void LoadOption()
	{
		// Option is 42nd, so its callback marks two thirds of LOAD_MAX (42 of 63).
		if( m_OptionDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_OptionDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Option_DB", typeof(Option_DataObject)) as Option_DataObject;
			}
		}
	}

	// Option の取得（ラベル指定）
	public static Option GetData(OptionLabel id)
	{
		return m_OptionDataObject.Data.GetData(id);
	}

	// Option の取得（文字列指定）
	public static Option GetDataOption(string label_name)
	{
		return m_OptionDataObject.Data.GetData(label_name);
	}

	// PSTrophyTable の読み込み
	public static void LoadPSTrophyTable()
	{
		// PSTrophyTable is 43rd. Like every other table, it is only assigned when StaticParam
		// reports ASSET_BUNDLE_USE.
		if( m_PSTrophyTableDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_PSTrophyTableDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("PSTrophyTable_DB", typeof(PSTrophyTable_DataObject)) as PSTrophyTable_DataObject;
			}
		}
	}

	// PSTrophyTable の取得（ラベル指定）
	public static PSTrophyTable GetData(PSTrophyTableLabel id)
	{
		return m_PSTrophyTableDataObject.Data.GetData(id);
	}

	// PSTrophyTable の取得（文字列指定）
	public static PSTrophyTable GetDataPSTrophyTable(string label_name)
	{
		return m_PSTrophyTableDataObject.Data.GetData(label_name);
	}

	// RandomName の読み込み
	public static void LoadRandomName()
	{
		// RandomName is 44th.
		if( m_RandomNameDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_RandomNameDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("RandomName_DB", typeof(RandomName_DataObject)) as RandomName_DataObject;
			}
		}
	}

	// RandomName の取得（ラベル指定）
	public static RandomName GetData(RandomNameLabel id)
	{
		return m_RandomNameDataObject.Data.GetData(id);
	}

	// RandomName の取得（文字列指定）
	public static RandomName GetDataRandomName(string label_name)
	{
		return m_RandomNameDataObject.Data.GetData(label_name);
	}

	// RuneType の読み込み
	public static void LoadRuneType()
	{
		// RuneType is 45th and loads before Rune.
		if( m_RuneTypeDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_RuneTypeDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("RuneType_DB", typeof(RuneType_DataObject)) as RuneType_DataObject;
			}
		}
	}

	// RuneType の取得（ラベル指定）
	public static RuneType GetData(RuneTypeLabel id)
	{
		return m_RuneTypeDataObject.Data.GetData(id);
	}

	// RuneType の取得（文字列指定）
	public static RuneType GetDataRuneType(string label_name)
	{
		return m_RuneTypeDataObject.Data.GetData(label_name);
	}

	// Rune の読み込み
	public static void LoadRune()
	{
		// Rune is 46th; DropRune was loaded much earlier (10th), since the list follows the order
		// of the field declarations rather than grouping related tables.
		if( m_RuneDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_RuneDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Rune_DB", typeof(Rune_DataObject)) as Rune_DataObject;
			}
		}
	}

	// Rune の取得（ラベル指定）
	public static Rune GetData(RuneLabel id)
	{
		return m_RuneDataObject.Data.GetData(id);
	}

	// Rune の取得（文字列指定）
	public static Rune GetDataRune(string label_name)
	{
		return m_RuneDataObject.Data.GetData(label_name);
	}

	// ScpText1 の読み込み
	public static void LoadScpText1()
	{
		// ScpText1 is 47th.
		if( m_ScpText1DataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_ScpText1DataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("ScpText1_DB", typeof(ScpText1_DataObject)) as ScpText1_DataObject;
			}
		}
	}

	// ScpText1 の取得（ラベル指定）
	public static ScpText1 GetData(ScpText1Label id)
	{
		return m_ScpText1DataObject.Data.GetData(id);
	}

	// ScpText1 の取得（文字列指定）
	public static ScpText1 GetDataScpText1(string label_name)
	{
		return m_ScpText1DataObject.Data.GetData(label_name);
	}

	// ScpText2 の読み込み
	public static void LoadScpText2()
	{
		// ScpText2 is 48th; the digit in the name is part of a separate type, ScpText2_DataObject,
		// with its own asset "ScpText2_DB".
		if( m_ScpText2DataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_ScpText2DataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("ScpText2_DB", typeof(ScpText2_DataObject)) as ScpText2_DataObject;
			}
		}
	}

	// ScpText2 の取得（ラベル指定）
	public static ScpText2 GetData(ScpText2Label id)
	{
		// ScpText1Label and ScpText2Label are distinct enum types, so these two overloads never
		// clash.
		return m_ScpText2DataObject.Data.GetData(id);
	}

	// ScpText2 の取得（文字列指定）
	public static ScpText2 GetDataScpText2(string label_name)
	{
		return m_ScpText2DataObject.Data.GetData(label_name);
	}

	// Scp の読み込み
	public static void LoadScp()
	{
		// Scp is 49th; after its callback 49 of 63 steps, about 78 percent, are done.
		if( m_ScpDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_ScpDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Scp_DB", typeof(Scp_DataObject)) as Scp_DataObject;
			}
		}
	}

	// Scp の取得（ラベル指定）
	public static Scp GetData(ScpLabel id)
	{
		return m_ScpDataObject.Data.GetData(id);
	}

	// Scp の取得（文字列指定）
	public static Scp GetDataScp(string label_name)
	{
		return m_ScpDataObject.Data.GetData(label_name);
	}

	// SEFile の読み込み
	public static void LoadSEFile()
	{
		// SEFile is 50th, leaving 13 tables.
		if( m_SEFileDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_SEFileDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("SEFile_DB", typeof(SEFile_DataObject)) as SEFile_DataObject;
			}
		}
	}

	// SEFile の取得（ラベル指定）
	public static SEFile GetData(SEFileLabel id)
	{
		return m_SEFileDataObject.Data.GetData(id);
	}

	// SEFile の取得（文字列指定）
	public static SEFile GetDataSEFile(string label_name)
	{
		return m_SEFileDataObject.Data.GetData(label_name);
	}

	// SetColor の読み込み
	public static void LoadSetColor()
	{
		// SetColor is 51st.
		if( m_SetColorDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_SetColorDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("SetColor_DB", typeof(SetColor_DataObject)) as SetColor_DataObject;
			}
		}
	}

	// SetColor の取得（ラベル指定）
	public static SetColor GetData(SetColorLabel id)
	{
		return m_SetColorDataObject.Data.GetData(id);
	}

	// SetColor の取得（文字列指定）
	public static SetColor GetDataSetColor(string label_name)
	{
		return m_SetColorDataObject.Data.GetData(label_name);
	}

	// ShapeType の読み込み
	public static void LoadShapeType()
	{
		// ShapeType is 52nd.
		if( m_ShapeTypeDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_ShapeTypeDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("ShapeType_DB", typeof(ShapeType_DataObject)) as ShapeType_DataObject;
			}
		}
	}

	// ShapeType の取得（ラベル指定）
	public static ShapeType GetData(ShapeTypeLabel id)
	{
		return m_ShapeTypeDataObject.Data.GetData(id);
	}

	// ShapeType の取得（文字列指定）
	public static ShapeType GetDataShapeType(string label_name)
	{
		return m_ShapeTypeDataObject.Data.GetData(label_name);
	}

	// SkillInfoText の読み込み
	public static void LoadSkillInfoText()
	{
		// SkillInfoText is 53rd, the first of the three skill tables, followed by SkillType and
		// Skill.
		if( m_SkillInfoTextDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_SkillInfoTextDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("SkillInfoText_DB", typeof(SkillInfoText_DataObject)) as SkillInfoText_DataObject;
			}
		}
	}

	// SkillInfoText の取得（ラベル指定）
	public static SkillInfoText GetData(SkillInfoTextLabel id)
	{
		return m_SkillInfoTextDataObject.Data.GetData(id);
	}

	// SkillInfoText の取得（文字列指定）
	public static SkillInfoText GetDataSkillInfoText(string label_name)
	{
		return m_SkillInfoTextDataObject.Data.GetData(label_name);
	}

	// SkillType の読み込み
	public static void LoadSkillType()
	{
		// SkillType is 54th.
		if( m_SkillTypeDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_SkillTypeDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("SkillType_DB", typeof(SkillType_DataObject)) as SkillType_DataObject;
			}
		}
	}

	// SkillType の取得（ラベル指定）
	public static SkillType GetData(SkillTypeLabel id)
	{
		return m_SkillTypeDataObject.Data.GetData(id);
	}

	// SkillType の取得（文字列指定）
	public static SkillType GetDataSkillType(string label_name)
	{
		return m_SkillTypeDataObject.Data.GetData(label_name);
	}

	// Skill の読み込み
	public static void LoadSkill()
	{
		// Skill is 55th. Any GetData(SkillLabel) made before this point of LoadExcelData finds the
		// field null.
		if( m_SkillDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_SkillDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Skill_DB", typeof(Skill_DataObject)) as Skill_DataObject;
			}
		}
	}

	// Skill の取得（ラベル指定）
	public static Skill GetData(SkillLabel id)
	{
		return m_SkillDataObject.Data.GetData(id);
	}

	// Skill の取得（文字列指定）
	public static Skill GetDataSkill(string label_name)
	{
		return m_SkillDataObject.Data.GetData(label_name);
	}

	// Stage の読み込み
	public static void LoadStage()
	{
		// Stage is 56th.
		if( m_StageDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_StageDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("Stage_DB", typeof(Stage_DataObject)) as Stage_DataObject;
			}
		}
	}

	// Stage の取得（ラベル指定）
	public static Stage GetData(StageLabel id)
	{
		return m_StageDataObject.Data.GetData(id);
	}

	// Stage の取得（文字列指定）
	public static Stage GetDataStage(string label_name)
	{
		return m_StageDataObject.Data.GetData(label_name);
	}

	// State の読み込み
	public static void LoadState()
	{
		// State is 57th; Stage and State are separate assets even though their names differ by one
		// letter.
		if( m_StateDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_StateDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("State_DB", typeof(State_DataObject)) as State_DataObject;
			}
		}
	}

	// State の取得（ラベル指定）
	public static State GetData(StateLabel id)
	{
		return m_StateDataObject.Data.GetData(id);
	}

	// State の取得（文字列指定）
	public static State GetDataState(string label_name)
	{
		return m_StateDataObject.Data.GetData(label_name);
	}

	// SystemText の読み込み
	public static void LoadSystemText()
	{
		// SystemText is 58th, so any lookup of it has to wait until 58 of the 63 steps have run.
		if( m_SystemTextDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_SystemTextDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("SystemText_DB", typeof(SystemText_DataObject)) as SystemText_DataObject;
			}
		}
	}

	// SystemText の取得（ラベル指定）
	public static SystemText GetData(SystemTextLabel id)
	{
		return m_SystemTextDataObject.Data.GetData(id);
	}

	// SystemText の取得（文字列指定）
	public static SystemText GetDataSystemText(string label_name)
	{
		// This string lookup needs the same loaded field as the SystemTextLabel overload.
		return m_SystemTextDataObject.Data.GetData(label_name);
	}

	// TrophyPresent の読み込み
	public static void LoadTrophyPresent()
	{
		// TrophyPresent is 59th.
		if( m_TrophyPresentDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_TrophyPresentDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("TrophyPresent_DB", typeof(TrophyPresent_DataObject)) as TrophyPresent_DataObject;
			}
		}
	}

	// TrophyPresent の取得（ラベル指定）
	public static TrophyPresent GetData(TrophyPresentLabel id)
	{
		return m_TrophyPresentDataObject.Data.GetData(id);
	}

	// TrophyPresent の取得（文字列指定）
	public static TrophyPresent GetDataTrophyPresent(string label_name)
	{
		return m_TrophyPresentDataObject.Data.GetData(label_name);
	}

	// TrophyTable の読み込み
	public static void LoadTrophyTable()
	{
		// TrophyTable is 60th; it is a separate asset from PSTrophyTable, which loaded 43rd.
		if( m_TrophyTableDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_TrophyTableDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("TrophyTable_DB", typeof(TrophyTable_DataObject)) as TrophyTable_DataObject;
			}
		}
	}

	// TrophyTable の取得（ラベル指定）
	public static TrophyTable GetData(TrophyTableLabel id)
	{
		return m_TrophyTableDataObject.Data.GetData(id);
	}

	// TrophyTable の取得（文字列指定）
	public static TrophyTable GetDataTrophyTable(string label_name)
	{
		return m_TrophyTableDataObject.Data.GetData(label_name);
	}

	// WeaponModel の読み込み
	public static void LoadWeaponModel()
	{
		// WeaponModel is 61st.
		if( m_WeaponModelDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_WeaponModelDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("WeaponModel_DB", typeof(WeaponModel_DataObject)) as WeaponModel_DataObject;
			}
		}
	}

	// WeaponModel の取得（ラベル指定）
	public static WeaponModel GetData(WeaponModelLabel id)
	{
		return m_WeaponModelDataObject.Data.GetData(id);
	}

	// WeaponModel の取得（文字列指定）
	public static WeaponModel GetDataWeaponModel(string label_name)
	{
		return m_WeaponModelDataObject.Data.GetData(label_name);
	}

	// WorldMapPath の読み込み
	public static void LoadWorldMapPath()
	{
		// WorldMapPath is 62nd, the second to last table.
		if( m_WorldMapPathDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_WorldMapPathDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("WorldMapPath_DB", typeof(WorldMapPath_DataObject)) as WorldMapPath_DataObject;
			}
		}
	}

	// WorldMapPath の取得（ラベル指定）
	public static WorldMapPath GetData(WorldMapPathLabel id)
	{
		return m_WorldMapPathDataObject.Data.GetData(id);
	}

	// WorldMapPath の取得（文字列指定）
	public static WorldMapPath GetDataWorldMapPath(string label_name)
	{
		return m_WorldMapPathDataObject.Data.GetData(label_name);
	}

	// WorldMap の読み込み
	public static void LoadWorldMap()
	{
		// WorldMap is 63rd and last. Once this returns, LoadExcelData has one more callback and
		// possibly one more yield before m_Loaded is set.
		if( m_WorldMapDataObject == null ){
			if( StaticParam.isDefine("ASSET_BUNDLE_USE") ){
				m_WorldMapDataObject = lorriMex.AssetBundleSystemManager.GetAssetBundle("exceldb").LoadAsset("WorldMap_DB", typeof(WorldMap_DataObject)) as WorldMap_DataObject;
			}
		}
	}

	// WorldMap の取得（ラベル指定）
	public static WorldMap GetData(WorldMapLabel id)
	{
		// This is the same lookup pattern as every other table: the overload is chosen by
		// WorldMapLabel and the call throws while the field is null.
		return m_WorldMapDataObject.Data.GetData(id);
	}

	// WorldMap の取得（文字列指定）
	public static WorldMap GetDataWorldMap(string label_name)
	{
		// This is the last string variant, and like the rest it depends on LoadWorldMap having
		// assigned the field.
		return m_WorldMapDataObject.Data.GetData(label_name);
	}
}
