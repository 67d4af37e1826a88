/*
 * Summons a random enemy onto an empty ground cell chosen as the target. UseCheck limits use to
 * enemy units that have summoned fewer than m_ParamC times while the map holds few enough active
 * enemies, and TargetCheck accepts only an unoccupied cell that allows movement for the summoner's
 * move type. SetSkillParam picks a label from the positive entries of the skill's ParamA, builds
 * the new enemy from the summoner's level, AI group and facing, adds it to the enemy list and
 * rebuilds the turn order. Each summon raises SummonNum, which the next UseCheck compares against
 * m_ParamC.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class SkillFunc_646 : SkillFuncBase
{
    /// <summary>
    /// 設置位置が対象
    /// </summary>
    public override bool GetType_TargetToGround()
    {
        return true;
    }

    /// <summary>
    /// スキルの使用判定 特に AI
    /// </summary>
    public override bool UseCheck(CharaInfo pUse)
    {
        // プレイヤーは禁止
        if (pUse.s.UType != eUType.ENEMY) return false;

        // 残り召喚数
        if (pUse.s.SummonNum >= m_ParamC) return false;

        // フィールド上の敵数
        int u = 0;
        for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
        {
            if (GlobalParam.I.EnemyList[i] != null && GlobalParam.I.EnemyList[i].s.BattleFlag == eBattleChara.MAP) u++;
        }
        // With m_ParamB 3, five counted enemies give 4 > 3 and block the summon, while four give 3
        // and allow it.
        if (u - 1 > m_ParamB) return false;

        return true;
    }


    /// <summary>
    /// ターゲットエリアにキャラがいるか判定
    /// </summary>
    public override bool TargetCheck(CharaInfo pUse, MapInfo pTargetMap, eTargetType override_type = eTargetType.NONE)
    {
        MapInfo aMapInfo = pTargetMap;

        // そこにキャラがいたら失敗
        if (aMapInfo.GetCharaInfo(true) != null) return false;

        // マップにあるオブジェクトに使用禁止のデータがあるか
        MapObjectInfo mObject = Scene_Battle_Behaviour.R.battle.GetMapObject(pTargetMap.x, pTargetMap.y);
        // A map object on the cell blocks the summon only when its table row exists and forbids
        // movement; no object or no row lets the check continue.
        if (mObject != null)
        {
            MapObject mData = ExcelDBController.GetData(mObject.label);
            if (mData != null && mData.MoveOk == false) return false;
        }

        Enemy eData = ExcelDBController.GetData(pUse.s.ELabel);
        return pUse.CheckLenMoveStopCheckSet(pTargetMap.x, pTargetMap.y, eCharaSize.S1x1, eData.MoveType);
    }



    /// <summary>
    /// スキルの戦闘処理 指定マスに召喚
    /// </summary>
    public override IEnumerator SetSkillParam(CharaInfo pUse, MapInfo pTargetMap, DamageInfo[] damage_info)
    {
        // 召喚敵リストをクリア
        m_SummonList.Clear();

        // サモンモンスターを抽出
        for (int i = 0; i < m_SkillDB.ParamA.Length; i++)
        {
            // Zero and negative entries are skipped, so unused slots in ParamA never become a
            // summon candidate.
            if (m_SkillDB.ParamA[i] > 0) m_SummonList.AddEx(m_SkillDB.ParamA[i]);
        }

        // 召喚リストからランダムで抽出召喚
        int random = lorriMex.SingletonMonoBehaviour<RandomTableManager>.I.GetRange(m_SummonList.Count);
        int label = m_SummonList[random];


        // キャラ生成用のデータの作成
        MAP_ENEMY data = new MAP_ENEMY();
        data.MapEditorID = -1;
        data.EnemyLabel = (EnemyLabel)label;
        data.x = pTargetMap.x;
        data.y = pTargetMap.y;
        // 呼び出し元のデータを使う
        data.Lv1 = pUse.s.Lv;
        data.AIGroup = pUse.s.GmpAIGroup;
        data.Direct = pUse.s.Direct;
        data.AIType = (int)pUse.s.aiType;
        // 召喚敵のAI設定
        data.Flag2 = new int[9];
        data.Flag2[1] = 0;
        data.Flag2[2] = 0;
        data.Flag2[3] = 1;
        data.Flag2[4] = 1;


        // キャラ生成
        CharaInfo aChara = new CharaInfo();
        aChara.InitCharaData(data, true);
        aChara.isLoad = true;

        // 3Dキャラ生成
        yield return CreateCharaModel(aChara, pTargetMap, pUse.s.Direct);

        // キャラリストに追加
        if (GlobalParam.I.EnemyList.Contains(aChara) == false)
            GlobalParam.I.EnemyList.AddEx(aChara);
        aChara.s.FuncActv = false;
        aChara.s.FuncMove = false;
        aChara.s.FuncNum = 1;
        aChara.s.FuncMax = 1;

        // 行動順リストを更新
        GlobalParam.I.CreateBattleOrderList();
        // The on-screen order list is refreshed after the battle order is rebuilt, so it includes
        // the new enemy.
        Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();



        Scene_Battle_Behaviour.R.battle.SetMainColorPower();



        // 召喚数加算
        pUse.s.SummonNum++;
    }


    #region 変数

    /// <summary>
    /// Scratch list reused across calls; SetSkillParam clears it before refilling, so earlier
    /// candidates never carry over.
    /// </summary>
    private List<int> m_SummonList = new List<int>(8);

    #endregion
}
