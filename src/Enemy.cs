/*
 * Serializable enemy table and record type. GetData(EnemyLabel) returns ListArray at the label's
 * integer value, so the array order must follow the enum and out-of-range values throw.
 * GetData(string) scans in order and returns the first entry whose EnemyLabel_string matches by
 * ordinal comparison, or null if none does. Enemy itself is plain data with no logic.
 */
using UnityEngine;
using lorriMex;

[System.Serializable]
public class Enemy_Data
{
	[SerializeField, EnumListLabel(typeof(EnemyLabel))]
	public Enemy[]	ListArray;
	public Enemy GetData(EnemyLabel id){ return ListArray[(int)id];}

	public Enemy GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; i++)
		{
			if(ListArray[i].EnemyLabel_string == label_name)return ListArray[i];
		}
		return null;
	}
}

[System.Serializable]
public class Enemy
{
	public EnemyLabel		EnemyLabel;
	public string	EnemyLabel_string;

	public string	ToolName;
	public rLanguageText	EnemyName;
	public CharaTribeLabel	CharaTribe;
	public CharaTribeLabel	RandomName;
	public JobLabel	MainJob;
	public int	MainJobRank;
	public JobLabel	SubJob;
	public int	SubJobRank;
	public JobLabel	UniqueJob;
	public FaithLabel	FaithGod;
	public string	FaceImage;
	public BustupLabel	BustupImage;
	public string	ActiveImage;
	public CharaModelLabel	Model;
	public eCharaSize	CharaSize;
	public int	SummonType;
	public eMoveType	MoveType;
	/// <summary>
	/// Stats come in Init/Max pairs, and nothing here checks that an Init value stays at or below
	/// its Max.
	/// </summary>
	public int	InitHP;
	public int	MaxHP;
	public int	InitMP;
	public int	MaxMP;
	public int	InitATK;
	public int	MaxATK;
	public int	InitDEF;
	public int	MaxDEF;
	public int	InitMAT;
	public int	MaxMAT;
	public int	InitMDF;
	public int	MaxMDF;
	public int	InitHIT;
	public int	MaxHIT;
	public int	InitAVD;
	public int	MaxAVD;
	public int	InitSPD;
	public int	MaxSPD;
	/// <summary>
	/// Each stat's Leverage value sits beside a GrowRateLabel; this class stores both but never
	/// combines them.
	/// </summary>
	public int	LeverageHP;
	public GrowRateLabel	GrowRateHP;
	public int	LeverageMP;
	public GrowRateLabel	GrowRateMP;
	public int	LeverageATK;
	public GrowRateLabel	GrowRateATK;
	public int	LeverageDEF;
	public GrowRateLabel	GrowRateDEF;
	public int	LeverageMAT;
	public GrowRateLabel	GrowRateMAT;
	public int	LeverageMDF;
	public GrowRateLabel	GrowRateMDF;
	public int	LeverageHIT;
	public GrowRateLabel	GrowRateHIT;
	public int	LeverageAVD;
	public GrowRateLabel	GrowRateAVD;
	public int	LeverageSPD;
	public GrowRateLabel	GrowRateSPD;
	public int	LeverageSubHP;
	public int	LeverageSubMP;
	public int	LeverageSubATK;
	public int	LeverageSubDEF;
	public int	LeverageSubMAT;
	public int	LeverageSubMDF;
	public int	LeverageSubHIT;
	public int	LeverageSubAVD;
	public int	LeverageSubSPD;
	public int	MPR;
	public GrowRateLabel	GrowRateMPR;
	public int	Move;
	public GrowRateLabel	GrowRateMOV;
	public int	Jump;
	public GrowRateLabel	GrowRateJMP;
	public int[]	Regi;
	public int[]	State;
	public EquipLabel[]	Equip;
	public SkillLabel[]	Skill;
	/// <summary>
	/// These four per-difficulty level arrays are independent, and so are the drop arrays below;
	/// this class does not enforce matching lengths between any of them.
	/// </summary>
	public int[]	EasyLv;
	public int[]	NormalLv;
	public int[]	HardLv;
	public int[]	ManiacLv;
	public int[]	DropPar;
	public ItemLabel[]	DropItem;
	public int[]	DropItemNum;
	public EquipLabel[]	DropEquip;
	public int[]	DropEquipNum;
	public int	DropRunePar;
	public DropRuneLabel	DropRune;
	public int	DropRuneNum;
	public int	Mony;
	public int	Act_Range;
	public bool	BossFlag;
	public int	BoostLv;
	public AITypeLabel	AITypeLabel;
	public int[]	AIPersonality;
}
