/*
 * Blocks the target's hate recovery for 4 turns and records the user as the source. The AI uses
 * the skill only on targets not already under that state.
 */
using System.Collections;
using lorriMex;

/// <summary>
/// ヘイト回復不可付与系
/// </summary>
public class SkillFunc_181 : SkillFuncBase
{
	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// ヘイト回復不可
		pTarget.SetStateParam(StateLabel.OTH_HATE_NO_RECOVERY, 0, eTurnType.TURN, 4, pUse);
		yield break;
	}

	/// <summary>
	/// AIの使用判定
	/// </summary>
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		// ヘイト回復不可
		if (pTarget.IsState(StateLabel.OTH_HATE_NO_RECOVERY) == false)
		{
			return true;
		}
		// An active state makes the AI decline.
		return false;
	}
}
