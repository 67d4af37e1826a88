// The world-map menus: Seq_WorldMap_Menu and each screen it opens, run from the start on the shipped
// data: a save made on the map, then Continue and keys.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using W = WorldMapJobsWorld;

[Collection("Game")]
public class WorldMapJobsMenuTests : IDisposable
{
    public WorldMapJobsMenuTests() => Sys.Begin();
    public void Dispose() => Sys.End();

    static string Rep(string key, int n) => string.Join("\n", Enumerable.Repeat(key, n));

    // The characters: equipment (the sword taken off, put on, auto-equipped, taken off: attack falls by
    // its 10), skills, jobs. Formation: a recruit joins for his fee. Free battle: the trial refuses it.
    // Items. The shop: a potion bought, then sold. Customize: the sword takes the rune that the first
    // stage gave. The manual, the options, the key config (X's action
    // onto the Y button, kept on exit). The trophies: the customization's record has reached its table's
    // first rank, which won the platform's trophy; its present is taken. A save into slot 2, and loading it.
    [Fact]
    public void EachMenuOpensAndDoesItsJob()
    {
        var saved = W.SaveOnTheMapAfterTheFirstStage();
        var hero = GlobalParam.I.PlayerList[0];
        int atk = hero.GetParam(eCharaParam.ATK);
        int potions = GlobalParam.I.GetHaveNum(ItemLabel.ITEM_001_HP_01), presents = GlobalParam.I.Trophy_GetPresentNum();   // the stage's own

        string printed = Sys.Play(out int code, W.Keys(W.Continue,
            "X", "Return", "S 5", "S 5", "Return",               // the first character's equipment
            "X", "Return", "Return", "LeftShift", "Return", "X",  // off, on from the list, auto (attack), off
            "C", "W 5", "Return", "Return", "C", "C",             // skills: the skill tree's jobs
            "W 5", "Return", "Return", "C", "C", "C",             // jobs: the main job's list
            "S 5", "Return", "S 5", "Return", "Return", "Return 60", "C", "C",   // formation: recruit, yes
            "S 5", "Return", "S 5", "Return", "C",                // free battle: refused; items
            "S 5", "Return", "Return", "Return", "Return 60", "C", // the shop: buy a potion
            "S 5", "Return", "Return", "Return 60", "C", "C",     // sell it
            "S 5", "Return", "Return", "Return", "Return",        // customize: upgrade the sword
            "S 5", "S 5", "Return", "Return",                     // with the rune that the first stage gave
            "S 5", "S 5", "Return", "Return 60", "C", "C",        // yes
            "S 5", "S 5", "S 5", "Return",                        // system
            "Return", "C",                                        // the options
            "S 5", "Return", Rep("S 5", (int)eKeyConfig.X), "Z", Rep("W 5", (int)eKeyConfig.X), "Return 120",   // the key config
            "S 5", "Return", "Return", "C", "C",                  // the manual, a page
            "S 5", "Return 60", Rep("S 5", 5), "Return", "Return 60", "C", "C",   // trophies: CS01, 02, 04 to 07; the present
            "W 5", "W 5", "Return", "S 5", "Return 150", "C",     // save into slot 2
            "S 5", "Return", "Return", "Return 240"));            // load slot 2, the last one saved

        Sys.InOrder(printed, "scene WorldMap", "sequence Idle", "sequence Menu",
            "sequence MenuChara", "phase EQUIP_SLOT", "phase EQUIP_LIST", "phase EQUIP_SLOT", "phase EQUIP_AUTO", "phase EQUIP_SLOT",
            "phase SKILL", "phase SKILL_JOB_LIST", "phase JOB", "phase JOB_LIST", "sequence Menu",
            "sequence MenuForce", "phase CHARA_ADD", "phase CHARA_ADD_DIALOG", "phase CHARA_ADD", "sequence Menu",
            "sequence MenuItem", "sequence Menu",
            "sequence MenuShop", "phase BUY", "phase BUY_DIALOG", "phase BUY", "phase SELL", "phase SELL_DIALOG", "phase SELL", "sequence Menu",
            "sequence MenuCustom", "phase UPGRADE_EQUIP_LIST", "phase UPGRADE_RUNE_LIST", "phase UPGRADE_DIALOG", "dialog \"Confirm\" \"TXT_DIALOG_MES_CUSTOM_UPGRADE\"", "sequence Menu",
            "sequence MenuOption", "sequence Menu", "sequence MenuKeyConfig", "sequence Menu", "sequence MenuManual", "sequence Menu",
            "sequence MenuTrophy", "sequence Menu",
            "sequence MenuSave", "sequence Menu", "sequence MenuLoad", "dialog \"Confirm\" \"TXT_DIALOG_MES_LOAD\"", "scene Load", "scene WorldMap");
        Assert.DoesNotContain("sequence MenuFreeBattle", printed);
        Assert.DoesNotContain("Exception", printed);
        Assert.Equal(0, code);

        // As loaded from slot 2: the recruit's fee paid (level 1, one rank point: (1/5 + 1) * 1 * 50 + 200),
        // the potion bought at 50 and sold at 25, the customization trophy's present of 100 taken (those that
        // the stage won stay), the first character unarmed.
        Assert.True(StaticParam.system.Data.slotHeader[1].isSave);
        Assert.Equal(saved.money - 250 - 50 + 25 + 100, GlobalParam.I.s.Mony);
        Assert.Equal((1, 1), (GlobalParam.I.s.trophyParam[(int)TrophyTableLabel.TROPHY_TABLE_CS07], GlobalParam.I.s.trophyGet[(int)TrophyTableLabel.TROPHY_TABLE_CS07]));
        Assert.True(GalaxyManager.Instance.StatsAndAchievements.GetAchievement(((int)PSTrophyTableLabel.PS_TROPHY_TABLE_07).ToString()));
        Assert.Equal(presents, GlobalParam.I.Trophy_GetPresentNum());
        Assert.Equal(saved.party + 1, GlobalParam.I.PlayerList.Count);
        Assert.Equal(potions, GlobalParam.I.GetHaveNum(ItemLabel.ITEM_001_HP_01));
        hero = GlobalParam.I.PlayerList[0];
        Assert.Equal(EquipLabel.NONE, hero.s.EquipInfo[(int)eEquipSlot.WEAPON].Label4);
        Assert.Equal(atk - 10, hero.GetParam(eCharaParam.ATK));
        Assert.Equal(rPad.Y, DF.GetKeyPad(eKeyConfig.X));
        Assert.Equal(0, GlobalParam.I.GetHaveNum((RuneLabel)2));
        Assert.Contains(GlobalParam.I.s.HaveList, i => i.equip == EquipLabel.EQUIP_ONESWORD_01 && (i.e_rune1 == (RuneLabel)2 || i.e_rune2 == (RuneLabel)2));
    }

