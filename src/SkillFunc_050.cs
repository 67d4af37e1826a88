using UnityEngine;

//行動開始時に相手のMPを３０％回復させる
public class SkillFunc_050 : SkillFuncBase
{
}
