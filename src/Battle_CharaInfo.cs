/*
 * Holds the serializable per-character save state used in battle: a SaveDataChara record plus
 * small records for each learned job, learned skill, active status effect and equipment slot. Each
 * record has a CreateCopy method that fills a passed-in instance or allocates one.
 * SaveDataChara.CreateCopy builds a deep copy: it calls the nested records' CreateCopy for its
 * job, skill, status and equipment entries, and copies value fields and fixed arrays element by
 * element. Initialize resets a record for reuse, and SaveDataChara.CreateCopy calls it on the
 * target first so a reused target does not keep old list entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using lorriMex;

/// <summary>
/// One job a character has, with its job points and rank. RndParam is not set by the constructor or
/// by Initialize and is only carried over by CreateCopy.
/// </summary>
[System.Serializable]
public class CharaJobInfo
{
	public JobLabel JobLabel;
	public int Jp7;
	public int Rank4;

	public int RndParam;

	//コンストラクタ
	public CharaJobInfo(JobLabel job_label, int jp, int rank)
	{
		Initialize(job_label, jp, rank);
	}

	//初期化
	public void Initialize(JobLabel job_label, int jp, int rank)
	{
		this.JobLabel = job_label;
		Jp7 = jp;
		Rank4 = rank;
	}

	//コピー作成
	public CharaJobInfo CreateCopy(CharaJobInfo pRet = null)
	{
		// When a target is given, it is overwritten in place and returned, so callers can reuse an
		// instance; otherwise a new one is built from this object's values.
		if (pRet == null)
		{
			pRet = new CharaJobInfo(this.JobLabel, Jp7, Rank4);
		}
		pRet.JobLabel = this.JobLabel;
		pRet.Jp7 = Jp7;
		pRet.Rank4 = Rank4;
		pRet.RndParam = RndParam;
		return pRet;
	}
}


/// <summary>
/// One learned skill entry. Because the constructor calls Initialize, a new instance has AISetting
/// false even though the field initializer says true.
/// </summary>
[System.Serializable]
public class CharaSkillInfo
{
	public SkillLabel SkillLabel;
	public int Lv4;
	//デバッグ取得フラグ
	public bool DebugGet;
	//自動割当フラグ
	public bool AISetting = true;

	public CharaSkillInfo(SkillLabel set_label)
	{
		Initialize(set_label);
	}

	//初期化
	public void Initialize(SkillLabel set_label)
	{
		this.SkillLabel = set_label;
		Lv4 = 0;

		AISetting = false;
		DebugGet = false;
	}

	//スキルのLv取得
	public int GetLv()
	{
		// Lv4 is stored one above the level returned here: the Lv4 of 0 set by Initialize gives
		// -1, and a Lv4 of 3 gives 2.
		return Lv4 - 1;
	}


	//コピー作成
	public CharaSkillInfo CreateCopy(CharaSkillInfo pRet = null)
	{
		if (pRet == null)
		{
			pRet = new CharaSkillInfo(this.SkillLabel);
		}
		pRet.SkillLabel = this.SkillLabel;
		pRet.Lv4 = Lv4;
		pRet.AISetting = AISetting;
		pRet.DebugGet = DebugGet;
		return pRet;
	}
}


/// <summary>
/// One status effect on a character: its label, two effect parameters, a turn count and the turn
/// type that goes with it.
/// </summary>
[System.Serializable]
public class CharaStatusInfo
{
	public StateLabel label;
	public int ParamA;
	public int ParamB;
	public int Turn;
	public eTurnType TType;

	/// <summary>
	/// The parameterless form resets to StateLabel.NONE with all numbers zero, and CreateCopy uses
	/// it before overwriting every field.
	/// </summary>
	public CharaStatusInfo()
	{
		Initialize();
	}
	public CharaStatusInfo(StateLabel _label, int _param_a, int _param_b, eTurnType _ttype, int _turn)
	{
		label = _label;
		ParamA = _param_a;
		ParamB = _param_b;
		Turn = _turn;
		TType = _ttype;
	}

	//初期化
	public void Initialize()
	{
		label = StateLabel.NONE;
		ParamA = 0;
		ParamB = 0;
		Turn = 0;
		TType = eTurnType.NONE;
	}

	//コピー作成
	public CharaStatusInfo CreateCopy(CharaStatusInfo pRet = null)
	{
		if (pRet == null)
		{
			pRet = new CharaStatusInfo();
		}

		pRet.label = label;
		pRet.ParamA = ParamA;
		pRet.ParamB = ParamB;
		pRet.Turn = Turn;
		pRet.TType = TType;
		
		return pRet;
	}
}

/// <summary>
/// Equipment in one slot: its item label and two rune slots. Copy and CreateCopy carry the buy
/// flag, but Equals ignores it.
/// </summary>
[System.Serializable]
public class CharaEquipInfo
{
	public EquipLabel Label4;
	public RuneLabel[] Rune4 = new RuneLabel[2];

	public bool buy;

	public CharaEquipInfo()
	{
		Initialize();
	}

	//初期化
	public void Initialize()
	{
		Label4 = EquipLabel.NONE;
		Rune4 = new RuneLabel[2];
		buy = false;
	}

	//値のコピー
	public void Copy(CharaEquipInfo org)
	{
		Label4 = org.Label4;
		// A fresh array keeps this object from sharing org's rune array, so later edits to either
		// one do not show up in the other.
		Rune4 = new RuneLabel[2];
		Rune4[0] = org.Rune4[0];
		Rune4[1] = org.Rune4[1];
		buy = org.buy;
	}

	//比較
	public bool Equals(CharaEquipInfo org)
	{
		// Compares the label and both runes only. As an overload taking CharaEquipInfo, it does
		// not override object.Equals, so == and collections do not use it.
		if (Label4 != org.Label4) { return false; }
		if (Rune4[0] != org.Rune4[0]) { return false; }
		if (Rune4[1] != org.Rune4[1]) { return false; }
		return true;
	}

	//コピー作成
	public CharaEquipInfo CreateCopy(CharaEquipInfo pRet = null)
	{
		if (pRet == null)
		{
			pRet = new CharaEquipInfo();
		}

		pRet.Label4 = Label4;
		// Writes into pRet's existing rune array rather than allocating a new one.
		pRet.Rune4[0] = Rune4[0];
		pRet.Rune4[1] = Rune4[1];
		// RuneLabel.Num becomes NONE in the copy, so a copy never holds Num in either rune slot
		// while the source keeps it.
		if (pRet.Rune4[0] == RuneLabel.Num)
		{
			pRet.Rune4[0] = RuneLabel.NONE;
		}
		if (pRet.Rune4[1] == RuneLabel.Num)
		{
			pRet.Rune4[1] = RuneLabel.NONE;
		}
		pRet.buy = buy;
		return pRet;
	}
}

/// <summary>
/// Full saved state of one unit: identity labels, jobs, skills, equipment, passives, battle
/// position and turn state, status effects and battle counters.
/// </summary>
[System.Serializable]
public class SaveDataChara : SaveDataBase
{
	public bool GuestFlag;  //ゲスト編成キャラフラグ
	public bool NpcFlag;

	public CharaLabel CLabel;    //ｷｬﾗﾗﾍﾞﾙ
	public EnemyLabel ELabel;    //ﾓﾝｽﾀｰﾗﾍﾞﾙ

	public RandomNameLabel RandomName;

	/// <summary>
	/// Two job labels. CreateCopy copies exactly indices 0 and 1, so it relies on this length.
	/// </summary>
	public JobLabel[] JobLabel = new JobLabel[2];

	public FaithLabel FaithGodLabel;  //信仰ラベル

	public SkillLabel[] EquipPassive = new SkillLabel[DF.PASSIVE_SLOT_MAX];    //装備ﾊﾟｯｼﾌﾞ

	public int Lv;             //ﾚﾍﾞﾙ
	public string SetName;
	public int Exp4;         //経験値
	public bool aiUse;

	public List<CharaJobInfo> JobList = new List<CharaJobInfo>(64);

	public List<CharaSkillInfo> SkillList = new List<CharaSkillInfo>(256);    //習得ｽｷﾙ

	/// <summary>
	/// One entry per equipment slot. Initialize replaces null entries, so every slot holds an
	/// object after it runs.
	/// </summary>
	[EnumListLabel(typeof(eEquipSlot))]
	public CharaEquipInfo[] EquipInfo = new CharaEquipInfo[4];

	public int JobRankPoint;    //ｼﾞｮﾌﾞﾗﾝｸﾎﾟｲﾝﾄ
	public eUType UType;    //勢力
	public int[] OrderID = new int[5];

	//変動値
	public int HpNow;    //HP現在値
	public int MpNow;    //MP現在値
	public eBattleChara BattleFlag;
	//ユニットの置かれている向き
	public eDirect Direct;
	public int FuncNum;
	public int FuncMax;
	public bool FuncActv;
	public bool FuncMove;
	public bool DeadFlag;
	public int WaitBonusNum;
	public bool WaitBonusFlag;
	public bool isDeffence;
	public int BackX;
	public int BackY;
	public int PosX;
	public int PosY;
	public List<CharaStatusInfo> Status = new List<CharaStatusInfo>(64); 
	public int[] CharaFlag = new int[9];
	public List<SkillLabel> UseSkillList = new List<SkillLabel>(4);
	public int MapEditorID;

	//ヘイト
	public int Hate;

	//トラップ
	public int TrapUse_Poison;
	public int TrapUse_Tiger;
	public int TrapUse_Mine;

	//特殊パッシブ
	public int PassiveDuraid;
	public int PassiveKing1;
	public int PassiveGreatSage1;
	public int PassiveElementalFire;
	public int PassiveElementalWater;
	public int PassiveElementalAir;
	public int PassiveGolem1;
	public int SubMpReco;

	public bool Boost;

	public int SummonNum;    //召喚数

	public int ReActiveFlag;

	public int BattleID;

	public int GmpAIGroup;

	public eAIType MmeAIType;

    public AITypeLabel aiType;

	public int AIMoveWait;

	/// <summary>
	/// Resets the labels, the lists and the job, passive and equipment arrays only. Scalar fields
	/// such as Lv, HpNow and PosX keep their values.
	/// </summary>
	public override void Initialize()
	{
		CLabel = CharaLabel.NONE;
		ELabel = EnemyLabel.NONE;

		JobList.Clear();
		Status.Clear();
		SkillList.Clear();
		UseSkillList.Clear();

		//値初期化
		for (int i = 0; i < JobLabel.Length; i++)
		{
			// global:: is needed because the JobLabel field hides the JobLabel enum type inside
			// this class.
			JobLabel[i] = global::JobLabel.NONE;
		}
		for (int i = 0; i < EquipPassive.Length; i++)
		{
			EquipPassive[i] = SkillLabel.NONE;
		}
		for (int i = 0; i < EquipInfo.Length; i++)
		{
			if (EquipInfo[i] == null)
			{
				EquipInfo[i] = new CharaEquipInfo();
			}
			EquipInfo[i].Initialize();
		}
	}

	//コピー作成
	public SaveDataChara CreateCopy(SaveDataChara pRet = null)
	{
		if (pRet == null)
		{
			pRet = new SaveDataChara();
		}

		// Resetting the target first keeps a reused pRet from keeping old job, skill, status and
		// used-skill entries, since the loops below append with Add.
		pRet.Initialize();

		pRet.GuestFlag = GuestFlag;
		pRet.NpcFlag = NpcFlag;
		pRet.CLabel = CLabel;
		pRet.ELabel = ELabel;
		pRet.RandomName = this.RandomName;

		pRet.JobLabel[0] = this.JobLabel[0];
		pRet.JobLabel[1] = this.JobLabel[1];

		for (int i = 0; i < EquipPassive.Length; i++)
		{
			pRet.EquipPassive[i] = EquipPassive[i];
		}

		pRet.FaithGodLabel = FaithGodLabel;
		pRet.Lv = Lv;
		pRet.SetName = SetName;

		for (int i = 0; i < JobList.Count; i++)
		{
			pRet.JobList.Add(JobList[i].CreateCopy());
		}
		for (int i = 0; i < SkillList.Count; i++)
		{
			pRet.SkillList.Add(SkillList[i].CreateCopy());
		}
		for (int i = 0; i < EquipInfo.Length; i++)
		{
			// Each slot gets a new copy that replaces the object Initialize set up, so the two
			// characters never share equipment objects.
			pRet.EquipInfo[i] = EquipInfo[i].CreateCopy();
		}

		pRet.Exp4 = Exp4;
		pRet.aiUse = aiUse;
		pRet.JobRankPoint = JobRankPoint;
		pRet.UType = UType;
		for (int i = 0; i < OrderID.Length; i++)
		{
			pRet.OrderID[i] = OrderID[i];
		}
		pRet.HpNow = HpNow;
		pRet.MpNow = MpNow;
		pRet.BattleFlag = BattleFlag;
		pRet.Direct = Direct;
		pRet.FuncNum = FuncNum;
		pRet.FuncMax = FuncMax;
		pRet.FuncActv = FuncActv;
		pRet.FuncMove = FuncMove;
		pRet.DeadFlag = DeadFlag;
		pRet.WaitBonusNum = WaitBonusNum;
		pRet.WaitBonusFlag = WaitBonusFlag;
		pRet.isDeffence = isDeffence;
		pRet.BackX = BackX;
		pRet.BackY = BackY;
		pRet.PosX = PosX;
		pRet.PosY = PosY;
		pRet.MapEditorID = MapEditorID;
		pRet.Hate = Hate;
		for (int i = 0; i < Status.Count; i++)
		{
			pRet.Status.Add(Status[i].CreateCopy());
		}
		for (int i = 0; i < CharaFlag.Length; i++)
		{
			pRet.CharaFlag[i] = CharaFlag[i];
		}
		pRet.TrapUse_Poison = TrapUse_Poison;
		pRet.TrapUse_Tiger = TrapUse_Tiger;
		pRet.TrapUse_Mine = TrapUse_Mine;
		pRet.PassiveDuraid = PassiveDuraid;
		pRet.PassiveKing1 = PassiveKing1;
		pRet.PassiveGreatSage1 = PassiveGreatSage1;
		pRet.PassiveElementalFire = PassiveElementalFire;
		pRet.PassiveElementalWater = PassiveElementalWater;
		pRet.PassiveElementalAir = PassiveElementalAir;
		pRet.PassiveGolem1 = PassiveGolem1;
		pRet.SubMpReco = SubMpReco;
		pRet.Boost = Boost;
		pRet.SummonNum = SummonNum;
		pRet.ReActiveFlag = ReActiveFlag;
		pRet.BattleID = BattleID;
		for (int i = 0; i < UseSkillList.Count; i++)
		{
			// SkillLabel is an enum, so adding the values copies them with no shared objects.
			pRet.UseSkillList.Add(UseSkillList[i]);
		}
		pRet.GmpAIGroup = GmpAIGroup;
		pRet.MmeAIType = MmeAIType;
		pRet.aiType = aiType;
		pRet.AIMoveWait = AIMoveWait;
		return pRet;
	}
}
