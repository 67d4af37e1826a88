/*
 * Grants the user the one-use ONE_HIT_P_UP_HP_LOW state with strength m_ParamB.
 */
using lorriMex;
using Debug = UnityEngine.Debug;

// サバイブ
public class SkillFunc_247 : SkillFuncBase
{
    public override void SetOneSkill(CharaInfo pUse)
    {
        pUse.SetStateParam(StateLabel.ONE_HIT_P_UP_HP_LOW, m_ParamB, eTurnType.ONE, 1, null, true);
    }
}
