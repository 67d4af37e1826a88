/*
 * Renders a character's resistance panel in three groups of child rows: four elemental
 * resistances, one spirit resistance and five status-ailment resistances, each row given an icon,
 * a label and a value text read from the character. The slide-in and slide-out run through
 * m_UIAnimation, and the start and end types can be set beforehand. The preview overloads of
 * SetParam briefly change the passed CharaInfo (a job, an equipment item, a passive skill or the
 * faith). Each then calls the plain SetParam(CharaInfo) so the rows show the changed values, and
 * puts the earlier values back before returning.
 */
using lorriMex;
using UnityEngine;

public class UIUnitInfo03 : MonoBehaviour
{
    // MonoBehaviour/アニメ
    [SerializeField] private UIAnimation    m_UIAnimation;

    [Header("▼ ResistElementGroup")]
    [SerializeField] private UIWindowName   m_WindowNameElement;        // ウインドウ名
    /// <summary>
    /// SetParam writes entries 0 to 3 here, so this array needs at least four rows; the spirit
    /// array below needs at least one and the abnormal array at least five.
    /// </summary>
    [SerializeField] private UIUnitInfo_Child[] m_InfoChildElement;

    [Header("▼ ResistSpiritGroup")]
    [SerializeField] private UIWindowName   m_WindowNameSpirit;        // ウインドウ名
    [SerializeField] private UIUnitInfo_Child[] m_InfoChildSpirit;

    [Header("▼ ResistAbNormalGroup")]
    [SerializeField] private UIWindowName   m_WindowNameAbNormal;        // ウインドウ名
    [SerializeField] private UIUnitInfo_Child[] m_InfoChildAbNormal;

    //--------------------------------------------------------
    // [Param]

    private eUIAnimation m_StartAnimation = eUIAnimation.MOVE_LEFT_IN;
    private eUIAnimation m_EndAnimation = eUIAnimation.MOVE_LEFT_OUT;

    //--------------------------------------------------------

    private CharaEquipInfo m_Weapon = new CharaEquipInfo();
    /// <summary>
    /// Storage reused by the equipment and passive-skill previews: the four slots' data are put
    /// here through Copy before the preview change and handed back to ChangeEqipItem afterwards.
    /// </summary>
    private CharaEquipInfo m_Sield = new CharaEquipInfo();
    private CharaEquipInfo m_Body = new CharaEquipInfo();
    private CharaEquipInfo m_Acce = new CharaEquipInfo();

    private CharaEquipInfo m_Weapon2 = new CharaEquipInfo();
    private CharaEquipInfo m_Sield2 = new CharaEquipInfo();
    private CharaEquipInfo m_Body2 = new CharaEquipInfo();
    private CharaEquipInfo m_Acce2 = new CharaEquipInfo();

    void Awake()
    {
        m_UIAnimation.SetTimeScaleEnable( false );  // タイムスケールOFF
    }

    /// <summary>
    /// 表示を切ります（親要素を非表示にすると挙動がおかしくなる現象対策）
    /// </summary>
    public void SetDisable()
    {
        // UIアイテム表示アニメ 無し
        m_UIAnimation.SetDisable();
    }

    /// <summary>
    /// Only stores the types; a running animation is not touched, and the new types are used from
    /// the next StartAnimation or EndAnimation call.
    /// </summary>
    public void SetAnimationType( eUIAnimation start, eUIAnimation end )
    {
        m_StartAnimation = start;
        m_EndAnimation = end;
    }

    public void StartAnimation()
    {
        // Skipped while the current animation type already equals the start type, so repeated
        // calls do not restart the slide-in.
        if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
        {
            // フェードイン
            m_UIAnimation.StartAnimation( m_StartAnimation );
        }
    }

    public void EndAnimation()
    {
        // The end animation plays only while the current type is the start type, so a second call
        // after the end animation has begun changes nothing.
        if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
        {
            // フェードアウト
            m_UIAnimation.StartAnimation( m_EndAnimation );
        }
    }

