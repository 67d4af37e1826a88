/*
 * Holds the name text, number text and cursor image of one debug list row.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using lorriMex;

public class DebugList_Item_Controller : ScrollListItemBase_Behaviour
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI numText;
    public Image cursorImage;
}