    // The rune tab of Items (Q from the first tab) and of the shop's Buy list (E three times), on its first
    // rune type (the right trigger): the window names the type; Items lists the rune that the first stage
    // gave (the shop sells none).
    [Fact]
    public void TheRuneTabsOfItemsAndTheShopListTheRunesOfAType()
    {
        string Window(UIScrollList list) => ((TMPro.TMP_Text)GameWorld.Get(list, "m_WindowNameText")).text;
        var listed = (List<ItemInfo>)GameWorld.Get(Scene_WorldMap_Behaviour.SEQ.GetSeq(eWorldMapSeq.MenuItem.Id()), "m_ItemInfoList");
        string printed = BattleJobsRun.Run(new Keys(BattleJobsRun.Lines(BattleJobsRun.NewGame + BattleJobsRun.StageStart + BattleJobsRun.Placement
            + BattleJobsFlowTests.Win + W.Result).Concat(new object[] {
            "X", "S 5", "S 5", "S 5", "Return", "Q", "Alpha3", () => { Assert.Equal("RUNE_TYPE_PARAM", Window(W.R.MENU.item.itemList)); Assert.Equal(new[] { (RuneLabel)2 }, listed.Select(i => i.rune)); },
            "C", "S 5", "Return", "Return", "E", "E", "E", "Alpha3", () => Assert.Equal("RUNE_TYPE_PARAM", Window(W.R.MENU.chara.shopItemList)) }).ToArray()));

        Sys.InOrder(printed, "sequence MenuItem", "sequence MenuShop", "phase BUY");
        Assert.DoesNotContain("Exception", printed);
    }
}
