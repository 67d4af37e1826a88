/*
 * Sorts job labels by the tribe the job database gives them and tracks which jobs count as known,
 * in a flag array held on the GlobalParam singleton. SetData scans the job table, fills one list
 * per tribe and resizes the flag array to the dog list's length, so it must run before flags are
 * set or read. SetJobFlag(CharaInfo) walks the list for the character's tribe and marks each job
 * that the character's CheckJobView accepts. The per-label SetJobFlag and GetJobFlag share one
 * index formula, so several labels land on the same flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using lorriMex;

//==================================================================================
//●ジョブ
//==================================================================================
//==================================================================================
//ジョブのリスト作成
//==================================================================================
[System.Serializable]
public class GlobalJob
{
    //犬族で所持しているジョブのリスト
    public List<JobLabel> DOGList  = new List<JobLabel>(64);

    //猫族で所持しているジョブのリスト
    public List<JobLabel> CATList  = new List<JobLabel>(64);

    //リザード族で所持しているジョブのリスト
    public List<JobLabel> LIZList  = new List<JobLabel>(64);

    //初期化
    public void Initialize()
    {    
        DOGList.Clear();
        CATList.Clear();
        LIZList.Clear();
        // Replaces the flag array on the singleton and drops every known flag; SetData replaces it
        // again with an array sized from the dog list.
        SingletonMonoBehaviour<GlobalParam>.I.s.JobknownFlag = new bool[42];
    }

    //ジョブリストの作成
    public void SetData()
    {
        DOGList.Clear();
        CATList.Clear();
        LIZList.Clear();

        //ジョブのDBを探索
        for(int i=0; i<126; i++)
        {
            // Each integer in the scanned range is cast to a label and looked up; a job whose
            // tribe is none of the three is skipped.
            Job jobdb = ExcelDBController.GetData((JobLabel)i);
            if(jobdb.CharaTribe == CharaTribeLabel.DOG)
            {
                lorriMex.RLib.AddEx<JobLabel>(DOGList, jobdb.JobLabel);
            }
            if(jobdb.CharaTribe == CharaTribeLabel.CAT)
            {
                lorriMex.RLib.AddEx<JobLabel>(CATList, jobdb.JobLabel);
            }
            if(jobdb.CharaTribe == CharaTribeLabel.LIZ)
            {
                lorriMex.RLib.AddEx<JobLabel>(LIZList, jobdb.JobLabel);
            }
        }

        //初期化
        SingletonMonoBehaviour<GlobalParam>.I.s.JobknownFlag = new bool[DOGList.Count];
    }

    //ジョブを取得したか
    public void SetJobFlag(CharaInfo pChara)
    {
        if(pChara == null || pChara.s.CLabel == CharaLabel.NONE)
        {
            return;
        }

        //キャラデータ
        Chara chara_db = ExcelDBController.GetData(pChara.s.CLabel);
        // Characters with no tribe or the OTHER tribe have no list to check, so no flag changes.
        if(chara_db.CharaTribe == CharaTribeLabel.NONE || chara_db.CharaTribe == CharaTribeLabel.OTHER)
        {
            return;
        }

        //DOG-------------------------------
        if(chara_db.CharaTribe == CharaTribeLabel.DOG)
        {
            for(int i=0; i<DOGList.Count; i++)
            {
                // Only unset flags are tested, so this method never clears a flag; because labels
                // share indices, one visible job marks its whole group.
                if(GetJobFlag(DOGList[i]) == false && pChara.CheckJobView(DOGList[i]) == true)
                {
                    SetJobFlag(DOGList[i], true);
                }
            }
        }

        //CAT--------------------------------
        if(chara_db.CharaTribe == CharaTribeLabel.CAT)
        {
            for(int i=0; i<CATList.Count; i++)
            {
                if(GetJobFlag(CATList[i]) == false && pChara.CheckJobView(CATList[i]) == true)
                {
                    SetJobFlag(CATList[i], true);
                }
            }
        }

        //LIZ-------------------------------
        if(chara_db.CharaTribe == CharaTribeLabel.LIZ)
        {
            for(int i=0; i<LIZList.Count; i++)
            {
                if(GetJobFlag(LIZList[i]) == false && pChara.CheckJobView(LIZList[i]) == true)
                {
                    SetJobFlag(LIZList[i], true);
                }
            }
        }
    }

    //指定のジョブへフラグを立てる
    public void SetJobFlag(JobLabel job_label, bool flag)
    {
        if(job_label == JobLabel.NONE)
        {
            return;
        }
        // Label NONE is filtered out above. Multiplying by 3 and then dividing by 3 cancels, which
        // leaves (label - 1) / 3: labels 1 to 3 map to index 0, and label 7 gives 6 / 3 = 2.
        int index = ((((int)job_label - 1) / 3) * 3 ) / 3;
        if(index >= SingletonMonoBehaviour<GlobalParam>.I.s.JobknownFlag.Length)
        {
            return;
        }
        SingletonMonoBehaviour<GlobalParam>.I.s.JobknownFlag[index] = flag;
    }

    //ジョブを取得しているか
    public bool GetJobFlag(JobLabel job_label)
    {
        if(job_label == JobLabel.NONE)
        {
            return false;
        }
        // Same grouping as the setter, so the two formulas must stay in step.
        int index = ((((int)job_label - 1) / 3) * 3 ) / 3;
        if(index >= SingletonMonoBehaviour<GlobalParam>.I.s.JobknownFlag.Length)
        {
            return false;
        }
        return SingletonMonoBehaviour<GlobalParam>.I.s.JobknownFlag[index];
    }
}
