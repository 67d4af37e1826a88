/*
 * Runs one character's chosen battle action as a phase state machine built on SeqBase: a normal
 * attack, a skill, an item, a chest search, a map event or a power release. Seq_IStart reads the
 * action kind from GlobalParam and sets the entry phase. Each PhaseUpdate_* handler registered in
 * Senece_IAwake acts only on its own phases and returns false for all others. The attack, item,
 * skill and search flows set m_DeadNext and then jump to TRAP_INIT4, which runs traps, then
 * deaths, then level-ups, and finally returns to m_DeadNext. Each counterattack (REF phases) goes
 * back through that same chain, so every strike gets the same trap, death and level-up handling.
 * Per-action state lives in fields because phases run across many frames and the effect coroutines
 * read the same fields.
 */
using lorriMex;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Keeps everything in fields rather than locals because a single action spans many frames and
/// several phases. A field set in one init step is read by later phases and by the damage
/// coroutines that the effect manager calls back into. Each action's init phase resets the fields
/// it uses, and each *_END phase re-reads the active character from GlobalParam before deciding
/// where control goes next.
/// </summary>
public class Seq_Battle_Func : SeqBase
{
  #region 変数

  public enum eDeadFuncType : int
  {
    SUMMON,
    DOWN,
    DEAD,
  }

  /// <summary>
  /// Every handler switches on these values after casting GetPhase() back from int. GetPhaseName
  /// turns the stored int back into the member name, so renaming a member changes what that
  /// reports. MAX is also the starting value of m_DeadNext.
  /// </summary>
  enum ePhase
  {
    ATK_INIT,        //通常攻撃初期化.
    ATK_VOICE_ON,    //通常攻撃セリフ.
    ATK_MAIN,        //通常攻撃制御.
    ATK_ACT,         //通常攻撃攻撃アクション.
    ATK_ACT_WAIT,    //通常攻撃待機.
    ATK_EFT,         //通常攻撃エフェクト.
    ATK_REF_INIT,    //通常攻撃カウンター演出第2.
    ATK_END,         //通常攻撃終了.
    SKILL_INIT,      //スキル初期化.
    SKILL_MAIN,      //スキル制御.
    SKILL_CUT_IN,    //スキルカットイン演出.
    SKILL_ACT,       //スキル攻撃アクション.
    SKILL_ACT_WAIT,  //スキル攻撃アクション待機.
    SKILL_DEAD,      //スキル召喚生贄.
    SKILL_EFT,       //スキルエフェクト.
    SKILL_REF_INIT,  //スキルカウンター演出第2.
    SKILL_END,       //スキル終了.
    ITEM_INIT,       //アイテム初期化.
    ITEM_MAIN,       //アイテム制御.
    ITEM_ACT,        //アイテム攻撃アクション.
    ITEM_ACT_WAIT,   //アイテム攻撃アクション待機.
    ITEM_EFT,        //アイテムエフェクト.
    ITEM_REF_INIT,   //アイテム演出第2.
    ITEM_END,        //アイテム終了.
    SEARCH_INIT,     //宝箱初期化.
    SEARCH_OPEN_INIT,//宝箱オープン初期化.
    SEARCH_OPEN,     //宝箱オープン制御.
    SEARCH_EFT,      //宝箱オープン設定.
    SEARCH_OPEN_WAIT, //宝箱オープン待機.
    SEARCH_OPEN_EFT, //宝箱オープンエフェクト.
    SEARCH_LIST,     //宝箱リスト表示.
    SEARCH_END,      //宝箱終了.
    EVENT_INIT,      //イベント初期化.
    EVENT_MAIN,      //イベント制御.
    EVENT_END,       //イベント終了.
    BOOST_INIT,      //能力解放初期化.
    BOOST_CAMERA,    //能力解放カメラ.
    BOOST_MOTION,    //能力解放モーション.
    BOOST_EFFECT,    //能力解放エフェクト.
    BOOST_MAIN,      //能力解放制御.
    BOOST_END,       //能力解放終了.
    /// <summary>
    /// Entry into the post-action chain. TRAP_END jumps to DEAD_INIT4, DEAD_END jumps to LVUP_INIT,
    /// and LVUP_END jumps to m_DeadNext.
    /// </summary>
    TRAP_INIT4,      //トラップ発動強制終了.
    TRAP_MAIN,       //トラップ発動.
    TRAP_WAIT,       //トラップ発動待機.
    TRAP_END,        //トラップ発動強制終了.
    /// <summary>
    /// Reached only from TRAP_END, so deaths caused by traps are resolved in the same pass as
    /// deaths caused by the action itself.
    /// </summary>
    DEAD_INIT4,      //死亡発動強制終了.
    DEAD_MAIN,       //死亡発動.
    DEAD_SCP,        //死亡発動演出.
    DEAD_SCP_PLAY,   //死亡発動演出再生.
    DEAD_SCP_WAIT,   //死亡発動演出待機.
    DEAD_WAIT,       //死亡発動待機.
    DEAD_END,        //死亡発動強制終了.
    /// <summary>
    /// Reached from DEAD_END. Level-ups are checked only after the dead have been removed, so a
    /// character killed this action is skipped by _SetLvupList's HP test.
    /// </summary>
    LVUP_INIT,       //レベルアップ開始.
    LVUP_CSL,        //レベルアップカメラ.
    LVUP_EFFECT,     //レベルアップエフェクト.
    LVUP_END,        //レベルアップ終了.
    /// <summary>
    /// Start of one counterattack by m_RefActive against m_RefTarget. It is entered from
    /// ATK_REF_INIT, ITEM_REF_INIT or SKILL_REF_INIT, and REF_END loops back through TRAP_INIT4.
    /// </summary>
    REF_INIT,        //カウンター演出第2.
    REF_MAIN,        //カウンター演出第2制御.
    REF_ACTION,      //カウンター演出第2攻撃アクション.
    REF_EFFECT,      //カウンター演出第2エフェクト.
    REF_END,         //カウンター演出第2終了.
    DIRECT_INIT,     //直接移動カーソル位置.
    DIRECT_MAIN,     //直接移動カーソル位置制御.
    BUFF_LIST,       //バフアイコン詳細.
    END,             //処理終わり.
    MAX,
  };

  /// <summary>
  /// Phase that LVUP_END jumps to once the trap, death and level-up chain has finished. Each flow
  /// writes it just before jumping to TRAP_INIT4. The counter loop relies on it still holding the
  /// *_REF_INIT phase when the chain runs again after each counterattack.
  /// </summary>
  ePhase m_DeadNext = ePhase.MAX;
  
  Battle_UIMain  m_UIMain    = null;
  Battle_Controller m_Battle = null;

  /// <summary>
  /// Character performing the action. Set from GlobalParam.BattleActiveChara in every init phase,
  /// and set again in every end phase before routing.
  /// </summary>
  CharaInfo   m_Active = null;
  /// <summary>
  /// Single target of a normal attack. Skills and items use m_TargetMapList instead.
  /// </summary>
  CharaInfo   m_Target = null;
  /// <summary>
  /// Shared countdown in seconds, decremented by Time.deltaTime in the waiting phases. OnHitEffect
  /// and OnHitEffectRef set it to zero so the attack resolves on the animation's hit event instead
  /// of after the full weapon wait.
  /// </summary>
  float       m_WaitTime = 0.0f;
  /// <summary>
  /// Index into m_RefCharaList. A value of -1 means the counter list has not been built for this
  /// action yet. Example with two counterers: -1 builds the list and sets 0, so the first counterer
  /// strikes; on the return through the chain it becomes 1 and the second strikes; next it becomes
  /// 2, which is not below Count, so the flow ends.
  /// </summary>
  int         m_RefCharaNo = 0;
  /// <summary>
  /// Characters that will counterattack after the current action, in the order they strike. It is
  /// rebuilt at the first *_REF_INIT visit of each action.
  /// </summary>
  List<CharaInfo> m_RefCharaList = new List<CharaInfo>(8);

  /// <summary>
  /// Camera zoom captured at an action's start. End phases and LVUP_INIT animate back to it
  /// whenever the current zoom differs.
  /// </summary>
  float m_SaveZoom = 0;
  
  /// <summary>
  /// Records whether the target was already dying before this attack. The follow-up attack check
  /// needs the target to have become dying because of this hit, not earlier.
  /// </summary>
  bool m_TargetDying = false;
  /// <summary>
  /// Set when the follow-up attack passive triggers, so it can fire at most once per action.
  /// </summary>
  bool m_AddAttack   = false;

  /// <summary>
  /// One effect slot shared by normal-attack and counterattack hit effects. ATK_EFT and REF_EFFECT
  /// both wait on IsAlive before continuing.
  /// </summary>
  BattleEffectInfo m_AtkEffect = new BattleEffectInfo(eEffectTargetType.NONE);
  /// <summary>
  /// Two damage slots matching the DamageMath array shape. The normal attack fills only slot 0,
  /// with HP damage; slot 1 stays in its initialized state.
  /// </summary>
  DamageInfo[] m_AtkDamage = new DamageInfo[2];
  /// <summary>
  /// Hit result of the last normal attack. ATK_EFT reads it to decide whether perfect physical
  /// defense is consumed and whether EXP is awarded.
  /// </summary>
  bool m_AtkHit = false;

  /// <summary>
  /// Beast power earned during the current action. The attack path pays it out right after damage.
  /// Item and skill paths pay it out at the first damage callback and then zero it, so multi-target
  /// effects grant it once. Special skills store a negative value here.
  /// </summary>
  int m_AddBPParam = 0;

  // ブースト
  int m_AnimationHash = 0;
  
  // イベント
  MapEventInfo  m_TargetEvent = null;
  
  // アイテム
  ItemLabel       m_ActiveLabel = ItemLabel.NONE;
  /// <summary>
  /// Item behaviour object from GlobalParam.GetItemFunc. It supplies the DB row (target type, skill
  /// type, hate) and applies the item's effect in OnEffectDamageItem.
  /// </summary>
  ItemFuncBase    m_ItemFunc    = null;

  // 探索
  List<ItemInfo> m_SearchItemList = new List<ItemInfo>(8);
  /// <summary>
  /// Money in the chest being searched. Zero or less means the drop list has no money row, which
  /// shifts item rows up by one.
  /// </summary>
  int            m_SearchMoney = 0;
  /// <summary>
  /// Effect slot used first for the chest's trap effect and then for the opening effect.
  /// SEARCH_OPEN and SEARCH_OPEN_EFT each wait until it is no longer alive.
  /// </summary>
  BattleEffectInfo m_TrapEffect = new BattleEffectInfo(eEffectTargetType.NONE);
  /// <summary>
  /// Map object being searched. Copied from GlobalParam.BattleTargetObjectInfo, which the key item
  /// and unlock skills also write before handing over to SEARCH_INIT.
  /// </summary>
  MapObjectInfo  m_TargetObject = null;
  
  // スキル

  CharaSkillInfo  m_ActiveSkill = null;
  /// <summary>
  /// Skill behaviour object for m_ActiveSkill. Its DB row drives hit overrides, BP cost, charge
  /// consumption, counter eligibility and damage flags.
  /// </summary>
  SkillFuncBase   m_SkillFunc   = null;

  /// <summary>
  /// Cut-in animation created only for a player's special skill. SKILL_CUT_IN waits while it plays
  /// and treats null as already finished.
  /// </summary>
  UnityEngine.Animation m_CutInAnimation = null;
  
  /// <summary>
  /// Tiles, not characters, affected by the current skill or item. Each tile's HitFlag is rolled at
  /// init, and the damage callbacks index this list by target_no. A callback may replace an entry
  /// with the character's new tile after the character has moved.
  /// </summary>
  List<MapInfo> m_TargetMapList = new List<MapInfo>(32);
  /// <summary>
  /// Destination tile for skills that move the user. It is chosen once by GetMoveSkillMap at
  /// SKILL_INIT and handed to SetSkillParamBefore, or null when the skill does not move the user or
  /// no tile qualifies.
  /// </summary>
  MapInfo       m_MoveSkillMap = null;
  /// <summary>
  /// Secondary tile from GlobalParam, passed to skills that target both a character and a ground
  /// tile.
  /// </summary>
  MapInfo       m_Target2ndMap = null;
  /// <summary>
  /// True when SKILL_209 was used while hidden. The hide state is then kept through the whole
  /// effect and removed in SKILL_EFT rather than at SKILL_INIT.
  /// </summary>
  bool          m_HideDel = false;
  
  /// <summary>
  /// Drives skill and item effect playback. It is started as a coroutine on
  /// Scene_Battle_Behaviour.R, and IsBusy is polled to know when all damage callbacks have run.
  /// </summary>
  Battle_EffectSeqManager m_EffectManager = new Battle_EffectSeqManager();
  
  // 死亡解放.
  List<CharaInfo> m_DeadList = new List<CharaInfo>(16);
  /// <summary>
  /// Death scripts still to play. DEAD_SCP fills it, DEAD_SCP_PLAY takes the head each time, and
  /// DEAD_SCP_WAIT loops until it is empty.
  /// </summary>
  List<ScpLabel>  m_DeadScpList = new List<ScpLabel>(16);

  // トラップ解放.
  List<CharaInfo> m_TrapList = new List<CharaInfo>{};

  // レベルアップ解放.
  List<CharaInfo> m_LvupList = new List<CharaInfo>(8);

  // 参照用.
  CharaInfo m_RefActive;
  /// <summary>
  /// Character being counterattacked, which is always the original acting character at the moment
  /// the *_REF_INIT phase runs.
  /// </summary>
  CharaInfo m_RefTarget;
  /// <summary>
  /// Damage slots for the counterattack, kept apart from m_AtkDamage so the original attack's
  /// result is not overwritten.
  /// </summary>
  DamageInfo[] m_RefDamage = new DamageInfo[2];
  /// <summary>
  /// Hit result of the current counterattack. REF_EFFECT reads it for perfect defense consumption
  /// and EXP.
  /// </summary>
  bool m_RefAtkHit = false;

  #endregion

  #region 更新

  /// <summary>
  /// Reports the enum member name for the stored int phase, so phase values show up by name
  /// wherever the base class uses this.
  /// </summary>
  protected override string GetPhaseName(int no)
  {
    return ((ePhase)no).ToString();
  }
  
  /// <summary>
  /// Registers one update handler per phase group. Only the buff list and direction handlers also
  /// register a key-announce callback, and only the direction handler registers start and end
  /// coroutines.
  /// </summary>
  public override IEnumerator Senece_IAwake()
  {
    SceneAwake_Atk();
    SceneAwake_Skill();
    SceneAwake_Item();
    SceneAwake_Search();
    SceneAwake_Event();
    SceneAwake_Boost();
    SceneAwake_Lvup();
    SceneAwake_Dead();
    SceneAwake_Trap();
    SceneAwake_Direct();
    SceneAwake_RefAtk();
    SceneAwake_BuffList();

    yield return null;  
  }

