/*
 * Drives a three-page side panel for a battle character: page 0 lists base stats, page 1 lists
 * resistances and page 2 lists equipped passive skills. SetParam picks the page title, sets the
 * page selector to three pages with the given selection, shows one page group through its
 * CanvasGroup alpha and fills only that page's rows. The panel slides in from the right on a valid
 * call and slides out when page is negative or the character is null. Resistance rows pass through
 * _SetRegistParam or _SetStateParam, which turn a raw value into a tier word and a color.
 */
using UnityEngine;
using lorriMex;

public class UIBattleCharaInfoSub : MonoBehaviour
{
    [SerializeField] lorriMex.UIAnimation   m_UIAnimation;
    [Header("▼ Union")]
    [SerializeField] UIWindowName       m_WindowNameCon;
    [SerializeField] UIChangePage_Button    m_ChangePageCon;
    [Header("▼ Type1")]
    [SerializeField] CanvasGroup        m_HideObject1;
    [SerializeField] UIUnitInfo_Child[] m_InfoChild1;
    [Header("▼ Type2")]
    [SerializeField] CanvasGroup        m_HideObject2;
    [SerializeField] UIUnitInfo_Child[] m_InfoChild2;
    [Header("▼ Type3")]
    [SerializeField] CanvasGroup        m_HideObject3;
    [SerializeField] UIUnitInfo_Child[] m_InfoChild3;


    /// <summary>
    /// Slides in and out on the right. EndAnimation plays only while this start animation is
    /// current, and StartAnimation is skipped when it already is.
    /// </summary>
    private lorriMex.eUIAnimation m_StartAnimation   = lorriMex.eUIAnimation.MOVE_RIGHT_IN;
    private lorriMex.eUIAnimation m_EndAnimation     = lorriMex.eUIAnimation.MOVE_RIGHT_OUT;
    void Awake()
    {
        m_UIAnimation.SetTimeScaleEnable(false);
    }
    public void SetDisable()
    {
        m_UIAnimation.SetDisable();
    }
    /// <summary>
    /// The key image and the selector's enabled state are toggled together.
    /// </summary>
    public void SetKeyImageEnable( bool key_image_enable)
    {
        m_ChangePageCon.SetKeyImageEnable( key_image_enable );
        m_ChangePageCon.SetEnable(key_image_enable);
    }
    public void StartAnimation()
    {
        if( m_UIAnimation.GetAnimationType() != m_StartAnimation) {m_UIAnimation.StartAnimation(m_StartAnimation, 1.0f, 1.0f, 1.0f );}
    }
    public void EndAnimation()
    {
        if( m_UIAnimation.GetAnimationType() == m_StartAnimation) {m_UIAnimation.StartAnimation(m_EndAnimation,   1.0f, 1.0f, 1.0f );}
    }

