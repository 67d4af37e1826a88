/// <summary>
/// Puts a one-use ONE_MAT_ATK_CHANGE state, value 0, on the user.
/// </summary>
public class SkillFunc_509 : SkillFuncBase
{
    public override void SetOneSkill(CharaInfo pUse)
    {
        pUse.SetStateParam(StateLabel.ONE_MAT_ATK_CHANGE, 0, eTurnType.ONE, 1);
    }
}
