/*
 * Acts on an ally other than the user, whether dead or still on the map. A dead target is revived
 * with chance m_ParamA and gets HP and MP from the nonzero damage_info entries. A target on the
 * map instead has the bad states chosen by m_ParamC cured and all debuffs removed. In both cases
 * the camera then returns to the user with a zoom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;
using Debug = UnityEngine.Debug;

// ファイナリペア
public class SkillFunc_237 : SkillFuncBase
{
    public override int GetResurrectionPer(CharaInfo pTarget)
    {
        return m_ParamA;
    }

    public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
    {
        CharaInfo pTarget = pTargetMap.GetCharaInfo(true);
        if (pTarget == null) { return false; }
        if (ReferenceEquals(pUse, pTarget)) { return false; }
        if (pUse.s.UType != pTarget.s.UType) { return false; }

        // Dead targets go to the revive branch and map targets to the cleansing branch; any other
        // state is rejected.
        if (pTarget.s.BattleFlag == eBattleChara.DEAD) { return true; }
        else if (pTarget.s.BattleFlag == eBattleChara.MAP) { return true; }

        return false;
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        if (pTarget.s.BattleFlag == eBattleChara.DEAD)
        {
            if (RandomTableManager.I.CheckRandomPercent(GetResurrectionPer(pTarget)))
            {
                pTarget.ResetStatus();
                pTarget.s.BattleFlag = eBattleChara.MAP;
                // HP starts at 0, so the negated HP heal becomes the new HP.
                pTarget.s.HpNow = 0;
                // Each entry is applied according to its own targetType, HP or MP; zero entries
                // are skipped and add no hate.
                for (int ii = 0; ii < damage_info.Length; ii++)
                {
                    if (!damage_info[ii].IsDamageZero())
                    {
                        if (damage_info[ii].targetType == eDamageTarget.HP)
                        {
                            pTarget.SetDamageView(StateLabel.VIEW_HP_HEAL, damage_info[ii].damage, false, SystemTextLabel.NONE);
                            pTarget.AddHP(-damage_info[ii].damage);
                        }
                        if (damage_info[ii].targetType == eDamageTarget.MP)
                        {
                            pTarget.SetDamageView(StateLabel.VIEW_MP_HEAL, damage_info[ii].damage, false, SystemTextLabel.NONE);
                            pTarget.AddMP(-damage_info[ii].damage);
                        }
                        // Hate grows by the size of each applied heal, HP and MP alike.
                        pUse.TmpHateAdd += Mathf.Abs(damage_info[ii].damage);
                    }
                }
                pTarget.SetStatusIcon();
            }
        }
        else
        {
            BadStateHeal(m_ParamC, pTarget);

            if (pTarget.RemoveDebuffStateAll())
            {
                pTarget.SetDamageView(StateLabel.MES_DEBUFF_REMOVE, 0, false, SystemTextLabel.NONE);
            }
        }

        // Runs after either branch, including a failed revive roll.
        yield return WaitTime(0.5f);
        Scene_Battle_Behaviour.R.mapCamera.SetAttach(pUse);
        Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom(eCameraZoom.Z1, 0.5f, 0.05f);

        // Non-simple mode waits 0.8 s instead of 0.5 s before returning.
        if (!m_SimpleMode)
        {
            yield return WaitTime(0.8f);
        }
        else
        {
            yield return WaitTime(0.5f);
        }
    }
}
