/*
 * Drives a parameter window listing twelve stats of a character, either as plain values or as
 * before/after comparisons for a trial change of job, equipment, passive skill or faith. Each
 * comparison overload records stats into the m_Param entries and m_ParamJmp through
 * _SetBeforeParam, applies the trial change to the CharaInfo, records the new stats with
 * _SetAfterParam, which writes all twelve rows to m_InfoChild, and then restores the character;
 * SetParamTmpCheck runs the same steps with temporary and current equipment swapped. The
 * CharaEquipInfo fields are per-instance snapshot buffers that these overloads overwrite on each
 * call. StartAnimation and EndAnimation play the configured slide animations, skipping the start
 * animation when it is already the current type.
 */
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIUnitInfo02 : MonoBehaviour
{
    [SerializeField]
    private UIAnimation         m_UIAnimation;
    [SerializeField]
    private UIWindowName        m_WindowName;
    [SerializeField]
    private UIUnitInfo_Child[]  m_InfoChild;

    private void Awake()
    {
        // Only indices 3, 6 to 13, 16 and 18 of the 37-slot m_Param array are filled here and the
        // rest stay null, so the index used for each stat in _SetBeforeParam and _SetAfterParam
        // must match these. Jump is held separately as a ParamFloat because it is shown with one
        // decimal. The comparison overloads rely on these entries, so Awake must have run first.
        m_UIAnimation.SetTimeScaleEnable(false);

        m_Param[7] = new ParamInt(  BaseIconLabel.PARAM_ATK , SystemTextLabel.TXT_INFO_LABEL_ATK );
        m_Param[9] = new ParamInt(  BaseIconLabel.PARAM_DEF , SystemTextLabel.TXT_INFO_LABEL_DEF );
        m_Param[8] = new ParamInt(  BaseIconLabel.PARAM_MAT , SystemTextLabel.TXT_INFO_LABEL_MAT );
        m_Param[10] = new ParamInt( BaseIconLabel.PARAM_MDF , SystemTextLabel.TXT_INFO_LABEL_MDF );
        m_Param[11] = new ParamInt( BaseIconLabel.PARAM_HIT , SystemTextLabel.TXT_INFO_LABEL_HIT );
        m_Param[12] = new ParamInt( BaseIconLabel.PARAM_AVD , SystemTextLabel.TXT_INFO_LABEL_AVD );
        m_Param[18] = new ParamInt( BaseIconLabel.PARAM_SPD , SystemTextLabel.TXT_INFO_LABEL_SPD );
        
        m_Param[6] = new ParamInt(  BaseIconLabel.PARAM_MPR , SystemTextLabel.TXT_INFO_LABEL_MPR );
        m_Param[16] = new ParamInt( BaseIconLabel.PARAM_CRT , SystemTextLabel.TXT_INFO_LABEL_CRT );
        m_Param[13] = new ParamInt( BaseIconLabel.PARAM_GRD , SystemTextLabel.TXT_INFO_LABEL_GRD );

        m_Param[3] = new ParamInt( BaseIconLabel.PARAM_MOV , SystemTextLabel.TXT_INFO_LABEL_MOV );
        m_ParamJmp = new ParamFloat( BaseIconLabel.PARAM_JMP , SystemTextLabel.TXT_INFO_LABEL_JMP );
    }

    public void                 SetDisable()
    {
        m_UIAnimation.SetDisable();
    }
    /// <summary>
    /// The chosen types are read by later StartAnimation and EndAnimation calls; until this is
    /// called they are MOVE_LEFT_IN and MOVE_LEFT_OUT.
    /// </summary>
    public void                 SetAnimationType( eUIAnimation start , eUIAnimation end )
    {
        m_StartAnimation = start;
        m_EndAnimation = end;
    }

    // アニメーション開始
    public void              StartAnimation()
    {
        // Skipping when the start type is already current keeps repeated calls from restarting the
        // slide-in.
        if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
        {
            m_UIAnimation.StartAnimation(m_StartAnimation);
        }
    }

    // アニメーション終了
    public void              EndAnimation()
    {
        // The end animation is started only while m_UIAnimation reports the start type as current,
        // so calling this again while the end type is current does nothing.
        if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
        {
            m_UIAnimation.StartAnimation(m_EndAnimation);
        }
    }

    // 表示情報の設定
    public void                 SetParam(CharaInfo pChara)
    {
        // Shows current stats with no comparison. Rows are filled in the fixed order ATK, DEF,
        // MAT, MDF, HIT, AVD, SPD, MPR, CRT, GRD, MOV, JMP, the same order _SetAfterParam uses, so
        // m_InfoChild needs at least twelve entries.
        m_WindowName.Initialize(SystemTextLabel.TXT_INFO_NAME_PARAM);

        Color normal = SingletonMonoBehaviour<GlobalParam>.I.GetColor(SetColorLabel.COLOR_TXT_BASE);

        int child = 0;

        int move = pChara.GetParam(eCharaParam.MOV);
        // JMP10 holds jump in tenths: a value of 35 becomes 3.5 and is printed as "3.5" by the f1
        // format below.
        float jmp = (float)pChara.GetParam(eCharaParam.JMP10) / 10.0f;

        m_InfoChild[child].SetParam1(BaseIconLabel.PARAM_ATK, SystemTextLabel.TXT_INFO_LABEL_ATK, pChara.GetParam(eCharaParam.ATK), normal);
        ++child;
        m_InfoChild[child].SetParam1(BaseIconLabel.PARAM_DEF, SystemTextLabel.TXT_INFO_LABEL_DEF, pChara.GetParam(eCharaParam.DEF), normal);
        ++child;
        m_InfoChild[child].SetParam1(BaseIconLabel.PARAM_MAT, SystemTextLabel.TXT_INFO_LABEL_MAT, pChara.GetParam(eCharaParam.MAT), normal);
        ++child;
        m_InfoChild[child].SetParam1(BaseIconLabel.PARAM_MDF, SystemTextLabel.TXT_INFO_LABEL_MDF, pChara.GetParam(eCharaParam.MDF), normal);
        ++child;
        m_InfoChild[child].SetParam1(BaseIconLabel.PARAM_HIT, SystemTextLabel.TXT_INFO_LABEL_HIT, pChara.GetParam(eCharaParam.HIT), normal);
        ++child;
        m_InfoChild[child].SetParam1(BaseIconLabel.PARAM_AVD, SystemTextLabel.TXT_INFO_LABEL_AVD, pChara.GetParam(eCharaParam.AVD), normal);
        ++child;
        m_InfoChild[child].SetParam1(BaseIconLabel.PARAM_SPD, SystemTextLabel.TXT_INFO_LABEL_SPD, pChara.GetParam(eCharaParam.SPD), normal);
        ++child;

        m_InfoChild[child].SetParam1(BaseIconLabel.PARAM_MPR, SystemTextLabel.TXT_INFO_LABEL_MPR, pChara.GetParam(eCharaParam.MPR), normal);
        ++child;
        m_InfoChild[child].SetParam1(BaseIconLabel.PARAM_CRT, SystemTextLabel.TXT_INFO_LABEL_CRT, pChara.GetParam(eCharaParam.CRI), normal);
        ++child;
        m_InfoChild[child].SetParam1(BaseIconLabel.PARAM_GRD, SystemTextLabel.TXT_INFO_LABEL_GRD, pChara.GetParam(eCharaParam.GRD), normal);
        ++child;


        m_InfoChild[child].SetParam1(BaseIconLabel.PARAM_MOV, SystemTextLabel.TXT_INFO_LABEL_MOV, move, normal);
        ++child;
        m_InfoChild[child].SetParam1(BaseIconLabel.PARAM_JMP, SystemTextLabel.TXT_INFO_LABEL_JMP, jmp.ToString("f1"), normal);
        ++child;
    }
    // 変更前の表示情報の設定
    public void                 _SetBeforeParam(CharaInfo pChara, CharaInfo pTarget = null, bool base_param = false)
    {
        // Stores each stat as the before value without touching the UI; pTarget and base_param go
        // straight to GetParam. It has to run before _SetAfterParam, which compares against these
        // values.
        m_Param[7].SetParamA(pChara.GetParam(eCharaParam.ATK, pTarget, base_param));
        m_Param[9].SetParamA(pChara.GetParam(eCharaParam.DEF, pTarget, base_param));
        m_Param[8].SetParamA(pChara.GetParam(eCharaParam.MAT, pTarget, base_param));
        m_Param[10].SetParamA(pChara.GetParam(eCharaParam.MDF, pTarget, base_param));
        m_Param[11].SetParamA(pChara.GetParam(eCharaParam.HIT, pTarget, base_param));
        m_Param[12].SetParamA(pChara.GetParam(eCharaParam.AVD, pTarget, base_param));
        m_Param[18].SetParamA(pChara.GetParam(eCharaParam.SPD, pTarget, base_param));

        m_Param[6].SetParamA(pChara.GetParam(eCharaParam.MPR, pTarget, base_param));
        m_Param[16].SetParamA(pChara.GetParam(eCharaParam.CRI, pTarget, base_param));
        m_Param[13].SetParamA(pChara.GetParam(eCharaParam.GRD, pTarget, base_param));

        m_Param[3].SetParamA(pChara.GetParam(eCharaParam.MOV, pTarget, base_param));
        // Same tenths conversion as in SetParam, kept as a float so the jump difference can show
        // one decimal.
        m_ParamJmp.SetParamA((float)pChara.GetParam(eCharaParam.JMP10, pTarget, base_param) / 10.0f);
    }
    // 変更後の表示情報の設定
    public void                 _SetAfterParam(CharaInfo pChara, CharaInfo pTarget = null, bool base_param = false)
    {
        // Stores each after value with its display string, then writes every row, so the number
        // shown is the after value and the coloured difference is after minus before.
        m_Param[7].SetParamB(pChara.GetParam(eCharaParam.ATK, pTarget, base_param));
        m_Param[9].SetParamB(pChara.GetParam(eCharaParam.DEF, pTarget, base_param));
        m_Param[8].SetParamB(pChara.GetParam(eCharaParam.MAT, pTarget, base_param));
        m_Param[10].SetParamB(pChara.GetParam(eCharaParam.MDF, pTarget, base_param));
        m_Param[11].SetParamB(pChara.GetParam(eCharaParam.HIT, pTarget, base_param));
        m_Param[12].SetParamB(pChara.GetParam(eCharaParam.AVD, pTarget, base_param));
        m_Param[18].SetParamB(pChara.GetParam(eCharaParam.SPD, pTarget, base_param));

        m_Param[6].SetParamB(pChara.GetParam(eCharaParam.MPR, pTarget, base_param));
        m_Param[16].SetParamB(pChara.GetParam(eCharaParam.CRI, pTarget, base_param));
        m_Param[13].SetParamB(pChara.GetParam(eCharaParam.GRD, pTarget, base_param));

        m_Param[3].SetParamB(pChara.GetParam(eCharaParam.MOV, pTarget, base_param));
        m_ParamJmp.SetParamB((float)pChara.GetParam(eCharaParam.JMP10, pTarget, base_param) / 10.0f);

        // Row positions follow the same order as SetParam(CharaInfo); the m_Param index for a stat
        // is not its row position, e.g. DEF is m_Param[9] but row 1.
        int child = 0;
        m_Param[7].SetChildInfo(m_InfoChild[child]);        ++child;
        m_Param[9].SetChildInfo(m_InfoChild[child]);        ++child;
        m_Param[8].SetChildInfo(m_InfoChild[child]);        ++child;
        m_Param[10].SetChildInfo(m_InfoChild[child]);       ++child;
        m_Param[11].SetChildInfo(m_InfoChild[child]);       ++child;
        m_Param[12].SetChildInfo(m_InfoChild[child]);       ++child;
        m_Param[18].SetChildInfo(m_InfoChild[child]);       ++child;

        m_Param[6].SetChildInfo(m_InfoChild[child]);        ++child;
        m_Param[16].SetChildInfo(m_InfoChild[child]);       ++child;
        m_Param[13].SetChildInfo(m_InfoChild[child]);       ++child;

        m_Param[3].SetChildInfo(m_InfoChild[child]);        ++child;

        m_ParamJmp.SetChildInfo(m_InfoChild[child]);        ++child;
    }

    // [ジョブ] 表示情報の設定
    public void                 SetParam(CharaInfo pChara, int change_slot , JobLabel set_label)
    {
        // Compares stats before and after putting set_label into change_slot, reading them with
        // base_param true and using the base-parameter window title.
        m_WindowName.Initialize(SystemTextLabel.TXT_INFO_NAME_PARAM_BASE);

        // [ジョブ] 現在装備状態を退避 -----------
        JobLabel mlabel = pChara.GetMainJob();
        // Main and sub job are saved first so the trial ChangeJob can be undone afterwards.
        JobLabel slabel = pChara.GetSubJob();
        // --------------------------------------

        // [ジョブ] 変更前表示情報
        _SetBeforeParam(pChara, null, true);

        // [ジョブ] 変更装備状態に変更
        pChara.ChangeJob(change_slot, set_label );

        // [ジョブ] 変更後表示情報
        _SetAfterParam(pChara, null, true);

        // [ジョブ] もとの装備状態に戻す --------
        pChara.s.JobLabel[0] = mlabel;
        // The restore writes the saved labels straight into the job label array instead of calling
        // ChangeJob again, index 0 taking the saved main job and index 1 the saved sub job.
        pChara.s.JobLabel[1] = slabel;
        // ------------------------------------
    }

    public void                 SetParam(CharaInfo pChara, eEquipSlot change_slot, ItemInfo pItemInfo)
    {
        m_WindowName.Initialize(SystemTextLabel.TXT_INFO_NAME_PARAM);

        // Snapshots all four equipped slots into the reusable buffers before the trial swap; each
        // call overwrites them.
        m_Weapon.Copy(pChara.GetEquipData(eEquipSlot.WEAPON));
        m_Sield.Copy(pChara.GetEquipData(eEquipSlot.SHIELD));
        m_Body.Copy(pChara.GetEquipData(eEquipSlot.BODY));
        m_Acce.Copy(pChara.GetEquipData(eEquipSlot.ACCE));

        _SetBeforeParam(pChara);
        pChara.ChangeEqipItem(change_slot, pItemInfo ,false);// 付け替え
        // The rune list is rebuilt after the swap so the after values read below reflect the new
        // equipment.
        pChara.SetEquipRuneList();

        _SetAfterParam(pChara);

        // Every slot is restored from its snapshot, not only change_slot, and the rune list is
        // rebuilt again for the restored equipment.
        pChara.ChangeEqipItem(eEquipSlot.WEAPON, m_Weapon ); // 戻す
        pChara.ChangeEqipItem(eEquipSlot.SHIELD, m_Sield ); // 戻す
        pChara.ChangeEqipItem(eEquipSlot.BODY, m_Body ); // 戻す
        pChara.ChangeEqipItem(eEquipSlot.ACCE, m_Acce ); // 戻す
        pChara.SetEquipRuneList();
    }

    public void                 SetParam(CharaInfo pChara, int change_slot, SkillLabel skill_label)
    {
        m_WindowName.Initialize(SystemTextLabel.TXT_INFO_NAME_PARAM);

        // The passive in change_slot is saved, and equipment is snapshotted too because EquipCheck
        // runs while the trial passive is set; the restore reapplies the saved equipment before
        // running EquipCheck again.
        SkillLabel oldlabel = pChara.s.EquipPassive[change_slot];

        m_Weapon.Copy( pChara.GetEquipData(eEquipSlot.WEAPON) );
        m_Sield.Copy( pChara.GetEquipData(eEquipSlot.SHIELD) );
        m_Body.Copy( pChara.GetEquipData(eEquipSlot.BODY) );
        m_Acce.Copy( pChara.GetEquipData(eEquipSlot.ACCE) );

        _SetBeforeParam(pChara);
        // 付け替え
        pChara.s.EquipPassive[change_slot] = skill_label;
        pChara.EquipCheck();
        pChara.SetEquipRuneList();

        _SetAfterParam(pChara);

         // 戻す
        pChara.s.EquipPassive[change_slot] = oldlabel;

        // The old passive is already back in place here, so the final EquipCheck and rune list
        // rebuild run against the original passive and the restored equipment.
        pChara.ChangeEqipItem(eEquipSlot.WEAPON, m_Weapon );
        pChara.ChangeEqipItem(eEquipSlot.SHIELD, m_Sield );
        pChara.ChangeEqipItem(eEquipSlot.BODY, m_Body );
        pChara.ChangeEqipItem(eEquipSlot.ACCE, m_Acce );
        pChara.EquipCheck();
        pChara.SetEquipRuneList();
    }

    public void                 SetParam(CharaInfo pChara, FaithLabel faith_label)
    {
        m_WindowName.Initialize(SystemTextLabel.TXT_INFO_NAME_PARAM);

        // Only the faith label is swapped; SetEquipRuneList is rerun after setting it and again
        // after restoring it so each stat read sees the rune list for the label in place.
        FaithLabel oldlabel = pChara.s.FaithGodLabel;

        _SetBeforeParam(pChara);
        // 付け替え
        pChara.s.FaithGodLabel = faith_label;
        pChara.SetEquipRuneList();

        _SetAfterParam(pChara);

         // 戻す
        pChara.s.FaithGodLabel = oldlabel;
        pChara.SetEquipRuneList();
    }
    
    public void                 SetParamTmpCheck(CharaInfo pChara )
    {
        m_WindowName.Initialize(SystemTextLabel.TXT_INFO_NAME_PARAM);

        m_Weapon.Copy(pChara.GetEquipData(eEquipSlot.WEAPON));
        m_Sield.Copy(pChara.GetEquipData(eEquipSlot.SHIELD));
        m_Body.Copy(pChara.GetEquipData(eEquipSlot.BODY));
        m_Acce.Copy(pChara.GetEquipData(eEquipSlot.ACCE));

        // A second set of buffers holds the temporary equipment so both sets can be applied in
        // turn.
        m_Weapon2.Copy(pChara.GetTmpEquipData(eEquipSlot.WEAPON));
        m_Sield2.Copy(pChara.GetTmpEquipData(eEquipSlot.SHIELD));
        m_Body2.Copy(pChara.GetTmpEquipData(eEquipSlot.BODY));
        m_Acce2.Copy(pChara.GetTmpEquipData(eEquipSlot.ACCE));

        // Roles are reversed here: the temporary equipment is applied first and recorded as
        // before, then the current equipment is put back and recorded as after, so each difference
        // is current minus temporary; e.g. ATK 50 with the temporary set and 55 with the current
        // set shows 55 with +5 in blue.
        pChara.ChangeEqipItem(eEquipSlot.WEAPON, m_Weapon2 );
        pChara.ChangeEqipItem(eEquipSlot.SHIELD, m_Sield2 );
        pChara.ChangeEqipItem(eEquipSlot.BODY, m_Body2 );
        pChara.ChangeEqipItem(eEquipSlot.ACCE, m_Acce2 );
        pChara.SetEquipRuneList();

        // 変更前表示情報
        _SetBeforeParam(pChara);

        // Putting the snapshot of current equipment back before _SetAfterParam also leaves the
        // character wearing it when the method returns.
        pChara.ChangeEqipItem(eEquipSlot.WEAPON, m_Weapon );
        pChara.ChangeEqipItem(eEquipSlot.SHIELD, m_Sield );
        pChara.ChangeEqipItem(eEquipSlot.BODY, m_Body );
        pChara.ChangeEqipItem(eEquipSlot.ACCE, m_Acce );
        pChara.SetEquipRuneList();

        // 変更後表示情報
        _SetAfterParam(pChara);
    }
    
    /// <summary>
    /// Snapshot buffers shared by the comparison overloads; the fields ending in 2 are used only by
    /// SetParamTmpCheck for the temporary equipment.
    /// </summary>
    private CharaEquipInfo  m_Weapon = new CharaEquipInfo();
    private CharaEquipInfo  m_Sield = new CharaEquipInfo();
    private CharaEquipInfo  m_Body = new CharaEquipInfo();
    private CharaEquipInfo  m_Acce = new CharaEquipInfo();
    private CharaEquipInfo  m_Weapon2 = new CharaEquipInfo();
    private CharaEquipInfo  m_Sield2 = new CharaEquipInfo();
    private CharaEquipInfo  m_Body2 = new CharaEquipInfo();
    private CharaEquipInfo  m_Acce2 = new CharaEquipInfo();

    private eUIAnimation     m_StartAnimation = eUIAnimation.MOVE_LEFT_IN;
    private eUIAnimation     m_EndAnimation = eUIAnimation.MOVE_LEFT_OUT;

    /// <summary>
    /// Sparse table indexed by the fixed numbers assigned in Awake; eleven of its 37 slots are
    /// used.
    /// </summary>
    private ParamInt[]            m_Param = new ParamInt[37];
    private ParamFloat            m_ParamJmp = new ParamFloat( BaseIconLabel.PARAM_JMP , SystemTextLabel.TXT_INFO_LABEL_JMP );


    /// <summary>
    /// Holds one integer stat's before and after values together with its icon and label, and turns
    /// them into one row.
    /// </summary>
    public class ParamInt
    {
        public ParamInt( BaseIconLabel _base_icon , SystemTextLabel _param_label )
        {
            base_icon = _base_icon;
            param_label = _param_label;
        }

        public void SetParamA( int param )
        {
            paramA = param;
        }
        public void SetParamB( int param )
        {
            paramB = param;
            // The after value's text is cached here because it is the number the row displays.
            strB = SingletonMonoBehaviour<GlobalParam>.I.GetIntString(param);
        }

        public void SetChildInfo(UIUnitInfo_Child pInfo)
        {
            Color normal = SingletonMonoBehaviour<GlobalParam>.I.GetColor(SetColorLabel.COLOR_TXT_BASE);
            // The difference is after minus before: a positive one gets a "+" prefix and blue, a
            // negative one keeps GetIntString's own text and red, and zero uses the single-value
            // SetParam1 so no difference is shown. E.g. before 40 and after 45 shows 45 with "+"
            // and the text for 5 in blue; the Color.clear default is never passed on.
            int diff = paramB - paramA;
            string diffstr = null;
            Color diffcol = Color.clear;
            if( 0 < diff )
            {
                diffstr = "+"+SingletonMonoBehaviour<GlobalParam>.I.GetIntString(diff);
                diffcol = SingletonMonoBehaviour<GlobalParam>.I.GetColor(SetColorLabel.COLOR_TXT_BLUE);
            }
            if( diff < 0 )
            {
                diffstr = SingletonMonoBehaviour<GlobalParam>.I.GetIntString(diff);
                diffcol = SingletonMonoBehaviour<GlobalParam>.I.GetColor(SetColorLabel.COLOR_TXT_RED);
            }

            if (diffstr == null)
            {
                pInfo.SetParam1(base_icon, param_label, strB, normal);
            }
            else
            {
                pInfo.SetParam1(base_icon, param_label, strB , diffstr , normal , diffcol );
            }
        }

        private BaseIconLabel       base_icon;
        private SystemTextLabel     param_label;
        private int                 paramA;
        private int                 paramB;
        private string              strB;
    }
    /// <summary>
    /// Works like ParamInt for a one-decimal value, formatting with f1, so before 3.0 and after 3.5
    /// shows 3.5 with +0.5 in blue, and a reversed pair shows -0.5 in red.
    /// </summary>
    public class ParamFloat
    {
        public ParamFloat(BaseIconLabel _base_icon, SystemTextLabel _param_label)
        {
            base_icon = _base_icon;
            param_label = _param_label;
        }

        public void SetParamA(float param)
        {
            paramA = param;
        }
        public void SetParamB(float param)
        {
            paramB = param;
            strB = param.ToString("f1");
        }
        public void SetChildInfo(UIUnitInfo_Child pInfo)
        {
            Color normal = SingletonMonoBehaviour<GlobalParam>.I.GetColor(SetColorLabel.COLOR_TXT_BASE);
            // Zero difference takes the single-value branch below, so equal before and after
            // values show only the after number.
            float diff = paramB - paramA;
            string diffstr = null;
            Color diffcol = Color.clear;
            if (0 < diff)
            {
                diffstr = "+" + diff.ToString("f1");
                diffcol = SingletonMonoBehaviour<GlobalParam>.I.GetColor(SetColorLabel.COLOR_TXT_BLUE);
            }
            if (diff < 0)
            {
                diffstr = diff.ToString("f1");
                diffcol = SingletonMonoBehaviour<GlobalParam>.I.GetColor(SetColorLabel.COLOR_TXT_RED);
            }

            if (diffstr == null)
            {
                pInfo.SetParam1(base_icon, param_label, strB, normal);
            }
            else
            {
                pInfo.SetParam1(base_icon, param_label, strB, diffstr, normal, diffcol);
            }
        }

        private BaseIconLabel       base_icon;
        private SystemTextLabel     param_label;
        private float               paramA;
        private float               paramB;
        private string              strB;
    }
}
