/*
 * Holds the free battle stage info and battle list; starting and ending both disable the two
 * panels.
 */
using UnityEngine;

public class WorldMap_Menu_FreeBattle : MonoBehaviour
{
    public UIStageInfo stageInfo;
    public UIScrollList battleList;
    public void StartFunc()
    {
        stageInfo.SetDisable();
        battleList.SetDisable();
    }
    public void EndFunc()
    {
        stageInfo.SetDisable();
        battleList.SetDisable();
    }
}
