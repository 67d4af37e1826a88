/*
 * Fills the four-row equipment panel: right hand, left hand, body and accessory. The left-hand row
 * depends on the weapon's Equip record. A TwoHand weapon is shown there again, a weapon with Sld
 * false leaves it empty, and otherwise the shield slot is shown. The plain overload can tag slots
 * that differ from the temporary equipment. The job, item and passive-skill overloads compute a
 * CheckEquip result per slot and pass it as SetParam5's fifth argument. The job and passive
 * overloads change pChara only for the call and restore it at the end.
 */
using lorriMex;
using UnityEngine;

public class UIUnitInfo05 : MonoBehaviour
{
    // MonoBehaviour/アニメ
    [SerializeField] private UIAnimation    m_UIAnimation;

    [SerializeField] private UIWindowName   m_WindowName;        // ウインドウ名

    [SerializeField] private UIUnitInfo_Child[] m_InfoChild;

    //--------------------------------------------------------
    // [Param]

    private eUIAnimation m_StartAnimation = eUIAnimation.MOVE_LEFT_IN;
    private eUIAnimation m_EndAnimation = eUIAnimation.MOVE_LEFT_OUT;

    //--------------------------------------------------------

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

    public void SetAnimationType( eUIAnimation start, eUIAnimation end )
    {
        m_StartAnimation = start;
        m_EndAnimation = end;
    }

    public void StartAnimation()
    {
        if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
        {
            // フェードイン
            m_UIAnimation.StartAnimation( m_StartAnimation );
        }
    }

    public void EndAnimation()
    {
        if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
        {
            // フェードアウト
            m_UIAnimation.StartAnimation( m_EndAnimation );
        }
    }

