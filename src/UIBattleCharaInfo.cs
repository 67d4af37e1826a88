/*
 * Draws a battle character's info panel and its small state icons from one CharaInfo. Callers set
 * the slide-in and slide-out animations, then call SetParam whenever the shown character changes.
 * A null character slides the panel out; otherwise the panel slides in and each group is rewritten
 * in one pass: hate, MP and HP gauges with an optional pending change, job names, action order,
 * name, state-icon counts, equipment icon, experience, level and face sprites.
 * UIBattleCharaInfoIcon is the per-slot icon that SetParam fills from slot 0 onward.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class UIBattleCharaInfo : MonoBehaviour
{
    [SerializeField] lorriMex.UIAnimation   m_UIAnimation;
    [Header("▼ HateGroup")]
    [SerializeField] TextMeshProUGUI    m_TextHateLabel;
    [SerializeField] TextMeshProUGUI    m_TextHate;
    [SerializeField] Image              m_IconHate;
    [Header("▼ MpGroup")]
    [SerializeField] TextMeshProUGUI    m_TextMpLabel;
    [SerializeField] UIGauge            m_GuageMp;
    [SerializeField] TextMeshProUGUI    m_TextMpNow;
    [SerializeField] TextMeshProUGUI    m_TextMpMax;
    [SerializeField] Image              m_IconMp;
    [Header("▼ HpGroup")]
    [SerializeField] TextMeshProUGUI    m_TextHpLabel;
    [SerializeField] UIGauge            m_GuageHp;
    [SerializeField] TextMeshProUGUI    m_TextHpNow;
    [SerializeField] TextMeshProUGUI    m_TextHpMax;
    [SerializeField] Image              m_IconHp;
    [Header("▼ UniqueJobGroup")]
    [SerializeField] TextMeshProUGUI    m_TextUniqueJobName;
    [SerializeField] Image              m_IconUniqueJob;
    [Header("▼ SubJobGroup")]
    [SerializeField] TextMeshProUGUI    m_TextSubJobName;
    [SerializeField] Image              m_IconSubJob;
    [Header("▼ MainJobGroup")]
    [SerializeField] TextMeshProUGUI    m_TextMainJobName;
    [SerializeField] Image              m_IconMainJob;
    [Header("▼ NoGroup")]
    [SerializeField] CanvasGroup        m_TextNoGroup;
    [SerializeField] TextMeshProUGUI    m_TextNo;
    [Header("▼ NameGroup")]
    [SerializeField] TextMeshProUGUI    m_TextName;
    [Header("▼ FaceGroup")]
    [SerializeField] Image              m_ImageFaceBG;
    [SerializeField] Image              m_ImageFace;
    [SerializeField] Image              m_ImageEquip;
    [SerializeField] TextMeshProUGUI    m_TextExp;
    [SerializeField] TextMeshProUGUI    m_TextExpLabel;
    [SerializeField] TextMeshProUGUI    m_TextLv;
    [Header("▼ IconGroup")]
    [SerializeField] UIBattleCharaInfoIcon[]    m_StateIcon;

    /// <summary>
    /// The default pair slides in from the left and out to the left. The end animation plays only
    /// while the start animation is current, so the two must be set as a pair.
    /// </summary>
    private eUIAnimation m_StartAnimation   = eUIAnimation.MOVE_LEFT_IN;
    private eUIAnimation m_EndAnimation     = eUIAnimation.MOVE_LEFT_OUT;
    void Awake()
    {
        // Set in Awake so the setting is in place before any StartAnimation or EndAnimation call
        // made after the object wakes.
        m_UIAnimation.SetTimeScaleEnable(false);
    }
    public void SetDisable()
    {
        m_UIAnimation.SetDisable();
    }
    /// <summary>
    /// Call this before the panel is shown. If start is changed while the old start animation is
    /// current, EndAnimation no longer recognizes it and won't slide the panel out.
    /// </summary>
    public void SetAnimationType( eUIAnimation start, eUIAnimation end )
    {
        m_StartAnimation    = start;
        m_EndAnimation      = end;
    }

    public void StartAnimation()
    {
        // Skipped when the start animation is already current, so repeated SetParam calls for a
        // shown panel don't restart the slide-in.
        if( m_UIAnimation.GetAnimationType() != m_StartAnimation) {m_UIAnimation.StartAnimation(m_StartAnimation, 1.0f, 1.0f, 1.0f );}
    }
    public void EndAnimation()
    {
        // Plays only while the start animation is current, so a hidden or already-leaving panel
        // isn't animated out again.
        if( m_UIAnimation.GetAnimationType() == m_StartAnimation) {m_UIAnimation.StartAnimation(m_EndAnimation,   1.0f, 1.0f, 1.0f );}
    }
    /// <summary>
    /// sub_hp and sub_mp preview a pending change. A value of 0 shows plain gauges, a negative
    /// value draws a yellow loss band on gauge layer 1, and a positive value draws a green gain
    /// band there.
    /// </summary>
    public void SetParam(CharaInfo pChara, int sub_hp = 0 , int sub_mp = 0)
    {
        // A null character slides the panel out and leaves the previous contents in place.
        if( pChara == null)
        {
            EndAnimation();
            return;
        }
        StartAnimation();
        //----------------------------
        // ヘイト
        //----------------------------
        {
            int max_hate = pChara.GetMaxHate();

            WrappingText.SetLanguageText( m_TextHateLabel,  SystemTextLabel.TXT_INFO_LABEL_HATE,        true);
            WrappingText.SetNum(          m_TextHate,       pChara.s.Hate,  SetColorLabel.COLOR_TXT_BASE,   true);
            // Hate turns red only at the maximum value and only when that maximum is positive. For
            // example, max 5 with Hate 5 is red, while max 0 with Hate 0 keeps the base color.
            if( max_hate > 0 && max_hate == pChara.s.Hate ) WrappingText.SetColor(m_TextHate, SetColorLabel.COLOR_TXT_RED);
            WrappingImage.SetIcon(m_IconHate, BaseIconLabel.PARAM_HATE, true);
        }
        //----------------------------
        // MP
        //----------------------------
        {
            int mp_max = pChara.GetParam(eCharaParam.MP);
            // Gauge layer 0 is blue for players and red for enemies; other unit types keep
            // whatever color was set last.
            if( pChara.s.UType == eUType.PLAYE ) m_GuageMp.SetColor(0,SetColorLabel.COLOR_GAUGE_BLUE);
            if( pChara.s.UType == eUType.ENEMY ) m_GuageMp.SetColor(0,SetColorLabel.COLOR_GAUGE_RED);
            if( sub_mp == 0)
            {
                m_GuageMp.SetGauge( 0, pChara.s.MpNow,               mp_max );
                m_GuageMp.SetActive(1, false);
            }
            else if( sub_mp < 0)
            {
                // Loss case: the base layer drops to the value after the change and the yellow
                // layer keeps the current value. For example, MpNow 30 with sub_mp -10 shows 20
                // solid with yellow up to 30.
                m_GuageMp.SetGauge( 0, pChara.s.MpNow + sub_mp ,     mp_max );
                m_GuageMp.SetColor( 1, SetColorLabel.COLOR_GAUGE_YELLOW );
                m_GuageMp.SetGauge( 1, pChara.s.MpNow,               mp_max );
            }
            else if( sub_mp > 0)
            {
                // Gain case: the base layer stays at the current value and green extends to the
                // projected one. For example, 30 with +10 shows green up to 40.
                m_GuageMp.SetGauge( 0, pChara.s.MpNow,               mp_max );
                m_GuageMp.SetColor( 1, SetColorLabel.COLOR_GAUGE_GREEN );
                m_GuageMp.SetGauge( 1, pChara.s.MpNow + sub_mp,     mp_max );
            }
            WrappingText.SetLanguageText( m_TextMpLabel, SystemTextLabel.TXT_INFO_LABEL_MP, true);
            // The text always shows the current value, not the previewed one.
            WrappingText.SetNum(          m_TextMpNow,   pChara.s.MpNow, true );
            WrappingText.SetNum(          m_TextMpMax,   mp_max        , true );

            WrappingImage.SetIcon(m_IconMp, BaseIconLabel.PARAM_MP, true);
        }
        //----------------------------
        // HP
        //----------------------------
        {
            int hp_max = pChara.GetParam(eCharaParam.HP);
            if( pChara.s.UType == eUType.PLAYE ) m_GuageHp.SetColor(0,SetColorLabel.COLOR_GAUGE_BLUE);
            if( pChara.s.UType == eUType.ENEMY ) m_GuageHp.SetColor(0,SetColorLabel.COLOR_GAUGE_RED);
            // Uses the same scheme as MP. For example, HpNow 80 with sub_hp -25 draws 55 solid
            // with yellow up to 80.
            if( sub_hp == 0)
            {
                m_GuageHp.SetGauge( 0, pChara.s.HpNow,             hp_max );
                m_GuageHp.SetActive(1, false );
            }
            else if( sub_hp < 0)
            {
                m_GuageHp.SetGauge( 0, pChara.s.HpNow + sub_hp ,   hp_max );
                m_GuageHp.SetColor( 1, SetColorLabel.COLOR_GAUGE_YELLOW);
                m_GuageHp.SetGauge( 1, pChara.s.HpNow,             hp_max );
            }
            else if( sub_hp > 0)
            {
                m_GuageHp.SetGauge( 0, pChara.s.HpNow,             hp_max );
                m_GuageHp.SetColor( 1, SetColorLabel.COLOR_GAUGE_GREEN);
                m_GuageHp.SetGauge( 1, pChara.s.HpNow + sub_hp ,   hp_max );
            }
            WrappingText.SetLanguageText( m_TextHpLabel, SystemTextLabel.TXT_INFO_LABEL_HP, true);
            WrappingText.SetNum(          m_TextHpNow,   pChara.s.HpNow , true );
            WrappingText.SetNum(          m_TextHpMax,   hp_max         , true );

            WrappingImage.SetIcon(m_IconHp, BaseIconLabel.PARAM_HP, true);

        }

        //----------------------------
        // JobUnique
        //----------------------------
        JobLabel job_unique = pChara.GetUniqueJob();
        m_IconUniqueJob.enabled = false;
        // A character without a unique job gets the shared none icon and the short none text
        // instead of a database lookup.
        if( job_unique != JobLabel.NONE )
        {
            Job job_unique_db = ExcelDBController.GetData(job_unique);
            WrappingImage.SetIcon( m_IconUniqueJob, job_unique_db.IconName, true);
            WrappingText.SetLanguageText(m_TextUniqueJobName, job_unique_db.JobName, true);
        }
        else
        {
            WrappingImage.SetIcon( m_IconUniqueJob, BaseIconLabel.ICON_NONE, true);
            WrappingText.SetLanguageText(m_TextUniqueJobName, SystemTextLabel.TXT_COMMON_NONE_SHORT, true);
        }
        //----------------------------
        // JobSub
        //----------------------------
        m_IconSubJob.enabled = false;
        // Uses the same pattern as the unique job: the database is queried only when a sub job
        // exists.
        if( pChara.GetSubJob() != JobLabel.NONE )
        {
            Job job_sub_db = ExcelDBController.GetData(pChara.GetSubJob());
            WrappingImage.SetIcon( m_IconSubJob, job_sub_db.IconName, true);
            WrappingText.SetLanguageText(m_TextSubJobName, job_sub_db.JobName, true);
        }
        else
        {
            WrappingImage.SetIcon( m_IconSubJob, BaseIconLabel.ICON_NONE, true);
            WrappingText.SetLanguageText(m_TextSubJobName, SystemTextLabel.TXT_COMMON_NONE_SHORT, true);
        }
        //------------------------
        // JobMain
        //------------------------
        {
            // The main job is looked up unconditionally and its fields are read directly, so
            // GetMainJob must return a label that ExcelDBController has a record for.
            Job job_main_db = ExcelDBController.GetData(pChara.GetMainJob());
            WrappingImage.SetIcon( m_IconMainJob, job_main_db.IconName, true);
            WrappingText.SetLanguageText(m_TextMainJobName, job_main_db.JobName, true);

        }
        //-------------------------
        // 行動順
        //-------------------------
        int no = 0;
        // The order number comes from the OrderID slot at the current function index when that
        // slot is nonzero; otherwise it stays 0.
        if( pChara.s.OrderID[pChara.s.FuncNum] != 0 )
        {
            no = pChara.s.OrderID[pChara.s.FuncNum];
        }
        // If the last function slot is inactive, the order in slot 0 overrides the value chosen
        // above.
        if( !pChara.GetFuncActive( pChara.s.FuncMax - 1 ) )
        {
            no = pChara.s.OrderID[0];
        }
        // A number of 0 or less hides the whole group, although the text is still written.
        m_TextNoGroup.alpha = (no > 0) ? 1 : 0;
        WrappingText.SetNum(m_TextNo, no, true);

        //--------------------------
        // 名前
        //-------------------------
        WrappingText.SetLanguageText(m_TextName,pChara.GetCharaName(),true);

        //-------------------------
        // 状態異常
        //-------------------------
        for( int i = 0 ; i < m_StateIcon.Length ; i++ )
        {
            // Every slot is cleared first so icons left over from a previous character don't stay
            // visible.
            m_StateIcon[i].SetDisable();
        }
        // Nonzero categories are packed from slot 0 in the order BAD, BUFF, DEBUFF, OTHER. For
        // example, only BUFF 2 and OTHER 1 fill slots 0 and 1. m_StateIcon needs a slot for every
        // category that can be nonzero at once, up to four.
        int idx = 0;
        int num = 0;
        num = pChara.GetStateTypeNum(eStateIconType.BAD);
        if( num > 0) { m_StateIcon[idx++].SetParam(eStateIconType.BAD, num); }

        num = pChara.GetStateTypeNum(eStateIconType.BUFF);
        if( num > 0) { m_StateIcon[idx++].SetParam(eStateIconType.BUFF, num); }

        num = pChara.GetStateTypeNum(eStateIconType.DEBUFF);
        if( num > 0) { m_StateIcon[idx++].SetParam(eStateIconType.DEBUFF, num); }

        num = pChara.GetStateTypeNum(eStateIconType.OTHER);
        if( num > 0) { m_StateIcon[idx++].SetParam(eStateIconType.OTHER, num); }

        //------------------------
        // 装備
        //------------------------
        Equip equip_w = pChara.GetEquipDB(eEquipSlot.WEAPON);
        Equip equip_s = pChara.GetEquipDB(eEquipSlot.SHIELD);
        // The weapon record is indexed without a null check, so it must exist. Its icon array
        // holds one variant per draw type, and the plain weapon variant is the default.
        WrappingImage.SetIcon(m_ImageEquip, equip_w.IconName[ (int)eEquipDrawType.WEAPON ], true);
        // An occupied off-hand switches the icon to the shield variant when it is a shield and to
        // the other off-hand variant otherwise. A null or NONE off-hand keeps the plain icon.
        if( equip_s != null && equip_s.EquipLabel != EquipLabel.NONE && equip_s.EquipType == EquipTypeLabel.SILD )
        {
            WrappingImage.SetIcon(m_ImageEquip, equip_w.IconName[ (int)eEquipDrawType.SILD_WEAPON ], true);
        }
        if( equip_s != null && equip_s.EquipLabel != EquipLabel.NONE && equip_s.EquipType != EquipTypeLabel.SILD )
        {
            WrappingImage.SetIcon(m_ImageEquip, equip_w.IconName[ (int)eEquipDrawType.FLICK_WEAPON ], true);
        }
        //--------------------------
        // 経験値
        //--------------------------
        {
            // Experience is hidden for enemies, NPCs, and characters in the summon or elemental
            // state; the checks stop at the first match. enable_exp then drives both the label and
            // the number.
            bool enable_exp = true;
                 if( pChara.s.UType == eUType.ENEMY)            enable_exp = false;
            else if( pChara.s.NpcFlag )                         enable_exp = false;
            else if( pChara.IsState(StateLabel.OTH_SUMMON_CHARA)) enable_exp = false;
            else if( pChara.IsState(StateLabel.OTH_ELEMENTAL_CHARA)) enable_exp = false;

            m_TextExpLabel.enabled = enable_exp;
            WrappingText.SetNum(m_TextExp, pChara.s.Exp4,enable_exp);
        }
        //-------------------------
        // レベル
        //-------------------------

        {
            WrappingText.SetNum(m_TextLv, pChara.s.Lv, true);
        }

        //------------------------
        // 顔絵
        //------------------------

        string  file_name = pChara.GetFaceFileName();
        string file_path = pChara.GetFaceFilePath();
        // The face and background sprites are fetched from the atlas at each path; file_path is
        // reused for the background.
        m_ImageFace.sprite = GameSystem.I.GetSpriteAtlas(file_path, file_name);

        //------------------------
        // 顔背景
        //------------------------
        string  bg_file_name = pChara.GetFaceBGFileName();
        file_path     = pChara.GetFaceBGFilePath();
        m_ImageFaceBG.sprite = GameSystem.I.GetSpriteAtlas(file_path, bg_file_name);

    }

}

/// <summary>
/// One state-icon slot, made of a canvas group for visibility, an icon and a count.
/// </summary>
public class UIBattleCharaInfoIcon : MonoBehaviour
{
    [SerializeField] CanvasGroup            m_CanvasGroup;
    [SerializeField] Image                  m_Icon;
    [SerializeField] TextMeshProUGUI        m_TextNum;

    public void SetDisable()
    {
        // Hides the slot through alpha only; the GameObject itself stays active.
        m_CanvasGroup.alpha = 0.0f;
    }
    /// <summary>
    /// Maps a state category to its common icon. An unmapped category or a count of 0 or less hides
    /// the slot.
    /// </summary>
    public void SetParam( eStateIconType label, int num)
    {
        BaseIconLabel   icon_label  = BaseIconLabel.NONE;
        if( label == eStateIconType.BAD)     icon_label = BaseIconLabel.COMMON_ABNORMAL;
        if( label == eStateIconType.BUFF)    icon_label = BaseIconLabel.COMMON_BUFF;
        if( label == eStateIconType.DEBUFF)  icon_label = BaseIconLabel.COMMON_DEBUFF;
        if( label == eStateIconType.OTHER)   icon_label = BaseIconLabel.COMMON_OTHER;

        if( icon_label == BaseIconLabel.NONE || num <= 0)
        {
            SetDisable();
            return ;
        }
        m_CanvasGroup.alpha = 1.0f;
        WrappingImage.SetIcon(m_Icon,icon_label );
        // The count text is switched off and written only when num exceeds 1, so a single state
        // shows just the icon. For example, 3 debuffs show the debuff icon together with 3.
        m_TextNum.enabled = false;
        if( num > 1 )
        {
            WrappingText.SetNum( m_TextNum, num );
        }



    }
}
