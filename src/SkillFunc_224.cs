/*
 * Grants the user a one-use attack buff of (1000 - Hate) / m_ParamB, using integer division; Hate
 * 400 with m_ParamB 20 gives 30.
 */
using lorriMex;
using Debug = UnityEngine.Debug;

// ディフェンド
public class SkillFunc_224 : SkillFuncBase
{
    public override void SetOneSkill(CharaInfo pUse)
    {
        int param = (1000 - pUse.s.Hate) / m_ParamB;
        pUse.SetStateParam(StateLabel.ONE_ATK_P_UP_HATE_LOW, param, eTurnType.ONE, 1, null, true);
    }
}