    public void SetParam( CharaInfo pChara, int select_no, bool check_try = false )
    {
        m_WindowName.Initialize( SystemTextLabel.TXT_INFO_NAME_EQUIP );

        // The equipment is read first, and pWeapon, the right-hand Equip record, decides below
        // which data the left-hand row shows.
        CharaEquipInfo EquipInfoWeapon = pChara.GetEquipData( eEquipSlot.WEAPON );
        CharaEquipInfo EquipInfoShield = pChara.GetEquipData( eEquipSlot.SHIELD );
        CharaEquipInfo EquipInfoBody = pChara.GetEquipData( eEquipSlot.BODY );
        CharaEquipInfo EquipInfoAcce = pChara.GetEquipData( eEquipSlot.ACCE );

        Equip pWeapon = ExcelDBController.GetData(EquipInfoWeapon.Label4);

        bool iTryWeapon = false;
        bool iTryShield = false;
        bool iTryBody = false;
        bool iTryAcce = false;

        // Try-on mode compares each current slot with GetTmpEquipData through Equals; a slot that
        // differs is tagged COMMON_CHANGE instead of its slot icon.
        if( check_try )
        {
            // バックアップ
            CharaEquipInfo EquipInfoTmpWeapon = pChara.GetTmpEquipData( eEquipSlot.WEAPON );
            CharaEquipInfo EquipInfoTmpShield = pChara.GetTmpEquipData( eEquipSlot.SHIELD );
            CharaEquipInfo EquipInfoTmpBody = pChara.GetTmpEquipData( eEquipSlot.BODY );
            CharaEquipInfo EquipInfoTmpAcce = pChara.GetTmpEquipData( eEquipSlot.ACCE );

            iTryWeapon = ( !EquipInfoWeapon.Equals( EquipInfoTmpWeapon ) );
            iTryShield = ( !EquipInfoShield.Equals( EquipInfoTmpShield ) );
            iTryBody = ( !EquipInfoBody.Equals( EquipInfoTmpBody ) );
            iTryAcce = ( !EquipInfoAcce.Equals( EquipInfoTmpAcce ) );

            // A switch between one- and two-handed also alters the left-hand row, so both hands
            // are tagged. For example, a two-handed weapon in the temporary data and a one-handed
            // current weapon make iTag1 and iTag2 COMMON_CHANGE even when the shield data are
            // equal.
            if( ExcelDBController.GetData( EquipInfoTmpWeapon.Label4 ).TwoHand != pWeapon.TwoHand )
            {
                // 両手武器の試着フラグ有効の場合は左手も有効にする
                iTryWeapon = true;
                iTryShield = true;
            }
        }

        BaseIconLabel iTag1 = BaseIconLabel.EQUIPSLOT_RIGHTHAND;
        BaseIconLabel iTag2 = BaseIconLabel.EQUIPSLOT_LEFTHAND;
        BaseIconLabel iTag3 = BaseIconLabel.EQUIPSLOT_BODY;
        BaseIconLabel iTag4 = BaseIconLabel.EQUIPSLOT_ACCESSORY;

        // Tags are chosen in two passes: COMMON_CHANGE for the slots flagged above, then TRY_BUY
        // for any slot whose data has buy set, so TRY_BUY wins when both apply.
        if( check_try )
        {
            // 試着テキスト表示
            if( iTryWeapon )
            {
                iTag1 = BaseIconLabel.COMMON_CHANGE;
            }
            if( iTryShield )
            {
                iTag2 = BaseIconLabel.COMMON_CHANGE;
            }
            if( iTryBody )
            {
                iTag3 = BaseIconLabel.COMMON_CHANGE;
            }
            if( iTryAcce )
            {
                iTag4 = BaseIconLabel.COMMON_CHANGE;
            }

            // 購入したフラグが切り替わったら優先表示
            if( EquipInfoWeapon != null && EquipInfoWeapon.buy ) iTag1 = BaseIconLabel.TRY_BUY;
            if( EquipInfoShield != null && EquipInfoShield.buy ) iTag2 = BaseIconLabel.TRY_BUY;
            if( EquipInfoBody != null && EquipInfoBody.buy ) iTag3 = BaseIconLabel.TRY_BUY;
            if( EquipInfoAcce != null && EquipInfoAcce.buy ) iTag4 = BaseIconLabel.TRY_BUY;
        }

        // 右手
        m_InfoChild[0].SetParam5( iTag1, EquipInfoWeapon, select_no == 0, false );

        // 左手
        if( pWeapon.TwoHand == true )
        {
            // A two-handed weapon's own data fills row 1 with the fourth argument true; a weapon
            // with Sld false gives row 1 null data and true as the fifth argument.
            m_InfoChild[1].SetParam5( iTag2, EquipInfoWeapon, select_no == 1, true );
        }
        else if( !pWeapon.Sld )
        {
            m_InfoChild[1].SetParam5( iTag2, null, select_no == 1, false, true );
        }
        else
        {
            m_InfoChild[1].SetParam5( iTag2, EquipInfoShield, select_no == 1, false );
        }

        // 胴体
        m_InfoChild[2].SetParam5( iTag3, EquipInfoBody, select_no == 2, false );
        // アクセサリー
        m_InfoChild[3].SetParam5( iTag4, EquipInfoAcce, select_no == 3, false );
    }

