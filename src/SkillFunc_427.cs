using UnityEngine;
using lorriMex;


// 2022.05.13 エスカロート　ドロップ量アップ　５メートル秒、２倍　1～999％
public class SkillFunc_427 : SkillFuncBase
{
	/// <summary>
	/// 学習能力確認
	/// </summary>
	public override void SetOneSkill( CharaInfo pUse )
	{
		// Applies a one-shot state carrying m_ParamB, so the effect lasts only for this single
		// use.
		pUse.SetStateParam( StateLabel.ONE_DROP_GOLD, m_ParamB, eTurnType.ONE );
	}


}
