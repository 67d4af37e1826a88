/// <summary>
/// Declares no members, so all of its behavior comes from SkillFuncBase unchanged.
/// </summary>
public class SkillFunc_334 : SkillFuncBase {
}
