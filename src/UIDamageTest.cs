/*
 * Drives a damage-preview panel made of four child panels: a hit, crit and HP/MP group, a cycling
 * add-state group, and two alternative defence views (an icon strip and a row list). A caller
 * first sets the shared slide-in/slide-out pair with SetAnimationType, then feeds values through
 * the SetParam family, SetAddParam and SetDefParam, which store queues in the list fields. Update
 * then walks the add-state queue and, when both HP and MP carry damage, the damage queue, showing
 * one entry every ADD_PARAM_WAIT seconds and wrapping round. SetDisable and EndAnimation hide
 * everything and empty the defence lists, so defence entries must be added again after either.
 */
using System.Collections.Generic;
using UnityEngine;


//-------------------------------------------------------------------------------------------
/**
@class		UIDamageTest
@brief		ダメージ表示
*/
//-------------------------------------------------------------------------------------------

/// <summary>
/// ダメージ表示
/// </summary>
public class UIDamageTest : MonoBehaviour
{
	//------------------------------------------
	// 定数
	//------------------------------------------
	// ▲ HP -> 加算ダメージ -> ①状態異常 -> ②防御
	//------------------------------------------
	[SerializeField]
	lorriMex.UIAnimation					m_UIAnimation;			//!< アニメーション

    [SerializeField]
	UIDamageTest_DamageGroup	m_DamageGroup;			//!< 物理回避・魔術回避グループ
	[SerializeField]
	UIDamageTest_AddGroup		m_AddGroup;				//!< 加算データグループ

	[SerializeField]
	UIDamageTest_DefGroup		m_DefGroup;				//!< 防御データグループ
	[SerializeField]
	UIDamageTest_DefList		m_DefList;				//!< 防御データリスト

	//------------------------------------------
	// 変数
	//------------------------------------------
    List<StateLabel>			m_AddStateList = new List<StateLabel>(8);
	/// <summary>
	/// Paired with m_AddStateList by index: entry k of both lists forms one add-state item, so the
	/// two are always appended and cleared together.
	/// </summary>
	List<int>					m_AddParamList = new List<int>( 8 );
    /// <summary>
    /// Filled only when HP and MP both carry damage; Update then alternates the entries in the
    /// single HP/MP slot of the damage group.
    /// </summary>
    List<eDamageTarget>			m_DamageTypeList = new List<eDamageTarget>(4);	//!< ダメージタイプリスト
	List<int>					m_DamageParamList = new List<int>(4);	//!< ダメージデータリスト
    /// <summary>
    /// Defence entries accumulate across SetDefParam calls and are handed by reference to whichever
    /// defence view draws them; only InitializeDefParam, EndAnimation and SetDisable empty them.
    /// </summary>
    List<StateLabel>			m_DefStateList = new List<StateLabel>(5);
	List<int>					m_DefParamList = new List<int>(5);
	
    /// <summary>
    /// Index of the next add-state entry Update will show; SetParam resets it to 0 and Update wraps
    /// it back to 0 after the last entry.
    /// </summary>
    int						m_AddParamNo = 0;							//!< 加算アイコンNO
	float					m_AddParamWait = 0.0f;						//!< 加算データウェイト
    /// <summary>
    /// Seconds between entry switches, shared by the add-state queue and the damage queue.
    /// </summary>
    readonly float				ADD_PARAM_WAIT = ( 2.0f );					//!< 加算データウェイト


    /// <summary>
    /// 開始アニメーション
    /// </summary>
    lorriMex.eUIAnimation m_StartAnimation = lorriMex.eUIAnimation.MOVE_LEFT_IN;
    /// <summary>
    /// 終了アニメーション
    /// </summary>
    lorriMex.eUIAnimation m_EndAnimation = lorriMex.eUIAnimation.MOVE_LEFT_OUT;

    /// <summary>
    /// ダメージアイコンNO
    /// </summary>
    int	m_DamageParamNo =0;
	/// <summary>
	/// ダメージデータウェイト
	/// </summary>
	float m_DamageParamWait = 0.0f;

	/// <summary>
	/// 表示中か
	/// </summary>
	bool	m_IsView = false;

	//------------------------------------------
	/// <summary>
	/// アウェイク
	/// </summary>
	//------------------------------------------
	void Awake()
	{
		// Only this panel's own animation is configured here; each child panel with an animation
		// does the same in its own Awake.
		m_UIAnimation.SetTimeScaleEnable( false );
	}

