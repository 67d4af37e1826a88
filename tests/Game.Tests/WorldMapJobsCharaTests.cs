// Job 6, the character, item, formation and customize screens, and WorldMap_AutoEquip's choices.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using W = WorldMapJobsWorld;

[Collection("Game")]
public class WorldMapJobsCharaTests
{
    /// <summary>Owned: a sword (ATK 10, shield allowed), a greatsword (ATK 15, two hands), a staff (ATK 2, MAT 12,
    /// shield allowed) and a shield (DEF 5, MDF 1).</summary>
    static CharaInfo Armoury()
    {
        var hero = W.Member(40);
        var sword = W.Gear(EquipLabel.EQUIP_ONESWORD_01, EquipTypeLabel.SOWD, eEquipSlot.WEAPON, 1);
        sword.Atk = 10; sword.Sld = true;
        var great = W.Gear(EquipLabel.EQUIP_TWOSWORD_01, EquipTypeLabel.WSWD, eEquipSlot.WEAPON, 1);
        great.Atk = 15; great.TwoHand = true;
        var staff = W.Gear(EquipLabel.EQUIP_STAFF_01, EquipTypeLabel.ROD, eEquipSlot.WEAPON, 1);
        staff.Atk = 2; staff.Mat = 12; staff.Sld = true;
        var shield = W.Gear(EquipLabel.EQUIP_SHIELD_01, EquipTypeLabel.SILD, eEquipSlot.SHIELD, 1);
        shield.Def = 5; shield.Mdf = 1;
        ExcelDBController.GetData(EquipLabel.EQUIP_NOWEAPON).Sld = true;   // bare hands take a shield
        return hero;
    }

    [Theory]
    [InlineData(eAutoEquip.ATK, EquipLabel.EQUIP_TWOSWORD_01, EquipLabel.NONE)]             // strongest hit; two hands leave no shield
    [InlineData(eAutoEquip.DEF, EquipLabel.EQUIP_ONESWORD_01, EquipLabel.EQUIP_SHIELD_01)]  // best weapon that still takes a shield
    [InlineData(eAutoEquip.MAT, EquipLabel.EQUIP_STAFF_01, EquipLabel.EQUIP_SHIELD_01)]
    public void AutoEquipWearsTheOwnedGearBestForItsAim(eAutoEquip aim, EquipLabel weapon, EquipLabel shield)
    {
        W.Build();
        var hero = Armoury();
        foreach (var item in GlobalParam.I.s.HaveList) item.money = 0;
        var auto = new WorldMap_AutoEquip();
        auto.Initialize(hero, GlobalParam.I.s.HaveList);
        auto.SetAutoEquip(aim);

        Assert.Equal(weapon, hero.s.EquipInfo[(int)eEquipSlot.WEAPON].Label4);
        Assert.Equal(shield, hero.s.EquipInfo[(int)eEquipSlot.SHIELD].Label4);
    }

    [Theory]
    [InlineData(0, KeyCode.Return, EquipLabel.EQUIP_TWOSWORD_01)]   // attack aim, kept
    [InlineData(1, KeyCode.Return, EquipLabel.EQUIP_ONESWORD_01)]   // defence aim, kept
    [InlineData(0, KeyCode.C, EquipLabel.EQUIP_STAFF_01)]           // cancelled: the old weapon is back
    public void TheCharacterScreensAutoEquipKeepsOrRevertsTheChoice(int downs, KeyCode key, EquipLabel weapon)
    {
        W.Build();
        var hero = Armoury();
        hero.ChangeEqipItem(eEquipSlot.WEAPON, new ItemInfo(EquipLabel.EQUIP_STAFF_01, 1));
        W.Enter(60);
        W.Press(KeyCode.X, 30);
        W.Press(KeyCode.Return, 20);                 // character
        W.Press(KeyCode.S, 2); W.Press(KeyCode.S, 2);
        W.Press(KeyCode.Return, 10);                 // equipment
        W.Press(KeyCode.LeftShift, 10);              // auto
        for (int i = 0; i < downs; i++) W.Press(KeyCode.S, 2);
        W.Press(key, 10);

        Assert.Empty(Host.Exceptions);
        Assert.Equal(weapon, hero.s.EquipInfo[(int)eEquipSlot.WEAPON].Label4);
    }

    [Theory]
    [InlineData(KeyCode.Return, 4, EquipLabel.NONE)]                // yes: the new job cannot hold the sword, so it comes off
    [InlineData(KeyCode.C, 1, EquipLabel.EQUIP_ONESWORD_01)]        // no: nothing changes
    public void ChangingToAJobThatCannotHoldTheGearAsksFirst(KeyCode answer, int job, EquipLabel weapon)
    {
        W.Build();
        var hero = W.Member(40);
        foreach (var j in new[] { (JobLabel)1, (JobLabel)4 })
        {
            var row = ExcelDBController.GetData(j);
            row.JobOpen = new JobLabel[2];
            row.JobOpenRank = new int[2];
            row.JobViewRank = new int[2];
        }
        hero.s.JobList.Add(new CharaJobInfo((JobLabel)1, 0, 1));
        hero.s.JobList.Add(new CharaJobInfo((JobLabel)4, 0, 0));
        W.Gear(EquipLabel.EQUIP_ONESWORD_01, EquipTypeLabel.SOWD, eEquipSlot.WEAPON, 1);   // job 1's hands only
        hero.ChangeEqipItem(eEquipSlot.WEAPON, new ItemInfo(EquipLabel.EQUIP_ONESWORD_01, 1));
        W.Enter(60);
        W.Press(KeyCode.X, 30);
        W.Press(KeyCode.Return, 20);                 // character
        W.Press(KeyCode.Return, 10);                 // job
        W.Press(KeyCode.Return, 30);                 // main job: the list
        W.Press(KeyCode.S, 2);
        W.Press(KeyCode.Return, 30);                 // job 4
        Assert.True(UIDialogCommon.I.GetActive());
        W.Press(answer, 30);

        Assert.Empty(Host.Exceptions);
        Assert.Equal((JobLabel)job, hero.s.JobLabel[0]);
        Assert.Equal(weapon, hero.s.EquipInfo[(int)eEquipSlot.WEAPON].Label4);
    }

