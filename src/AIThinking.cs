/*
 * Picks one turn's action for a battle character on a grid map by scoring every candidate plan,
 * then choosing among them by score. StartAI sets the busy flag and launches TaskUpdate.
 * TaskUpdate builds the side lists and per-character ratings, a heat map that values cells, the
 * usable-skill lists and per-category weights, then runs _SetFunc on a worker task. _SetFunc tries
 * move cells by placing the actor on them temporarily, and lets _SetFunc_Attack and _SetFunc_Skill
 * each register their best plan before one is drawn. If nothing is registered, TaskUpdate falls
 * back to a scored move or a wait, and EndAI clears the busy flag. All scratch lists, score
 * objects and result pools are reused instance fields, so one instance must think for one
 * character at a time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using lorriMex;

/// <summary>
/// Nearly every method here talks to the others through the fields below rather than through
/// parameters or return values. That makes the call order inside TaskUpdate part of the contract: a
/// method that runs too early reads stale or empty scratch data.
/// </summary>
public class AIThinking
{
    /// <summary>
    /// True from just before TaskUpdate is launched until EndAI runs. EndAI runs on every early
    /// exit, at the normal end and after a faulted task. Callers poll it through IsBusy to know
    /// when GetResult holds this run's answer.
    /// </summary>
    private bool m_Busy;

    // AI思考結果
    private List<AIResultInfo> m_ResultList = new List<AIResultInfo>(64);

    // 通常攻撃作業
    private List<AIResultInfo> m_ResultList_Atk = new List<AIResultInfo>(512);
    /// <summary>
    /// Reassigned to the list that GetLenAtkList returns for each candidate cell. This class only
    /// reads it and never fills it.
    /// </summary>
    private List<Vector2Int> m_AtkLenList;
    /// <summary>
    /// Attack strength percentage passed to the normal-attack damage estimate. _SetFunc_Attack
    /// resets it to 100, then adds a passive skill value and an enchant value, e.g. 100 + 20 + 10 =
    /// 130.
    /// </summary>
    private int m_AtkParam = 100;
    /// <summary>
    /// Per-target scratch score. Each _MathScore_* call initializes and fills it, and the caller
    /// must read it right after a true return, before the next scoring call overwrites it.
    /// </summary>
    private AIScoreInfo m_AIScoreInfo1 = new AIScoreInfo();
    /// <summary>
    /// Accumulates the per-target scores of one skill use across every cell of its area; only
    /// GetSkillRangeScore fills it.
    /// </summary>
    private AIScoreInfo m_AIScoreInfo2 = new AIScoreInfo();
    /// <summary>
    /// Holds a copy of the best category's aggregate while skill-then-move plans are built. That
    /// lets moveBonus be rewritten per destination without disturbing m_AIScoreInfo2, which the
    /// next category call would reinitialize.
    /// </summary>
    private AIScoreInfo m_AIScoreInfo3 = new AIScoreInfo();

    // スキル作業
    private List<Vector2Int> m_SkillLenList = new List<Vector2Int>(1000);
    /// <summary>
    /// Area cells for the aim point currently being examined. GetSkillRangeScore reads it as an
    /// implicit input, so SetRangeSkill and GetRangeSkillList must fill it before each call.
    /// </summary>
    private List<Vector2Int> m_SkillRangeList = new List<Vector2Int>(1000);
    /// <summary>
    /// Cells inside the area whose character scored. GetTargetBonusList uses it so that catching
    /// several targets raises the list bonus.
    /// </summary>
    private List<Vector2Int> m_SkillRangeTargetList = new List<Vector2Int>(1000);
    /// <summary>
    /// Candidate plans for the single skill being evaluated. It is cleared per skill, and only its
    /// first entry after sorting survives into the final list.
    /// </summary>
    private List<AIResultInfo> m_ResultList_Skill = new List<AIResultInfo>(10000);
    /// <summary>
    /// Debug text for the score in m_SkillRangeScoreParam, handed back to the caller the same way,
    /// through a field.
    /// </summary>
    private string m_SkillRangeScoreString = "";

    // 距離マップ項目
    private readonly int HEAT02_C_BACK = 1;
    private readonly int HEAT03_C_SIDE = 2;
    private readonly int HEAT01_L_NEAR1 = 1;
    private readonly int HEAT01_L_NEAR2 = 2;
    private readonly int HEAT01_L_NEAR3 = 3;
    private readonly int HEAT01_M_NEAR1 = 1;
    private readonly int HEAT01_M_NEAR2 = 2;
    private readonly int HEAT01_M_NEAR3 = 3;
    private readonly int HEAT02_S_BACK = 1;
    private readonly int HEAT03_S_SIDE = 2;
    /// <summary>
    /// Slots 3 to 5 carry the three top hate targets, and are only weighted when the acting
    /// character is on the enemy side.
    /// </summary>
    private readonly int HEAT04_S_HATE1 = 3;
    private readonly int HEAT05_S_HATE2 = 4;
    private readonly int HEAT06_S_HATE3 = 5;

    // 移動初期位置退避用
    private List<Vector2Int> m_MovePointList = new List<Vector2Int>(256);
    /// <summary>
    /// Holds whichever list object GetLenMoveList returned most recently. The second passes and the
    /// move fallback assign it, so its initial allocation is replaced on first use.
    /// </summary>
    private List<Vector2Int> m_MovePointTmpList = new List<Vector2Int>(256);
    /// <summary>
    /// The chosen plan that GetResult hands out. It is initialized at the start of every run, so a
    /// Func[0] of NONE after thinking means no plan was chosen.
    /// </summary>
    private AIResultInfo m_Result = new AIResultInfo();
    /// <summary>
    /// Starting cell, recorded before any temporary placement. Every scoring pass puts the actor
    /// back here and compares its candidates against it.
    /// </summary>
    private int m_OrgX = -1;
    private int m_OrgY = -1;

    // 移動作業
    private List<AIResultInfo> m_ResultList_Move = new List<AIResultInfo>(512);

    // 行動確率
    private int[] m_FuncParamTmp = new int[9];
    /// <summary>
    /// Per-category weight, indexed by eAIFuncType. SetAIFuncType sets the base values and
    /// SetAIParam scales them by personality. A value of 0 keeps that category out of _SetFunc; a
    /// positive value becomes the funcBonus of the category's plans.
    /// </summary>
    private int[] m_FuncParam = new int[9];

    // スキル分類リスト
    private List<CharaSkillInfo> m_SkillList_Heal = new List<CharaSkillInfo>(64);
    private List<CharaSkillInfo> m_SkillList_Resurrection = new List<CharaSkillInfo>(64);
    private List<CharaSkillInfo> m_SkillList_Attack = new List<CharaSkillInfo>(64);
    private List<CharaSkillInfo> m_SkillList_Magic = new List<CharaSkillInfo>(64);
    private List<CharaSkillInfo> m_SkillList_Buff = new List<CharaSkillInfo>(64);
    private List<CharaSkillInfo> m_SkillList_DeBuff = new List<CharaSkillInfo>(64);
    private List<CharaSkillInfo> m_SkillList_Summon = new List<CharaSkillInfo>(64);
    /// <summary>
    /// The skills that _SetFunc_Skill iterates. Each entry also sits in one or more of the category
    /// lists above, chosen by which of its AIScore slots are positive.
    /// </summary>
    private List<CharaSkillInfo> m_SkillList = new List<CharaSkillInfo>(256);

    // 基本参照リスト
    private List<CharaInfo> m_FellowCharaList = new List<CharaInfo>(32);
    /// <summary>
    /// The ally and opponent lists are relative to the acting character, and they swap when it is
    /// charmed; SetCharaList fills them.
    /// </summary>
    private List<CharaInfo> m_EnemyCharaList = new List<CharaInfo>(32);
    /// <summary>
    /// Every kept character of both sides. DelOneStateAll and the skill reach check walk this list.
    /// </summary>
    private List<CharaInfo> m_AllCharaList = new List<CharaInfo>(64);
    /// <summary>
    /// Opponents in hate order once TaskUpdate has sorted the list; SetHeatMapScore_S reads its
    /// first three entries.
    /// </summary>
    private List<CharaInfo> m_EnemyCharaHateList = new List<CharaInfo>(32);
    /// <summary>
    /// Rebuilt in _SetFunc only when the buff weight is positive. _MathScore_Buff accepts a target
    /// only if its cell appears in this list.
    /// </summary>
    private List<Vector2Int> m_EnemyDangerAreaList = new List<Vector2Int>(4096); // 敵の危険地帯

    // 合計AIスキル情報
    private List<CharaSkillInfo> m_AIlSkillList = new List<CharaSkillInfo>(64);

    // AI_情報
    private CharaInfo m_pChara;
    /// <summary>
    /// True only for enemy-side actors. It is passed to the damage estimates as their final
    /// argument.
    /// </summary>
    private bool m_AIRegiCheck = false;
    /// <summary>
    /// The opposing unit type: PLAYE for enemy-side actors, ENEMY otherwise. The parry, guard, guts
    /// and reflection tests receive it.
    /// </summary>
    private eUType m_TargetType;
    /// <summary>
    /// AI type row for the actor; SetAIParam reads its personality column.
    /// </summary>
    private AIType m_pAITypeDB;
    /// <summary>
    /// Highest heat score among the candidate move cells, floored at 0. The starting cell is scored
    /// with this value, so a plan that stays put never ranks below a moving plan that is otherwise
    /// equal.
    /// </summary>
    private int m_MoveScoreMax;
    /// <summary>
    /// Map size that the map-sized buffers were last allocated for. It starts at 0 by 0, so the
    /// first run on a map with a non-zero size allocates them.
    /// </summary>
    private Vector2Int m_MapSize = new Vector2Int(0, 0);
    /// <summary>
    /// Flat grid of 0 or 1 flags, indexed by y * width + x. Only ListSimple and its helpers use it.
    /// </summary>
    private int[] m_ListCheck = null;
    /// <summary>
    /// Per-cell cache holding a skill's best score at an aim point. It is reset for every skill and
    /// uses the same indexing as m_ListCheck.
    /// </summary>
    private AIScoreTmp[] m_ScoreSave = null;
    /// <summary>
    /// Heat score of the cell currently being tried as the actor's standing cell.
    /// </summary>
    private int m_MoveScore;
    /// <summary>
    /// Cost written into normal-attack scores; _SetFunc_Attack sets it to 1.
    /// </summary>
    private int m_Cost;
    /// <summary>
    /// MP figures derived in _SetFunc from the actor's current and maximum MP; the worked example
    /// is there.
    /// </summary>
    private int m_MpMax;
    private int m_MpNowPar;
    private int m_MpParamA;
    private int m_MpParamB;
    /// <summary>
    /// Output of GetSkillRangeScore. The caller reads it immediately after each call, because the
    /// next call overwrites it.
    /// </summary>
    private int m_SkillRangeScoreParam;
    /// <summary>
    /// Slot 0 is the base layer in every mode: it marks the cells where the relevant characters
    /// stand.
    /// </summary>
    private readonly int HEAT01_C_BASE = 0;
    private readonly int HEAT01_L_BASE = 0;
    private readonly int HEAT01_M_BASE = 0;
    private readonly int HEAT01_S_BASE = 0;

    // AIヒートマップ
    private AIHeatMapInfo m_HeatInfo = null;
    /// <summary>
    /// Pool of reusable result objects, filled with 10000 entries on the first StartAI. Scoring
    /// passes take entries in order through m_AIResultTmpPos instead of allocating, and reset that
    /// position when done, which overwrites earlier temporary entries.
    /// </summary>
    private List<AIResultInfo> m_AIResultTmp = new List<AIResultInfo>(16384);
    /// <summary>
    /// A second pool, of 100 entries, that receives copies of each category's winning plan. The
    /// copies keep m_ResultList valid while the temporary pool is reused.
    /// </summary>
    private List<AIResultInfo> m_AIResultInfo = new List<AIResultInfo>(128);
    /// <summary>
    /// Next free index in m_AIResultTmp; reset at the start and end of each scoring pass.
    /// </summary>
    private int m_AIResultTmpPos = 0;
    /// <summary>
    /// Next free index in m_AIResultInfo; reset when _SetFunc clears m_ResultList.
    /// </summary>
    private int m_AIResultInfoPos = 0;

    // 対象のボーナス
    private int GetTargetBonus(CharaInfo pTarget)
    {
        // Starts at 100, adds 5 per tile of Manhattan distance and then a facing bonus. A target 3
        // tiles away hit from behind scores 100 + 15 + 25 = 140; a null target stays at 100.
        int score = 100;
        if (pTarget != null)
        {
            score += (Mathf.Abs(pTarget.s.PosX - m_pChara.s.PosX) + Mathf.Abs(pTarget.s.PosY - m_pChara.s.PosY)) * 5;
            // A back attack adds 25 and a side attack adds 10; any other direction adds nothing.
            eAtkDirect direct = MBattle.GetAtkDirect(m_pChara, pTarget);
            if (direct == eAtkDirect.BACK)
            {
                score += 25;
            }
            else if (direct == eAtkDirect.SIDE)
            {
                score += 10;
            }
        }
        return score;
    }

    // 対象に対するスキル効果値
    private int GetTargetBonus(CharaInfo pTarget, CharaSkillInfo pCharaSkillInfo)
    {
        // Starts at 100 and adds each AIBonus slot of the skill that is non-zero and applies to
        // this target. A null skill or a null target leaves it at 100.
        int score = 100;

        // ----------
        // 対象ボーナス
        // ----------

        if (pCharaSkillInfo != null && pTarget != null)
        {
            // Both rows are looked up on every call: the skill row supplies the bonus table, and
            // the target's AI type row supplies its range class.
            Skill dbSkill = ExcelDBController.GetData(pCharaSkillInfo.SkillLabel);
            AIType dbAIType = ExcelDBController.GetData(pTarget.s.aiType);

            // デバフ持ち時
            if (dbSkill.AIBonus[1] != 0 && pTarget.AIIsBadState)
            {
                // Slot 1 pays only for targets that SetCharaList marked as carrying one of its
                // listed bad states.
                score += dbSkill.AIBonus[1];
            }

            // 対象の距離タイプ
            if (dbSkill.AIBonus[2] != 0 && dbAIType.AIRange == eAIRange.S)
            {
                // Slots 2, 3 and 4 apply to targets whose AI range class is S, M and L
                // respectively, so at most one of them matches a given target.
                score += dbSkill.AIBonus[2];
            }
            if (dbSkill.AIBonus[3] != 0 && dbAIType.AIRange == eAIRange.M)
            {
                score += dbSkill.AIBonus[3];
            }
            if (dbSkill.AIBonus[4] != 0 && dbAIType.AIRange == eAIRange.L)
            {
                score += dbSkill.AIBonus[4];
            }

            // HP値ボーナス
            if (dbSkill.AIBonus[5] != 0)
            {
                // For characters that CreateListBaseParam rated, AIHpParam runs from 50 to 100, so
                // slot 5 pays between half and all of its value. A slot value of 40 with an
                // AIHpParam of 80 adds 32.
                score += dbSkill.AIBonus[5] * pTarget.AIHpParam / 100;
            }

            // MP値ボーナス
            if (dbSkill.AIBonus[6] != 0)
            {
                score += dbSkill.AIBonus[6] * pTarget.AIMpParam / 100;
            }

            // HPダメージ値ボーナス
            if (dbSkill.AIBonus[7] != 0)
            {
                // Slot 7 rewards missing HP instead. With an AIHpParam of 80 it pays 20 percent of
                // its value, and at most 50 percent, since the rating bottoms out at 50 for a
                // character at 0 HP.
                score += dbSkill.AIBonus[7] * (100 - pTarget.AIHpParam) / 100;
            }

            // MPダメージ値ボーナス
            if (dbSkill.AIBonus[8] != 0)
            {
                // Slot 8 mirrors slot 7, using the MP rating.
                score += dbSkill.AIBonus[8] * (100 - pTarget.AIMpParam) / 100;
            }
        }
        return score;
    }

    // 対象リストに対するスキル効果値
    private int GetTargetBonusList(Vector2Int target_point, List<Vector2Int> target_list, CharaSkillInfo pCharaSkillInfo)
    {
        // Starts at 100. An area that caught more than one scored target adds 10 per target, so
        // three targets give 130, while a single target adds nothing here.
        int score = 100;

        // ----------
        // 複数対象にする代わりにコストを下げています
        // ----------

        if (target_list.Count > 1)
        {
            score += target_list.Count * 10;
        }

        Skill dbSkill = ExcelDBController.GetData(pCharaSkillInfo.SkillLabel);

        // 選択座標に対するボーナス
        if (dbSkill.AIBonus[0] != 0)
        {
            // Slot 0 scales with the Manhattan distance from the actor to the aim point. Aiming 4
            // tiles away with a slot value of -5 subtracts 20, and a positive slot value favours
            // far aim points instead.
            int len = (Mathf.Abs(target_point.x - m_pChara.s.PosX) + Mathf.Abs(target_point.y - m_pChara.s.PosY)) * dbSkill.AIBonus[0];
            score += len;
        }

        // 対象が単一だったとき
        if (target_list.Count == 1)
        {
            // A single scored target earns 10 more only when all of these hold: the skill has a
            // positive area size at its level, a character stands on the aim point, and the scored
            // cell is the aim point itself.
            if (dbSkill.Range[pCharaSkillInfo.GetLv()] > 0)
            {
                if (Scene_Battle_Behaviour.R.battle.GetMapChara(target_point.x, target_point.y) != null)
                {
                    if (target_point.x == target_list[0].x)
                    {
                        if (target_point.y == target_list[0].y)
                        {
                            score += 10;
                        }
                    }
                }
            }
        }

        return score;
    }

    // 移動座標の列挙
    private int GetMaxMoveScore(List<Vector2Int> move_list)
    {
        // Starts at 0, so an empty list or all-negative heat scores give 0.
        int score_max = 0;
        for (int i = 0; i < move_list.Count; i++)
        {
            int point_check = GetScore(move_list[i]);
            if (point_check > score_max)
            {
                score_max = point_check;
            }
        }
        return score_max;
    }

    // 全員の1ターンバフ・デバフを解除する
    private void DelOneStateAll()
    {
        for (int i = 0; i < m_AllCharaList.Count; i++)
        {
            CharaInfo pChara = m_AllCharaList[i];
            if (pChara != null)
            {
                // Characters with a negative coordinate are skipped; only characters placed on the
                // map have their one-turn states cleared.
                if (0 <= pChara.s.PosX && 0 <= pChara.s.PosY)
                {
                    pChara.DelOneStateAll();
                }
            }
        }
    }

    // 射程マップの簡素化
    private List<Vector2Int> ListSimple(List<Vector2Int> pList)
    {
        // Thins large candidate lists by dropping cells that have at least three of their four
        // orthogonal neighbours also in the list, which prunes the interior of filled regions.
        // Lists under 49 cells come back untouched. The list passed in is edited in place and
        // returned, so the caller gets the same object back.
        if (pList.Count < 49) return pList;

        // 射程チェックリスト初期化
        for (int i = 0; i < m_ListCheck.Length; i++)
        {
            // The whole grid is cleared on every call; flags left from the previous list would
            // otherwise count as neighbours.
            m_ListCheck[i] = 0;
        }

        // 射程チェックリスト登録
        for (int i = 0; i < pList.Count; i++)
        {
            // The flat index is y * width + x, so every listed cell must lie inside the map size
            // that TaskUpdate stored.
            int pos = (pList[i].y * m_MapSize.x) + (pList[i].x);
            m_ListCheck[pos] = 1;
        }

        // 詰まり判定
        for (int i = 1; i < pList.Count; i++)
        {
            // The loop starts at index 1, so the first listed cell is never removed. Cells on row
            // 0 or column 0 are never tested.
            if (0 < pList[i].x && pList[i].x < m_MapSize.x)
            {
                if (0 < pList[i].y && pList[i].y < m_MapSize.y)
                {
                    if (ListSimpleBoxCheck(pList[i]))
                    {
                        int pos = (pList[i].y * m_MapSize.x) + (pList[i].x);
                        // The flag is cleared as the cell is removed, so later cells see one
                        // neighbour fewer and the result depends on list order. i steps back
                        // because RemoveAt shifts the next entry into this index.
                        m_ListCheck[pos] = 0;
                        pList.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        return pList;
    }

    // 詰まり判定
    private bool ListSimpleBoxCheck(Vector2Int map_pos)
    {
        // Returns true when at least three of the four orthogonal neighbours are flagged, checking
        // the horizontal ones first so it can stop early. With no horizontal neighbour it is ruled
        // out. With one horizontal and no +y it cannot reach three. Both horizontals plus +y
        // already make three.
        int count = 0;
        if (ListSimplePosCheck(map_pos, 1, 0))
        {
            count++;
        }
        if (ListSimplePosCheck(map_pos, -1, 0))
        {
            count++;
        }
        if (count == 0)
        {
            return false;
        }
        if (ListSimplePosCheck(map_pos, 0, 1))
        {
            count++;
        }
        if (count == 1)
        {
            return false;
        }
        if (count == 3)
        {
            return true;
        }
        if (ListSimplePosCheck(map_pos, 0, -1))
        {
            count++;
        }
        return (3 <= count);
    }

    // 詰まり判定
    private bool ListSimplePosCheck(Vector2Int map_pos, int add_x, int add_y)
    {
        int x = map_pos.x + add_x;
        int y = map_pos.y + add_y;
        // A coordinate of 0 counts as outside, as does anything past the map edge, so neighbours
        // on the first row or column never count.
        if (x <= 0 || m_MapSize.x <= x) return false;
        if (y <= 0 || m_MapSize.y <= y) return false;
        int pos = (y * m_MapSize.x) + x;
        return m_ListCheck[pos] == 1;
    }

    // 行動結果の取得
    private void _SetFunc()
    {
        string debug_string = "";
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            debug_string += "------------------------------------\n";
            debug_string += "行動選定" + " (" + m_pChara.s.PosX.ToString() + ", " + m_pChara.s.PosY.ToString() + ")" + "\n";
        }

        // 行動結果
        m_Result.Initialize();

        // MP初期値
        m_MpMax = m_pChara.GetParam(eCharaParam.MP);
        // m_MpNowPar is MP as a percentage of maximum: 30 of 60 gives 50. m_MpParamA is that
        // percentage over 5 plus 10, which gives 20. m_MpParamB is that share of current MP: 30 *
        // 20 / 100 = 6.
        m_MpNowPar = m_pChara.s.MpNow * 100 / m_MpMax;
        m_MpParamA = (m_MpNowPar / 5) + 10;
        m_MpParamB = m_pChara.s.MpNow * m_MpParamA / 100;

        // 移動範囲を取得
        m_MovePointList.Clear();
        // Move candidates are collected only while FuncMove is set. The attack and skill passes
        // below try each collected cell as the actor's standing cell.
        if (m_pChara.s.FuncMove)
        {
            m_pChara.InitLenMove();
            m_pChara.SetLenMove(m_pChara.s.PosX, m_pChara.s.PosY);
            List<Vector2Int> pList = m_pChara.GetLenMoveList();

            // リストの簡素化
            pList = ListSimple(pList);
            // The cells that survive ListSimple are copied into m_MovePointList, which later
            // passes read.
            for (int i = 0; i < pList.Count; i++)
            {
                // マップ座標登録
                m_MovePointList.AddEx(pList[i]);
            }
        }

        // 最大移動コスト
        m_MoveScoreMax = GetMaxMoveScore(m_MovePointList);

        // 結果リスト
        m_ResultList.Clear();
        // Resetting the final-pool index lets each run refill that pool from the start.
        m_AIResultInfoPos = 0;

        // 通常攻撃
        if (m_FuncParam[(int)eAIFuncType.ATTACK] > 0)
        {
            // Contributes at most one plan, the best normal attack, to m_ResultList.
            _SetFunc_Attack();
        }

        // スキル使用
        if (m_FuncParam[(int)eAIFuncType.SKILL_ATK] > 0 || m_FuncParam[(int)eAIFuncType.SKILL_MGC] > 0 || m_FuncParam[(int)eAIFuncType.HEAL] > 0 || m_FuncParam[(int)eAIFuncType.SUMMON] > 0 || m_FuncParam[(int)eAIFuncType.BUFF] > 0 || m_FuncParam[(int)eAIFuncType.DEBUFF] > 0 || m_FuncParam[(int)eAIFuncType.RESURRECTION] > 0)
        {
            // 敵危険地帯リストを生成しておく
            if (m_FuncParam[(int)eAIFuncType.BUFF] > 0)
            {
                // The danger area is the union of every opponent's danger cells and outer danger
                // cells. Only the buff scorer needs it, so it is rebuilt only when the buff weight
                // is positive.
                m_EnemyDangerAreaList.Clear();
                for (int i = 0; i < m_EnemyCharaList.Count; i++)
                {
                    CharaInfo pEnemyInfo = m_EnemyCharaList[i];
                    pEnemyInfo.InitLenDanger();
                    pEnemyInfo.InitLenDangerOutside();
                    pEnemyInfo.SetLenDanger();
                    List<Vector2Int> pList = pEnemyInfo.GetLenDangerList();
                    for (int j = 0; j < pList.Count; j++)
                    {
                        m_EnemyDangerAreaList.AddEx(pList[j]);
                    }
                    pList = pEnemyInfo.GetLenDangerOutsideList();
                    for (int j = 0; j < pList.Count; j++)
                    {
                        m_EnemyDangerAreaList.AddEx(pList[j]);
                    }
                }
            }
            // Contributes at most one plan per usable skill to m_ResultList.
            _SetFunc_Skill();
        }

        // 可能な行動がない
        if (m_ResultList.Count <= 0)
        {
            // With nothing registered, m_Result stays initialized. TaskUpdate reads that as "no
            // action" and runs its move-or-wait fallback.
            if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
            {
                debug_string += "可能な行動がありません" + "\n";
                Debug.Log(debug_string);
            }
            return;
        }
        else
        {
            // 結果リストのソート
            m_ResultList.Sort(AIResultInfoSort);
        }

        // 行動の抽選
        int range_max = 0;
        // Weighted draw: the range is the total of all plan scores, and the walk below subtracts
        // scores until the draw falls inside one. With scores 300 and 100, draws from 0 to 299
        // pick the first plan and draws from 300 to 399 pick the second.
        for (int i = 0; i < m_ResultList.Count; i++)
        {
            if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
            {
                debug_string += m_ResultList[i].GetDebugOutString(i + 1, m_ResultList.Count) + "\n";
            }
            range_max += m_ResultList[i].GetLastScore();
        }
        // If no entry consumes the draw during the walk, the chosen index stays 0.
        int range = RandomTableManager.I.GetRange(0, range_max);
        int range_tmp = range;

        // 確定
        int pResultList_no = 0;
        for (int i = 0; i < m_ResultList.Count; i++)
        {
            AIResultInfo pInfo = m_ResultList[i];
            if (range < pInfo.GetLastScore())
            {
                // Player-side actors later replace this choice with the first entry after sorting,
                // so only enemy-side actors actually use the random draw.
                pResultList_no = i;
                break;
            }
            range -= pInfo.GetLastScore();
        }

        // 選抜
        if (m_pChara.s.UType == eUType.PLAYE)
        {
            // プレイヤー
            pResultList_no = 0;
        }

        // 行動結果
        m_Result.Copy(m_ResultList[pResultList_no]);

        // デバッグ
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            debug_string += "乱数合計 = " + range_max.ToString() + " / 乱数 = " + range_tmp.ToString() + "\n";
            debug_string += "選択番号 = " + (pResultList_no + 1).ToString() + "\n";
            debug_string += "------------------------------------\n";
            debug_string += "確定\n";
            debug_string += m_Result.GetDebugOutString() + "\n";
            Debug.Log(debug_string);
        }
    }

    // 戦闘判定
    private bool _MathScore_Attack(CharaInfo pTarget)
    {
        // Delegates directly; unlike the skill scorers, it keeps no debug counter.
        return _MathScore_Attack_Func(pTarget);
    }

    /// <summary>
    /// Scores one normal attack on pTarget into m_AIScoreInfo1 and returns whether the plan is
    /// worth registering; the caller must read m_AIScoreInfo1 before any other scoring call. A
    /// false return means one of three things: the target is not valid, a player-side attacker
    /// cannot hit or hurt it, or the total score is 0.
    /// </summary>
    private bool _MathScore_Attack_Func(CharaInfo pTarget)
    {
        // Initialized before the guards, so a rejected target leaves a cleared score rather than
        // the previous target's score.
        m_AIScoreInfo1.Initialize();

        if (pTarget == null) return false;
        if (pTarget.s.BattleFlag != eBattleChara.MAP) return false;

        // A charmed actor attacks its own side: it accepts only targets of its own unit type,
        // while an actor that is not charmed accepts only the other type.
        if (m_pChara.IsState(StateLabel.OTH_CHRM))
        {
            if (m_pChara.s.UType != pTarget.s.UType) return false;
        }
        else
        {
            if (m_pChara.s.UType == pTarget.s.UType) return false;
        }

        if (pTarget.IsState(StateLabel.BUF_HIDE)) return false;

        // ゲームモードによるAIボーナス取得
        GameMode pGame = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1));

        // 行動優先度
        m_AIScoreInfo1.baseScore = 100;

        // 憎愛値ボーナス
        m_AIScoreInfo1.hateBonus = 100;
        // Player-side actors give every target a neutral 100. Enemy-side actors use the target's
        // hate rating, which runs from the hate floor up to 100 (see CreateListBaseParam).
        if (m_pChara.s.UType == eUType.ENEMY)
        {
            m_AIScoreInfo1.hateBonus = pTarget.AIHateParam;
        }

        // 対象ボーナス
        m_AIScoreInfo1.targetBonus = GetTargetBonus(pTarget);

        // 命中判定
        int HitProb = MBattle.GetHitAtk(m_pChara, pTarget, SkillLabel.NONE, ItemLabel.NONE);
        if (HitProb <= 0)
        {
            if (m_pChara.s.UType == eUType.PLAYE)
            {
                return false;
            }
            else if (m_pChara.s.UType == eUType.ENEMY)
            {
                m_AIScoreInfo1.hitBonus += pGame.Hit0Bonus;
            }
        }
        else if (HitProb <= 50)
        {
            if (m_pChara.s.UType == eUType.PLAYE)
            {
                m_AIScoreInfo1.hitBonus -= 50;
            }
            else if (m_pChara.s.UType == eUType.ENEMY)
            {
                m_AIScoreInfo1.hitBonus += pGame.Hit50Bonus;
            }
        }

        // 攻撃ダメージ判定
        DamageInfo pDamageInfo = MBattle.GetDamageAtk(m_pChara, pTarget, m_AtkParam, m_pChara.GetAttackRegiType(), eDamageTarget.HP, false, m_AIRegiCheck);
        // For player-side actors, an estimate that is not marked as none must deal positive
        // damage. Its share of max HP, capped at 100, is then added: 300 damage to a 200 HP target
        // adds 100, and 50 damage adds 25.
        if (pDamageInfo.IsDamageNone() == false)
        {
            if (m_pChara.s.UType == eUType.PLAYE)
            {
                if (pDamageInfo.damage <= 0)
                {
                    return false;
                }
                int tmp_damage = pDamageInfo.damage;
                if (pTarget.AIHpMax < tmp_damage)
                {
                    tmp_damage = pTarget.AIHpMax;
                }
                m_AIScoreInfo1.damageBonus += tmp_damage * 100 / pTarget.AIHpMax;
            }

            // Parry and guard are considered only when the attack would deal damage. A test result
            // of 0 adds half the target's PARRY or GRD value, e.g. a parry of 30 adds 15.
            if (pDamageInfo.damage > 0)
            {
                // パリィ値
                if (m_pChara.s.UType == eUType.PLAYE || pGame.ParyCheck)
                {
                    if (pTarget.DmgTest_Parry(m_TargetType) == 0)
                    {
                        m_AIScoreInfo1.damageBonus += pTarget.GetParam(eCharaParam.PARRY) >> 1;
                    }
                }

                // ガード値
                if (m_pChara.s.UType == eUType.PLAYE || pGame.GuardCheck)
                {
                    if (pTarget.DmgTest_ShieldGrd(m_pChara, m_TargetType) == 0)
                    {
                        m_AIScoreInfo1.damageBonus += pTarget.GetParam(eCharaParam.GRD) >> 1;
                    }
                }
            }
        }

        // カウンター持ちに攻撃をしていますか？
        if (m_pChara.s.UType == eUType.PLAYE)
        {
            // Player-side actors lose 25 when the target has its counter flag set and the actor's
            // current cell lies inside the target's attack range, which SetCharaList computed for
            // such opponents.
            if (pTarget.s.UType == eUType.ENEMY)
            {
                if (pTarget.AIRefAtk)
                {
                    if (pTarget.IsLenAtk(m_pChara.s.PosX, m_pChara.s.PosY))
                    {
                        m_AIScoreInfo1.damageBonus -= 25;
                    }
                }
            }
        }

        // キル判定
        if (pDamageInfo.IsDamageNone() == false && pDamageInfo.damage >= pTarget.s.HpNow)
        {
            // A kill is when the estimated damage reaches the target's current HP. Player-side
            // actors use a base of 100; enemy-side actors use the game mode's KillBonus.
            int kill_bonus = 100;
            if (m_pChara.s.UType == eUType.ENEMY)
            {
                kill_bonus = pGame.KillBonus;
            }

            if (m_pChara.s.UType == eUType.PLAYE || pGame.GatsuCheck)
            {
                // The guts figure adjusts the kill bonus: when the typed test returns 0, half the
                // figure is added; otherwise that percentage is taken off. With a base of 100 and
                // a figure of 40, this gives 120 or 60.
                int tmp_par = pTarget.DmgTest_Gats();
                if (pTarget.DmgTest_Gats(m_TargetType) == 0)
                {
                    kill_bonus += (tmp_par >> 1);
                }
                else
                {
                    kill_bonus -= (kill_bonus * tmp_par / 100);
                }
            }

            // 確定キル処理
            m_AIScoreInfo1.killBonus += kill_bonus;
        }

        // 判定
        if (m_AIScoreInfo1.GetOneScore() == 0) return false;

        // OK
        return true;
    }

    // 通常攻撃行動の取得
    private void _SetFunc_Attack()
    {
        string debug_string = "";
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            debug_string += "通常攻撃" + "\n";
        }

        AIResultInfo pResult = null;
        AIResultInfo pTmp = null;

        // 攻撃値
        m_AtkParam = 100;

        // ウェンデル
        if (m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_394_WENDEL_NORMALATTACK))
        {
            // The passive and enchant bonuses raise the attack percentage used by every damage
            // estimate in this pass.
            m_AtkParam += m_pChara.GetSkillParamA(SkillLabel.SKILL_394_WENDEL_NORMALATTACK);
        }

        // 攻撃力アップ
        m_AtkParam += m_pChara.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_ATTACK_POW_UP);

        // 一時結果リスト
        m_ResultList_Atk.Clear();
        // Both the per-pass list and the pool index restart here. The winning plan is copied out
        // before the pool is reused.
        m_AIResultTmpPos = 0;

        // コストは１固定
        m_Cost = 1;

        // 絶対にみあたる対象座標
        Vector2Int map_size = Scene_Battle_Behaviour.R.battle.GetMapSize();
        // Scratch flat index of the aimed cell, y * width + x, which is what the line-of-fire
        // check takes.
        int atk_index = 0;

        // 移動可能座標チェック
        for (int i = 0; i < m_MovePointList.Count; i++)
        {
            Vector2Int pin = m_MovePointList[i];
            // Temporarily places the actor on the candidate cell, so that attack range, line of
            // fire and facing are evaluated from there. The actor is put back on its starting cell
            // after the loop.
            Scene_Battle_Behaviour.R.battle.SetMapChara(m_pChara, pin.x, pin.y, false);

            // 移動コスト
            m_MoveScore = GetScore(pin);
            // Staying on the starting cell scores the best move value, so a plan that does not
            // move ranks at least as well as any moving plan that is otherwise equal.
            if (pin.x == m_OrgX && pin.y == m_OrgY) m_MoveScore = m_MoveScoreMax;

            // 通常攻撃チェック
            m_pChara.InitLenAtk();
            // Attack range is recomputed from the temporary position for every candidate cell.
            m_pChara.SetLenAtk(false, 0);
            m_AtkLenList = m_pChara.GetLenAtkList();

            // 攻撃マップチェック
            MapInfo pNowMap = Scene_Battle_Behaviour.R.battle.GetMapData(pin.x, pin.y);
            for (int j = 0; j < m_AtkLenList.Count; j++)
            {
                // Hidden characters are skipped. An empty cell passes this check but is rejected
                // by the scorer's null check.
                CharaInfo pTarget = Scene_Battle_Behaviour.R.battle.GetMapChara(m_AtkLenList[j].x, m_AtkLenList[j].y);
                if (pTarget != null && pTarget.IsState(StateLabel.BUF_HIDE)) continue;

                // 絶対に実在する対象座標
                atk_index = m_AtkLenList[j].y * map_size.x + m_AtkLenList[j].x;

                // 射線
                if (m_pChara.ArrowHitCheckSimple(pNowMap, atk_index) == false) continue;

                // 戦闘判定
                if (_MathScore_Attack(pTarget) == false) continue;

                // 非移動ボーナス
                m_AIScoreInfo1.listBonus = 100;
                // moveBonus is 100 plus the cell's heat score, e.g. 135 for a heat score of 35.
                // funcBonus is the attack category's weight.
                m_AIScoreInfo1.moveBonus = (100 + m_MoveScore);
                m_AIScoreInfo1.funcBonus = m_FuncParam[(int)eAIFuncType.ATTACK];
                m_AIScoreInfo1.cost = m_Cost;

                // 結果作成
                pResult = m_AIResultTmp[m_AIResultTmpPos];
                // The plan is MOVE to the candidate cell, then ATTACK the aimed cell.
                pResult.Initialize();
                pResult.SetFunc1(eAIResultType.MOVE, pin);
                pResult.SetFunc2(eAIResultType.ATTACK, m_AtkLenList[j]);
                pResult.SetFuncParam(SkillLabel.NONE, m_AIScoreInfo1.GetLastScore(), m_AIScoreInfo1.GetDebugOutString());
                m_ResultList_Atk.AddEx(pResult);
                m_AIResultTmpPos++;
            }
        }

        // 初期位置に戻す
        Scene_Battle_Behaviour.R.battle.SetMapChara(m_pChara, m_OrgX, m_OrgY, false);

        // ソート
        m_ResultList_Atk.Sort(AIResultTmpSort);

        // 最高得点をメモ
        pTmp = null;
        if (m_ResultList_Atk.Count > 0)
        {
            pTmp = m_ResultList_Atk[0];
        }

        // 範囲最高得点者が初期位置と同じです
        if (pTmp != null && pTmp.FuncMap[0].x == m_OrgX && pTmp.FuncMap[0].y == m_OrgY)
        {
            // When the best plan attacks from the starting cell, the whole pass is rebuilt as
            // attack first, then move, so the actor gains a scored move after attacking instead of
            // standing still.
            if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
            {
                for (int i = 0; i < m_ResultList_Atk.Count; i++)
                {
                    debug_string += m_ResultList_Atk[i].GetDebugOutString(i + 1, m_ResultList_Atk.Count) + "\n";
                }
                debug_string += "攻撃 → 移動に変更" + "\n";
                Debug.Log(debug_string);

                debug_string = "行動選定 = 通常攻撃 (攻撃 → 移動)" + "\n";
            }

            // コスト削除のためもう一回チェック（先に攻撃をすると、味方とかたまったときコストを支払わずに殲滅出来るため、その防止の処理）
            m_ResultList_Atk.Clear();
            // The second pass throws away all first-pass candidates and reuses the pool from the
            // start.
            m_AIResultTmpPos = 0;

            // 通常攻撃チェック
            m_pChara.InitLenAtk();
            // Range and line of fire come from the actor's current cell, which is the starting
            // cell again now that the placement has been undone.
            m_pChara.SetLenAtk(false, 0);
            m_AtkLenList = m_pChara.GetLenAtkList();

            // 攻撃マップチェック
            MapInfo pNowMap = Scene_Battle_Behaviour.R.battle.GetMapData(m_pChara.s.PosX, m_pChara.s.PosY);
            for (int j = 0; j < m_AtkLenList.Count; j++)
            {
                CharaInfo pTarget = Scene_Battle_Behaviour.R.battle.GetMapChara(m_AtkLenList[j].x, m_AtkLenList[j].y);
                if (pTarget != null && pTarget.IsState(StateLabel.BUF_HIDE)) continue;

                // 絶対に実在する対象座標
                atk_index = m_AtkLenList[j].y * map_size.x + m_AtkLenList[j].x;

                // 射線
                if (m_pChara.ArrowHitCheckSimple(pNowMap, atk_index) == false) continue;

                // 戦闘判定
                if (_MathScore_Attack(pTarget) == false) continue;

                // 非移動ボーナス
                m_AIScoreInfo1.listBonus = 100;
                // moveBonus is not set here; the loop below writes it per destination.
                m_AIScoreInfo1.funcBonus = m_FuncParam[(int)eAIFuncType.ATTACK];
                m_AIScoreInfo1.cost = m_Cost;
                m_AIScoreInfo1.GetDebugOutString();

                // 攻撃位置から移動
                if (m_pChara.s.FuncMove)
                {
                    // Each attack that scored is paired with every reachable destination, so the
                    // candidate count is targets times destinations. Only the best pair is kept.
                    m_pChara.InitLenMove();
                    m_pChara.SetLenMove(m_pChara.s.PosX, m_pChara.s.PosY);
                    m_MovePointTmpList = m_pChara.GetLenMoveList();
                    for (int i = 0; i < m_MovePointTmpList.Count; i++)
                    {
                        Vector2Int pinTmp = m_MovePointTmpList[i];

                        // 移動可能座標のコスト
                        m_AIScoreInfo1.moveBonus = 100 + GetScore(pinTmp);

                        // 結果作成
                        pResult = m_AIResultTmp[m_AIResultTmpPos];
                        // The plan order is reversed: ATTACK the aimed cell first, then MOVE.
                        pResult.SetFunc1(eAIResultType.ATTACK, m_AtkLenList[j]);
                        pResult.SetFunc2(eAIResultType.MOVE, pinTmp);
                        pResult.SetFuncParam(SkillLabel.NONE, m_AIScoreInfo1.GetLastScore(), m_AIScoreInfo1.GetDebugOutString());
                        m_ResultList_Atk.AddEx(pResult);
                        m_AIResultTmpPos++;
                    }
                }
            }
        }

        // 対象がいない
        if (m_ResultList_Atk.Count <= 0)
        {
            // When neither pass found a target, the normal-attack category adds nothing to
            // m_ResultList.
            if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
            {
                debug_string += "対象がいません" + "\n";
                Debug.Log(debug_string);
            }
            return;
        }

        // ソート
        m_ResultList_Atk.Sort(AIResultTmpSort);

        // デバッグ
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            for (int i = 0; i < m_ResultList_Atk.Count; i++)
            {
                debug_string += m_ResultList_Atk[i].GetDebugOutString(i + 1, m_ResultList_Atk.Count) + "\n";
            }
        }

        // After sorting, only the first entry is copied into the final pool and registered. The
        // copy stays valid after the temporary pool is reused.
        pTmp = m_ResultList_Atk[0];
        pResult = m_AIResultInfo[m_AIResultInfoPos];
        pResult.Copy(pTmp);
        m_ResultList.AddEx(pResult);
        m_AIResultInfoPos++;

        // デバッグ
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            debug_string += "------------------------------------\n";
            debug_string += "登録\n";
            debug_string += pTmp.GetDebugOutString() + "\n";
            Debug.Log(debug_string);
        }
        // Resetting the pool index lets the skill pass reuse the same temporary entries.
        m_AIResultTmpPos = 0;
    }

    // 戦闘判定
    private bool _MathScore_Buff(SkillFuncBase pSkillFunc, CharaSkillInfo pCharaSkillInfo, MapInfo pMap)
    {
        // Counts calls only while logging is on. _SetFunc_Skill zeroes the counters per skill and
        // prints them in its log.
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            GlobalParam.I.AIMathScoreNum_Buff++;
        }
        return _MathScore_Buff_Func(pSkillFunc, pCharaSkillInfo, pMap);
    }

    /// <summary>
    /// Scores a buff on the character standing in pMap into m_AIScoreInfo1. The target must pass
    /// the skill's target check and its AI use check, and must stand inside m_EnemyDangerAreaList,
    /// so buffs go to characters an opponent can reach.
    /// </summary>
    private bool _MathScore_Buff_Func(SkillFuncBase pSkillFunc, CharaSkillInfo pCharaSkillInfo, MapInfo pMap)
    {
        m_AIScoreInfo1.Initialize();

        if (pMap == null) return false;
        if (pSkillFunc.TargetCheck(m_pChara, pMap) == false) return false;
        CharaInfo pTarget = pMap.GetCharaInfo(true);
        if (pTarget == null) return false;

        // ゲームモードによるAIボーナス取得
        GameMode gameMode = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1));

        // 雑魚は対象外
        int atk = pTarget.GetParam(eCharaParam.ATK);
        int mat = pTarget.GetParam(eCharaParam.MAT);
        // In game modes whose label value is 3 or more, targets whose ATK and MAT are both 1 or
        // less are skipped.
        if (3 <= (int)gameMode.GameModeLabel && atk <= 1 && mat <= 1) return false;

        // 使用チェック
        if (pSkillFunc.GetAIUseCheck(m_pChara, pTarget) == false) return false;

        // 射程チェック
        bool line_hit = false;
        // Linear scan of the danger cells. _SetFunc fills them only when the buff weight is
        // positive; otherwise the list is empty and every buff target fails here.
        for (int i = 0; i < m_EnemyDangerAreaList.Count; i++)
        {
            if (pTarget.s.PosX == m_EnemyDangerAreaList[i].x)
            {
                if (pTarget.s.PosY == m_EnemyDangerAreaList[i].y)
                {
                    line_hit = true;
                    break;
                }
            }
        }
        if (line_hit == false) return false;

        // スキルのセットアップなれ
        Skill pSkillDB = pSkillFunc.GetDB();

        // 攻撃優先度
        m_AIScoreInfo1.baseScore = pSkillDB.AIScore[2];

        // 憎愛値ボーナス
        m_AIScoreInfo1.hateBonus = 100;

        // 対象ボーナス
        m_AIScoreInfo1.targetBonus = GetTargetBonus(pTarget, pCharaSkillInfo);

        // A buff score carries only the base, hate and target parts; a total of 0 rejects the
        // target.
        return m_AIScoreInfo1.GetOneScore() == 0 ? false : true;
    }

    // 戦闘判定
    private bool _MathScore_DeBuff(SkillFuncBase pSkillFunc, CharaSkillInfo pCharaSkillInfo, MapInfo pMap)
    {
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            GlobalParam.I.AIMathScoreNum_DeBuff++;
        }
        return _MathScore_DeBuff_Func(pSkillFunc, pCharaSkillInfo, pMap);
    }

    /// <summary>
    /// Scores a debuff on the character in pMap. It runs the same target and AI use checks as the
    /// buff scorer but has no danger-area requirement. Hidden opponents are rejected, enemy-side
    /// actors weight the score by hate, and the skill's own hit estimate feeds hitBonus.
    /// </summary>
    private bool _MathScore_DeBuff_Func(SkillFuncBase pSkillFunc, CharaSkillInfo pCharaSkillInfo, MapInfo pMap)
    {
        m_AIScoreInfo1.Initialize();

        if (pMap == null) return false;
        if (pSkillFunc.TargetCheck(m_pChara, pMap) == false) return false;
        CharaInfo pTarget = pMap.GetCharaInfo(true);
        if (pTarget == null) return false;

        // 使用チェック
        if (pSkillFunc.GetAIUseCheck(m_pChara, pTarget) == false) return false;

        // 隠れ身対象
        if (m_pChara.s.UType != pTarget.s.UType)
        {
            // Hiding only protects characters of the other unit type; allies that are hiding can
            // still be chosen.
            if (pTarget.IsState(StateLabel.BUF_HIDE)) return false;
        }

        // ゲームモードによるAIボーナス取得
        GameMode gameMode = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1));

        // スキルのセットアップ
        Skill pSkillDB = pSkillFunc.GetDB();

        // 攻撃優先度
        m_AIScoreInfo1.baseScore = pSkillDB.AIScore[3];

        // 憎愛値ボーナス
        m_AIScoreInfo1.hateBonus = 100;
        // Same hate rule as normal attacks: a neutral 100 for player-side actors, the target's
        // hate rating for enemy-side ones.
        if (m_pChara.s.UType == eUType.ENEMY)
        {
            m_AIScoreInfo1.hateBonus = pTarget.AIHateParam;
        }

        // 対象ボーナス
        m_AIScoreInfo1.targetBonus = GetTargetBonus(pTarget, pCharaSkillInfo);

        // 命中判定
        int HitProb = MBattle.GetHitSkill(m_pChara, pTarget, pCharaSkillInfo);
        if (HitProb <= 0)
        {
            if (m_pChara.s.UType == eUType.PLAYE)
            {
                return false;
            }
            else if (m_pChara.s.UType == eUType.ENEMY)
            {
                m_AIScoreInfo1.hitBonus += gameMode.Hit0Bonus;
            }
        }
        if (HitProb <= 50)
        {
            if (m_pChara.s.UType == eUType.PLAYE)
            {
                m_AIScoreInfo1.hitBonus -= 50;
            }
            else if (m_pChara.s.UType == eUType.ENEMY)
            {
                m_AIScoreInfo1.hitBonus += gameMode.Hit50Bonus;
            }
        }

        return m_AIScoreInfo1.GetOneScore() == 0 ? false : true;
    }

    // 戦闘判定
    private bool _MathScore_Heal(SkillFuncBase pSkillFunc, CharaSkillInfo pCharaSkillInfo, MapInfo pMap)
    {
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            GlobalParam.I.AIMathScoreNum_Heal++;
        }
        return _MathScore_Heal_Func(pSkillFunc, pCharaSkillInfo, pMap);
    }

    /// <summary>
    /// Scores a heal on the character in pMap. Beyond the shared checks, it adds the target's
    /// AIHelpParam, a value from 50 to 100, to the target bonus, so allies that are more hurt or
    /// more afflicted score higher.
    /// </summary>
    private bool _MathScore_Heal_Func(SkillFuncBase pSkillFunc, CharaSkillInfo pCharaSkillInfo, MapInfo pMap)
    {
        m_AIScoreInfo1.Initialize();

        if (pMap == null) return false;
        if (pSkillFunc.TargetCheck(m_pChara, pMap) == false) return false;
        CharaInfo pTarget = pMap.GetCharaInfo(true);
        if (pTarget == null) return false;

        // 使用チェック
        if (pSkillFunc.GetAIUseCheck(m_pChara, pTarget) == false) return false;

        // スキルのセットアップ
        Skill pSkillDB = pSkillFunc.GetDB();

        // 攻撃優先度
        m_AIScoreInfo1.baseScore = pSkillDB.AIScore[4];

        // 憎愛値ボーナス
        m_AIScoreInfo1.hateBonus = 100;

        // 対象ボーナス
        m_AIScoreInfo1.targetBonus = GetTargetBonus(pTarget, pCharaSkillInfo);
        // AIHelpParam is the help need normalized against the neediest listed character: a need of
        // 60 against a maximum of 120 gives 50 / 2 + 50 = 75.
        m_AIScoreInfo1.targetBonus += pTarget.AIHelpParam;

        return m_AIScoreInfo1.GetOneScore() == 0 ? false : true;
    }

    // 戦闘判定
    private bool _MathScore_Resurrection(SkillFuncBase pSkillFunc, CharaSkillInfo pCharaSkillInfo, MapInfo pMap)
    {
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            GlobalParam.I.AIMathScoreNum_Resurrection++;
        }
        return _MathScore_Resurrection_Func(pSkillFunc, pCharaSkillInfo, pMap);
    }

    /// <summary>
    /// Scores reviving the character in pMap. The hate part favours targets that have been down
    /// longer relative to the mode's DeadTurn, and the target part is scaled by the skill's revival
    /// chance.
    /// </summary>
    private bool _MathScore_Resurrection_Func(SkillFuncBase pSkillFunc, CharaSkillInfo pCharaSkillInfo, MapInfo pMap)
    {
        m_AIScoreInfo1.Initialize();

        if (pMap == null) return false;
        if (pSkillFunc.TargetCheck(m_pChara, pMap) == false) return false;
        CharaInfo pTarget = pMap.GetCharaInfo(true);
        if (pTarget == null) return false;

        // 使用チェック
        if (pSkillFunc.GetAIUseCheck(m_pChara, pTarget) == false) return false;

        // スキルのセットアップ
        Skill pSkillDB = pSkillFunc.GetDB();

        // ゲームモードによるAIボーナス取得
        GameMode gameMode = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1));

        // 攻撃優先度
        m_AIScoreInfo1.baseScore = pSkillDB.AIScore[5];

        // 憎愛値ボーナス
        m_AIScoreInfo1.hateBonus = 75 + (gameMode.DeadTurn - pTarget.GetStateTurn(StateLabel.OTH_DEAD)) * 25;

        // 対象ボーナス
        m_AIScoreInfo1.targetBonus = GetTargetBonus(pTarget, pCharaSkillInfo);

        // With DeadTurn 3 and one turn of the dead state counted, hateBonus is 75 + 2 * 25 = 125.
        // The target bonus is scaled by the revival percentage, so 160 at 50 percent becomes 80. A
        // revival chance of 100 percent or more adds 25.
        int par = pSkillFunc.GetResurrectionPer(pTarget);
        m_AIScoreInfo1.targetBonus = m_AIScoreInfo1.targetBonus * pSkillFunc.GetResurrectionPer(pTarget) / 100;
        if (par >= 100)
        {
            m_AIScoreInfo1.targetBonus += 25;
        }

        // 治療攻撃スキルのダメージ得点
        DamageInfo[] pDamageInfo = pSkillFunc.GetHealSkillDamage(m_pChara, pTarget, pSkillDB, true);
        // Heal damage is negative, so negating it and dividing by the target's HP turns healing
        // into a positive percentage: -150 against 300 HP adds 50.
        m_AIScoreInfo1.damageBonus += (-pDamageInfo[0].damage) * 100 / pTarget.GetParam(eCharaParam.HP);

        return m_AIScoreInfo1.GetOneScore() == 0 ? false : true;
    }

    // 戦闘判定
    private bool _MathScore_Skill(SkillFuncBase pSkillFunc, CharaSkillInfo pCharaSkillInfo, MapInfo pMap)
    {
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            GlobalParam.I.AIMathScoreNum_Skill++;
        }
        return _MathScore_Skill_Func(pSkillFunc, pCharaSkillInfo, pMap);
    }

    /// <summary>
    /// Scores an attack or magic skill on the character in pMap. It follows the normal-attack
    /// scorer, with four differences: skill hit and damage estimates, a forced-hit adjustment, a
    /// magic reflection term, and a counter penalty only for skills marked with CounterFlag.
    /// </summary>
    private bool _MathScore_Skill_Func(SkillFuncBase pSkillFunc, CharaSkillInfo pCharaSkillInfo, MapInfo pMap)
    {
        m_AIScoreInfo1.Initialize();

        if (pMap == null) return false;
        if (pSkillFunc.TargetCheck(m_pChara, pMap) == false) return false;

        CharaInfo pTarget = pMap.GetCharaInfo(true);
        if (pTarget == null) return false;

        // 隠れ身対象
        if (m_pChara.s.UType != pTarget.s.UType)
        {
            if (pTarget.IsState(StateLabel.BUF_HIDE)) return false;
        }

        // ゲームモードによるAIボーナス取得
        GameMode gameMode = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1));

        // スキルのセットアップ
        Skill pSkillDB = pSkillFunc.GetDB();

        // 攻撃優先度
        if (pSkillDB.AIScore[0] > 0)
        {
            // Slot 1 overrides slot 0 when both are positive, so a skill marked as both uses its
            // magic priority.
            m_AIScoreInfo1.baseScore = pSkillDB.AIScore[0];
        }
        if (pSkillDB.AIScore[1] > 0)
        {
            m_AIScoreInfo1.baseScore = pSkillDB.AIScore[1];
        }

        // 憎愛値ボーナス
        m_AIScoreInfo1.hateBonus = 100;
        if (m_pChara.s.UType == eUType.ENEMY)
        {
            m_AIScoreInfo1.hateBonus = pTarget.AIHateParam;
        }

        // 対象ボーナス
        m_AIScoreInfo1.targetBonus = GetTargetBonus(pTarget, pCharaSkillInfo);

        // 命中判定
        int HitProb = MBattle.GetHitSkill(m_pChara, pTarget, pCharaSkillInfo);
        if (HitProb <= 0)
        {
            if (m_pChara.s.UType == eUType.PLAYE)
            {
                return false;
            }
            else if (m_pChara.s.UType == eUType.ENEMY)
            {
                m_AIScoreInfo1.hitBonus += gameMode.Hit0Bonus;
            }
        }
        if (HitProb <= 50)
        {
            if (m_pChara.s.UType == eUType.PLAYE)
            {
                m_AIScoreInfo1.hitBonus -= 50;
            }
            else if (m_pChara.s.UType == eUType.ENEMY)
            {
                m_AIScoreInfo1.hitBonus += gameMode.Hit50Bonus;
            }
        }

        // 強制命中系スキル
        if (pSkillDB.SkillHit == eSkillHit.PAR_100 && gameMode.Hit100Bonus == true)
        {
            // For always-hit skills in modes with Hit100Bonus set, a normal-attack hit chance
            // below 50 replaces hitBonus with the missing percentage: a 30 percent chance gives
            // 70.
            int pCheckHitPar = MBattle.GetHitAtk(m_pChara, pTarget);
            if (pCheckHitPar < 50)
            {
                m_AIScoreInfo1.hitBonus = 100 - pCheckHitPar;
            }
        }

        // 攻撃ダメージ判定
        DamageInfo[] pDamageInfo = MBattle.GetDamageSkill(m_pChara, pMap, pCharaSkillInfo, false, m_AIRegiCheck);
        // Skill damage estimates come as an array. Entry 0 is the main result and drives every
        // check; entry 1 is only added in for the reflection test.
        if (pDamageInfo[0].IsDamageNone() == false)
        {
            if (m_pChara.s.UType == eUType.PLAYE)
            {
                if (pDamageInfo[0].damage <= 0)
                {
                    return false;
                }
                // 敵HPに対する割合
                if (m_pChara.s.UType == eUType.PLAYE && pTarget.s.UType == eUType.ENEMY && pDamageInfo[0].targetType == eDamageTarget.HP)
                {
                    // Only player-side actors hitting an opponent's HP get the damage-share bonus,
                    // capped at 100 as in the normal-attack scorer.
                    int tmp_damage = pDamageInfo[0].damage;
                    if (pTarget.AIHpMax < tmp_damage)
                    {
                        tmp_damage = pTarget.AIHpMax;
                    }
                    m_AIScoreInfo1.damageBonus += tmp_damage * 100 / pTarget.AIHpMax;
                }
            }

            // Parry and guard pass the skill label to their tests, and apply only when HP takes
            // positive damage.
            if (pDamageInfo[0].damage > 0 && pDamageInfo[0].targetType == eDamageTarget.HP)
            {
                // パリィ値
                if (m_pChara.s.UType == eUType.PLAYE || gameMode.ParyCheck)
                {
                    if (pTarget.DmgTest_Parry(m_TargetType, pSkillDB.SkillLabel) == 0)
                    {
                        m_AIScoreInfo1.damageBonus += pTarget.GetParam(eCharaParam.PARRY) >> 1;
                    }
                }

                // ガード値
                if (m_pChara.s.UType == eUType.PLAYE || gameMode.GuardCheck)
                {
                    if (pTarget.DmgTest_ShieldGrd(m_pChara, m_TargetType, pSkillDB.SkillLabel) == 0)
                    {
                        m_AIScoreInfo1.damageBonus += pTarget.GetParam(eCharaParam.GRD) >> 1;
                    }
                }
            }

            // 呪文跳ね返し
            int refpar = pDamageInfo[0].damage;
            // Reflection is tested on the combined damage of both entries; a test result of 0 adds
            // half the target's reflection value.
            if (pDamageInfo[1].IsDamageNone() == false)
            {
                refpar += pDamageInfo[1].damage;
            }
            if (pTarget.DmgTest_RefMagic(refpar, m_TargetType, pSkillDB.SkillLabel) == 0)
            {
                m_AIScoreInfo1.damageBonus += pTarget.GetRefMagic() >> 1;
            }
        }

        // カウンター持ちにスキルを使ってはならない判定（魔法とか）
        if (m_pChara.s.UType == eUType.PLAYE)
        {
            if (pTarget.s.UType == eUType.ENEMY)
            {
                if (pTarget.AIRefAtk)
                {
                    // Unlike normal attacks, the counter penalty applies only to skills marked
                    // with CounterFlag.
                    if (pSkillDB.CounterFlag == true)
                    {
                        if (pTarget.IsLenAtk(m_pChara.s.PosX, m_pChara.s.PosY))
                        {
                            m_AIScoreInfo1.damageBonus -= 25;
                        }
                    }
                }
            }
        }

        // キル判定
        if (pDamageInfo[0].IsDamageNone() == false && pDamageInfo[0].damage >= pTarget.s.HpNow)
        {
            // Kill handling matches the normal-attack scorer, except that the skill label goes to
            // the guts test.
            int kill_bonus = 100;
            if (m_pChara.s.UType == eUType.ENEMY)
            {
                kill_bonus = gameMode.KillBonus;
            }

            if (m_pChara.s.UType == eUType.PLAYE || gameMode.GatsuCheck)
            {
                int tmp_par = pTarget.DmgTest_Gats();
                if (pTarget.DmgTest_Gats(m_TargetType, pSkillDB.SkillLabel) == 0)
                {
                    kill_bonus += (tmp_par >> 1);
                }
                else
                {
                    kill_bonus -= (kill_bonus * tmp_par / 100);
                }
            }

            // 確定キル処理
            m_AIScoreInfo1.killBonus += kill_bonus;
        }

        // 判定
        if (m_AIScoreInfo1.GetOneScore() == 0) return false;

        // OK
        return true;
    }

    // スキル行動の取得
    private void _SetFunc_Skill()
    {
        // 使用装備
        Equip pEquipDB = m_pChara.GetEquipDB(eEquipSlot.WEAPON);

        // 絶対射線マップを予約
        Vector2Int map_size = Scene_Battle_Behaviour.R.battle.GetMapSize();
        // Scratch flat index for the line-of-fire checks, as in the attack pass.
        int atk_index = 0;

        // 一時結果リストの初期化
        m_AIResultTmpPos = 0;

        // デバッグ
        string debugString = "";

        // 装備可能なスキルをチェックします
        for (int i = 0; i < m_SkillList.Count; i++)
        {
            // Each usable skill is evaluated on its own and contributes at most one plan, its
            // best, to m_ResultList.
            CharaSkillInfo pCharaSkillInfo = m_SkillList[i];
            if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
            {
                // The debug counters are zeroed per skill, so the log shows the work done for this
                // skill only.
                GlobalParam.I.AIMathScoreNum_Buff = 0;
                GlobalParam.I.AIMathScoreNum_DeBuff = 0;
                GlobalParam.I.AIMathScoreNum_Heal = 0;
                GlobalParam.I.AIMathScoreNum_Skill = 0;
                GlobalParam.I.AIMathScoreNum_Summon = 0;
                GlobalParam.I.AIMathScoreNum_Resurrection = 0;
                GlobalParam.I.AILenNum_Skill = 0;
                GlobalParam.I.AIRangeNum_Skill = 0;
            }

            // スキルの範囲取得
            SkillFuncBase pSkillFunc = GlobalParam.I.GetSkillFunc(pCharaSkillInfo.SkillLabel);
            Skill pSkillDB = pSkillFunc.GetDB();

            // スキル使用MP
            int mp = m_pChara.GetUseMP(pCharaSkillInfo.SkillLabel);

            // デバフ・バフがある場合、一端解除
            DelOneStateAll();
            // One-turn states left on every placed character by the previous skill's evaluation
            // are cleared before SetOneSkill runs for this skill, so skills do not see each
            // other's temporary states.
            pSkillFunc.SetOneSkill(m_pChara);

            // 結果リスト
            m_ResultList_Skill.Clear();

            // The per-cell cache is reset for each skill, because cached scores belong to one
            // skill.
            for (int j = 0; j < m_ScoreSave.Length; j++)
            {
                m_ScoreSave[j].Initialize();
            }

            // 移動可能座標チェック
            for (int j = 0; j < m_MovePointList.Count; j++)
            {
                // 移動後使用ではありません
                if (pSkillFunc.UseMoveAfter() == false) break;

                //対象の位置へ移動
                Vector2Int pin = m_MovePointList[j];

                // 全域射程のスキルは判定するのが初期位置のみ
                if (pSkillDB.LenType == ExtentTypeLabel.WHOLE && (pin.x != m_OrgX || pin.y != m_OrgY)) continue;

                // Skills that cannot be used after moving break out before any placement, so they
                // produce no move-first plans. Whole-map skills are tried only from the starting
                // cell.
                Scene_Battle_Behaviour.R.battle.SetMapChara(m_pChara, pin.x, pin.y, false);

                // 移動コスト
                m_MoveScore = GetScore(pin);
                // Staying put again scores the best move value, as in the attack pass.
                if (pin.x == m_OrgX && pin.y == m_OrgY) m_MoveScore = m_MoveScoreMax;

                // 射程取得
                m_pChara.InitLenSkill();
                m_pChara.SetLenSkill(pCharaSkillInfo, -99999, -99999);
                // The returned range list is stored in the field and then thinned in place by
                // ListSimple.
                m_SkillLenList = m_pChara.GetLenSkillList();

                // リストの簡素化
                m_SkillLenList = ListSimple(m_SkillLenList);

                // 射線チェック
                MapInfo pNowMap = Scene_Battle_Behaviour.R.battle.GetMapData(pin.x, pin.y);

                // 射程分ループさせます
                for (int k = 0; k < m_SkillLenList.Count; k++)
                {
                    Vector2Int pSkillLenPoint = m_SkillLenList[k];

                    // 射線
                    if (pSkillDB.LenType == ExtentTypeLabel.WEPON)
                    {
                        // Line of fire is checked only for weapon-range skills with a bow or
                        // crossbow equipped; every other skill skips this check.
                        if (pEquipDB.EquipType == EquipTypeLabel.BOWGUN || pEquipDB.EquipType == EquipTypeLabel.BOW)
                        {
                            // 絶対に実在する対象座標
                            atk_index = pSkillLenPoint.y * map_size.x + pSkillLenPoint.x;
                            if (m_pChara.ArrowHitCheckSimple(pNowMap, atk_index) == false) continue;
                        }
                    }

                    // 絶対に実在する対象座標
                    int pos = pSkillLenPoint.y * map_size.x + pSkillLenPoint.x;

                    // どれが高得点か
                    int point_max = 0;
                    // Across the categories the skill belongs to, the highest score wins, and its
                    // debug text goes with it.
                    string point_string = "";

                    // コスト削除時は次は飛ばない
                    if (m_ScoreSave[pos].param_enable == false)
                    {
                        // 範囲取得
                        m_pChara.SetRangeSkill(pCharaSkillInfo, pSkillLenPoint.x, pSkillLenPoint.y);
                        // The area at this aim point goes into m_SkillRangeList, the implicit
                        // input to GetSkillRangeScore.
                        m_SkillRangeList = m_pChara.GetRangeSkillList();
                        // 術者が隠れ身の場合は、術者の座標のみ対象にする
                        if (m_SkillRangeList.Count == 1)
                        {
                            // A one-cell area on a hidden character is emptied, so that aim point
                            // yields no plan. An empty area skips the aim point without caching
                            // anything.
                            CharaInfo pTmp = Scene_Battle_Behaviour.R.battle.GetMapChara(pSkillLenPoint.x, pSkillLenPoint.y);
                            if (pTmp != null && pTmp.IsState(StateLabel.BUF_HIDE))
                            {
                                m_SkillRangeList.Clear();
                            }
                        }
                        if (m_SkillRangeList.Count <= 0) continue;

                        // 攻撃・魔法
                        if (pSkillDB.AIScore[0] > 0)
                        {
                            // Each category with a positive AIScore slot is scored with that
                            // category's weight and the current move score. Every call overwrites
                            // the shared output fields, so the comparison has to follow each call
                            // immediately.
                            GetSkillRangeScore(_MathScore_Skill, m_FuncParam[(int)eAIFuncType.SKILL_ATK], pSkillFunc, pCharaSkillInfo, pSkillLenPoint, mp, m_MoveScore);
                            if (point_max < m_SkillRangeScoreParam)
                            {
                                point_max = m_SkillRangeScoreParam;
                                point_string = m_SkillRangeScoreString;
                            }
                        }
                        if (pSkillDB.AIScore[1] > 0)
                        {
                            GetSkillRangeScore(_MathScore_Skill, m_FuncParam[(int)eAIFuncType.SKILL_MGC], pSkillFunc, pCharaSkillInfo, pSkillLenPoint, mp, m_MoveScore);
                            if (point_max < m_SkillRangeScoreParam)
                            {
                                point_max = m_SkillRangeScoreParam;
                                point_string = m_SkillRangeScoreString;
                            }
                        }

                        // バフ
                        if (pSkillDB.AIScore[2] > 0)
                        {
                            GetSkillRangeScore(_MathScore_Buff, m_FuncParam[(int)eAIFuncType.BUFF], pSkillFunc, pCharaSkillInfo, pSkillLenPoint, mp, m_MoveScore);
                            if (point_max < m_SkillRangeScoreParam)
                            {
                                point_max = m_SkillRangeScoreParam;
                                point_string = m_SkillRangeScoreString;
                            }
                        }

                        // デバフ
                        if (pSkillDB.AIScore[3] > 0)
                        {
                            GetSkillRangeScore(_MathScore_DeBuff, m_FuncParam[(int)eAIFuncType.DEBUFF], pSkillFunc, pCharaSkillInfo, pSkillLenPoint, mp, m_MoveScore);
                            if (point_max < m_SkillRangeScoreParam)
                            {
                                point_max = m_SkillRangeScoreParam;
                                point_string = m_SkillRangeScoreString;
                            }
                        }

                        // 回復
                        if (pSkillDB.AIScore[4] > 0)
                        {
                            GetSkillRangeScore(_MathScore_Heal, m_FuncParam[(int)eAIFuncType.HEAL], pSkillFunc, pCharaSkillInfo, pSkillLenPoint, mp, m_MoveScore);
                            if (point_max < m_SkillRangeScoreParam)
                            {
                                point_max = m_SkillRangeScoreParam;
                                point_string = m_SkillRangeScoreString;
                            }
                        }

                        // 復活
                        if (pSkillDB.AIScore[5] > 0)
                        {
                            GetSkillRangeScore(_MathScore_Resurrection, m_FuncParam[(int)eAIFuncType.RESURRECTION], pSkillFunc, pCharaSkillInfo, pSkillLenPoint, mp, m_MoveScore);
                            if (point_max < m_SkillRangeScoreParam)
                            {
                                point_max = m_SkillRangeScoreParam;
                                point_string = m_SkillRangeScoreString;
                            }
                        }

                        // 召喚
                        if (pSkillDB.AIScore[6] > 0)
                        {
                            GetSkillRangeScore(_MathScore_Summon, m_FuncParam[(int)eAIFuncType.SUMMON], pSkillFunc, pCharaSkillInfo, pSkillLenPoint, mp, m_MoveScore);
                            if (point_max < m_SkillRangeScoreParam)
                            {
                                point_max = m_SkillRangeScoreParam;
                                point_string = m_SkillRangeScoreString;
                            }
                        }

                        // コスト削除に登録
                        if (pSkillDB.AIScoreSave)
                        {
                            // Skills flagged AIScoreSave cache the best score for this aim cell.
                            // Later standing cells that aim at the same cell reuse it, including
                            // the move score of the standing cell where it was first computed.
                            m_ScoreSave[pos].param_enable = true;
                            m_ScoreSave[pos].param_score = point_max;
                            m_ScoreSave[pos].param_string = point_string;
                        }
                    }
                    else
                    {
                        // The cached score is reused instead of scoring the area again.
                        point_max = m_ScoreSave[pos].param_score;
                        point_string = m_ScoreSave[pos].param_string;
                    }

                    // 得点があるならば
                    if (0 < point_max)
                    {
                        // 格納
                        AIResultInfo pResult = m_AIResultTmp[m_AIResultTmpPos];
                        // A plan is stored only for a positive score: MOVE to the standing cell,
                        // then use the skill on the aim cell.
                        pResult.Initialize();
                        pResult.SetFunc1(eAIResultType.MOVE, pin);
                        pResult.SetFunc2(eAIResultType.SKILL, pSkillLenPoint);
                        pResult.SetFuncParam(pSkillDB.SkillLabel, point_max, point_string);
                        m_ResultList_Skill.AddEx(pResult);
                        m_AIResultTmpPos++;
                    }
                }
            }

            // 初期位置に戻す
            Scene_Battle_Behaviour.R.battle.SetMapChara(m_pChara, m_OrgX, m_OrgY, false);

            // 得点の整理
            if (0 < m_ResultList_Skill.Count)
            {
                m_ResultList_Skill.Sort(AIResultTmpSort);
            }

            // デバッグ
            if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
            {
                debugString = "スキル [" + pSkillDB.SkillLabel.ToString() + "]" + "\n";
            }

            // 移動座標の得点
            bool move_check = false;

            // 全域射程のスキルでない場合
            if (pSkillDB.LenType != ExtentTypeLabel.WHOLE)
            {
                // A skill-then-move pass is wanted only for skills that are neither whole-map nor
                // MoveSkip. It also needs the first pass to have found no plan, or its best plan
                // to keep the actor on the starting cell.
                move_check = true;
            }
            // 飛ばす系ではない
            if (pSkillDB.MoveSkip)
            {
                move_check = false;
            }
            // 攻撃は移動するのが最初の場合
            if (0 < m_ResultList_Skill.Count)
            {
                if (m_ResultList_Skill[0].Func[0] != eAIResultType.MOVE) move_check = false;
                if (m_ResultList_Skill[0].FuncMap[0].x != m_OrgX) move_check = false;
                if (m_ResultList_Skill[0].FuncMap[0].y != m_OrgY) move_check = false;
            }
            if (move_check == true)
            {
                if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
                {
                    for (int j = 0; j < m_ResultList_Skill.Count; j++)
                    {
                        AIResultInfo pTmpRes = m_ResultList_Skill[j];
                        debugString += pTmpRes.GetDebugOutString(j + 1, m_ResultList_Skill.Count) + "\n";
                    }
                    debugString += "スキル → 移動に変更" + "\n";
                    Debug.Log(debugString);

                    debugString = "スキル [" + pSkillDB.SkillLabel.ToString() + "] (スキル → 移動)" + "\n";
                }

                // コスト削除のためもう一回チェック（スキル → 移動より 移動 → スキルの方が優先されるため）
                m_ResultList_Skill.Clear();
                // As in the attack pass, all first-pass plans are dropped and the pool restarts.
                m_AIResultTmpPos = 0;

                // 射程取得
                m_pChara.InitLenSkill();
                // Range and line of fire now come from the actor's current cell, which is the
                // starting cell again after the placement was undone.
                m_pChara.SetLenSkill(pCharaSkillInfo, -99999, -99999);
                m_SkillLenList = m_pChara.GetLenSkillList();

                // リストの簡素化
                m_SkillLenList = ListSimple(m_SkillLenList);

                // 射線チェック
                MapInfo pNowMap = Scene_Battle_Behaviour.R.battle.GetMapData(m_pChara.s.PosX, m_pChara.s.PosY);

                // 射程分ループさせます
                for (int j = 0; j < m_SkillLenList.Count; j++)
                {
                    Vector2Int pSkillLenPoint = m_SkillLenList[j];

                    // 射線
                    if (pSkillDB.LenType == ExtentTypeLabel.WEPON)
                    {
                        if (pEquipDB.EquipType == EquipTypeLabel.BOWGUN || pEquipDB.EquipType == EquipTypeLabel.BOW)
                        {
                            // 絶対に実在する対象座標
                            atk_index = pSkillLenPoint.y * map_size.x + pSkillLenPoint.x;
                            if (m_pChara.ArrowHitCheckSimple(pNowMap, atk_index) == false) continue;
                        }
                    }

                    // 範囲取得
                    m_pChara.SetRangeSkill(pCharaSkillInfo, pSkillLenPoint.x, pSkillLenPoint.y);
                    m_SkillRangeList = m_pChara.GetRangeSkillList();
                    // 術者が隠れ身の場合は、術者の座標のみ対象にする
                    if (m_SkillRangeList.Count == 1)
                    {
                        // The same hidden one-cell rule as in the first pass.
                        CharaInfo pTmp = Scene_Battle_Behaviour.R.battle.GetMapChara(pSkillLenPoint.x, pSkillLenPoint.y);
                        if (pTmp != null && pTmp.IsState(StateLabel.BUF_HIDE))
                        {
                            m_SkillRangeList.Clear();
                        }
                    }
                    if (0 < m_SkillRangeList.Count)
                    {
                        // どれが高得点か
                        int point_max = 0;

                        // 攻撃・魔法
                        if (pSkillDB.AIScore[0] > 0)
                        {
                            // A move score of 0 is passed because movement is scored afterwards,
                            // per destination. The winning category's full score object is copied
                            // into m_AIScoreInfo3.
                            GetSkillRangeScore(_MathScore_Skill, m_FuncParam[(int)eAIFuncType.SKILL_ATK], pSkillFunc, pCharaSkillInfo, pSkillLenPoint, mp, 0);
                            if (point_max < m_SkillRangeScoreParam)
                            {
                                point_max = m_SkillRangeScoreParam;
                                m_AIScoreInfo3.Copy(m_AIScoreInfo2);
                            }
                        }
                        if (pSkillDB.AIScore[1] > 0)
                        {
                            GetSkillRangeScore(_MathScore_Skill, m_FuncParam[(int)eAIFuncType.SKILL_MGC], pSkillFunc, pCharaSkillInfo, pSkillLenPoint, mp, 0);
                            if (point_max < m_SkillRangeScoreParam)
                            {
                                point_max = m_SkillRangeScoreParam;
                                m_AIScoreInfo3.Copy(m_AIScoreInfo2);
                            }
                        }

                        // バフ
                        if (pSkillDB.AIScore[2] > 0)
                        {
                            GetSkillRangeScore(_MathScore_Buff, m_FuncParam[(int)eAIFuncType.BUFF], pSkillFunc, pCharaSkillInfo, pSkillLenPoint, mp, 0);
                            if (point_max < m_SkillRangeScoreParam)
                            {
                                point_max = m_SkillRangeScoreParam;
                                m_AIScoreInfo3.Copy(m_AIScoreInfo2);
                            }
                        }

                        // デバフ
                        if (pSkillDB.AIScore[3] > 0)
                        {
                            GetSkillRangeScore(_MathScore_DeBuff, m_FuncParam[(int)eAIFuncType.DEBUFF], pSkillFunc, pCharaSkillInfo, pSkillLenPoint, mp, 0);
                            if (point_max < m_SkillRangeScoreParam)
                            {
                                point_max = m_SkillRangeScoreParam;
                                m_AIScoreInfo3.Copy(m_AIScoreInfo2);
                            }
                        }

                        // 回復
                        if (pSkillDB.AIScore[4] > 0)
                        {
                            GetSkillRangeScore(_MathScore_Heal, m_FuncParam[(int)eAIFuncType.HEAL], pSkillFunc, pCharaSkillInfo, pSkillLenPoint, mp, 0);
                            if (point_max < m_SkillRangeScoreParam)
                            {
                                point_max = m_SkillRangeScoreParam;
                                m_AIScoreInfo3.Copy(m_AIScoreInfo2);
                            }
                        }

                        // 復活
                        if (pSkillDB.AIScore[5] > 0)
                        {
                            GetSkillRangeScore(_MathScore_Resurrection, m_FuncParam[(int)eAIFuncType.RESURRECTION], pSkillFunc, pCharaSkillInfo, pSkillLenPoint, mp, 0);
                            if (point_max < m_SkillRangeScoreParam)
                            {
                                point_max = m_SkillRangeScoreParam;
                                m_AIScoreInfo3.Copy(m_AIScoreInfo2);
                            }
                        }

                        // 召喚
                        if (pSkillDB.AIScore[6] > 0)
                        {
                            GetSkillRangeScore(_MathScore_Summon, m_FuncParam[(int)eAIFuncType.SUMMON], pSkillFunc, pCharaSkillInfo, pSkillLenPoint, mp, 0);
                            if (point_max < m_SkillRangeScoreParam)
                            {
                                point_max = m_SkillRangeScoreParam;
                                m_AIScoreInfo3.Copy(m_AIScoreInfo2);
                            }
                        }

                        // 得点があり移動スキルなら
                        if (0 < point_max && m_pChara.s.FuncMove)
                        {
                            // スキル使用位置へ移動
                            m_pChara.InitLenMove();
                            // Every reachable destination becomes its own skill-then-move plan;
                            // only moveBonus is rewritten on the copied score. An aim point with
                            // no positive score, or an actor that may not move, adds nothing here.
                            m_pChara.SetLenMove(m_pChara.s.PosX, m_pChara.s.PosY);
                            m_MovePointTmpList = m_pChara.GetLenMoveList();
                            for (int k = 0; k < m_MovePointTmpList.Count; k++)
                            {
                                Vector2Int pin = m_MovePointTmpList[k];

                                // 移動可能座標のコスト
                                m_AIScoreInfo3.moveBonus = 100 + GetScore(pin);

                                // 格納
                                AIResultInfo pResult = m_AIResultTmp[m_AIResultTmpPos];
                                pResult.Initialize();
                                // The plan order is SKILL on the aim cell first, then MOVE.
                                pResult.SetFunc1(eAIResultType.SKILL, pSkillLenPoint);
                                pResult.SetFunc2(eAIResultType.MOVE, pin);
                                pResult.SetFuncParam(pSkillDB.SkillLabel, m_AIScoreInfo3.GetLastScore(), m_AIScoreInfo3.GetDebugOutString());
                                m_ResultList_Skill.AddEx(pResult);
                                m_AIResultTmpPos++;
                            }
                        }
                    }
                }
            }

            // 得点の整理
            if (0 < m_ResultList_Skill.Count)
            {
                m_ResultList_Skill.Sort(AIResultTmpSort);
            }

            // デバッグ
            if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
            {
                debugString += "射程計算回数 = " + GlobalParam.I.AILenNum_Skill.ToString() + " ";
                debugString += "範囲計算回数 = " + GlobalParam.I.AIRangeNum_Skill.ToString() + " ";
                if (0 < GlobalParam.I.AIMathScoreNum_Buff)
                {
                    debugString += "スコア計算回数 = " + GlobalParam.I.AIMathScoreNum_Buff.ToString() + "\n";
                }
                if (0 < GlobalParam.I.AIMathScoreNum_DeBuff)
                {
                    debugString += "スコア計算回数 = " + GlobalParam.I.AIMathScoreNum_DeBuff.ToString() + "\n";
                }
                if (0 < GlobalParam.I.AIMathScoreNum_Heal)
                {
                    debugString += "スコア計算回数 = " + GlobalParam.I.AIMathScoreNum_Heal.ToString() + "\n";
                }
                if (0 < GlobalParam.I.AIMathScoreNum_Skill)
                {
                    debugString += "スコア計算回数 = " + GlobalParam.I.AIMathScoreNum_Skill.ToString() + "\n";
                }
                if (0 < GlobalParam.I.AIMathScoreNum_Summon)
                {
                    debugString += "スコア計算回数 = " + GlobalParam.I.AIMathScoreNum_Summon.ToString() + "\n";
                }
                if (0 < GlobalParam.I.AIMathScoreNum_Resurrection)
                {
                    debugString += "スコア計算回数 = " + GlobalParam.I.AIMathScoreNum_Resurrection.ToString() + "\n";
                }
                for (int j = 0; j < m_ResultList_Skill.Count; j++)
                {
                    debugString += m_ResultList_Skill[j].GetDebugOutString(j + 1, m_ResultList_Skill.Count) + "\n";
                }
            }

            if (0 < m_ResultList_Skill.Count)
            {
                // The first sorted entry is copied into the final pool, so each skill adds at most
                // one plan to m_ResultList.
                AIResultInfo pTmp = m_ResultList_Skill[0];

                // 要素を転送
                AIResultInfo pResult = m_AIResultInfo[m_AIResultInfoPos];
                pResult.Copy(pTmp);
                m_ResultList.AddEx(pResult);
                m_AIResultInfoPos++;

                // デバッグ
                if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
                {
                    debugString += "------------------------------------\n";
                    debugString += "登録\n";
                    debugString += pTmp.GetDebugOutString() + "\n";
                }
            }
            else
            {
                // デバッグ
                if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
                {
                    debugString += "\t　※)登録可能な行動がありません\n";
                }
            }
            // Resetting the pool index lets the next skill reuse the temporary entries from the
            // start.
            m_AIResultTmpPos = 0;

            // デバッグ
            if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
            {
                Debug.Log(debugString);
            }
        }

        // マップ情報をリセット
        DelOneStateAll();
    }

    /// <summary>
    /// Scores one skill use aimed at pLenPoint over every cell in m_SkillRangeList, using the given
    /// per-target scorer. The total comes back through m_SkillRangeScoreParam and its debug text
    /// through m_SkillRangeScoreString. Each accepted target's score is added into m_AIScoreInfo2
    /// and its cell is recorded; the recorded cells set the list bonus, so bigger catches score
    /// higher.
    /// </summary>
    private void GetSkillRangeScore(SetSkillScoreDelegate OnSetScore, int func_bonus, SkillFuncBase pSkillFunc, CharaSkillInfo pCharaSkillInfo, Vector2Int pLenPoint, int mp, int move_score)
    {
        // 初期化
        m_AIScoreInfo2.Initialize();

        // スキル行動ボーナス
        m_AIScoreInfo2.moveBonus = 100 + move_score;

        // AIFuncType 割合
        m_AIScoreInfo2.funcBonus = func_bonus;

        // MP消費コスト
        m_AIScoreInfo2.cost = mp;

        // 範囲ターゲット
        m_SkillRangeTargetList.Clear();

        // 得点算出
        for (int x = 0; x < m_SkillRangeList.Count; x++)
        {
            Vector2Int pRangePoint = m_SkillRangeList[x];

            // マップ取得
            MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(pRangePoint.x, pRangePoint.y);

            // 得点
            if (OnSetScore(pSkillFunc, pCharaSkillInfo, pMap) == true)
            {
                // m_AIScoreInfo1 is read here, right after the scorer filled it. Rejected cells
                // contribute nothing.
                m_AIScoreInfo2.AddScore(m_AIScoreInfo1);
                m_SkillRangeTargetList.AddEx(pRangePoint);
            }
        }

        // 目標ボーナス
        m_AIScoreInfo2.listBonus = GetTargetBonusList(pLenPoint, m_SkillRangeTargetList, pCharaSkillInfo);
        m_SkillRangeScoreParam = m_AIScoreInfo2.GetLastScore();
        m_SkillRangeScoreString = m_AIScoreInfo2.GetDebugOutString();
    }

    // 戦闘判定
    private bool _MathScore_Summon(SkillFuncBase pSkillFunc, CharaSkillInfo pCharaSkillInfo, MapInfo pMap)
    {
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            GlobalParam.I.AIMathScoreNum_Summon++;
        }
        return _MathScore_Summon_Func(pSkillFunc, pCharaSkillInfo, pMap);
    }

    /// <summary>
    /// Scores a summon at a cell. Only the skill's target check applies, and the target part is the
    /// danger-map score that CreateHeatMap_Danger produced for that cell.
    /// </summary>
    private bool _MathScore_Summon_Func(SkillFuncBase pSkillFunc, CharaSkillInfo pCharaSkillInfo, MapInfo pMap)
    {
        m_AIScoreInfo1.Initialize();

        if (pMap == null) return false;
        if (pSkillFunc.TargetCheck(m_pChara, pMap) == false) return false;

        // スキルのセットアップなれ
        Skill pSkillDB = pSkillFunc.GetDB();

        // 攻撃優先度
        m_AIScoreInfo1.baseScore = pSkillDB.AIScore[6];

        // 憎愛値ボーナス
        m_AIScoreInfo1.hateBonus = 100;

        // 対象ボーナス
        m_AIScoreInfo1.targetBonus += GlobalParam.I.DengerDijkstraInfo.GetScore(pMap.x, pMap.y);

        return m_AIScoreInfo1.GetOneScore() == 0 ? false : true;
    }

    // 移動可能座標ヒートマップの生成
    public void SetHeatMapScore_Area(CharaInfo pChara)
    {
        // Rebuilds the shared area map from scratch with every placed ally and opponent, then runs
        // its distance pass from pChara. The long and mid range modes read opponent-distance
        // scores from it.
        Scene_Battle_Behaviour.R.AreaMapInfo.Clear();

        // 自勢力
        for (int i = 0; i < m_FellowCharaList.Count; i++)
        {
            CharaInfo pTarget = m_FellowCharaList[i];
            if (pTarget == null) continue;
            if (pTarget.s.BattleFlag != eBattleChara.MAP) continue;
            Scene_Battle_Behaviour.R.AreaMapInfo.SetFellowPos(pTarget.s.PosX, pTarget.s.PosY);
        }

        // 敵対勢力
        for (int i = 0; i < m_EnemyCharaList.Count; i++)
        {
            CharaInfo pTarget = m_EnemyCharaList[i];
            if (pTarget == null) continue;
            if (pTarget.s.BattleFlag != eBattleChara.MAP) continue;
            Scene_Battle_Behaviour.R.AreaMapInfo.SetEnemyPos(pTarget.s.PosX, pTarget.s.PosY);
        }

        // ダイクストラ実行
        Scene_Battle_Behaviour.R.AreaMapInfo.MathDijkstra(pChara, "■ エリアマップ");
    }

    // ヒートマップ 近距離
    public void SetHeatMapScore_C(CharaInfo pChara)
    {
        // Charmed mode: slot 0 marks each placed character in the opponent list with weight 25,
        // slot 1 marks the cells on their back side with 100, and slot 2 marks their side cells
        // with 50.
        m_HeatInfo.SetDijkstraParam(HEAT01_C_BASE, 25);
        m_HeatInfo.SetDijkstraParam(HEAT02_C_BACK, 100);
        m_HeatInfo.SetDijkstraParam(HEAT03_C_SIDE, 50);

        for (int i = 0; i < m_EnemyCharaList.Count; i++)
        {
            CharaInfo pTarget = m_EnemyCharaList[i];
            if (pTarget == null) continue;
            if (pTarget.s.BattleFlag != eBattleChara.MAP) continue;
            SetHeatMapCharaPoint(pTarget, HEAT01_C_BASE, HEAT02_C_BACK, HEAT03_C_SIDE);
        }
        m_HeatInfo.MathDijkstra(pChara, "■ ヒートマップ (魅了)");
    }

    // 危険地帯の生成
    public void CreateHeatMap_Danger(CharaInfo pActive)
    {
        // Seeds the shared danger map with every placed opponent except pActive itself, runs the
        // distance pass with pActive's JMP10 value, and normalizes the result. The summon scorer
        // reads it.
        GlobalParam.I.DengerDijkstraInfo.ClearData();
        for (int i = 0; i < m_EnemyCharaList.Count; i++)
        {
            CharaInfo pTarget = m_EnemyCharaList[i];
            if (pTarget == null) continue;
            if (pTarget.s.BattleFlag != eBattleChara.MAP) continue;
            if (pActive == pTarget) continue;

            // 危険地帯リストへ登録
            GlobalParam.I.DengerDijkstraInfo.SetNode(pTarget.s.PosX, pTarget.s.PosY);
        }

        // 危険地帯ダイクストラ
        int jmp10 = pActive.GetParam(eCharaParam.JMP10);
        GlobalParam.I.DengerDijkstraInfo.MathDijkstra(pActive, jmp10, eUType.NONE);
        GlobalParam.I.DengerDijkstraInfo.Normalize();
    }

    // ヒートマップ 遠距離
    public void SetHeatMapScore_L(CharaInfo pChara)
    {
        // Long range mode. Slot 0, weight 25, marks every placed ally whose AI range is S or M.
        // Slots 1 to 3, weights 100, 50 and 25, mark those allies again according to how close an
        // opponent is to them.
        m_HeatInfo.SetDijkstraParam(HEAT01_L_BASE, 25);
        m_HeatInfo.SetDijkstraParam(HEAT01_L_NEAR1, 100);
        m_HeatInfo.SetDijkstraParam(HEAT01_L_NEAR2, 50);
        m_HeatInfo.SetDijkstraParam(HEAT01_L_NEAR3, 25);

        // このAI専用のヒートマップインスタンスを取得する
        if (m_HeatInfo == null)
        {
            m_HeatInfo = Scene_Battle_Behaviour.R.HeatMapInfo;
            m_HeatInfo.Clear();
        }

        // 移動可能座標ヒートマップの生成
        SetHeatMapScore_Area(pChara);

        // 近中距離味方
        bool enable = false;
        for (int i = 0; i < m_FellowCharaList.Count; i++)
        {
            CharaInfo pTarget = m_FellowCharaList[i];
            if (pTarget == null) continue;
            if (pTarget.s.BattleFlag != eBattleChara.MAP) continue;
            AITypeLabel pType = pTarget.s.aiType;
            if (pType == AITypeLabel.NONE) pType = AITypeLabel.ASSAULT;
            AIType pAIType = ExcelDBController.GetData(pType);
            if (pAIType.AIRange == eAIRange.S || pAIType.AIRange == eAIRange.M)
            {
                m_HeatInfo.SetParam(HEAT01_L_BASE, pTarget.s.PosX, pTarget.s.PosY);

                // 移動可能座標ヒートマップからスコア確認
                int par = Scene_Battle_Behaviour.R.AreaMapInfo.GetEnemyScore(pTarget.s.PosX, pTarget.s.PosY);
                // An area score from 1 to 4 uses slot 1, from 5 to 9 slot 2, and from 10 to 14
                // slot 3. A score of 0, or of 15 and above, adds no nearness mark.
                if (0 < par)
                {
                    if (par < 5)
                    {
                        m_HeatInfo.SetParam(HEAT01_L_NEAR1, pTarget.s.PosX, pTarget.s.PosY);
                    }
                    else if (par < 10)
                    {
                        m_HeatInfo.SetParam(HEAT01_L_NEAR2, pTarget.s.PosX, pTarget.s.PosY);
                    }
                    else if (par < 15)
                    {
                        m_HeatInfo.SetParam(HEAT01_L_NEAR3, pTarget.s.PosX, pTarget.s.PosY);
                    }
                }
                enable = true;
            }
        }

        // 代わりに近距離によるヒートマップ
        if (enable == false)
        {
            // With no S or M ally placed, no point was marked, so the close range builder takes
            // over and sets its own slot weights.
            SetHeatMapScore_S(pChara);
            return;
        }
        m_HeatInfo.MathDijkstra(pChara, "■ ヒートマップ (遠距離)");
    }

    // ヒートマップ 中距離
    public void SetHeatMapScore_M(CharaInfo pChara)
    {
        // Mid range mode works like the long range one, but considers only allies whose AI range
        // is S.
        m_HeatInfo.SetDijkstraParam(HEAT01_M_BASE, 25);
        m_HeatInfo.SetDijkstraParam(HEAT01_M_NEAR1, 100);
        m_HeatInfo.SetDijkstraParam(HEAT01_M_NEAR2, 50);
        m_HeatInfo.SetDijkstraParam(HEAT01_M_NEAR3, 25);

        // このAI専用のヒートマップインスタンスを取得する
        if (m_HeatInfo == null)
        {
            m_HeatInfo = Scene_Battle_Behaviour.R.HeatMapInfo;
            m_HeatInfo.Clear();
        }

        // 移動可能座標ヒートマップの生成
        SetHeatMapScore_Area(pChara);

        // 近距離味方
        bool enable = false;
        for (int i = 0; i < m_FellowCharaList.Count; i++)
        {
            CharaInfo pTarget = m_FellowCharaList[i];
            if (pTarget == null) continue;
            if (pTarget.s.BattleFlag != eBattleChara.MAP) continue;
            AITypeLabel pType = pTarget.s.aiType;
            if (pType == AITypeLabel.NONE) pType = AITypeLabel.ASSAULT;
            AIType pAIType = ExcelDBController.GetData(pType);
            if (pAIType.AIRange == eAIRange.S)
            {
                m_HeatInfo.SetParam(HEAT01_M_BASE, pTarget.s.PosX, pTarget.s.PosY);

                // 移動可能座標ヒートマップからスコア確認
                int par = Scene_Battle_Behaviour.R.AreaMapInfo.GetEnemyScore(pTarget.s.PosX, pTarget.s.PosY);
                if (0 < par)
                {
                    if (par < 5)
                    {
                        m_HeatInfo.SetParam(HEAT01_M_NEAR1, pTarget.s.PosX, pTarget.s.PosY);
                    }
                    else if (par < 10)
                    {
                        m_HeatInfo.SetParam(HEAT01_M_NEAR2, pTarget.s.PosX, pTarget.s.PosY);
                    }
                    else if (par < 15)
                    {
                        m_HeatInfo.SetParam(HEAT01_M_NEAR3, pTarget.s.PosX, pTarget.s.PosY);
                    }
                }
                enable = true;
            }
        }

        // 代わりに近距離によるヒートマップ
        if (enable == false)
        {
            // Same fallback as the long range mode when no S-range ally is placed.
            SetHeatMapScore_S(pChara);
            return;
        }
        m_HeatInfo.MathDijkstra(pChara, "■ ヒートマップ (中距離)");
    }

    // ヒートマップ 近距離
    public void SetHeatMapScore_S(CharaInfo pChara)
    {
        // Close range mode marks every placed character in the opponent list (slot 0, weight 25),
        // plus its back cells (slot 1, weight 100) and side cells (slot 2, weight 50).
        m_HeatInfo.SetDijkstraParam(HEAT01_S_BASE, 25);
        m_HeatInfo.SetDijkstraParam(HEAT02_S_BACK, 100);
        m_HeatInfo.SetDijkstraParam(HEAT03_S_SIDE, 50);

        int mov = pChara.GetParam(eCharaParam.MOV);

        for (int i = 0; i < m_EnemyCharaList.Count; i++)
        {
            CharaInfo pTarget = m_EnemyCharaList[i];
            if (pTarget == null) continue;
            if (pTarget.s.BattleFlag != eBattleChara.MAP) continue;
            SetHeatMapCharaPoint(pTarget, HEAT01_S_BASE, HEAT02_S_BACK, HEAT03_S_SIDE);
        }

        // 憎愛値ヒートマップ
        if (pChara.s.UType == eUType.ENEMY)
        {
            // Enemy-side actors also weight their top three hate targets in slots 3 to 5. The list
            // is sorted before this runs, and each SetHateParamChara call then sets that slot's
            // weight to the target's AIHateParam.
            if (0 < m_EnemyCharaHateList.Count)
            {
                m_HeatInfo.SetDijkstraParam(HEAT04_S_HATE1, 100);
                SetHateParamChara(HEAT04_S_HATE1, m_EnemyCharaHateList[0]);
            }
            if (1 < m_EnemyCharaHateList.Count)
            {
                m_HeatInfo.SetDijkstraParam(HEAT05_S_HATE2, 90);
                SetHateParamChara(HEAT05_S_HATE2, m_EnemyCharaHateList[1]);
            }
            if (2 < m_EnemyCharaHateList.Count)
            {
                m_HeatInfo.SetDijkstraParam(HEAT06_S_HATE3, 80);
                SetHateParamChara(HEAT06_S_HATE3, m_EnemyCharaHateList[2]);
            }
        }
        m_HeatInfo.MathDijkstra(pChara, "■ ヒートマップ (近距離)");
    }

    // 範囲ヒートマップの選択
    public void CreateHeatMapRange(CharaInfo pChara)
    {
        // Charm overrides the AI type when the heat map mode is picked.
        bool chrm = pChara.IsState(StateLabel.OTH_CHRM);

        // デバッグ
        string debugString = null;
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            if (pChara.s.UType == eUType.PLAYE)
            {
                debugString = "[" + pChara.s.CLabel.ToString() + "] AIType[" + pChara.s.aiType.ToString() + "]" + "\n";
            }
            if (pChara.s.UType == eUType.ENEMY)
            {
                debugString = "[" + pChara.s.ELabel.ToString() + "] AIType[" + pChara.s.aiType.ToString() + "]" + "\n";
            }
        }

        // 移動ヒートマップの初期化
        m_HeatInfo.Clear();
        // The movement map is cleared both before and after the danger pass, so the chosen mode
        // starts from an empty map.
        CreateHeatMap_Danger(pChara);

        // 移動ヒートマップの初期化
        m_HeatInfo.Clear();

        AITypeLabel pType = pChara.s.aiType;
        // An unset AI type falls back to ASSAULT, as in the ally checks of the long and mid range
        // modes.
        if (pType == AITypeLabel.NONE) pType = AITypeLabel.ASSAULT;
        AIType pAIType = ExcelDBController.GetData(pType);

        // デバッグ
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            if (pChara.s.aiType != pType)
            {
                debugString += "\t" + "AIタイプ変更[" + pChara.s.aiType.ToString() + "] → [" + pType.ToString() + "]" + "\n";
            }
            debugString += "\t" + "距離タイプ[" + pAIType.AIRange.ToString() + "]" + "\n";
            debugString += "\t" + "敵までの距離 = " + m_pChara.AINearEnemyParam.ToString("f2") + "\n";
            if (chrm)
            {
                debugString += "\t" + "支配状態" + "\n";
            }
            Debug.Log(debugString);
        }

        // 支配
        if (chrm)
        {
            SetHeatMapScore_C(pChara);
            return;
        }

        // The S, M and L ranges map to their own builders; any other range leaves the map cleared
        // and empty.
        if (pAIType.AIRange == eAIRange.S)
        {
            SetHeatMapScore_S(pChara);
            return;
        }
        if (pAIType.AIRange == eAIRange.M)
        {
            SetHeatMapScore_M(pChara);
            return;
        }
        if (pAIType.AIRange == eAIRange.L)
        {
            SetHeatMapScore_L(pChara);
            return;
        }
    }

    public int GetScore(Vector2Int pMapPos)
    {
        // Heat value of a cell. Move scoring adds it to 100 to form moveBonus.
        return m_HeatInfo.GetScore(pMapPos.x, pMapPos.y);
    }

    public int GetScore(int pos)
    {
        return m_HeatInfo.GetScore(pos);
    }

    // AIヒートマップのターゲットポイントセット
    private void SetHeatMapCharaPoint(CharaInfo pTarget, int list_no)
    {
        // Marks only the character's own cell, in one slot.
        m_HeatInfo.SetParam(list_no, pTarget.s.PosX, pTarget.s.PosY);
    }

    // AIヒートマップのターゲットポイントセット
    private void SetHeatMapCharaPoint(CharaInfo pTarget, int base_list_no, int back_list_no, int side_list_no)
    {
        // A negative slot number disables that layer. With neither a back slot nor a side slot,
        // only the base cell is marked.
        if (base_list_no >= 0)
        {
            m_HeatInfo.SetParam(base_list_no, pTarget.s.PosX, pTarget.s.PosY);
        }
        if (back_list_no < 0 && side_list_no < 0)
        {
            return;
        }

        // The footprint and facing decide which cells count as back and sides. For a 1x1 character
        // facing U, the back is y - 1 and the sides are x ± 1; the larger sizes use cells just
        // outside their footprint.
        eCharaSize size = (eCharaSize)pTarget.GetParam(eCharaParam.CHARA_SIZE);

        if (size == eCharaSize.S1x1)
        {
            if (pTarget.s.Direct == eDirect.U)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY);
            }
            if (pTarget.s.Direct == eDirect.D)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX, pTarget.s.PosY + 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY);
            }
            if (pTarget.s.Direct == eDirect.L)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX + 1, pTarget.s.PosY);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY + 1);
            }
            if (pTarget.s.Direct == eDirect.R)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX - 1, pTarget.s.PosY);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY + 1);
            }
        }
        else if (size == eCharaSize.S3x3)
        {
            // For 3x3, the back is the three-cell row two tiles behind the centre, and the sides
            // are the three-cell columns two tiles out on each side.
            if (pTarget.s.Direct == eDirect.U)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX - 1, pTarget.s.PosY - 2);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX, pTarget.s.PosY - 2);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX + 1, pTarget.s.PosY - 2);

                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 2, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 2, pTarget.s.PosY);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 2, pTarget.s.PosY + 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 2, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 2, pTarget.s.PosY);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 2, pTarget.s.PosY + 1);
            }
            if (pTarget.s.Direct == eDirect.D)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX - 1, pTarget.s.PosY + 2);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX, pTarget.s.PosY + 2);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX + 1, pTarget.s.PosY + 2);

                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 2, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 2, pTarget.s.PosY);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 2, pTarget.s.PosY + 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 2, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 2, pTarget.s.PosY);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 2, pTarget.s.PosY + 1);
            }
            if (pTarget.s.Direct == eDirect.L)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX + 2, pTarget.s.PosY - 1);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX + 2, pTarget.s.PosY);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX + 2, pTarget.s.PosY + 1);

                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY - 2);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY - 2);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY - 2);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY + 2);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY + 2);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY + 2);
            }
            if (pTarget.s.Direct == eDirect.R)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX - 2, pTarget.s.PosY - 1);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX - 2, pTarget.s.PosY);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX - 2, pTarget.s.PosY + 1);

                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY - 2);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY - 2);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY - 2);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY + 2);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY + 2);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY + 2);
            }
        }
        else if (size == eCharaSize.S3x1)
        {
            // For 3x1 facing U or D, the back is the three-cell row one tile behind, and the sides
            // are the cells two tiles out along x. Facing L or R rotates this pattern.
            if (pTarget.s.Direct == eDirect.U)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX + 1, pTarget.s.PosY - 1);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX, pTarget.s.PosY - 1);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX - 1, pTarget.s.PosY - 1);

                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 2, pTarget.s.PosY);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 2, pTarget.s.PosY);
            }
            if (pTarget.s.Direct == eDirect.D)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX + 1, pTarget.s.PosY + 1);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX, pTarget.s.PosY + 1);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX - 1, pTarget.s.PosY + 1);

                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 2, pTarget.s.PosY);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 2, pTarget.s.PosY);
            }
            if (pTarget.s.Direct == eDirect.L)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX + 1, pTarget.s.PosY + 1);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX + 1, pTarget.s.PosY);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX + 1, pTarget.s.PosY - 1);

                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY - 2);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY + 2);
            }
            if (pTarget.s.Direct == eDirect.R)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX - 1, pTarget.s.PosY + 1);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX - 1, pTarget.s.PosY);
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX - 1, pTarget.s.PosY - 1);

                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY - 2);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY + 2);
            }
        }
        else if (size == eCharaSize.S1x3)
        {
            // For 1x3 facing U or D, the back is one cell two tiles behind, and the sides are the
            // two three-cell columns one tile out along x. Facing L or R rotates this pattern.
            if (pTarget.s.Direct == eDirect.U)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX, pTarget.s.PosY - 2);

                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY + 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY + 1);
            }
            if (pTarget.s.Direct == eDirect.D)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX, pTarget.s.PosY + 2);

                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY + 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY + 1);
            }
            if (pTarget.s.Direct == eDirect.L)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX + 2, pTarget.s.PosY);

                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY + 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY + 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY + 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY - 1);
            }
            if (pTarget.s.Direct == eDirect.R)
            {
                if (back_list_no >= 0) m_HeatInfo.SetParam(back_list_no, pTarget.s.PosX - 2, pTarget.s.PosY);

                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY + 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY + 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY + 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX - 1, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX, pTarget.s.PosY - 1);
                if (side_list_no >= 0) m_HeatInfo.SetParam(side_list_no, pTarget.s.PosX + 1, pTarget.s.PosY - 1);
            }
        }
    }

    public void SetHateParamChara(int list_no, CharaInfo pChara)
    {
        // Sets the slot's weight to the target's hate rating and marks the target's cell.
        m_HeatInfo.SetDijkstraParam(list_no, pChara.AIHateParam);
        m_HeatInfo.SetParam(list_no, pChara.s.PosX, pChara.s.PosY);
    }

    /* --------------------------------------------------------------------------------
    * AIの初期化
    * -------------------------------------------------------------------------------- */
    private async Task TaskUpdate(CharaInfo _pChara)
    {
        // Runs one full decision for _pChara. Every early return goes through EndAI so the busy
        // flag is cleared; a fault is caught by the continuation set up in StartAI.
        m_pChara = _pChara;
        // Enemy-side actors pass true as the damage estimates' final flag, and the target type is
        // always the opposing side.
        m_AIRegiCheck = m_pChara.s.UType == eUType.ENEMY;
        m_TargetType = eUType.ENEMY;
        if (m_pChara.s.UType == eUType.ENEMY)
        {
            m_TargetType = eUType.PLAYE;
        }

        // 出力結果
        m_pAITypeDB = ExcelDBController.GetData(m_pChara.s.aiType);
        m_Result.Initialize();

        // AI開始位置取得
        m_OrgX = m_pChara.s.PosX;
        m_OrgY = m_pChara.s.PosY;

        // 敵AIスキップ
        if (m_pChara.s.UType == eUType.ENEMY && StaticParam.GetDebugEnable(eDebugSave.ENEMY_AI_SKIP))
        {
            EndAI();
            return;
        }

        // 魔獣オーラを持つキャラは、AI起動不要！
        if (m_pChara.GetParam(eCharaParam.MOVE_TYPE) == 7)
        {
            // A MOVE_TYPE parameter of 7 ends thinking with the initialized, empty result.
            EndAI();
            return;
        }

        // 呪い状態では、行動不可の為ＡＩも起動しない
        if (m_pChara.GetFuncEnable() == false)
        {
            // A character that cannot act gets the empty result.
            EndAI();
            return;
        }

        // 範囲リストの更新
        m_pChara.ChangeRangeActive();

        // 固定型は終了
        if (m_pChara.s.UType == eUType.ENEMY && m_pChara.s.MmeAIType == eAIType.KOTEIKANSHI)
        {
            // ChangeRangeActive runs before this exit, so fixed-watch enemies still have it
            // applied.
            EndAI();
            return;
        }

        // 狂暴化処理
        bool boost100 = StaticParam.GetDebugEnable(eDebugSave.BOOST100);
        // Boost is rolled at most once per character: only for enemy-side actors that are neither
        // boosted nor already checked, and only when dying or when the debug flag forces it.
        if (m_pChara.s.UType == eUType.ENEMY && m_pChara.BoostCheck == false && m_pChara.s.Boost == false)
        {
            if (boost100 || m_pChara.isDying(false))
            {
                int PercentJugg = 0;
                Enemy pEnemyDB = ExcelDBController.GetData(m_pChara.s.ELabel);
                if (pEnemyDB.BoostLv > 0)
                {
                    // The chance comes from the game mode's Boost table, indexed by the enemy's
                    // BoostLv minus one. CharaFlag[1] being set or a boss row zeroes it, and the
                    // debug flag raises any positive chance to 100.
                    PercentJugg = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1)).Boost[pEnemyDB.BoostLv - 1];
                    if (m_pChara.s.CharaFlag[1] != 0) PercentJugg = 0;
                    if (pEnemyDB.BossFlag) PercentJugg = 0;
                    if (0 < PercentJugg && boost100) PercentJugg = 100;
                    if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
                    {
                        Debug.Log("基本狂暴化確率 = " + PercentJugg.ToString());
                    }
                    if (RandomTableManager.I.CheckRandomPercent(PercentJugg))
                    {
                        // A successful roll returns a BOOST plan at (0, 0) and skips all other
                        // thinking this turn.
                        m_pChara.s.Boost = true;
                        m_pChara.BoostCheck = true;
                        m_Result.SetFunc1(eAIResultType.BOOST, Vector2Int.zero);
                        EndAI();
                        return;
                    }
                }
            }
        }

        // リストを切り替えます
        SetCharaList(m_pChara, false);

        // 敵に最も近い距離を換算
        for (int i = 0; i < m_FellowCharaList.Count; i++)
        {
            CharaInfo pTarget = m_FellowCharaList[i];
            // The nearest opponent distance is stored on every ally as well as on the actor.
            pTarget.AINearEnemyLen = GetNearEnemyLength(pTarget);
        }
        m_pChara.AINearEnemyLen = GetNearEnemyLength(m_pChara);
        m_pChara.AIMoveAtkLen = m_pChara.GetParam(eCharaParam.MOV) + m_pChara.GetLenAtkMax();
        // Ratio of the nearest opponent distance to move plus attack reach: 6 tiles away with MOV
        // 4 and a reach of 2 gives 1.0.
        m_pChara.AINearEnemyParam = (float)m_pChara.AINearEnemyLen / (float)m_pChara.AIMoveAtkLen;

        // マップサイズが変更されましたのでマップサイズ依存項目を再生成します
        Vector2Int map_size = Scene_Battle_Behaviour.R.battle.GetMapSize();
        // The map-sized buffers are reallocated only when the map size changes; otherwise the
        // score cache is just reset.
        if (map_size.x != m_MapSize.x || map_size.y != m_MapSize.y)
        {
            m_MapSize.x = map_size.x;
            m_MapSize.y = map_size.y;
            m_ListCheck = new int[m_MapSize.x * m_MapSize.y];
            m_ScoreSave = new AIScoreTmp[m_MapSize.x * m_MapSize.y];
            for (int i = 0; i < m_ScoreSave.Length; i++)
            {
                m_ScoreSave[i] = new AIScoreTmp();
                m_ScoreSave[i].Initialize();
            }
        }
        else
        {
            for (int i = 0; i < m_ScoreSave.Length; i++)
            {
                m_ScoreSave[i].Initialize();
            }
        }

        // 基本を整理
        CreateListBaseParam(m_FellowCharaList);
        // The ratings need the AIHpMax values set by SetCharaList. The hate sort and the heat map
        // need the ratings, and _SetFunc needs the heat map, so these steps must keep this order.
        CreateListBaseParam(m_EnemyCharaList);

        // ターゲット取得
        m_EnemyCharaHateList.Sort(HateParamSort);

        // AIの初期化
        CreateHeatMapRange(m_pChara);

        // 装備可能スキルのリストアップ
        SetUseSkillList();

        // AIによる行動確率取得
        SetAIFuncType();

        // AIによる行動確率再構築
        SetAIParam();

        // 負荷分散
        await Task.Run(() => { _SetFunc(); });

        // デバッグ
        string debug_string = "";
        // No plan was chosen, so decide between wandering to a heat-map cell and waiting.
        if (m_Result.Func[0] == eAIResultType.NONE)
        {
            int move_be_true = 0;
            int pKanshi_Move_range = 0;
            if (m_pChara.s.UType == eUType.ENEMY && m_pChara.s.MmeAIType == eAIType.KANSHI)
            {
                // Watching enemies roll a move chance made of a base percentage plus a per-turn
                // increment times AIMoveWait, so the longer they have waited, the likelier they
                // move. CharaFlag[4] of 0 cancels the result.
                pKanshi_Move_range = DF.KANSHI_MOVE_PAR_BASE + (m_pChara.s.AIMoveWait * DF.KANSHI_MOVE_PAR_WAIT_ADD);
                if (RandomTableManager.I.CheckRandomPercent(pKanshi_Move_range))
                {
                    move_be_true = 1;
                }
                else
                {
                    move_be_true = 0;
                }
                if (m_pChara.s.UType == eUType.ENEMY && m_pChara.s.CharaFlag[4] == 0)
                {
                    move_be_true = 0;
                }
            }
            // Later checks override earlier ones. The ACTIVE type and player-side actors enable
            // the move. CharaFlag[3] of 0, summon type 1, the fixed-watch types, or FuncMove being
            // false all disable it.
            if (move_be_true == 0 && m_pChara.s.MmeAIType == eAIType.ACTIVE)
            {
                move_be_true = 1;
            }
            if (m_pChara.s.UType == eUType.PLAYE)
            {
                move_be_true = 1;
            }
            if (m_pChara.s.UType == eUType.ENEMY && m_pChara.s.CharaFlag[3] == 0)
            {
                move_be_true = 0;
            }
            if (m_pChara.GetParam(eCharaParam.SUMMON_TYPE) == 1)
            {
                move_be_true = 0;
            }
            if (m_pChara.s.MmeAIType == eAIType.KOTEIKANSHI || m_pChara.s.MmeAIType == eAIType.KOTEIKANSHI_ACTIVE)
            {
                move_be_true = 0;
            }
            if (m_pChara.s.FuncMove == false)
            {
                move_be_true = 0;
            }

            if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
            {
                debug_string += "何も行動出来ないので移動" + "\n";

                if (m_pChara.s.UType == eUType.ENEMY && m_pChara.s.MmeAIType == eAIType.KANSHI)
                {
                    debug_string += "確率 [" + pKanshi_Move_range.ToString() + "]" + "\n";
                    if (move_be_true != 0)
                    {
                        debug_string += "待機カウンター [" + m_pChara.s.AIMoveWait.ToString() + "]" + "\n";
                    }
                    if (move_be_true == 0)
                    {
                        debug_string += "待機カウンター [" + m_pChara.s.AIMoveWait.ToString() + " → " + (m_pChara.s.AIMoveWait + 1).ToString() + "]" + "\n";
                    }
                }

                if (move_be_true == 0)
                {
                    debug_string += "移動不可" + "\n";
                    if (m_pChara.s.UType == eUType.ENEMY && m_pChara.s.CharaFlag[4] == 0)
                    {
                        debug_string += "　ランダム移動をしない" + "\n";
                    }
                    if (m_pChara.s.UType == eUType.ENEMY && m_pChara.s.CharaFlag[3] == 0)
                    {
                        debug_string += "　不動" + "\n";
                    }
                    if (m_pChara.GetParam(eCharaParam.SUMMON_TYPE) == 1)
                    {
                        debug_string += "　召喚タイプ(移動不可)" + "\n";
                    }
                    if (m_pChara.s.MmeAIType == eAIType.KOTEIKANSHI)
                    {
                        debug_string += "　固定監視" + "\n";
                    }
                    if (m_pChara.s.MmeAIType == eAIType.KOTEIKANSHI_ACTIVE)
                    {
                        debug_string += "　固定監視" + "\n";
                    }
                    if (m_pChara.s.FuncMove == false)
                    {
                        debug_string += "　移動済み" + "\n";
                    }
                }
                else
                {
                    debug_string += "移動チェック" + "\n";
                }
            }

            if (move_be_true != 0)
            {
                // The reach defaults to -1, passed through to SetLenMove as is. Watching enemies
                // use half of MOV, at least 1, after MOV is capped at 2 when slowed: MOV 5 gives
                // 2, or 1 when slowed.
                int tmp_count = -1;
                if (m_pChara.s.UType == eUType.ENEMY && m_pChara.s.MmeAIType == eAIType.KANSHI)
                {
                    tmp_count = m_pChara.GetParam(eCharaParam.MOV);
                    if (m_pChara.IsState(StateLabel.BAD_SLOW) && 2 < tmp_count)
                    {
                        tmp_count = 2;
                    }
                    tmp_count = (tmp_count >> 1);
                    if (tmp_count < 1)
                    {
                        tmp_count = 1;
                    }
                }

                // 移動結果クリア
                m_ResultList_Move.Clear();
                if (m_pChara.s.FuncMove)
                {
                    m_pChara.InitLenMove();
                    m_pChara.SetLenMove(m_pChara.s.PosX, m_pChara.s.PosY, tmp_count);
                    m_MovePointTmpList = m_pChara.GetLenMoveList();

                    // チェック
                    m_AIResultTmpPos = 0;
                    for (int i = 0; i < m_MovePointTmpList.Count; i++)
                    {
                        Vector2Int pin = m_MovePointTmpList[i];
                        // The starting cell is excluded, so every fallback plan moves the actor.
                        if (m_OrgX == pin.x && m_OrgY == pin.y) continue;

                        // Every factor except movement is a neutral 100 with a cost of 1, so only
                        // the heat score orders these plans.
                        m_AIScoreInfo1.Initialize();

                        // スキル行動ボーナス
                        m_AIScoreInfo1.baseScore = 100;
                        m_AIScoreInfo1.hateBonus = 100;
                        m_AIScoreInfo1.targetBonus = 100;
                        m_AIScoreInfo1.listBonus = 100;
                        m_AIScoreInfo1.funcBonus = 100;
                        m_AIScoreInfo1.cost = 1;

                        // 移動可能座標のコスト
                        m_AIScoreInfo1.moveBonus = 100 + GetScore(pin);

                        // 格納
                        AIResultInfo pResult = m_AIResultTmp[m_AIResultTmpPos];
                        pResult.Initialize();
                        pResult.SetFunc1(eAIResultType.MOVE, pin);
                        pResult.SetFuncParam(SkillLabel.NONE, m_AIScoreInfo1.GetLastScore(), m_AIScoreInfo1.GetDebugOutString());
                        m_ResultList_Move.AddEx(pResult);
                        m_AIResultTmpPos++;
                    }
                }

                if (0 < m_ResultList_Move.Count)
                {
                    // The first entry after sorting becomes the result; this fallback makes no
                    // random draw.
                    m_ResultList_Move.Sort(AIResultTmpSort);

                    // デバッグ
                    if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
                    {
                        for (int i = 0; i < m_ResultList_Move.Count; i++)
                        {
                            debug_string += m_ResultList_Move[i].GetDebugOutString(i + 1, m_ResultList_Move.Count) + "\n";
                        }
                    }

                    // 移動アルゴリズムに行動結果を転送
                    m_Result.Copy(m_ResultList_Move[0]);

                    // デバッグ
                    if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
                    {
                        debug_string += "------------------------------------" + "\n";
                        debug_string += "行動確定 = 移動" + "\n";
                        debug_string += m_Result.GetDebugOutString() + "\n";
                    }
                }
                else
                {
                    // デバッグ
                    if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
                    {
                        debug_string += "移動可能地点がありません" + "\n";
                        debug_string += "------------------------------------" + "\n";
                        debug_string += "行動確定 = 待機" + "\n";
                    }
                }
            }
            else
            {
                // デバッグ
                if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
                {
                    debug_string += "------------------------------------" + "\n";
                    debug_string += "行動確定 = 待機" + "\n";
                }
            }
        }

        // デバッグ
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            if (!string.IsNullOrEmpty(debug_string))
            {
                Debug.Log(debug_string);
            }
        }

        // 監視待機カウンター
        if (m_pChara.s.UType == eUType.ENEMY && m_pChara.s.MmeAIType == eAIType.KANSHI)
        {
            // The wait counter grows on each turn a watching enemy ends with no plan, and resets
            // once it acts.
            if (m_Result.Func[0] == eAIResultType.NONE)
            {
                m_pChara.s.AIMoveWait++;
            }
            else
            {
                m_pChara.s.AIMoveWait = 0;
            }
        }
        EndAI();
    }

    // 装備可能スキルのリストアップ
    private void SetUseSkillList()
    {
        string debug_string = "";
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            debug_string = "使用可能スキルチェック" + "\n";
        }

        // スキル分類リストを初期化
        m_SkillList.Clear();
        m_SkillList_Heal.Clear();
        m_SkillList_Resurrection.Clear();
        m_SkillList_Attack.Clear();
        m_SkillList_Magic.Clear();
        m_SkillList_Buff.Clear();
        m_SkillList_DeBuff.Clear();
        m_SkillList_Summon.Clear();

        // 状態不可等で監視するものはよーん
        bool pAI_FLAG = false;
        // Paralysis, silence, the skill-and-item ban, or a watching or fixed-watch enemy leaves
        // every skill list empty. SetAIFuncType then sets every skill weight to 0.
        if (m_pChara.IsState(StateLabel.BAD_PARALYZE))
        {
            pAI_FLAG = true;
        }
        if (m_pChara.IsState(StateLabel.BAD_SILENCE))
        {
            pAI_FLAG = true;
        }
        if (m_pChara.IsState(StateLabel.DEB_SKILL_ITEM_NG))
        {
            pAI_FLAG = true;
        }
        if (m_pChara.s.UType == eUType.ENEMY)
        {
            if (m_pChara.s.MmeAIType == eAIType.KANSHI || m_pChara.s.MmeAIType == eAIType.KOTEIKANSHI)
            {
                pAI_FLAG = true;
            }
        }

        if (pAI_FLAG)
        {
            if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
            {
                if (m_pChara.s.MmeAIType == eAIType.KANSHI)
                {
                    debug_string += "行動不可(監視)";
                }
                if (m_pChara.s.MmeAIType == eAIType.KOTEIKANSHI)
                {
                    debug_string += "行動不可(固定監視)";
                }
                if (m_pChara.IsState(StateLabel.BAD_PARALYZE))
                {
                    debug_string += "行動不可(麻痺)";
                }
                if (m_pChara.IsState(StateLabel.BAD_SILENCE))
                {
                    debug_string += "行動不可(沈黙)";
                }
                if (m_pChara.IsState(StateLabel.DEB_SKILL_ITEM_NG))
                {
                    debug_string += "行動不可(スキルアイテム不可)";
                }
                Debug.Log(debug_string);
            }
            return;
        }

        // AIスキルをリストアップ
        m_AIlSkillList.Clear();

        // メインジョブのスキル
        JobLabel pJobLabel = m_pChara.GetMainJob();
        // Active skills are gathered from the main, sub and unique jobs. Entries are skipped if
        // the character lacks them, their level is negative, they came from debug, they are
        // passive, or they are flagged AINotUse.
        if (pJobLabel != JobLabel.NONE)
        {
            Job dbJob = ExcelDBController.GetData(pJobLabel);
            for (int i = 0; i < dbJob.Skill.Length; i++)
            {
                if (dbJob.Skill[i] == SkillLabel.NONE) continue;
                CharaSkillInfo pInfo =  m_pChara.GetCharaSkillInfo(dbJob.Skill[i]);
                if (pInfo == null) continue;
                if (pInfo.GetLv() < 0) continue;
                if (pInfo.DebugGet) continue;
                SkillFuncBase pSkillFunc = GlobalParam.I.GetSkillFunc(pInfo.SkillLabel);
                Skill dbSkill = pSkillFunc.GetDB();
                if (dbSkill.SkillType == SkillTypeLabel.PASSIVE) continue;
                if (dbSkill.AINotUse) continue;
                m_AIlSkillList.AddEx(pInfo);
            }
        }

        // サブジョブのスキル
        pJobLabel = m_pChara.GetSubJob();
        if (pJobLabel != JobLabel.NONE)
        {
            Job dbJob = ExcelDBController.GetData(pJobLabel);
            for (int i = 0; i < dbJob.Skill.Length; i++)
            {
                if (dbJob.Skill[i] == SkillLabel.NONE) continue;
                CharaSkillInfo pInfo = m_pChara.GetCharaSkillInfo(dbJob.Skill[i]);
                if (pInfo == null) continue;
                if (pInfo.GetLv() < 0) continue;
                if (pInfo.DebugGet) continue;
                SkillFuncBase pSkillFunc = GlobalParam.I.GetSkillFunc(pInfo.SkillLabel);
                Skill dbSkill = pSkillFunc.GetDB();
                if (dbSkill.SkillType == SkillTypeLabel.PASSIVE) continue;
                if (dbSkill.AINotUse) continue;
                m_AIlSkillList.AddEx(pInfo);
            }
        }

        // 固有のスキル
        pJobLabel = m_pChara.GetUniqueJob();
        if (pJobLabel != JobLabel.NONE)
        {
            Job dbJob = ExcelDBController.GetData(pJobLabel);
            for (int i = 0; i < dbJob.Skill.Length; i++)
            {
                if (dbJob.Skill[i] == SkillLabel.NONE) continue;
                CharaSkillInfo pInfo = m_pChara.GetCharaSkillInfo(dbJob.Skill[i]);
                if (pInfo == null) continue;
                if (pInfo.GetLv() < 0) continue;
                if (pInfo.DebugGet) continue;
                SkillFuncBase pSkillFunc = GlobalParam.I.GetSkillFunc(pInfo.SkillLabel);
                Skill dbSkill = pSkillFunc.GetDB();
                if (dbSkill.SkillType == SkillTypeLabel.PASSIVE) continue;
                if (dbSkill.AINotUse) continue;
                m_AIlSkillList.AddEx(pInfo);
            }
        }

        // 使用装備
        Equip pEquip = m_pChara.GetEquipDB(eEquipSlot.WEAPON);

        // 移動力
        int mov = m_pChara.GetParam(eCharaParam.MOV);

        // 装備可能チェック
        for (int i = 0; i < m_AIlSkillList.Count; i++)
        {
            CharaSkillInfo pInfo = m_AIlSkillList[i];
            if (pInfo == null) continue;
            if (pInfo.SkillLabel == SkillLabel.NONE) continue;
            if (pInfo.DebugGet) continue;

            // Player-side actors use only the skills enabled in their AI settings.
            if (m_pChara.s.UType == eUType.PLAYE && !pInfo.AISetting) continue;

            if (0 <= pInfo.GetLv())
            {
                // スキル情報
                if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
                {
                    debug_string += "    [" + i.ToString("00") + "] " + pInfo.SkillLabel.ToString();
                }

                SkillFuncBase pSkillFunc = GlobalParam.I.GetSkillFunc(pInfo.SkillLabel);
                // The skill function's level is set to this character's level before the checks
                // below use it.
                pSkillFunc.SetLv(pInfo.GetLv());

                // スキル使用状態取得
                if (m_pChara.UseSkillCheck(pInfo.SkillLabel, true) == false)
                {
                    if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
                    {
                        debug_string += " / 使えない (使用チェックNG)\n";
                    }
                    continue;
                }

                // スキル・アイテム連続使用
                if (m_pChara.s.UseSkillList != null)
                {
                    // Skills in the character's recent-use list are excluded.
                    if (m_pChara.s.UseSkillList.Contains(pInfo.SkillLabel))
                    {
                        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
                        {
                            debug_string += " / 使えない (連続使用NG)\n";
                        }
                        continue;
                    }
                }

                // スキル射程取得
                Skill dbSKill = ExcelDBController.GetData(pInfo.SkillLabel);
                // Reach and area size are indexed by level. Weapon-range skills take the weapon's
                // reach instead, plus 1 for square-extent weapons.
                int len_max = dbSKill.LenMax[pInfo.GetLv()];
                int range = dbSKill.Range[pInfo.GetLv()];
                if (dbSKill.LenType == ExtentTypeLabel.WEPON)
                {
                    len_max = m_pChara.GetLenAtkMax();
                    if (pEquip.ExtentType == ExtentTypeLabel.SQUARE)
                    {
                        len_max += 1;
                    }
                }

                //　効果範囲に対象はいませんか？
                int check_len = mov + len_max + range;
                // The reach budget is move + reach + area size, in Manhattan tiles, e.g. 4 + 3 + 1
                // = 8. Ground-targeted skills pass without needing a character in reach.
                bool cansel_check = false;

                // 術式:術者中心 は対象が地面となりますのでOKにしておく
                if (pSkillFunc.GetType_TargetToGround())
                {
                    cansel_check = true;
                }

                // A skill stays only if some character on the board passes the skill's target
                // check, the target-type and hiding filter, and the AI use check, all within the
                // reach budget measured from the actor's current cell.
                for (int j = 0; j < m_AllCharaList.Count; j++)
                {
                    CharaInfo pCheckTarget = m_AllCharaList[j];
                    MapInfo pCheckMap = Scene_Battle_Behaviour.R.battle.GetMapData(pCheckTarget);
                    if (pSkillFunc.TargetCheck(m_pChara, pCheckMap))
                    {
                        //　対象設定：自分以外、対象が存在しない、ユニット種類が自分と違う、相手が隠れ身解除状態
                        if (dbSKill.TargetType == eTargetType.T || pCheckTarget == null || m_pChara.s.UType == pCheckTarget.s.UType || pCheckTarget.IsState(StateLabel.BUF_HIDE) == false)
                        {
                            // 使用チェック
                            if (pSkillFunc.GetAIUseCheck(m_pChara, pCheckTarget))
                            {
                                int len_x = m_pChara.s.PosX - pCheckMap.x;
                                if (len_x < 0)
                                {
                                    len_x = -len_x;
                                }
                                int len_y = m_pChara.s.PosY - pCheckMap.y;
                                if (len_y < 0)
                                {
                                    len_y = -len_y;
                                }

                                // 射程内にスキル効果範囲が入りました
                                if (len_x + len_y <= check_len)
                                {
                                    cansel_check = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (cansel_check == false)
                {
                    if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
                    {
                        debug_string += " / 使える対象がいない\n";
                    }
                    continue;
                }

                // スキル種類分類
                cansel_check = false;
                // A skill joins every category list whose AIScore slot is positive; a skill with
                // no positive slot is dropped.
                if (dbSKill.AIScore[0] > 0)
                {
                    m_SkillList_Attack.AddEx(pInfo);
                    cansel_check = true;
                }
                if (dbSKill.AIScore[1] > 0)
                {
                    m_SkillList_Magic.AddEx(pInfo);
                    cansel_check = true;
                }
                if (dbSKill.AIScore[2] > 0)
                {
                    m_SkillList_Buff.AddEx(pInfo);
                    cansel_check = true;
                }
                if (dbSKill.AIScore[3] > 0)
                {
                    m_SkillList_DeBuff.AddEx(pInfo);
                    cansel_check = true;
                }
                if (dbSKill.AIScore[4] > 0)
                {
                    m_SkillList_Heal.AddEx(pInfo);
                    cansel_check = true;
                }
                if (dbSKill.AIScore[5] > 0)
                {
                    m_SkillList_Resurrection.AddEx(pInfo);
                    cansel_check = true;
                }
                if (dbSKill.AIScore[6] > 0)
                {
                    m_SkillList_Summon.AddEx(pInfo);
                    cansel_check = true;
                }
                if (cansel_check == false)
                {
                    if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
                    {
                        debug_string += " / 使えない (AIスコアが0)\n";
                    }
                    continue;
                }

                // OK
                m_SkillList.AddEx(pInfo);
                if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
                {
                    debug_string += " / 使える\n";
                }
            }
        }

        // デバッグ
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            Debug.Log(debug_string);
        }
    }

    // AIによる行動確率取得
    private void SetAIFuncType()
    {
        // 回復したい味方がいるか
        m_FuncParam[(int)eAIFuncType.HEAL] = 0;
        // The heal weight is three times the worst missing-HP percentage among the allies each
        // heal skill can target; gaps under 20 are ignored. An ally at 40 of 100 HP gives 180, and
        // one at 85 gives 0.
        if (m_SkillList_Heal.Count > 0 && m_pChara.s.FuncActv)
        {
            int heal_score = 0;
            for (int i = 0; i < m_SkillList_Heal.Count; i++)
            {
                SkillFuncBase pSkillFunc = GlobalParam.I.GetSkillFunc(m_SkillList_Heal[i].SkillLabel);
                pSkillFunc.SetLv(m_SkillList_Heal[i].GetLv());

                for (int k = 0; k < m_FellowCharaList.Count; k++)
                {
                    CharaInfo pTarget = m_FellowCharaList[k];
                    if (pSkillFunc.TargetCheck(m_pChara, pTarget))
                    {
                        int hp = pTarget.s.HpNow;
                        int hpm = pTarget.AIHpMax;
                        int par = 100 - ((hp * 100) / hpm);
                        if (par < 20) par = 0;
                        if (heal_score < (par * 3)) heal_score = (par * 3);
                    }
                }
            }

            // 回復行動
            if (0 < heal_score)
            {
                m_FuncParam[(int)eAIFuncType.HEAL] = heal_score;
            }
        }

        // 死んだものを戦線復帰させたいか
        m_FuncParam[(int)eAIFuncType.RESURRECTION] = 0;
        // Only player-side actors consider revival. Any dead ally of the same unit type other than
        // the actor sets the weight to 500.
        if (m_SkillList_Resurrection.Count > 0 && m_pChara.s.FuncActv)
        {
            int resurrection_score = 0;
            for (int i = 0; i < m_SkillList_Resurrection.Count; i++)
            {
                // プレイヤーのみ
                if (m_pChara.s.UType != eUType.PLAYE) break;

                SkillFuncBase pSkillFunc = GlobalParam.I.GetSkillFunc(m_SkillList_Resurrection[i].SkillLabel);
                pSkillFunc.SetLv(m_SkillList_Resurrection[i].GetLv());

                // 死んだみんなを眺める
                for (int k = 0; k < m_FellowCharaList.Count; k++)
                {
                    CharaInfo pTarget = m_FellowCharaList[k];
                    if (pTarget == null) continue;
                    if (pTarget.s.BattleFlag != eBattleChara.DEAD) continue;
                    if (m_pChara.s.UType != pTarget.s.UType) continue;
                    if (m_pChara == pTarget) continue;
                    resurrection_score = 500;
                }

            }

            // 復活行動
            if (0 < resurrection_score)
            {
                m_FuncParam[(int)eAIFuncType.RESURRECTION] = resurrection_score;
            }
        }

        // 移動力
        int mov = m_pChara.GetParam(eCharaParam.MOV);

        // 攻撃射程
        int atk_len = m_pChara.GetLenAtkMax();
        // Attack reach gains 1 for square-extent weapons, matching the skill reach check.
        Equip pEquipDB = m_pChara.GetEquipDB(eEquipSlot.WEAPON);
        if (pEquipDB.ExtentType == ExtentTypeLabel.SQUARE)
        {
            atk_len += 1;
        }

        m_FuncParam[(int)eAIFuncType.ATTACK] = 0;

        // 攻撃力高デバフ防止注目度
        int tmp_compare_atk = 0;
        int tmp_compare_mat = 0;
        // The highest ATK and MAT among allies become the denominators of the attack and magic
        // weights.
        for (int i = 0; i < m_FellowCharaList.Count; i++)
        {
            CharaInfo pInfo = m_FellowCharaList[i];
            int atk = pInfo.GetParam(eCharaParam.ATK);
            int mat = pInfo.GetParam(eCharaParam.MAT);
            if (tmp_compare_atk < atk)
            {
                tmp_compare_atk = atk;
            }
            if (tmp_compare_mat < mat)
            {
                tmp_compare_mat = mat;
            }
        }
        int atk_max = m_pChara.GetParam(eCharaParam.ATK);
        int mat_max = m_pChara.GetParam(eCharaParam.MAT);

        // たおせる相手がいるか
        m_FuncParam[(int)eAIFuncType.ATTACK] = 0;
        // The attack weight is set as soon as any living opponent lies within move plus reach. It
        // is own ATK times 300 over the best ally ATK: 80 against 120 gives 200, and an actor
        // matching the best ally gets 300.
        for (int i = 0; i < m_EnemyCharaList.Count; i++)
        {
            CharaInfo pTarget = m_EnemyCharaList[i];
            if (pTarget.s.HpNow <= 0) continue;
            // 距離アルゴリズム
            int check_x = m_pChara.s.PosX - pTarget.s.PosX;
            if (check_x < 0)
            {
                check_x = -check_x;
            }
            int check_y = m_pChara.s.PosY - pTarget.s.PosY;
            if (check_y < 0)
            {
                check_y = -check_y;
            }
            if (check_x + check_y <= mov + atk_len)
            {
                // 1対戦相手の攻撃好き度合い
                m_FuncParam[(int)eAIFuncType.ATTACK] = atk_max * 300 / tmp_compare_atk;
                break;
            }
        }
        // プレイヤー前衛の攻撃判定
        if (m_pChara.s.UType == eUType.PLAYE)
        {
            // Player-side actors drop the attack weight only when every living opponent's estimate
            // is a real entry with no positive damage.
            bool check_atk = false;
            for (int i = 0; i < m_EnemyCharaList.Count; i++)
            {
                CharaInfo pTarget = m_EnemyCharaList[i];
                if (pTarget.s.HpNow <= 0) continue;
                DamageInfo pDamage = MBattle.GetDamageAtk(m_pChara, pTarget, 100, m_pChara.GetAttackRegiType());
                if (pDamage.IsDamageNone() || 0 < pDamage.damage)
                {
                    check_atk = true;
                    break;
                }
            }
            if (check_atk == false)
            {
                m_FuncParam[(int)eAIFuncType.ATTACK] = 0;
            }
        }

        // 監視判定
        if (m_pChara.s.UType == eUType.ENEMY && m_pChara.s.MmeAIType == eAIType.KANSHI)
        {
            m_FuncParam[(int)eAIFuncType.ATTACK] = 0;
        }

        // 使えない状態の時は攻撃禁止
        if (m_pChara.s.FuncActv == false)
        {
            m_FuncParam[(int)eAIFuncType.ATTACK] = 0;
        }

        // 攻撃スキル
        m_FuncParam[(int)eAIFuncType.SKILL_ATK] = 0;
        if (m_SkillList_Attack.Count > 0 && m_pChara.s.FuncActv)
        {
            // The attack-skill weight uses the same ATK ratio. Player-side actors keep it only if
            // some attack skill would deal positive damage to an opponent it can target.
            m_FuncParam[(int)eAIFuncType.SKILL_ATK] = atk_max * 300 / tmp_compare_atk;
            if (m_pChara.s.UType == eUType.PLAYE)
            {
                bool check_atk = false;
                for (int i = 0; i < m_SkillList_Attack.Count; i++)
                {
                    SkillFuncBase pSkillFunc = GlobalParam.I.GetSkillFunc(m_SkillList_Attack[i].SkillLabel);
                    pSkillFunc.SetLv(m_SkillList_Attack[i].GetLv());

                    for (int j = 0; j < m_EnemyCharaList.Count; j++)
                    {
                        CharaInfo pMapChara = m_EnemyCharaList[j];
                        if (pSkillFunc.TargetCheck(m_pChara, pMapChara))
                        {
                            MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(pMapChara);
                            DamageInfo[] pDamageInfo = MBattle.GetDamageSkill(m_pChara, pMap, m_SkillList_Attack[i], true);
                            if (pDamageInfo[0].IsDamageNone() == false && 0 < pDamageInfo[0].damage)
                            {
                                check_atk = true;
                                break;
                            }
                        }
                    }
                    if (check_atk) break;
                }
                if (check_atk == false)
                {
                    m_FuncParam[(int)eAIFuncType.SKILL_ATK] = 0;
                }
            }
        }
        m_FuncParam[(int)eAIFuncType.SKILL_MGC] = 0;
        if (m_SkillList_Magic.Count > 0 && m_pChara.s.FuncActv)
        {
            // The magic weight uses the MAT ratio, with the same player-side damage check run over
            // the magic skills.
            m_FuncParam[(int)eAIFuncType.SKILL_MGC] = mat_max * 300 / tmp_compare_mat;
            if (m_pChara.s.UType == eUType.PLAYE)
            {
                bool check_atk = false;
                for (int i = 0; i < m_SkillList_Magic.Count; i++)
                {
                    SkillFuncBase pSkillFunc = GlobalParam.I.GetSkillFunc(m_SkillList_Magic[i].SkillLabel);
                    pSkillFunc.SetLv(m_SkillList_Magic[i].GetLv());

                    for (int j = 0; j < m_EnemyCharaList.Count; j++)
                    {
                        CharaInfo pMapChara = m_EnemyCharaList[j];
                        if (pSkillFunc.TargetCheck(m_pChara, pMapChara))
                        {
                            MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(pMapChara);
                            DamageInfo[] pDamageInfo = MBattle.GetDamageSkill(m_pChara, pMap, m_SkillList_Magic[i], true);
                            if (pDamageInfo[0].IsDamageNone() == false && 0 < pDamageInfo[0].damage)
                            {
                                check_atk = true;
                                break;
                            }
                        }
                    }
                    if (check_atk) break;
                }
                if (check_atk == false)
                {
                    m_FuncParam[(int)eAIFuncType.SKILL_MGC] = 0;
                }
            }
        }
        m_FuncParam[(int)eAIFuncType.BUFF] = 0;
        if (m_SkillList_Buff.Count > 0 && m_pChara.s.FuncActv)
        {
            // Buffs and debuffs get a flat 100 and summons get 150 whenever such a skill is
            // usable.
            m_FuncParam[(int)eAIFuncType.BUFF] = 100;
        }
        m_FuncParam[(int)eAIFuncType.DEBUFF] = 0;
        if (m_SkillList_DeBuff.Count > 0 && m_pChara.s.FuncActv)
        {
            m_FuncParam[(int)eAIFuncType.DEBUFF] = 100;
        }
        m_FuncParam[(int)eAIFuncType.SUMMON] = 0;
        if (m_SkillList_Summon.Count > 0 && m_pChara.s.FuncActv)
        {
            m_FuncParam[(int)eAIFuncType.SUMMON] = 150;
        }

        // 支配状態
        m_FuncParam[(int)eAIFuncType.WAIT] = 0;
        // A charmed actor keeps only the attack weight.
        if (m_pChara.IsState(StateLabel.OTH_CHRM))
        {
            for (int i = 0; i < m_FuncParam.Length; i++)
            {
                if (i == (int)eAIFuncType.ATTACK) continue;
                m_FuncParam[i] = 0;
            }
        }

        // デバッグ
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            string debugString = "行動確率（基本状態）" + "\n";
            for (int i = 0; i < m_FuncParam.Length; i++)
            {
                debugString += "\t\t" + "[" + ((eAIFuncType)i).ToString() + "]" + " = " + m_FuncParam[i].ToString() + "\n";
            }
            Debug.Log(debugString);
        }
    }

    // AIによる行動確率再構築
    private void SetAIParam()
    {
        JobLabel pJobLabelMain = m_pChara.GetMainJob();
        JobLabel pJobLabelSub = m_pChara.GetSubJob();
        Job pJobDBMain = ExcelDBController.GetData(pJobLabelMain);
        Job pJobDBSub = ExcelDBController.GetData(pJobLabelSub);
        Enemy pEnemyDB = ExcelDBController.GetData(m_pChara.s.ELabel);

        // デバッグ
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            // The base weights are saved only for the debug log.
            for (int i = 0; i < m_FuncParam.Length; i++)
            {
                m_FuncParamTmp[i] = m_FuncParam[i];
            }
        }

        // AIの確率
        for (int i = 0; i < m_FuncParam.Length; i++)
        {
            // ジョブによる個性
            int personality = m_pAITypeDB.AIPersonalityType[i];
            // Personality is the AI type's value plus either the job values (for players: 70
            // percent of main and 30 percent of sub, each truncated, or the full main value when
            // there is no sub job) or the enemy row's value. The weight is then scaled by it as a
            // percentage: AI type 50, main 60 and sub 40 give 50 + 42 + 12 = 104, so a weight of
            // 200 becomes 208.
            if (m_pChara.s.UType == eUType.PLAYE)
            {
                if (pJobLabelSub != JobLabel.NONE)
                {
                    personality += (int)((float)pJobDBMain.AIPersonality[i] * 0.7f);
                    personality += (int)((float)pJobDBSub.AIPersonality[i] * 0.3f);
                }
                else
                {
                    personality += pJobDBMain.AIPersonality[i];
                }
            }
            else
            {
                personality += pEnemyDB.AIPersonality[i];
            }

            // 確率の変化
            m_FuncParam[i] = (m_FuncParam[i] * personality) / 100;
        }

        // デバッグ
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            string debug_string_1 = "AIPersonality[ " + m_pAITypeDB.AITypeLabel.ToString() + " ]" + "\n";
            string debug_string_2 = "行動確率（AIPersonality による変動）" + "\n";
            for (int i = 0; i < m_FuncParam.Length; i++)
            {
                // The log recomputes personality the same way instead of reading a stored value.
                int personality = 0;
                debug_string_1 += "\t\t" + "[" + ((eAIFuncType)i).ToString() + "]" + " = ";

                // AIType
                debug_string_1 += "AIタイプ(" + m_pAITypeDB.AIPersonalityType[i].ToString() + ") + ";
                personality += m_pAITypeDB.AIPersonalityType[i];

                // Job
                if (m_pChara.s.UType == eUType.PLAYE)
                {
                    if (pJobLabelSub != JobLabel.NONE)
                    {
                        debug_string_1 += "MainJob(" + ((int)((float)pJobDBMain.AIPersonality[i] * 0.7f)).ToString() + ") + ";
                        debug_string_1 += "SubJob(" + ((int)((float)pJobDBSub.AIPersonality[i] * 0.3f)).ToString() + ")";
                        personality += (int)((float)pJobDBMain.AIPersonality[i] * 0.7f);
                        personality += (int)((float)pJobDBSub.AIPersonality[i] * 0.3f);
                    }
                    else
                    {
                        debug_string_1 += "Job(" + pJobDBMain.AIPersonality[i].ToString() + ")";
                        personality += pJobDBMain.AIPersonality[i];
                    }
                }
                else
                {
                    debug_string_1 += "Enemy(" + pEnemyDB.AIPersonality[i].ToString() + ")";
                    personality += pEnemyDB.AIPersonality[i];
                }

                debug_string_1 += " = " + personality.ToString();
                debug_string_1 += "\n";
                debug_string_2 += "\t\t" + "[" + ((eAIFuncType)i).ToString() + "]" + " = " + m_FuncParamTmp[i].ToString() + " * " + personality.ToString() + "％ = " + m_FuncParam[i].ToString() + "\n";
            }
            Debug.Log(debug_string_1);
            Debug.Log(debug_string_2);
        }
    }

    // 基本参照リスト
    public void SetCharaList(CharaInfo pActive, bool debug_mode)
    {
        // Rebuilds the ally, opponent and all-character lists for pActive and refreshes each
        // character's AI fields. Being charmed swaps which side counts as allies.
        m_FellowCharaList.Clear();
        m_EnemyCharaList.Clear();
        m_AllCharaList.Clear();

        bool chrm = pActive.IsState(StateLabel.OTH_CHRM);

        for (int i = 0; i < GlobalParam.I.BattlePlayerList.Count; i++)
        {
            CharaInfo pTarget = GlobalParam.I.BattlePlayerList[i];
            // Player-side characters are kept when on the map or dead, but only if they still have
            // map data; enemy-side characters are kept only while on the map.
            if (pTarget.s.BattleFlag != eBattleChara.MAP && pTarget.s.BattleFlag != eBattleChara.DEAD) continue;
            if (Scene_Battle_Behaviour.R.battle.GetMapData(pTarget) == null) continue;

            // 攻撃有効キャラ
            pTarget.AIRefAtk = false;

            // デバフにかかってるか
            pTarget.AIIsBadState = pTarget.IsState(StateLabel.BAD_SLOW) || pTarget.IsState(StateLabel.BAD_POISON) || pTarget.IsState(StateLabel.BAD_SILENCE) || pTarget.IsState(StateLabel.BAD_PARALYZE) || pTarget.IsState(StateLabel.BAD_DEAD_COUNT);

            // 最大HP
            pTarget.AIHpMax = pTarget.GetParam(eCharaParam.HP);

            // 味方
            if ((chrm == false && pActive.s.UType == eUType.PLAYE) || (chrm == true && pActive.s.UType == eUType.ENEMY))
            {
                // Charm swaps sides: a player-side actor that is not charmed, or a charmed enemy,
                // counts players as allies.
                m_FellowCharaList.AddEx(pTarget);
            }

            // 敵
            if ((chrm == false && pActive.s.UType == eUType.ENEMY) || (chrm == true && pActive.s.UType == eUType.PLAYE))
            {
                m_EnemyCharaList.AddEx(pTarget);
            }

            // 全対象
            m_AllCharaList.AddEx(pTarget);
        }
        for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
        {
            CharaInfo pTarget = GlobalParam.I.EnemyList[i];
            if (pTarget.s.BattleFlag != eBattleChara.MAP) continue;
            if (Scene_Battle_Behaviour.R.battle.GetMapData(pTarget) == null) continue;

            // 攻撃有効キャラ
            pTarget.AIRefAtk = false;

            // デバフにかかってるか
            pTarget.AIIsBadState = pTarget.IsState(StateLabel.BAD_SLOW) || pTarget.IsState(StateLabel.BAD_POISON) || pTarget.IsState(StateLabel.BAD_SILENCE) || pTarget.IsState(StateLabel.BAD_PARALYZE) || pTarget.IsState(StateLabel.BAD_DEAD_COUNT);

            // 最大HP
            pTarget.AIHpMax = pTarget.GetParam(eCharaParam.HP);

            // 味方
            if ((chrm == false && pActive.s.UType == eUType.ENEMY) || (chrm == true && pActive.s.UType == eUType.PLAYE))
            {
                m_FellowCharaList.AddEx(pTarget);
            }

            // 敵
            if ((chrm == false && pActive.s.UType == eUType.PLAYE) || (chrm == true && pActive.s.UType == eUType.ENEMY))
            {
                m_EnemyCharaList.AddEx(pTarget);
            }

            // 全対象
            m_AllCharaList.AddEx(pTarget);
        }

        // 敵で逆参照します
        m_EnemyCharaHateList.Clear();
        // Outside debug mode, every opponent gets its counter flag set against pActive, and those
        // that have it get their attack range computed now, so the scorers' range test is current.
        // All opponents enter the hate list unsorted; TaskUpdate sorts it.
        if (debug_mode == false)
        {
            for (int i = 0; i < m_EnemyCharaList.Count; i++)
            {
                CharaInfo pTarget = m_EnemyCharaList[i];
                pTarget.AIRefAtk = pTarget.IsRefAtk(pActive);
                if (pTarget.AIRefAtk == true)
                {
                    pTarget.InitLenAtk();
                    pTarget.SetLenAtk(false, 0);
                }
                m_EnemyCharaHateList.AddEx(pTarget);
            }
        }
    }

    // 基本パラメータの初期化
    private void CreateListBaseParam(List<CharaInfo> chara_list)
    {
        // An empty list is left alone.
        if (chara_list.Count <= 0) return;

        // 最高値整理
        CharaInfo pInfo;
        // The maximums start at 1, so the ratios below never divide by zero.
        int hp_max = 1;
        int mp_max = 1;
        int help_max = 1;
        int hate_max = 1;
        // The game mode's DeadTurn sets how fast the revival urgency grows.
        int next_turn = ExcelDBController.GetData((GameModeLabel)(GlobalParam.I.s.GameMode + 1)).DeadTurn;

        for (int i = 0; i < chara_list.Count; i++)
        {
            pInfo = chara_list[i];
            if (pInfo == null) continue;
            if (pInfo.s.BattleFlag != eBattleChara.MAP && pInfo.s.BattleFlag != eBattleChara.DEAD) continue;

            // 状態
            pInfo.IsStateDowm = false;

            // 最大値に対する値が有利に
            pInfo.AIHelpFlag = 100 - ((pInfo.s.HpNow * 100) / pInfo.AIHpMax);

            // 状態へこみ値
            if (pInfo.s.BattleFlag == eBattleChara.MAP)
            {
                // Help need starts as the missing HP percentage, and each bad state adds a fixed
                // amount: poison 9, slow 12, silence 18, paralysis 24. A death countdown adds 36
                // plus 5 per turn below 5, so a countdown at 3 turns adds 46.
                if (pInfo.IsState(StateLabel.BAD_POISON))
                {
                    pInfo.AIHelpFlag += 9;
                    pInfo.IsStateDowm = true;
                }
                if (pInfo.IsState(StateLabel.BAD_SLOW))
                {
                    pInfo.AIHelpFlag += 12;
                    pInfo.IsStateDowm = true;
                }
                if (pInfo.IsState(StateLabel.BAD_SILENCE))
                {
                    pInfo.AIHelpFlag += 18;
                    pInfo.IsStateDowm = true;
                }
                if (pInfo.IsState(StateLabel.BAD_PARALYZE))
                {
                    pInfo.AIHelpFlag += 24;
                    pInfo.IsStateDowm = true;
                }
                if (pInfo.IsState(StateLabel.BAD_DEAD_COUNT))
                {
                    pInfo.AIHelpFlag += 36 + (5 - pInfo.GetStateTurn(StateLabel.BAD_DEAD_COUNT)) * 5;
                }
            }

            // 死んだキャラの蘇生注意度
            if (pInfo.s.BattleFlag == eBattleChara.DEAD)
            {
                // A dead character adds 100, plus 100 per turn its dead state is short of
                // DeadTurn: with DeadTurn 3 and one turn counted, that adds 300.
                if (pInfo.IsState(StateLabel.OTH_DEAD))
                {
                    pInfo.AIHelpFlag += 100 + (next_turn - pInfo.GetStateTurn(StateLabel.OTH_DEAD)) * 100;
                }
            }

            // 最高HP・MP
            if (hp_max < pInfo.s.HpNow)
            {
                hp_max = pInfo.s.HpNow;
            }
            if (mp_max < pInfo.s.MpNow)
            {
                mp_max = pInfo.s.MpNow;
            }

            // 最高憎愛値
            if (hate_max < pInfo.s.Hate)
            {
                hate_max = pInfo.s.Hate;
            }

            // 最高支援値
            if (help_max < pInfo.AIHelpFlag)
            {
                help_max = pInfo.AIHelpFlag;
            }
        }
        if (hp_max <= 0) hp_max = 1;
        if (mp_max <= 0) mp_max = 1;
        if (help_max <= 0) help_max = 1;
        if (hate_max <= 0) hate_max = 1;

        // デバッグ
        string debug_string = "";
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            debug_string = chara_list[0].s.UType.ToString() + " ( max_hp = " + hp_max.ToString() + " max_mp = " + mp_max.ToString() + " max_hate = " + hate_max.ToString() + " max_help = " + help_max.ToString() + " )\n";
        }

        // Hate ratings keep a floor of 50 percent. The COOLNESS passive raises it by its value as
        // a percentage of the floor, so a value of 20 lifts the floor to 60.
        int hate_save_par = 50;
        if (m_pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_564_ENEMY_COOLNESS))
        {
            hate_save_par += (hate_save_par * m_pChara.GetSkillParamA(SkillLabel.SKILL_564_ENEMY_COOLNESS) / 100);
        }

        // 実数を計算・デバッグ
        for (int i = 0; i < chara_list.Count; i++)
        {
            pInfo = chara_list[i];
            if (pInfo == null) continue;
            if (pInfo.s.BattleFlag != eBattleChara.MAP && pInfo.s.BattleFlag != eBattleChara.DEAD) continue;

            // HP比数
            pInfo.AIHpParam = pInfo.s.HpNow * 100 / hp_max;
            // Each rating maps 0 to 100 percent of the list maximum onto 50 to 100: 60 HP against
            // a maximum of 120 gives 50, which becomes 75.
            pInfo.AIHpParam = (pInfo.AIHpParam >> 1) + 50;

            // MP比数
            pInfo.AIMpParam = pInfo.s.MpNow * 100 / mp_max;
            pInfo.AIMpParam = (pInfo.AIMpParam >> 1) + 50;

            // 支援値
            pInfo.AIHelpParam = (pInfo.AIHelpFlag * 100 / help_max);
            pInfo.AIHelpParam = (pInfo.AIHelpParam >> 1) + 50;

            // 憎愛値
            pInfo.AIHateParam = (pInfo.s.Hate * 100 / hate_max);
            // Hate blends the floor with the share of the top hate: a floor of 50 and half the top
            // hate give 50 + 50 * 50 / 100 = 75.
            pInfo.AIHateParam = hate_save_par + (pInfo.AIHateParam * (100 - hate_save_par) / 100);

            // 防衛ライン割合
            pInfo.AITankParam = eAIRange.L;
            // Tank types get S, other S-range types get M, and all the rest get L.
            AIType pAIType = ExcelDBController.GetData(pInfo.s.aiType);
            if (pAIType.AITypeLabel == AITypeLabel.TANK)
            {
                pInfo.AITankParam = eAIRange.S;
            }
            else if (pAIType.AIRange == eAIRange.S)
            {
                pInfo.AITankParam = eAIRange.M;
            }

            // デバッグ
            if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
            {
                debug_string += "    [" + i.ToString("00") + "]";
                if (pInfo.s.UType == eUType.PLAYE)
                {
                    debug_string += " " + pInfo.s.CLabel.ToString();
                }
                if (pInfo.s.UType == eUType.ENEMY)
                {
                    debug_string += " " + pInfo.s.ELabel.ToString();
                }

                debug_string += " Hate = " + pInfo.s.Hate.ToString("000") + " (" + pInfo.AIHateParam.ToString("000") + ")";
                debug_string += " Help = " + pInfo.AIHelpFlag.ToString("000") + " (" + pInfo.AIHelpParam.ToString("000") + ")";
                debug_string += " Hp = " + pInfo.s.HpNow.ToString("0000") + " / " + pInfo.GetParam(eCharaParam.HP).ToString("0000") + " (" + pInfo.AIHpParam.ToString("000") + ")";
                debug_string += " Mp = " + pInfo.s.MpNow.ToString("0000") + " / " + pInfo.GetParam(eCharaParam.MP).ToString("0000") + " (" + pInfo.AIMpParam.ToString("000") + ")";
                debug_string += "\n";
            }
        }
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            Debug.Log(debug_string);
        }
    }

    // 敵に最も近い距離を換算
    private int GetNearEnemyLength(CharaInfo pChara)
    {
        // Returns 999 when the opponent list is empty; otherwise the smallest Manhattan distance
        // to any listed opponent, including dead characters the list kept.
        int len = 999;
        for (int i = 0; i < m_EnemyCharaList.Count; i++)
        {
            CharaInfo pTarget = m_EnemyCharaList[i];
            int tmp_x = pTarget.s.PosX - pChara.s.PosX;
            int tmp_y = pTarget.s.PosY - pChara.s.PosY;
            if (tmp_x < 0)
            {
                tmp_x = -tmp_x;
            }
            if (tmp_y < 0)
            {
                tmp_y = -tmp_y;
            }
            int tmp = tmp_x + tmp_y;
            if (tmp < len)
            {
                len = tmp;
            }
        }
        return len;
    }

    // 敵AIターゲット(憎愛値)
    private int HateParamSort(CharaInfo rInfo, CharaInfo lInfo)
    {
        // Orders by AIHateParam only. SetHeatMapScore_S treats the first three entries as the top
        // hate targets.
        if (rInfo.AIHateParam > lInfo.AIHateParam)
        {
            return (MCompare.LEFT_DOWN);
        }
        if (rInfo.AIHateParam < lInfo.AIHateParam)
        {
            return (MCompare.LEFT_UP);
        }
        return 0;
    }

    /* --------------------------------------------------------------------------------
     * AIを起動させます 開始
     * -------------------------------------------------------------------------------- */
    public IEnumerator StartAI(CharaInfo pChara)
    {
        // 起動チェック
        if (IsBusy())
        {
            // A second start while busy is only logged; it still proceeds and reuses the shared
            // state.
            Debug.LogError("!!! AIの多重起動です");
        }

        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            rDebug.Log_Scp("[AIThinking] StartAI (" + pChara.s.PosX.ToString() + ", " + pChara.s.PosY.ToString() + ")");
        }

        // 一時結果領域初期化
        if (m_AIResultTmp.Count <= 0)
        {
            // The pools are filled once, on first use, with 10000 temporary and 100 final result
            // objects; later runs reuse them.
            for (int i = 0; i < 10000; i++)
            {
                m_AIResultTmp.AddEx(new AIResultInfo());
            }
        }
        m_AIResultTmpPos = 0;
        if (m_AIResultInfo.Count <= 0)
        {
            for (int i = 0; i < 100; i++)
            {
                m_AIResultInfo.AddEx(new AIResultInfo());
            }
        }
        m_AIResultInfoPos = 0;

        // AI初期化
        m_HeatInfo = Scene_Battle_Behaviour.R.HeatMapInfo;

        // 起動簡易チェックのため最後に起動
        m_Busy = true;
        // The task is not awaited: the coroutine ends at once, and callers poll IsBusy. A faulted
        // task logs its exception and clears the busy flag through EndAI; on success, TaskUpdate
        // calls EndAI itself.
        TaskUpdate(pChara).ContinueWith(t => { Debug.LogException(t.Exception); EndAI(); }, TaskContinuationOptions.OnlyOnFaulted);
        yield break;
    }

    private void EndAI()
    {
        if (StaticParam.GetDebugEnable(eDebugSave.VIEW_AI_LOG))
        {
            Debug.Log("[AIThinking] EndAI InfoMax = " + m_AIResultInfoPos.ToString() + " TmpMax = " + m_AIResultTmpPos.ToString());
        }
        m_Busy = false;
    }

    public bool IsBusy()
    {
        return m_Busy;
    }

    public AIResultInfo GetResult()
    {
        // Valid to read once IsBusy is false. The same object is reinitialized and reused by later
        // runs.
        return m_Result;
    }

    private int AIResultInfoSort(AIResultInfo rInfo, AIResultInfo lInfo)
    {
        // Orders purely by ParamScore; MCompare's constants decide which end comes first. Every
        // caller takes entry 0 as the chosen plan.
        int rValue = rInfo.ParamScore;
        int lValue = lInfo.ParamScore;
        if (rValue < lValue)
        {
            return (MCompare.LEFT_UP);
        }
        else if (rValue > lValue)
        {
            return (MCompare.LEFT_DOWN);
        }
        return 0;
    }

    private int AIResultTmpSort(AIResultInfo rInfo, AIResultInfo lInfo)
    {
        // The same ordering as AIResultInfoSort, used for the per-category temporary lists.
        int rValue = rInfo.ParamScore;
        int lValue = lInfo.ParamScore;
        if (rValue < lValue)
        {
            return (MCompare.LEFT_UP);
        }
        else if (rValue > lValue)
        {
            return (MCompare.LEFT_DOWN);
        }
        return 0;
    }

    /// <summary>
    /// The common signature of the _MathScore_* scorers, which lets GetSkillRangeScore run any
    /// category's scorer over an area.
    /// </summary>
    private delegate bool SetSkillScoreDelegate(SkillFuncBase pSkillFunc, CharaSkillInfo pCharaSkillInfo, MapInfo pMap);
}