	//------------------------------------------
	/// <summary>
	/// 表示無効
	/// </summary>
	//------------------------------------------
	public void SetDisable()
	{
		// Cleared unconditionally here, unlike EndAnimation, which clears it only when the start
		// animation is current.
		m_IsView = false;
		m_UIAnimation.SetDisable();

		m_DamageGroup.SetDisable();

		m_AddGroup.SetDisable();

		m_DefGroup.SetDisable();
		m_DefList.SetDisable();
        // Defence entries are dropped too, so the next SetDefParam starts a fresh list instead of
        // appending to the hidden one.
        m_DefStateList.Clear();
		m_DefParamList.Clear();
	}

	//------------------------------------------
	/// <summary>
	/// 表示中か
	/// </summary>
	//------------------------------------------
	public bool IsView()
	{
		return m_IsView;
	}

	//------------------------------------------
	/// <summary>
	/// 開始終了アニメーション
	/// </summary>
	//------------------------------------------
    public void SetAnimationType( lorriMex.eUIAnimation start, lorriMex.eUIAnimation end )
	{
		// The stored pair drives the start and end checks below, so this must run before
		// StartAnimation for a new pair to take effect; it is copied into every child so all
		// panels slide the same way.
		m_StartAnimation = start;
		m_EndAnimation = end;

		m_DamageGroup.SetAnimationType( start, end);

		m_AddGroup.SetAnimationType( start, end);

		m_DefGroup.SetAnimationType( start, end );
		m_DefList.SetAnimationType( start, end );
	}

	//------------------------------------------
	/// <summary>
	/// アニメーション開始
	/// </summary>
	//------------------------------------------
	public void StartAnimation()
	{
		// Starting only when the reported type differs from the start animation keeps repeated
		// calls from restarting the slide-in; m_IsView therefore turns true only on the call that
		// actually starts it.
		if ( m_UIAnimation.GetAnimationType() != m_StartAnimation )
		{
			m_IsView = true;
			m_UIAnimation.StartAnimation( m_StartAnimation );
		}
	}

