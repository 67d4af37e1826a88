/*
 * A base list entry with a select animation and text and icon parts for a name, an icon count, a
 * new mark, three numeric columns and an item count. Item scripts enable only the parts their list
 * uses. AllDisable dereferences every field without a null check, so each one must be assigned on
 * the prefab before it runs.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class UIScrollList_ChildBase : ScrollListItemBase_Behaviour
{
	public UISelectAnimation			selectImage = null;
	public TextMeshProUGUI				txtName  = null;
	public Image						iconImage  = null;
	public TextMeshProUGUI				iconNum  = null;

	public Image						newImage = null;
	public TextMeshProUGUI				object00TxtName = null;
	public TextMeshProUGUI				object01TxtNum = null;
	public Image						object01Icon = null;
	public TextMeshProUGUI				object02TxtNum = null;
	public Image						object02Icon = null;
	public TextMeshProUGUI				object03TxtNum = null;
	public Image						object03Icon = null;
	public TextMeshProUGUI				objectItemTxtNum = null;
	public TextMeshProUGUI				objectItemTxtS = null;
	public TextMeshProUGUI				objectItemTxtMax = null;

	public void AllDisable()
	{
		selectImage.SetActive(false);

		txtName.enabled = false;
		iconImage.enabled = false;
		iconNum.enabled = false;
		newImage.enabled = false;
		object00TxtName.enabled = false;
		object01TxtNum.enabled = false;
		object01Icon.enabled = false;
		object02TxtNum.enabled = false;
		object02Icon.enabled = false;
		object03TxtNum.enabled = false;
		object03Icon.enabled = false;
		objectItemTxtNum.enabled = false;
		objectItemTxtS.enabled = false;
		objectItemTxtMax.enabled = false;
	}
}