    [Theory]
    [InlineData(1000, 700, 2)]   // level 1, two rank points: (1/5 + 1) * 2 * 50 + 200 = 300
    [InlineData(299, 299, 1)]    // one short: refused
    public void RecruitingPaysTheFeeAndJoinsTheParty(int money, int moneyAfter, int party)
    {
        W.Build();
        W.Member(40);
        GlobalParam.I.s.Mony = money;
        W.Enter(60);
        var recruit = new CharaInfo();
        recruit.s.UType = eUType.PLAYE;
        recruit.s.CLabel = (CharaLabel)1;
        recruit.s.JobLabel[0] = (JobLabel)1;
        recruit.s.Lv = 1;
        recruit.s.JobRankPoint = 2;
        GlobalParam.I.CharaAddList.Add(recruit);
        W.Press(KeyCode.X, 30);
        W.Press(KeyCode.S, 2);
        W.Press(KeyCode.Return, 20);                 // formation
        W.Press(KeyCode.S, 2);
        W.Press(KeyCode.Return, 20);                 // recruit
        W.Press(KeyCode.Return, 20);                 // this one
        W.Press(KeyCode.Return, 30);                 // yes

        Assert.Empty(Host.Exceptions);
        Assert.Equal(moneyAfter, GlobalParam.I.s.Mony);
        Assert.Equal(party, GlobalParam.I.PlayerList.Count);
    }

    [Theory]
    [InlineData(0, new[] { ItemLabel.ITEM_001_HP_01, ItemLabel.ITEM_002_HP_02, ItemLabel.ITEM_003_HP_03 })]   // by number
    [InlineData(5, new[] { ItemLabel.ITEM_002_HP_02, ItemLabel.ITEM_003_HP_03, ItemLabel.ITEM_001_HP_01 })]   // most held first
    public void TheItemListSortsByTheChosenKeyAndKeepsIt(int sort, ItemLabel[] order)
    {
        W.Build();
        W.Member(40);
        int[] held = { 2, 9, 5 };
        for (int i = 0; i < 3; i++)
        {
            ExcelDBController.GetData(ItemLabel.ITEM_001_HP_01 + i).NumMax = 99;
            GlobalParam.I.AddHave(ItemLabel.ITEM_001_HP_01 + i, held[i]);
        }
        W.Enter(60);
        W.Press(KeyCode.X, 30);
        for (int i = 0; i < 3; i++) W.Press(KeyCode.S, 2);
        W.Press(KeyCode.Return, 20);                 // items
        W.Press(KeyCode.X, 30);                      // sort
        for (int i = 0; i < sort; i++) W.Press(KeyCode.S, 2);
        W.Press(KeyCode.Return, 20);

        Assert.Empty(Host.Exceptions);
        Assert.Equal(sort, GlobalParam.I.s.Sort_ItemItem);
        var list = (List<ItemInfo>)GameWorld.Get(Scene_WorldMap_Behaviour.SEQ.GetSeq((int)eWorldMapSeq.MenuItem), "m_ItemInfoList");
        Assert.Equal(order, list.ConvertAll(x => x.item).ToArray());
    }

    [Fact]
    public void DismantlingReturnsTheRunesAndTheBareEquipment()
    {
        W.Build();
        W.Member(40);
        W.Gear(EquipLabel.EQUIP_ONESWORD_01, EquipTypeLabel.SOWD, eEquipSlot.WEAPON, 0);
        GlobalParam.I.AddHave(EquipLabel.EQUIP_ONESWORD_01, 1, (RuneLabel)5, (RuneLabel)6);
        GlobalParam.I.s.Scp_EventFlag4[(int)FlagLabel.FlagCustomOpen] = 1;
        W.Enter(60);
        W.Press(KeyCode.X, 30);
        for (int i = 0; i < 5; i++) W.Press(KeyCode.S, 2);
        W.Press(KeyCode.Return, 20);                 // customize
        W.Press(KeyCode.S, 2);
        W.Press(KeyCode.Return, 20);                 // dismantle
        W.Press(KeyCode.Return, 20);                 // the runed sword
        W.Press(KeyCode.Return, 30);                 // yes
        W.Press(KeyCode.Return, 30);                 // the list of what came back

        Assert.Empty(Host.Exceptions);
        Assert.Equal(0, GlobalParam.I.GetHaveNum(EquipLabel.EQUIP_ONESWORD_01, (RuneLabel)5, (RuneLabel)6));
        Assert.Equal(1, GlobalParam.I.GetHaveNum(EquipLabel.EQUIP_ONESWORD_01, RuneLabel.NONE, RuneLabel.NONE));
        Assert.Equal(1, GlobalParam.I.GetHaveNum((RuneLabel)5));
        Assert.Equal(1, GlobalParam.I.GetHaveNum((RuneLabel)6));
    }
}
