// Job 6, the shop (Seq_WorldMap_MenuShop): buying and selling against money, stock and limits.
using UnityEngine;
using Xunit;
using W = WorldMapJobsWorld;

[Collection("Game")]
public class WorldMapJobsShopTests
{
    /// <summary>The shop's top menu, with one potion on sale (buy 120, sell 60, at most 99 held).</summary>
    static void OpenShop(int money, int have)
    {
        W.Build();
        W.Member(40);
        var potion = ExcelDBController.GetData(ItemLabel.ITEM_001_HP_01);
        potion.Buy = 120;
        potion.Sell = 60;
        potion.NumMax = 99;
        GlobalParam.I.s.Mony = money;
        if (have > 0) GlobalParam.I.AddHave(ItemLabel.ITEM_001_HP_01, have);
        W.Enter(60);
        W.Press(KeyCode.X, 30);
        for (int i = 0; i < 4; i++) W.Press(KeyCode.S, 2);
        W.Press(KeyCode.Return, 10);
        Assert.Equal((int)eWorldMapSeq.MenuShop, W.ActiveSeq);
    }

    [Theory]
    [InlineData(1000, 760, 2)]   // two potions at 120
    [InlineData(100, 100, 0)]    // less than one price: refused, no count dialog
    public void BuyingTakesThePriceTimesTheCountAndAddsTheStock(int money, int moneyAfter, int haveAfter)
    {
        OpenShop(money, 0);
        W.Press(KeyCode.Return, 20);   // buy
        W.Press(KeyCode.Return, 20);   // the potion
        W.Press(KeyCode.D, 5);         // one more
        W.Press(KeyCode.Return, 30);   // confirm the count

        Assert.Empty(Host.Exceptions);
        Assert.False(UIDialogShop.I.GetActive());
        Assert.Equal(moneyAfter, GlobalParam.I.s.Mony);
        Assert.Equal(haveAfter, GlobalParam.I.GetHaveNum(ItemLabel.ITEM_001_HP_01));
    }

    [Theory]
    [InlineData(1000, 1120, 1)]                    // two sold at 60
    [InlineData(9999990, 9999990, 3)]              // the sale would pass the money cap: refused
    public void SellingAddsTheSellPriceUpToTheMoneyCap(int money, int moneyAfter, int haveAfter)
    {
        OpenShop(money, 3);
        W.Press(KeyCode.S, 5);
        W.Press(KeyCode.Return, 20);   // sell
        W.Press(KeyCode.Return, 20);   // the potion
        W.Press(KeyCode.D, 5);         // one more
        W.Press(KeyCode.Return, 30);   // confirm the count

        Assert.Empty(Host.Exceptions);
        Assert.Equal(moneyAfter, GlobalParam.I.s.Mony);
        Assert.Equal(haveAfter, GlobalParam.I.GetHaveNum(ItemLabel.ITEM_001_HP_01));
    }
}
