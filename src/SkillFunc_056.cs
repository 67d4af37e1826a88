/*
 * Marks the skill as a user-dying type by always returning true from GetType_UserDying.
 */
using UnityEngine;

//瀕死の時にこの技を使うことで、相手にとって「必殺技」になる。
public class SkillFunc_056 : SkillFuncBase
{
	//特技の効果としては、このフラグを１とする
	public override bool	GetType_UserDying()
	{
		return true;
	}
}
