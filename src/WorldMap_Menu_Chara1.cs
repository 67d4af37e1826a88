/*
 * Builds and serves the character selection list and hides the character, equipment and shop
 * panels. InitializeOrderList filters the global player list into m_OrderList, then hands its
 * count and the OnOrderListUpdate callback to charaList, which asks for row contents by index.
 * SetOrderListSelect stores the index that the callback reads to highlight one row.
 * GetOrderListChara and GetOrderListNum give callers access to the same list.
 */
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class WorldMap_Menu_Chara1 : MonoBehaviour
{
    /// <summary>
    /// Filtered party in display order; its indexes are the row indexes charaList passes back.
    /// </summary>
    private List<CharaInfo> m_OrderList = new List<CharaInfo>(32);
    /// <summary>
    /// -1 means no row is highlighted.
    /// </summary>
    private int             m_OrderSelect = -1;
    public UICommand        commandChara;
    public UICommand        commandEquip;
    public UIScrollCharaList charaList;
    public UIAnimation      bustupParent;
    public UIUnitInfo01     unitInfo1;
    public UIUnitInfo02     unitInfo2;
    public UIUnitInfo03     unitInfo3;
    public UIUnitInfo04     unitInfo4;
    public UIUnitInfo05     unitInfo5;
    public UIUnitInfo06     unitInfo6;
    //
    public UIScrollList                     jobList;
    public UIJobInfo                        jobInfo;
    public UIScrollList                     passiveList;
    public UISkillInfoSub                   passiveInfo1;
    public UISkillInfoSub                   passiveInfo2;
    public UIScrollList                     equipList;
    public UIEquipInfo                      equipInfo;
    public UIScrollList                     faithList;
    public UIFaithInfo                      faithInfo;
    public UISkillName                      skillName;
    public UISkillInfo                      skillInfo;
    public UINameEntry                      nameEntry;
    //
    [Header("▼ ShopList")]
    public UIItemInfo                       shopItemInfo;
    public UIOperationInfo                  shopOperationInfo;
    public UIRuneInfo                       shopRuneInfo;
    public UIEquipInfo                      shopEquipInfo;
    public UICategory                       shopCategory;
    public UIScrollList                     shopItemList;
    public UIShopTryInfo                    shopTryInfoList;

    /// <summary>
    /// charaList用のキャラ並びリストを生成する
    /// </summary>
    public void InitializeOrderList()
    {
        m_OrderList.Clear();

        for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.PlayerList.Count; i++)
        {
            CharaInfo chara = SingletonMonoBehaviour<GlobalParam>.I.PlayerList[i];

            // do/while(false) makes a block that break leaves, so null, NPC and guest entries are
            // skipped. Each kept character gets a 1-based OrderID[0] that counts only kept ones:
            // for [A, NPC, B], A gets 1 and B gets 2.
            do
            {
                if (chara == null)           { break; } // 例外
                if (chara.s.NpcFlag)         { break; } // NPC
                if (chara.s.GuestFlag)       { break; } // ゲスト

                // 表示用の並び順
                chara.s.OrderID[0] = m_OrderList.Count + 1;

                // リストへの追加
                RLib.AddEx(m_OrderList, chara);

            } while (false);
        }

        // An empty party is only logged; the list is still set up with zero rows.
        if (m_OrderList.Count <= 0)
        {
            Debug.LogError("仲間が一人もいません");
        }

        // スクロールリストの設定
        charaList.Setup(m_OrderList.Count, OnOrderListUpdate, true);
        charaList.SetAnimation(eUIAnimation.MOVE_UP_IN, eUIAnimation.MOVE_UP_OUT);
        charaList.StartAnimation();

    }
    /// <summary>
    /// charaList更新
    /// </summary>
    private void OnOrderListUpdate(int _index, int _selectPos, Component _item)
    {
        // Called by charaList for each row it fills.
        UIScrollCharaList_Child item = _item as UIScrollCharaList_Child;
        // Indexes outside the list hide the row instead of throwing, which also covers an empty
        // party.
        if (m_OrderList.Count <= 0 || _index < 0 || _index >= m_OrderList.Count)
        {
            // 空
            item.SetActive(false);
        }
        else
        {
            CharaInfo chara = m_OrderList[_index];
            // The same selection flag is passed for two parameters of SetParam.
            bool select = (m_OrderSelect == _index);
            item.SetParam(chara, 0, false, select, select, true, charaList.GetChildLine());
        }
    }
    /// <summary>
    /// charaList選択位置指定
    /// </summary>
    public void SetOrderListSelect(int no)
    {
        // Stores the index read by OnOrderListUpdate before the list is asked to scroll to it.
        m_OrderSelect = no;
        charaList.SetSelectPosToScroll(m_OrderSelect);
    }
    /// <summary>
    /// CharaInfoを引数指定
    /// </summary>
    public CharaInfo GetOrderListChara(int no)
    {
        // Returns null for any index outside the list, including -1.
        if (no < 0 || no >= m_OrderList.Count)
        {
            return null;
        }
        return m_OrderList[no];
    }
    /// <summary>
    /// キャラ数を取得
    /// </summary>
    public int GetOrderListNum()
    {
        return m_OrderList.Count;
    }
    /// <summary>
    /// 左右のIconObjectの表示状態を設定する
    /// </summary>
    public void SetLRActive(bool flag)
    {
        charaList.SetLRActive(flag);
	}


    private void Awake()
	{
		bustupParent.SetTimeScaleEnable(false);
	}

	public void StartFunc()
    {
    }
    /// <summary>
    /// Hides every character, equipment and shop panel; shopOperationInfo also gets its move-right
    /// in/out animation type restored each time.
    /// </summary>
    public void EndFunc()
    {
        bustupParent.SetDisable();
        commandChara.SetDisable();
        commandEquip.SetDisable();
        charaList.SetDisable();
		unitInfo1.SetDisable();
		unitInfo2.SetDisable();
		unitInfo3.SetDisable();
        unitInfo4.SetDisable();
        unitInfo5.SetDisable();
        unitInfo6.SetDisable();
        jobInfo.SetDisable();
        passiveInfo1.SetDisable();
        passiveInfo2.SetDisable();
        equipInfo.SetDisable();
        skillName.SetDisable();
        skillInfo.SetDisable();
        nameEntry.SetDisable();
        shopItemInfo.SetDisable();
        shopOperationInfo.SetDisable();
        shopOperationInfo.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
        shopRuneInfo.SetDisable();
        shopEquipInfo.SetDisable();
        shopCategory.SetDisable();
        shopItemList.SetDisable();
        shopTryInfoList.SetDisable();
    }
}
