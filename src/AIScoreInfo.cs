/*
 * Accumulates the factors of one AI action score: a base value multiplied by percentage bonuses,
 * optionally merged from several targets through AddScore, then scaled by list, location and
 * action percentages in GetLastScore.
 */
using System.Collections.Generic;
using lorriMex;
using UnityEngine;

public class AIScoreInfo
{
    public int baseScore = 0;
    public int addScore  = 0;
    public int addNum    = 0;

    public int hateBonus   = 0;
    public int targetBonus = 0;
    public int hitBonus    = 0;
    public int damageBonus = 0;
    public int killBonus   = 0;

    public int listBonus = 0;
    public int moveBonus = 0;
    public int funcBonus = 0;

    public int cost = 0;

    public void Initialize()
    {
        baseScore    = 0;
        addScore     = 0;
        addNum       = 0;
        hateBonus    = 0;
        targetBonus  = 0;
        hitBonus     = 0;
        damageBonus  = 0;
        killBonus    = 0;
        listBonus    = 0;
        moveBonus    = 0;
        funcBonus    = 0;
        cost         = 0;
    }

    public void Copy(AIScoreInfo pOrg)
    {
        baseScore    = pOrg.baseScore;
        addScore     = pOrg.addScore;
        addNum       = pOrg.addNum;
        hateBonus    = pOrg.hateBonus;
        targetBonus  = pOrg.targetBonus;
        hitBonus     = pOrg.hitBonus;
        damageBonus  = pOrg.damageBonus;
        killBonus    = pOrg.killBonus;
        listBonus    = pOrg.listBonus;
        moveBonus    = pOrg.moveBonus;
        funcBonus    = pOrg.funcBonus;
        cost         = pOrg.cost;
    }

    /// <summary>
    /// Merges another target: its combined score is summed into addScore, while base, hate and the
    /// four hit-related bonuses keep the highest value seen; list, move and func bonuses and cost
    /// are untouched.
    /// </summary>
    public void AddScore(AIScoreInfo pInfo)
    {
        addScore += pInfo.GetOneScore();
        addNum++;

        if (baseScore   < pInfo.baseScore)
            baseScore = pInfo.baseScore;

        if (hateBonus < pInfo.hateBonus)
            hateBonus = pInfo.hateBonus;

        if (targetBonus < pInfo.targetBonus)
            targetBonus = pInfo.targetBonus;

        if (hitBonus < pInfo.hitBonus)
            hitBonus = pInfo.hitBonus;

        if (damageBonus < pInfo.damageBonus)
            damageBonus = pInfo.damageBonus;

        if (killBonus < pInfo.killBonus)
            killBonus = pInfo.killBonus;
    }

    /// <summary>
    /// Percent arithmetic left to right with truncation: base 100, hate 150 and bonuses summing to
    /// 100 give 100*150/100 = 150, then 150*100/100 = 150.
    /// </summary>
    public int GetOneScore()
    {
        return baseScore * hateBonus / 100 * (targetBonus + hitBonus + damageBonus + killBonus) / 100;
    }

    /// <summary>
    /// Uses the summed merged score when AddScore ran, else this object's own. The three
    /// percentages default to 0, so the result is 0 unless each is set; e.g. 150 at 80%, 50% and
    /// 100% gives 120, 60, 60. A non-positive cost is raised to 1 here but does not enter the
    /// result.
    /// </summary>
    public int GetLastScore()
    {
        int ret = 0;

        if (addNum > 0)
            ret = addScore;
        else
            ret = GetOneScore();

        ret = ret * listBonus / 100;
        ret = ret * moveBonus / 100;
        ret = ret * funcBonus / 100;

        if (cost <= 0)
            cost = 1;

        return ret;
    }

    public string GetDebugOutString()
    {
        string ret = "";

        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG) == false)
            return ret;

        if (addNum > 0)
            ret += "スコア(" + addScore.ToString() + ")[" + addNum.ToString() + "] ";
        else
            ret += "スコア(" + GetOneScore().ToString() + ") ";
        ret += "[";
        ret += "Base(" + baseScore.ToString() + ") ";
        ret += "Hate(" + hateBonus.ToString() + ") ";
        ret += "Target(" + targetBonus.ToString() + ") ";
        ret += "Hit(" + hitBonus.ToString() + ") ";
        ret += "Damage(" + damageBonus.ToString() + ") ";
        ret += "Kill(" + killBonus.ToString() + ") ";
        ret += "]";
        ret += " * ";

        ret += "List(" + listBonus.ToString() + "%)";
        ret += " * ";
        ret += "地点(" + moveBonus.ToString() + "%)";
        ret += " * ";
        // GetLastScore runs before the cost is appended, so the logged cost is at least 1.
        ret += "行動(" + funcBonus.ToString() + "%) = " + GetLastScore().ToString();
        ret += "：";
        ret += "コスト(" + cost.ToString() + ")";
        return ret;
    }
}
