/*
 * Strips both buffs and debuffs from the target and shows a single message picked by which removal
 * reported success. The AI side ignores buffs: it uses and scores the skill only by the number of
 * debuffs GetDeleateDebuffNum finds on the target.
 */
using System.Collections;
using lorriMex;


/// <summary>
/// G_RM_STATE_ALLCLR系
/// </summary>
public class SkillFunc_146 : SkillFuncBase
{
	/// <summary>
	/// スキル効果[解説:]
	/// </summary>
	public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
	{
		// Both removals run before any message check, so neither can be skipped. The flag passed
		// is true when user and target have different UType.
		bool buff = pTarget.RemoveBuffStateAll( pUse.s.UType != pTarget.s.UType );
		bool deb = pTarget.RemoveDebuffStateAll();

		// If neither removal returns true, no message is shown at all.
		if (buff && deb)
		{
			pTarget.SetDamageView(StateLabel.MES_ALL_REMOVE, 0, false);
		}
		if (buff && deb == false)
		{
			pTarget.SetDamageView(StateLabel.MES_BUFF_REMOVE, 0, false);
		}
		if (buff == false && deb)
		{
			pTarget.SetDamageView(StateLabel.MES_DEBUFF_REMOVE, 0, false);
		}
		yield break;
	}

	/// <summary>
	/// AIの使用判定
	/// </summary>
	public override bool GetAIUseCheck(CharaInfo pUse, CharaInfo pTarget)
	{
		if (GetDeleateDebuffNum(pTarget) > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// AIのターゲット選定時スコア加算値分計算を行う
	/// </summary>
	public override int GetBestScore(CharaInfo pUse, CharaInfo pTarget)
	{
		// For example, three removable debuffs give a score of 30.
		return GetDeleateDebuffNum(pTarget) * 10;
	}
}
