/*
 * Serializable equipment table and record type; GetData resolves an EquipLabel by casting it to an
 * index into ListArray, or resolves a string by returning the first ordinal match on
 * EquipLabel_string, else null.
 */
using UnityEngine;
using lorriMex;

[System.Serializable]
public class Equip_Data
{
	[SerializeField, EnumListLabel(typeof(EquipLabel))]
	public Equip[]	ListArray;
	public Equip GetData(EquipLabel id){ return ListArray[(int)id];}

	public Equip GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; i++)
		{
			if(ListArray[i].EquipLabel_string == label_name)return ListArray[i];
		}
		return null;
	}
}

[System.Serializable]
public class Equip
{
	public EquipLabel		EquipLabel;
	public string	EquipLabel_string;

	public rLanguageText	EquipName;
	public rLanguageText	EquipInfo;
	public WeaponModelLabel	WeaponModel;
	public string[]	IconName;
	/// <summary>
	/// Two separate sort keys are stored, and the record itself imposes no ordering.
	/// </summary>
	public int	SortID_JP;
	public int	SortID_EN;
	public EquipTypeLabel	EquipType;
	public eEquipSlot	EquipSlot;
	public ElementTypeLabel	ElementType;
	public bool	Sld;
	public bool	TwoHand;
	public bool	DoubleWeapon;
	public int	Parry;
	public int	KnockBack;
	public int	RangeType;
	public int	Atk;
	public int	Def;
	public int	Mat;
	public int	Mdf;
	public int	Hit;
	public int	Avd;
	public int	Spd;
	public int	MPR;
	public int	Cri;
	public int	Cdm;
	public int	Grd;
	public int	Gdm;
	public ExtentTypeLabel	ExtentType;
	public int	LenMin;
	public int	LenMax;
	public int	Height;
	public bool	Rare;
	public RuneLabel[]	Exprm;
	public bool[]	Job;
	/// <summary>
	/// FlagLabel, Operation and OperationParam are stored together as one comparison setting; this
	/// class never evaluates it.
	/// </summary>
	public FlagLabel	FlagLabel;
	public eComparisonOperation	Operation;
	public int	OperationParam;
	public int	Buy;
	public int	Sell;
	public bool	ListOpen;
	public int	PuzzlePieceBuy;
	public int	PuzzlePieceSell;
	public AnimeTypeLabel[]	EquipAttackType;
	/// <summary>
	/// Each effect field is an independent array; their lengths need not match, and nothing here
	/// checks them.
	/// </summary>
	public EffectLabel[]	UseEftDog;
	public EffectLabel[]	UseEftCat;
	public EffectLabel[]	UseEftLiz;
	public EffectLabel[]	HitEft;
	public eEquipIdle	EquipIdle;
	public float	WaitTime;
}