  /// <summary>
  /// UI and battle references must be bound before SetPhase, because the entry phases dereference
  /// m_UIMain and m_Battle on their first update. The six comparisons test distinct values, so at
  /// most one entry phase is set; any other BattleFunc value leaves the phase unset here.
  /// </summary>
  public override IEnumerator Seq_IStart()
  {
    m_UIMain  = Scene_Battle_Behaviour.R.uiMain;
    m_Battle  = Scene_Battle_Behaviour.R.battle;

    m_UIMain.aiButton.StartAnimation();

    if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleFunc == eBattleFunc.ATK	  ) { SetPhase((int)ePhase.ATK_INIT	  ); }
    if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleFunc == eBattleFunc.SKILL  ) { SetPhase((int)ePhase.SKILL_INIT  ); }
    if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleFunc == eBattleFunc.ITEM	  ) { SetPhase((int)ePhase.ITEM_INIT	  ); }
    if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleFunc == eBattleFunc.SEARCH ) { SetPhase((int)ePhase.SEARCH_INIT ); }
    if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleFunc == eBattleFunc.EVENT  ) { SetPhase((int)ePhase.EVENT_INIT  ); }
    if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleFunc == eBattleFunc.BOOST  ) { SetPhase((int)ePhase.BOOST_INIT  ); }

    yield return Seq_Start_IEnd();
  }

  /// <summary>
  /// References are dropped only after the base end coroutine completes, so anything it triggers
  /// can still reach them.
  /// </summary>
  public override IEnumerator Seq_IEnd()
  {
    yield return Seq_End_IEnd();

    m_UIMain		= null;
    m_Battle		= null;
  }

  #endregion

  #region 通常攻撃

  /// <summary>
  /// Registers only an update callback; the normal attack has no key announce or start/end hooks of
  /// its own.
  /// </summary>
  void SceneAwake_Atk()
  {
    RegistPhase(null, null, PhaseUpdate_Atk, null);  
  }

  /// <summary>
  /// Flow: ATK_INIT, then an optional ATK_VOICE_ON, then ATK_MAIN, ATK_ACT and ATK_EFT. A follow-up
  /// attack returns to ATK_MAIN once. Otherwise the flow goes to TRAP_INIT4, the chain returns to
  /// ATK_REF_INIT, which alternates with the REF phases, and it finishes in ATK_END. Returns true
  /// for every attack phase, even while waiting, and false for any phase it does not own.
  /// </summary>
  bool PhaseUpdate_Atk()
  {
    switch ((ePhase)GetPhase())
    {
      case ePhase.ATK_INIT:
        {
          // 攻撃対象を実体化.
          m_Active = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara;
          // Only the first listed target is attacked, so BattleTargetCharaList must hold at least
          // one entry.
          m_Target = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleTargetCharaList[0];

          // -1 makes the first visit to ATK_REF_INIT build the counter list instead of advancing
          // it.
          m_RefCharaNo = -1;

          m_AddBPParam = 0;

          m_SaveZoom = Scene_Battle_Behaviour.R.mapCamera.GetZoom();

          Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
          Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);

          // 戦闘パラメータ初期化.
          m_Active.BattleParamReset();
          m_AddAttack = false;
          m_Active.s.WaitBonusFlag = false;

          // The attack's MP-recovery reduction is added only when none is recorded yet, so a value
          // already set by an earlier action is kept rather than summed.
          if (m_Active.s.SubMpReco == 0)
          {
            m_Active.s.SubMpReco += DF.FUNC_MPR_SUB_ATK;
          }

          m_Active.AfterGatsu();

          // Sampled before the target's battle parameters are reset and before any damage, so
          // ATK_EFT can compare dying-before against dying-after.
          m_TargetDying = m_Target.isDying(false);
          m_Target.BattleParamReset();

          // Wakes the enemy's group only when an enemy is hit by someone of a different side. For
          // example, a player hitting an enemy triggers it, while an enemy hitting an ally enemy
          // does not.
          if ((m_Target.s.UType == eUType.ENEMY) && (m_Target.s.UType != m_Active.s.UType))
          {
            m_Target.SetGroupActive();
          }

          m_Target.AfterGatsu();

          //被弾時の武器デバフ.
          if (m_Target.IsPassiveSkillToEquip(SkillLabel.SKILL_527_JUNOD_FASTCOUNTER))
          {
            int prob = m_Target.GetSkillParamA(SkillLabel.SKILL_527_JUNOD_FASTCOUNTER);
            int resist = DF.GetDeBuffRegist(m_Target, m_Active, prob, eCharaParam.REGI_SPIRIT);

            if (SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent(resist))
            {
              int value = m_Target.GetSkillParamB(SkillLabel.SKILL_527_JUNOD_FASTCOUNTER);
              m_Active.SetStateParam(StateLabel.DEB_DEF_P_DW, value, eTurnType.TURN, 1, m_Target);
            }
          }

          // Voice path. It hides the HUD, centres the camera on the attacker, shows the
          // character's bust-up and voice line from the DB, and starts the message in the drawing
          // state. VoiceFlag set here later forces the attack to hit.
          if (m_Active.CheckVoice())
          {
            m_UIMain.charaInfoL.EndAnimation();
            m_UIMain.charaInfoSub.EndAnimation();

            m_UIMain.battleInfo.EndAnimation();
            m_UIMain.orderList.EndAnimation();
            m_UIMain.beastPower.EndAnimation();
            m_UIMain.aiButton.EndAnimation();

            Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_Active.s.PosX, m_Active.s.PosY);

            var chatacter = ExcelDBController.GetData(m_Active.s.CLabel);

            SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetActive(true);
            SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetBustup(eScpBustupDirect.R, chatacter.VoiceBustup, chatacter.VoiceFaceNo, false);
            SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetMessage("", chatacter.VoiceText, chatacter.VoiceName);
            // Starting in MSG_DRAW is what ATK_VOICE_ON expects. Its typing, waiting and closing
            // steps all key off this value.
            SingletonMonoBehaviour<ScpManager>.I.MessageSeq = eMsgSeq.MSG_DRAW;

            m_Active.VoiceFlag = true;
            SetPhase((int)ePhase.ATK_VOICE_ON);
          }
          else
          {
            SetPhase((int)ePhase.ATK_MAIN);
          }

          // Refreshes the map chip display after the attacker's and target's parameters were reset
          // above.
          Scene_Battle_Behaviour.R.mapChip.InitializeParam();
          Scene_Battle_Behaviour.R.mapChip.UpdateParam();

          KeyAnnounceUpdate();
        }
        return true;

      // Message states: while MSG_DRAW reaches the last character it becomes MSG_WAIT. In AI mode
      // it closes immediately; otherwise A during MSG_DRAW skips the typing and A during MSG_WAIT
      // closes the message. Once the state is END, the else branch waits for the bust-up and
      // message close animations before moving to ATK_MAIN.
      case ePhase.ATK_VOICE_ON:
        {

          if ((SingletonMonoBehaviour<ScpManager>.I.MessageSeq == eMsgSeq.MSG_DRAW) || (SingletonMonoBehaviour<ScpManager>.I.MessageSeq == eMsgSeq.MSG_WAIT))
          {
            if ((SingletonMonoBehaviour<ScpManager>.I.MessageSeq == eMsgSeq.MSG_DRAW) && SingletonMonoBehaviour<ScpMessageWindowManager>.I.IsMessageLastIndex())
            {
              SingletonMonoBehaviour<ScpManager>.I.MessageSeq = eMsgSeq.MSG_WAIT;
              // In auto mode nobody presses a button, so the message closes as soon as the text is
              // fully shown, and the HUD animations restart exactly as in the manual close below.
              if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.aiFunc)
              {
                SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetEndAnimation(eScpBustupDirect.R, false);
                SingletonMonoBehaviour<ScpMessageWindowManager>.I.CloseMessage();
                SingletonMonoBehaviour<ScpManager>.I.MessageSeq = eMsgSeq.END;

                m_UIMain.battleInfo.StartAnimation();
                m_UIMain.orderList.StartAnimation(false);
                if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetBeastPowerOpen()) { m_UIMain.beastPower.StartAnimation(); }
                m_UIMain.aiButton.StartAnimation();
                m_UIMain.aiButton.SetParam(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.aiFunc, 0);
                return true;
              }
            }
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
            {
                SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE(15, false, 0.0f);
              //ok
              if (SingletonMonoBehaviour<ScpManager>.I.MessageSeq == eMsgSeq.MSG_DRAW)
              {
                SingletonMonoBehaviour<ScpManager>.I.MessageSeq = eMsgSeq.MSG_WAIT;
                SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetMessageTypingSkip(true);
              }
              else
              {
                SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetEndAnimation(eScpBustupDirect.R, false);
                SingletonMonoBehaviour<ScpMessageWindowManager>.I.CloseMessage();
                SingletonMonoBehaviour<ScpManager>.I.MessageSeq = eMsgSeq.END;

                m_UIMain.battleInfo.StartAnimation();
                m_UIMain.orderList.StartAnimation(false);
                if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetBeastPowerOpen()) { m_UIMain.beastPower.StartAnimation(); }
                m_UIMain.aiButton.StartAnimation();
                m_UIMain.aiButton.SetParam(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.aiFunc, 0);
                return true;
              }
            }
          }
          else
          {
            // Both animations must finish before the swing begins, otherwise the closing window
            // overlaps the attack.
            if (SingletonMonoBehaviour<ScpMessageWindowManager>.I.IsBustUpAnimation(eScpBustupDirect.R)) { return true; }
            if (SingletonMonoBehaviour<ScpMessageWindowManager>.I.IsMessageAnimation()) { return true; }

            SetPhase((int)ePhase.ATK_MAIN);
          }
        }
        return true;

      // Prepares one swing. It is re-entered for the follow-up attack, so everything here must be
      // safe to run twice for the same pair.
      case ePhase.ATK_MAIN:
        {
          // カメラ追跡待機.
          if (m_Battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE)) { return true; }

          // 弓（銃）ならして矢の方向をターゲットに向ける.
          MapCharaWeaponModelController arrow_controller = m_Active.Model.GetWeaponController(Chara3D_ObjectType.Arrow);

          // 弓（銃）ゲームオブジェクトが存在するならアクティブ状態にする.
          if (arrow_controller == null)
          {
            // 通常攻撃として使う武器を装備していないと判定され、カメラの追尾先を固定位置にして終了.
            Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_Active, m_Target);
          }
          else
          {
            arrow_controller.gameObject.SetActive(true);
            m_Active.SetArrowTarget(m_Target.s.PosX, m_Target.s.PosY);

            // カメラの追尾先を初期化.
            Scene_Battle_Behaviour.R.mapCamera.ResetAttach();
          }

          // 通常攻撃の時間を求める.

          // パラメータではなく大剣.ボウガンで求める.
          Equip equip_activ = m_Active.GetEquipDB(eEquipSlot.WEAPON);
          if (equip_activ.EquipType == EquipTypeLabel.BOWGUN)
          {
            // ボウガン打つ時は盾を非表示.
            m_Active.Model.SetDispShield(false);
          }

          // モーション前に向き直る修正.
          if (m_Active != m_Target)
          {
            m_Active.s.Direct = m_Active.GetLookDirect(m_Target);
            m_Active.SetAnimationLookPos(m_Target.s.PosX, m_Target.s.PosY, 0.25f);
          }

          // 攻撃属性を積む.
          m_Active.SetAttackType(AnimeTypeLabel.EQUIP_ATTACK1);

          // 攻撃モーション再生.
          m_Active.SetAnime(eAnimatorTrigger.TriggerAttack);

          // 待ち時間設定.
          m_WaitTime = equip_activ.WaitTime;

          // イベントを受け取るハンドラを登録.
          if (arrow_controller != null)
          {
            // 弓ならイベント受け取りに登録.
            m_Active.Model.SetEffectEventDelegate(null);
          }
          else
          {
            // 剣ならイベントを受け取ることで待ち時間を変える.
            m_Active.Model.SetEffectEventDelegate(OnHitEffect);
          }

          SetPhase((int)ePhase.ATK_ACT);
        }
        return true;

      case ePhase.ATK_ACT:
        {
          // 待機
          if (m_WaitTime > 0) { m_WaitTime -= Time.deltaTime; return true; }

          // 矢が飛んでいたら終了判定になるまで待つ.
          if (m_Active.Model.GetWeaponController(Chara3D_ObjectType.Arrow) != null)
          {
            // 矢が当たるまで永久待機.
            if (!m_Active.GetOnArrowHit()) { return true; }
          }

          // アニメーションイベント受け取りハンドラ.
          m_Active.Model.SetEffectEventDelegate(null);

          // The target's damage source is what DEAD_MAIN checks: an enemy that dies with no source
          // gives no drop.
          m_Target.pDmgSrc = m_Active;

          // Perfect avoidance sets the chance to zero, but the overrides below run later and win.
          // For example, a paralyzed target with perfect avoidance is still hit at 100.
          int target_hit = MBattle.GetHitAtk(m_Active, m_Target);
          if (m_Target.IsState(StateLabel.BUF_PERFECT_ATK_AVD)) { target_hit = 0; }

          // Attack power percent starts at 100 and adds the passive's param A and the weapon
          // enchant bonus. With a passive of 20 and an enchant of 10 it becomes 130.
          int target_pow = 100;
          if (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_394_WENDEL_NORMALATTACK))
          {
            target_pow += m_Active.GetSkillParamA(SkillLabel.SKILL_394_WENDEL_NORMALATTACK);
          }
          target_pow += m_Active.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_ATTACK_POW_UP);

          // Ensures both slots exist and are initialized. Slot 0 is then replaced by
          // GetDamageAtk's result, and slot 1 keeps its initialized state for DamageMath.
          for (int no1 = 0; no1 < 2; no1++)
          {
            if (m_AtkDamage[no1] == null) { m_AtkDamage[no1] = new DamageInfo(); }

            m_AtkDamage[no1].Initialize();
          }

          m_AtkDamage[0] = MBattle.GetDamageAtk(m_Active, m_Target, target_pow, m_Active.GetAttackRegiType(), eDamageTarget.HP);

          if (m_Active.VoiceFlag) { target_hit = 100; }
          if (m_Target.IsState(StateLabel.BAD_PARALYZE)) { target_hit = 100; }

          // A 0.5 s pause before ATK_EFT checks effects and popups, applied on both hit and miss.
          m_WaitTime = 0.5f;
          m_AtkHit = true;
          if (!lorriMex.SingletonMonoBehaviour<GlobalParam>.I.PercentCheck(m_Active, m_Target, target_hit, "命中チェック"))
          {
            m_AtkHit = false;
            m_Target.SetDamageView(StateLabel.VIEW_MISS, 0);
            // On a miss, Sode runs against the attacker only when SodeCheck returns a non-null
            // value.
            if (m_Target.SodeCheck(m_Active) != null)
            {
              m_Target.Sode(m_Active);
            }

            SetPhase((int)ePhase.ATK_EFT);
            return true;
          }

          // Normal attacks always let DamageMath apply critical and guard. Items pass false for
          // both, skills take both from their DB row, and counterattacks pass false and true.
          bool isCritical = true;
          bool isGuard    = true;
          
          {
            bool bIsElementVaild = false;
            bool physicalrate_damage = false;

            // DamageMath returns the adjusted array, which replaces the field. Its
            // physicalrate_damage output drives both the CRITICAL BP bonus and the popup style.
            m_AtkDamage = MBattle.DamageMath(m_Active, m_Target, isCritical, isGuard, m_AtkDamage, out bIsElementVaild, out physicalrate_damage);

            // BP加算.
            if (m_Active.s.UType == eUType.PLAYE)
            {
              m_AddBPParam += m_Active.GetBPParam((int)eBpLabel.ATTACK); 
            }

            if ((physicalrate_damage) && (m_Active.s.UType == eUType.PLAYE))
            {
              m_AddBPParam += m_Active.GetBPParam((int)eBpLabel.CRITICAL);
            }

            int total_damage = 0;
            
            if (!m_AtkDamage[0].IsDamageNone())
            {
              // Hate grows by the absolute damage, so a negative damage value still raises hate.
              // The total is committed to the attacker in ATK_REF_INIT.
              m_Active.TmpHateAdd += Mathf.Abs(m_AtkDamage[0].damage);

              eCharaParam regi_type = m_Active.GetAttackRegiType();
              SystemTextLabel add_regi = m_Target.GetAddRegiLabel(regi_type);

              m_Target.SetDamageView(StateLabel.VIEW_HP_DAMAGE, m_AtkDamage[0].damage, physicalrate_damage, add_regi);
              m_Target.AddHP(-m_AtkDamage[0].damage);
              
              // DamageNextFunc is started on the battle controller and not awaited. It runs
              // alongside the remaining phases and is called only when the damage is positive.
              if(m_AtkDamage[0].damage > 0)
              {
                //通常攻撃ダメージフックを呼ぶコルーチンをバトル上で開始する.
                Coroutine coroutine = m_Battle.StartCoroutine(m_Target.DamageNextFunc(m_Active, m_AtkDamage[0].damage));
              }
              
               // ミッション ダメージ記録.
              SingletonMonoBehaviour<GlobalParam>.I.Trophy_SetBattleDamage(m_Active, m_AtkDamage[0].damage);
              
              //攻撃受ける演出はアニメーションイベントで設定されているため、ここではしない.

              if (m_AtkDamage[0].damage > 0) { total_damage += m_AtkDamage[0].damage; }
            }

            // BP加算.
            if ((m_Active.s.UType == eUType.PLAYE) && (m_AddBPParam > 0))
            {
              SingletonMonoBehaviour<GlobalParam>.I.GetBeastPower(m_AddBPParam);
              m_UIMain.beastPower.EffectMove(m_Active, m_UIMain.effectParent.transform, m_AddBPParam);
              m_AddBPParam = 0;
            }
          }

          SetPhase((int)ePhase.ATK_EFT);
        }
        return true;


        // The end of the swing waits for the timer, the target's post-hit busy state, the shared
        // hit effect and both damage popups before resetting animations.
        case ePhase.ATK_EFT:
        {
          if (m_WaitTime > 0) { m_WaitTime -= Time.deltaTime; return true; }
          if (m_Target.IsBattleAtkAfterBusy()) { return true; }
          if (m_AtkEffect.IsAlive()) { return true; }
          if (m_Active.IsDamageView()) { return true; }
          if (m_Target.IsDamageView()) { return true; }

          m_Active.SetAnimationLookDirect(m_Active.s.Direct);
          m_Active.SetAnime(eAnimatorTrigger.TriggerAnimChange);
          m_Target.SetAnime(eAnimatorTrigger.TriggerAnimChange);

          // バフ解除.
          if (m_Active.IsState(StateLabel.BUF_POWER_CHARGE1))
          {
            m_Active.SubStateTurn(StateLabel.BUF_POWER_CHARGE1);
          }
          if (m_Active.IsState(StateLabel.BUF_POWER_CHARGE2))
          {
            m_Active.SubStateTurn(StateLabel.BUF_POWER_CHARGE2);
          }
          if (m_Target.IsState(StateLabel.BUF_PERFECT_DEF_PYH) && m_AtkHit)
          {
            m_Target.SubStateParam(StateLabel.BUF_PERFECT_DEF_PYH, 1);
            if (m_Target.GetStateParamA(StateLabel.BUF_PERFECT_DEF_PYH) <= 0)
            {
               m_Target.DelStateParam(StateLabel.BUF_PERFECT_DEF_PYH);
            }
          }
          // Any normal attack removes the attacker's hide state.
          if (m_Active.IsState(StateLabel.BUF_HIDE))
          {
            m_Active.DelStateParam(StateLabel.BUF_HIDE);
          }

          m_Active.SetStatusIcon();
          m_Target.SetStatusIcon();

          // EXP and the stage JP bonus apply only to a player striking the other side. EXP needs a
          // hit and uses whether the target's HP has reached 0. JP is 5 plus rank points even on a
          // miss.
          if ((m_Active.s.UType == eUType.PLAYE) && (m_Active.s.UType != m_Target.s.UType))
          {
            if (m_AtkHit)
            {
              m_Active.TmpExp += m_Active.GetExp(m_Target, (m_Target.s.HpNow <= 0));
            }
            SingletonMonoBehaviour<GlobalParam>.I.s.StageBonusJp += 5 + m_Active.GetJpRankPoint();
          }

          // The follow-up attack needs all of these: it has not fired yet, the passive is present,
          // the target was not dying before, is alive now, is dying now, and is still within
          // attack range. The roll uses param A. It returns to ATK_MAIN without entering the trap
          // chain.
          if ((!m_AddAttack) && (m_Active.IsPassiveSkillToEquip(SkillLabel.SKILL_095_YAEGER_ADDATTACK)) && (!m_TargetDying) && (m_Target.s.HpNow > 0) && (m_Target.isDying(false)) && (m_Active.IsLenAtk(m_Target.s.PosX, m_Target.s.PosY)))
          {
            int prob = m_Active.GetSkillParamA(SkillLabel.SKILL_095_YAEGER_ADDATTACK);
            if (SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent(prob))
            {
              m_AddAttack = true;

              SetPhase((int)ePhase.ATK_MAIN);
              m_Active.SetMessageView(StateLabel.MES_ADDATTACK);
              return true;
            }
          }

          // Restores the shield hidden for bowgun shots in ATK_MAIN.
          if (m_Active.GetEquipDB(eEquipSlot.WEAPON).EquipType == EquipTypeLabel.BOWGUN)
          {
            // ボウガン打つ時は盾を非表示.
            m_Active.Model.SetDispShield(true);
          }

          m_Battle.HpBarDrawAll();

          // Traps, deaths and level-ups are resolved before any counterattack, and the chain then
          // returns to ATK_REF_INIT.
          m_DeadNext = ePhase.ATK_REF_INIT;
          SetPhase((int)ePhase.TRAP_INIT4);
        }
        return true;

      // The first visit commits the attacker's hate, clears guts and damage-source marks, redraws
      // HP bars and builds the counter list. Each later visit arrives after a counterattack has
      // passed through the chain, and only advances the index.
      case ePhase.ATK_REF_INIT:
        {
          if (m_RefCharaNo == -1)
          {
            m_Active.AddHateParam(m_Active.TmpHateBase, m_Active.TmpHateAdd);
            m_Active.TmpHateBase = 0;
            m_Active.TmpHateAdd  = 0;

            m_Battle.AfterGatsuClearAll();
            m_Battle.DamageSrcClearAll();
            m_Battle.HpBarDrawAll();

            SetRefCharaList();
            m_RefCharaNo = 0;
          }
          else
          {
            m_RefCharaNo++;
          }

          if (m_RefCharaNo >= m_RefCharaList.Count)
          {
            SetPhase((int)ePhase.ATK_END);
            return true;
          }
          
          // The counterer comes from the list, and the target is always the original attacker.
          // REF_INIT checks that both are still fit to fight.
          m_RefActive = m_RefCharaList[m_RefCharaNo];
          m_RefTarget = m_Active;

          SetPhase((int)ePhase.REF_INIT);
        }
        return true;
      
      // Final routing. m_Active is re-read and, if null, the turn goes straight to NextChara.
      // Otherwise it clears the action flag, recomputes distances, moves the cursor, restores zoom
      // and rebuilds the order list. An AI character goes to CharaAIFunc; a character that can
      // still move goes to CharaSelect; a manual player on the map with no move goes to
      // DIRECT_INIT; any other case passes the turn on.
      case ePhase.ATK_END:
        {
          m_Battle.DamageSrcClearAll();
          m_Battle.FuncGatsuFlagClearAll();

          m_Active = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara;

          // ターゲット実体化.
          if (m_Active != null)
          {
            m_Active.s.FuncActv = false;
            m_Active.SetWaitBonus();

            // 敵味方情報の変更等で、自分を中心にした周囲味方情報の配置が変わった可能性があるため、
            // 周りにいる者との距離を再計算させる.
            m_Active.InitLenAll();
            if (m_Target != null) { m_Target.InitLenAll(); }

            // A negative coordinate means the character is off the map, so the cursor keeps its
            // previous coordinates.
            if ((m_Active.s.PosX >= 0) && (m_Active.s.PosY >= 0))
            {
              SingletonMonoBehaviour<GlobalParam>.I.s.CslX = m_Active.s.PosX;
              SingletonMonoBehaviour<GlobalParam>.I.s.CslY = m_Active.s.PosY;
            }

            Scene_Battle_Behaviour.R.battle.SetZoc();
            Scene_Battle_Behaviour.R.mapCamera.SetAttach(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
            Seq.SetCslPos(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

            if (Scene_Battle_Behaviour.R.mapCamera.GetZoom() != m_SaveZoom)
            {
              Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom(m_SaveZoom, 0.5f, 0.05f);
            }

            SingletonMonoBehaviour<GlobalParam>.I.CreateBattleOrderList();
            Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();
            Scene_Battle_Behaviour.R.uiMain.InitializeOrderList(0);

            // Paralysis or HP at zero cancels any remaining move, which sends the character past
            // CharaSelect.
            if(m_Active.IsState(StateLabel.BAD_PARALYZE))
            {
              m_Active.s.FuncMove = false;
            }

            if(m_Active.s.HpNow <= 0)
            {
              m_Active.s.FuncMove = false;
            }

            // AI.
            if (m_Active.GetAIFunc())
            {
              Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaAIFunc);
              return true;
            }
            else
            {
              // 移動するなら移動シーケンスに行く.
              if ((m_Active.s.FuncMove) && (!MBattle.EndCheck(false)))
              {
                // 行動開始時点ではマップに配置してないので、実際に移動するときにのみ座標を保存する.
                m_Active.s.BackX = m_Active.s.PosX;
                m_Active.s.BackY = m_Active.s.PosY;
                Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaSelect);
                return true;
              }

              // 移動無し.味方キャラで自動選択がオフならコマンド前シーケンスに行く.

              // NPCは何の処理もせず移動もしないなら終わり.
              if ((m_Active.s.UType == eUType.PLAYE) && (!m_Active.s.FuncMove) && (m_Active.s.BattleFlag == eBattleChara.MAP) && (!SingletonMonoBehaviour<GlobalParam>.I.aiFunc))
              {
                // カーソルを直接向きにするシーケンス.
                SetPhase((int)ePhase.DIRECT_INIT);
                return true;
              }
            }
          }
          m_Battle.HpBarDrawAll();
          MBattle.NextChara(m_Active);
        }
        return true;
    }
    return false;
  }

  // 参照用リストにセットする.
  // Target:通常攻撃を受けた味方キャラ [Self::攻撃者] 参照攻撃を持つのでReferenceAttackList.
  void SetRefCharaList()
  {
    m_RefCharaList.Clear();

    if (m_Active == null) { return; }
    if (m_Active.s.HpNow <= 0) { return; }

    //カウンターアタック対象は、このRefのListに何も積まれていなければ、2体扱うのではなく、
    //ターゲット1体と扱えばよい. 理由はシーケンスでは一人のみ対象に取ると作られている為.
    if (_CheckRefChara(m_Active, m_Target))
    {
      lorriMex.RLib.AddEx<CharaInfo>(m_RefCharaList, m_Target);
    }
  }

  /// <summary>
  /// A tile can be counterattacked when the counterer either has long-range counter ability or has
  /// the tile in attack range, and the simple line check from ArrowHitCheckSimple also passes.
  /// </summary>
  bool _CheckRefChara_Arrow(CharaInfo pChara, int cx, int cy)
  {
    if ((!pChara.IsCounterLong()) && (!pChara.IsLenAtk(cx, cy))) { return false; }
    if (!pChara.ArrowHitCheckSimple(cx, cy)) { return false; }
    return true;
  }

  /// <summary>
  /// Decides whether pTarget can counter pActive. The target must be alive and allowed to counter
  /// this attacker. Its attack range data is refreshed first, then the attacker's base tile is
  /// tested and, for large sizes, the extra tiles listed below. Example: a 3x3 attacker at (5,5)
  /// that is out of reach at its base tile but reachable at (4,5) is countered.
  /// </summary>
  bool _CheckRefChara(CharaInfo pActive, CharaInfo pTarget)
  {
    if (pTarget == null) { return false; }
    if (pTarget.s.HpNow <= 0) { return false; }
    if (!pTarget.IsRefAtk(pActive)) { return false; }

    // Refreshes the target's attack range data so the IsLenAtk tests below use current positions
    // rather than values left over from earlier.
    pTarget.InitLenAtk();
    pTarget.SetLenAtk(false);

    int chara_size = pActive.GetParam(eCharaParam.CHARA_SIZE);

    bool result = false;

    if (_CheckRefChara_Arrow(pTarget, pActive.s.PosX, pActive.s.PosY)) { result = true; }

    // A 3x3 unit is checked on all eight tiles around its base tile. A 3x1 unit is checked only
    // one step left and right along X, and a 1x3 unit only one step along Y. Only these offsets
    // are tested.
    if (chara_size == (int)eCharaSize.S3x3)
    {
      if (!result) { if (_CheckRefChara_Arrow(pTarget, pActive.s.PosX + 1, pActive.s.PosY - 1)) { result = true; } }
      if (!result) { if (_CheckRefChara_Arrow(pTarget, pActive.s.PosX + 1, pActive.s.PosY    )) { result = true; } }
      if (!result) { if (_CheckRefChara_Arrow(pTarget, pActive.s.PosX + 1, pActive.s.PosY + 1)) { result = true; } }
      if (!result) { if (_CheckRefChara_Arrow(pTarget, pActive.s.PosX    , pActive.s.PosY - 1)) { result = true; } }
      if (!result) { if (_CheckRefChara_Arrow(pTarget, pActive.s.PosX    , pActive.s.PosY + 1)) { result = true; } }
      if (!result) { if (_CheckRefChara_Arrow(pTarget, pActive.s.PosX - 1, pActive.s.PosY - 1)) { result = true; } }
      if (!result) { if (_CheckRefChara_Arrow(pTarget, pActive.s.PosX - 1, pActive.s.PosY    )) { result = true; } }
      if (!result) { if (_CheckRefChara_Arrow(pTarget, pActive.s.PosX - 1, pActive.s.PosY + 1)) { result = true; } }
    }

    if (chara_size == (int)eCharaSize.S3x1)
    {
      if (!result) { if (_CheckRefChara_Arrow(pTarget, pActive.s.PosX + 1, pActive.s.PosY)) { result = true; } }
      if (!result) { if (_CheckRefChara_Arrow(pTarget, pActive.s.PosX - 1, pActive.s.PosY)) { result = true; } }
    }

    if (chara_size == (int)eCharaSize.S1x3)
    {
      if (!result) { if (_CheckRefChara_Arrow(pTarget, pActive.s.PosX, pActive.s.PosY + 1)) { result = true; } }
      if (!result) { if (_CheckRefChara_Arrow(pTarget, pActive.s.PosX, pActive.s.PosY - 1)) { result = true; } }
    }

    return result;
  }

  /// <summary>
  /// Animation event handler for melee hits. It plays the attacker's attack effect at the target's
  /// base position and zeroes m_WaitTime so ATK_ACT resolves on this frame.
  /// </summary>
  void OnHitEffect(int effect_id)
  {
    m_AtkEffect.LoadToPlay(m_Active.GetAttackEffect(), m_Target.Model.transform, Vector3.zero, m_Target.FindPosition(eEffecPos.BASE), 0, 0, 0, 0, 0, 0, 0, 0, 0);
    m_WaitTime = 0;
  }

  #endregion

  #region 能力解放

  /// <summary>
  /// Registers the power release handler, which runs only when BattleFunc is BOOST.
  /// </summary>
  void SceneAwake_Boost()
  {
    RegistPhase(null, null, PhaseUpdate_Boost, null);  
  }

  /// <summary>
  /// Flow: BOOST_INIT, BOOST_CAMERA, BOOST_MOTION, BOOST_EFFECT, BOOST_END. It does not enter the
  /// trap, death or level-up chain, and it ends by returning the same character to selection with
  /// action and movement restored.
  /// </summary>
  bool PhaseUpdate_Boost()
  {
    switch ((ePhase)GetPhase())
    {
      case ePhase.BOOST_INIT:
        {
          // 攻撃対象を実体化.
          m_Active = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara;

          m_SaveZoom = Scene_Battle_Behaviour.R.mapCamera.GetZoom();

          Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
          Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);
          Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_Active.s.PosX, m_Active.s.PosY);

          // Clears colorSetIgnore on every placed enemy and player, then sets it on the active
          // character further down, so only the releaser keeps the flag while the map colour is
          // disabled.
          for (int no0 = 0; no0 < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.EnemyList.Count; no0++)
          {
            CharaInfo chara = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.EnemyList[no0];
            if (chara == null) { continue; }
            if ((chara.s.PosX < 0) || (chara.s.PosY < 0)) { continue; }
            chara.colorSetIgnore = false;
          }

          for (int no0 = 0; no0 < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Count; no0++)
          {
            CharaInfo chara = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList[no0];
            if (chara == null) { continue; }
            if ((chara.s.PosX < 0) || (chara.s.PosY < 0)) { continue; }
            chara.colorSetIgnore = false;
          }

          m_UIMain.charaInfoL.EndAnimation();
          m_UIMain.charaInfoSub.EndAnimation();

          m_UIMain.battleInfo.EndAnimation();
          m_UIMain.orderList.EndAnimation();
          m_UIMain.beastPower.EndAnimation();

          // The name banner shows the fixed SKILL_626 label rather than a chosen skill.
          m_UIMain.skillName.SetAnimation(lorriMex.eUIAnimation.MOVE_UP_IN, lorriMex.eUIAnimation.MOVE_UP_OUT);
          m_UIMain.skillName.SetParam(SkillLabel.SKILL_626_OTHER_BERSERK);
          m_UIMain.skillName.StartAnimation();

          // 戦闘パラメータ初期化.
          m_Active.BattleParamReset();
          m_Active.s.WaitBonusFlag = false;
          m_Active.colorSetIgnore = true;

          if (m_Active.s.SubMpReco == 0)
          {
            m_Active.s.SubMpReco += DF.FUNC_MPR_SUB_BOOST;
          }

          // Movement is blocked during the release and set back to true in BOOST_END.
          m_Active.s.FuncMove = false;

          Scene_Battle_Behaviour.R.mapChip.AllDisable();
          m_Battle.SetMapColorEnable(false);

          // Zooms to the map's battle zoom from its DB row; m_SaveZoom holds the previous value
          // for restoring.
          MapData mapdata = ExcelDBController.GetData(SingletonMonoBehaviour<GlobalParam>.I.s.MapC);
          Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom(mapdata.ZoomSize[(int)eCamera.BATTLE], 0.5f, 0.05f);

          SetPhase((int)ePhase.BOOST_CAMERA);

          KeyAnnounceUpdate();
        }
        return true;

      // Waits for the camera and the map colour change, records the current animator state hash,
      // hides equipment, plays the effect and triggers the ARTS animation from the animation DB
      // row.
      case ePhase.BOOST_CAMERA:
        {
          // カメラ追跡待機.
          if (Scene_Battle_Behaviour.R.battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE)) { return true; }

          // マップが色変化中なら待つ.
          if (Scene_Battle_Behaviour.R.battle.IsColorBusy()) { return true; }

          // 状態回復アニメーション再生.
          UnityEngine.AnimatorStateInfo state_info = m_Active.Model.GetAnimatorStateInfo();
          m_AnimationHash = state_info.shortNameHash;

          m_Active.Model.SetEquipRendererEnable(false);

          // 弓（銃）のゲームオブジェクトが存在するならアクティブ状態にする.
          m_Active.ResetArrowTarget();

          m_Active.Model.SetEffectEventDelegate(null);
          m_Active.EffectPlay(EffectLabel.BTL_261_BERSERKER);

          AnimeType anime_info = ExcelDBController.GetData(AnimeTypeLabel.ARTS);
          int force_state_id = 0;

          m_Active.SetAnime(anime_info.AnimatorTrigger, force_state_id, anime_info.EventType);

          SetPhase((int)ePhase.BOOST_MOTION);
        }
        return true;

      // Keeps waiting while the animator is in a different state from the one recorded in
      // BOOST_CAMERA, or while that state's normalizedTime has reached 1. It continues only once
      // the recorded state is current again with normalizedTime below 1.
      case ePhase.BOOST_MOTION:
        {
          // 能力解放アニメーション待機.
          UnityEngine.AnimatorStateInfo state_info = m_Active.Model.GetAnimatorStateInfo();
          if ((state_info.shortNameHash != m_AnimationHash) || (state_info.normalizedTime >= 1.0f)) { return true; }

          // Marks the release as used and adds the berserker state with eTurnType.ALL.
          m_Active.s.Boost = true;

          m_Active.SetStateParam(StateLabel.OTH_BERSERKER, 0, 0, eTurnType.ALL, 1, null);

          // Deletes the five listed bad states outright, then clears all debuffs. The removal
          // popup appears only when RemoveDebuffStateAll reports that it removed something.
          m_Active.DelStateParam(StateLabel.BAD_SLOW);
          m_Active.DelStateParam(StateLabel.BAD_POISON);
          m_Active.DelStateParam(StateLabel.BAD_SILENCE);
          m_Active.DelStateParam(StateLabel.BAD_PARALYZE);
          m_Active.DelStateParam(StateLabel.BAD_DEAD_COUNT);

          if (m_Active.RemoveDebuffStateAll())
          {
            m_Active.SetDamageView(StateLabel.MES_DEBUFF_REMOVE, 0);
          }
          
          // HP is first capped just under the dying threshold, maxHp*DYING_PAR/100 in integer
          // math, then set to half of max. Example: maxHp 1000 with a threshold of 250 and HP 600
          // gives 249. The popup gets -(500-249) = -251, then HP is zeroed and 500 is added.
          int maxHp = m_Active.GetParam(eCharaParam.HP);
          if (m_Active.s.HpNow > maxHp * DF.DYING_PAR / 100)
          {
            m_Active.s.HpNow = (maxHp * DF.DYING_PAR / 100) - 1;
          }

          int variationHp = (maxHp >> 1) - m_Active.s.HpNow;
          m_Active.SetDamageView(StateLabel.VIEW_HP_HEAL, -variationHp, false, SystemTextLabel.NONE);
          m_Active.s.HpNow = 0;
          m_Active.AddHP(maxHp >> 1);

          SetPhase((int)ePhase.BOOST_EFFECT);
        }
        return true;

      // Waits for the heal popup, then restores zoom, map colour and HUD and hides the banner.
      case ePhase.BOOST_EFFECT:
        {
          if (m_Active.IsDamageView()) { return true; }

          // ズーム元に戻す.
          if (Scene_Battle_Behaviour.R.mapCamera.GetZoom() != m_SaveZoom)
          {
            Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom(m_SaveZoom, 0.5f, 0.05f);
          }

          m_Active.SetStatusIcon();

          m_Battle.SetMapColorEnable(true);

          m_UIMain.battleInfo.StartAnimation();
          m_UIMain.orderList.StartAnimation(false);
          if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetBeastPowerOpen()) { m_UIMain.beastPower.StartAnimation(); }

          m_UIMain.skillName.EndAnimation();

          SetPhase((int)ePhase.BOOST_END);
        }
        return true;

      // If the active character is null the turn passes on. Otherwise hate and cursor are
      // committed only when the character is placed on the map. FuncActv is cleared for
      // SetWaitBonus and then set again together with FuncMove, so the same character acts again.
      // A manual player goes to CharaSelect; an AI character goes to CharaAI with the key image
      // hidden.
      case ePhase.BOOST_END:
        {
          m_Active = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara;

          if (m_Active != null)
          {
            m_Active.s.FuncActv = false;
            m_Active.SetWaitBonus();

            if ((m_Active.s.PosX >= 0) && (m_Active.s.PosY >= 0) && (m_Active.s.BattleFlag == eBattleChara.MAP))
            {
              m_Active.AddHateParam(m_Active.TmpHateBase, m_Active.TmpHateAdd);
              m_Active.TmpHateBase = 0;
              m_Active.TmpHateAdd  = 0;

              SingletonMonoBehaviour<GlobalParam>.I.s.CslX = m_Active.s.PosX;
              SingletonMonoBehaviour<GlobalParam>.I.s.CslY = m_Active.s.PosY;
            }

            // 解除してマップを状態回復演出前の状態に戻す.
            Scene_Battle_Behaviour.R.mapCamera.SetAttach(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
            Seq.SetCslPos(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

            if (Scene_Battle_Behaviour.R.mapCamera.GetZoom() != m_SaveZoom)
            {
              Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom(m_SaveZoom, 0.5f, 0.05f);
            }

            // 行動可能状態にする.
            m_Active.s.FuncActv = true;
            m_Active.s.FuncMove = true;

            Scene_Battle_Behaviour.R.battle.AfterGatsuClearAll();

            SingletonMonoBehaviour<GlobalParam>.I.CreateBattleOrderList();
            Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();
            Scene_Battle_Behaviour.R.uiMain.InitializeOrderList(0);
            m_Battle.HpBarDrawAll();

            // AI.
            SingletonMonoBehaviour<GlobalParam>.I.aiFunc_ResultInfo = null;

            if (!m_Active.GetAIFunc())
            {
              Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaSelect);
            }
            else
            {
              //ブースト能力開放でAI誤作動対策.
              m_UIMain.charaInfoSub.SetKeyImageEnable(false);
              Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaAI);
            }
            return true;
          }
          m_Battle.HpBarDrawAll();
          MBattle.NextChara(m_Active);
        }
        return true;
    }
    return false;
  }

  #endregion

  #region イベント

  /// <summary>
  /// Registers the map event handler, which runs only when BattleFunc is EVENT.
  /// </summary>
  void SceneAwake_Event()
  {
    RegistPhase(null, null, PhaseUpdate_Event, null);  
  }

  /// <summary>
  /// Flow: EVENT_INIT starts the event script, EVENT_MAIN waits for ScpManager to finish, and
  /// EVENT_END routes the turn like the other end phases. There is no trap, death or level-up
  /// chain.
  /// </summary>
  bool PhaseUpdate_Event()
  {
    switch ((ePhase)GetPhase())
    {
      case ePhase.EVENT_INIT:
        {
          // 攻撃対象を実体化.
          m_Active      = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara;
          m_TargetEvent = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleTargetEventInfo;

          // The event label must resolve to a DB row, and m_TargetEvent must be non-null, for the
          // script label to be read.
          MapEvent mapEvent = ExcelDBController.GetData(m_TargetEvent.label);

          m_SaveZoom = Scene_Battle_Behaviour.R.mapCamera.GetZoom();

          Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
          Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);

          // 戦闘パラメータ初期化.
          m_Active.BattleParamReset();
          m_Active.s.WaitBonusFlag = false;

          if (m_Active.s.SubMpReco == 0)
          {
            m_Active.s.SubMpReco += DF.FUNC_MPR_SUB_EVENT;
          }

          m_Active.s.Direct = m_Active.GetLookDirect(m_TargetEvent);
          m_Active.SetAnimationLookPos(m_TargetEvent.x, m_TargetEvent.y, 0.25f);

          // イベント実行.
          SingletonMonoBehaviour<GlobalParam>.I.ScpEndFunc = eScpEnd.NONE;
          SingletonMonoBehaviour<ScpManager>.I.SetData(mapEvent.ScpLabel);

          SetPhase((int)ePhase.EVENT_MAIN);
        }
        return true;

      case ePhase.EVENT_MAIN:
        {
          if (SingletonMonoBehaviour<ScpManager>.I.isEnable()) { return true; }

          // ズーム元に戻す.
          if (Scene_Battle_Behaviour.R.mapCamera.GetZoom() != m_SaveZoom)
          {
            Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom(m_SaveZoom, 0.5f, 0.05f);
          }

          // The cursor first moves to the event tile. EVENT_END then replaces it with the active
          // character's position when that character is placed.
          SingletonMonoBehaviour<GlobalParam>.I.s.CslX = m_TargetEvent.x;
          SingletonMonoBehaviour<GlobalParam>.I.s.CslY = m_TargetEvent.y;
          Scene_Battle_Behaviour.R.mapCamera.SetAttach(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

          SetPhase((int)ePhase.EVENT_END);
        }
        return true;

      case ePhase.EVENT_END:
        {
          m_Active = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara;

          // ターゲット実体化.
          if (m_Active != null)
          {
            m_Active.s.FuncActv = false;
            m_Active.SetWaitBonus();

            if ((m_Active.s.PosX >= 0) && (m_Active.s.PosY >= 0))
            {
              SingletonMonoBehaviour<GlobalParam>.I.s.CslX = m_Active.s.PosX;
              SingletonMonoBehaviour<GlobalParam>.I.s.CslY = m_Active.s.PosY;
            }

            Scene_Battle_Behaviour.R.mapCamera.SetAttach(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
            Seq.SetCslPos(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

            if (Scene_Battle_Behaviour.R.mapCamera.GetZoom() != m_SaveZoom)
            {
              Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom(m_SaveZoom, 0.5f, 0.05f);
            }

            if(m_Active.IsState(StateLabel.BAD_PARALYZE))
            {
              m_Active.s.FuncMove = false;
            }

            if(m_Active.s.HpNow <= 0)
            {
              m_Active.s.FuncMove = false;
            }

            SingletonMonoBehaviour<GlobalParam>.I.CreateBattleOrderList();
            Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();
            Scene_Battle_Behaviour.R.uiMain.InitializeOrderList(0);

            // AI.
            if (m_Active.GetAIFunc())
            {
              Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaAIFunc);
              return true;
            }
            else
            {
              // 移動するなら移動シーケンスに行く.
              if ((m_Active.s.FuncMove) && (!MBattle.EndCheck(false)))
              {
                // Unlike the attack, item and skill ends, this branch re-attaches the camera and
                // cursor to the character and does not save back coordinates before CharaSelect.
                Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_Active.s.PosX, m_Active.s.PosY);
                Seq.SetCslPos(m_Active.s.PosX, m_Active.s.PosY);

                Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaSelect);
                return true;
              }

              // 移動無し.味方キャラで自動選択がオフならコマンド前シーケンスに行く.

              // NPCは何の処理もせず移動もしないなら終わり.
              if ((m_Active.s.UType == eUType.PLAYE) && (!m_Active.s.FuncMove) && (m_Active.s.BattleFlag == eBattleChara.MAP) && (!SingletonMonoBehaviour<GlobalParam>.I.aiFunc))
              {
                // カーソルを直接向きにするシーケンス.
                SetPhase((int)ePhase.DIRECT_INIT);
                return true;
              }
            }
          }
          MBattle.NextChara(m_Active);
        }
        return true;
    }
    return false;
  }

  #endregion
  
  #region アイテム

  /// <summary>
  /// Registers the item handler, which runs only when BattleFunc is ITEM.
  /// </summary>
  void SceneAwake_Item()
  {
    RegistPhase(null, null, PhaseUpdate_Item, null);  
  }

  /// <summary>
  /// Flow: ITEM_INIT, ITEM_MAIN (starts the effect with OnEffectDamageItem), ITEM_EFT, then the
  /// trap chain, ITEM_REF_INIT and ITEM_END. The key item leaves ITEM_EFT for SEARCH_INIT instead.
  /// </summary>
  bool PhaseUpdate_Item()
  {
    switch ((ePhase)GetPhase())
    {
      case ePhase.ITEM_INIT:
        {
          m_Active      = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara;
          m_ActiveLabel = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleActiveItem;
          m_ItemFunc    = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetItemFunc(m_ActiveLabel, m_Active);

          m_AddBPParam = 0;

          // 移動対象キャラ.
          lorriMex.SingletonMonoBehaviour<GlobalParam>.I.SetTargetCharaList();

          // 実行対象キャラ.
          m_TargetMapList.Clear();
          for (int no0 = 0; no0 < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleTargetCharaList.Count; no0++)
          {
            CharaInfo pChara = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleTargetCharaList[no0];

            MapInfo pMap = m_Battle.GetMapData(pChara.s.PosX, pChara.s.PosY);
            if (!m_TargetMapList.Contains(pMap))
            {
              lorriMex.RLib.AddEx<MapInfo>(m_TargetMapList, pMap);
            }
          }

          m_SaveZoom = Scene_Battle_Behaviour.R.mapCamera.GetZoom();

          Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
          Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);

          // シンプル演出モードチェック.
          bool bIsSimpleMode = false;
          if (StaticParam.GetOption(OptionLabel.OPTION_SKILL_TYPE) == 1) { bIsSimpleMode = true; }
          if ((StaticParam.GetOption(OptionLabel.OPTION_SKILL_TYPE) == 2) && (m_Active.s.UType == eUType.ENEMY)) { bIsSimpleMode = true; }

          if (!bIsSimpleMode)
          {
            Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_Active.s.PosX, m_Active.s.PosY);
          }

          for (int no0 = 0; no0 < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.EnemyList.Count; no0++)
          {
            CharaInfo chara = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.EnemyList[no0];
            if (chara == null) { continue; }
            if ((chara.s.PosX < 0) || (chara.s.PosY < 0)) { continue; }
            chara.colorSetIgnore = false;
          }

          for (int no0 = 0; no0 < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Count; no0++)
          {
            CharaInfo chara = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList[no0];
            if (chara == null) { continue; }
            if ((chara.s.PosX < 0) || (chara.s.PosY < 0)) { continue; }
            chara.colorSetIgnore = false;
          }

          m_UIMain.charaInfoL.EndAnimation();
          m_UIMain.charaInfoSub.EndAnimation();

          m_UIMain.battleInfo.EndAnimation();
          m_UIMain.orderList.EndAnimation();
          m_UIMain.beastPower.EndAnimation();

          m_UIMain.skillName.SetAnimation(lorriMex.eUIAnimation.MOVE_UP_IN, lorriMex.eUIAnimation.MOVE_UP_OUT);
          m_UIMain.skillName.SetParam(m_ActiveLabel);
          m_UIMain.skillName.StartAnimation();

          // 戦闘パラメータ初期化.
          m_Active.BattleParamReset();
          m_Active.s.WaitBonusFlag = false;
          m_Active.colorSetIgnore = true;

          // カーソル位置とキャラがいる位置が違うならキャラの方向をカーソル位置に合わせる.
          if ((m_Active.s.PosX != SingletonMonoBehaviour<GlobalParam>.I.s.CslX) || (m_Active.s.PosY != SingletonMonoBehaviour<GlobalParam>.I.s.CslY))
          {
            m_Active.s.Direct = m_Active.GetLookDirect(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
            m_Active.SetAnimationLookPos(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY, 0.25f);
          }

          // MP回復スキルのため消費MP削除.
          if (m_Active.s.SubMpReco == 0)
          {
            m_Active.s.SubMpReco += DF.FUNC_MPR_SUB_ITEM;
          }

          // 実戦闘準備.
          m_ItemFunc.SetSimpleMode(bIsSimpleMode);
          
          //SetUseItemの前にアイテムを消していないと、SetUseItem側で在庫チェックに引っかかり数値が1で止まらない不具合.
          SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_ActiveLabel, -1);

          // BP加算.
          if (m_Active.s.UType == eUType.PLAYE)
          {
            m_AddBPParam += 5;
          }

          m_Active.AfterGatsu();

          eTargetType target_type = m_ItemFunc.GetDB().TargetType;

          // For these target types an enemy that is hit wakes its group, as the normal attack
          // does.
          bool bIsTargetGroup = false;
          if (target_type == eTargetType.E	 ) { bIsTargetGroup = true; }
          if (target_type == eTargetType.P1  ) { bIsTargetGroup = true; }
          if (target_type == eTargetType.P2  ) { bIsTargetGroup = true; }
          if (target_type == eTargetType.M	 ) { bIsTargetGroup = true; }
          if (target_type == eTargetType.ALL ) { bIsTargetGroup = true; }

          // Every item target has guts blocked, whereas skills take this from the DB GutsFlag.
          for (int no0 = 0; no0 < m_TargetMapList.Count; no0++)
          {
            CharaInfo pChara = m_TargetMapList[no0].GetCharaInfo();
            if (pChara != null)
            {
              pChara.BattleParamReset();
              pChara.colorSetIgnore = true;

              if (bIsTargetGroup)
              {
                if ((pChara.s.UType == eUType.ENEMY) && (pChara.s.UType != m_Active.s.UType))
                {
                  pChara.SetGroupActive();
                }
              }
              pChara.AfterGatsu();
              pChara.BlockGatsu = true;
            }
          }
          
          // Hit is rolled once per tile before any animation plays. Empty tiles keep HitFlag
          // false, and the damage callbacks later read the stored flag.
          for (int no0 = 0; no0 < m_TargetMapList.Count; no0++)
          {
            m_TargetMapList[no0].HitFlag = false;
            CharaInfo pChara = m_TargetMapList[no0].GetCharaInfo();
            if (pChara != null)
            {
              pChara.pDmgSrc = m_Active;

              int target_hit = MBattle.GetHitItem(m_Active, pChara, m_ActiveLabel);

              bool bIsHit = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.PercentCheck(m_Active, pChara, target_hit, "命中チェック[" + no0 + "]");

              m_TargetMapList[no0].HitFlag = bIsHit;
            }
          }

          Scene_Battle_Behaviour.R.mapChip.InitializeParam();
          Scene_Battle_Behaviour.R.mapChip.UpdateParam();

          SetPhase((int)ePhase.ITEM_MAIN);

          KeyAnnounceUpdate();
        }
        return true;

      // Waits for the camera and the map colour, then starts the effect manager on the scene
      // behaviour with only a damage callback. The effect is aimed at the cursor tile.
      case ePhase.ITEM_MAIN:
        {
          // カメラ追跡待機.
          if (m_Battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE)) { return true; }

          // マップが色変化中なら待つ.
          if (m_Battle.IsColorBusy()) { return true; }

          // 実行対象位置取得.
          MapInfo pHitMap = m_Battle.GetMapData(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

          // Recomputed from the same option as in ITEM_INIT, so the effect manager gets the same
          // value passed to the item function.
          bool bIsSimpleMode = false;
          if (StaticParam.GetOption(OptionLabel.OPTION_SKILL_TYPE) == 1) { bIsSimpleMode = true; }
          if ((StaticParam.GetOption(OptionLabel.OPTION_SKILL_TYPE) == 2) && (m_Active.s.UType == eUType.ENEMY)) { bIsSimpleMode = true; }

          MonoBehaviour mono = Scene_Battle_Behaviour.R;
          mono.StartCoroutine(m_EffectManager.SetParam(
                                        m_ActiveLabel,
                                        m_Active, pHitMap, m_TargetMapList,
                                        null,
                                        OnEffectDamageItem,
                                        null,
                                        bIsSimpleMode));

          // Aims the arrow at the cursor tile.
          m_Active.SetArrowTarget(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY, false);
          
          SetPhase((int)ePhase.ITEM_EFT);
        }
        return true;

      case ePhase.ITEM_EFT:
        {
          // 演出終了待機.
          if (m_EffectManager.IsBusy()) { return true; }

          // The key item hands over to the search flow. It points the search at the object under
          // the cursor and sets the unlock flag, which makes SEARCH_INIT keep the zoom saved here
          // and SEARCH_OPEN_INIT skip the trap.
          if(m_ActiveLabel == ItemLabel.ITEM_035_KEY_01)
          {
            //鍵開けアイテムならスキルではないのでスキルのバフ解除は行わない.
            SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara = m_Active;
            SingletonMonoBehaviour<GlobalParam>.I.BattleTargetCharaList.Clear();
            SingletonMonoBehaviour<GlobalParam>.I.BattleTargetObjectInfo = m_Battle.GetMapObject(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
            SingletonMonoBehaviour<GlobalParam>.I.BattleTargetObjectUnLock = true; //鍵開け演出が具体化.

            SingletonMonoBehaviour<GlobalParam>.I.BattleTargetEventInfo = null;

            m_Active.SetAnime(eAnimatorTrigger.TriggerAnimChange);

            m_Battle.AfterGatsuClearAll();
            m_Battle.DamageSrcClearAll();
            
            m_UIMain.skillName.EndAnimation();
            SetPhase((int)ePhase.SEARCH_INIT);
            return true;
          }

          m_Active.SetAnimationLookDirect(m_Active.s.Direct);
          m_Active.SetAnime(eAnimatorTrigger.TriggerAnimChange);

          // 射線マテリアル無効化.
          Scene_Battle_Behaviour.R.mapChip.AllDisable();
          Scene_Battle_Behaviour.R.mapCamera.ResetAttach();

          // バフ解除判定.
          bool bIsPhysical = ((m_ItemFunc.GetDB().SkillType == SkillTypeLabel.PHYSICE) || (m_ItemFunc.GetDB().SkillType == SkillTypeLabel.MULTIHIT));
          bool bIsMagic    = ((m_ItemFunc.GetDB().SkillType == SkillTypeLabel.MAGIC));

          if (bIsPhysical)
          {
            if (m_Active.IsState(StateLabel.BUF_POWER_CHARGE1))
            {
              m_Active.SubStateTurn(StateLabel.BUF_POWER_CHARGE1);
            }
            if (m_Active.IsState(StateLabel.BUF_POWER_CHARGE2))
            {
              m_Active.SubStateTurn(StateLabel.BUF_POWER_CHARGE2);
            }
          }

          if (bIsMagic)
          {
            if (m_Active.IsState(StateLabel.BUF_MAGIC_CHARGE1))
            {
              m_Active.SubStateTurn(StateLabel.BUF_MAGIC_CHARGE1);
            }
            if (m_Active.IsState(StateLabel.BUF_MAGIC_CHARGE2))
            {
              m_Active.SubStateTurn(StateLabel.BUF_MAGIC_CHARGE2);
            }
          }

          if (m_Active.IsState(StateLabel.BUF_HIDE))
          {
            m_Active.DelStateParam(StateLabel.BUF_HIDE);
          }
          
          for (int no0 = 0; no0 < m_TargetMapList.Count; no0++)
          {
            CharaInfo pChara = m_TargetMapList[no0].GetCharaInfo();
            if (pChara != null)
            {
              pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange);

              // Perfect defense of the matching kind loses one charge only on targets whose tile
              // recorded a hit, and is removed at zero.
              if (m_TargetMapList[no0].HitFlag)
              {
                if (bIsPhysical)
                {
                  if (pChara.IsState(StateLabel.BUF_PERFECT_DEF_PYH))
                  {
                    pChara.SubStateParam(StateLabel.BUF_PERFECT_DEF_PYH, 1);
                    if (pChara.GetStateParamA(StateLabel.BUF_PERFECT_DEF_PYH) <= 0)
                    {
                       pChara.DelStateParam(StateLabel.BUF_PERFECT_DEF_PYH);
                    }
                  }
                }

                if (bIsMagic)
                {
                  if (pChara.IsState(StateLabel.BUF_PERFECT_DEF_MAG))
                  {
                    pChara.SubStateParam(StateLabel.BUF_PERFECT_DEF_MAG, 1);
                    if (pChara.GetStateParamA(StateLabel.BUF_PERFECT_DEF_MAG) <= 0)
                    {
                       pChara.DelStateParam(StateLabel.BUF_PERFECT_DEF_MAG);
                    }
                  }
                }
              }
              pChara.SetStatusIcon();
            }
          }

          m_Active.SetStatusIcon();

          // 経験値.
          if (m_Active.s.UType == eUType.PLAYE)
          {
            m_Active.TmpExp = 0;

            bool bIsNegative = ExcelDBController.GetData(m_ItemFunc.GetDB().SkillType).Negative;

            if (!bIsNegative)
            {
              Stage stage = ExcelDBController.GetData(SingletonMonoBehaviour<GlobalParam>.I.s.StageNow);
              m_Active.TmpExp += m_Active.GetBuffExp(stage.Lv);
            }
            else
            {
              for (int no0 = 0; no0 < m_TargetMapList.Count; no0++)
              {
                CharaInfo pChara = m_TargetMapList[no0].GetCharaInfo();
                if (pChara != null)
                {
                  if (m_TargetMapList[no0].HitFlag)
                  {
                    if (pChara.s.UType != m_Active.s.UType)
                    {
                      m_Active.TmpExp += m_Active.GetExp(pChara, (pChara.s.HpNow <= 0));
                    }
                  }
                }
              }
            }

            SingletonMonoBehaviour<GlobalParam>.I.s.StageBonusJp += 10 + m_Active.GetJpRankPoint();
          }

          Scene_Battle_Behaviour.R.mapChip.InitializeParam();
          Scene_Battle_Behaviour.R.mapChip.UpdateParam();

          m_Battle.HpBarDrawAll();

          // -1 makes the first ITEM_REF_INIT visit run its one-time setup.
          m_RefCharaNo = -1;
          m_DeadNext = ePhase.ITEM_REF_INIT;
          SetPhase((int)ePhase.TRAP_INIT4);
        }
        return true;

      // Items never produce counterattacks: the first visit clears m_RefCharaList, so the Count
      // test sends the flow straight to ITEM_END. The colour-busy wait still guards against
      // starting while character colours are changing.
      case ePhase.ITEM_REF_INIT:
        {
          // マップが色変化中なら待つ.
          // マップキャラの色を変化させている状態だと、
          // 色が変化した状態で参照用のシーケンスを開始させてしまいバグる.
          if (m_Battle.IsColorBusy()) { return true; }
          
          if (m_RefCharaNo == -1)
          {
            m_Active.AddHateParam(m_Active.TmpHateBase, m_Active.TmpHateAdd);
            m_Active.TmpHateBase = 0;
            m_Active.TmpHateAdd  = 0;

            m_Battle.AfterGatsuClearAll();
            m_Battle.DamageSrcClearAll();

            m_UIMain.battleInfo.StartAnimation();
            m_UIMain.orderList.StartAnimation(false);
            if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetBeastPowerOpen()) { m_UIMain.beastPower.StartAnimation(); }

            m_UIMain.skillName.EndAnimation();

            m_Battle.HpBarDrawAll();
            m_RefCharaList.Clear();
            m_RefCharaNo = 0;
          }
          else
          {
            m_RefCharaNo++;
          }

          if (m_RefCharaNo >= m_RefCharaList.Count)
          {
            SetPhase((int)ePhase.ITEM_END);
            return true;
          }

          m_RefActive = m_RefCharaList[m_RefCharaNo];
          m_RefTarget = m_Active;

          SetPhase((int)ePhase.REF_INIT);
        }
        return true;
      
      // Like ATK_END, but it recomputes distances for every target tile's character. It also
      // applies the OTH_MORTALCHAIN rule for manual characters: a living character whose state
      // param is exactly 1 has it decremented and gets action and movement back.
      case ePhase.ITEM_END:
        {
          m_Battle.DamageSrcClearAll();
          m_Battle.FuncGatsuFlagClearAll();

          m_Active = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara;

          // ターゲット実体化.
          if (m_Active != null)
          {
            m_Active.s.FuncActv = false;
            m_Active.SetWaitBonus();

            // 相手から見た自分自身の状態が変わった状態で固定されてしまう対策で、
            // 参照用のシーケンスのあとには必ず再度距離を求めなおす処理を走らせておく.
            m_Active.InitLenAll();
            for (int no0 = 0; no0 < m_TargetMapList.Count; no0++)
            {
              CharaInfo pChara = m_TargetMapList[no0].GetCharaInfo();
              if (pChara != null)
              {
                pChara.InitLenAll();
              }
            }

            if ((m_Active.s.PosX >= 0) && (m_Active.s.PosY >= 0))
            {
              SingletonMonoBehaviour<GlobalParam>.I.s.CslX = m_Active.s.PosX;
              SingletonMonoBehaviour<GlobalParam>.I.s.CslY = m_Active.s.PosY;
            }

            Scene_Battle_Behaviour.R.battle.SetZoc();
            Scene_Battle_Behaviour.R.mapCamera.SetAttach(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
            Seq.SetCslPos(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

            if (Scene_Battle_Behaviour.R.mapCamera.GetZoom() != m_SaveZoom)
            {
              Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom(m_SaveZoom, 0.5f, 0.05f);
            }

            if(m_Active.IsState(StateLabel.BAD_PARALYZE))
            {
              m_Active.s.FuncMove = false;
            }

            if(m_Active.s.HpNow <= 0)
            {
              m_Active.s.FuncMove = false;
            }

            SingletonMonoBehaviour<GlobalParam>.I.CreateBattleOrderList();
            Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();
            Scene_Battle_Behaviour.R.uiMain.InitializeOrderList(0);

            // AI.
            if (m_Active.GetAIFunc())
            {
              Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaAIFunc);
              return true;
            }
            else
            {
              // 異常で残っているなら不屈の誓いて立ち続ける.
              if ((m_Active.s.HpNow > 0) && (m_Active.IsState(StateLabel.OTH_MORTALCHAIN)) && (m_Active.GetStateParamA(StateLabel.OTH_MORTALCHAIN) == 1))
              {
                m_Active.SubStateParam(StateLabel.OTH_MORTALCHAIN, 1);

                // 行動可能状態にする.
                m_Active.s.FuncActv = true;
                m_Active.s.FuncMove = true;
              }

              // 移動するなら移動シーケンスに行く.
              if ((m_Active.s.FuncMove) && (!MBattle.EndCheck(false)))
              {
                // 行動開始時点ではマップに配置してないので、実際に移動するときにのみ座標を保存する.
                m_Active.s.BackX = m_Active.s.PosX;
                m_Active.s.BackY = m_Active.s.PosY;
                Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaSelect);
                return true;
              }

              // 移動無し.味方キャラで自動選択がオフならコマンド前シーケンスに行く.

              // NPCは何の処理もせず移動もしないなら終わり.
              if ((m_Active.s.UType == eUType.PLAYE) && (!m_Active.s.FuncMove) && (m_Active.s.BattleFlag == eBattleChara.MAP) && (!SingletonMonoBehaviour<GlobalParam>.I.aiFunc))
              {
                // カーソルを直接向きにするシーケンス.
                SetPhase((int)ePhase.DIRECT_INIT);
                return true;
              }
            }
          }
          m_Battle.HpBarDrawAll();
          MBattle.NextChara(m_Active);
        }
        return true;
    }
    return false;
  }

  /// <summary>
  /// Effect manager callback for one hit on one tile. A negative index is clamped to 0, and the
  /// callback waits out the delay in frames. Damage is copied into fresh objects so later changes
  /// do not touch GetDamageItem's arrays. It runs _SetDamageItem to completion, then applies the
  /// item's effect to the tile or character.
  /// </summary>
  public IEnumerator OnEffectDamageItem(float delay, int target_no)
  {
    if (target_no < 0) { target_no = 0; }

    while (delay > 0)
    {
      delay -= Time.deltaTime;
      yield return null;
    }

    CharaInfo pTarget = m_TargetMapList[target_no].GetCharaInfo();

    DamageInfo[] damage_info0 = MBattle.GetDamageItem(m_Active, pTarget, m_ActiveLabel);
    DamageInfo[] damage_info  = new DamageInfo[2];
    for (int no1 = 0; no1 < 2; no1++)
    {
      damage_info[no1] = new DamageInfo();
      damage_info[no1].Copy(damage_info0[no1]);
    }
    
    // ダメージ.
    Coroutine coroutine1 = Scene_Battle_Behaviour.R.StartCoroutine(
      _SetDamageItem(m_TargetMapList[target_no], damage_info));
    yield return coroutine1;

    MapInfo pTargetMap = m_Battle.GetMapData(pTarget.s.PosX, pTarget.s.PosY);

    // スキルの効果.
    if (pTarget != null)
    {
      if (m_ItemFunc.GetType_TargetToGround())
      {
        Coroutine coroutine3 = Scene_Battle_Behaviour.R.StartCoroutine(m_ItemFunc.SetSkillParam(m_Active, pTargetMap, damage_info));
        yield return coroutine3;
      }
      else
      {
        Coroutine coroutine2 = Scene_Battle_Behaviour.R.StartCoroutine(m_ItemFunc.SetSkillParam(m_Active, pTarget, pTargetMap.HitFlag, damage_info));
        yield return coroutine2;

        // If the effect moved the character, the list entry is replaced with its new tile, so
        // later reads such as ITEM_EFT and ITEM_END see where it now stands.
        if ((pTargetMap.x != pTarget.s.PosX) || (pTargetMap.y != pTarget.s.PosY))
        {
          MapInfo pNewTargetMap = m_Battle.GetMapData(pTarget.s.PosX, pTarget.s.PosY);
          m_TargetMapList[target_no] = pNewTargetMap;
        }
      }
    }
  }

  /// <summary>
  /// Pays out pending BP first, so an item with no character on the tile still grants it. It sets
  /// hate base from the item DB; on a miss it shows MISS and may run Sode. It returns early when
  /// both slots are empty or the item skips damage, otherwise runs DamageMath without critical or
  /// guard and applies each slot to HP or MP by target type.
  /// </summary>
  public IEnumerator _SetDamageItem(MapInfo pTargetMap, DamageInfo[] damage_info)
  {
    if ((m_Active.s.UType == eUType.PLAYE) && (m_AddBPParam > 0))
    {
      SingletonMonoBehaviour<GlobalParam>.I.GetBeastPower(m_AddBPParam);
      m_UIMain.beastPower.EffectMove(m_Active, m_UIMain.effectParent.transform, m_AddBPParam);
      m_AddBPParam = 0;
    }

    CharaInfo pTarget = pTargetMap.GetCharaInfo();
    if (pTarget == null) { yield break; }
    
    //ヘイト上昇設定は、相手が地形の場合でもmapDataTargetを基準に加算考慮する.
    m_Active.TmpHateBase = m_ItemFunc.GetDB().Hate;

    if (!pTargetMap.HitFlag)
    {
      pTarget.SetDamageView(StateLabel.VIEW_MISS, 0);

      if (pTarget.SodeCheck(m_Active) != null)
      {
        pTarget.Sode(m_Active);
      }

      yield break;
    }
    if ((damage_info[0].IsDamageNone()) && (damage_info[1].IsDamageNone())) { yield break; }

    if (m_ItemFunc.GetType_DamageFuncSkip()) { yield break; }

    bool isCritical = false;
    bool isGuard    = false;

    bool bIsElementVaild;
    bool physicalrate_damage;
    damage_info = MBattle.DamageMath(m_Active, pTarget, isCritical, isGuard, damage_info, out bIsElementVaild, out physicalrate_damage);

    if (!damage_info[0].IsDamageNone())
    {
      m_Active.TmpHateAdd += Mathf.Abs(damage_info[0].damage);
    }

    if (!damage_info[1].IsDamageNone())
    {
      m_Active.TmpHateAdd += Mathf.Abs(damage_info[1].damage);
    }
    
    eCharaParam regi_type = m_Active.GetItemRegiType(m_ActiveLabel);
    SystemTextLabel add_regi = pTarget.GetAddRegiLabel(regi_type);

    int total_damage = 0;
    for (int no0 = 0; no0 < 2; no0++)
    {
      if (!damage_info[no0].IsDamageNone())
      {
        if (damage_info[no0].targetType == eDamageTarget.HP)
        {
          pTarget.SetDamageView(StateLabel.VIEW_HP_DAMAGE, damage_info[no0].damage, physicalrate_damage, add_regi);
          pTarget.AddHP(-damage_info[no0].damage);
        }
        if (damage_info[no0].targetType == eDamageTarget.MP)
        {
          pTarget.SetDamageView(StateLabel.VIEW_MP_DAMAGE, damage_info[no0].damage, physicalrate_damage, add_regi);
          pTarget.AddMP(-damage_info[no0].damage);
        }

         // ミッション ダメージ記録.
        SingletonMonoBehaviour<GlobalParam>.I.Trophy_SetBattleDamage(m_Active, damage_info[no0].damage);

        if (damage_info[no0].damage > 0) { total_damage += damage_info[no0].damage; }
      }
    }
  }

  #endregion

  #region 宝箱

  /// <summary>
  /// Row count is the number of items plus one when there is money. Height is SEARCH_LIST_H plus
  /// one LIST_ITEM_H per row, capped at SEARCH_LIST_MAX_H. Example: money and 3 items give 4 rows.
  /// </summary>
  void InitializeSearchDropList()
  {
    SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlayJingle(3);

    int listNum = m_SearchItemList.Count;
    if (m_SearchMoney > 0) { listNum++; }
    
    float h = DF.SEARCH_LIST_H + (listNum * DF.LIST_ITEM_H);
    if (h > DF.SEARCH_LIST_MAX_H) { h = DF.SEARCH_LIST_MAX_H; }
    m_UIMain.dropList.SetWindowHeight(h);
    
    m_UIMain.dropList.Setup(listNum, OnSearchDropListUpdate, true);
    m_UIMain.dropList.SetWindowText(SystemTextLabel.TXT_DIALOG_NAME_DROP);
    m_UIMain.dropList.SetAnimation(lorriMex.eUIAnimation.SCALE_IN, lorriMex.eUIAnimation.SCALE_OUT);
    m_UIMain.dropList.StartAnimation();
  }

  /// <summary>
  /// Fills one drop-list row. With money, row 0 shows money and row n shows item n-1; without
  /// money, row n shows item n. An out-of-range index leaves the row blank. If an entry sets more
  /// than one kind, the later block's name and icon win. The count turns red when owned plus gained
  /// reaches the carry maximum.
  /// </summary>
  void OnSearchDropListUpdate(int _index, int _selectPos, Component _item)
  {
    var item = _item as UIScrollList_ChildBase;
    item.AllDisable();

    if ((m_SearchMoney > 0) && (_index == 0))
    {
      WrappingText.SetTextEx(item.txtName, m_SearchMoney.ToString("N0") + DF.LIST_MONEY_G, true);
      WrappingText.SetColor(item.txtName, SetColorLabel.COLOR_TXT_BASE);
      WrappingImage.SetIcon(item.iconImage, BaseIconLabel.COMMON_MONEY);
      return;
    }

    int itemNo = _index - 1;
    if (m_SearchMoney <= 0) { itemNo = _index; }
    if ((m_SearchItemList.Count <= 0) || (itemNo < 0) || (itemNo >= m_SearchItemList.Count)) { return; }

    var drop = m_SearchItemList[itemNo];

    if (drop.item != ItemLabel.NONE)
    {
      var itemData = ExcelDBController.GetData(drop.item);

      WrappingText.SetLanguageText(item.txtName, itemData.ItemName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(drop, SetColorLabel.COLOR_TXT_BASE), true);
      WrappingImage.SetIcon(item.iconImage, itemData.IconName);
    }

    if (drop.equip != EquipLabel.NONE)
    {
      var equipData = ExcelDBController.GetData(drop.equip);

      WrappingText.SetLanguageText(item.txtName, equipData.EquipName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(drop, SetColorLabel.COLOR_TXT_BASE), true);
      WrappingImage.SetIcon(item.iconImage, equipData.IconName[0]);
    }

    if (drop.rune != RuneLabel.NONE)
    {
      var runeData = ExcelDBController.GetData(drop.rune);

      WrappingText.SetLanguageText(item.txtName, runeData.RuneName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(drop, SetColorLabel.COLOR_TXT_BASE), true);
      WrappingImage.SetIcon(item.iconImage, runeData.IconName);
    }

    int num = SingletonMonoBehaviour<GlobalParam>.I.GetHaveNum(drop);
    int max = SingletonMonoBehaviour<GlobalParam>.I.GetHaveMax(drop);

    var activeColor = SetColorLabel.COLOR_TXT_BASE;
    if (num + drop.num6 >= max) { activeColor = SetColorLabel.COLOR_TXT_RED; }

    WrappingText.SetNum(item.object01TxtNum, drop.num6, activeColor);
  }

  /// <summary>
  /// Registers the search handler. It runs for BattleFunc SEARCH and after the key item or unlock
  /// skills.
  /// </summary>
  void SceneAwake_Search()
  {
    RegistPhase(null, null, PhaseUpdate_Search, null);  
  }

  /// <summary>
  /// Flow: SEARCH_INIT, SEARCH_OPEN_INIT, an optional SEARCH_EFT trap, SEARCH_OPEN,
  /// SEARCH_OPEN_WAIT, SEARCH_OPEN_EFT and SEARCH_LIST, then the trap chain and SEARCH_END. A
  /// searcher killed by the chest trap goes straight to SEARCH_END, skipping the list and the
  /// chain.
  /// </summary>
  bool PhaseUpdate_Search()
  {
    switch ((ePhase)GetPhase())
    {
      case ePhase.SEARCH_INIT:
        {
          m_Active       = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara;
          m_TargetObject = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleTargetObjectInfo;

          MapObject mapObjectInfo = ExcelDBController.GetData(m_TargetObject.label);

          m_SearchMoney = mapObjectInfo.Mony;

          // Up to three entries are built from the object's DB row, one each for item, equipment
          // and rune, and each only when its label is set and its count is above zero.
          m_SearchItemList.Clear();
          if ((mapObjectInfo.TreasureItem != ItemLabel.NONE) && (mapObjectInfo.TreasureItemNum > 0))
          {
            lorriMex.RLib.AddEx<ItemInfo>(m_SearchItemList, new ItemInfo(mapObjectInfo.TreasureItem, mapObjectInfo.TreasureItemNum));
          }

          if ((mapObjectInfo.TreasureEquip != EquipLabel.NONE) && (mapObjectInfo.TreasureEquipNum > 0))
          {
            lorriMex.RLib.AddEx<ItemInfo>(m_SearchItemList, new ItemInfo(mapObjectInfo.TreasureEquip, mapObjectInfo.TreasureEquipNum));
          }

          if((mapObjectInfo.TreasureRune != RuneLabel.NONE) && (mapObjectInfo.TreasureRuneNum > 0))
          {
            lorriMex.RLib.AddEx<ItemInfo>(m_SearchItemList, new ItemInfo(mapObjectInfo.TreasureRune, mapObjectInfo.TreasureRuneNum));
          }

          // After an unlock the zoom was already saved by the item or skill flow, so it is not
          // overwritten with the current zoom.
          if (!SingletonMonoBehaviour<GlobalParam>.I.BattleTargetObjectUnLock)
          {
            m_SaveZoom = Scene_Battle_Behaviour.R.mapCamera.GetZoom();
          }

          Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
          Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);
          Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_TargetObject);

          // 戦闘パラメータ初期化.
          m_Active.BattleParamReset();
          m_Active.s.WaitBonusFlag = false;

          if (m_Active.s.SubMpReco == 0)
          {
            m_Active.s.SubMpReco += DF.FUNC_MPR_SUB_SEARCH;
          }

          // The searcher's guts are blocked for this search.
          m_Active.BlockGatsu = true;

          SetPhase((int)ePhase.SEARCH_OPEN_INIT);

          KeyAnnounceUpdate();
        }
        return true;

      case ePhase.SEARCH_OPEN_INIT:
        {
          // カメラ追跡待機.
          if (m_Battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE)) { return true; }

          m_Active.s.Direct = m_Active.GetLookDirect(m_TargetObject);
          m_Active.SetAnimationLookPos(m_TargetObject.x, m_TargetObject.y, 0.25f);

          MapObject mapObjectInfo = ExcelDBController.GetData(m_TargetObject.label);
          // Chests with no trap, or ones opened by an unlock, skip straight to opening.
          if ((mapObjectInfo.TrapLabel == MapTrapLabel.NONE) || (SingletonMonoBehaviour<GlobalParam>.I.BattleTargetObjectUnLock))
          {
            SetPhase((int)ePhase.SEARCH_OPEN);
            return true;
          }

          // A 0.5 s pause is added only when PlayTrapEffect reports that an effect was started.
          if (m_TargetObject.PlayTrapEffect(m_TrapEffect, m_Active))
          {
            m_WaitTime = 0.5f;
          }
          SetPhase((int)ePhase.SEARCH_EFT);
        }
        return true;

      // The phase is advanced first and the trap is applied afterwards, so FuncTrap's damage view
      // is what SEARCH_OPEN then waits on.
      case ePhase.SEARCH_EFT:
        {
          if (m_WaitTime > 0) { m_WaitTime -= Time.deltaTime; return true; }
          SetPhase((int)ePhase.SEARCH_OPEN);

          m_TargetObject.FuncTrap(m_Active);
        }
        return true;

      // Waits for the trap effect and popup. If the trap reduced HP to zero, the searcher runs the
      // guts check and its death directly with drops allowed, bypassing the death phases.
      case ePhase.SEARCH_OPEN:
        {
          if (m_TrapEffect.IsAlive()) { return true; }
          if (m_Active.IsDamageView()) { return true; }
          
          if (m_Active.s.HpNow <= 0)
          {
            //死亡解放の準備.
            m_Active.GatsuCheck();
            m_Active.SetBattleDead(false);

            //死亡演出のスキップ.
            SetPhase((int)ePhase.SEARCH_END);
            return true;
          }
          
          SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE(21, false, 0.0f);

          // Plays the open animation, then waits 0.083 s before the treasure effect.
          m_TargetObject.SetOpen(true, true);
          
          m_WaitTime = 0.083f;
          SetPhase((int)ePhase.SEARCH_OPEN_WAIT);
        }
        return true;

      case ePhase.SEARCH_OPEN_WAIT:
        {
          if (m_WaitTime > 0) { m_WaitTime -= Time.deltaTime; return true; }

          m_TrapEffect.LoadToPlay(EffectLabel.SYS_001_TREASURE_BOX, m_TargetObject.Model.transform, Vector3.zero, m_TargetObject.Model.transform.position, 0, 0, 0, 0, 0, 0, 0, 0, 0);
          SetPhase((int)ePhase.SEARCH_OPEN_EFT);
        }
        return true;

      case ePhase.SEARCH_OPEN_EFT:
        {
          if (m_TrapEffect.IsAlive()) { return true; }
          
          m_Active.SetStatusIcon();

          InitializeSearchDropList();

          MapObject mapObjectInfo = ExcelDBController.GetData(m_TargetObject.label);
          // The trophy counts only treasure-box objects that are not reset with the stage.
          if ((mapObjectInfo.TreasureBox) && (!mapObjectInfo.StageReset))
          {
            SingletonMonoBehaviour<GlobalParam>.I.Trophy_AddTreasureBoxOpen(1);
          }

          SetPhase((int)ePhase.SEARCH_LIST);
        }
        return true;

      // Waits until the list accepts input and A is pressed, then grants the money and every
      // listed entry by its kind and count before the post-action chain.
      case ePhase.SEARCH_LIST:
        {
          if (m_WaitTime > 0) { m_WaitTime -= Time.deltaTime; return true; }

          if (!m_UIMain.dropList.GetUpdateEnable()) { return true; }
          if (!lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A)) { return true; }
            
          if (m_SearchMoney > 0)
          {
            SingletonMonoBehaviour<GlobalParam>.I.AddMony(m_SearchMoney);
          }

          for (int no0 = 0; no0 < m_SearchItemList.Count; no0++)
          {
            ItemInfo item = m_SearchItemList[no0];
            if (item.item != ItemLabel.NONE)
            {
              SingletonMonoBehaviour<GlobalParam>.I.AddHave(item.item, item.num6);
            }

            if (item.equip != EquipLabel.NONE)
            {
              SingletonMonoBehaviour<GlobalParam>.I.AddHave(item.equip, item.num6);
            }

            if (item.rune != RuneLabel.NONE)
            {
              SingletonMonoBehaviour<GlobalParam>.I.AddHave(item.rune, item.num6);
            }
          }

          SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK, false, 0.0f);

          m_UIMain.dropList.EndAnimation();

          m_DeadNext = ePhase.SEARCH_END;
          SetPhase((int)ePhase.TRAP_INIT4);
        }
        return true;


      // Waits for a death started in SEARCH_OPEN and for the drop list to close, then routes like
      // the other end phases. The null case also redraws HP bars before passing the turn on.
      case ePhase.SEARCH_END:
        {
          // 死亡解放のスキップ後、演出のフレーム待機用.
          if (m_Active.DeadBusy) { return true; }

          if (m_UIMain.dropList.GetUpdateEnable()) { return true; }

          if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetBeastPowerOpen()) { m_UIMain.beastPower.StartAnimation(); }

          m_Active = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara;
          if (m_Active != null)
          {
            m_Active.s.FuncActv = false;
            m_Active.SetWaitBonus();

            if ((m_Active.s.PosX >= 0) && (m_Active.s.PosY >= 0))
            {
              SingletonMonoBehaviour<GlobalParam>.I.s.CslX = m_Active.s.PosX;
              SingletonMonoBehaviour<GlobalParam>.I.s.CslY = m_Active.s.PosY;
            }
            
            // 隠し状態が残っていたら解除.
            if (m_Active.IsState(StateLabel.BUF_HIDE))
            {
              m_Active.DelStateParam(StateLabel.BUF_HIDE);
            }

            Scene_Battle_Behaviour.R.mapCamera.SetAttach(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
            Seq.SetCslPos(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

            if (Scene_Battle_Behaviour.R.mapCamera.GetZoom() != m_SaveZoom)
            {
              Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom(m_SaveZoom, 0.5f, 0.05f);
            }

            Scene_Battle_Behaviour.R.battle.SetZoc();

            if(m_Active.IsState(StateLabel.BAD_PARALYZE))
            {
              m_Active.s.FuncMove = false;
            }

            if(m_Active.s.HpNow <= 0)
            {
              m_Active.s.FuncMove = false;
            }

            SingletonMonoBehaviour<GlobalParam>.I.CreateBattleOrderList();
            Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();
            Scene_Battle_Behaviour.R.uiMain.InitializeOrderList(0);
            
            m_Battle.HpBarDrawAll();

            // AI.
            if (m_Active.GetAIFunc())
            {
              Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaAIFunc);
              return true;
            }
            else
            {
              // 移動するなら移動シーケンスに行く.
              if ((m_Active.s.FuncMove) && (!MBattle.EndCheck(false)))
              {
                Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaSelect);
                return true;
              }

              // 移動無し.味方キャラで自動選択がオフならコマンド前シーケンスに行く.

              // NPCは何の処理もせず移動もしないなら終わり.
              if ((m_Active.s.UType == eUType.PLAYE) && (!m_Active.s.FuncMove) && (m_Active.s.BattleFlag == eBattleChara.MAP) && (!SingletonMonoBehaviour<GlobalParam>.I.aiFunc))
              {
                // カーソルを直接向きにするシーケンス.
                SetPhase((int)ePhase.DIRECT_INIT);
                return true;
              }
            }
          }
          else
          {
            m_Battle.HpBarDrawAll();
          }
          MBattle.NextChara(m_Active);
        }
        return true;
    }
    return false;
  }

  #endregion

  #region スキル

  /// <summary>
  /// Registers the skill handler, which runs for BattleFunc SKILL.
  /// </summary>
  void SceneAwake_Skill()
  {
    RegistPhase(null, null, PhaseUpdate_Skill, null);  
  }

  /// <summary>
  /// Flow: SKILL_INIT, SKILL_CUT_IN, SKILL_MAIN (effect manager with before, damage and after
  /// callbacks), an optional SKILL_DEAD, SKILL_EFT, then the trap chain, SKILL_REF_INIT alternating
  /// with the REF phases, and SKILL_END. Unlock skills leave SKILL_EFT for SEARCH_INIT.
  /// </summary>
  bool PhaseUpdate_Skill()
  {
    switch ((ePhase)GetPhase())
    {
      case ePhase.SKILL_INIT:
        {
          m_Active      = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara;
          m_ActiveSkill = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleActiveSkill;
          m_SkillFunc   = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc(m_ActiveSkill.SkillLabel);

          m_Target2ndMap = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleTarget2ndMap;

          m_AddBPParam = 0;

          // Records every skill the character uses, creating the list the first time.
          if (m_Active.s.UseSkillList == null)
          {
            m_Active.s.UseSkillList = new List<SkillLabel>(4);
          }
          m_Active.s.UseSkillList.Add(m_ActiveSkill.SkillLabel);

          // Using any skill while hidden removes the hide state at once, except SKILL_209, which
          // keeps it for the whole effect; SKILL_EFT removes it afterwards via m_HideDel.
          m_HideDel = false;
          if (m_Active.IsState(StateLabel.BUF_HIDE))
          {
            if (m_ActiveSkill.SkillLabel != SkillLabel.SKILL_209_NINJA_SURPRISE)
            {
              m_Active.DelStateParam(StateLabel.BUF_HIDE);
            }
            else
            {
              m_HideDel = true;
            }
          }

          Skill skill = ExcelDBController.GetData(m_ActiveSkill.SkillLabel);

          // 移動対象キャラ.
          m_TargetMapList.Clear();

          // Targets come from one of three sources: trap-targeting skills take the tile of every
          // trap object, ground skills copy BattleTargetMapList, and all others take the unique
          // tiles of BattleTargetCharaList.
          if (m_SkillFunc.GetType_TargetToTrap())
          {
            lorriMex.SingletonMonoBehaviour<GlobalParam>.I.SetTargetCharaList();
            for (int no0 = 0; no0 < SingletonMonoBehaviour<GlobalParam>.I.MapObjectList.Count; no0++)
            {
              var mapObject = m_Battle.GetMapObjectTrap(no0);
              if (mapObject != null)
              {
                lorriMex.RLib.AddEx<MapInfo>(m_TargetMapList, m_Battle.GetMapData(mapObject.x, mapObject.y));
              }
            }
          }
          else if (!m_SkillFunc.GetType_TargetToGround())
          {
            lorriMex.SingletonMonoBehaviour<GlobalParam>.I.SetTargetCharaList();
            for (int no0 = 0; no0 < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleTargetCharaList.Count; no0++)
            {
              CharaInfo pChara = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleTargetCharaList[no0];

              MapInfo pMap = m_Battle.GetMapData(pChara.s.PosX, pChara.s.PosY);
              if (!m_TargetMapList.Contains(pMap))
              {
                lorriMex.RLib.AddEx<MapInfo>(m_TargetMapList, pMap);
                
                // The same passive as in the normal attack. Here each target with it can debuff
                // the user, but only against physical or multi-hit skills.
                if (pChara.IsPassiveSkillToEquip(SkillLabel.SKILL_527_JUNOD_FASTCOUNTER))
                {
                  if ((skill.SkillType == SkillTypeLabel.PHYSICE) || ((skill.SkillType == SkillTypeLabel.MULTIHIT)))
                  {
                    int prob = pChara.GetSkillParamA(SkillLabel.SKILL_527_JUNOD_FASTCOUNTER);
                    int resist = DF.GetDeBuffRegist(pChara, m_Active, prob, eCharaParam.REGI_SPIRIT);

                    if (SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent(resist))
                    {
                      int value = pChara.GetSkillParamB(SkillLabel.SKILL_527_JUNOD_FASTCOUNTER);
                      m_Active.SetStateParam(StateLabel.DEB_DEF_P_DW, value, eTurnType.TURN, 1, pChara);
                    }
                  }
                }
              }
            }
          }
          else
          {
            for (int no0 = 0; no0 < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleTargetMapList.Count; no0++)
            {
              lorriMex.RLib.AddEx<MapInfo>(m_TargetMapList, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleTargetMapList[no0]);
            }
          }

          m_SaveZoom = Scene_Battle_Behaviour.R.mapCamera.GetZoom();
          
          Scene_Battle_Behaviour.R.mapCursor.SetEnable(false);
          Scene_Battle_Behaviour.R.mapCursor.SetSelectFlag(false);

          // シンプル演出モードチェック.
          bool bIsSimpleMode = false;
          if (StaticParam.GetOption(OptionLabel.OPTION_SKILL_TYPE) == 1) { bIsSimpleMode = true; }
          if ((StaticParam.GetOption(OptionLabel.OPTION_SKILL_TYPE) == 2) && (m_Active.s.UType == eUType.ENEMY)) { bIsSimpleMode = true; }

          if (!bIsSimpleMode)
          {
            Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_Active.s.PosX, m_Active.s.PosY);
          }

          for (int no0 = 0; no0 < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.EnemyList.Count; no0++)
          {
            CharaInfo chara = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.EnemyList[no0];
            if (chara == null) { continue; }
            if ((chara.s.PosX < 0) || (chara.s.PosY < 0)) { continue; }
            chara.colorSetIgnore = false;
          }

          for (int no0 = 0; no0 < lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Count; no0++)
          {
            CharaInfo chara = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList[no0];
            if (chara == null) { continue; }
            if ((chara.s.PosX < 0) || (chara.s.PosY < 0)) { continue; }
            chara.colorSetIgnore = false;
          }

          m_UIMain.charaInfoL.EndAnimation();
          m_UIMain.charaInfoSub.EndAnimation();

          m_UIMain.battleInfo.EndAnimation();
          m_UIMain.orderList.EndAnimation();
          m_UIMain.beastPower.EndAnimation();

          m_UIMain.skillName.SetAnimation(lorriMex.eUIAnimation.MOVE_UP_IN, lorriMex.eUIAnimation.MOVE_UP_OUT);
          m_UIMain.skillName.SetParam(m_ActiveSkill.SkillLabel);
          m_UIMain.skillName.StartAnimation();

          // 戦闘パラメータ初期化.
          m_Active.BattleParamReset();
          m_Active.s.WaitBonusFlag = false;
          m_Active.colorSetIgnore = true;

          // カーソル位置とキャラがいる位置が違うならキャラの方向をカーソル位置に合わせる.
          if ((m_Active.s.PosX != SingletonMonoBehaviour<GlobalParam>.I.s.CslX) || (m_Active.s.PosY != SingletonMonoBehaviour<GlobalParam>.I.s.CslY))
          {
            m_Active.s.Direct = m_Active.GetLookDirect(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
            m_Active.SetAnimationLookPos(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY, 0.25f);
          }

          // MP回復スキルのため消費MP削除.
          if (m_Active.s.SubMpReco == 0)
          {
            m_Active.s.SubMpReco += DF.FUNC_MPR_SUB_SKILL;
          }

          // 実戦闘準備.
          m_SkillFunc.SetSimpleMode(bIsSimpleMode);
          m_SkillFunc.SetLv(m_ActiveSkill.GetLv());
          {
            m_SkillFunc.SetOneSkill(m_Active);

            // MP and any HP cost are paid up front, before hits are rolled or effects play.
            int useMp = m_Active.GetUseMP(m_ActiveSkill.SkillLabel);
            m_Active.AddMP(-useMp);

            int useHpCost = m_SkillFunc.GetUseHpCost(m_Active);
            if (useHpCost > 0)
            {
              m_Active.AddHP(-useHpCost);
            }

            // BP加算.
            if (m_Active.s.UType == eUType.PLAYE)
            {
              if (m_SkillFunc.GetDB().SpecialSkill <= 0)
              {
                m_AddBPParam += m_Active.GetBPParam_Skill(useMp);
              }
              else
              {
                m_AddBPParam -= m_SkillFunc.GetDB().SpecialSkill * 100;
                SingletonMonoBehaviour<GlobalParam>.I.Trophy_AddSpecialUse(1);
              }
            }

            // 対象までの移動なしタイプとして使われているか.
            if (m_SkillFunc.GetDB().MoveSkip)
            {
              m_Active.s.FuncMove = false;
            }
            m_MoveSkillMap = GetMoveSkillMap();
          }
          m_Active.AfterGatsu();
          
          eTargetType target_type = m_SkillFunc.GetDB().TargetType;
          
          bool bIsTargetGroup = false;
          if (target_type == eTargetType.E	 ) { bIsTargetGroup = true; }
          if (target_type == eTargetType.P1  ) { bIsTargetGroup = true; }
          if (target_type == eTargetType.P2  ) { bIsTargetGroup = true; }
          if (target_type == eTargetType.M	 ) { bIsTargetGroup = true; }
          if (target_type == eTargetType.ALL ) { bIsTargetGroup = true; }

          for (int no0 = 0; no0 < m_TargetMapList.Count; no0++)
          {
            CharaInfo pChara = m_TargetMapList[no0].GetCharaInfo();
            if (pChara != null)
            {
              m_SkillFunc.SetOneSkill_Target(pChara);

              pChara.BattleParamReset();
              pChara.colorSetIgnore = true;

              if (bIsTargetGroup)
              {
                if ((pChara.s.UType == eUType.ENEMY) && (pChara.s.UType != m_Active.s.UType))
                {
                  pChara.SetGroupActive();
                }
              }
              pChara.AfterGatsu();
              // Guts stay available on a target only when the skill's GutsFlag is set.
              pChara.BlockGatsu = !m_SkillFunc.GetDB().GutsFlag;
            }
          }
          
          // Hit is rolled per tile up front. DEBUFF and STATE skills are then marked as always
          // hitting, whatever the roll returned.
          for (int no0 = 0; no0 < m_TargetMapList.Count; no0++)
          {
            CharaInfo pChara = m_TargetMapList[no0].GetCharaInfo();

            m_TargetMapList[no0].HitFlag = false;
            if (pChara != null)
            {
              pChara.pDmgSrc = m_Active;

              int target_hit = MBattle.GetHitSkill(m_Active, pChara, m_ActiveSkill);

              bool bIsHit = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.PercentCheck(m_Active, pChara, target_hit, "命中チェック[" + no0 + "]");

              if (m_SkillFunc.GetDB().SkillType == SkillTypeLabel.DEBUFF) { bIsHit = true; }
              if (m_SkillFunc.GetDB().SkillType == SkillTypeLabel.STATE ) { bIsHit = true; }

              m_TargetMapList[no0].HitFlag = bIsHit;
            }
          }

          // Only a player's special skill gets a cut-in.
          if ((m_Active.s.UType == eUType.PLAYE) && (m_SkillFunc.GetDB().SpecialSkill > 0))
          {
            m_CutInAnimation = m_UIMain.CutInCreate(m_Active);
          }

          Scene_Battle_Behaviour.R.mapChip.InitializeParam();
          Scene_Battle_Behaviour.R.mapChip.UpdateParam();

          SetPhase((int)ePhase.SKILL_CUT_IN);

          KeyAnnounceUpdate();
        }
        return true;

      // Waits while a cut-in plays. CutInDestroy is called even when none was created.
      case ePhase.SKILL_CUT_IN:
        {
          // カットイン演出待機.
          if ((m_CutInAnimation != null) && (m_CutInAnimation.isPlaying)) { return true; }
          m_UIMain.CutInDestroy();
          m_CutInAnimation = null;

          SetPhase((int)ePhase.SKILL_MAIN);
        }
        return true;

      // Waits for the camera and the map colour, then starts the effect manager with all three
      // callbacks. The two sacrifice labels go through SKILL_DEAD so the user dies once the effect
      // has finished.
      case ePhase.SKILL_MAIN:
        {
          // カメラ追跡待機.
          if (m_Battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE)) { return true; }

          // マップが色変化中なら待つ.
          if (m_Battle.IsColorBusy()) { return true; }

          // 実行対象位置取得.
          MapInfo pHitMap = m_Battle.GetMapData(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

          bool bIsSimpleMode = false;
          if (StaticParam.GetOption(OptionLabel.OPTION_SKILL_TYPE) == 1) { bIsSimpleMode = true; }
          if ((StaticParam.GetOption(OptionLabel.OPTION_SKILL_TYPE) == 2) && (m_Active.s.UType == eUType.ENEMY)) { bIsSimpleMode = true; }

          MonoBehaviour mono = Scene_Battle_Behaviour.R;
          mono.StartCoroutine(
                                m_EffectManager.SetParam(
                                    m_ActiveSkill.SkillLabel,
                                    m_Active, pHitMap, m_TargetMapList,
                                    OnEffectDamageBefore,
                                    OnEffectDamage,
                                    OnEffectDamageAfter,
                                    bIsSimpleMode));

          m_Active.SetArrowTarget(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY, false);

          if ((m_ActiveSkill.SkillLabel == SkillLabel.SKILL_237_MISSIONARY_SACRIFICE) || (m_ActiveSkill.SkillLabel == SkillLabel.SKILL_696_GOLEM_SELFDESTROY))
          {
            SetPhase((int)ePhase.SKILL_DEAD);
          }
          else
          {
            SetPhase((int)ePhase.SKILL_EFT);
          }
        }
        return true;

      // The user is marked as dead only after every damage callback has finished, and SKILL_EFT
      // then waits for the death animation.
      case ePhase.SKILL_DEAD:
        {
          if (m_EffectManager.IsBusy()) { return true; }

          m_Active.SetSacrificeDead();
          SetPhase((int)ePhase.SKILL_EFT);
        }
        return true;

      case ePhase.SKILL_EFT:
        {
          // 演出終了待機.
          if (m_EffectManager.IsBusy()) { return true; }
          if (m_Active.DeadBusy) { return true; }

          // Unlock skills hand over to the search flow like the key item, and additionally clear
          // one-shot states with DelOneStateAll.
          if ((m_ActiveSkill.SkillLabel == SkillLabel.SKILL_425_PETRA_UNLOCK) || (m_ActiveSkill.SkillLabel == SkillLabel.SKILL_473_KAMIILAH_SPRIGGAN))
          {
            //鍵開けアイテムならスキルではないのでスキルのバフ解除は行わない.
            SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara = m_Active;
            SingletonMonoBehaviour<GlobalParam>.I.BattleTargetCharaList.Clear();
            SingletonMonoBehaviour<GlobalParam>.I.BattleTargetObjectInfo = m_Battle.GetMapObject(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
            SingletonMonoBehaviour<GlobalParam>.I.BattleTargetObjectUnLock = true; //鍵開け演出が具体化.

            SingletonMonoBehaviour<GlobalParam>.I.BattleTargetEventInfo = null;

            m_Active.SetAnime(eAnimatorTrigger.TriggerAnimChange);

            m_Battle.AfterGatsuClearAll();
            m_Battle.DamageSrcClearAll();
            SingletonMonoBehaviour<GlobalParam>.I.DelOneStateAll();

            m_UIMain.skillName.EndAnimation();

            SetPhase((int)ePhase.SEARCH_INIT);
            return true;
          }

          m_Active.SetAnimationLookDirect(m_Active.s.Direct);
          m_Active.SetAnime(eAnimatorTrigger.TriggerAnimChange);

          // 射線マテリアル無効化.
          Scene_Battle_Behaviour.R.mapChip.AllDisable();
          Scene_Battle_Behaviour.R.mapCamera.ResetAttach();

          // バフ解除判定.
          bool bIsPhysical = ((m_SkillFunc.GetDB().SkillType == SkillTypeLabel.PHYSICE) || (m_SkillFunc.GetDB().SkillType == SkillTypeLabel.MULTIHIT));
          bool bIsMagic    = ((m_SkillFunc.GetDB().SkillType == SkillTypeLabel.MAGIC));

          if (bIsPhysical)
          {
            if (m_Active.IsState(StateLabel.BUF_POWER_CHARGE1))
            {
              m_Active.SubStateTurn(StateLabel.BUF_POWER_CHARGE1);
            }
            if (m_Active.IsState(StateLabel.BUF_POWER_CHARGE2))
            {
              m_Active.SubStateTurn(StateLabel.BUF_POWER_CHARGE2);
            }
          }

          if (bIsMagic)
          {
            if (m_Active.IsState(StateLabel.BUF_MAGIC_CHARGE1))
            {
              m_Active.SubStateTurn(StateLabel.BUF_MAGIC_CHARGE1);
            }
            if (m_Active.IsState(StateLabel.BUF_MAGIC_CHARGE2))
            {
              m_Active.SubStateTurn(StateLabel.BUF_MAGIC_CHARGE2);
            }
          }
          
          if (m_HideDel)
          {
            m_Active.DelStateParam(StateLabel.BUF_HIDE);
          }

          for (int no0 = 0; no0 < m_TargetMapList.Count; no0++)
          {
            CharaInfo pChara = m_TargetMapList[no0].GetCharaInfo();
            if (pChara != null)
            {
              pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange);

              if (m_TargetMapList[no0].HitFlag)
              {
                // Only plain physical skills use up perfect physical defense; multi-hit skills
                // leave it untouched here. The single & evaluates both sides, which gives the same
                // result as && for these bools.
                if (!(m_SkillFunc.GetDB().SkillType == SkillTypeLabel.MULTIHIT) & bIsPhysical)
                {
                  if (pChara.IsState(StateLabel.BUF_PERFECT_DEF_PYH))
                  {
                    pChara.SubStateParam(StateLabel.BUF_PERFECT_DEF_PYH, 1);
                    if (pChara.GetStateParamA(StateLabel.BUF_PERFECT_DEF_PYH) <= 0)
                    {
                       pChara.DelStateParam(StateLabel.BUF_PERFECT_DEF_PYH);
                    }
                  }
                }

                if (bIsMagic)
                {
                  if (pChara.IsState(StateLabel.BUF_PERFECT_DEF_MAG))
                  {
                    pChara.SubStateParam(StateLabel.BUF_PERFECT_DEF_MAG, 1);
                    if (pChara.GetStateParamA(StateLabel.BUF_PERFECT_DEF_MAG) <= 0)
                    {
                       pChara.DelStateParam(StateLabel.BUF_PERFECT_DEF_MAG);
                    }
                  }
                }
              }
              pChara.SetStatusIcon();
            }
          }

          m_Active.SetStatusIcon();

          // 経験値.
          if (m_Active.s.UType == eUType.PLAYE)
          {
            m_Active.TmpExp = 0;

            bool bIsNegative = ExcelDBController.GetData(m_SkillFunc.GetDB().SkillType).Negative;

            // 強化.
            if (!bIsNegative)
            {
              Stage stage = ExcelDBController.GetData(SingletonMonoBehaviour<GlobalParam>.I.s.StageNow);
              m_Active.TmpExp += m_Active.GetBuffExp(stage.Lv);
            }
            else
            {
              for (int no0 = 0; no0 < m_TargetMapList.Count; no0++)
              {
                CharaInfo pChara = m_TargetMapList[no0].GetCharaInfo();
                if (pChara != null)
                {
                  if (m_TargetMapList[no0].HitFlag)
                  {
                    if (pChara.s.UType != m_Active.s.UType)
                    {
                      m_Active.TmpExp += m_Active.GetExp(pChara, (pChara.s.HpNow <= 0));
                    }
                  }
                }
              }
            }

            // JP comes from the skill DB's Jp array indexed by the skill level, plus rank points.
            SingletonMonoBehaviour<GlobalParam>.I.s.StageBonusJp += m_SkillFunc.GetDB().Jp[m_ActiveSkill.GetLv()] + m_Active.GetJpRankPoint();
          }

          Scene_Battle_Behaviour.R.mapChip.InitializeParam();
          Scene_Battle_Behaviour.R.mapChip.UpdateParam();

          m_Battle.HpBarDrawAll();

          m_RefCharaNo = -1;
          m_DeadNext = ePhase.SKILL_REF_INIT;
          SetPhase((int)ePhase.TRAP_INIT4);
        }
        return true;

      // The first visit counts trap skill uses and records the skill for SetBardSkill. It commits
      // hate, clears damage sources, guts and one-shot states, resets battle chips, restores the
      // HUD and builds the counter list from the targets. Later visits only advance the index.
      case ePhase.SKILL_REF_INIT:
        {
          // マップが色変化中なら待つ.
          // マップキャラの色を変化させている状態だと、
          // 色が変化した状態で参照用のシーケンスを開始させてしまいバグる.
          if (m_Battle.IsColorBusy()) { return true; }
          
          if (m_RefCharaNo == -1)
          {
            if(m_ActiveSkill.SkillLabel == SkillLabel.SKILL_107_YAEGER_POISONTRAP)
            {
              m_Active.s.TrapUse_Poison++;
            }

            if(m_ActiveSkill.SkillLabel == SkillLabel.SKILL_108_YAEGER_TIGERTRAP)
            {
              m_Active.s.TrapUse_Tiger++;
            }

            if(m_ActiveSkill.SkillLabel == SkillLabel.SKILL_109_YAEGER_MINETRAP)
            {
              m_Active.s.TrapUse_Mine++;
            }

            m_Active.SetBardSkill(m_ActiveSkill.SkillLabel);

            m_Active.AddHateParam(m_Active.TmpHateBase, m_Active.TmpHateAdd);
            m_Active.TmpHateBase = 0;
            m_Active.TmpHateAdd  = 0;

            m_Battle.DamageSrcClearAll();
            m_Battle.AfterGatsuClearAll();
            SingletonMonoBehaviour<GlobalParam>.I.DelOneStateAll();
            Scene_Battle_Behaviour.R.battle.InitBattleChipAll(null);
            
            m_UIMain.battleInfo.StartAnimation();
            m_UIMain.orderList.StartAnimation(false);
            if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetBeastPowerOpen()) { m_UIMain.beastPower.StartAnimation(); }

            m_UIMain.skillName.EndAnimation();

            m_Battle.HpBarDrawAll();

            SetRefSkillCharaList();
            m_RefCharaNo = 0;
          }
          else
          {
            m_RefCharaNo++;
          }

          if (m_RefCharaNo >= m_RefCharaList.Count)
          {
            SetPhase((int)ePhase.SKILL_END);
            return true;
          }

          m_RefActive = m_RefCharaList[m_RefCharaNo];
          m_RefTarget = m_Active;

          SetPhase((int)ePhase.REF_INIT);
        }
        return true;

      // Same routing as ITEM_END, including the distance recomputation for target tiles and the
      // OTH_MORTALCHAIN rule for manual characters.
      case ePhase.SKILL_END:
        {
          m_Battle.DamageSrcClearAll();
          m_Battle.FuncGatsuFlagClearAll();

          m_Active = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.BattleActiveChara;

          // ターゲット実体化.
          if (m_Active != null)
          {
            m_Active.s.FuncActv = false;
            m_Active.SetWaitBonus();

            // 相手から見た自分自身の状態が変わった状態で固定されてしまう対策で、
            // 参照用のシーケンスのあとには必ず再度距離を求めなおす処理を走らせておく.
            m_Active.InitLenAll();
            for (int no0 = 0; no0 < m_TargetMapList.Count; no0++)
            {
              CharaInfo pChara = m_TargetMapList[no0].GetCharaInfo();
              if (pChara != null)
              {
                pChara.InitLenAll();
              }
            }

            if ((m_Active.s.PosX >= 0) && (m_Active.s.PosY >= 0))
            {
              SingletonMonoBehaviour<GlobalParam>.I.s.CslX = m_Active.s.PosX;
              SingletonMonoBehaviour<GlobalParam>.I.s.CslY = m_Active.s.PosY;
            }

            Scene_Battle_Behaviour.R.battle.SetZoc();
            Scene_Battle_Behaviour.R.mapCamera.SetAttach(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
            Seq.SetCslPos(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

            if (Scene_Battle_Behaviour.R.mapCamera.GetZoom() != m_SaveZoom)
            {
              Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom(m_SaveZoom, 0.5f, 0.05f);
            }

            if(m_Active.IsState(StateLabel.BAD_PARALYZE))
            {
              m_Active.s.FuncMove = false;
            }

            if(m_Active.s.HpNow <= 0)
            {
              m_Active.s.FuncMove = false;
            }

            SingletonMonoBehaviour<GlobalParam>.I.CreateBattleOrderList();
            Scene_Battle_Behaviour.R.uiMain.UpdateOrderList();
            Scene_Battle_Behaviour.R.uiMain.InitializeOrderList(0);

            // AI.
            if (m_Active.GetAIFunc())
            {
              Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaAIFunc);
              return true;
            }
            else
            {
              // 異常で残っているなら不屈の誓いて立ち続ける.
              if ((m_Active.s.HpNow > 0) && (m_Active.IsState(StateLabel.OTH_MORTALCHAIN)) && (m_Active.GetStateParamA(StateLabel.OTH_MORTALCHAIN) == 1))
              {
                m_Active.SubStateParam(StateLabel.OTH_MORTALCHAIN, 1);

                // 行動可能状態にする.
                m_Active.s.FuncActv = true;
                m_Active.s.FuncMove = true;
              }

              // 移動するなら移動シーケンスに行く.
              if ((m_Active.s.FuncMove) && (!MBattle.EndCheck(false)))
              {
                // 行動開始時点ではマップに配置してないので、実際に移動するときにのみ座標を保存する.
                m_Active.s.BackX = m_Active.s.PosX;
                m_Active.s.BackY = m_Active.s.PosY;
                Scene_Battle_Behaviour.SEQ.ChangeSeq((int)eBattleState.CharaSelect);
                return true;
              }

              // 移動無し.味方キャラで自動選択がオフならコマンド前シーケンスに行く.

              // NPCは何の処理もせず移動もしないなら終わり.
              if ((m_Active.s.UType == eUType.PLAYE) && (!m_Active.s.FuncMove) && (m_Active.s.BattleFlag == eBattleChara.MAP) && (!SingletonMonoBehaviour<GlobalParam>.I.aiFunc))
              {
                // カーソルを直接向きにするシーケンス.
                SetPhase((int)ePhase.DIRECT_INIT);
                return true;
              }
            }
          }
          m_Battle.HpBarDrawAll();
          MBattle.NextChara(m_Active);
        }
        return true;
    }
    return false;
  }

  // エフェクト.ダメージ発生前.
  public IEnumerator OnEffectDamageBefore(float move_speed)
  {
    //Lv値を渡し直す. スキルのエフェクト演出中に切り替わる可能性を考慮.
    m_SkillFunc.SetLv(m_ActiveSkill.GetLv());
    
    yield return Scene_Battle_Behaviour.R.StartCoroutine(m_SkillFunc.SetSkillParamBefore(m_Active, m_MoveSkillMap, move_speed));
  }

  // エフェクト.ダメージ発生後.
  public IEnumerator OnEffectDamageAfter()
  {
    //Lv値を渡し直す. スキルのエフェクト演出中に切り替わる可能性を考慮.
    m_SkillFunc.SetLv(m_ActiveSkill.GetLv());
    
    yield return Scene_Battle_Behaviour.R.StartCoroutine(m_SkillFunc.SetSkillParamAfter(m_Active));
  }

  // エフェクト.ダメージ発生.
  public IEnumerator OnEffectDamage(float delay, int target_no)
  {
    if (target_no < 0) { target_no = 0; }

    while (delay > 0)
    {
      delay -= Time.deltaTime;
      yield return null;
    }

    MapInfo pTargetMap = null;
    if ((target_no >= 0) && (target_no < m_TargetMapList.Count)) { pTargetMap = m_TargetMapList[target_no]; }

    m_SkillFunc.SetLv(m_ActiveSkill.GetLv());
    DamageInfo[] damage_info0 = MBattle.GetDamageSkill(m_Active, pTargetMap, m_ActiveSkill, true);
    DamageInfo[] damage_info  = new DamageInfo[2];
    for (int no1 = 0; no1 < 2; no1++)
    {
      damage_info[no1] = new DamageInfo();
      damage_info[no1].Copy(damage_info0[no1]);
    }

    // ダメージ.
    Coroutine coroutine1 = Scene_Battle_Behaviour.R.StartCoroutine(
      _SetDamage(pTargetMap, damage_info));
    yield return coroutine1;

    // スキルの効果.
    if (m_SkillFunc.GetType_TargetToGround() || m_SkillFunc.GetType_TargetToTrap())
    {
      Coroutine coroutine2 = Scene_Battle_Behaviour.R.StartCoroutine(m_SkillFunc.SetSkillParam(m_Active, pTargetMap, damage_info));
      yield return coroutine2;
    }
    else if (m_SkillFunc.GetType_TargetToCharaAndGround())
    {
      CharaInfo pChara = pTargetMap.GetCharaInfo();
      if (pChara != null)
      {
        Coroutine coroutine2 = Scene_Battle_Behaviour.R.StartCoroutine(m_SkillFunc.SetSkillParam(m_Active, pChara, m_Target2ndMap));
        yield return coroutine2;
      }
    }
    else
    {
      CharaInfo pTarget = pTargetMap.GetCharaInfo();
      if (pTarget != null)
      {
        Coroutine coroutine2 = Scene_Battle_Behaviour.R.StartCoroutine(m_SkillFunc.SetSkillParam(m_Active, pTarget, pTargetMap.HitFlag, damage_info));
        yield return coroutine2;

        // A moved character's new tile inherits the old HitFlag and replaces the list entry, so
        // SKILL_EFT and SKILL_END read the correct tile.
        if ((pTargetMap.x != pTarget.s.PosX) || (pTargetMap.y != pTarget.s.PosY))
        {
          MapInfo pNewTargetMap = m_Battle.GetMapData(pTarget.s.PosX, pTarget.s.PosY);
          pNewTargetMap.HitFlag = pTargetMap.HitFlag;
          m_TargetMapList[target_no] = pNewTargetMap;
        }
      }
    }
  }

  /// <summary>
  /// Settles BP first, paying out a positive amount or deducting a special skill's negative cost.
  /// It returns on an empty tile, shows MISS and may run Sode on a miss, and stops when slot 0 is
  /// empty or damage is skipped. Otherwise it runs DamageMath with the DB critical and guard flags
  /// and may reflect magic back to the user, add physical reflection damage, and apply each slot to
  /// the target.
  /// </summary>
  public IEnumerator _SetDamage(MapInfo pTargetMap, DamageInfo[] damage_info)
  {
    if ((m_Active.s.UType == eUType.PLAYE) && (m_AddBPParam > 0))
    {
      SingletonMonoBehaviour<GlobalParam>.I.GetBeastPower(m_AddBPParam);
      m_UIMain.beastPower.EffectMove(m_Active, m_UIMain.effectParent.transform, m_AddBPParam);
      m_AddBPParam = 0;
    }
    if ((m_Active.s.UType == eUType.PLAYE) && (m_AddBPParam < 0))
    {
      SingletonMonoBehaviour<GlobalParam>.I.GetBeastPower(m_AddBPParam);
      m_UIMain.beastPower.SetParam(SingletonMonoBehaviour<GlobalParam>.I.s.BeastPower, true); // BP消費
      m_AddBPParam = 0;
    }

    CharaInfo pTarget = pTargetMap.GetCharaInfo();
    if (pTarget == null) { yield break; }

    //ヘイト上昇設定は、相手が地形の場合でもmapDataTargetを基準に加算考慮する.
    m_Active.TmpHateBase = m_SkillFunc.GetDB().Hate;

    if (!pTargetMap.HitFlag)
    {
      pTarget.SetDamageView(StateLabel.VIEW_MISS, 0);

      if (pTarget.SodeCheck(m_Active) != null)
      {
        pTarget.Sode(m_Active);
      }

      yield break;
    }
    if (damage_info[0].IsDamageNone()) { yield break; }
    if (m_SkillFunc.GetType_DamageFuncSkip()) { yield break; }

    bool isCritical = m_SkillFunc.GetDB().CriticalFlag;
    bool isGuard    = m_SkillFunc.GetDB().GuardFlag   ;
    
    bool bIsElementVaild;
    bool physicalrate_damage;
    damage_info = MBattle.DamageMath(m_Active, pTarget, isCritical, isGuard, damage_info, out bIsElementVaild, out physicalrate_damage);

    // 魔法反射.
    bool isMagicRef = false;
    // Reflection chance sums every source. Example: BUF_REF_MAG 30 plus an enchant of 20 gives 50
    // percent. The two odd-turn passives use param C here; on even turns they instead reflect
    // physical damage via param B.
    if (m_SkillFunc.GetDB().MagicRef && (!damage_info[0].IsDamageNone()) && (damage_info[0].damage > 0))
    {
      int prob = 0;
      if (pTarget.IsState(StateLabel.BUF_REF_MAG))
      {
        prob += pTarget.GetStateParamA(StateLabel.BUF_REF_MAG);
      }
      if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_314_SUMMONER_MAGICREFLECTION))
      {
        prob += pTarget.GetSkillParamA(SkillLabel.SKILL_314_SUMMONER_MAGICREFLECTION);
      }
      if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN) && (SingletonMonoBehaviour<GlobalParam>.I.s.Turn % 2 == 1))
      {
        prob += pTarget.GetSkillParamC(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN);
      }
      if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2) && (SingletonMonoBehaviour<GlobalParam>.I.s.Turn % 2 == 1))
      {
        prob += pTarget.GetSkillParamC(SkillLabel.SKILL_679_GOLEM_PASSIVE2);
      }
      if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_683_GOLEM_PASSIVE6))
      {
        prob += pTarget.GetSkillParamA(SkillLabel.SKILL_683_GOLEM_PASSIVE6);
      }
      prob += pTarget.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_REF_MAG);

      if (SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent(prob))
      {
        isMagicRef = true;
      }
    }
    
    // On a reflection, every slot that is not zero and is positive hits the user's HP or MP
    // instead. The user's guts are blocked and the target takes nothing. This only applies when at
    // least one slot is not zero.
    if (isMagicRef)
    {
      if((!damage_info[0].IsDamageZero()) || (!damage_info[1].IsDamageZero()))
      {
        pTarget.EffectPlay(EffectLabel.BTL_060_REFLECTION_HIT);
        pTarget.SetMessageView(StateLabel.BUF_REF_MAG);

        for (int no0 = 0; no0 < 2; no0++)
        {
          if (!damage_info[no0].IsDamageZero())
          {
            if (damage_info[no0].damage <= 0) { continue; }

            if (damage_info[no0].targetType == eDamageTarget.HP)
            {
              m_Active.SetDamageView(StateLabel.VIEW_HP_DAMAGE, damage_info[no0].damage);
              m_Active.AddHP(-damage_info[no0].damage);
            }
            if (damage_info[no0].targetType == eDamageTarget.MP)
            {
              m_Active.SetDamageView(StateLabel.VIEW_MP_DAMAGE, damage_info[no0].damage);
              m_Active.AddMP(-damage_info[no0].damage);
            }
          }
        }
        m_Active.BlockGatsu = true;

        yield break;
      }
    }
    
    if (!damage_info[0].IsDamageNone())
    {
      m_Active.TmpHateAdd += Mathf.Abs(damage_info[0].damage);
    }

    if (!damage_info[1].IsDamageNone())
    {
      m_Active.TmpHateAdd += Mathf.Abs(damage_info[1].damage);
    }

    // 反撃.
    if (m_SkillFunc.GetDB().PhysicalRef)
    {
      // 被弾時反撃.
      if (pTarget.IsState(StateLabel.BUF_REF_PYH))
      {
        for (int no1 = 0; no1 < 2; no1++)
        {
          if (!damage_info[no1].IsDamageZero())
          {
            int new_damage = damage_info[no1].damage * pTarget.GetStateParamA(StateLabel.BUF_REF_PYH) / 100;
            if (new_damage > 0)
            {
              m_Active.SetDamageView(StateLabel.VIEW_HP_DAMAGE, new_damage);
              m_Active.AddHP(-new_damage);
              m_Active.BlockGatsu = true;
            }
          }
        }
      }

      // 被弾時スキル反撃.
      if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_171_DARKMONK_PHYSICREFLECTION))
      {
        for (int no1 = 0; no1 < 2; no1++)
        {
          if (!damage_info[no1].IsDamageZero())
          {
            int new_damage = damage_info[no1].damage * pTarget.GetSkillParamA(SkillLabel.SKILL_171_DARKMONK_PHYSICREFLECTION) / 100;
            if (new_damage > 0)
            {
              m_Active.SetDamageView(StateLabel.VIEW_HP_DAMAGE, new_damage);
              m_Active.AddHP(-new_damage);
              m_Active.BlockGatsu = true;
            }
          }
        }
      }

      // 被弾時ターン偶数反撃.
      if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN) && (SingletonMonoBehaviour<GlobalParam>.I.s.Turn % 2 == 0))
      {
        for (int no1 = 0; no1 < 2; no1++)
        {
          if (!damage_info[no1].IsDamageZero())
          {
            int new_damage = damage_info[no1].damage * pTarget.GetSkillParamB(SkillLabel.SKILL_616_ENEMY_PASSIVEGUISAN) / 100;
            if (new_damage > 0)
            {
              m_Active.SetDamageView(StateLabel.VIEW_HP_DAMAGE, new_damage);
              m_Active.AddHP(-new_damage);
              m_Active.BlockGatsu = true;
            }
          }
        }
      }

      // 被弾時ターン偶数反撃.
      if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_679_GOLEM_PASSIVE2) && (SingletonMonoBehaviour<GlobalParam>.I.s.Turn % 2 == 0))
      {
        for (int no1 = 0; no1 < 2; no1++)
        {
          if (!damage_info[no1].IsDamageZero())
          {
            int new_damage = damage_info[no1].damage * pTarget.GetSkillParamB(SkillLabel.SKILL_679_GOLEM_PASSIVE2) / 100;
            if (new_damage > 0)
            {
              m_Active.SetDamageView(StateLabel.VIEW_HP_DAMAGE, new_damage);
              m_Active.AddHP(-new_damage);
              m_Active.BlockGatsu = true;
            }
          }
        }
      }

      // 被弾時スキル反撃.
      if (pTarget.IsPassiveSkillToEquip(SkillLabel.SKILL_682_GOLEM_PASSIVE5))
      {
        for (int no1 = 0; no1 < 2; no1++)
        {
          if (!damage_info[no1].IsDamageZero())
          {
            int new_damage = damage_info[no1].damage * pTarget.GetSkillParamA(SkillLabel.SKILL_682_GOLEM_PASSIVE5) / 100;
            if (new_damage > 0)
            {
              m_Active.SetDamageView(StateLabel.VIEW_HP_DAMAGE, new_damage);
              m_Active.AddHP(-new_damage);
              m_Active.BlockGatsu = true;
            }
          }
        }
      }

      // 被弾時装備反撃.
      int par_ref = pTarget.GetEquipEnchantParam(0, EnchantCategoryLabel.ENCHANT_REF_PYH);
      if (par_ref != 0)
      {
        for (int no1 = 0; no1 < 2; no1++)
        {
          if (!damage_info[no1].IsDamageZero())
          {
            int new_damage = damage_info[no1].damage * par_ref / 100;
            if (new_damage > 0)
            {
              m_Active.SetDamageView(StateLabel.VIEW_HP_DAMAGE, new_damage);
              m_Active.AddHP(-new_damage);
              m_Active.BlockGatsu = true;
            }
          }
        }
      }
    }

    // Damage is applied to the target only after reflection has been settled. Each non-empty slot
    // goes to HP or MP by its target type and is recorded for the trophy.
    eCharaParam regi_type = m_Active.GetSkillRegiType(m_SkillFunc.GetDB().SkillLabel);
    SystemTextLabel add_regi = pTarget.GetAddRegiLabel(regi_type);

    int total_damage = 0;
    for (int no0 = 0; no0 < 2; no0++)
    {
      if (!damage_info[no0].IsDamageNone())
      {
        if (damage_info[no0].targetType == eDamageTarget.HP)
        {
          pTarget.SetDamageView(StateLabel.VIEW_HP_DAMAGE, damage_info[no0].damage, physicalrate_damage, add_regi);
          pTarget.AddHP(-damage_info[no0].damage);
        }
        if (damage_info[no0].targetType == eDamageTarget.MP)
        {
          pTarget.SetDamageView(StateLabel.VIEW_MP_DAMAGE, damage_info[no0].damage, physicalrate_damage, add_regi);
          pTarget.AddMP(-damage_info[no0].damage);
        }

         // ミッション ダメージ記録.
        SingletonMonoBehaviour<GlobalParam>.I.Trophy_SetBattleDamage(m_Active, damage_info[no0].damage);
        
        if (damage_info[no0].damage > 0) { total_damage += damage_info[no0].damage; }
      }
    }

    yield break;
  }

  /// <summary>
  /// Skills allow counterattacks only when their DB CounterFlag is set. Living targets that pass
  /// _CheckRefChara are added in tile-list order, which is the order they strike in.
  /// </summary>
  void SetRefSkillCharaList()
  {
    m_RefCharaList.Clear();

    if (m_Active == null) { return; }
    if (m_Active.s.HpNow <= 0) { return; }

    if (!m_SkillFunc.GetDB().CounterFlag) { return; }

    for (int no0 = 0; no0 < m_TargetMapList.Count; no0++)
    {
      CharaInfo pChara = m_TargetMapList[no0].GetCharaInfo();
      if (pChara == null) { continue; }
      
      if (pChara.s.HpNow <= 0) { continue; }
      
      if (_CheckRefChara(m_Active, pChara))
      {
        lorriMex.RLib.AddEx<CharaInfo>(m_RefCharaList, pChara);
      }
    }
  }
  #endregion

  #region 全スキル使用前共通

  // 移動先決定.
  MapInfo GetMoveSkillMap()
  {
    if(!m_SkillFunc.GetType_UserMove()) { return null; }
    
    eCharaSize size = (eCharaSize)m_Active.GetParam(eCharaParam.CHARA_SIZE);

    int maxLen = 0;
    MapInfo NewMap = null;
    
    for (int no0 = 0; no0 < m_TargetMapList.Count; no0++)
    {
      MapInfo pTargetMap = m_TargetMapList[no0];
      if (pTargetMap == null) { continue; }
      
      CharaInfo pTarget = pTargetMap.GetCharaInfo();
      if (pTarget == null) { continue; }
      
      if ((pTargetMap.x != m_Active.s.PosX) && (pTargetMap.y != m_Active.s.PosY)) { continue; }

      MapInfo pNearMap = m_Active.CheckTargetBack(pTarget);
      if (pNearMap == null) { continue; }
      
      // Fills the tile's height, move and top fields for the user's size before
      // CheckLenMoveEnable. These fields are written onto the shared MapInfo objects.
      pNearMap.CharaHeightTop10    = m_Active.GetHeightTop(pNearMap, size);
      pNearMap.CharaHeightBottom10 = m_Active.GetHeightBottom(pNearMap, size);
      pNearMap.CharaMoveFlag       = m_Active.GetMoveFlag(pNearMap, size);
      pNearMap.CharaNoTop          = m_Active.GetNoTop(pNearMap, size);
      if (!m_Active.CheckLenMoveEnable(pNearMap)) { continue; }

      int len = Mathf.Abs(m_Active.s.PosX - pNearMap.x) + Mathf.Abs(m_Active.s.PosY - pNearMap.y);
      if (len <= maxLen) { continue; }

      maxLen = len;
      NewMap = pNearMap;
    }

    eMoveType move = (eMoveType)m_Active.GetParam(eCharaParam.MOVE_TYPE);
    List<Vector2Int> move_list = m_Active.GetRangeSkillList();
    for (int no0 = 0; no0 < move_list.Count; no0++)
    {
      MapInfo pCorrectMap = m_Battle.GetMapData(move_list[no0].x, move_list[no0].y);
      if (pCorrectMap == null) { continue; }

      if ((pCorrectMap.x != m_Active.s.PosX) && (pCorrectMap.y != m_Active.s.PosY)) { continue; }

      //最遠距離に配置し更新.
      pCorrectMap.CharaHeightTop10    = m_Active.GetHeightTop(pCorrectMap, size);
      pCorrectMap.CharaHeightBottom10 = m_Active.GetHeightBottom(pCorrectMap, size);
      pCorrectMap.CharaMoveFlag       = m_Active.GetMoveFlag(pCorrectMap, size);
      pCorrectMap.CharaNoTop          = m_Active.GetNoTop(pCorrectMap, size);
      if (!m_Active.CheckLenMoveEnable(pCorrectMap)) { continue; }
      // Range tiles must also pass the stop check for the user's size and move type; tiles behind
      // targets do not.
      if (!m_Active.CheckLenMoveStopCheckSet(pCorrectMap.x, pCorrectMap.y, size, move)) { continue; }

      int len = Mathf.Abs(m_Active.s.PosX - pCorrectMap.x) + Mathf.Abs(m_Active.s.PosY - pCorrectMap.y);
      if (len <= maxLen) { continue; }

      maxLen = len;
      NewMap = pCorrectMap;
    }

    return NewMap;
  }

  #endregion

  #region 死亡解放

  /// <summary>
  /// Lays out the drop window from GlobalParam's drop totals, using the same height formula as the
  /// chest list.
  /// </summary>
  void InitializeDeadDropList()
  {
    SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE(3, false, 0.0f);

    int listNum = SingletonMonoBehaviour<GlobalParam>.I.dropItemList.Count;
    if (SingletonMonoBehaviour<GlobalParam>.I.dropMoney > 0) { listNum++; }
    
    float h = DF.SEARCH_LIST_H + (listNum * DF.LIST_ITEM_H);
    if (h > DF.SEARCH_LIST_MAX_H) { h = DF.SEARCH_LIST_MAX_H; }
    m_UIMain.dropList.SetWindowHeight(h);
    
    m_UIMain.dropList.Setup(listNum, OnDeadDropListUpdate, true);
    m_UIMain.dropList.SetWindowText(SystemTextLabel.TXT_DIALOG_NAME_DROP);
    m_UIMain.dropList.SetAnimation(lorriMex.eUIAnimation.SCALE_IN, lorriMex.eUIAnimation.SCALE_OUT);
    m_UIMain.dropList.StartAnimation();
  }

  /// <summary>
  /// Row 0 is always drawn as the money row and item rows start at 1, regardless of the money
  /// amount.
  /// </summary>
  void OnDeadDropListUpdate(int _index, int _selectPos, Component _item)
  {
    var item = _item as UIScrollList_ChildBase;
    item.AllDisable();

    if (_index == 0)
    {
      WrappingText.SetTextEx(item.txtName, SingletonMonoBehaviour<GlobalParam>.I.dropMoney.ToString("N0") + DF.LIST_MONEY_G, true);
      WrappingText.SetColor(item.txtName, SetColorLabel.COLOR_TXT_BASE);
      WrappingImage.SetIcon(item.iconImage, BaseIconLabel.COMMON_MONEY);
      return;
    }

    int itemNo = _index - 1;
    if (SingletonMonoBehaviour<GlobalParam>.I.dropItemList.Count <= 0) { return; }
    if ((itemNo < 0) || (itemNo >= SingletonMonoBehaviour<GlobalParam>.I.dropItemList.Count)) { return; }

    var drop = SingletonMonoBehaviour<GlobalParam>.I.dropItemList[itemNo];

    if (drop.item != ItemLabel.NONE)
    {
      var itemData = ExcelDBController.GetData(drop.item);

      WrappingText.SetLanguageText(item.txtName, itemData.ItemName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(drop, SetColorLabel.COLOR_TXT_BASE), true);
      WrappingImage.SetIcon(item.iconImage, itemData.IconName);
    }

    if (drop.equip != EquipLabel.NONE)
    {
      var equipData = ExcelDBController.GetData(drop.equip);

      WrappingText.SetLanguageText(item.txtName, equipData.EquipName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(drop, SetColorLabel.COLOR_TXT_BASE), true);
      WrappingImage.SetIcon(item.iconImage, equipData.IconName[0]);
    }

    if (drop.rune != RuneLabel.NONE)
    {
      var runeData = ExcelDBController.GetData(drop.rune);

      WrappingText.SetLanguageText(item.txtName, runeData.RuneName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(drop, SetColorLabel.COLOR_TXT_BASE), true);
      WrappingImage.SetIcon(item.iconImage, runeData.IconName);
    }

    int num = SingletonMonoBehaviour<GlobalParam>.I.GetHaveNum(drop);
    int max = SingletonMonoBehaviour<GlobalParam>.I.GetHaveMax(drop);

    var activeColor = SetColorLabel.COLOR_TXT_BASE;
    if (num + drop.num6 >= max) { activeColor = SetColorLabel.COLOR_TXT_RED; }

    WrappingText.SetNum(item.object01TxtNum, drop.num6, activeColor);
  }

  /// <summary>
  /// Registers the death handler, which is reached from TRAP_END.
  /// </summary>
  void SceneAwake_Dead()
  {
    RegistPhase(null, null, PhaseUpdate_Dead, null);  
  }

  /// <summary>
  /// Flow: DEAD_INIT4 collects the dead and centres the camera, DEAD_SCP queues death scripts,
  /// DEAD_SCP_PLAY and DEAD_SCP_WAIT play them one at a time, DEAD_MAIN starts the deaths,
  /// DEAD_WAIT shows drops, and DEAD_END moves on to level-ups. With no dead it jumps straight to
  /// DEAD_END.
  /// </summary>
  bool PhaseUpdate_Dead()
  {
    switch ((ePhase)GetPhase())
    {
      case ePhase.DEAD_INIT4:
        {
          // マップが色変化中なら待つ.
          if (m_Battle.IsColorBusy()) { return true; }

          // カメラ追跡待機.
          if (Scene_Battle_Behaviour.R.mapCamera.isZoom()) { return true; }

          SingletonMonoBehaviour<GlobalParam>.I.dropMoney = 0;
          SingletonMonoBehaviour<GlobalParam>.I.dropItemList.Clear();

          _SetDeadList();
          
          if (m_DeadList.Count <= 0)
          {
            SetPhase((int)ePhase.DEAD_END);
            return true;
          }

          // The camera target is the average of the dead characters' map positions, so two deaths
          // centre between them. Every position is also fed to the auto zoom.
          Vector3 center = Vector3.zero;
          for (int no0 = 0; no0 < m_DeadList.Count; no0++)
          {
            center += Scene_Battle_Behaviour.R.battle.GetMapPosition(m_DeadList[no0].s.PosX, m_DeadList[no0].s.PosY);
            Scene_Battle_Behaviour.R.mapCamera.SetAnimationAutoZoom(m_DeadList[no0].s.PosX, m_DeadList[no0].s.PosY);
          }
          center /= m_DeadList.Count;

          Scene_Battle_Behaviour.R.mapCamera.SetAttach(center);

          SetPhase((int)ePhase.DEAD_SCP);

          KeyAnnounceUpdate();
        }
        return true;

      case ePhase.DEAD_SCP:
        {
          if (m_Battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE)) { return true; }

          m_DeadScpList.Clear();

          for (int no0 = 0; no0 < m_DeadList.Count; no0++)
          {
            CharaInfo pChara = m_DeadList[no0];
            // Only characters that the guts check leaves without GatsuTmp queue a death script,
            // and only when they have one.
            pChara.GatsuCheck();

            if (!pChara.GatsuTmp)
            {
              RurleDeadPlayInfo playInfo = pChara.GetDeadPlayScpInfo();
              if (playInfo != null)
              {
                lorriMex.RLib.AddEx<ScpLabel>(m_DeadScpList, playInfo.scpLabel);
              }
            }
          }

          SetPhase((int)ePhase.DEAD_SCP_PLAY);
        }
        return true;

      case ePhase.DEAD_SCP_PLAY:
        {
          if (m_DeadScpList.Count > 0)
          {
            SingletonMonoBehaviour<GlobalParam>.I.ScpEndFunc = eScpEnd.NONE;
            SingletonMonoBehaviour<ScpManager>.I.SetData(m_DeadScpList[0]);
            m_DeadScpList.RemoveAt(0);
          }

          SetPhase((int)ePhase.DEAD_SCP_WAIT);
        }
        return true;

      case ePhase.DEAD_SCP_WAIT:
        {
          if (SingletonMonoBehaviour<ScpManager>.I.isEnable()) { return true; }
          
          //次に誰かが死んでいるなら演出を続ける.
          if (m_DeadScpList.Count > 0)
          {
            SetPhase((int)ePhase.DEAD_SCP_PLAY);
            return true;
          }

          SetPhase((int)ePhase.DEAD_MAIN);

          KeyAnnounceUpdate();
        }
        return true;

      case ePhase.DEAD_MAIN:
        {
          // カメラ追跡待機.
          if (m_Battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE)) { return true; }
          
          for (int no0 = 0; no0 < m_DeadList.Count; no0++)
          {
            CharaInfo pChara = m_DeadList[no0];
            bool isNoItemDrop = false;

            // An enemy with no damage source died without being struck in this action, so it drops
            // nothing.
            if(pChara.s.UType == eUType.ENEMY && pChara.pDmgSrc == null )
            {
              //倒されていない敵が死んだ場合はアイテム出現無し.
              isNoItemDrop = true;
            }

            //死亡演出.
            pChara.SetBattleDead(isNoItemDrop);
          }

          SetPhase((int)ePhase.DEAD_WAIT);
        }
        return true;

      // Waits for every death and guts effect, then shows the money and each dropped item gathered
      // during the deaths.
      case ePhase.DEAD_WAIT:
        {
          for (int no0 = 0; no0 < m_DeadList.Count; no0++)
          {
            if (m_DeadList[no0].DeadBusy) { return true; }
            if (m_DeadList[no0].BusyGutsEffect()) { return true; }
          }

          // ゲット表示.
          if (SingletonMonoBehaviour<GlobalParam>.I.dropMoney > 0)
          {
            m_UIMain.funcWindow.SetParam(SingletonMonoBehaviour<GlobalParam>.I.dropMoney.ToString("N0") + DF.LIST_MONEY_G, BaseIconLabel.COMMON_MONEY);
          }

          for (int no0 = 0; no0 < SingletonMonoBehaviour<GlobalParam>.I.dropItemList.Count; no0++)
          {
            m_UIMain.funcWindow.GetItem(SingletonMonoBehaviour<GlobalParam>.I.dropItemList[no0]);
          }

          SetPhase((int)ePhase.DEAD_END);
        }
        return true;

      case ePhase.DEAD_END:
        {
          SetPhase((int)ePhase.LVUP_INIT);
        }
        return true;
    }
    return false;
  }

  /// <summary>
  /// Collects characters that are placed on the map, in map battle state and at HP 0 or below,
  /// players first and then enemies.
  /// </summary>
  void _SetDeadList()
  {
    m_DeadList.Clear();

    for (int no0 = 0; no0 < SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Count; no0++)
    {
      CharaInfo pChara = SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList[no0];
      if (pChara == null) { continue; }
      if ((pChara.s.PosX < 0) || (pChara.s.PosY < 0)) { continue; }
      if (pChara.s.BattleFlag != eBattleChara.MAP) { continue; }
      if (pChara.s.HpNow > 0) { continue; }
      if (m_DeadList.Contains(pChara)) { continue; }
      
      lorriMex.RLib.AddEx<CharaInfo>(m_DeadList, pChara);
    }

    for (int no0 = 0; no0 < SingletonMonoBehaviour<GlobalParam>.I.EnemyList.Count; no0++)
    {
      CharaInfo pChara = SingletonMonoBehaviour<GlobalParam>.I.EnemyList[no0];
      if (pChara == null) { continue; }
      if ((pChara.s.PosX < 0) || (pChara.s.PosY < 0)) { continue; }
      if (pChara.s.BattleFlag != eBattleChara.MAP) { continue; }
      if (pChara.s.HpNow > 0) { continue; }
      if (m_DeadList.Contains(pChara)) { continue; }
      
      lorriMex.RLib.AddEx<CharaInfo>(m_DeadList, pChara);
    }
  }

  #endregion

  #region トラップ解放

  /// <summary>
  /// Registers the trap handler, which is the first link of the post-action chain.
  /// </summary>
  void SceneAwake_Trap()
  {
    RegistPhase(null, null, PhaseUpdate_Trap, null);  
  }

  /// <summary>
  /// Collects characters standing on traps, centres the camera on them, triggers each trap, waits
  /// until none is busy, then always continues to DEAD_INIT4.
  /// </summary>
  bool PhaseUpdate_Trap()
  {
    switch ((ePhase)GetPhase())
    {
      case ePhase.TRAP_INIT4:
        {
          // マップが色変化中なら待つ.
          if (m_Battle.IsColorBusy()) { return true; }

          // カメラ追跡待機.
          if (Scene_Battle_Behaviour.R.mapCamera.isZoom()) { return true; }

          // Drop totals are reset before traps run; DEAD_INIT4 resets them again before collecting
          // the dead.
          SingletonMonoBehaviour<GlobalParam>.I.dropMoney = 0;
          SingletonMonoBehaviour<GlobalParam>.I.dropItemList.Clear();
          _SetTrapList();
          
          if (m_TrapList.Count <= 0)
          {
            SetPhase((int)ePhase.TRAP_END);
            return true;
          }

          Vector3 center = Vector3.zero;
          for (int no0 = 0; no0 < m_TrapList.Count; no0++)
          {
            center += Scene_Battle_Behaviour.R.battle.GetMapPosition(m_TrapList[no0].s.PosX, m_TrapList[no0].s.PosY);
            Scene_Battle_Behaviour.R.mapCamera.SetAnimationAutoZoom(m_TrapList[no0].s.PosX, m_TrapList[no0].s.PosY);
          }
          center /= m_TrapList.Count;

          Scene_Battle_Behaviour.R.mapCamera.SetAttach(center);

          SetPhase((int)ePhase.TRAP_MAIN);

          KeyAnnounceUpdate();
        }
        return true;

      case ePhase.TRAP_MAIN:
        {
          if (m_Battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE)) { return true; }

          for (int no0 = 0; no0 < m_TrapList.Count; no0++)
          {
            m_TrapList[no0].SetBattleTrap();
          }

          SetPhase((int)ePhase.TRAP_WAIT);
        }
        return true;

      case ePhase.TRAP_WAIT:
        {
          for (int no0 = 0; no0 < m_TrapList.Count; no0++)
          {
            if (m_TrapList[no0].TrapBusy) { return true; }
          }

          SetPhase((int)ePhase.TRAP_END);
        }
        return true;

      case ePhase.TRAP_END:
        {
          SetPhase((int)ePhase.DEAD_INIT4);
        }
        return true;
    }
    return false;
  }

  /// <summary>
  /// Living, placed, grounded characters on a trap are included and have guts blocked; both
  /// floating move types are skipped. Players are checked against map object traps and enemies
  /// against skill traps.
  /// </summary>
  void _SetTrapList()
  {
    m_TrapList.Clear();

    for (int no0 = 0; no0 < SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Count; no0++)
    {
      CharaInfo pChara = SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList[no0];
      if (pChara == null) { continue; }
      if ((pChara.s.PosX < 0) || (pChara.s.PosY < 0)) { continue; }
      if (pChara.s.BattleFlag != eBattleChara.MAP) { continue; }
      if (pChara.s.HpNow <= 0) { continue; }

      eMoveType moveType = (eMoveType)pChara.GetParam(eCharaParam.MOVE_TYPE);
      if (moveType == eMoveType.FLOAT_ACTIVE)  { continue; }
      if (moveType == eMoveType.FLOAT_PASSIVE) { continue; }

      if (Scene_Battle_Behaviour.R.battle.GetMapObjectTrap(pChara.s.PosX, pChara.s.PosY) == null) { continue; }
      if (m_TrapList.Contains(pChara)) { continue; }

      pChara.BlockGatsu = true;

      lorriMex.RLib.AddEx<CharaInfo>(m_TrapList, pChara);
    }

    for (int no0 = 0; no0 < SingletonMonoBehaviour<GlobalParam>.I.EnemyList.Count; no0++)
    {
      CharaInfo pChara = SingletonMonoBehaviour<GlobalParam>.I.EnemyList[no0];
      if (pChara == null) { continue; }
      if ((pChara.s.PosX < 0) || (pChara.s.PosY < 0)) { continue; }
      if (pChara.s.BattleFlag != eBattleChara.MAP) { continue; }
      if (pChara.s.HpNow <= 0) { continue; }
      
      eMoveType moveType = (eMoveType)pChara.GetParam(eCharaParam.MOVE_TYPE);
      if (moveType == eMoveType.FLOAT_ACTIVE)  { continue; }
      if (moveType == eMoveType.FLOAT_PASSIVE) { continue; }
      
      if (Scene_Battle_Behaviour.R.battle.GetMapSkillTrap(pChara.s.PosX, pChara.s.PosY) == null) { continue; }
      if (m_TrapList.Contains(pChara)) { continue; }

      pChara.BlockGatsu = true;
      lorriMex.RLib.AddEx<CharaInfo>(m_TrapList, pChara);
    }
  }

  #endregion
  
  #region レベルアップ解放

  /// <summary>
  /// Registers the level-up handler, which is reached from DEAD_END.
  /// </summary>
  void SceneAwake_Lvup()
  {
    RegistPhase(null, null, PhaseUpdate_Lvup, null);  
  }

  /// <summary>
  /// LVUP_INIT restores zoom and builds the list, which also awards the pending EXP. With nobody
  /// levelling it skips to LVUP_END; otherwise it centres the camera, plays effects and the jingle,
  /// then refreshes each character. LVUP_END returns to m_DeadNext.
  /// </summary>
  bool PhaseUpdate_Lvup()
  {
    switch ((ePhase)GetPhase())
    {
      case ePhase.LVUP_INIT:
        {
          //ズームを戻す.
          if (Scene_Battle_Behaviour.R.mapCamera.GetZoom() != m_SaveZoom)
          {
            Scene_Battle_Behaviour.R.mapCamera.SetAnimationZoom(m_SaveZoom, 0.5f, 0.05f);
          }

          _SetLvupList();

          if (m_LvupList.Count == 0)
          {
            SetPhase((int)ePhase.LVUP_END);
            return true;
          }

          Vector3 center = Vector3.zero;
          for (int no0 = 0; no0 < m_LvupList.Count; no0++)
          {
            center += Scene_Battle_Behaviour.R.battle.GetMapPosition(m_LvupList[no0].s.PosX, m_LvupList[no0].s.PosY);
            Scene_Battle_Behaviour.R.mapCamera.SetAnimationAutoZoom(m_LvupList[no0].s.PosX, m_LvupList[no0].s.PosY);
          }
          center /= m_LvupList.Count;

          Scene_Battle_Behaviour.R.mapCamera.SetAttach(center);

          SetPhase((int)ePhase.LVUP_CSL);

          KeyAnnounceUpdate();
        }
        return true;

      case ePhase.LVUP_CSL:
        {
          if (m_Battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE)) { return true; }

          for (int no0 = 0; no0 < m_LvupList.Count; no0++)
          {
            Scene_Battle_Behaviour.R.lvupEffect.SetParent(m_LvupList[no0]);
          }

          SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlayJingle((int)SEFileLabel.JIN_LVUP);
          SetPhase((int)ePhase.LVUP_EFFECT);
        }
        return true;

      case ePhase.LVUP_EFFECT:
        {
          if (Scene_Battle_Behaviour.R.lvupEffect.IsBusy()) { return true; }
          for (int no0 = 0; no0 < m_LvupList.Count; no0++)
          {
            // AddExp(0) runs after the effect finishes, and the equipment and rune list is
            // refreshed for each levelled character.
            m_LvupList[no0].AddExp(0);
            m_LvupList[no0].SetEquipRuneList();
          }

          SetPhase((int)ePhase.LVUP_END);
        }
        return true;

      case ePhase.LVUP_END:
        {
          SetPhase((int)m_DeadNext);
        }
        return true;
    }
    return false;
  }

  /// <summary>
  /// Awards each living, placed player's TmpExp. Summoned or elemental characters, characters at
  /// DF.MAX_LV and NPCs send it to the stage EXP bonus instead. The popup shows TmpExp scaled by
  /// GetExpAddPer, for example 40 at 25 gives 50, while AddExp receives TmpExp itself. Characters
  /// with Exp4 of 100 or more below level 99 join the list.
  /// </summary>
  void _SetLvupList()
  {
    m_LvupList.Clear();
    
    for (int no0 = 0; no0 < SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList.Count; no0++)
    {
      CharaInfo pChara = SingletonMonoBehaviour<GlobalParam>.I.BattlePlayerList[no0];
      if (pChara == null) { continue; }
      if ((pChara.s.PosX < 0) || (pChara.s.PosY < 0)) { continue; }
      if (pChara.s.BattleFlag != eBattleChara.MAP) { continue; }
      if (pChara.s.HpNow <= 0) { continue; }
      if (pChara.TmpExp <= 0) { continue; }

      bool bIsZeroExp = false;

      // 召喚.
      if (pChara.IsState(StateLabel.OTH_SUMMON_CHARA) || pChara.IsState(StateLabel.OTH_ELEMENTAL_CHARA))
      {
        bIsZeroExp = true;
      }

      //ここだけ直.
      if (pChara.s.Lv >= DF.MAX_LV)
      {
        bIsZeroExp = true;
      }

      if (pChara.s.NpcFlag)
      {
        bIsZeroExp = true;
      }

      if (bIsZeroExp)
      {
        SingletonMonoBehaviour<GlobalParam>.I.s.StageBonusExp += pChara.TmpExp;
        Scene_Battle_Behaviour.R.uiMain.funcWindow.SetParam("ExpBonus+" + SingletonMonoBehaviour<GlobalParam>.I.GetIntString(pChara.TmpExp), BaseIconLabel.PARAM_EXP);
        pChara.TmpExp = 0;
        continue;
      }

      int exp = pChara.TmpExp * (100 + pChara.GetExpAddPer()) / 100;
      Scene_Battle_Behaviour.R.uiMain.funcWindow.SetParam("Exp+" + SingletonMonoBehaviour<GlobalParam>.I.GetIntString(exp), BaseIconLabel.PARAM_EXP);

      pChara.AddExp(pChara.TmpExp, false, false);
      pChara.TmpExp = 0;

      //ここだけ直.
      if (pChara.s.Exp4 >= 100 && pChara.s.Lv < 99)
      {
        lorriMex.RLib.AddEx<CharaInfo>(m_LvupList, pChara);
      }
    }
  }

  #endregion

  #region 参照攻撃
  /// <summary>
  /// Registers the counterattack handler shared by the attack and skill flows.
  /// </summary>
  void SceneAwake_RefAtk()
  {
    RegistPhase(null, null, PhaseUpdate_RefAtk, null);  
  }

  /// <summary>
  /// REF_INIT skips to REF_END when the counterer is missing, dead or paralyzed, or the target is
  /// missing or dead. REF_MAIN and REF_ACTION mirror the normal attack, without the voice line or
  /// the follow-up. REF_END re-enters the trap chain, which returns to the *_REF_INIT phase stored
  /// in m_DeadNext.
  /// </summary>
  bool PhaseUpdate_RefAtk()
  {
    switch ((ePhase)GetPhase())
    {
      case ePhase.REF_INIT:
        {
          // 反撃不可.
          if ((m_RefActive == null) || (m_RefActive.s.HpNow <= 0) || m_RefActive.IsState(StateLabel.BAD_PARALYZE) || (m_RefTarget == null) || (m_RefTarget.s.HpNow <= 0))
          {
            SetPhase((int)ePhase.REF_END);
            return true;
          }

          m_RefActive.AfterGatsu();
          m_RefTarget.AfterGatsu();

          SetPhase((int)ePhase.REF_MAIN);

          KeyAnnounceUpdate();
        }
        return true;

      case ePhase.REF_MAIN:
        {
          // 弓（銃）ならして矢の方向をターゲットに向ける.
          MapCharaWeaponModelController arrow_controller = m_RefActive.Model.GetWeaponController(Chara3D_ObjectType.Arrow);

          // 弓（銃）ゲームオブジェクトが存在するならアクティブ状態にする.
          if (arrow_controller == null)
          {
            // 通常攻撃として使う武器を装備していないと判定され、カメラの追尾先を固定位置にして終了.
            Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_RefActive, m_RefTarget);
          }
          else
          {
            arrow_controller.gameObject.SetActive(true);
            m_RefActive.SetArrowTarget(m_RefTarget.s.PosX, m_RefTarget.s.PosY);

            // カメラの追尾先を初期化.
            Scene_Battle_Behaviour.R.mapCamera.ResetAttach();
          }

          // 通常攻撃の時間を求める.

          // パラメータではなく大剣.ボウガンで求める.
          Equip equip_activ = m_RefActive.GetEquipDB(eEquipSlot.WEAPON);
          if (equip_activ.EquipType == EquipTypeLabel.BOWGUN)
          {
            // ボウガン打つ時は盾を非表示.
            m_RefActive.Model.SetDispShield(false);
          }

          // モーション前に向き直る修正.
          m_RefActive.s.Direct = m_RefActive.GetLookDirect(m_RefTarget);
          m_RefActive.SetAnimationLookPos(m_RefTarget.s.PosX, m_RefTarget.s.PosY, 0.25f);

          // 攻撃属性を積む.
          m_RefActive.SetAttackType(AnimeTypeLabel.EQUIP_ATTACK1);

          // 攻撃モーション再生.
          m_RefActive.SetAnime(eAnimatorTrigger.TriggerAttack);

          // 待ち時間設定.
          m_WaitTime = equip_activ.WaitTime;

          // イベントを受け取るハンドラを登録.
          if (arrow_controller != null)
          {
            // 弓ならイベント受け取りに登録.
            m_RefActive.Model.SetEffectEventDelegate(null);
          }
          else
          {
            // 剣なら.
            m_RefActive.Model.SetEffectEventDelegate(OnHitEffectRef);
          }

          SetPhase((int)ePhase.REF_ACTION);
        }
        return true;

      case ePhase.REF_ACTION:
        {
          // 待機
          if (m_WaitTime > 0) { m_WaitTime -= Time.deltaTime; return true; }

          // 矢が飛んでいたら終了判定になるまで待つ.
          if (m_RefActive.Model.GetWeaponController(Chara3D_ObjectType.Arrow) != null)
          {
            // 矢が当たるまで永久待機.
            if (!m_RefActive.GetOnArrowHit()) { return true; }
          }

          // アニメーションイベント受け取りハンドラ.
          m_RefActive.Model.SetEffectEventDelegate(null);

          m_RefTarget.pDmgSrc = m_RefActive;
          // The counterer's own damage source is cleared, while the original attacker's source
          // becomes the counterer.
          m_RefActive.pDmgSrc = null;

          int target_hit = MBattle.GetHitAtk(m_RefActive, m_RefTarget);
          if (m_RefTarget.IsState(StateLabel.BUF_PERFECT_ATK_AVD)) { target_hit = 0; }

          for (int no1 = 0; no1 < 2; no1++)
          {
            if (m_RefDamage[no1] == null) { m_RefDamage[no1] = new DamageInfo(); }

            m_RefDamage[no1].Initialize();
          }

          // Power comes from GetRefAtkParam instead of the normal 100-based percent. Paralysis
          // still forces a hit, but a voice line does not.
          m_RefDamage[0] = MBattle.GetDamageAtk(m_RefActive, m_RefTarget, m_RefActive.GetRefAtkParam(), m_RefActive.GetAttackRegiType(), eDamageTarget.HP);
          if (m_RefTarget.IsState(StateLabel.BAD_PARALYZE)) { target_hit = 100; }

          m_WaitTime = 0.5f;
          m_RefAtkHit = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.PercentCheck(m_RefActive, m_RefTarget, target_hit, "命中チェック");
          if (!m_RefAtkHit)
          {
            m_RefTarget.SetDamageView(StateLabel.VIEW_MISS, 0);

            SetPhase((int)ePhase.REF_EFFECT);
            return true;
          }

          // Counterattacks never let DamageMath apply critical but do allow guard. Unlike the
          // normal attack, they award no BP.
          bool isCritical = false;
          bool isGuard    = true;
          
          {
            bool bIsElementVaild;
            bool physicalrate_damage;
            m_RefDamage = MBattle.DamageMath(m_RefActive, m_RefTarget, isCritical, isGuard, m_RefDamage, out bIsElementVaild, out physicalrate_damage);

            int total_damage = 0;
            if (!m_RefDamage[0].IsDamageNone())
            {
              m_RefActive.TmpHateAdd += Mathf.Abs(m_RefDamage[0].damage);

              eCharaParam regi_type = m_RefActive.GetAttackRegiType();
              SystemTextLabel add_regi = m_RefTarget.GetAddRegiLabel(regi_type);
              
              m_RefTarget.SetDamageView(StateLabel.VIEW_HP_DAMAGE, m_RefDamage[0].damage, physicalrate_damage, add_regi);
              m_RefTarget.AddHP(-m_RefDamage[0].damage);

              if(m_RefDamage[0].damage > 0)
              {
                //通常攻撃ダメージフックを呼ぶコルーチンをバトル上で開始する.
                Coroutine coroutine = m_Battle.StartCoroutine(m_RefTarget.DamageNextFunc(m_RefActive, m_RefDamage[0].damage));
              }

              // ミッション ダメージ記録.
              SingletonMonoBehaviour<GlobalParam>.I.Trophy_SetBattleDamage(m_RefActive, m_RefDamage[0].damage);

              //攻撃受ける演出はアニメーションイベントで設定されているため、ここではしない.

              if (m_RefDamage[0].damage > 0) { total_damage += m_RefDamage[0].damage; }
            }
          }

          SetPhase((int)ePhase.REF_EFFECT);
        }
        return true;


      case ePhase.REF_EFFECT:
        {
          if (m_WaitTime > 0) { m_WaitTime -= Time.deltaTime; return true; }
          if (m_RefTarget.IsBattleAtkAfterBusy()) { return true; }
          if (m_AtkEffect.IsAlive()) { return true; }
          if (m_RefActive.IsDamageView()) { return true; }
          if (m_RefTarget.IsDamageView()) { return true; }

          m_RefActive.SetAnimationLookDirect(m_RefActive.s.Direct);
          m_RefActive.SetAnime(eAnimatorTrigger.TriggerAnimChange);
          m_RefTarget.SetAnime(eAnimatorTrigger.TriggerAnimChange);

          // バフ解除.
          if (m_RefActive.IsState(StateLabel.BUF_POWER_CHARGE1))
          {
            m_RefActive.SubStateTurn(StateLabel.BUF_POWER_CHARGE1);
          }
          if (m_RefActive.IsState(StateLabel.BUF_POWER_CHARGE2))
          {
            m_RefActive.SubStateTurn(StateLabel.BUF_POWER_CHARGE2);
          }
          if (m_RefTarget.IsState(StateLabel.BUF_PERFECT_DEF_PYH) && m_RefAtkHit)
          {
            m_RefTarget.SubStateParam(StateLabel.BUF_PERFECT_DEF_PYH, 1);
            if (m_RefTarget.GetStateParamA(StateLabel.BUF_PERFECT_DEF_PYH) <= 0)
            {
               m_RefTarget.DelStateParam(StateLabel.BUF_PERFECT_DEF_PYH);
            }
          }
          // The hide state is removed from the character who was counterattacked, not from the
          // counterer.
          if (m_RefTarget.IsState(StateLabel.BUF_HIDE))
          {
            m_RefTarget.DelStateParam(StateLabel.BUF_HIDE);
          }

          m_RefActive.SetStatusIcon();
          m_RefTarget.SetStatusIcon();

          // 経験値.
          if ((m_RefActive.s.UType == eUType.PLAYE) && (m_RefActive.s.UType != m_RefTarget.s.UType))
          {
            if(m_RefAtkHit)
            {
              m_RefActive.TmpExp += m_RefActive.GetExp(m_RefTarget, (m_RefTarget.s.HpNow <= 0));
            }
          }

          // ボウガンの見え方を戻す.
          if (m_RefActive.GetEquipDB(eEquipSlot.WEAPON).EquipType == EquipTypeLabel.BOWGUN)
          {
            // ボウガン打つ時は盾を非表示.
            m_RefActive.Model.SetDispShield(true);
          }

          SetPhase((int)ePhase.REF_END);
        }
        return true;

      case ePhase.REF_END:
        {
          SetPhase((int)ePhase.TRAP_INIT4);
        }
        return true;
    }
    return false;
  }

  /// <summary>
  /// Animation event handler for melee counterattacks. It plays the counterer's effect in the
  /// shared slot and zeroes m_WaitTime so REF_ACTION resolves now.
  /// </summary>
  void OnHitEffectRef(int effect_id)
  {
    m_AtkEffect.LoadToPlay(m_RefActive.GetAttackEffect(), m_RefTarget.Model.transform, Vector3.zero, m_RefTarget.FindPosition(eEffecPos.BASE), 0, 0, 0, 0, 0, 0, 0, 0, 0);
    m_WaitTime = 0;
  }

  #endregion

  #region バフアイコン詳細

  /// <summary>
  /// The buff list phase hands key announce and per-frame updates to buffListL; EndBuffList_Direct
  /// brings control back.
  /// </summary>
  void SceneAwake_BuffList()
  {
    RegistPhase(null, PhaseKeyAnnounceUpdate_BuffList, PhaseUpdate_BuffList, null);  
  }

  /// <summary>
  /// Only BUFF_LIST adds key hints here; every other phase is left untouched.
  /// </summary>
  void PhaseKeyAnnounceUpdate_BuffList()
  {
    switch ((ePhase)GetPhase())
    {
      case ePhase.BUFF_LIST:
        {
          m_UIMain.buffListL.SetKeyAnnounce();
        }
        return;
    }
  }

  /// <summary>
  /// Returns true while in BUFF_LIST, leaving buffListL's own UpdateFunc to handle input.
  /// </summary>
  bool PhaseUpdate_BuffList()
  {
    switch ((ePhase)GetPhase())
    {
      case ePhase.BUFF_LIST:
        {
          m_UIMain.buffListL.UpdateFunc();
        }
        return true;
    }
    return false;
  }

  #endregion

  #region カーソル直接向き

  /// <summary>
  /// Registers the direction-choice phases with empty start and end coroutines.
  /// </summary>
  void SceneAwake_Direct()
  {
    RegistPhase(SeqStart_Direct, PhaseKeyAnnounceUpdate_Direct, PhaseUpdate_Direct, SeqEnd_Direct);  
  }

  IEnumerator SeqStart_Direct()
  {
    yield break;
  }

  IEnumerator SeqEnd_Direct()
  {
    yield break;
  }

  /// <summary>
  /// A always confirms. Y for changing the info page is offered only when the damage test panel is
  /// hidden and a character is under the cursor.
  /// </summary>
  void PhaseKeyAnnounceUpdate_Direct()
  {
    switch ((ePhase)GetPhase())
    {
      case ePhase.DIRECT_MAIN:
        {
          CharaInfo vChara = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

          SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM);
          if ((!m_UIMain.damageTestL.IsView()) && (vChara != null)) { SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_INFO_CHANGE); } // 情報変更
          m_Battle.PhaseKeyAnnounceUpdate_Map();
          m_Battle.PhaseKeyAnnounceUpdate_Stick(true, false);
        }
        return;
    }
  }

  /// <summary>
  /// DIRECT_INIT centres the camera, starts the direction cursor, moves the cursor to the character
  /// and refreshes the battle info. DIRECT_MAIN then reads direction, camera, stick, Y and A input,
  /// in that order of priority.
  /// </summary>
  bool PhaseUpdate_Direct()
  {
    switch ((ePhase)GetPhase())
    {
      case ePhase.DIRECT_INIT:
        {
          // カメラ追跡待機.
          if (m_Battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE)) { return true; }

          // マップが色変化中なら待つ.
          if (m_Battle.IsColorBusy()) { return true; }

          Scene_Battle_Behaviour.R.mapCamera.SetAttach(m_Active.s.PosX, m_Active.s.PosY);
          
          Scene_Battle_Behaviour.R.mapCursor.DirectAngleStart(m_Active);

          // 元カーソルの位置に戻す.
          Seq.SetCslPos(m_Active.s.PosX, m_Active.s.PosY);

          m_UIMain.battleInfo.StartAnimation();
          m_UIMain.battleInfo.SetParam(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY, SingletonMonoBehaviour<GlobalParam>.I.s.Turn, SingletonMonoBehaviour<GlobalParam>.I.turnLimit, SingletonMonoBehaviour<GlobalParam>.I.s.operation, false);
          MBattle.SetCursorCharaInfo(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);

          SetPhase((int)ePhase.DIRECT_MAIN);

          KeyAnnounceUpdate();
        }
        return true;
      
      case ePhase.DIRECT_MAIN:
        {
          // カメラ追跡待機.
          if (m_Battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE)) { return true; }

          // マップが色変化中なら待つ.
          if (m_Battle.IsColorBusy()) { return true; }

          // The camera-relative input is turned into an absolute direction. Only a change from the
          // current facing turns the character and restarts the direction cursor.
          eDirect direct = Scene_Battle_Behaviour.R.mapCamera.CameraMoveDirect();
          if ((direct != eDirect.NONE) && (direct != m_Active.s.Direct))
          {
            // direct反映(カメラ相対→絶対へ).
            SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_MAP_CSL, false, 0.0f);

            m_Active.SetDirect(direct);
            m_Active.SetAnime(eAnimatorTrigger.TriggerAnimChange);
            Scene_Battle_Behaviour.R.mapCursor.DirectAngleStart(m_Active);
            return true;
          }
          
          if (Scene_Battle_Behaviour.R.mapCamera.CameraInputSet())
          {
            KeyAnnounceUpdate();
            return true;
          }

          // バフアイコン詳細.
          if (m_Battle.Update_LeftStick())
          {
            SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK, false, 0.0f);

            Scene_Battle_Behaviour.R.uiMain.SetOrderListLRActive(false);
            Scene_Battle_Behaviour.R.battle.SelectBlinkStop();
            Scene_Battle_Behaviour.R.mapCursor.DirectAngleEnd();

            m_UIMain.buffListL.SetAnimationType(lorriMex.eUIAnimation.MOVE_LEFT_IN, lorriMex.eUIAnimation.MOVE_LEFT_OUT);
            m_UIMain.buffListL.StartAnimation();
            m_UIMain.buffListL.Initialize(m_Active, m_UIMain.charaInfoSub, true, KeyAnnounceUpdate, EndBuffList_Direct, null);

            SetPhase((int)ePhase.BUFF_LIST);
            KeyAnnounceUpdate();
            return true;
          }

          if (m_Battle.Update_RightStick(null))
          {
            KeyAnnounceUpdate();
            return true;
          }

          if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.Y) && (!m_UIMain.damageTestL.IsView()))
          {
            CharaInfo vChara = m_Battle.GetMapChara(SingletonMonoBehaviour<GlobalParam>.I.s.CslX, SingletonMonoBehaviour<GlobalParam>.I.s.CslY);
            if (vChara == null) { return true; }

            // The page cycles 0, 1, 2, then wraps to -1: reaching 3 resets it, so from 2 the next
            // press gives -1 and the one after gives 0.
            SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage += 1;
            if (SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage >= 3)
            {
              SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage = -1;
            }
            SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK, false, 0.0f);
            m_UIMain.charaInfoSub.SetParam(SingletonMonoBehaviour<GlobalParam>.I.CharaInfoPage, vChara, true);
            return true;
          }
          
          // If auto mode is on, the facing is set for hate with SetAIDirect and the turn ends
          // without waiting for A.
          if(SingletonMonoBehaviour<GlobalParam>.I.aiFunc)
          {
            //ヘイト値用向きセット.
            MBattle.SetAIDirect(m_Active);

            Scene_Battle_Behaviour.R.mapCursor.DirectAngleEnd();
            SingletonMonoBehaviour<UIKeyAnnounce>.I.EndAnimation();

            SetPhase((int)ePhase.END);
            MBattle.NextChara(m_Active);
            return true;
          }

          if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
          {
            SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK, false, 0.0f);

            Scene_Battle_Behaviour.R.mapCursor.DirectAngleEnd();
            SingletonMonoBehaviour<UIKeyAnnounce>.I.EndAnimation();

            SetPhase((int)ePhase.END);
            MBattle.NextChara(m_Active);
            return true;
          }
        }
        return true;
    }
    return false;
  }

  /// <summary>
  /// Called by buffListL when the buff list closes. It returns to DIRECT_MAIN and restarts the
  /// direction cursor that was stopped when the list opened.
  /// </summary>
  void EndBuffList_Direct()
  {
    SetPhase((int)ePhase.DIRECT_MAIN);
    Scene_Battle_Behaviour.R.mapCursor.DirectAngleStart(m_Active);
	
	  KeyAnnounceUpdate();
  }

  #endregion
}