    /// <summary>
    /// The window names and the shared text colour are set on every call, so the preview overloads
    /// can route through here with no extra setup. Elemental rows read GetRegistStringLabel and use
    /// SetParam1Regist; the spirit and abnormal rows read GetStateStringLabel and use
    /// SetParam1State.
    /// </summary>
    public void SetParam( CharaInfo pChara )
    {
        // ウインドウ名表示
        m_WindowNameElement.Initialize( SystemTextLabel.TXT_INFO_NAME_RESIST_ELEMENT );
        m_WindowNameSpirit.Initialize( SystemTextLabel.TXT_INFO_NAME_RESIST_DEBUF );
        m_WindowNameAbNormal.Initialize( SystemTextLabel.TXT_INFO_NAME_RESIST_ABNORMAL );
        // 使用する色を取得
        Color statusColor = SingletonMonoBehaviour<GlobalParam>.I.GetColor( SetColorLabel.COLOR_TXT_BASE );
        // 属性耐性
        m_InfoChildElement[0].SetParam1Regist( BaseIconLabel.PARAM_RES_PHYSICAL, SystemTextLabel.TXT_INFO_LABEL_RES_PHYSICAL, pChara.GetRegistStringLabel( eCharaParam.REGI_PHYSICS ), statusColor );
        m_InfoChildElement[1].SetParam1Regist( BaseIconLabel.PARAM_RES_FIRE, SystemTextLabel.TXT_INFO_LABEL_RES_FIRE, pChara.GetRegistStringLabel( eCharaParam.REGI_FIRE ), statusColor );
        m_InfoChildElement[2].SetParam1Regist( BaseIconLabel.PARAM_RES_WATER, SystemTextLabel.TXT_INFO_LABEL_RES_WATER, pChara.GetRegistStringLabel( eCharaParam.REGI_WATER ), statusColor );
        m_InfoChildElement[3].SetParam1Regist( BaseIconLabel.PARAM_RES_WIND, SystemTextLabel.TXT_INFO_LABEL_RES_WIND, pChara.GetRegistStringLabel( eCharaParam.REGI_WIND ), statusColor );

        // 精神異常耐性
        m_InfoChildSpirit[0].SetParam1State( BaseIconLabel.PARAM_RES_SPIRIT, SystemTextLabel.TXT_INFO_LABEL_RES_SPIRIT, pChara.GetStateStringLabel( eCharaParam.REGI_SPIRIT ), statusColor );

        // 状態異常耐性
        m_InfoChildAbNormal[0].SetParam1State( BaseIconLabel.PARAM_RES_SLOW, SystemTextLabel.TXT_INFO_LABEL_RES_SLOW, pChara.GetStateStringLabel( eCharaParam.BAD_SLOW ), statusColor );
        m_InfoChildAbNormal[1].SetParam1State( BaseIconLabel.PARAM_RES_POISON, SystemTextLabel.TXT_INFO_LABEL_RES_POISON, pChara.GetStateStringLabel( eCharaParam.BAD_POISON ), statusColor );
        m_InfoChildAbNormal[2].SetParam1State( BaseIconLabel.PARAM_RES_SILENCE, SystemTextLabel.TXT_INFO_LABEL_RES_SILENCE, pChara.GetStateStringLabel( eCharaParam.BAD_SILENCE ), statusColor );
        m_InfoChildAbNormal[3].SetParam1State( BaseIconLabel.PARAM_RES_PARALYZE, SystemTextLabel.TXT_INFO_LABEL_RES_PARALYZE, pChara.GetStateStringLabel( eCharaParam.BAD_PARALYZE ), statusColor );
        m_InfoChildAbNormal[4].SetParam1State( BaseIconLabel.PARAM_RES_DEATH, SystemTextLabel.TXT_INFO_LABEL_RES_DEATH, pChara.GetStateStringLabel( eCharaParam.BAD_DEATH ), statusColor );
    }


