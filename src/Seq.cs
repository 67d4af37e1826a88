/*
 * Resets the game-wide state in GlobalParam for a new game or a second playthrough, and places the
 * battle map cursor. GemeInit destroys spawned character models, clears the player and per-run
 * lists, and rebuilds the one-shot state list from the state table. With init2nd true it keeps
 * items, play time, clear counts, trophies, money and event flags, resetting only the flags marked
 * Initialize. SetCslPos stores and shows a cursor position only after the battle map has loaded.
 */
using System;
using UnityEngine;

using lorriMex;

public static class Seq
{
    public static void GemeInit(bool init2nd)
    {
        for ( int i = 0; i < GlobalParam.I.createCharaModelList.Count; i++)
        {
            RLib.Destroy(GlobalParam.I.createCharaModelList[i]);
        }
    
        GlobalParam.I.createCharaModelList.Clear();


	    if(init2nd == false)
	    {
		    GlobalParam.I.InitializeItem();
	    }
	
	    GlobalParam.I.job.SetData();

	    //プレイヤーのモデルクリアーしないとまずいかな?プレイヤー決まる前に呪文覚えるから力技で。
	    GlobalParam.I.PlayerList.Clear();

		GlobalParam.I.oneStateList.Clear();
	    // Scans state labels from NONE up to 211 and collects each one whose table entry has
	    // OneFlag set.
	    for (StateLabel lab = StateLabel.NONE; (int)lab < 212; lab++)
	    {
		    if (ExcelDBController.GetData(lab).OneFlag)
		    {
			    RLib.AddEx(GlobalParam.I.oneStateList, lab);
		    }
        }



        // On a second run the starting stage depends on the story type; otherwise the current
        // stageSelect is kept. StageStory and StageNow both start from it.
        if (init2nd && GlobalParam.I.GetStoryType() == eStoryType.DS)
        {
            GlobalParam.I.stageSelect = StageLabel.STAGE_DOG01;
        }
        //始めるときは猫に設定
        if (init2nd && GlobalParam.I.GetStoryType() == eStoryType.CS)
        {
            GlobalParam.I.stageSelect = StageLabel.STAGE_CAT01;
        }
        GlobalParam.I.s.StageStory = GlobalParam.I.stageSelect;
        GlobalParam.I.s.StageNow = GlobalParam.I.s.StageStory;

        GlobalParam.I.s.ShopList.Clear();
        GlobalParam.I.s.ShopListOld.Clear();
        GlobalParam.I.s.FreeStageList.Clear();
        GlobalParam.I.s.FreeStageListOld.Clear();

        if ( init2nd == false )
        {
            GlobalParam.I.s.PlayTime = 0f;
        }
	
	    // A new seed from 0 to 65534 is drawn on every call, including second runs.
	    RandomTableManager.I.Initialize(UnityEngine.Random.Range(0, 65535));
	


        if ( init2nd == false )
        {
			GlobalParam.I.s.ClearNum = 0;
			GlobalParam.I.s.ClearNow = 0;
            // Clears the 31 trophy progress and trophy obtained entries.
            for (int m = 0; m < 31; m++)
            {
				GlobalParam.I.s.trophyParam[m] = 0;
                GlobalParam.I.s.trophyGet[m] = 0;
            }
        }


        GlobalParam.I.s.worldMapPopup = new bool[64];
        GlobalParam.I.s.worldMapPath = new bool[50];


		GlobalParam.I.s.ScpBackLogList.Clear();

		if(init2nd == false)
		{
			GlobalParam.I.s.BeastPower = 0;
			GlobalParam.I.s.Mony = 1000;

			GlobalParam.I.s.EquipKnow = new int[258];

			GlobalParam.I.s.Scp_EventFlag4 = new int[362];
			// Each event flag starts from its table default Val, with the array index used as the
			// FlagLabel value.
			for(int t = 0; t < GlobalParam.I.s.Scp_EventFlag4.Length ; ++t)
			{
				GlobalParam.I.s.Scp_EventFlag4[t] = ExcelDBController.GetData((FlagLabel)t).Val;
			}

			GlobalParam.I.s.MapObjectOpen = new int[294];
		}
		else
		{
			//2回目プレイになったら、リセットするフラグは初期化する
			for(int i = 0; i < GlobalParam.I.s.Scp_EventFlag4.Length ; ++i)
			{
				Flag d = ExcelDBController.GetData((FlagLabel)i);
				if(d.Initialize)
				{
					GlobalParam.I.s.Scp_EventFlag4[i] = d.Val;
				}
			}		
		}

        GlobalParam.I.s.MapC = MapDataLabel.NONE;
    }

    

    public static bool SetCslPos(int CslX,int CslY) 
    {
        if(false == Scene_Battle_Behaviour.R.battle.MapLoadEnd()){
            return false;
        }

        // A position of Vector3.zero counts as no valid map cell; the stored cursor is then left
        // unchanged.
        if(Scene_Battle_Behaviour.R.battle.GetMapPosition(CslX,CslY) == Vector3.zero){
            return false;
        }

        GlobalParam.I.s.CslX = CslX;
        GlobalParam.I.s.CslY = CslY;

        Scene_Battle_Behaviour.R.mapCursor.SetEnable(true);
        Scene_Battle_Behaviour.R.mapCursor.SetPosition(GlobalParam.I.s.CslX, GlobalParam.I.s.CslY);
        return true;
    }
}
