/*
 * Serializable character table and its record type; an entry is found either by casting a
 * CharaLabel to an array index or by a linear search on the string label.
 */
using UnityEngine;
using lorriMex;

[System.Serializable]
public class Chara_Data
{
	[SerializeField, EnumListLabel(typeof(CharaLabel))]
	public Chara[]	ListArray;
	/// <summary>
	/// The array order must follow the CharaLabel values: a label whose integer value is 2 returns
	/// ListArray[2], and any value past the end throws IndexOutOfRangeException.
	/// </summary>
	public Chara GetData(CharaLabel id){ return ListArray[(int)id];}

	/// <summary>
	/// Returns the first entry whose string label equals label_name by ordinal, case-sensitive
	/// comparison, so a duplicate resolves to the earlier entry; returns null when nothing matches.
	/// </summary>
	public Chara GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; i++)
		{
			if(ListArray[i].CharaLabel_string == label_name)return ListArray[i];
		}
		return null;
	}
}

[System.Serializable]
public class Chara
{
	public CharaLabel		CharaLabel;
	public string	CharaLabel_string;

	public rLanguageText	CharaName;
	public CharaTribeLabel	CharaTribe;
	public CharaTypeLabel	CharaType;
	public string	FaceImage;
	public BustupLabel	BustupImage;
	public string	ActiveImage;
	public CharaModelLabel	Model;
	public int	Lv;
	public JobLabel	MainJob;
	public int	MainJobRank;
	public JobLabel	SubJob;
	public int	SubJobRank;
	public JobLabel	UniqueJob;
	public int	SummonType;
	public eMoveType	MoveType;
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
	public EquipLabel[]	Equip;
	public AITypeLabel	InitAIType;
	public int	VoicePar;
	public BustupLabel	VoiceBustup;
	public rLanguageText	VoiceName;
	public rLanguageText	VoiceText;
	public int	VoiceFaceNo;
	public FaithLabel	FaithGod;
	public rLanguageText	UnitInfoText;
}
