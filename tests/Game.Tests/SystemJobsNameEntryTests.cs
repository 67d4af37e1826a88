// Name entry and random names (UINameEntry, RandomName, GlobalParam.GetRandomName) where the
// world map's character screen calls them, run from the start on the shipped data with keys.
using System;
using TMPro;
using Xunit;
using W = WorldMapJobsWorld;

[Collection("Game")]
public class SystemJobsNameEntryTests : IDisposable
{
    public SystemJobsNameEntryTests() => Sys.Begin();
    public void Dispose() => Sys.End();

    // A recruit (no model of his own, so he takes a random name) is renamed: the entry starts from his
    // random name (the letters of its label: CAT_K reads CATK), the delete key empties it, the random key
    // draws another name of his tribe (his own is taken), a typed letter (the key under the cursor) is
    // added, and start confirms.
    [Fact]
    public void ARecruitIsRenamedFromHisRandomNameWithTypedLetters()
    {
        W.SaveOnTheMapAfterTheFirstStage();
        string printed = Sys.Play(out int code, W.Keys(W.Continue,
            "X", "S 5", "Return", "S 5", "Return", "Return", "Return 60", "C", "C",   // formation: recruit
            "W 5", "Return", "E 10", "E 10",                                       // the characters: the recruit
            "LeftShift", "X", "X", "X", "X", "Z", "Return", "LeftShift"));         // name entry

        Sys.InOrder(printed, "sequence MenuForce", "phase CHARA_ADD_DIALOG", "sequence MenuChara", "phase NAME_ENTRY", "phase TOP");
        Assert.DoesNotContain("Exception", printed);
        Assert.Equal(0, code);
        var recruit = GlobalParam.I.PlayerList[2];
        string own = ExcelDBController.GetData(recruit.s.RandomName).CharaName.Get().Replace("_", "");
        Assert.Matches("^CAT[A-O]J$", recruit.s.SetName);
        Assert.NotEqual(own + "J", recruit.s.SetName);
        Assert.Equal(recruit.s.SetName, W.R.MENU.chara.nameEntry.GetSettingName(false));
    }
}
