// Save and load, and the data tables, run from the start on the shipped data.
using System;
using System.IO;
using lorriMex;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SystemJobsSaveTests : IDisposable
{
    public SystemJobsSaveTests() => Sys.Begin();
    public void Dispose() => Sys.End();

    static string SaveFile(string name) => Path.Combine(Sys.Saves, "save", name);

    // The shipped tables come out of the "exceldb" bundle at boot and answer by label and by name.
    [Fact]
    public void Tables_LoadFromTheExceldbBundle_AndAnswerByLabelAndByName()
    {
        Sys.Play(out _);
        Assert.True(ExcelDBController.IsLoaded());
        Assert.Equal(10, ExcelDBController.GetData(OptionLabel.OPTION_SE).InitParam);
        Assert.Same(ExcelDBController.GetData(OptionLabel.OPTION_SE), ExcelDBController.GetDataOption("OPTION_SE"));
        Assert.Equal("Confirm", ExcelDBController.GetDataSystemText("TXT_DIALOG_CONFIRM").text.en);
        Assert.Null(ExcelDBController.GetDataOption("OPTION_NOT_THERE"));
    }

    // As a player saves: New Game, the first stage won, a save on the world map into slot 1. The
    // next run's first cursor is Continue, which enters the saved scene through the Load scene; in the one
    // after, Load lists the slots at the saved one, refuses the empty slot below it and loads the saved one
    // after a yes. Both come back with the money saved.
    [Fact]
    public void SavedSlot_IsContinuedAndLoaded_ThroughTheLoadScene()
    {
        int money = WorldMapJobsWorld.SaveOnTheMapAfterTheFirstStage().money;
        Assert.True(File.Exists(SaveFile("slot001")));

        // Continue asks nothing; Load's one dialog is the saved slot's (the empty slot opens none).
        foreach (var (keys, dialogs) in new[] { (WorldMapJobsWorld.Continue, 0),
            (new[] { "Return", "wait 60", "S", "S", "Return", "S", "Return", "W", "Return", "Return", "wait 240" }, 1) })
        {
            string printed = Sys.Play(out _, keys);
            Sys.InOrder(printed, "phase MAIN", "scene Load", "sequence LOAD", "scene WorldMap");
            Assert.Equal(dialogs, printed.Split("TXT_DIALOG_MES_LOAD").Length - 1);
            Assert.DoesNotContain("Exception", printed);
            Assert.Equal((SAVE_SLOT)0, GlobalParam.I.loadSlot);
            Assert.Equal(money, GlobalParam.I.s.Mony);
        }
    }

    // A missing file (read as compressed) or an empty one reads as "".
    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void MissingOrEmptySave_ReadsAsEmpty_AndGivesFreshData(bool compress, bool emptyFile)
    {
        StaticParam.InitializeSave();
        if (emptyFile)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile("slot001")));
            File.WriteAllBytes(SaveFile("slot001"), new byte[0]);
        }
        Assert.Equal("", Platform_SaveLoad.Load("slot001", compress));
        StaticParam.slot[0].Load(compress);
        Assert.Null(StaticParam.slot[0].Data.Data);
    }

    // The slot header shows play time as hours and minutes, pinned at 99:99 past 99 hours.
    [Theory]
    [InlineData(3725f, 1, 2)]
    [InlineData(100f * 3600f, 99, 99)]
    public void SlotHeader_PlayTime(float seconds, int hours, int minutes)
    {
        var header = new SaveSlotHeader();
        header.SetData(new SaveData { PlayTime = seconds, isSave = true });
        Assert.Equal((hours, minutes), (header.TimeH, header.TimeM));
        Assert.True(header.isSave);
    }

    // A save from an older build has shorter tables: loading keeps its values and grows them to size.
    [Fact]
    public void OldSaveArrays_AreGrownKeepingTheirValues()
    {
        var data = new SaveData { Scp_EventFlag4 = new int[300], trophyParam = null, MapObjectOpen = new int[400] };
        data.Scp_EventFlag4[299] = 5;
        data.MapObjectOpen[10] = 1;
        data.DataArrayCheck();
        Assert.Equal((362, 5, 0), (data.Scp_EventFlag4.Length, data.Scp_EventFlag4[299], data.Scp_EventFlag4[300]));
        Assert.Equal((294, 1), (data.MapObjectOpen.Length, data.MapObjectOpen[10]));
        Assert.Equal(31, data.trophyParam.Length);
    }

    // Loading a slot the header marks unsaved gives blank slot data, not an error.
    [Fact]
    public void LoadOfAnUnsavedSlot_GivesBlankSlots()
    {
        Sys.Play(out _);
        GlobalParam.I.SlotData1.SaveData.Mony = 5;
        MSaveLoad.StartLoad(7);
        Assert.Equal(0, GlobalParam.I.SlotData1.SaveData.Mony);
        Assert.False(GlobalParam.I.SlotData2.SaveData.isSave);
    }
}
