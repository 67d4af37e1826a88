/*
 * Owns the world map menu screens and the shared system panels and hides them all. Initialize only
 * runs EndFunc, which disables the root animation, calls each submenu's EndFunc, and disables the
 * save/load, option, manual, key config, trophy, debug and sort panels.
 */
using UnityEngine;
using lorriMex;

public class WorldMap_Menu : MonoBehaviour
{
    public UIAnimation              uiAnimation;
    public WorldMap_Menu_Top        top;
    public WorldMap_Menu_Chara1     chara;
    public WorldMap_Menu_Custom     custom;
    public WorldMap_Menu_Item       item;
    public WorldMap_Menu_Force      force;
    public WorldMap_Menu_FreeBattle free_battle;
    public UISaveLoad               saveLoad;
    public UIOption                 option;
    public UIManual                 manual;
    public UIKeyConfig              keyConfig;
    public UIDebug                  debugMenu;
    public UITrophy                 trophy;
    public UIScrollSortList         sortList;
    [HideInInspector]
    public bool                     menuUseBlur = true;

    public void Initialize()
    {
        EndFunc();
    }

    public void EndFunc()
    {
        // EndFunc also runs from Initialize, so every panel starts hidden.
        uiAnimation.SetDisable();
        top.EndFunc();
        chara.EndFunc();
        custom.EndFunc();
        item.EndFunc();
        force.EndFunc();
        free_battle.EndFunc();
        saveLoad.SetDisable();
        option.SetDisable();
        manual.SetDisable();
        keyConfig.SetDisable();
        trophy.SetDisable();
        debugMenu.SetDisable();
        sortList.SetDisable();
    }
}
