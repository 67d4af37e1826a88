/*
 * Moves the user to the target cell as the skill's movement, then grants a chain state if the
 * strike finished the target. SetSkillParamBefore drives the model along m_MovePath frame by
 * frame, re-places the user on the map at the end and updates its return position when it can
 * move. SetSkillParam grants the chain state only when ReActiveFlag is 0, the target's HP is 0 or
 * less and the user does not already hold it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_651 : SkillFuncBase
{
    public override bool GetType_UserMove()
    {
        // スキル発動をユーザーの移動演出で行う
        return true;
    }

    public override IEnumerator SetSkillParam(CharaInfo pUse, CharaInfo pTarget, bool hit_flag, DamageInfo[] damage_info)
    {
        // 対象を倒したら連鎖状態を付与
        if (pUse.s.ReActiveFlag == 0 && pTarget.s.HpNow <= 0 && pUse.IsState(StateLabel.OTH_MORTALCHAIN) == false)
        {
            pUse.SetStateParam(StateLabel.OTH_MORTALCHAIN, 1, eTurnType.TURN, 1);

        }

        yield break;
    }


    public override IEnumerator SetSkillParamBefore(CharaInfo pUse, MapInfo pTargetMap, float move_speed)
    {
        if (pTargetMap != null)
        {
            // スキルで移動する
            if (move_speed == 0) move_speed = 20f;

            // 現在地
            Vector3 from = pUse.Model.GetPosition();
            // ターゲットマス
            Vector3 to = Scene_Battle_Behaviour.R.battle.GetMapPosition(pTargetMap.x, pTargetMap.y);

            m_MovePath.SetTarget(from, to, false, move_speed);

            // １フレーム待機　SetTarget を安全にしておこう
            yield return null;

            Scene_Battle_Behaviour.R.mapCamera.SetAttach(pUse);

            while (m_MovePath.MoveUpdate(pUse.Model.transform, false) == false)
            {
                yield return null;
            }


            // ユーザはＭＡＰに再配置
            Scene_Battle_Behaviour.R.battle.SetMapChara(pUse, pTargetMap.x, pTargetMap.y, true);

            // 移動機能ありなら戻り位置を更新
            if (pUse.s.FuncMove)
            {
                pUse.s.BackX = pTargetMap.x;
                pUse.s.BackY = pTargetMap.y;
            }
        }
    }
}
