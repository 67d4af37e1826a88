/*
 * Per-unit battle data for a character, plus the lookups and small rule checks built on it. Almost
 * every method reads or writes the saved record s. The job-point rank-ups and the name, face and
 * image lookups read the data tables through ExcelDBController. The neighbour, height, move-cost
 * and shadow-stance checks query the battle map through Scene_Battle_Behaviour. LoadPlayer is a
 * coroutine that raises a loading flag, and GetLoadEnd reports false until it finishes and the
 * model itself reports loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using lorriMex;
using UnityEngine.Rendering.Universal;

public partial class CharaInfo
{
	/// <summary>
	/// Saved state of this unit: type, labels, position, direction, jobs, AI mode and flags. Most
	/// methods below branch on it.
	/// </summary>
	public SaveDataChara s = new SaveDataChara();

	/// <summary>
	/// Header only groups the fields that follow in the Unity Inspector; it has no effect at run
	/// time.
	/// </summary>
	[Header("▼ 戦闘用データ")]
	public List<CharaSkillInfo> AllSkillList = new List<CharaSkillInfo>(256);

	public List<SkillLabel> ActiveSkillList = new List<SkillLabel>(512);

	public List<SkillLabel> PassiveSkillList = new List<SkillLabel>(128);

	public List<RuneLabel> FuncRuneList = new List<RuneLabel>(32);

	public bool colorSetIgnore = true;

	public EasingLerpFloat easingLerpScpAlpha = new EasingLerpFloat();

	public EasingLerpFloat easingLerpScpRot = new EasingLerpFloat();

	public CharaDamageTest DamageAtk = new CharaDamageTest();

	public CharaDamageTest DamageDef = new CharaDamageTest();

	/// <summary>
	/// Both effect holders start with eEffectTargetType.NONE.
	/// </summary>
	public BattleEffectInfo DeadEffect = new BattleEffectInfo(eEffectTargetType.NONE);

	public List<BattleEffectInfo> SkillEffect = new List<BattleEffectInfo>();

	private Battle_ArrowPath m_ArrowPath = new Battle_ArrowPath();

	private BattleEffectInfo m_TrapEffect = new BattleEffectInfo(eEffectTargetType.NONE);

	private List<BattleDamageInfo> m_DamageList = new List<BattleDamageInfo>(32);

	private List<UIBattleDamage> m_ActiveDamage = new List<UIBattleDamage>(32);

	/// <summary>
	/// Two slots, created zeroed.
	/// </summary>
	private int[] m_JobCheck = new int[2];

	private List<Vector2Int> m_LenAtkList = new List<Vector2Int>(256);

	private List<Vector2Int> m_RangeAtkList = new List<Vector2Int>(64);

	private List<Vector2Int> m_LenDangerList = new List<Vector2Int>(512);

	private List<Vector2Int> m_LenDangerOutsideList = new List<Vector2Int>(512);

	private List<Vector2Int> m_LenItemList = new List<Vector2Int>(32);

	private List<Vector2Int> m_LenMoveList = new List<Vector2Int>(256);

	private List<Vector2Int> m_LenMoveOutsideList = new List<Vector2Int>(64);

	private List<Vector2Int> m_LenSkillList = new List<Vector2Int>(512);

	public EasingLerpFloat easingLerpDeadAlpha = new EasingLerpFloat();

	private float m_AnimationSpeed = 1f;

	private float m_RunSpeed_Normal = -1f;

	private float m_RunSpeed_Dying = -1f;

	private EasingLerpVector2 m_EasingLerpSway = new EasingLerpVector2();

	private Chara3D_AnimationParam m_AnimationParam = new Chara3D_AnimationParam();

	private eEquipIdle m_IdleType = eEquipIdle.NORMAL;

	private bool m_EventViewFlag = true;

	private Vector3 m_AddPosition = Vector3.zero;

	private EasingLerpFloat m_EasingLerpRot = new EasingLerpFloat();

	private List<Vector2Int> m_MoveList = new List<Vector2Int>();

	private List<eDirect> m_DirectList = new List<eDirect>();

	private List<Vector2Int> m_MovePointList = new List<Vector2Int>();

	/// <summary>
	/// Both arrays start with four null entries until something assigns them.
	/// </summary>
	public CharaEquipInfo[] TmpEquipInfo = new CharaEquipInfo[4];

	public CharaEquipInfo[] TmpEquipInfo2 = new CharaEquipInfo[4];

	/// <summary>
	/// Static, so every CharaInfo shares these two wait values; the private readonly values below
	/// are fixed per instance after construction.
	/// </summary>
	public static readonly float HEIGHT_JUMP_BEFOR_WAIT = 0.5f;

	public static readonly float HEIGHT_JUMP_AFTER_WAIT = 0.5f;

	private readonly float JUMP_WAIT_HEIGHT = 20f;

	private readonly float JUMP_HEIGHT_MAX = 70f;

	private readonly float JUMP_DELTA_TIME_SCALE_MIN = 0.3f;

	private readonly float JUMP_RATIO_MIN = 0.3f;

	private readonly float JUMP_HEIGHT_RATIO_SUB_FRAME = 0.065f;

	private readonly float JUMP_UP_PI_BASE = 1.5f;

	private readonly float JUMP_UP_PI_ADD_MAX = 0.7f;

	private readonly float JUMP_DOWN_PI_BASE = 0.3f;

	private readonly float JUMP_DOWN_PI_ADD_MAX = 0.4f;

	private List<Vector2Int> m_RangeItemList = new List<Vector2Int>(16);

	private List<Vector2Int> m_RangeSkillList = new List<Vector2Int>(32);

	/// <summary>
	/// True when the main or the sub job already holds enough JP to reach its next rank. It only
	/// checks; JpLvupMain and JpLvupSub apply the rank change. Non-players and units with the
	/// summon or elemental state always get false.
	/// </summary>
	public bool CheckJpLvup()
	{
		if (s.UType != eUType.PLAYE)
		{
			return false;
		}
		if (IsState(StateLabel.OTH_SUMMON_CHARA))
		{
			return false;
		}
		if (IsState(StateLabel.OTH_ELEMENTAL_CHARA))
		{
			return false;
		}
		JobLabel mainJob = GetMainJob();
		if (mainJob != JobLabel.NONE)
		{
			// The job row gives a JobRank row whose NextJp array is indexed by the current rank,
			// so NextJp[r] is the total JP needed to leave rank r.
			JobRank data = ExcelDBController.GetData(ExcelDBController.GetData(mainJob).JobRank);
			CharaJobInfo jobInfo = GetJobInfo(mainJob);
			// The Rank4 bound is tested first so NextJp is never read at index JOB_RANK_MAX.
			if (jobInfo.Rank4 < DF.JOB_RANK_MAX && jobInfo.Jp7 >= data.NextJp[jobInfo.Rank4])
			{
				return true;
			}
		}
		JobLabel subJob = GetSubJob();
		if (subJob != JobLabel.NONE)
		{
			JobRank data2 = ExcelDBController.GetData(ExcelDBController.GetData(subJob).JobRank);
			CharaJobInfo jobInfo2 = GetJobInfo(subJob);
			if (jobInfo2.Rank4 < DF.JOB_RANK_MAX && jobInfo2.Jp7 >= data2.NextJp[jobInfo2.Rank4])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Raises the main job's Rank4 as many times as its stored JP allows and returns true if at
	/// least one rank was gained. It has the same guards as CheckJpLvup.
	/// </summary>
	public bool JpLvupMain()
	{
		if (s.UType != eUType.PLAYE)
		{
			return false;
		}
		if (IsState(StateLabel.OTH_SUMMON_CHARA))
		{
			return false;
		}
		if (IsState(StateLabel.OTH_ELEMENTAL_CHARA))
		{
			return false;
		}
		JobLabel label = GetMainJob();
		if (label == JobLabel.NONE)
		{
			return false;
		}
		JobRank data = ExcelDBController.GetData(ExcelDBController.GetData(label).JobRank);
		CharaJobInfo jobInfo = GetJobInfo(label);
		bool result = false;
		// Loops so that one call can cover several ranks. Example with NextJp = 100, 250, 450 and
		// Jp7 = 260 from rank 0: 260 >= 100 gives rank 1, then 260-100 = 160 >= 150 gives rank 2,
		// then 260-250 = 10 < 200 stops.
		while (jobInfo.Rank4 < DF.JOB_RANK_MAX)
		{
			int prevJp = 0;
			int nextJp = 0;
			if (jobInfo.Rank4 > 0)
			{
				prevJp = data.NextJp[jobInfo.Rank4 - 1];
			}
			if (jobInfo.Rank4 < DF.JOB_RANK_MAX)
			{
				nextJp = data.NextJp[jobInfo.Rank4];
			}
			// Past and gap are both measured from the previous threshold, so the test comes to the
			// same thing as Jp7 >= NextJp[rank].
			int jpPast = jobInfo.Jp7 - prevJp;
			int jpGap = nextJp - prevJp;
			if (jpPast < jpGap)
			{
				break;
			}
			jobInfo.Rank4++;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Same rank-up loop as JpLvupMain, applied to the sub job.
	/// </summary>
	public bool JpLvupSub()
	{
		if (s.UType != eUType.PLAYE)
		{
			return false;
		}
		if (IsState(StateLabel.OTH_SUMMON_CHARA))
		{
			return false;
		}
		if (IsState(StateLabel.OTH_ELEMENTAL_CHARA))
		{
			return false;
		}
		JobLabel label = GetSubJob();
		if (label == JobLabel.NONE)
		{
			return false;
		}
		JobRank data = ExcelDBController.GetData(ExcelDBController.GetData(label).JobRank);
		CharaJobInfo jobInfo = GetJobInfo(label);
		bool result = false;
		while (jobInfo.Rank4 < DF.JOB_RANK_MAX)
		{
			int prevJp = 0;
			int nextJp = 0;
			if (jobInfo.Rank4 > 0)
			{
				prevJp = data.NextJp[jobInfo.Rank4 - 1];
			}
			if (jobInfo.Rank4 < DF.JOB_RANK_MAX)
			{
				nextJp = data.NextJp[jobInfo.Rank4];
			}
			int jpPast = jobInfo.Jp7 - prevJp;
			int jpGap = nextJp - prevJp;
			if (jpPast < jpGap)
			{
				break;
			}
			jobInfo.Rank4++;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Name priority: a custom SetName on a random-name unit, then the random-name table entry,
	/// then the player character row, then the enemy row.
	/// </summary>
	public rLanguageText GetCharaName()
	{
		if (s.RandomName != RandomNameLabel.NONE)
		{
			if (!string.IsNullOrEmpty(s.SetName))
			{
				// The same string is passed for both constructor arguments.
				return new rLanguageText(s.SetName, s.SetName);
			}
			return ExcelDBController.GetData(s.RandomName).CharaName;
		}
		if (s.UType == eUType.PLAYE)
		{
			return ExcelDBController.GetData(s.CLabel).CharaName;
		}
		return ExcelDBController.GetData(s.ELabel).EnemyName;
	}

	public FaithLabel GetFaithGod()
	{
		return s.FaithGodLabel;
	}

	/// <summary>
	/// A player counts as unique only when its character row names a model. Enemies are never
	/// unique.
	/// </summary>
	public bool IsUniqueUnit()
	{
		if (s.UType == eUType.PLAYE && ExcelDBController.GetData(s.CLabel).Model != CharaModelLabel.NONE)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Random-name units take their text from the random-name row. Unique players use the character
	/// row. Everyone else gets an empty text.
	/// </summary>
	public rLanguageText GetUnityInfoText()
	{
		if (s.RandomName != RandomNameLabel.NONE)
		{
			return ExcelDBController.GetData(s.RandomName).UnitInfoText;
		}
		if (s.UType == eUType.PLAYE && IsUniqueUnit())
		{
			return ExcelDBController.GetData(s.CLabel).UnitInfoText;
		}
		return new rLanguageText("");
	}

	/// <summary>
	/// Random-name players have no face of their own, so the face of their first job in s.JobLabel
	/// is used instead.
	/// </summary>
	public string GetFaceFileName()
	{
		if (s.UType == eUType.PLAYE)
		{
			if (s.RandomName != RandomNameLabel.NONE)
			{
				return ExcelDBController.GetData(s.JobLabel[0]).FaceImage;
			}
			return ExcelDBController.GetData(s.CLabel).FaceImage;
		}
		return ExcelDBController.GetData(s.ELabel).FaceImage;
	}

	public string GetFaceFilePath()
	{
		if (s.UType == eUType.PLAYE)
		{
			if (s.RandomName != RandomNameLabel.NONE)
			{
				return SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_FaceFile(s.JobLabel[0]);
			}
			return SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_FaceFile(s.CLabel);
		}
		return SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_FaceFile(s.ELabel);
	}

	/// <summary>
	/// Picks a background by tribe, with a _p suffix for players and _e for enemies. Any other
	/// tribe gets the none variant, and any other unit type gets none_p.
	/// </summary>
	public string GetFaceBGFileName()
	{
		if (s.UType == eUType.PLAYE)
		{
			Chara data = ExcelDBController.GetData(s.CLabel);
			if (data.CharaTribe == CharaTribeLabel.CAT)
			{
				return "UI_img_facebg_cat_p";
			}
			if (data.CharaTribe == CharaTribeLabel.DOG)
			{
				return "UI_img_facebg_dog_p";
			}
			if (data.CharaTribe == CharaTribeLabel.LIZ)
			{
				return "UI_img_facebg_liz_p";
			}
			return "UI_img_facebg_none_p";
		}
		if (s.UType == eUType.ENEMY)
		{
			Enemy data2 = ExcelDBController.GetData(s.ELabel);
			if (data2.CharaTribe == CharaTribeLabel.CAT)
			{
				return "UI_img_facebg_cat_e";
			}
			if (data2.CharaTribe == CharaTribeLabel.DOG)
			{
				return "UI_img_facebg_dog_e";
			}
			if (data2.CharaTribe == CharaTribeLabel.LIZ)
			{
				return "UI_img_facebg_liz_e";
			}
			return "UI_img_facebg_none_e";
		}
		return "UI_img_facebg_none_p";
	}

	/// <summary>
	/// For a unit that is neither player nor enemy it returns the plain neutral background name.
	/// </summary>
	public string GetFaceBGFilePath()
	{
		if (s.UType == eUType.PLAYE)
		{
			return SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_FaceBG(s.CLabel);
		}
		if (s.UType == eUType.ENEMY)
		{
			return SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_FaceBG(s.ELabel);
		}
		return "UI_img_facebg_none_p";
	}

	/// <summary>
	/// Unique players use their character image. Other players use the image of their current main
	/// job, so it changes when the job changes.
	/// </summary>
	public string GetActiveImageName()
	{
		if (s.UType == eUType.PLAYE)
		{
			if (IsUniqueUnit())
			{
				return ExcelDBController.GetData(s.CLabel).ActiveImage;
			}
			return ExcelDBController.GetData(GetMainJob()).ActiveImage;
		}
		return ExcelDBController.GetData(s.ELabel).ActiveImage;
	}

	public string GetActiveImagePath()
	{
		if (s.UType == eUType.PLAYE)
		{
			if (IsUniqueUnit())
			{
				return SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_ActiveImage(s.CLabel);
			}
			return SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_ActiveImage(GetMainJob());
		}
		return SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_ActiveImage(s.ELabel);
	}

	/// <summary>
	/// True only for another unit of the same side standing on the map at (x, y). Off-map tiles,
	/// empty tiles, the unit itself and units not in the MAP battle state all return false.
	/// </summary>
	public bool CheckPlayerChara(int x, int y)
	{
		MapInfo mapData = Scene_Battle_Behaviour.R.battle.GetMapData(x, y);
		if (mapData == null)
		{
			return false;
		}
		CharaInfo charaInfo = mapData.GetCharaInfo(true);
		if (charaInfo == null)
		{
			return false;
		}
		if (charaInfo.s.UType != s.UType)
		{
			return false;
		}
		if (charaInfo == this)
		{
			return false;
		}
		if (charaInfo.s.BattleFlag != eBattleChara.MAP)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Mirror of CheckPlayerChara: same checks, but the unit must be on the opposite side.
	/// </summary>
	public bool CheckEnemyChara(int x, int y)
	{
		MapInfo mapData = Scene_Battle_Behaviour.R.battle.GetMapData(x, y);
		if (mapData == null)
		{
			return false;
		}
		CharaInfo charaInfo = mapData.GetCharaInfo(true);
		if (charaInfo == null)
		{
			return false;
		}
		if (charaInfo.s.UType == s.UType)
		{
			return false;
		}
		if (charaInfo == this)
		{
			return false;
		}
		if (charaInfo.s.BattleFlag != eBattleChara.MAP)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Clears state entries 0 through 211 one by one with DelStateParam, leaving 144 to 147
	/// untouched.
	/// </summary>
	public void ResetStatus(bool Gats = false)
	{
		for (int i = 0; i < 212; i++)
		{
			if (i != 144 && i != 145 && i != 146 && i != 147)
			{
				DelStateParam((StateLabel)i);
			}
		}
	}

	/// <summary>
	/// Turns a watching AI into its active form: KOTEIKANSHI becomes KOTEIKANSHI_ACTIVE and KANSHI
	/// becomes ACTIVE. Other modes are left as they are.
	/// </summary>
	public void SetGroupActive()
	{
		if (s.MmeAIType == eAIType.KOTEIKANSHI)
		{
			s.MmeAIType = eAIType.KOTEIKANSHI_ACTIVE;
		}
		else if (s.MmeAIType == eAIType.KANSHI)
		{
			s.MmeAIType = eAIType.ACTIVE;
		}
		// Group 0 stops the wake-up from spreading; any other group number wakes every enemy in
		// that group that is on the map.
		if (s.GmpAIGroup == 0)
		{
			return;
		}
		for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.EnemyList.Count; i++)
		{
			CharaInfo charaInfo = SingletonMonoBehaviour<GlobalParam>.I.EnemyList[i];
			if (charaInfo.s.BattleFlag == eBattleChara.MAP && Scene_Battle_Behaviour.R.battle.GetMapData(charaInfo) != null && s.GmpAIGroup == charaInfo.s.GmpAIGroup)
			{
				if (charaInfo.s.MmeAIType == eAIType.KOTEIKANSHI)
				{
					charaInfo.s.MmeAIType = eAIType.KOTEIKANSHI_ACTIVE;
				}
				else if (charaInfo.s.MmeAIType == eAIType.KANSHI)
				{
					charaInfo.s.MmeAIType = eAIType.ACTIVE;
				}
			}
		}
	}

	/// <summary>
	/// Wakes a watching enemy once any visible player on the map comes within its Act_Range by grid
	/// distance.
	/// </summary>
	public void ChangeRangeActive()
	{
		if (s.UType != eUType.ENEMY)
		{
			return;
		}
		if (s.BattleFlag != eBattleChara.MAP)
		{
			return;
		}
		if (s.MmeAIType == eAIType.KANSHI || s.MmeAIType == eAIType.KOTEIKANSHI)
		{
			Enemy data = ExcelDBController.GetData(s.ELabel);
			for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Count; i++)
			{
				CharaInfo charaInfo = SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList[i];
				// Players with BUF_HIDE are skipped, so a hidden player never triggers the
				// wake-up.
				if (charaInfo != null && charaInfo.s.BattleFlag == eBattleChara.MAP && Scene_Battle_Behaviour.R.battle.GetMapData(charaInfo) != null && (charaInfo == null || !charaInfo.IsState(StateLabel.BUF_HIDE)))
				{
					int num = s.PosX - charaInfo.s.PosX;
					if (num < 0)
					{
						num = -num;
					}
					int num2 = s.PosY - charaInfo.s.PosY;
					if (num2 < 0)
					{
						num2 = -num2;
					}
					// Distance is |dx| + |dy|. Enemy at (5,5) and player at (7,4) gives 2 + 1 = 3,
					// which wakes the enemy when Act_Range is 3 or more.
					if (num + num2 <= data.Act_Range)
					{
						SetGroupActive();
						// One player in range is enough, because SetGroupActive already wakes the
						// whole group.
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Highest HeightTop10 over every tile the unit covers, centred on pMap. A null pMap gives 0,
	/// and a 1x1 unit just returns its own tile.
	/// </summary>
	public int GetMapHeightTop10(MapInfo pMap)
	{
		if (pMap == null)
		{
			return 0;
		}
		eCharaSize eCharaSize = (eCharaSize)GetParam(eCharaParam.CHARA_SIZE, null, false);
		if (eCharaSize == eCharaSize.S1x1)
		{
			return pMap.HeightTop10;
		}
		int x = pMap.x;
		int y = pMap.y;
		int num = pMap.HeightTop10;
		// A 3x3 unit covers the centre tile and all eight neighbours. Neighbours that fall off the
		// map come back null and are skipped.
		if (eCharaSize == eCharaSize.S3x3)
		{
			MapInfo mapData = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y + 1);
			MapInfo mapData2 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y);
			MapInfo mapData3 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y - 1);
			MapInfo mapData4 = Scene_Battle_Behaviour.R.battle.GetMapData(x, y + 1);
			MapInfo mapData5 = Scene_Battle_Behaviour.R.battle.GetMapData(x, y - 1);
			MapInfo mapData6 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y + 1);
			MapInfo mapData7 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y);
			MapInfo mapData8 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y - 1);
			if (mapData != null && num < mapData.HeightTop10)
			{
				num = mapData.HeightTop10;
			}
			if (mapData2 != null && num < mapData2.HeightTop10)
			{
				num = mapData2.HeightTop10;
			}
			if (mapData3 != null && num < mapData3.HeightTop10)
			{
				num = mapData3.HeightTop10;
			}
			if (mapData4 != null && num < mapData4.HeightTop10)
			{
				num = mapData4.HeightTop10;
			}
			if (mapData5 != null && num < mapData5.HeightTop10)
			{
				num = mapData5.HeightTop10;
			}
			if (mapData6 != null && num < mapData6.HeightTop10)
			{
				num = mapData6.HeightTop10;
			}
			if (mapData7 != null && num < mapData7.HeightTop10)
			{
				num = mapData7.HeightTop10;
			}
			if (mapData8 != null && num < mapData8.HeightTop10)
			{
				num = mapData8.HeightTop10;
			}
		}
		else if (eCharaSize == eCharaSize.S3x1)
		{
			MapInfo mapData9 = null;
			MapInfo mapData10 = null;
			if (s.Direct == eDirect.U || s.Direct == eDirect.D)
			{
				mapData9 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y);
				mapData10 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y);
			}
			if (s.Direct == eDirect.L || s.Direct == eDirect.R)
			{
				mapData9 = Scene_Battle_Behaviour.R.battle.GetMapData(x, y + 1);
				mapData10 = Scene_Battle_Behaviour.R.battle.GetMapData(x, y - 1);
			}
			if (mapData9 != null && num < mapData9.HeightTop10)
			{
				num = mapData9.HeightTop10;
			}
			if (mapData10 != null && num < mapData10.HeightTop10)
			{
				num = mapData10.HeightTop10;
			}
		}
		else if (eCharaSize == eCharaSize.S1x3)
		{
			MapInfo mapData11 = null;
			MapInfo mapData12 = null;
			if (s.Direct == eDirect.U || s.Direct == eDirect.D)
			{
				mapData11 = Scene_Battle_Behaviour.R.battle.GetMapData(x, y + 1);
				mapData12 = Scene_Battle_Behaviour.R.battle.GetMapData(x, y - 1);
			}
			if (s.Direct == eDirect.L || s.Direct == eDirect.R)
			{
				mapData11 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y);
				mapData12 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y);
			}
			if (mapData11 != null && num < mapData11.HeightTop10)
			{
				num = mapData11.HeightTop10;
			}
			if (mapData12 != null && num < mapData12.HeightTop10)
			{
				num = mapData12.HeightTop10;
			}
		}
		return num;
	}

	/// <summary>
	/// Same footprint rules as GetMapHeightTop10, but keeps the smallest HeightTop10 found instead
	/// of the largest.
	/// </summary>
	public int GetMapHeightBottom10(MapInfo pMap)
	{
		if (pMap == null)
		{
			return 0;
		}
		eCharaSize eCharaSize = (eCharaSize)GetParam(eCharaParam.CHARA_SIZE, null, false);
		if (eCharaSize == eCharaSize.S1x1)
		{
			return pMap.HeightTop10;
		}
		int x = pMap.x;
		int y = pMap.y;
		int num = pMap.HeightTop10;
		if (eCharaSize == eCharaSize.S3x3)
		{
			MapInfo mapData = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y + 1);
			MapInfo mapData2 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y);
			MapInfo mapData3 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y - 1);
			MapInfo mapData4 = Scene_Battle_Behaviour.R.battle.GetMapData(x, y + 1);
			MapInfo mapData5 = Scene_Battle_Behaviour.R.battle.GetMapData(x, y - 1);
			MapInfo mapData6 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y + 1);
			MapInfo mapData7 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y);
			MapInfo mapData8 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y - 1);
			if (mapData != null && num > mapData.HeightTop10)
			{
				num = mapData.HeightTop10;
			}
			if (mapData2 != null && num > mapData2.HeightTop10)
			{
				num = mapData2.HeightTop10;
			}
			if (mapData3 != null && num > mapData3.HeightTop10)
			{
				num = mapData3.HeightTop10;
			}
			if (mapData4 != null && num > mapData4.HeightTop10)
			{
				num = mapData4.HeightTop10;
			}
			if (mapData5 != null && num > mapData5.HeightTop10)
			{
				num = mapData5.HeightTop10;
			}
			if (mapData6 != null && num > mapData6.HeightTop10)
			{
				num = mapData6.HeightTop10;
			}
			if (mapData7 != null && num > mapData7.HeightTop10)
			{
				num = mapData7.HeightTop10;
			}
			if (mapData8 != null && num > mapData8.HeightTop10)
			{
				num = mapData8.HeightTop10;
			}
		}
		else if (eCharaSize == eCharaSize.S3x1)
		{
			MapInfo mapData9 = null;
			MapInfo mapData10 = null;
			if (s.Direct == eDirect.U || s.Direct == eDirect.D)
			{
				mapData9 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y);
				mapData10 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y);
			}
			if (s.Direct == eDirect.L || s.Direct == eDirect.R)
			{
				mapData9 = Scene_Battle_Behaviour.R.battle.GetMapData(x, y + 1);
				mapData10 = Scene_Battle_Behaviour.R.battle.GetMapData(x, y - 1);
			}
			if (mapData9 != null && num > mapData9.HeightTop10)
			{
				num = mapData9.HeightTop10;
			}
			if (mapData10 != null && num > mapData10.HeightTop10)
			{
				num = mapData10.HeightTop10;
			}
		}
		else if (eCharaSize == eCharaSize.S1x3)
		{
			MapInfo mapData11 = null;
			MapInfo mapData12 = null;
			if (s.Direct == eDirect.U || s.Direct == eDirect.D)
			{
				mapData11 = Scene_Battle_Behaviour.R.battle.GetMapData(x, y + 1);
				mapData12 = Scene_Battle_Behaviour.R.battle.GetMapData(x, y - 1);
			}
			if (s.Direct == eDirect.L || s.Direct == eDirect.R)
			{
				mapData11 = Scene_Battle_Behaviour.R.battle.GetMapData(x + 1, y);
				mapData12 = Scene_Battle_Behaviour.R.battle.GetMapData(x - 1, y);
			}
			if (mapData11 != null && num > mapData11.HeightTop10)
			{
				num = mapData11.HeightTop10;
			}
			if (mapData12 != null && num > mapData12.HeightTop10)
			{
				num = mapData12.HeightTop10;
			}
		}
		return num;
	}

	/// <summary>
	/// Cost for this unit to enter pMap. The move type indexes the chip's MoveCost array at
	/// position value minus 1, and NONE is treated as LAND.
	/// </summary>
	public float GetMoveCost(MapInfo pMap)
	{
		if (pMap == null || pMap.pMapChip == null)
		{
			// The same -1 is returned for a missing tile, a missing chip, or a cost of zero or
			// less, so callers cannot tell these cases apart.
			return -1f;
		}
		eMoveType eMoveType = (eMoveType)GetParam(eCharaParam.MOVE_TYPE, null, false);
		if (eMoveType == eMoveType.NONE)
		{
			eMoveType = eMoveType.LAND;
		}
		if (pMap.pMapChip.MoveCost[(int)eMoveType - 1] > 0)
		{
			return pMap.pMapChip.MoveCost[(int)eMoveType - 1];
		}
		return -1f;
	}

	public EffectLabel GetAttackEffect()
	{
		return m_HitEffect;
	}

	/// <summary>
	/// Integer formula (Lv/5 + 1) * JobRankPoint * 50 + 200. For example, Lv 12 with JobRankPoint 3
	/// gives (2 + 1) * 3 * 50 + 200 = 650.
	/// </summary>
	public int GetCharaAddMoney()
	{
		GetJobInfo(s.JobLabel[0]);
		return (s.Lv / 5 + 1) * s.JobRankPoint * 50 + 200;
	}

	/// <summary>
	/// Always marks the unit as a player. Only when initialize is true does it reset the battle
	/// state, and the model's status icons, font canvas and state effects are cleared whenever a
	/// model exists.
	/// </summary>
	public void InitPlayer(eDirect Direct, bool initialize)
	{
		s.UType = eUType.PLAYE;
		if (initialize)
		{
			// -1, -1 keeps the unit off any map tile until it is placed.
			s.PosX = -1;
			s.PosY = -1;
			s.BattleFlag = eBattleChara.MAP;
			s.FuncNum = 0;
			s.Hate = 0;
			// Hate starts at 0 unless the unit has the SKILL_563 passive, in which case it starts
			// at that skill's A parameter.
			if (IsPassiveSkillToEquip(SkillLabel.SKILL_563_OTHER_TARGET))
			{
				s.Hate = GetSkillParamA(SkillLabel.SKILL_563_OTHER_TARGET);
			}
			s.FuncActv = true;
			s.FuncMove = true;
			s.DeadFlag = false;
			s.Direct = Direct;
			s.WaitBonusNum = 0;
			s.Boost = false;
			s.SummonNum = 0;
			for (int i = 0; i < s.Status.Count; i++)
			{
				s.Status[i].Initialize();
			}
			// Nine CharaFlag entries are cleared.
			for (int j = 0; j < 9; j++)
			{
				s.CharaFlag[j] = 0;
			}
		}
		if (Model != null)
		{
			Model.statusIconController.SetDisable();
			Model.canvasFont.SetDisable();
			Model.ClearStateEffect();
		}
	}

	/// <summary>
	/// False while LoadPlayer is running or before a model exists; after that the model's own load
	/// state decides.
	/// </summary>
	public bool GetLoadEnd()
	{
		if (m_IsLoad)
		{
			return false;
		}
		if (Model == null)
		{
			return false;
		}
		return Model.GetLoadEnd();
	}

	/// <summary>
	/// The flag is raised before the first yield so that GetLoadEnd stays false for the whole load.
	/// Attack type, direction and animation are set only after CreateMapModel has finished. With
	/// view_update false the unit is loaded but not shown, placed or given an HP bar.
	/// </summary>
	public IEnumerator LoadPlayer(Vector3 model_pos, bool view_update = true)
	{
		m_IsLoad = true;
		yield return CreateMapModel(model_pos);
		SetAttackType(AnimeTypeLabel.EQUIP_ATTACK1, hit_effect: true);
		SetDirect(s.Direct, model_rotation: true);
		SetAnime(eAnimatorTrigger.TriggerAnimChange, 0, 0);
		if (view_update)
		{
			SetMapCharaActive(flag: true);
			SetPositionModel(Scene_Battle_Behaviour.R.battle.GetMapPosition(this));
			HpBarSetActive(flag: true);
			HpBarDrawMap(-1);
		}
		m_IsLoad = false;
	}

	/// <summary>
	/// Counts consecutive waits from 0 up to a cap of 4. Non-players, or units missing either
	/// FuncActv or FuncMove, lose the flag, which resets the count to 0. Example: 3 becomes 4, and
	/// 4 stays 4.
	/// </summary>
	public void SetWaitBonus()
	{
		if (s.UType != eUType.PLAYE)
		{
			s.WaitBonusFlag = false;
		}
		if (!s.FuncActv || !s.FuncMove)
		{
			s.WaitBonusFlag = false;
		}
		if (!s.WaitBonusFlag)
		{
			s.WaitBonusNum = 0;
		}
		else if (s.WaitBonusNum < 4)
		{
			s.WaitBonusNum++;
		}
	}

	/// <summary>
	/// With BUF_SHADOW_STANCE active and the target at most one tile away, finds the tile offset
	/// from the target by its facing. U gives (0,-1), D gives (0,1), L gives (1,0) and R gives
	/// (-1,0). It returns that tile if this unit can stop there, and null otherwise.
	/// </summary>
	public MapInfo SodeCheck(CharaInfo pTarget)
	{
		if (!IsState(StateLabel.BUF_SHADOW_STANCE))
		{
			return null;
		}
		int num = pTarget.s.PosX - s.PosX;
		int num2 = pTarget.s.PosY - s.PosY;
		if (num < 0)
		{
			num = -num;
		}
		if (num2 < 0)
		{
			num2 = -num2;
		}
		// The sum is 0 when both units share a tile, which also passes this check.
		if (num + num2 > 1)
		{
			return null;
		}
		int num3 = 0;
		int num4 = 0;
		if (pTarget.s.Direct == eDirect.U)
		{
			num3 = 0;
			num4 = -1;
		}
		if (pTarget.s.Direct == eDirect.D)
		{
			num3 = 0;
			num4 = 1;
		}
		if (pTarget.s.Direct == eDirect.L)
		{
			num3 = 1;
			num4 = 0;
		}
		if (pTarget.s.Direct == eDirect.R)
		{
			num3 = -1;
			num4 = 0;
		}
		// Already on the destination tile, so there is nothing to move.
		if (s.PosX == pTarget.s.PosX + num3 && s.PosY == pTarget.s.PosY + num4)
		{
			return null;
		}
		MapInfo mapData = Scene_Battle_Behaviour.R.battle.GetMapData(pTarget.s.PosX + num3, pTarget.s.PosY + num4);
		eMoveType pMoveType = (eMoveType)GetParam(eCharaParam.MOVE_TYPE, null, false);
		eCharaSize pCharaSize = (eCharaSize)GetParam(eCharaParam.CHARA_SIZE, null, false);
		// Uses this unit's own size and move type, so a large unit needs its whole footprint to
		// fit at the destination.
		if (!CheckLenMoveStopCheckSet(pTarget.s.PosX + num3, pTarget.s.PosY + num4, pCharaSize, pMoveType))
		{
			return null;
		}
		return mapData;
	}

	/// <summary>
	/// Moves this unit onto the tile found by SodeCheck and updates the view; it does nothing when
	/// SodeCheck returns null.
	/// </summary>
	public void Sode(CharaInfo pTarget)
	{
		MapInfo mapInfo = SodeCheck(pTarget);
		if (mapInfo != null)
		{
			Scene_Battle_Behaviour.R.battle.SetMapChara(this, mapInfo.x, mapInfo.y, set_view: true);
		}
	}

	/// <summary>
	/// True while FuncNum has not passed num.
	/// </summary>
	public bool GetFuncActive(int num)
	{
		return s.FuncNum <= num;
	}

	/// <summary>
	/// Ready to act only if FuncNum &lt;= FuncMax - 1, with no paralysis, no TimeShift, HP above 0,
	/// summon type other than 1, and the unit on the map or dead. Example: FuncMax 2 allows FuncNum
	/// 0 or 1.
	/// </summary>
	public bool GetFuncEnable()
	{
		if (!GetFuncActive(s.FuncMax - 1))
		{
			return false;
		}
		if (IsState(StateLabel.BAD_PARALYZE))
		{
			return false;
		}
		if (TimeShift)
		{
			return false;
		}
		if (s.HpNow <= 0)
		{
			return false;
		}
		if (GetParam(eCharaParam.SUMMON_TYPE, null, false) == 1)
		{
			return false;
		}
		if (s.BattleFlag != eBattleChara.MAP && s.BattleFlag != eBattleChara.DEAD)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// AI takes over for a charmed unit of either side, for enemies unless the ENEMY_PLAING debug
	/// setting is on, and for everyone while the global aiFunc is set.
	/// </summary>
	public bool GetAIFunc()
	{
		if (IsState(StateLabel.OTH_CHRM))
		{
			return true;
		}
		if (s.UType == eUType.ENEMY && !StaticParam.GetDebugEnable(eDebugSave.ENEMY_PLAING))
		{
			return true;
		}
		if (SingletonMonoBehaviour<GlobalParam>.I.aiFunc)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Maps a resistance value to a label. Below 50 gives WEAK2, 50 to 99 gives WEAK1, exactly 100
	/// gives none, 101 to 150 gives STRONG1, 151 to 200 gives STRONG2, and above 200 gives STRONG3.
	/// For example, 120 gives STRONG1.
	/// </summary>
	public SystemTextLabel GetAddRegiLabel(eCharaParam regi_type)
	{
		int param = GetParam(regi_type, null, false);
		if (param < 50 && param < 50)
		{
			return SystemTextLabel.TXT_SD_TOP_WEAK2;
		}
		if (param < 100 && param >= 50)
		{
			return SystemTextLabel.TXT_SD_TOP_WEAK1;
		}
		if (param == 100 && param == 100)
		{
			return SystemTextLabel.NONE;
		}
		if (param > 100 && param <= 150)
		{
			return SystemTextLabel.TXT_SD_TOP_STRONG1;
		}
		if (param > 150 && param <= 200)
		{
			return SystemTextLabel.TXT_SD_TOP_STRONG2;
		}
		if (param > 200 && param > 200)
		{
			return SystemTextLabel.TXT_SD_TOP_STRONG3;
		}
		return SystemTextLabel.NONE;
	}

	/// <summary>
	/// The character label is checked before the enemy label, so a unit that has both uses the
	/// character bust-up.
	/// </summary>
	public BustupLabel GetBustupLabel()
	{
		if (s.CLabel != CharaLabel.NONE)
		{
			return ExcelDBController.GetData(s.CLabel).BustupImage;
		}
		if (s.ELabel != EnemyLabel.NONE)
		{
			return ExcelDBController.GetData(s.ELabel).BustupImage;
		}
		return BustupLabel.NONE;
	}

	/// <summary>
	/// Steps of a unit's move sequence; MAX equals 7, one more than the last step MOVE_NEXT.
	/// </summary>
	public enum eMoveSeq
	{
		NONE = 0,
		MOVE = 1,
		MOVE_END = 2,
		DAMAGE = 3,
		DAMAGE_WAIT = 4,
		DEAD = 5,
		MOVE_NEXT = 6,
		MAX = 7
	}
}