	//------------------------------------------
	/// <summary>
	/// アニメーション終了
	/// </summary>
	//------------------------------------------
	public void EndAnimation()
	{
		// The panel's own end animation plays only if it is currently on the start animation, but
		// the children are ended and the defence lists cleared in every case.
		if ( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{
			m_IsView = false;
			m_UIAnimation.StartAnimation( m_EndAnimation );
		}

		m_DamageGroup.EndAnimation();

		m_AddGroup.EndAnimation();

		m_DefGroup.EndAnimation();
		m_DefList.EndAnimation();
        m_DefStateList.Clear();
		m_DefParamList.Clear();
	}

	//------------------------------------------
	/// <summary>
	/// 加算終了アニメーション
	/// </summary>
	//------------------------------------------
	public void EndAnimataionAddState()
	{
		// Hides the add-state panel without clearing m_AddStateList, so Update keeps cycling and
		// its next switch calls StartAnimation on the group again.
		m_AddGroup.EndAnimation();
	}

	//------------------------------------------
	/// <summary>
	/// 防御終了アニメーション
	/// </summary>
	//------------------------------------------
	public void EndAnimataionDefParam()
	{
		// Ends both defence views but keeps the defence lists, so SetDefChangeParam can bring
		// either view back with the same entries.
		m_DefGroup.EndAnimation();
		m_DefList.EndAnimation();
	}

	//------------------------------------------
	/// <summary>
	/// ダメージパラメータ
	/// </summary>
	//------------------------------------------
	public void SetParam( CharaDamageTest pAtkInfo, CharaDamageTest pDefInfo )
	{
		// Started before the branches so the outer panel slides in even when the attacker side has
		// no values.
		StartAnimation();
		// ▼ 攻撃側
		if ( pAtkInfo.setParam )
		{
            //実際に物理回避は物理の前に、魔術回避は魔術の前に表示されますが、説明画面では分かりづらくなるので物理回避を最初に表示させておきます
			SetParam( pAtkInfo.hit, pAtkInfo.cri, -pAtkInfo.damage_hp, -pAtkInfo.damage_mp, pAtkInfo.sideAttack, pAtkInfo.backAttack );
		}
		else
		{
			// Without attacker values only the attacker-side panels slide out; the outer panel
			// stays up from the StartAnimation above.
			m_DamageGroup.EndAnimation();
			m_AddGroup.EndAnimation();
		}

		// ▼ 防御側
		if ( !pDefInfo.setParam )
		{
			// The defender info only decides whether the defence views are dismissed; their
			// contents come from SetDefParam.
			EndAnimataionDefParam();
		}
	}
	//------------------------------------------
	/// <summary>
	/// HEALパラメータ
	/// </summary>
	//------------------------------------------
	public void SetParamHeal( CharaDamageTest pTestInfo )
	{
		// A heal preview with no values closes the whole panel, including the defence lists.
		if ( !pTestInfo.setParam )
		{
			EndAnimation();
			return;
		}

		// Crit is passed as -1, which the damage group shows as its none text because only values
		// of 0 or more are printed as numbers.
		SetParam( pTestInfo.hit, -1, -pTestInfo.damage_hp, -pTestInfo.damage_mp, false, false );

		StartAnimation();
	}
	//------------------------------------------
	/// <summary>
	/// HITパラメータ
	/// </summary>
	//------------------------------------------
	public void SetParamHit( CharaDamageTest pTestInfo )
	{
		if ( !pTestInfo.setParam )
		{
			EndAnimation();
			return;
		}

		// DF.DAMAGE_NONE is passed negated here, matching the sign SetParam compares against for
		// "none".
		SetParam( pTestInfo.hit, -1, -DF.DAMAGE_NONE, -DF.DAMAGE_NONE, false, false );

		// With both damage values at the none marker, SetParam reaches neither damage branch and
		// the HP/MP slot stays at alpha 0, so only hit, the crit none text and the direction icons
		// show.
		StartAnimation();
	}

	//------------------------------------------
	/// <summary>
	/// ダメージパラメータ
	/// </summary>
	//------------------------------------------
	public void SetParam( int hit_param, int crt_param, int dmg_param_hp, int dmg_param_mp, bool side, bool back )
	{
		// 初期化
		m_DamageGroup.CanvasGroupInitialize();

		// 物理回避・魔術回避・直行アイコンを表示させる
		m_DamageGroup.SetParam( hit_param, crt_param, side, back );

		// ダメージ系
		m_DamageTypeList.Clear();
		// Clearing the queue and index means a preview with a single damage kind also stops any
		// HP/MP alternation left from a previous call.
		m_DamageParamList.Clear();
		m_DamageParamNo = 0;

		// Exactly one kind carrying damage is drawn at once; example: dmg_param_hp = -30 with MP
		// at the none marker draws the value -30 in red in the HP slot.
		if ( dmg_param_hp != -DF.DAMAGE_NONE && dmg_param_mp == -DF.DAMAGE_NONE )
		{
			SetDamageParam( eDamageTarget.HP, dmg_param_hp );
		}
		if ( dmg_param_hp == -DF.DAMAGE_NONE && dmg_param_mp != -DF.DAMAGE_NONE )
		{
			SetDamageParam( eDamageTarget.MP, dmg_param_mp );
		}

		// 加算系
		m_AddStateList.Clear();
		// The add-state queue is emptied on every SetParam, so SetAddParam calls for this preview
		// must come after it.
		m_AddParamList.Clear();
		m_AddParamNo = 0;

		// HP・MPどちらもダメージがある場合
		if ( dmg_param_hp != -DF.DAMAGE_NONE && dmg_param_mp != -DF.DAMAGE_NONE )
		{
			// With both kinds present they are queued instead, and Update alternates HP and MP in
			// the one slot, starting with HP on the next frame.
			AddDamageParam( eDamageTarget.HP, dmg_param_hp );
			AddDamageParam( eDamageTarget.MP, dmg_param_mp );
		}
	}

	//------------------------------------------
	/// <summary>
	/// ダメージパラメータ設定
	/// </summary>
	//------------------------------------------
	public void SetDamageParam( eDamageTarget damage_type, int dmg_param )
	{
		// Draws immediately; entries queued through AddDamageParam also arrive here from Update.
		m_DamageGroup.SetDamageParam( damage_type, dmg_param );
	}

	//------------------------------------------
	/// <summary>
	/// ダメージパラメータ予約
	/// </summary>
	//------------------------------------------
	public void AddDamageParam( eDamageTarget damage_type, int dmg_param )
	{
		// The wait is zero only while the index is 0; after SetParam's reset both calls there
		// leave it at zero, so the first queued entry shows on the next Update.
		m_DamageTypeList.Add( damage_type );
		m_DamageParamList.Add( dmg_param );
		m_DamageParamWait = ADD_PARAM_WAIT;
		if ( m_DamageParamNo == 0 )
		{
			m_DamageParamWait = 0;
		}
	}

	//------------------------------------------
	/// <summary>
	/// 加算データ設定
	/// </summary>
	//------------------------------------------
	public void SetAddParam( StateLabel text_label, int param)
	{
		// Same wait rule as AddDamageParam, keyed on the index rather than on the list being
		// empty, so an entry added when cycling has wrapped back to 0 also forces an immediate
		// switch.
		m_AddStateList.Add( text_label );
		m_AddParamList.Add( param );
		m_AddParamWait = ADD_PARAM_WAIT;
		if ( m_AddParamNo == 0 )
		{
			m_AddParamWait = 0;
		}
	}

	//------------------------------------------
	/// <summary>
	/// 加算数
	/// </summary>
	//------------------------------------------
	public int GetAddStateNum()
	{
		return m_AddStateList.Count;
	}

    //------------------------------------------
    /// <summary>
    /// 防御アイコン数
    /// </summary>
    //------------------------------------------
    public int GetDefIconNum()
    {
        return m_DefStateList.Count;
    }

	//------------------------------------------
	/// <summary>
	/// 防御データリスト初期化③
	/// </summary>
	//------------------------------------------
    public void InitializeDefParam()
	{
        // Call before adding a new set of defence entries, since SetDefParam only appends.
        m_DefStateList.Clear();
		m_DefParamList.Clear();
	}

	//------------------------------------------
	/// <summary>
	/// 防御データリスト設定⓪
	/// </summary>
	//------------------------------------------
    public void SetDefParam( int type, StateLabel state_label, int param )
    {
        // Each call redraws the chosen view with the whole list so far; type 1 targets the icon
        // strip, 0 the row list, and any other type only stores the entry.
        m_DefStateList.Add( state_label );
        m_DefParamList.Add( param );

        if ( type == 1 )
        {
            m_DefGroup.SetIcon( m_DefStateList, m_DefParamList );
        }
        if ( type == 0 )
        {
            m_DefList.SetIcon( m_DefStateList, m_DefParamList );
        }
    }

	//------------------------------------------
	/// <summary>
	/// 防御データ設定変更①
	/// </summary>
	//------------------------------------------
    public void SetDefChangeParam( int type )
    {
        // Redraws the stored entries in the requested view and slides the other one out; other
        // type values do nothing.
        if ( type == 1 )
        {
            m_DefGroup.SetIcon( m_DefStateList, m_DefParamList );
            m_DefList.EndAnimation();
        }
        if ( type == 0 )
        {
            m_DefList.SetIcon( m_DefStateList, m_DefParamList );
            m_DefGroup.EndAnimation();
        }
    }
	
    //------------------------------------------
	/// <summary>
	/// 更新
	/// </summary>
	//------------------------------------------
	void Update()
	{
        // 加算データ設定
		if ( m_AddStateList.Count > 0 )
		{
			// The wait drops by Time.deltaTime until it is no longer positive, and the overshoot
			// is discarded because it is reset to exactly ADD_PARAM_WAIT; example: with deltaTime
			// 0.5 from 2.0 it goes 1.5, 1.0, 0.5, 0.0, and the switch happens on the fifth frame.
			if ( m_AddParamWait > 0 )
			{
				m_AddParamWait -= Time.deltaTime;
			}
			else
			{
				// Restarts the group's slide-in on each switch, so an add panel ended by
				// EndAnimataionAddState reappears while entries remain.
				m_AddGroup.StartAnimation();
                m_AddGroup.SetParamPercent(m_AddStateList[m_AddParamNo], m_AddParamList[m_AddParamNo]);
				m_AddParamNo++;
				// Wrapping to 0 makes the queue loop until SetParam clears it; a single entry is
				// simply redrawn every wait period.
				if ( m_AddParamNo >= m_AddStateList.Count )
				{
					m_AddParamNo = 0;
				}
				m_AddParamWait = ADD_PARAM_WAIT;
			}
		}

		// ダメージデータを表示させる
		if ( m_DamageTypeList.Count > 0 )
		{
			if ( m_DamageParamWait > 0 )
			{
				m_DamageParamWait -= Time.deltaTime;
			}
			else
			{
				// Example with HP then MP queued: HP is drawn at once, MP two seconds later, then
				// HP again, alternating until SetParam clears the queue.
				SetDamageParam( m_DamageTypeList[ m_DamageParamNo ], m_DamageParamList[ m_DamageParamNo ] );
				m_DamageParamNo++;
				if ( m_DamageParamNo >= m_DamageTypeList.Count )
				{
					m_DamageParamNo = 0;
				}
				m_DamageParamWait = ADD_PARAM_WAIT;
			}
		}
	}
}
