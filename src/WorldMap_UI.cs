/*
 * Groups the world map's UI animation, scene name and stage info widgets. Initialize calls
 * SetDisable on all three and runs after MAP's Initialize in Scene_WorldMap_Prefab.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using lorriMex;

public class WorldMap_UI : MonoBehaviour
{
    public UIAnimation uiAnimation = null;
    public UISceneName_Long sceneName = null;
    public UIStageInfo stageInfo = null;
//----------Public-Function-------------------------------------------------//
    public void Initialize()
    {
        this.uiAnimation.SetDisable();
        this.sceneName.SetDisable();
        this.stageInfo.SetDisable();
    }
}
