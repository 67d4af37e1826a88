/*
 * Static home for game-wide settings: render queues, rich-text tags, timings, rank and AI
 * thresholds, sound and effect labels, damage sentinels and movement speeds. It also has helpers
 * that turn a direction into a yaw angle and resolve a logical key to a pad button and its icon,
 * swapping A and B on default English and European builds. Further helpers compute status-effect
 * success values from resistances and decide whether a state or knockback lands. Those checks show
 * a damage-view mark on an immune target and fall back to a RandomTableManager percent roll.
 * Settings and debug switches are read from StaticParam.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using InControl;
using lorriMex;

/// <summary>
/// 汎用定数・変数クラス
/// </summary>
public static class DF
{
    //===========================================================
    //
    //	定数宣言
    // 
    //===========================================================
    #region define
    public static readonly int MAP_GRID_RENDER_QUEUE = 2450;
    /// <summary>
    /// These values follow Unity's render queue ranges: 2450 is the AlphaTest queue, 2500 is the
    /// last geometry queue, and 3001 is just past the Transparent queue, so the ground draws after
    /// transparent objects.
    /// </summary>
    public static readonly int CHARA_MODEL_RENDER_QUEUE = 2500;
    public static readonly int WORLD_MAP_GROUND_RENDER_QUEUE = 3001;

    //---------------------------------------------------------
    // 画像・テキスト
    //---------------------------------------------------------
    public static readonly string LIST_MONEY_G = "<size=-4>G</size>"; //リスト表示用G
    /// <summary>
    /// TextMeshPro rich-text tags: size=-3 shrinks the glyph relative to the surrounding text, and
    /// style=Yellow applies the style sheet entry of that name.
    /// </summary>
    public static readonly string WINDOW_MONEY_G = "<size=-3><style=Yellow>G</style></size>"; //ウィンドウ表示用G

    //待ち時間
    public static readonly float RESULT_JINGLE_TIME = 5.0f; //リザルトジングルを鳴らす時間

    //---------------------------------------------------------
    // ゲームサンプル定数
    //---------------------------------------------------------
    public static readonly int BACK_LOG_MAX = 100; //バックログ行数

    //宝箱リストの高さ（報酬リストと同じ寸法：基本72、1行32、最大456）
    public static readonly float SEARCH_LIST_H = 72.0f;
    /// <summary>
    /// If the list grows by LIST_ITEM_H per row from SEARCH_LIST_H, it hits SEARCH_LIST_MAX_H at 12
    /// rows: 72 + 12 × 32 = 456.
    /// </summary>
    public static readonly float LIST_ITEM_H = 32.0f;
    public static readonly float SEARCH_LIST_MAX_H = 456.0f;
    public static readonly float CAMERA_MOVE_DISTANCE = 4.0f; //キーを押しっぱなしで射程テーブルを移動したときの最低移動間隔

    public static readonly float JUMP_SKIP_HEIGHT = 15.0f; //階段段差ジャンプ時のスキップ高さ（1 = 1段差）
    public static readonly float JUMP_BEFOR_WAIT = 0.025f; //ジャンプ時待ち時間
    public static readonly float JUMP_AFTER_WAIT = 0.025f; //ジャンプ時待ち時間

    //クラスランク関係
    public static readonly int CLASS_UP2 = 10;
    public static readonly int CLASS_UP3 = 20;

    //パッシブ強化
    public static readonly int PASSIVE_UP3 = 10;
    public static readonly int PASSIVE_UP4 = 30;
    public static readonly int PASSIVE_UP5 = 50;
    public static readonly int PASSIVE_UP6 = 70;
    public static readonly int PASSIVE_SLOT_MAX = 6;

    public static readonly int JOB_RANK_MAX = 5;

    public static readonly int SUB_JOB_OPEN = 10;
    public static readonly int GOD_2SLOT_OPEN = 20;

	//属性有利不利クエリ分岐参考値
	public static readonly int REF_ATK_PARAM = 50;

	//パーティ加入数・持てる金額
	public static readonly int ADD_CHARA_MAX = 14;
	public static readonly int MAX_MONY = 9999999;

    //パラメータ関係
    public static readonly int MAX_LV = 99;
	public static readonly int ITEM_MAGI_MAX = 99;

    //アイテム最大所持数
    public static readonly int ITEM_MAX_BASE = 9;

    //---------------------------------------------------------
    //	戦場システム変数
    //---------------------------------------------------------
    public static readonly StageLabel TRIAL_LAST_STAGE = StageLabel.STAGE_CAT07; //最終ステージ

    //カメラ移動視点移動速さ
    public static readonly float CAMERA_MOVE_SPEED = 6.0f; //カメラ速さ
    public static readonly float CAMERA_LSTICK_SPEED = 7.0f; //Lスティック速さ

    //カメラ回り込み関連
    public static readonly float CAMERA_RAY_RADIUS = 0.25f; //壁判定の半径

    //行動コマンドの色
    public static readonly Color COMMAND_COLOR_RED = new Color(1.0f, 0x6e / 255.0f, 0x2a / 255.0f); //色違い文字

    //AI再生速度
    public static readonly float AI_FUNC_SPEED = 1.5f;
    /// <summary>
    /// Worked example: with a max HP of 200, the 25% threshold is 50.
    /// </summary>
    public static readonly int DYING_PAR = 25; //瀕死の体力基準：最大の何%か

    public static readonly int COUNT_DEATH_TURN_BASE = 3; //カウントデスのデフォルトターン
    public static readonly int COUNT_DEATH_TURN1 = 1; //カウントデスのデフォルトターン
    public static readonly int COUNT_DEATH_TURN4 = 4; //カウントデスのデフォルトターン
    public static readonly int DEADCOUNT_MAX = 5; //カウント表示アイコン数（1〜5）

    //AIのみ有効関連
    public static readonly int AI_HEAL_PAR1 = 80; //回復の基準値：まだ体力が満タンじゃないなら回復する
    public static readonly int AI_HEAL_PAR2 = 50; //回復の基準値：体力が満タンじゃないなら50パーセントの確率で回復する
    public static readonly int KANSHI_MOVE_PAR_BASE = 25; //見失い判定：最初の成功確率
    public static readonly int KANSHI_MOVE_PAR_WAIT_ADD = 25; //見失い判定：10ターンに1回移動毎の成功確率上昇

    //アロー関連
    public static readonly float ARROW_MOVE_SPEED = 15.0f; //到達までにかかる秒数
    public static readonly float ARROW_LAY_SIZE = 0.08f; //最終的なアローの寸法
    public static readonly float ARROW_MAP_POS_ADD_Y = 0.35f; //マップ上の座標に対して上げる量
    public static readonly float ARROW_ADD_Y_MAX_BOW = 10.0f; //矢の軌道高さ最大
    public static readonly float ARROW_ADD_Y_MAX_GUN = 5.0f; //銃弾軌道高さ最大

    //アウトライン関連
    public static readonly Color OUTLINE_BLACK = new Color(4f / 255.0f, 4f / 255.0f, 4f / 255.0f);
    public static readonly float OUTLINE_BLACK_WIDTH = 4f;
    public static readonly Color OUTLINE_SELECT = new Color(240f / 255.0f, 224f / 255.0f, 48f / 255.0f);
    public static readonly float OUTLINE_SELECT_WIDTH = 2f;

    //攻撃エフェクト関連
    public static readonly float SWAY_WAIT = 0.1f;
    public static readonly float SWAY_TIME = 0.3f;
    public static readonly float SWAY_PARAM = 0.3f;
    /// <summary>
    /// White flash at alpha 76/255, about 0.3 opacity.
    /// </summary>
    public static readonly Color CRI_FLASH_COLOR = new Color(1.0f, 1.0f, 1.0f, 76f / 255.0f);
    public static readonly float CRI_FLASH_TIME = 0.1f;
    public static readonly float CRI_DISP_QUAKE_TIME = 0.2f;
    public static readonly float CRI_DISP_QUAKE_PARAM = 0.1f;
    public static readonly float DAMAGE_VIEW_TIME = 0.16f;

    //攻撃判定背後要素
    public static readonly int BACK_ATTACK_ATK_PARAM = 25;
    public static readonly int BACK_ATTACK_HIT_PARAM = 25;
    public static readonly int SIDE_ATTACK_ATK_PARAM = 15;
    public static readonly int SIDE_ATTACK_HIT_PARAM = 15;
    public static readonly int HEIGT_ATTACK_PARAM_MIN = -25;
    public static readonly int HEIGT_ATTACK_PARAM_MAX = 25;
    public static readonly int HEIGT_ATTACK_PARAM_BOW_MIN = 0;
    public static readonly int HEIGT_ATTACK_PARAM_BOW_MAX = 50;
    public static readonly int HEIGT_ATTACK_PARAM = 5;

    //SPIRITの効果量
    public static readonly int FUNC_MPR_SUB_ATK = 0;
    /// <summary>
    /// Of the six SPIRIT effect amounts, only the skill entry is nonzero.
    /// </summary>
    public static readonly int FUNC_MPR_SUB_BOOST = 0;
    public static readonly int FUNC_MPR_SUB_EVENT = 0;
    public static readonly int FUNC_MPR_SUB_ITEM = 0;
    public static readonly int FUNC_MPR_SUB_SEARCH = 0;
    public static readonly int FUNC_MPR_SUB_SKILL = 50;

    //SE関連
    public static readonly SEFileLabel SE_UI_CSL = SEFileLabel.SE_SYS_04;
    public static readonly SEFileLabel SE_UI_PAGE = SEFileLabel.SE_SYS_06;
    public static readonly SEFileLabel SE_CATEGORY = SEFileLabel.SE_SYS_07;
    public static readonly SEFileLabel SE_LIST_CATE = SEFileLabel.SE_SYS_08;
    public static readonly SEFileLabel SE_MAP_CSL = SEFileLabel.SE_SYS_05;
    public static readonly SEFileLabel SE_OK = SEFileLabel.SE_SYS_01;
    public static readonly SEFileLabel SE_CANCEL = SEFileLabel.SE_SYS_03;
    public static readonly SEFileLabel SE_NG = SEFileLabel.SE_SYS_02;
    public static readonly SEFileLabel SE_SAVELOAD = SEFileLabel.SE_SYS_11;
    public static readonly SEFileLabel SE_CROT = SEFileLabel.SE_SYS_14;
    public static readonly SEFileLabel SE_CZOOM_IN = SEFileLabel.SE_SYS_12;
    public static readonly SEFileLabel SE_CZOOM_OUT = SEFileLabel.SE_SYS_13;

    //デバフ用エフェクト
    public static readonly EffectLabel DEB_EFFECT_ATK = EffectLabel.BTL_039_STATUS_DOWN_RED;
    /// <summary>
    /// Several stats share one effect, e.g. ATK and MAT both use the red status-down effect, and
    /// DEF and MDF both use the blue one.
    /// </summary>
    public static readonly EffectLabel DEB_EFFECT_MAT = EffectLabel.BTL_039_STATUS_DOWN_RED;
    public static readonly EffectLabel DEB_EFFECT_DEF = EffectLabel.BTL_040_STATUS_DOWN_BLUE;
    public static readonly EffectLabel DEB_EFFECT_MDF = EffectLabel.BTL_040_STATUS_DOWN_BLUE;
    public static readonly EffectLabel DEB_EFFECT_HIT = EffectLabel.BTL_041_STATUS_DOWN_GREEN;
    public static readonly EffectLabel DEB_EFFECT_AVD = EffectLabel.BTL_041_STATUS_DOWN_GREEN;
    public static readonly EffectLabel DEB_EFFECT_SPD = EffectLabel.BTL_041_STATUS_DOWN_GREEN;
    public static readonly EffectLabel DEB_EFFECT_CRT = EffectLabel.BTL_042_STATUS_DOWN_YELLOW;
    public static readonly EffectLabel DEB_EFFECT_MPR = EffectLabel.BTL_042_STATUS_DOWN_YELLOW;
    public static readonly EffectLabel DEB_EFFECT_REGI = EffectLabel.BTL_042_STATUS_DOWN_YELLOW;
    public static readonly EffectLabel DEB_EFFECT_MOV = EffectLabel.BTL_042_STATUS_DOWN_YELLOW;
    public static readonly EffectLabel DEB_EFFECT_JMP = EffectLabel.BTL_042_STATUS_DOWN_YELLOW;
    public static readonly EffectLabel DEB_EFFECT_HATE = EffectLabel.BTL_042_STATUS_DOWN_YELLOW;
    public static readonly EffectLabel DEB_EFFECT_ETC = EffectLabel.BTL_043_STATUS_DOWN_WHITE;
    public static readonly EffectLabel DEB_EFFECT_HP = EffectLabel.BTL_043_STATUS_DOWN_WHITE;
    public static readonly EffectLabel DEB_EFFECT_MP = EffectLabel.BTL_043_STATUS_DOWN_WHITE;
    public static readonly EffectLabel DEB_EFFECT_ALL = EffectLabel.BTL_045_STATUS_DOWN_ALL;
    //---------------------------------------------------------
    //	共有定数
    //---------------------------------------------------------
    //ダメージフラグ基準値
    public static readonly int DAMAGE_NONE = -9999999;
    /// <summary>
    /// DAMAGE_QUESTION sits one above DAMAGE_NONE, so the two markers stay distinct; HIT_NONE and
    /// CRI_NONE reuse DAMAGE_NONE's value.
    /// </summary>
    public static readonly int DAMAGE_QUESTION = -9999998; //「???」専用
    public static readonly int HIT_NONE = -9999999;
    public static readonly int CRI_NONE = -9999999;

    //フェード関連
    public static readonly float FADE_TIME = 0.5f; //フェード時間

    //決定ボタンを押した後少し待機
    public static readonly WaitForSeconds BUTTON_WAIT = new WaitForSeconds(0.15f);

    //移動・走りの時間バランス調整（１＝１マス分）
    public static readonly float WALK_NORMAL = 20f / 17f / 10f;
    /// <summary>
    /// WALK_NORMAL and WALK_EVENT both work out to 20/17/10 ≈ 0.118, and WALK_DEAD to 33.3/17/10 ≈
    /// 0.196.
    /// </summary>
    public static readonly float WALK_EVENT = 20f / 17f / 10f;
    public static readonly float WALK_DEAD = 33.3f / 17f / 10f;

    public static readonly float RUN_NORMAL = 3.33f;
    /// <summary>
    /// RUN_EVENT works out to 2.0 and RUN_DEAD to 1.0, against 3.33 for RUN_NORMAL.
    /// </summary>
    public static readonly float RUN_EVENT = 120f / 60f;
    public static readonly float RUN_DEAD = 60f / 60f;
    #endregion
    #region function

    public static float GetDirectRot(eDirect direct)
    {
        //度数法で指定
        if (direct == eDirect.U) { return 0.0f; }       //上(北)
        if (direct == eDirect.D) { return 180.0f; }    //下(南)
        if (direct == eDirect.L) { return 270.0f; }    //左(西)
        if (direct == eDirect.R) { return 90.0f; }    //右(東)
        // Any other eDirect value falls back to 0, the same as U; the four cases run clockwise
        // from U in 90-degree steps.
        return 0.0f;
    }

	//パッドの入力を取得
	public static rPad GetKeyPad(eKeyConfig key_label)
	{
		// A stored config of -1 means the default layout, which the two-argument overload resolves
		// per language.
		int i_config = StaticParam.GetKeyConfig(key_label);
		return GetKeyPad(key_label, i_config);
	}
	/// <summary>
	/// Only param -1 goes through the lookup below. Any other value is cast straight to rPad and
	/// returned, so a remapped key is never changed by the language swap.
	/// </summary>
	public static rPad GetKeyPad(eKeyConfig key_label, int param)
	{
		//大きさ比較のために基準値からずれた値になる場合があるのでその処理

		if(param==-1)
		{
			//英語圏と日本語でボタン配置が異なる→初期コンフィグが切り替わっている
			//基本はFE風だがA/Bが逆になる
			bool b_default_change=false;
			// Example: with param -1 on an EN or EU build, eKeyConfig.A returns rPad.B and
			// eKeyConfig.B returns rPad.A; X, Y and the shoulder buttons are not swapped.
			if(StaticParam.GetBuildLanguage()==rLanguageType.EN) { b_default_change=true; }
			if(StaticParam.GetBuildLanguage()==rLanguageType.EU) { b_default_change=true; }
            if (b_default_change)
			{
				if (key_label == eKeyConfig.A) {return rPad.B;}
				if (key_label == eKeyConfig.B) {return rPad.A;}
			}
			//上記以外はそのままの入力パッドを返す
			if (key_label == eKeyConfig.A) { return rPad.A; }
			if (key_label == eKeyConfig.B) { return rPad.B; }
			if (key_label == eKeyConfig.X) { return rPad.X; }
			if (key_label == eKeyConfig.Y) { return rPad.Y; }
			if (key_label == eKeyConfig.L1) { return rPad.L1; }
			if (key_label == eKeyConfig.R1) { return rPad.R1; }
			if (key_label == eKeyConfig.L2) { return rPad.L2; }
			if (key_label == eKeyConfig.R2) { return rPad.R2; }
		}

		//典型的なパッド以外が入っていた場合そのままパッドを返してよい
		return (rPad)param;
	}

    //キーからアイコンを取得
    public static KeyIconLabel GetKeyIcon(eKeyConfig key_label)
    {
        // Same result as GetKeyPad(key_label) followed by the pad-to-icon lookup.
        rPad pad_label = GetKeyPad(key_label, StaticParam.GetKeyConfig(key_label));
        return GetKeyIcon(pad_label);
    }
    /// <summary>
    /// Takes the config value from the caller instead of reading StaticParam.
    /// </summary>
    public static KeyIconLabel GetKeyIcon(eKeyConfig key_label, int param)
    {
        rPad pad_label = GetKeyPad(key_label, param);
        return GetKeyIcon(pad_label);
    }
    //パッドからアイコンを取得
    private static KeyIconLabel GetKeyIcon(rPad pad_label)
    {
		// The shoulder pads map to differently named icons (L1→L, R1→R, L2→ZL, R2→ZR); any pad
		// outside these eight gives KeyIconLabel.NONE.
		if (pad_label == rPad.A) { return KeyIconLabel.A; }
		if (pad_label == rPad.B) { return KeyIconLabel.B; }
		if (pad_label == rPad.X) { return KeyIconLabel.X; }
		if (pad_label == rPad.Y) { return KeyIconLabel.Y; }
		if (pad_label == rPad.L1) { return KeyIconLabel.L; }
		if (pad_label == rPad.R1) { return KeyIconLabel.R; }
		if (pad_label == rPad.L2) { return KeyIconLabel.ZL; }
		if (pad_label == rPad.R2) { return KeyIconLabel.ZR; }
		return KeyIconLabel.NONE;
    }
    //アイコンからアイコンを取得する差し替え処理
    public static KeyIconLabel GetKeyIcon(KeyIconLabel key_label)
    {
        // Turns a nominal button icon into the icon of the button that is actually bound. Example:
        // on an EN build with the default config, KeyIconLabel.A goes to eKeyConfig.A, then
        // rPad.B, and returns KeyIconLabel.B.
        if (key_label == KeyIconLabel.A) { return GetKeyIcon(eKeyConfig.A); }
        if (key_label == KeyIconLabel.B) { return GetKeyIcon(eKeyConfig.B); }
        if (key_label == KeyIconLabel.X) { return GetKeyIcon(eKeyConfig.X); }
        if (key_label == KeyIconLabel.Y) { return GetKeyIcon(eKeyConfig.Y); }

        if (key_label == KeyIconLabel.L) { return GetKeyIcon(eKeyConfig.L1); }
        if (key_label == KeyIconLabel.R) { return GetKeyIcon(eKeyConfig.R1); }
        if (key_label == KeyIconLabel.ZL) { return GetKeyIcon(eKeyConfig.L2); }
        if (key_label == KeyIconLabel.ZR) { return GetKeyIcon(eKeyConfig.R2); }
        // Icons other than the eight face and shoulder buttons are returned unchanged.
        return key_label;
    }

    #region キャラ状態異常抵抗・成功率
    //より細かく弊害を出したい場合->useの抵抗に対してtargetの加算
    public static int GetStateRegist(CharaInfo pUse, CharaInfo pTarget, int param, eCharaParam regi_type)
    {
        // The debug overrides apply only to a positive param and force COMMON_100. Otherwise the
        // result is param × (COMMON_200 − target resist) / 100 in integer math, with truncation
        // after the multiply. A resist above COMMON_200 makes the result negative for a positive
        // param.
        if (param > 0 && pTarget.s.UType == eUType.ENEMY && StaticParam.GetDebugEnable(eDebugSave.BATTLE_SET))
        {
            return lorriMex.rLibValue.COMMON_100;
        }
        if (param > 0 && StaticParam.GetDebugCharaEnable(eDebugSave.STATE100, pUse))
        {
            return lorriMex.rLibValue.COMMON_100;
        }

        return param * (lorriMex.rLibValue.COMMON_200 - pTarget.GetParam(regi_type)) / 100;
    }

    //ある程度の弊害を出す
    public static int GetBadStateRegist(CharaInfo pUse, CharaInfo pTarget, int param, eCharaParam regi_type)
    {
        // Same computation and debug overrides as GetStateRegist.
        if (param > 0 && pTarget.s.UType == eUType.ENEMY && StaticParam.GetDebugEnable(eDebugSave.BATTLE_SET))
        {
            return lorriMex.rLibValue.COMMON_100;
        }
        if (param > 0 && StaticParam.GetDebugCharaEnable(eDebugSave.STATE100, pUse))
        {
            return lorriMex.rLibValue.COMMON_100;
        }
        return param * (lorriMex.rLibValue.COMMON_200 - pTarget.GetParam(regi_type)) / 100;
    }

    //かなりの弊害
    public static int GetDeBuffRegist(CharaInfo pUse, CharaInfo pTarget, int param, eCharaParam regi_type = eCharaParam.REGI_SPIRIT)
    {
        // Same computation as GetStateRegist; only regi_type defaults to REGI_SPIRIT.
        if (param > 0 && pTarget.s.UType == eUType.ENEMY && StaticParam.GetDebugEnable(eDebugSave.BATTLE_SET))
        {
            return lorriMex.rLibValue.COMMON_100;
        }
        if (param > 0 && StaticParam.GetDebugCharaEnable(eDebugSave.STATE100, pUse))
        {
            return lorriMex.rLibValue.COMMON_100;
        }
        return param * (lorriMex.rLibValue.COMMON_200 - pTarget.GetParam(regi_type)) / 100;
    }

    //【精神魔法】より細かく弊害を出したい場合->useの抵抗に対してtargetの加算
    public static int GetMagicBadStateRegist(CharaInfo pUse, CharaInfo pTarget, int param, eCharaParam regi_type)
    {
        // Unlike the other three, the BATTLE_SET override here also needs the user to be a player
        // unit.
        if (param > 0 && pUse.s.UType == eUType.PLAYE && pTarget.s.UType == eUType.ENEMY && StaticParam.GetDebugEnable(eDebugSave.BATTLE_SET))
        {
            return lorriMex.rLibValue.COMMON_100;
        }
        if (param > 0 && StaticParam.GetDebugCharaEnable(eDebugSave.STATE100, pUse))
        {
            return lorriMex.rLibValue.COMMON_100;
        }
        // Each MAT is read against the other unit. The expression is evaluated left to right with
        // integer truncation at each division. Example: user MAT 30, param 50, target MAT 40 gives
        // 1500 / 40 = 37, which is then scaled by (COMMON_200 − resist) / 100.
        int kuri_magic = pUse.GetParam(eCharaParam.MAT, pTarget);
        int taisyo_magic = pTarget.GetParam(eCharaParam.MAT, pUse);
        return kuri_magic * param / taisyo_magic * (lorriMex.rLibValue.COMMON_200 - pTarget.GetParam(regi_type)) / 100;
    }

    //魔法のステートの成功率処理
    //en	Judgment process of success probability of magic state.
    public static bool CheckStatePer(CharaInfo pTarget, StateLabel state_type, int per)
    {
        //返しというか多重掛け防止というか、バフ系のノックバック防止
        if (state_type == StateLabel.VIEW_BACK_KNOCK && pTarget.KnockBackBlock())
        {
            //視認用の無効表示
            pTarget.SetDamageView(StateLabel.BUF_KNOCKBACK_INVALID);
            // Every early return in this method comes after a SetDamageView call, so the blocked
            // effect is shown on the target; the random roll at the end runs only when no block
            // applies.
            return false;
        }

        //最初に、バッドステートだろうと状態異常無効チェックを入れておく
        if (state_type == StateLabel.BAD_SLOW ||
            state_type == StateLabel.BAD_POISON ||
            state_type == StateLabel.BAD_SILENCE ||
            state_type == StateLabel.BAD_PARALYZE ||
            state_type == StateLabel.BAD_DEAD_COUNT)
        {
            // The general immunity check runs before the per-state resistances, so a fully immune
            // target shows VIEW_BACK_ABNORMAL rather than the state-specific mark.
            if (pTarget.IsInvalidAbnormal())
            {
                //視認用の無効表示
                pTarget.SetDamageView(StateLabel.VIEW_BACK_ABNORMAL);
                return false;
            }
        }

        //その後さらにバッドステートのみ用の判定
        //血統で無効化
        if (state_type == StateLabel.BAD_SLOW && pTarget.GetParam(eCharaParam.BAD_SLOW) >= lorriMex.rLibValue.COMMON_200)
        {
            //視認用の無効表示
            pTarget.SetDamageView(StateLabel.VIEW_BACK_SLOW);
            return false;
        }
        // As with slow, a resistance at or above COMMON_200 blocks outright; this is the same
        // point at which the regist formulas reach zero.
        if (state_type == StateLabel.BAD_POISON && pTarget.GetParam(eCharaParam.BAD_POISON) >= lorriMex.rLibValue.COMMON_200)
        {
            //視認用の無効表示
            pTarget.SetDamageView(StateLabel.VIEW_BACK_POISON);
            return false;
        }
        if (state_type == StateLabel.BAD_SILENCE && pTarget.GetParam(eCharaParam.BAD_SILENCE) >= lorriMex.rLibValue.COMMON_200)
        {
            //視認用の無効表示
            pTarget.SetDamageView(StateLabel.VIEW_BACK_SILENCE);
            return false;
        }
        if (state_type == StateLabel.BAD_PARALYZE && pTarget.GetParam(eCharaParam.BAD_PARALYZE) >= lorriMex.rLibValue.COMMON_200)
        {
            //視認用の無効表示
            pTarget.SetDamageView(StateLabel.VIEW_BACK_PARALYZE);
            return false;
        }
        // The death count is checked against BAD_DEATH, the parameter the two MES states below
        // also use.
        if (state_type == StateLabel.BAD_DEAD_COUNT && pTarget.GetParam(eCharaParam.BAD_DEATH) >= lorriMex.rLibValue.COMMON_200)
        {
            //視認用の無効表示
            pTarget.SetDamageView(StateLabel.VIEW_BACK_DEAD_COUNT);
            return false;
        }
        
        // StateLabel.NONE is checked against REGI_SPIRIT, the default resistance of
        // GetDeBuffRegist.
        if (state_type == StateLabel.NONE && pTarget.GetParam(eCharaParam.REGI_SPIRIT) >= lorriMex.rLibValue.COMMON_200)
        {
            //視認用の無効表示
            pTarget.SetDamageView(StateLabel.VIEW_BACK_DEBUFF);
            return false;
        }

		//死のカウンターだよ
		if(state_type==StateLabel.MES_DEAD)
		{
            // MES_DEAD and MES_NEAR_DEAD repeat the immunity and BAD_DEATH checks, but each shows
            // its own mark.
            if (pTarget.IsInvalidAbnormal())
            {
                //視認用の無効表示
                pTarget.SetDamageView(StateLabel.VIEW_BACK_ABNORMAL);
                return false;
            }
            if (pTarget.GetParam(eCharaParam.BAD_DEATH) >= lorriMex.rLibValue.COMMON_200)
            {
                pTarget.SetDamageView(StateLabel.VIEW_BACK_DEATH);
                return false;
            }
		}
		//瀕死カウンターだよ
		else if(state_type==StateLabel.MES_NEAR_DEAD)
		{
            if (pTarget.IsInvalidAbnormal())
            {
                //視認用の無効表示
                pTarget.SetDamageView(StateLabel.VIEW_BACK_ABNORMAL);
                return false;
            }
            if (pTarget.GetParam(eCharaParam.BAD_DEATH) >= lorriMex.rLibValue.COMMON_200)
            {
                pTarget.SetDamageView(StateLabel.VIEW_BACK_NEAR_DEAD);
                return false;
            }
		}

        // Reached only when no block applies; per is used as given, with no clamping.
        return RandomTableManager.I.CheckRandomPercent(per);
    }

    //ノックバック実行判定
    //ノックバック状態かつ吹き飛ばされない相手を指定したならfalseを返す
    public static bool CheckKnockback(CharaInfo pUse, CharaInfo pTarget, int knockback_par)
    {
        //確率計算
        if (knockback_par > 0 && pUse.IsState(StateLabel.BUF_KNOCKBACK_UP))
        {
            // The bonus is added only when the base chance is positive, so a 0 chance stays 0.
            // Example: 30 + 20 from BUF_KNOCKBACK_UP gives 50.
            knockback_par += pUse.GetStateParamA(StateLabel.BUF_KNOCKBACK_UP);
        }
        if (knockback_par > 0 && StaticParam.GetDebugCharaEnable(eDebugSave.STATE100, pUse))
        {
            knockback_par = lorriMex.rLibValue.COMMON_100;
        }
        // The roll comes before the block check, so BUF_KNOCKBACK_INVALID is shown only when the
        // roll succeeds against a knockback-proof target.
        if (RandomTableManager.I.CheckRandomPercent(knockback_par) == false)
        {
            return false;
        }

        //ノックバック無効チェック
        if (pTarget.KnockBackBlock())
        {
            //視認用の無効表示
            pTarget.SetDamageView(StateLabel.BUF_KNOCKBACK_INVALID);
            return false;
        }

        //前処理を正常通過したのでtrue
        return true;
    }
    #endregion

    #endregion
}
