/*
 * Holds the formation screen's operation group, character panels and skill list. EndFunc hides
 * them all by zeroing both CanvasGroup alphas and disabling each panel; StartFunc does nothing.
 */
using UnityEngine;
using lorriMex;

public class WorldMap_Menu_Force : MonoBehaviour
{
    [Header("▼ Operation")]
    public CanvasGroup      operationCanvas;
    public UIScrollList     operationList;
    public UIOperationInfo  operationInfo;

    [Header("▼ Chara")]
    public CanvasGroup      charaCanvas;
    public UIAnimation      bustupParent;
    public UIUnitInfo01     unitInfo1;
    public UIUnitInfo02     unitInfo2;
    public UIUnitInfo03     unitInfo3;
    public UIUnitInfo04     unitInfo4;
    public UIUnitInfo05     unitInfo5;
    public UIUnitInfo06     unitInfo6;
    public UIScrollList     charaAddList;
    public UIUnitLimit      charaNum;
    public UIScrollSortCharaList sortList;
    //
    public UIScrollList     skillList;
    public UISkillInfoSub   skillInfo;

    private void Awake()
	{
		bustupParent.SetTimeScaleEnable(false);
	}

	public void StartFunc()
    {

    }

    public void EndFunc()
    {
        // Alpha 0 hides a group visually without deactivating it, so each child panel is also
        // disabled separately.
        operationCanvas.alpha = 0f;
        operationList.SetDisable();
        operationInfo.SetDisable();

        charaCanvas.alpha = 0f;
        bustupParent.SetDisable();
		unitInfo1.SetDisable();
		unitInfo2.SetDisable();
		unitInfo3.SetDisable();
        unitInfo4.SetDisable();
        unitInfo5.SetDisable();
        unitInfo6.SetDisable();
        charaAddList.SetDisable();
        charaNum.SetDisable();
        sortList.SetDisable();
        //
        skillList.SetDisable();
        skillInfo.SetDisable();
    }
}