    /// <summary>
    /// Both job labels are kept before ChangeJob, since either may be altered by it; afterwards
    /// they are written straight into indexes 0 and 1 of pChara.s.JobLabel rather than through
    /// ChangeJob.
    /// </summary>
    public void SetParam( CharaInfo pChara, int change_slot, JobLabel set_label )
    {
        JobLabel iJob1 = pChara.GetMainJob();
        JobLabel iJob2 = pChara.GetSubJob();

        pChara.ChangeJob( change_slot, set_label );
        // ウインドウ名表示
        SetParam(pChara);

        // 戻しておく
        pChara.s.JobLabel[0] = iJob1;
        pChara.s.JobLabel[1] = iJob2;
    }

    /// <summary>
    /// SetEquipRuneList runs after the preview change and again after the restore, so the rows are
    /// built from the previewed item. All four slots are then restored, not only change_slot, so
    /// every slot ends with the data captured above.
    /// </summary>
    public void SetParam( CharaInfo pChara, eEquipSlot change_slot, ItemInfo pItemInfo )
    {
        m_Weapon.Copy( pChara.GetEquipData( eEquipSlot.WEAPON ) );
        m_Sield.Copy( pChara.GetEquipData( eEquipSlot.SHIELD ) );
        m_Body.Copy( pChara.GetEquipData( eEquipSlot.BODY ) );
        m_Acce.Copy( pChara.GetEquipData( eEquipSlot.ACCE ) );

        pChara.ChangeEqipItem( change_slot, pItemInfo, false );
        pChara.SetEquipRuneList();
        // ウインドウ名表示
        SetParam( pChara );

        pChara.ChangeEqipItem( eEquipSlot.WEAPON, m_Weapon );
        pChara.ChangeEqipItem( eEquipSlot.SHIELD, m_Sield );
        pChara.ChangeEqipItem( eEquipSlot.BODY, m_Body );
        pChara.ChangeEqipItem( eEquipSlot.ACCE, m_Acce );
        pChara.SetEquipRuneList();
    }

    /// <summary>
    /// パッシブスキルセット
    /// </summary>
    public void SetParam( CharaInfo pChara, int change_slot, SkillLabel skill_label )
    {
        // バックアップ
        SkillLabel iBackSkill = pChara.s.EquipPassive[change_slot];

        // 装備アイテムのバックアップ
        m_Weapon.Copy( pChara.GetEquipData( eEquipSlot.WEAPON ) );
        m_Sield.Copy( pChara.GetEquipData( eEquipSlot.SHIELD ) );
        m_Body.Copy( pChara.GetEquipData( eEquipSlot.BODY ) );
        m_Acce.Copy( pChara.GetEquipData( eEquipSlot.ACCE ) );

        // The skill is placed before EquipCheck and SetEquipRuneList so the rendered values
        // include it. The four slots were captured first because they are written back after the
        // preview, whatever EquipCheck did to them.
        pChara.s.EquipPassive[change_slot] = skill_label;

        pChara.EquipCheck();
        pChara.SetEquipRuneList();
        SetParam( pChara );

        // 戻しておく
        pChara.s.EquipPassive[change_slot] = iBackSkill;

        // 装備リストの設定をもどす
        pChara.ChangeEqipItem( eEquipSlot.WEAPON, m_Weapon );
        pChara.ChangeEqipItem( eEquipSlot.SHIELD, m_Sield );
        pChara.ChangeEqipItem( eEquipSlot.BODY, m_Body );
        pChara.ChangeEqipItem( eEquipSlot.ACCE, m_Acce );
        // EquipCheck and SetEquipRuneList run again only once the skill and all four slots are
        // back, so they see the original setup.
        pChara.EquipCheck();
        pChara.SetEquipRuneList();
    }

    /// <summary>
    /// Faith preview: swaps pChara.s.FaithGodLabel, refreshes with SetEquipRuneList, renders, then
    /// restores the label and refreshes again; no equipment is backed up here.
    /// </summary>
    public void SetParam( CharaInfo pChara, FaithLabel faith_label )
    {
        FaithLabel back_faith = pChara.s.FaithGodLabel;
        pChara.s.FaithGodLabel = faith_label;
        pChara.SetEquipRuneList();
        SetParam( pChara );

        // 戻しておく
        pChara.s.FaithGodLabel = back_faith;
        pChara.SetEquipRuneList();
    }
}
