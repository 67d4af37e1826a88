/*
 * Runs the top world map menu. StartFunc resets the selection and flags, EndFunc hides the header
 * windows and command list, and UpdateMainMenu fills the nine command entries. Whether an entry is
 * enabled depends on a story flag, the current story stage and the trial check. The new markers
 * come from comparing saved old snapshots of the shop and free stage lists with the current lists.
 */
using UnityEngine;
using lorriMex;

public class WorldMap_Menu_Top : MonoBehaviour
{

    public UISceneName_Short    sceneName;
    public UIMoneyWindow        moneyWindow;
    public UICustomNumWindow    customNumWindow;
    public UIPuzzlePieceWindow  puzzleWindow;
    public UICommand            commandMenu;
    public UIOperationInfo      operationInfo;
    [HideInInspector]
    public int                  selectCommandMenu = 0;
    //
    [HideInInspector]
    public bool                 startSubMenu        = false;
    [HideInInspector]
    public bool                 menuUseBlur         = true;

    public void StartFunc()
    {
        // Each opening starts on entry 0 with blur on and no submenu running.
        selectCommandMenu = 0;
        menuUseBlur = true;
        startSubMenu = false;
    }
    public void EndFunc()
    {
        sceneName.SetDisable();
        moneyWindow.SetDisable();
        customNumWindow.SetDisable();
        puzzleWindow.SetDisable();
        commandMenu.SetDisable();
        operationInfo.SetDisable();
    }

    /// <summary>
    /// menu_enable goes to every entry and also suppresses the shop new marker.
    /// </summary>
    public void UpdateMainMenu(bool menu_enable = true)
    {
        // 改造
        bool custom_flag = true;
        // Customize stays enabled unless its open flag is exactly 0.
        if (SingletonMonoBehaviour<ScpManager>.I.GetFlagParam(FlagLabel.FlagCustomOpen) == 0)
        {
            custom_flag = false;
        }
        
        // ショップ
        bool shop_flag = false;
        if (IsShopBuyNew())
        {
            shop_flag = true;            
		}
        if (!menu_enable)
        {
            shop_flag = false;
        }

        // トロフィー
        int present_num = SingletonMonoBehaviour<GlobalParam>.I.Trophy_GetPresentNum();

        //フォースの有効
        bool force_flag = true;
        // Free battle text is disabled on these two story stages and in the trial build.
        if(SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_DOG01)
		{
            force_flag = false;
        }
        if (SingletonMonoBehaviour<GlobalParam>.I.s.StageStory == StageLabel.STAGE_CAT01)
        {
            force_flag = false;
        }
        if (SystemDefine.I.IsTrialVersion())
		{
            force_flag = false;
        }
        
        // メニュー
        commandMenu.SetMainParam(selectCommandMenu, 0, SystemTextLabel.TXT_COMMAND_MENU_CHARA,    text_enable: true,       menu_enable: menu_enable);
        // Entries fill fixed slots 0 to 8. The free battle new marker is not gated by menu_enable,
        // unlike the shop marker.
        commandMenu.SetMainParam(selectCommandMenu, 1, SystemTextLabel.TXT_COMMAND_MENU_FORMATION, text_enable: true,       menu_enable: menu_enable);
        commandMenu.SetMainParam(selectCommandMenu, 2, SystemTextLabel.TXT_COMMAND_MENU_FREE_BATTLE, text_enable: force_flag, menu_enable: menu_enable, new_pop_icon: IsFreeBattleNew());
        commandMenu.SetMainParam(selectCommandMenu, 3, SystemTextLabel.TXT_COMMAND_MENU_ITEM,     text_enable: true,       menu_enable: menu_enable);
        commandMenu.SetMainParam(selectCommandMenu, 4, SystemTextLabel.TXT_COMMAND_MENU_SHOP,     text_enable: true,       menu_enable: menu_enable, new_pop_icon: shop_flag);
        commandMenu.SetMainParam(selectCommandMenu, 5, SystemTextLabel.TXT_COMMAND_MENU_CUSTOM,   text_enable: custom_flag,  menu_enable: menu_enable);
        commandMenu.SetMainParam(selectCommandMenu, 6, SystemTextLabel.TXT_COMMAND_MENU_SAVE,     text_enable: true,       menu_enable: menu_enable);
        commandMenu.SetMainParam(selectCommandMenu, 7, SystemTextLabel.TXT_COMMAND_MENU_LOAD,     text_enable: true,       menu_enable: menu_enable);
        // present_num is passed as the badge number of the system entry.
        commandMenu.SetMainParam(selectCommandMenu, 8, SystemTextLabel.TXT_COMMAND_MENU_SYSTEM,   text_enable: true,       menu_enable: menu_enable, badge_num: present_num);
	}
    
    public bool IsShopBuyNew()
    {
		// An empty old snapshot leaves nothing to compare against, so no new marker is shown.
		if(SingletonMonoBehaviour<GlobalParam>.I.s.ShopListOld.Count <= 0)
		{
            return false;
		}

		// Any count change counts as new: old [a, b] against current [a, b, c] returns true.
		if (SingletonMonoBehaviour<GlobalParam>.I.s.ShopListOld.Count != SingletonMonoBehaviour<GlobalParam>.I.s.ShopList.Count)
		{
            return true;
        }

        for (int check = 0; check < SingletonMonoBehaviour<GlobalParam>.I.s.ShopListOld.Count; ++check)
		{
            // Lists of equal length are compared position by position with Equals, so a reorder
            // also counts as new.
            if (!SingletonMonoBehaviour<GlobalParam>.I.s.ShopListOld[check].Equals(SingletonMonoBehaviour<GlobalParam>.I.s.ShopList[check]))
            {
                return true;
            }
        }


        return false;
	}
    public bool IsFreeBattleNew()
    {
        // Same rules as IsShopBuyNew, but elements are compared with !=.
        if (SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageListOld.Count <= 0)
        {
            return false;
        }
        
        if (SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageListOld.Count != SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageList.Count)
        {
            return true;
        }

        for (int check = 0; check < SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageListOld.Count; ++check)
        {
            if (SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageListOld[check] != SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageList[check])
            {
                return true;
            }
        }

        return false;
    }
}