    public void SetParam( int page,CharaInfo pChara, bool key_image_enable = true)
    {
        // A negative page or a null character slides the panel out without touching its contents.
        if( page < 0 || pChara == null)
        {
            EndAnimation();
            return ;
        }
        StartAnimation();
        m_ChangePageCon.SetKeyImageEnable( key_image_enable );

        // タブボタン
        if(page == 0) { m_WindowNameCon.Initialize(SystemTextLabel.TXT_INFO_NAME_PARAM);}
        if(page == 1) { m_WindowNameCon.Initialize(SystemTextLabel.TXT_INFO_NAME_RESIST); }
        if(page == 2) { m_WindowNameCon.Initialize(SystemTextLabel.TXT_INFO_NAME_PASSIVE); }
        // The selector always has three pages; SetSelect marks the current one.
        m_ChangePageCon.Initialize( 3 );
        m_ChangePageCon.SetSelect( page );
        m_ChangePageCon.SetEnable( key_image_enable );

        // Only the group for the current page is visible; the others are hidden with alpha 0.
        m_HideObject1.alpha = (page == 0) ? 1 : 0;
        m_HideObject2.alpha = (page == 1) ? 1 : 0;
        m_HideObject3.alpha = (page == 2) ? 1 : 0;

        // ステータスページ
        if( page == 0 )
        {

            // One base text color is used for every stat row. m_InfoChild1 needs at least 12
            // entries.
            Color c = SingletonMonoBehaviour<GlobalParam>.I.GetColor( SetColorLabel.COLOR_TXT_BASE );
            m_InfoChild1[0].SetParam1( BaseIconLabel.PARAM_ATK, SystemTextLabel.TXT_INFO_LABEL_ATK, pChara.GetParam(eCharaParam.ATK), c );
            m_InfoChild1[1].SetParam1( BaseIconLabel.PARAM_DEF, SystemTextLabel.TXT_INFO_LABEL_DEF, pChara.GetParam(eCharaParam.DEF), c );
            m_InfoChild1[2].SetParam1( BaseIconLabel.PARAM_MAT, SystemTextLabel.TXT_INFO_LABEL_MAT, pChara.GetParam(eCharaParam.MAT), c );
            m_InfoChild1[3].SetParam1( BaseIconLabel.PARAM_MDF, SystemTextLabel.TXT_INFO_LABEL_MDF, pChara.GetParam(eCharaParam.MDF), c );
            m_InfoChild1[4].SetParam1( BaseIconLabel.PARAM_HIT, SystemTextLabel.TXT_INFO_LABEL_HIT, pChara.GetParam(eCharaParam.HIT), c );
            m_InfoChild1[5].SetParam1( BaseIconLabel.PARAM_AVD, SystemTextLabel.TXT_INFO_LABEL_AVD, pChara.GetParam(eCharaParam.AVD), c );
            m_InfoChild1[6].SetParam1( BaseIconLabel.PARAM_CRT, SystemTextLabel.TXT_INFO_LABEL_CRT, pChara.GetParam(eCharaParam.CRI), c );
            m_InfoChild1[7].SetParam1( BaseIconLabel.PARAM_GRD, SystemTextLabel.TXT_INFO_LABEL_GRD, pChara.GetParam(eCharaParam.GRD), c );
            m_InfoChild1[8].SetParam1( BaseIconLabel.PARAM_SPD, SystemTextLabel.TXT_INFO_LABEL_SPD, pChara.GetParam(eCharaParam.SPD), c );
            m_InfoChild1[9].SetParam1( BaseIconLabel.PARAM_MPR, SystemTextLabel.TXT_INFO_LABEL_MPR, pChara.GetParam(eCharaParam.MPR), c );
            int mov             = pChara.GetParam(eCharaParam.MOV);
            m_InfoChild1[10].SetParam1( BaseIconLabel.PARAM_MOV, SystemTextLabel.TXT_INFO_LABEL_MOV, mov, c );
            // Jump is stored in tenths and shown with one decimal. For example, 35 becomes 3.5 and
            // displays as "3.5".
            float jmp           = pChara.GetParam(eCharaParam.JMP10) / 10f;
            m_InfoChild1[11].SetParam1( BaseIconLabel.PARAM_JMP, SystemTextLabel.TXT_INFO_LABEL_JMP, jmp.ToString("f1"), c);
        }

        // 抵抗力
        if( page == 1)
        {
            // Physical and the three element rows use the three-tier strong scale. Spirit and the
            // ailment rows at indexes 4 to 9 use the state scale, so m_InfoChild2 needs 10
            // entries.
            _SetRegistParam(0, BaseIconLabel.PARAM_RES_PHYSICAL,    SystemTextLabel.TXT_INFO_LABEL_RES_PHYSICAL,    pChara.GetParam(eCharaParam.REGI_PHYSICS));
            _SetRegistParam(1, BaseIconLabel.PARAM_RES_FIRE,        SystemTextLabel.TXT_INFO_LABEL_RES_FIRE,        pChara.GetParam(eCharaParam.REGI_FIRE));
            _SetRegistParam(2, BaseIconLabel.PARAM_RES_WATER,       SystemTextLabel.TXT_INFO_LABEL_RES_WATER,       pChara.GetParam(eCharaParam.REGI_WATER));
            _SetRegistParam(3, BaseIconLabel.PARAM_RES_WIND,        SystemTextLabel.TXT_INFO_LABEL_RES_WIND,        pChara.GetParam(eCharaParam.REGI_WIND));
            _SetStateParam( 4, BaseIconLabel.PARAM_RES_SPIRIT,      SystemTextLabel.TXT_INFO_LABEL_RES_SPIRIT,      pChara.GetParam(eCharaParam.REGI_SPIRIT));
            _SetStateParam( 5, BaseIconLabel.PARAM_RES_SLOW,        SystemTextLabel.TXT_INFO_LABEL_RES_SLOW,        pChara.GetParam(eCharaParam.BAD_SLOW));
            _SetStateParam( 6, BaseIconLabel.PARAM_RES_POISON,      SystemTextLabel.TXT_INFO_LABEL_RES_POISON,      pChara.GetParam(eCharaParam.BAD_POISON));
            _SetStateParam( 7, BaseIconLabel.PARAM_RES_SILENCE,     SystemTextLabel.TXT_INFO_LABEL_RES_SILENCE,     pChara.GetParam(eCharaParam.BAD_SILENCE));
            _SetStateParam( 8, BaseIconLabel.PARAM_RES_PARALYZE,    SystemTextLabel.TXT_INFO_LABEL_RES_PARALYZE,    pChara.GetParam(eCharaParam.BAD_PARALYZE));

            _SetStateParam( 9, BaseIconLabel.PARAM_RES_DEATH,       SystemTextLabel.TXT_INFO_LABEL_RES_DEATH,       pChara.GetParam(eCharaParam.BAD_DEATH));
        }

        if( page == 2 )
        {
            // Row i shows passive slot i, so m_InfoChild3 must be at least as long as
            // EquipPassive.
            for( int i = 0 ; i < pChara.s.EquipPassive.Length ;i++)
            {
                // ロックなら
                if( pChara.GetParam(eCharaParam.SUMMON_TYPE) == (int)eSummonType.NONE && pChara.s.UType == eUType.PLAYE)
                {
                    // Slots 2 to 5 each unlock at their own level threshold, and below it the row
                    // shows a lock message instead of the skill. For example, slot 3 stays locked
                    // while Lv is under DF.PASSIVE_UP4.
                    if( i == 2 && pChara.s.Lv < DF.PASSIVE_UP3 )
                    {
                        m_InfoChild3[i].SetLockParam3(SystemTextLabel.TXT_INFO_MES_PASSIVE_LOCK01);
                        continue;
                    }
                    if( i == 3 && pChara.s.Lv < DF.PASSIVE_UP4 )
                    {
                        m_InfoChild3[i].SetLockParam3(SystemTextLabel.TXT_INFO_MES_PASSIVE_LOCK02);
                        continue;
                    }
                    if( i == 4 && pChara.s.Lv < DF.PASSIVE_UP5 )
                    {
                        m_InfoChild3[i].SetLockParam3(SystemTextLabel.TXT_INFO_MES_PASSIVE_LOCK03);
                        continue;
                    }
                    if( i == 5 && pChara.s.Lv < DF.PASSIVE_UP6 )
                    {
                        m_InfoChild3[i].SetLockParam3(SystemTextLabel.TXT_INFO_MES_PASSIVE_LOCK04);
                        continue;
                    }
                }





                // Unlocked slots, and every slot for characters without locks, show the equipped
                // passive with its skill level.
                int lv = pChara.GetSkillLv(pChara.s.EquipPassive[i]);
                m_InfoChild3[i].SetParam3(pChara.s.EquipPassive[i], false, lv);



            }
        }
    }
    /// <summary>
    /// Turns a resistance value into a tier word and a color. Above 200 is the strongest tier,
    /// exactly 200 the second tier, and 150 to 199 the first tier, all in red. A value of 0 or less
    /// is the strong weakness and 1 to 50 the weakness, both in blue. Values from 51 to 149 are
    /// normal in gray. For example, 175 shows the first strong tier in red.
    /// </summary>
    void _SetRegistParam( int no, BaseIconLabel icon_label, SystemTextLabel label , int param)
    {
        SystemTextLabel level = SystemTextLabel.TXT_NUM_CHILD_NORMAL;
        SetColorLabel   color = SetColorLabel.COLOR_TXT_GRAY;
        if( param > 200)
        {
            level = SystemTextLabel.TXT_NUM_CHILD_STRONG3;
            color = SetColorLabel.COLOR_TXT_RED;
        }
        else if(param >= 200)
        {
            level = SystemTextLabel.TXT_NUM_CHILD_STRONG2;
            color = SetColorLabel.COLOR_TXT_RED;
        }
        else if(param >= 150)
        {
            level = SystemTextLabel.TXT_NUM_CHILD_STRONG1;
            color = SetColorLabel.COLOR_TXT_RED;
        }
        else if(param <= 0)
        {
            level = SystemTextLabel.TXT_NUM_CHILD_WEAK2;
            color = SetColorLabel.COLOR_TXT_BLUE;
        }
        else if(param <= 50)
        {
            level = SystemTextLabel.TXT_NUM_CHILD_WEAK1;
            color = SetColorLabel.COLOR_TXT_BLUE;
        }
        Color c = SingletonMonoBehaviour<GlobalParam>.I.GetColor( color );
        // The tier's text is looked up and passed as a string, so the row shows the tier word
        // rather than the number.
        m_InfoChild2[no].SetParam1( icon_label, label, ExcelDBController.GetData(level).text.Get(),c );
        return ;
    }
    /// <summary>
    /// The state scale uses the same bands as the resistance scale, except that every value of 200
    /// or more gets the second strong tier. For example, 250 and 200 both show it in red.
    /// </summary>
    void _SetStateParam( int no, BaseIconLabel icon_label, SystemTextLabel label , int param)
    {
        SystemTextLabel level = SystemTextLabel.TXT_NUM_CHILD_NORMAL;
        SetColorLabel   color = SetColorLabel.COLOR_TXT_GRAY;
        if( param > 200)
        {
            level = SystemTextLabel.TXT_NUM_CHILD_STRONG2;
            color = SetColorLabel.COLOR_TXT_RED;
        }
        else if(param >= 200)
        {
            level = SystemTextLabel.TXT_NUM_CHILD_STRONG2;
            color = SetColorLabel.COLOR_TXT_RED;
        }
        else if(param >= 150)
        {
            level = SystemTextLabel.TXT_NUM_CHILD_STRONG1;
            color = SetColorLabel.COLOR_TXT_RED;
        }
        else if(param <= 0)
        {
            level = SystemTextLabel.TXT_NUM_CHILD_WEAK2;
            color = SetColorLabel.COLOR_TXT_BLUE;
        }
        else if(param <= 50)
        {
            level = SystemTextLabel.TXT_NUM_CHILD_WEAK1;
            color = SetColorLabel.COLOR_TXT_BLUE;
        }
        Color c = SingletonMonoBehaviour<GlobalParam>.I.GetColor( color );
        m_InfoChild2[no].SetParam1( icon_label, label, ExcelDBController.GetData(level).text.Get(),c );
        return ;
    }


}
