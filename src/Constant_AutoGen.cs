/// <summary>
/// Declares plain integer enums for trophies, weapon models, world maps and paths, and for AI,
/// battle, camera, character, damage, debug, equipment, input and other game values. Members count
/// up by one from the first explicit value; eDebugSave.MAX is the one exception. Many enums reserve
/// 0 for NONE or ALL and end with Num or MAX, so the closing member is the number of real entries
/// plus one. Where 0 is a real entry, the closing member equals the count. In this enum, DS01_01 is
/// 1, DS15_05 is 51, CS01_01 is 52, CS15_05 is 102 and Num is 103.
/// </summary>
public enum TrophyPresentLabel
{
 NONE = 0,
 TROPHY_PRESENT_DS01_01 = 1,
 TROPHY_PRESENT_DS01_02,
 TROPHY_PRESENT_DS01_03,
 TROPHY_PRESENT_DS01_04,
 TROPHY_PRESENT_DS01_05,
 TROPHY_PRESENT_DS02_01,
 TROPHY_PRESENT_DS02_02,
 TROPHY_PRESENT_DS02_03,
 TROPHY_PRESENT_DS02_04,
 TROPHY_PRESENT_DS02_05,
 TROPHY_PRESENT_DS03_01,
 TROPHY_PRESENT_DS03_02,
 TROPHY_PRESENT_DS03_03,
 TROPHY_PRESENT_DS03_04,
 TROPHY_PRESENT_DS03_05,
 TROPHY_PRESENT_DS04_01,
 TROPHY_PRESENT_DS04_02,
 TROPHY_PRESENT_DS04_03,
 TROPHY_PRESENT_DS04_04,
 TROPHY_PRESENT_DS04_05,
 TROPHY_PRESENT_DS05_01,
 TROPHY_PRESENT_DS05_02,
 TROPHY_PRESENT_DS05_03,
 TROPHY_PRESENT_DS05_04,
 TROPHY_PRESENT_DS05_05,
 TROPHY_PRESENT_DS06_01,
 TROPHY_PRESENT_DS06_02,
 TROPHY_PRESENT_DS06_03,
 TROPHY_PRESENT_DS07_01,
 TROPHY_PRESENT_DS08_01,
 TROPHY_PRESENT_DS09_01,
 TROPHY_PRESENT_DS10_01,
 TROPHY_PRESENT_DS11_01,
 TROPHY_PRESENT_DS11_02,
 TROPHY_PRESENT_DS11_03,
 TROPHY_PRESENT_DS12_01,
 TROPHY_PRESENT_DS12_02,
 TROPHY_PRESENT_DS12_03,
 TROPHY_PRESENT_DS13_01,
 TROPHY_PRESENT_DS13_02,
 TROPHY_PRESENT_DS13_03,
 TROPHY_PRESENT_DS14_01,
 TROPHY_PRESENT_DS14_02,
 TROPHY_PRESENT_DS14_03,
 TROPHY_PRESENT_DS14_04,
 TROPHY_PRESENT_DS14_05,
 TROPHY_PRESENT_DS15_01,
 TROPHY_PRESENT_DS15_02,
 TROPHY_PRESENT_DS15_03,
 TROPHY_PRESENT_DS15_04,
 TROPHY_PRESENT_DS15_05,
 TROPHY_PRESENT_CS01_01,
 TROPHY_PRESENT_CS01_02,
 TROPHY_PRESENT_CS01_03,
 TROPHY_PRESENT_CS01_04,
 TROPHY_PRESENT_CS01_05,
 TROPHY_PRESENT_CS02_01,
 TROPHY_PRESENT_CS02_02,
 TROPHY_PRESENT_CS02_03,
 TROPHY_PRESENT_CS02_04,
 TROPHY_PRESENT_CS02_05,
 TROPHY_PRESENT_CS03_01,
 TROPHY_PRESENT_CS03_02,
 TROPHY_PRESENT_CS03_03,
 TROPHY_PRESENT_CS03_04,
 TROPHY_PRESENT_CS03_05,
 TROPHY_PRESENT_CS04_01,
 TROPHY_PRESENT_CS04_02,
 TROPHY_PRESENT_CS04_03,
 TROPHY_PRESENT_CS04_04,
 TROPHY_PRESENT_CS04_05,
 TROPHY_PRESENT_CS05_01,
 TROPHY_PRESENT_CS05_02,
 TROPHY_PRESENT_CS05_03,
 TROPHY_PRESENT_CS05_04,
 TROPHY_PRESENT_CS05_05,
 TROPHY_PRESENT_CS06_01,
 TROPHY_PRESENT_CS06_02,
 TROPHY_PRESENT_CS06_03,
 TROPHY_PRESENT_CS07_01,
 TROPHY_PRESENT_CS08_01,
 TROPHY_PRESENT_CS09_01,
 TROPHY_PRESENT_CS10_01,
 TROPHY_PRESENT_CS11_01,
 TROPHY_PRESENT_CS11_02,
 TROPHY_PRESENT_CS11_03,
 TROPHY_PRESENT_CS12_01,
 TROPHY_PRESENT_CS12_02,
 TROPHY_PRESENT_CS12_03,
 TROPHY_PRESENT_CS13_01,
 TROPHY_PRESENT_CS13_02,
 TROPHY_PRESENT_CS13_03,
 TROPHY_PRESENT_CS14_01,
 TROPHY_PRESENT_CS14_02,
 TROPHY_PRESENT_CS14_03,
 TROPHY_PRESENT_CS14_04,
 TROPHY_PRESENT_CS14_05,
 TROPHY_PRESENT_CS15_01,
 TROPHY_PRESENT_CS15_02,
 TROPHY_PRESENT_CS15_03,
 TROPHY_PRESENT_CS15_04,
 TROPHY_PRESENT_CS15_05,
 Num,
}
/// <summary>
/// Holds one table per DS and CS group. The values are DS01 = 1 through DS15 = 15, then CS01 = 16
/// through CS15 = 30, and Num is 31.
/// </summary>
public enum TrophyTableLabel
{
 NONE = 0,
 TROPHY_TABLE_DS01 = 1,
 TROPHY_TABLE_DS02,
 TROPHY_TABLE_DS03,
 TROPHY_TABLE_DS04,
 TROPHY_TABLE_DS05,
 TROPHY_TABLE_DS06,
 TROPHY_TABLE_DS07,
 TROPHY_TABLE_DS08,
 TROPHY_TABLE_DS09,
 TROPHY_TABLE_DS10,
 TROPHY_TABLE_DS11,
 TROPHY_TABLE_DS12,
 TROPHY_TABLE_DS13,
 TROPHY_TABLE_DS14,
 TROPHY_TABLE_DS15,
 /// <summary>
 /// CS tables continue straight after DS15, so a CS table's value is its name number plus 15. For
 /// example, CS03 is 18.
 /// </summary>
 TROPHY_TABLE_CS01,
 TROPHY_TABLE_CS02,
 TROPHY_TABLE_CS03,
 TROPHY_TABLE_CS04,
 TROPHY_TABLE_CS05,
 TROPHY_TABLE_CS06,
 TROPHY_TABLE_CS07,
 TROPHY_TABLE_CS08,
 TROPHY_TABLE_CS09,
 TROPHY_TABLE_CS10,
 TROPHY_TABLE_CS11,
 TROPHY_TABLE_CS12,
 TROPHY_TABLE_CS13,
 TROPHY_TABLE_CS14,
 TROPHY_TABLE_CS15,
 Num,
}
/// <summary>
/// Ten weapon families of twelve models each fill values 1 to 120, and Num is 121. A family's first
/// model sits at 12 times the family's position plus 1. For example, STAFF_301 is the fourth
/// family, so its value is 12 × 3 + 1 = 37.
/// </summary>
public enum WeaponModelLabel
{
 NONE = 0,
 WMODEL_KNIFE_001 = 1,
 WMODEL_KNIFE_002,
 WMODEL_KNIFE_003,
 WMODEL_KNIFE_004,
 WMODEL_KNIFE_005,
 WMODEL_KNIFE_006,
 WMODEL_KNIFE_007,
 WMODEL_KNIFE_008,
 WMODEL_KNIFE_009,
 WMODEL_KNIFE_010,
 WMODEL_KNIFE_011,
 WMODEL_KNIFE_012,
 /// <summary>
 /// The digits in the name are not the value: ONESWORD_101 is 13, following KNIFE_012 at 12.
 /// </summary>
 WMODEL_ONESWORD_101,
 WMODEL_ONESWORD_102,
 WMODEL_ONESWORD_103,
 WMODEL_ONESWORD_104,
 WMODEL_ONESWORD_105,
 WMODEL_ONESWORD_106,
 WMODEL_ONESWORD_107,
 WMODEL_ONESWORD_108,
 WMODEL_ONESWORD_109,
 WMODEL_ONESWORD_110,
 WMODEL_ONESWORD_111,
 WMODEL_ONESWORD_112,
 WMODEL_TWOSWORD_201,
 WMODEL_TWOSWORD_202,
 WMODEL_TWOSWORD_203,
 WMODEL_TWOSWORD_204,
 WMODEL_TWOSWORD_205,
 WMODEL_TWOSWORD_206,
 WMODEL_TWOSWORD_207,
 WMODEL_TWOSWORD_208,
 WMODEL_TWOSWORD_209,
 WMODEL_TWOSWORD_210,
 WMODEL_TWOSWORD_211,
 WMODEL_TWOSWORD_212,
 WMODEL_STAFF_301,
 WMODEL_STAFF_302,
 WMODEL_STAFF_303,
 WMODEL_STAFF_304,
 WMODEL_STAFF_305,
 WMODEL_STAFF_306,
 WMODEL_STAFF_307,
 WMODEL_STAFF_308,
 WMODEL_STAFF_309,
 WMODEL_STAFF_310,
 WMODEL_STAFF_311,
 WMODEL_STAFF_312,
 WMODEL_MACE_401,
 WMODEL_MACE_402,
 WMODEL_MACE_403,
 WMODEL_MACE_404,
 WMODEL_MACE_405,
 WMODEL_MACE_406,
 WMODEL_MACE_407,
 WMODEL_MACE_408,
 WMODEL_MACE_409,
 WMODEL_MACE_410,
 WMODEL_MACE_411,
 WMODEL_MACE_412,
 WMODEL_GLOVE_501,
 WMODEL_GLOVE_502,
 WMODEL_GLOVE_503,
 WMODEL_GLOVE_504,
 WMODEL_GLOVE_505,
 WMODEL_GLOVE_506,
 WMODEL_GLOVE_507,
 WMODEL_GLOVE_508,
 WMODEL_GLOVE_509,
 WMODEL_GLOVE_510,
 WMODEL_GLOVE_511,
 WMODEL_GLOVE_512,
 WMODEL_SPEAR_601,
 WMODEL_SPEAR_602,
 WMODEL_SPEAR_603,
 WMODEL_SPEAR_604,
 WMODEL_SPEAR_605,
 WMODEL_SPEAR_606,
 WMODEL_SPEAR_607,
 WMODEL_SPEAR_608,
 WMODEL_SPEAR_609,
 WMODEL_SPEAR_610,
 WMODEL_SPEAR_611,
 WMODEL_SPEAR_612,
 WMODEL_BOW_701,
 WMODEL_BOW_702,
 WMODEL_BOW_703,
 WMODEL_BOW_704,
 WMODEL_BOW_705,
 WMODEL_BOW_706,
 WMODEL_BOW_707,
 WMODEL_BOW_708,
 WMODEL_BOW_709,
 WMODEL_BOW_710,
 WMODEL_BOW_711,
 WMODEL_BOW_712,
 WMODEL_GUN_801,
 WMODEL_GUN_802,
 WMODEL_GUN_803,
 WMODEL_GUN_804,
 WMODEL_GUN_805,
 WMODEL_GUN_806,
 WMODEL_GUN_807,
 WMODEL_GUN_808,
 WMODEL_GUN_809,
 WMODEL_GUN_810,
 WMODEL_GUN_811,
 WMODEL_GUN_812,
 WMODEL_SHIELD_901,
 WMODEL_SHIELD_902,
 WMODEL_SHIELD_903,
 WMODEL_SHIELD_904,
 WMODEL_SHIELD_905,
 WMODEL_SHIELD_906,
 WMODEL_SHIELD_907,
 WMODEL_SHIELD_908,
 WMODEL_SHIELD_909,
 WMODEL_SHIELD_910,
 WMODEL_SHIELD_911,
 WMODEL_SHIELD_912,
 Num,
}
/// <summary>
/// Each P-suffixed entry takes its own slot just before the unsuffixed entry with the same number.
/// Because of that, values drift away from the digits in the names. For example, WORLDMAP_003P is
/// 3, WORLDMAP_003 is 4, WORLDMAP_053 is 63 and Num is 64.
/// </summary>
public enum WorldMapLabel
{
 NONE = 0,
 WORLDMAP_001 = 1,
 WORLDMAP_002,
 /// <summary>
 /// This is the first extra slot. From here on, each entry's value is larger than its name number.
 /// </summary>
 WORLDMAP_003P,
 WORLDMAP_003,
 WORLDMAP_004,
 WORLDMAP_005,
 WORLDMAP_006P,
 WORLDMAP_006,
 WORLDMAP_007,
 WORLDMAP_008P,
 WORLDMAP_008,
 WORLDMAP_009,
 WORLDMAP_010P,
 WORLDMAP_010,
 WORLDMAP_011,
 WORLDMAP_012,
 WORLDMAP_013,
 WORLDMAP_014,
 WORLDMAP_015P,
 WORLDMAP_015,
 WORLDMAP_016,
 WORLDMAP_017P,
 WORLDMAP_017,
 WORLDMAP_018,
 WORLDMAP_019P,
 WORLDMAP_019,
 WORLDMAP_020,
 WORLDMAP_021,
 WORLDMAP_022,
 WORLDMAP_023P,
 WORLDMAP_023,
 WORLDMAP_024,
 WORLDMAP_025,
 WORLDMAP_026,
 WORLDMAP_027P,
 WORLDMAP_027,
 WORLDMAP_028P,
 WORLDMAP_028,
 WORLDMAP_029,
 WORLDMAP_030,
 WORLDMAP_031,
 WORLDMAP_032,
 WORLDMAP_033,
 WORLDMAP_034,
 WORLDMAP_035,
 WORLDMAP_036,
 WORLDMAP_037,
 WORLDMAP_038,
 WORLDMAP_039,
 WORLDMAP_040,
 WORLDMAP_041,
 WORLDMAP_042,
 WORLDMAP_043,
 WORLDMAP_044,
 WORLDMAP_045,
 WORLDMAP_046,
 WORLDMAP_047,
 WORLDMAP_048,
 WORLDMAP_049,
 WORLDMAP_050,
 WORLDMAP_051,
 WORLDMAP_052,
 WORLDMAP_053,
 Num,
}
/// <summary>
/// There are no extra entries here, so each path's name number equals its value. PATH_049 is 49 and
/// Num is 50.
/// </summary>
public enum WorldMapPathLabel
{
 NONE = 0,
 WORLDMAP_PATH_001 = 1,
 WORLDMAP_PATH_002,
 WORLDMAP_PATH_003,
 WORLDMAP_PATH_004,
 WORLDMAP_PATH_005,
 WORLDMAP_PATH_006,
 WORLDMAP_PATH_007,
 WORLDMAP_PATH_008,
 WORLDMAP_PATH_009,
 WORLDMAP_PATH_010,
 WORLDMAP_PATH_011,
 WORLDMAP_PATH_012,
 WORLDMAP_PATH_013,
 WORLDMAP_PATH_014,
 WORLDMAP_PATH_015,
 WORLDMAP_PATH_016,
 WORLDMAP_PATH_017,
 WORLDMAP_PATH_018,
 WORLDMAP_PATH_019,
 WORLDMAP_PATH_020,
 WORLDMAP_PATH_021,
 WORLDMAP_PATH_022,
 WORLDMAP_PATH_023,
 WORLDMAP_PATH_024,
 WORLDMAP_PATH_025,
 WORLDMAP_PATH_026,
 WORLDMAP_PATH_027,
 WORLDMAP_PATH_028,
 WORLDMAP_PATH_029,
 WORLDMAP_PATH_030,
 WORLDMAP_PATH_031,
 WORLDMAP_PATH_032,
 WORLDMAP_PATH_033,
 WORLDMAP_PATH_034,
 WORLDMAP_PATH_035,
 WORLDMAP_PATH_036,
 WORLDMAP_PATH_037,
 WORLDMAP_PATH_038,
 WORLDMAP_PATH_039,
 WORLDMAP_PATH_040,
 WORLDMAP_PATH_041,
 WORLDMAP_PATH_042,
 WORLDMAP_PATH_043,
 WORLDMAP_PATH_044,
 WORLDMAP_PATH_045,
 WORLDMAP_PATH_046,
 WORLDMAP_PATH_047,
 WORLDMAP_PATH_048,
 WORLDMAP_PATH_049,
 Num,
}
/// <summary>
/// There is no NONE placeholder, so ATTACK is 0 and MAX is 9, which equals the number of real
/// entries.
/// </summary>
public enum eAIFuncType
{
 ATTACK = 0,
 SKILL_ATK,
 SKILL_MGC,
 BUFF,
 DEBUFF,
 HEAL,
 RESURRECTION,
 SUMMON,
 WAIT,
 MAX,
}
/// <summary>
/// NONE takes 0, the fourteen behaviours fill 1 to 14, and Num is 15.
/// </summary>
public enum eAIKoudou
{
 NONE = 0,
 WEP_HP_LOW,
 WEP_HP_GREAT,
 PHY_HP_LOW,
 PHY_HP_GREAT,
 MAG_HP_LOW,
 MAG_HP_GREAT,
 SICK_HP_LOW,
 SICK_HP_GREAT,
 DEB_HP_LOW,
 DEB_HP_GREAT,
 HEAL_KYUUEN,
 BUF_HP_LOW,
 BUF_HP_GREAT,
 SUMMON,
 Num,
}
public enum eAIRange
{
 NONE = 0,
 S,
 M,
 L,
 Num,
}
public enum eAIResultType
{
 NONE = 0,
 WAIT,
 MOVE,
 ATTACK,
 SKILL,
 BOOST,
 MAX,
}
/// <summary>
/// Has no closing count member. The four values run from ACTIVE = 0 to KOTEIKANSHI_ACTIVE = 3.
/// </summary>
public enum eAIType
{
 ACTIVE = 0,
 KANSHI,
 KOTEIKANSHI,
 KOTEIKANSHI_ACTIVE,
}
/// <summary>
/// The fourteen triggers run from 1 to 14, and Num is 15.
/// </summary>
public enum eAnimatorTrigger
{
 NONE = 0,
 TriggerAnimChange,
 TriggerRun,
 TriggerAttack,
 TriggerDamage,
 TriggerGuard,
 TriggerJump,
 TriggerDown,
 TriggerShield,
 TriggerChant,
 TriggerArts,
 TriggerPose,
 TriggerThrow,
 TriggerEvent,
 TriggerFall,
 Num,
}
public enum eAtkDirect
{
 NONE = 0,
 FRONT,
 SIDE,
 BACK,
}
public enum eAutoEquip
{
 ATK = 0,
 DEF,
 MAT,
 MDF,
 MAX,
}
public enum eBattleChara
{
 NONE = 0,
 DEAD,
 MAP,
 OFF,
 MAX,
}
public enum eBattleFunc
{
 NONE = 0,
 ATK,
 SKILL,
 ITEM,
 SEARCH,
 BOOST,
 EVENT,
}
/// <summary>
/// Values run from None = 0 to Lose = 18 in declaration order, with no count member. Any enum field
/// that is never assigned reads as 0, so an unset state is None.
/// </summary>
public enum eBattleState
{
 None = 0,
 Scp,
 SaveLoad,
 Init,
 StageStart,
 MapRotation,
 Rule,
 CharaSet,
 BattleStart,
 Turn,
 CharaStart,
 CharaAI,
 CharaSelect,
 CharaAIFunc,
 Func,
 CharaEnd,
 SystemMenu,
 Result,
 Lose,
}
public enum eCameraPos
{
 NONE = 0,
 P,
 E,
 T,
 PE,
 F,
 FA,
 M,
 Num,
}
public enum eCameraZoom
{
 NONE = 0,
 Z1,
 Z2,
 Z3,
 P,
 E,
 PE,
 Num,
}
public enum eCharaCategory
{
 ALL = 0,
 PLAYER,
 ENEMY,
 MAX,
}
public enum eCharaCommand
{
 FUNC = 0,
 STATUS,
 AI,
 WAIT,
 ATTACK,
 SKILL_MAIN,
 SKILL_SUB,
 SKILL_UNIQUE,
 ITEM,
 SEARCH,
 DEFENSE,
 MAX,
}
/// <summary>
/// Lists 37 stats, from HP = 0 to DEF_MDF = 36, so MAX = 37 can size a per-stat array. For example,
/// MOV10 is 2 and MOV is 3. Inserting a member shifts every later value and therefore every index
/// that depends on it.
/// </summary>
public enum eCharaParam
{
 HP = 0,
 MP,
 MOV10,
 MOV,
 JMP10,
 JMP,
 MPR,
 ATK,
 MAT,
 DEF,
 MDF,
 HIT,
 AVD,
 GRD,
 GDM,
 PARRY,
 CRI,
 CDM,
 SPD,
 REGI_PHYSICS,
 REGI_FIRE,
 REGI_WATER,
 REGI_WIND,
 REGI_NOT,
 REGI_SPIRIT,
 BAD_SLOW,
 BAD_POISON,
 BAD_SILENCE,
 BAD_PARALYZE,
 BAD_DEATH,
 MOVE_TYPE,
 SUMMON_TYPE,
 CHARA_SIZE,
 CHARA_MODEL,
 TRIBE,
 ATK_MAT,
 DEF_MDF,
 MAX,
}
public enum eCharaSize
{
 NONE = 0,
 S1x1,
 S3x3,
 S3x1,
 S1x3,
 Num,
}
public enum eComparisonOperation
{
 NONE = 0,
 EQUAL,
 GREATER,
 GREATER_EQUAL,
 LESS,
 LESS_EQUAL,
 NOT_EQUAL,
 Num,
}
public enum eDamageParam
{
 NONE = 0,
 PARAM_A_MATH,
 PARAM_B_MATH,
 PARAM_A,
 PARAM_B,
 ETC,
 Num,
}
public enum eDamageTarget
{
 NONE = 0,
 HP,
 MP,
 HPMP,
 ETC,
 Num,
}
public enum eDamageType
{
 DAMAGE = 0,
 EXP,
 TOP,
}
/// <summary>
/// Entries run from ALL_DISABLE = 0 to JOB_KNOW_LIST = 43, so MAX is 44.
/// </summary>
public enum eDebugMenu
{
 ALL_DISABLE = 0,
 DEBUG_VIEW_DISABLE,
 FPS_VIEW,
 VSYNC_COUNT,
 MAX_FPS,
 TIME_SCALE,
 RENDER_SCALE,
 MAP_RENDER_RATE,
 AI_TIME_SCALE,
 MONEY,
 BEAST,
 HATE_SUB_DEAD,
 ANTI_ALIASING,
 RANDOM,
 SKILL_ALL,
 BATTLE_SET,
 ENEMY_AI_SKIP,
 ENEMY_PLAING,
 VIEW_AI_LOG,
 TRAP_VIEW,
 DAMAGE_MAX,
 HIT100,
 MISS100,
 STATE100,
 GUARD100,
 PARRY100,
 CRI100,
 DROP100,
 BOOST100,
 FLEE_OPEN,
 TROPHY_ALL,
 MOVE_POINT_VIEW,
 KEY_ANNOUNCE_VIEW,
 OLD_MATH_ENABLE,
 ALL_LV_MAX,
 ALL_ITEM_GET,
 ALL_EQUIP_GET,
 ALL_RUNE_GET,
 ITEM_LIST,
 FLAG_LIST,
 CHARA_LIST,
 MAP_OBJECT,
 TROPHY_LIST,
 JOB_KNOW_LIST,
 MAX,
}
/// <summary>
/// MAX is pinned at 100, while the last real entry, OLD_MATH_ENABLE, is 32, so MAX is not a count.
/// Names shared with eDebugMenu carry other numbers. For example, TIME_SCALE is 1 here but 5 there,
/// so converting between the two enums by integer value lands on a different member.
/// </summary>
public enum eDebugSave
{
 ALL_DISABLE = 0,
 TIME_SCALE,
 RANDOM,
 SKILL_ALL,
 BATTLE_SET,
 ENEMY_AI_SKIP,
 ENEMY_PLAING,
 MISS100,
 GUARD100,
 PARRY100,
 CRI100,
 DROP100,
 FLEE_OPEN,
 TRAP_VIEW,
 FPS_VIEW,
 MAP_RENDER_RATE,
 BOOST100,
 DEBUG_VIEW_DISABLE,
 HIT100,
 STATE100,
 DAMAGE_MAX,
 DOF_VIEW,
 HATE_SUB_TARGET,
 HATE_SUB_DEAD,
 TROPHY_ALL,
 AI_TIME_SCALE,
 VIEW_AI_LOG,
 ANTI_ALIASING,
 MOVE_TYPE,
 MOVE_POINT_VIEW,
 AREA_VIEW,
 KEY_ANNOUNCE_VIEW,
 OLD_MATH_ENABLE,
 /// <summary>
 /// A new entry appended after OLD_MATH_ENABLE gets 33 and leaves MAX at 100. Only an entry whose
 /// running count reaches 100 would share MAX's value, which C# allows without error.
 /// </summary>
 MAX = 100,
}
public enum eDebugSubType
{
 None = 0,
 Flag,
 Lv,
 Sp,
}
/// <summary>
/// NONE is 0, the four directions are 1 to 4, and Num is 5.
/// </summary>
public enum eDirect
{
 NONE = 0,
 U,
 R,
 D,
 L,
 Num,
}
public enum eEffecPos
{
 NONE = 0,
 BASE,
 R_HAND,
 L_HAND,
 BODY,
 TOP,
 BODY_OF,
 TOP_OF,
 HEAD,
 Num,
}
public enum eEffectStartType
{
 NONE = 0,
 MOTION,
 EVENT,
 Num,
}
public enum eEffectTargetType
{
 NONE = 0,
 P,
 PA,
 E,
 EA,
 P_E,
 PR_E,
 PR_EB1,
 PR,
 PRA,
 PL,
 PLA,
 PB1,
 PB1A,
 PT1,
 PB2,
 PT2,
 PJ,
 PJA,
 ER,
 EL,
 EB1,
 EB1A,
 ET1,
 EB2,
 ET2,
 EJ,
 E_P,
 T,
 M,
 L,
 /// <summary>
 /// Closes thirty target kinds at 31.
 /// </summary>
 Num,
}
public enum eEndingSeq
{
 Main = 0,
}
/// <summary>
/// NONE2 to NONE5 are ordinary members at 5 to 8, so Num is 9.
/// </summary>
public enum eEnemyParam
{
 NONE = 0,
 TYPE,
 ADD,
 MOVE,
 RMOVE,
 NONE2,
 NONE3,
 NONE4,
 NONE5,
 Num,
}
/// <summary>
/// ALL is 0, the nine weapon categories run 1 to 9, and MAX is 10.
/// </summary>
public enum eEquipCategory1
{
 ALL = 0,
 NIFE,
 SOWD,
 WSWD,
 ROD,
 CLUB,
 FIST,
 SPEA,
 BOW,
 BOWGUN,
 MAX,
}
/// <summary>
/// ALL is 0, the seven shield, body and accessory categories run 1 to 7, and MAX is 8.
/// </summary>
public enum eEquipCategory2
{
 ALL = 0,
 SILD,
 BODY_CLOTH,
 BODY_LIGHT,
 BODY_HEAVY,
 ACCE_HELM,
 ACCE_RING,
 ACCE_SHOES,
 MAX,
}
public enum eEquipIdle
{
 NONE = 0,
 NORMAL,
 ONE_HAND,
 TWO_HAND,
 BOW,
 CROSS_BOW,
 DOUBLE,
 EVENT,
 DYING,
 Num,
}
/// <summary>
/// Starts at WEAPON = 0 with no placeholder, so Num = 4 is exactly the number of slots.
/// </summary>
public enum eEquipSlot
{
 WEAPON = 0,
 SHIELD,
 BODY,
 ACCE,
 Num,
}
public enum eFadeState
{
 None = 0,
 FadeIn,
 Fade,
 FadeOut,
}
/// <summary>
/// Uses the same stat names as eCharaParam in a different order. For example, ATK is 2 here and 7
/// there, and MAX is 12 against 37. Casting between the two by integer value therefore picks a
/// different stat.
/// </summary>
public enum eJobInfo_Page1Param
{
 HP = 0,
 MP,
 ATK,
 DEF,
 MAT,
 MDF,
 HIT,
 AVD,
 SPD,
 MPR,
 MOV,
 JMP,
 MAX,
}
/// <summary>
/// NONE is 0, the eight buttons are 1 to 8, and MAX is 9.
/// </summary>
public enum eKeyConfig
{
 NONE = 0,
 A,
 B,
 X,
 Y,
 L1,
 R1,
 L2,
 R2,
 MAX,
}
public enum eLoadState
{
 NONE = 0,
 LOAD,
 MAX,
}
public enum eLogicalOperation
{
 NONE = 0,
 AND,
 OR,
 Num,
}
/// <summary>
/// Starts at CLEN = 0 with no placeholder, so MAX = 5 counts the five reset modes.
/// </summary>
public enum eMapReset
{
 CLEN = 0,
 RNG,
 CLEN_OPEN,
 CLENRNG,
 ALL,
 MAX,
}
public enum eMoveType
{
 NONE = 0,
 LAND,
 UNDER_WATER,
 TOP_WATER,
 FLOAT_ACTIVE,
 FLOAT_PASSIVE,
 FLY,
 OBJECT,
 Num,
}
/// <summary>
/// Steps run from INIT = 0 to END = 6, with no count member.
/// </summary>
public enum eMsgSeq
{
 INIT = 0,
 MSG_DRAW,
 MSG_WAIT,
 PRO_DRAW,
 PRO_WAIT,
 IDLE,
 END,
}
/// <summary>
/// ALL is 0, the six categories run 1 to 6, and MAX is 7.
/// </summary>
public enum eRuneCategory
{
 ALL = 0,
 PARAM,
 SPEC,
 RESIST,
 ADD,
 CASE,
 OTHER,
 MAX,
}
