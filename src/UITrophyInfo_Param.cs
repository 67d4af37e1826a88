/*
 * Holds the inspector references for one rank row that UITrophyInfo fills: its fade group, stars,
 * condition texts and reward slot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

using lorriMex;

public class UITrophyInfo_Param : MonoBehaviour
{
	public CanvasGroup canvasGroup;

	public Image[] starImage;

	// 取得条件
	public TextMeshProUGUI clearText;
	public TextMeshProUGUI messageText;

	// アイテム欄
	public TextMeshProUGUI itemLabel;
	public TextMeshProUGUI itemText;
	public Image iconImage;
	public TextMeshProUGUI xText;
	public TextMeshProUGUI numText;
}
