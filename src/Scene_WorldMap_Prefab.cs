/*
 * Holds the world map's two canvases and its MAP, UI and MENU parts. Initialize starts the three
 * parts in that order, and EndPrefab ends the menu and turns both blur effects off.
 */
using lorriMex;
using UnityEngine;

public class Scene_WorldMap_Prefab : ScenePrefab
{
    public Canvas uiCanvas = null;
    public Canvas uiFrontCanvas = null;
    public WorldMap_Map MAP = null;
    public WorldMap_UI UI = null;
    public WorldMap_Menu MENU = null;
//----------Public-Function-------------------------------------------------//
    public void Initialize()
    {
        MAP.Initialize();
        UI.Initialize();
        MENU.Initialize();
    }

    public void EndPrefab()
    {
        MENU.EndFunc();
        Scene_System_Behaviour.R.SetBlurActive(false);
        Scene_System_Behaviour.R.SetBattleBlurActive(false);
    }
}
