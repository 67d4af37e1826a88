/*
 * Answers stage-progress questions from the stage table. SetStageClear moves the story stage
 * counter forward after a story battle or event. The two check methods test a stage's flag
 * condition, and a debug setting can make them return true.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using lorriMex;
using UnityEngine.UI;

public static class MSave
{
    public static void SetStageClear()
    {
        Stage stage = ExcelDBController.GetData(GlobalParam.I.s.StageNow);

        // Only STORY_BATTLE and EVENT stages move StageStory forward. Any other stage type leaves
        // progress unchanged.
        switch (stage.Stype)
        {
            case eStageType.STORY_BATTLE:
            case eStageType.EVENT:
                GlobalParam.I.s.StageStory++;
                break;
        }
    }

    /// <summary>
    /// When free_check is false, the debug override is ignored and only the stage's flag condition
    /// decides.
    /// </summary>
    public static bool GetStageCheck(StageLabel No, bool free_check)
    {
        //フリーチェック
        if (free_check)
        {
            if (StaticParam.GetDebugEnable(eDebugSave.FLEE_OPEN))
                return true;
        }

        Stage tag = ExcelDBController.GetData(No);
        return GlobalParam.I.CheckFlag(tag.FlagLabel, tag.Operation, tag.OperationParam);
    }

    public static bool GetFreeCheck(StageLabel No)
    {
        if (StaticParam.GetDebugEnable(eDebugSave.FLEE_OPEN))
            return true;
        
        Stage tag = ExcelDBController.GetData(No);
        return GlobalParam.I.CheckFlag(tag.FlagLabel, tag.Operation, tag.OperationParam);
    }
}