    /// <summary>
    /// Job preview: the equipment is read first, then ChangeJob runs so that every CheckEquip below
    /// is judged under the new job. The job labels are put back only after all four rows are drawn.
    /// </summary>
    public void SetParam( CharaInfo pChara, int change_slot, JobLabel set_label, int select_no )
    {
        m_WindowName.Initialize( SystemTextLabel.TXT_INFO_NAME_EQUIP );

        CharaEquipInfo EquipInfoWeapon = pChara.GetEquipData( eEquipSlot.WEAPON );
        CharaEquipInfo EquipInfoShield = pChara.GetEquipData( eEquipSlot.SHIELD );
        CharaEquipInfo EquipInfoBody = pChara.GetEquipData( eEquipSlot.BODY );
        CharaEquipInfo EquipInfoAcce = pChara.GetEquipData( eEquipSlot.ACCE );

        JobLabel BackMainJob = pChara.GetMainJob();
        JobLabel BackSubJob = pChara.GetSubJob();

        pChara.ChangeJob( change_slot, set_label );

        // このジョブで装備できるかチェックします
        // 二刀流を持っている場合は左手に装備可能かどうか確認します
        bool bCheckWeapon = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.WEAPON ) );
        bool bCheckShield = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.SHIELD ) );
        bool bCheckBody = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.BODY ) );
        bool bCheckAcce = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.ACCE ) );

        // With either listed passive skill, the left-hand flag is forced false when the left item
        // is a non-shield item (not null, not NONE, not SILD) unless both items are DoubleWeapon.
        // For example, a DoubleWeapon weapon with a DoubleWeapon left item matches neither test,
        // so bCheckShield keeps the CheckEquip result. A non-DoubleWeapon left item sets it false
        // with any weapon.
        if( pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON ) || pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_568_ENEMY_PASSIVERASHID ) )
        {
            Equip pWeaponCheck = pChara.GetEquipDB( eEquipSlot.WEAPON );
            Equip pSheldCheck = pChara.GetEquipDB( eEquipSlot.SHIELD );

            if( !pWeaponCheck.DoubleWeapon && pSheldCheck != null && pSheldCheck.EquipLabel != EquipLabel.NONE && pSheldCheck.EquipType != EquipTypeLabel.SILD )
            {
                // 装備では盾を試着できるようにする
                bCheckShield = false;
            }

            if( pWeaponCheck.DoubleWeapon && pSheldCheck != null && pSheldCheck.EquipLabel != EquipLabel.NONE && pSheldCheck.EquipType != EquipTypeLabel.SILD && !pSheldCheck.DoubleWeapon )
            {
                // 装備では盾を試着できるようにする
                bCheckShield = false;
            }
        }



        Equip pWeapon = ExcelDBController.GetData(EquipInfoWeapon.Label4);


        // 右手
        m_InfoChild[0].SetParam5( BaseIconLabel.EQUIPSLOT_RIGHTHAND, EquipInfoWeapon, select_no == 0, false, bCheckWeapon );
        // 左手
        if( pWeapon.TwoHand == true )
        {
            // Row 1 for a two-handed weapon takes the weapon's flag, since the weapon fills both
            // hands.
            m_InfoChild[1].SetParam5( BaseIconLabel.EQUIPSLOT_LEFTHAND, EquipInfoWeapon, select_no == 1, true, bCheckWeapon );
        }
        else if( !pWeapon.Sld )
        {
            m_InfoChild[1].SetParam5( BaseIconLabel.EQUIPSLOT_LEFTHAND, null, select_no == 1, false, true );
        }
        else
        {
            // Only this branch uses bCheckShield, so the double-weapon rule above matters only for
            // a one-handed weapon with Sld true.
            m_InfoChild[1].SetParam5( BaseIconLabel.EQUIPSLOT_LEFTHAND, EquipInfoShield, select_no == 1, false, bCheckShield );
        }
        // 胴
        m_InfoChild[2].SetParam5( BaseIconLabel.EQUIPSLOT_BODY, EquipInfoBody, select_no == 2, false, bCheckBody );
        // アクセサリー
        m_InfoChild[3].SetParam5( BaseIconLabel.EQUIPSLOT_ACCESSORY, EquipInfoAcce, select_no == 3, false, bCheckAcce );

        // Both labels are written straight into pChara.s.JobLabel rather than through ChangeJob.
        pChara.s.JobLabel[0] = BackMainJob;
        pChara.s.JobLabel[1] = BackSubJob;
    }

    /// <summary>
    /// Item preview that leaves pChara unchanged. The rows are first drawn from the current
    /// equipment with the try-on tags and the CheckEquip flags. Then, for a weapon or shield change
    /// only, some rows are redrawn using the candidate's Equip record from pItemInfo.equip.
    /// </summary>
    public void SetParam( CharaInfo pChara, eEquipSlot change_slot, ItemInfo pItemInfo, int select_no, bool check_try = false )
    {
        m_WindowName.Initialize( SystemTextLabel.TXT_INFO_NAME_EQUIP );


        CharaEquipInfo EquipInfoWeapon = pChara.GetEquipData( eEquipSlot.WEAPON );
        CharaEquipInfo EquipInfoShield = pChara.GetEquipData( eEquipSlot.SHIELD );
        CharaEquipInfo EquipInfoBody = pChara.GetEquipData( eEquipSlot.BODY );
        CharaEquipInfo EquipInfoAcce = pChara.GetEquipData( eEquipSlot.ACCE );

        Equip pWeapon = ExcelDBController.GetData(EquipInfoWeapon.Label4);

        bool iTryWeapon = false;
        bool iTryShield = false;
        bool iTryBody = false;
        bool iTryAcce = false;

        if( check_try )
        {
            // バックアップ
            CharaEquipInfo EquipInfoTmpWeapon = pChara.GetTmpEquipData( eEquipSlot.WEAPON );
            CharaEquipInfo EquipInfoTmpShield = pChara.GetTmpEquipData( eEquipSlot.SHIELD );
            CharaEquipInfo EquipInfoTmpBody = pChara.GetTmpEquipData( eEquipSlot.BODY );
            CharaEquipInfo EquipInfoTmpAcce = pChara.GetTmpEquipData( eEquipSlot.ACCE );

            iTryWeapon = ( !EquipInfoWeapon.Equals( EquipInfoTmpWeapon ) );
            iTryShield = ( !EquipInfoShield.Equals( EquipInfoTmpShield ) );
            iTryBody = ( !EquipInfoBody.Equals( EquipInfoTmpBody ) );
            iTryAcce = ( !EquipInfoAcce.Equals( EquipInfoTmpAcce ) );

            if( ExcelDBController.GetData( EquipInfoTmpWeapon.Label4 ).TwoHand != pWeapon.TwoHand )
            {
                // 両手武器の試着フラグ有効の場合は左手も有効にする
                iTryWeapon = true;
                iTryShield = true;
            }
        }

        BaseIconLabel iTag1 = BaseIconLabel.EQUIPSLOT_RIGHTHAND;
        BaseIconLabel iTag2 = BaseIconLabel.EQUIPSLOT_LEFTHAND;
        BaseIconLabel iTag3 = BaseIconLabel.EQUIPSLOT_BODY;
        BaseIconLabel iTag4 = BaseIconLabel.EQUIPSLOT_ACCESSORY;

        if( check_try )
        {
            // 試着テキスト表示
            if( iTryWeapon )
            {
                iTag1 = BaseIconLabel.COMMON_CHANGE;
            }
            if( iTryShield )
            {
                iTag2 = BaseIconLabel.COMMON_CHANGE;
            }
            if( iTryBody )
            {
                iTag3 = BaseIconLabel.COMMON_CHANGE;
            }
            if( iTryAcce )
            {
                iTag4 = BaseIconLabel.COMMON_CHANGE;
            }

            // 購入したフラグが切り替わったら優先表示
            if( EquipInfoWeapon != null && EquipInfoWeapon.buy ) iTag1 = BaseIconLabel.TRY_BUY;
            if( EquipInfoShield != null && EquipInfoShield.buy ) iTag2 = BaseIconLabel.TRY_BUY;
            if( EquipInfoBody != null && EquipInfoBody.buy ) iTag3 = BaseIconLabel.TRY_BUY;
            if( EquipInfoAcce != null && EquipInfoAcce.buy ) iTag4 = BaseIconLabel.TRY_BUY;
        }

        // These are the current hand slots' records; the candidate's record is compared with them
        // below.
        Equip pChangeWeapon = pChara.GetEquipDB( eEquipSlot.WEAPON );
        Equip pChangeShield = pChara.GetEquipDB( eEquipSlot.SHIELD );
        // このジョブで装備できるかチェックします
        // 二刀流を持っている場合は左手に装備可能かどうか確認します
        bool bCheckWeapon = pChara.CheckEquip( pChangeWeapon );
        bool bCheckShield = pChara.CheckEquip( pChangeShield );
        bool bCheckBody = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.BODY ) );
        bool bCheckAcce = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.ACCE ) );

        if( pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON ) || pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_568_ENEMY_PASSIVERASHID ) )
        {
            if( !pChangeWeapon.DoubleWeapon && pChangeShield != null && pChangeShield.EquipLabel != EquipLabel.NONE && pChangeShield.EquipType != EquipTypeLabel.SILD )
            {
                // 装備では盾を試着できるようにする
                bCheckShield = false;
            }

            if( pChangeWeapon.DoubleWeapon && pChangeShield != null && pChangeShield.EquipLabel != EquipLabel.NONE && pChangeShield.EquipType != EquipTypeLabel.SILD && !pChangeShield.DoubleWeapon )
            {
                // 装備では盾を試着できるようにする
                bCheckShield = false;
            }
        }



        // 右手
        m_InfoChild[0].SetParam5( iTag1, EquipInfoWeapon, select_no == 0, false, bCheckWeapon );

        // 左手
        if( pWeapon.TwoHand == true )
        {
            m_InfoChild[1].SetParam5( iTag2, EquipInfoWeapon, select_no == 1, true, bCheckWeapon );
        }
        else if( !pWeapon.Sld )
        {
            m_InfoChild[1].SetParam5( iTag2, null, select_no == 1, false, true );
        }
        else
        {
            m_InfoChild[1].SetParam5( iTag2, EquipInfoShield, select_no == 1, false, bCheckShield );
        }

        // 胴
        m_InfoChild[2].SetParam5( iTag3, EquipInfoBody, select_no == 2, false, bCheckBody );
        // アクセサリー
        m_InfoChild[3].SetParam5( iTag4, EquipInfoAcce, select_no == 3, false, bCheckAcce );

        // 置き換えるアイテムのチェック
        if( change_slot != eEquipSlot.WEAPON && change_slot != eEquipSlot.SHIELD )
        {
            // Body and accessory changes do not alter the hand rows, so the first drawing stands.
            return;
        }

        Equip pChangeEquip = ExcelDBController.GetData(pItemInfo.equip);

        // The tests are independent and each match redraws a row, so when several match, the last
        // one decides what row 1 shows.
        if( change_slot == eEquipSlot.WEAPON )
        {
            // Current weapon two-handed, candidate one-handed: row 1 still shows the current
            // weapon with the fourth argument true, but the fifth is now false.
            if( pChangeWeapon.TwoHand == true && pChangeEquip.TwoHand == false )
            {
                // 片手武器で左手が選択不可に戻る
                m_InfoChild[1].SetParam5( iTag2, EquipInfoWeapon, select_no == 1, true, false );
            }

            // Current weapon one-handed, candidate two-handed, a shield record present: row 1
            // shows the shield data with both flags false.
            if( pChangeWeapon.TwoHand == false && pChangeEquip.TwoHand == true && pChangeShield != null )
            {
                // 両手武器で左手が選択可能な状態に変わる
                m_InfoChild[1].SetParam5( iTag2, EquipInfoShield, select_no == 1, false, false );
            }

            // The same double-weapon rule as above, but tested with the candidate's DoubleWeapon
            // flag instead of the current weapon's.
            if( pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON ) || pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_568_ENEMY_PASSIVERASHID ) )
            {
                if( !pChangeEquip.DoubleWeapon && pChangeShield != null && pChangeShield.EquipLabel != EquipLabel.NONE && pChangeShield.EquipType != EquipTypeLabel.SILD )
                {
                    // 装備では盾を試着できるようにする
                    m_InfoChild[1].SetParam5( iTag2, EquipInfoShield, select_no == 1, false, false );
                }

                if( pChangeEquip.DoubleWeapon && pChangeShield != null && pChangeShield.EquipLabel != EquipLabel.NONE && pChangeShield.EquipType != EquipTypeLabel.SILD && !pChangeShield.DoubleWeapon )
                {
                    // 装備では盾を試着できるようにする
                    m_InfoChild[1].SetParam5( iTag2, EquipInfoShield, select_no == 1, false, false );
                }

            }
        }

        // When a shield is previewed while a two-handed weapon is held, row 0 is redrawn with the
        // fifth argument false.
        if( change_slot == eEquipSlot.SHIELD && pChangeWeapon.TwoHand == true )
        {
            // 盾変更時に両手武器に盾が設定されたら武器枠を切り替えなしにする
            m_InfoChild[0].SetParam5( iTag1, EquipInfoWeapon, select_no == 0, false, false );
        }
    }

    /// <summary>
    /// パッシブスキルセット
    /// </summary>
    public void SetParam( CharaInfo pChara, int change_slot, SkillLabel skill_label, int select_no )
    {
        // ウインドウ名表示
        m_WindowName.Initialize( SystemTextLabel.TXT_INFO_NAME_EQUIP );

        // The equipment is read before the skill is swapped. No EquipCheck runs here, unlike the
        // passive preview of the resistance panel, so the equipment is never changed and only the
        // skill needs restoring.
        CharaEquipInfo EquipInfoWeapon = pChara.GetEquipData( eEquipSlot.WEAPON );
        CharaEquipInfo EquipInfoShield = pChara.GetEquipData( eEquipSlot.SHIELD );
        CharaEquipInfo EquipInfoBody = pChara.GetEquipData( eEquipSlot.BODY );
        CharaEquipInfo EquipInfoAcce = pChara.GetEquipData( eEquipSlot.ACCE );

        // バックアップ
        SkillLabel Tmp = pChara.s.EquipPassive[change_slot];

        // 違うスキルの場合は装備可能かどうかチェック
        // このジョブで装備できるかチェックします
        // 二刀流でなければ左手に装備可能かどうか確認します
        pChara.s.EquipPassive[change_slot] = skill_label;

        // このジョブで装備できるかチェックします
        bool bCheckWeapon = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.WEAPON ) );
        bool bCheckShield = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.SHIELD ) );
        bool bCheckBody = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.BODY ) );
        bool bCheckAcce = pChara.CheckEquip( pChara.GetEquipDB( eEquipSlot.ACCE ) );

        // IsPassiveSkillToEquip is asked while the previewed skill is in place. Previewing one of
        // these two skills therefore applies the double-weapon rule, and replacing the slot that
        // held one can turn the rule off.
        if( pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_205_NINJA_DOUBLEWEAPON ) || pChara.IsPassiveSkillToEquip( SkillLabel.SKILL_568_ENEMY_PASSIVERASHID ) )
        {
            Equip pWeaponCheck = pChara.GetEquipDB( eEquipSlot.WEAPON );
            Equip pSheldCheck = pChara.GetEquipDB( eEquipSlot.SHIELD );

            if( !pWeaponCheck.DoubleWeapon && pSheldCheck!=null && pSheldCheck.EquipLabel != EquipLabel.NONE && pSheldCheck.EquipType != EquipTypeLabel.SILD )
            {
                // 装備では盾を試着できるようにする
                bCheckShield = false;
            }

            if( pWeaponCheck.DoubleWeapon && pSheldCheck != null && pSheldCheck.EquipLabel != EquipLabel.NONE && pSheldCheck.EquipType != EquipTypeLabel.SILD && !pSheldCheck.DoubleWeapon )
            {
                // 装備では盾を試着できるようにする
                bCheckShield = false;
            }
        }


        // Same left-hand selection as the other overloads, with every flag judged under the
        // previewed skill.
        Equip pWeapon = ExcelDBController.GetData(EquipInfoWeapon.Label4);

        // 右手
        m_InfoChild[0].SetParam5( BaseIconLabel.EQUIPSLOT_RIGHTHAND, EquipInfoWeapon, select_no == 0, false, bCheckWeapon );
        // 左手
        if( pWeapon.TwoHand == true )
        {
            m_InfoChild[1].SetParam5( BaseIconLabel.EQUIPSLOT_LEFTHAND, EquipInfoWeapon, select_no == 1, true, bCheckWeapon );
        }
        else if( !pWeapon.Sld )
        {
            m_InfoChild[1].SetParam5( BaseIconLabel.EQUIPSLOT_LEFTHAND, null, select_no == 1, false, true );
        }
        else
        {
            m_InfoChild[1].SetParam5( BaseIconLabel.EQUIPSLOT_LEFTHAND, EquipInfoShield, select_no == 1, false, bCheckShield );
        }
        // 胴
        m_InfoChild[2].SetParam5( BaseIconLabel.EQUIPSLOT_BODY, EquipInfoBody, select_no == 2, false, bCheckBody );
        // アクセサリー
        m_InfoChild[3].SetParam5( BaseIconLabel.EQUIPSLOT_ACCESSORY, EquipInfoAcce, select_no == 3, false, bCheckAcce );

        // 戻しておく
        pChara.s.EquipPassive[change_slot] = Tmp;
    }
}
