/*
 * Holds one AI decision of up to two steps, each an action type with a map position, plus a skill
 * label, a score and a note text; GetDebugOutString turns it into a log line when AI logging is
 * enabled.
 */
using UnityEngine;

public class AIResultInfo
{
    public eAIResultType[]     Func = new eAIResultType[2];
    public Vector2Int[]       FuncMap = new Vector2Int[2];
    public SkillLabel         FuncSkill;

    public int                ParamScore;
    public string             debugParam;

    public AIResultInfo()
    {
        Initialize();
    }

    public void Initialize()
    {
        Func[0] = eAIResultType.NONE;
        Func[1] = eAIResultType.NONE;
        FuncMap[0] = Vector2Int.zero;
        FuncMap[1] = Vector2Int.zero;

        FuncSkill = SkillLabel.NONE;

        debugParam = null;
        ParamScore = 0;
    }

    /// <summary>
    /// Copies element by element into this object's own arrays, so the two instances keep separate
    /// arrays afterwards.
    /// </summary>
    public void Copy(AIResultInfo org)
    {
        Func[0] = org.Func[0];
        Func[1] = org.Func[1];

        FuncMap[0] = org.FuncMap[0];
        FuncMap[1] = org.FuncMap[1];

        FuncSkill = org.FuncSkill;

        debugParam = org.debugParam;
        ParamScore = org.ParamScore;
    }

    public void SetFunc1(eAIResultType func_type, Vector2Int func_pos)
    {
        Func[0] = func_type;
        FuncMap[0] = func_pos;
    }

    public void SetFunc2(eAIResultType func_type, Vector2Int func_pos)
    {
        Func[1] = func_type;
        FuncMap[1] = func_pos;
    }

    public void SetFuncParam(SkillLabel skillID, int param_score, string debug_string)
    {
        FuncSkill = skillID;
        debugParam = debug_string;

        ParamScore = param_score;
    }

    public int GetLastScore()
    {
        return ParamScore;
    }

    /// <summary>
    /// Returns an empty string when AI logging is off. With both id and max given, a prefix such as
    /// "[07 / 42] " pads id to the digit count of max; for max of 1000 or more no prefix is
    /// written.
    /// </summary>
    public string GetDebugOutString(int id = -1, int max = -1)
    {
        string ret = "";

        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG) == false)
            return ret;

        if (id != -1 && max != -1)
        {
            if (max < 10)
            {
                ret =  "[" + id.ToString() + " / " + max.ToString() + "] ";
            }
            else
            if (max < 100)
            {
                ret = "[" + id.ToString("00") + " / " + max.ToString() + "] ";
            }
            else
            if (max < 1000)
            {
                ret = "[" + id.ToString("000") + " / " + max.ToString() + "] ";
            }
        }
            
        // The second step is printed after an arrow only when set; both steps share the single
        // FuncSkill, so a SKILL entry in either step shows the same skill. Attack and move use
        // fixed labels, other types their enum name.
        for (int i = 0; i < 2; i++)
        {
            if (i == 1 && Func[i] != eAIResultType.NONE)
                ret += " → ";

            if (Func[i] == eAIResultType.SKILL)
            {
                Skill pSkillData = ExcelDBController.GetData(FuncSkill);
                ret += ((int)pSkillData.SkillLabel).ToString("000") + ":" + pSkillData.SkillName.ja + " (" + FuncMap[i].x.ToString("00") + ", " + FuncMap[i].y.ToString("00") + ")";
            }
            else
            if (Func[i] == eAIResultType.ATTACK)
            {
                ret += "攻撃 (" + FuncMap[i].x.ToString("00") + ", " + FuncMap[i].y.ToString("00") + ")";
            }
            else
            if (Func[i] == eAIResultType.MOVE)
            {
                ret += "移動 (" + FuncMap[i].x.ToString("00") + ", " + FuncMap[i].y.ToString("00") + ")";
            }
            else
            if (Func[i] != eAIResultType.NONE)
            {
                ret += Func[i].ToString() + " (" + FuncMap[i].x.ToString("00") + ", " + FuncMap[i].y.ToString("00") + ")";
            }
        }

        // The note text is appended after the separator even when it is null.
        ret += "：" + debugParam;
        return ret;
    }
}
