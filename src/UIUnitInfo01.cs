/*
 * Shows a character's name, level, experience, HP and MP, jobs and faith in one sliding panel. The
 * SetParam overloads for job, equipment, faith and skill preview a change on the character itself.
 * Each overload first saves the current state and records max HP and MP with _SetBeforeParam. It
 * then applies the candidate, shows the new values and their difference with _SetAfterParam, and
 * puts the saved state back. The four equipment snapshot fields and the before values are shared
 * by those overloads and are overwritten on each call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

using lorriMex;

public class UIUnitInfo01 : MonoBehaviour
{
    //─────────────────────────────────────────────────
    // 入力値

	[SerializeField]
	private UIAnimation m_UIAnimation;

	//─────────────────────────
    [HeaderAttribute("▼ NameGroup")]
	[SerializeField]
	private TextMeshProUGUI m_TextName;

	//─────────────────────────
    [HeaderAttribute("▼ ParamGroup")]
	[SerializeField]
	private UIUnitInfo_Child[] m_InfoChild;

    //─────────────────────────
    [HeaderAttribute("▼ JobGroup")]
	[SerializeField]
	private UIWindowName m_WindowNameJob1;
	[SerializeField]
	private UIWindowName m_WindowNameJob2;
	[SerializeField]
	private UIUnitInfo01_ChildJob[] m_InfoChildJob;

    //─────────────────────────
    [HeaderAttribute("▼ FaithGroup")]

	[SerializeField]
	private UIWindowName m_WindowNameFaith;
	[SerializeField]
	private TextMeshProUGUI m_TextFaithName;
	[SerializeField]
	private UIUnitInfo01_ChildFaith[] m_FaithEffect;

    //─────────────────────────────────────────────────
    // 内部スクリプト
	private eUIAnimation m_StartAnimation = eUIAnimation.MOVE_LEFT_IN;
	private eUIAnimation m_EndAnimation = eUIAnimation.MOVE_LEFT_OUT;

	//─────────────────────────────────────────────────
	// 内部スクリプト

	CharaEquipInfo m_Weapon = new CharaEquipInfo();
	/// <summary>
	/// Reused snapshots of the weapon, shield, body and accessory slots, used to re-equip the
	/// character after a trial change. The ...2 set holds the temporary equipment in
	/// SetParamTmpCheck.
	/// </summary>
	CharaEquipInfo m_Sield = new CharaEquipInfo();
	CharaEquipInfo m_Body = new CharaEquipInfo();
	CharaEquipInfo m_Acce = new CharaEquipInfo();

	// 比較
	CharaEquipInfo m_Weapon2 = new CharaEquipInfo();
	CharaEquipInfo m_Sield2 = new CharaEquipInfo();
	CharaEquipInfo m_Body2 = new CharaEquipInfo();
	CharaEquipInfo m_Acce2 = new CharaEquipInfo();

	//HPの処理
	private int m_HpBefore;

	// MPの処理
	private int m_MpBefore;

	//─────────────────────────────────────────────────
    /// <summary>起動時に呼ばれる親関数</summary>
    void Awake()
    {
        // Switches off the animation's time scale use before any StartAnimation or EndAnimation
        // call.
        m_UIAnimation.SetTimeScaleEnable( false );
    }

	public void SetDisable(){
		m_UIAnimation.SetDisable();
	}

	public void StartAnimation(){
		// Skipped when the slide-in is already current, so repeated calls do not restart it.
		if( m_UIAnimation.GetAnimationType() != m_StartAnimation ){
			m_UIAnimation.StartAnimation( m_StartAnimation, 1.0f, 1.0f, 1.0f );
		}
	}

	public void EndAnimation(){
		// The slide-out plays only if the slide-in is the current animation.
		if( m_UIAnimation.GetAnimationType() == m_StartAnimation ){
			m_UIAnimation.StartAnimation( m_EndAnimation, 1.0f, 1.0f, 1.0f );
		}
	}

	// 通常表示
	public void SetParam( CharaInfo pChara, bool use_now_param ){
		// _SetParam fills everything except the HP and MP rows 2 and 3, which each caller fills
		// itself.
		_SetParam( pChara );

		int nowHp = pChara.s.HpNow;
		int maxHp = pChara.GetParam( eCharaParam.HP );
		int nowMp = pChara.s.MpNow;
		int maxMp = pChara.GetParam( eCharaParam.MP );
		// Passing false shows full values; for example, HP 40/120 is displayed as 120/120.
		if( use_now_param == false ){
			nowHp = maxHp;
			nowMp = maxMp;
		}
		// Enemy gauges are red and all other unit types are blue.
		SetColorLabel set = SetColorLabel.COLOR_GAUGE_BLUE;
		if( pChara.s.UType == eUType.ENEMY ){
			set = SetColorLabel.COLOR_GAUGE_RED;
		}
		m_InfoChild[2].SetParam4( BaseIconLabel.PARAM_HP, SystemTextLabel.TXT_INFO_LABEL_HP, nowHp, maxHp, 0, set );	// HP
		m_InfoChild[3].SetParam4( BaseIconLabel.PARAM_MP, SystemTextLabel.TXT_INFO_LABEL_MP, nowMp, maxMp, 0, set );	// MP

	}

	// 通常表示
	public void _SetParam( CharaInfo pChara ){

		// 名前
		WrappingText.SetLanguageText( m_TextName, pChara.GetCharaName(), true );

		// レベル
		m_InfoChild[0].SetParam4( BaseIconLabel.PARAM_LV, SystemTextLabel.TXT_INFO_LABEL_LV, pChara.s.Lv, DF.MAX_LV, 0, SetColorLabel.NONE ); // LV

		// 経験値
		bool is_exp = true;
		// The EXP row is disabled and not updated for enemies, NPCs and characters with either
		// summon state.
		if( pChara.s.UType == eUType.ENEMY ) is_exp = false;
		if( pChara.s.NpcFlag ) is_exp = false;
		if( pChara.IsState( StateLabel.OTH_SUMMON_CHARA ) ||			// 召喚者
			pChara.IsState( StateLabel.OTH_ELEMENTAL_CHARA ) ){			// 召喚物
			is_exp = false;
		}
		m_InfoChild[1].SetEnable( is_exp );
		if( is_exp ){
			// Exp4 is drawn against a fixed gauge maximum of 100.
			m_InfoChild[1].SetParam4( BaseIconLabel.PARAM_EXP, SystemTextLabel.TXT_INFO_LABEL_EXP, pChara.s.Exp4, 100, 0, SetColorLabel.COLOR_GAUGE_YELLOW );
		}

		//─────────────────────────────────────────────────
		// 職業
        m_WindowNameJob1.Initialize( SystemTextLabel.TXT_INFO_NAME_JOB );
        m_WindowNameJob2.Initialize( SystemTextLabel.TXT_INFO_NAME_UNIQUE_JOB );
		// Job rows are 0 main, 1 sub and 2 unique. The sub row is locked only for player
		// characters below DF.SUB_JOB_OPEN, and other unit types always show it.
		m_InfoChildJob[0].SetParam( pChara.GetJobInfo( pChara.GetMainJob() ), false, 0 );
		if( pChara.s.UType == eUType.PLAYE && pChara.s.Lv < DF.SUB_JOB_OPEN ){
			m_InfoChildJob[1].SetLock();
		}else{
			m_InfoChildJob[1].SetParam( pChara.GetJobInfo( pChara.GetSubJob() ), false, 0 );
		}
		m_InfoChildJob[2].SetParam( pChara.GetJobInfo( pChara.GetUniqueJob() ), true, 0 );

		//─────────────────────────────────────────────────
		// 信仰
        m_WindowNameFaith.Initialize( SystemTextLabel.TXT_INFO_NAME_FAITH );
		FaithLabel label = pChara.GetFaithGod();
		if( label != FaithLabel.NONE ){
			Faith faith = ExcelDBController.GetData( label );
			WrappingText.SetLanguageText( m_TextFaithName, faith.GodName, true );
			m_FaithEffect[0].SetParam( faith.EnchantMagicAbility[0] );
			// The second faith effect stays locked below DF.GOD_2SLOT_OPEN; without a faith, both
			// effect slots are set to none.
			if( pChara.s.Lv < DF.GOD_2SLOT_OPEN ){
				m_FaithEffect[1].SetLock();
			}else{
				m_FaithEffect[1].SetParam( faith.EnchantMagicAbility[1] );
			}

		}else{
			WrappingText.SetLanguageText( m_TextFaithName, new rLanguageText( "" ), true );
			m_FaithEffect[0].SetNone();
			m_FaithEffect[1].SetNone();
		}

	}
	/// <summary>
	/// Records max HP and MP as the baseline. It must run before the trial change, because
	/// _SetAfterParam subtracts these fields.
	/// </summary>
	public void _SetBeforeParam( CharaInfo pChara ){
		m_HpBefore = pChara.GetParam( eCharaParam.HP );
		m_MpBefore = pChara.GetParam( eCharaParam.MP );
	}
	public void _SetAfterParam( CharaInfo pChara ){
		int nowHp2 = pChara.GetParam( eCharaParam.HP );
		int nowMp2 = pChara.GetParam( eCharaParam.MP );
		SetColorLabel set = SetColorLabel.COLOR_GAUGE_BLUE;
		if( pChara.s.UType == eUType.ENEMY ){
			set = SetColorLabel.COLOR_GAUGE_RED;
		}
		// The new max is shown as both the current and the max value, with the change beside it.
		// For example, max HP going from 120 to 135 shows 135/135 and +15; a loss gives a negative
		// value.
		m_InfoChild[2].SetParam4( BaseIconLabel.PARAM_HP, SystemTextLabel.TXT_INFO_LABEL_HP, nowHp2, nowHp2, nowHp2 - m_HpBefore, set );	// HP
		m_InfoChild[3].SetParam4( BaseIconLabel.PARAM_MP, SystemTextLabel.TXT_INFO_LABEL_MP, nowMp2, nowMp2, nowMp2 - m_MpBefore, set );	// MP
	}

	// 職業変更
	public void SetParam( CharaInfo pChara, int change_slot, JobLabel set_label ){

        _SetParam( pChara );

        // 現在のJobを保管。
		JobLabel o_job0 = pChara.GetMainJob();
		JobLabel o_job1 = pChara.GetSubJob();

		_SetBeforeParam( pChara );

        // The trial job is applied between the two measurements. Afterwards only JobLabel slots 0
        // and 1 are written back, directly and without another ChangeJob call.
        pChara.ChangeJob( change_slot, set_label );

		_SetAfterParam( pChara );

        // 元のJobに戻す
        pChara.s.JobLabel[0] = o_job0;
        pChara.s.JobLabel[1] = o_job1;
	}

	// 装備変更
	public void SetParam( CharaInfo pChara, eEquipSlot change_slot, ItemInfo pItemInfo ){

        _SetParam( pChara );

		// 現在のを保存して
		m_Weapon.Copy( pChara.GetEquipData( eEquipSlot.WEAPON ) );
		m_Sield.Copy( pChara.GetEquipData( eEquipSlot.SHIELD ) );
		m_Body.Copy( pChara.GetEquipData( eEquipSlot.BODY ) );
		m_Acce.Copy( pChara.GetEquipData( eEquipSlot.ACCE ) );

		// The rune list is rebuilt after the swap, so the after values include its effects.
		_SetBeforeParam( pChara );
		pChara.ChangeEqipItem( change_slot, pItemInfo, false );
		pChara.SetEquipRuneList();
		_SetAfterParam( pChara );

		// そののオブジェクトを入れ直して
		pChara.ChangeEqipItem( eEquipSlot.WEAPON, m_Weapon );
		// All four slots are re-equipped from the snapshots, not just change_slot, and the rune
		// list is then rebuilt to match.
		pChara.ChangeEqipItem( eEquipSlot.SHIELD, m_Sield );
		pChara.ChangeEqipItem( eEquipSlot.BODY, m_Body );
		pChara.ChangeEqipItem( eEquipSlot.ACCE, m_Acce );
		pChara.SetEquipRuneList();
	}

	// 信仰変更
	public void SetParam( CharaInfo pChara, FaithLabel faith_label ){

        _SetParam( pChara );

		// 信仰 現在のを保存して
		FaithLabel o_faith = pChara.s.FaithGodLabel;

		// The faith label is swapped directly and the rune list is rebuilt so the measurement
		// reflects the candidate god. The original label and rune list are restored afterwards.
		_SetBeforeParam( pChara );
		pChara.s.FaithGodLabel = faith_label;		// 差し替え
		pChara.SetEquipRuneList();
		_SetAfterParam( pChara );

		pChara.s.FaithGodLabel = o_faith;
		pChara.SetEquipRuneList();
	}

	// スキル変更
	public void SetParam( CharaInfo pChara, int change_slot, SkillLabel skill_label ){

        _SetParam( pChara );

		// 現在のを保存して
		SkillLabel o_skill = pChara.s.EquipPassive[change_slot];
		// Equipment is saved as well, because EquipCheck runs after the passive swap and all four
		// slots are re-equipped when restoring.
		m_Weapon.Copy( pChara.GetEquipData( eEquipSlot.WEAPON ) );
		m_Sield.Copy( pChara.GetEquipData( eEquipSlot.SHIELD ) );
		m_Body.Copy( pChara.GetEquipData( eEquipSlot.BODY ) );
		m_Acce.Copy( pChara.GetEquipData( eEquipSlot.ACCE ) );

		//********************************************

		_SetBeforeParam( pChara );
		pChara.s.EquipPassive[change_slot] = skill_label;	// 差し替え
		pChara.EquipCheck();
		pChara.SetEquipRuneList();
		_SetAfterParam( pChara );

		//********************************************
		// そののオブジェクトを入れ直して
		pChara.s.EquipPassive[change_slot] = o_skill;
		// The passive is restored before re-equipping, so the final EquipCheck and rune list see
		// the original skill.
		pChara.ChangeEqipItem( eEquipSlot.WEAPON, m_Weapon );
		pChara.ChangeEqipItem( eEquipSlot.SHIELD, m_Sield );
		pChara.ChangeEqipItem( eEquipSlot.BODY, m_Body );
		pChara.ChangeEqipItem( eEquipSlot.ACCE, m_Acce );
		pChara.EquipCheck();
		pChara.SetEquipRuneList();
	}

    /// <summary>
    /// Compares the temporary equipment with the current equipment. The temporary set is worn while
    /// the baseline is taken, and the current set is worn while the after values are read.
    /// </summary>
    public void SetParamTmpCheck( CharaInfo pChara ){

        _SetParam( pChara );
        //********************************************
		// 現在のを保存して
		m_Weapon.Copy( pChara.GetEquipData( eEquipSlot.WEAPON ) );
		m_Sield.Copy( pChara.GetEquipData( eEquipSlot.SHIELD ) );
		m_Body.Copy( pChara.GetEquipData( eEquipSlot.BODY ) );
		m_Acce.Copy( pChara.GetEquipData( eEquipSlot.ACCE ) );

        m_Weapon2.Copy( pChara.GetTmpEquipData( eEquipSlot.WEAPON ) );
		m_Sield2.Copy( pChara.GetTmpEquipData( eEquipSlot.SHIELD ) );
		m_Body2.Copy( pChara.GetTmpEquipData( eEquipSlot.BODY ) );
		m_Acce2.Copy( pChara.GetTmpEquipData( eEquipSlot.ACCE ) );

        pChara.ChangeEqipItem( eEquipSlot.WEAPON, m_Weapon2 );
        pChara.ChangeEqipItem( eEquipSlot.SHIELD, m_Sield2 );
        pChara.ChangeEqipItem( eEquipSlot.BODY, m_Body2 );
        pChara.ChangeEqipItem( eEquipSlot.ACCE, m_Acce2 );
        pChara.SetEquipRuneList();

		// The baseline is taken while the temporary equipment is worn.
		_SetBeforeParam( pChara );

        // そののオブジェクトを入れ直して
        pChara.ChangeEqipItem( eEquipSlot.WEAPON, m_Weapon );
        pChara.ChangeEqipItem( eEquipSlot.SHIELD, m_Sield );
        pChara.ChangeEqipItem( eEquipSlot.BODY, m_Body );
        pChara.ChangeEqipItem( eEquipSlot.ACCE, m_Acce );
        pChara.SetEquipRuneList();

		// Measured after the real equipment is back on, so the shown difference is real minus
		// temporary, and the character ends up wearing its own equipment.
		_SetAfterParam( pChara );
    }

	//─────────────────────────────────────────────────

	public void JobSelect( int select = -1 ){
		// The default of -1 clears the highlight on all three job rows; values 0 to 2 highlight
		// that one row.
		m_InfoChildJob[0].SetSelect( select == 0 );
		m_InfoChildJob[1].SetSelect( select == 1 );
		m_InfoChildJob[2].SetSelect( select == 2 );
	}
}
