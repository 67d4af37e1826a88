/*
 * Holds the item screen's panels and hides them in EndFunc, checking two optional references for
 * null first.
 */
using UnityEngine;
using lorriMex;

public class WorldMap_Menu_Item : MonoBehaviour
{
	public UIItemInfo       itemInfo;
	public UIOperationInfo  operationInfo;
    public UIRuneInfo       runeInfo;
    public UIEquipInfo      equipInfo;
	public UICategory       category;
	public UIScrollList     itemList;
    public UIScrollList     infoList;
    // ▼ウィンドウ部分
    public UIAnimation      systemBGAnimation;

    public void StartFunc()
    {

    }

    public void EndFunc()
    {
        // ▼ アイテムウィンドウ
        itemInfo.SetDisable();
        // ▼ 操作説明ウィンドウ
        operationInfo.SetDisable();
        // The move-right in/out animation type is restored on every close.
        operationInfo.SetAnimationType(eUIAnimation.MOVE_RIGHT_IN, eUIAnimation.MOVE_RIGHT_OUT);
        // ▼ ルーンウィンドウ
        runeInfo.SetDisable();
        // ▼ 装備ウィンドウ
        equipInfo.SetDisable();
        // ▼ カテゴリ
        category.SetDisable();
        // ▼ アイテムリスト
        itemList.SetDisable();
        // infoList and systemBGAnimation may be left unassigned, so each is disabled only when
        // set.
        if(infoList != null)
        {
            infoList.SetDisable();
        }
        if(systemBGAnimation != null)
		{
            systemBGAnimation.SetDisable();
		}
    }
}
