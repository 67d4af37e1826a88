/*
 * References that character entries use to position the shared highlight line and toggle its fill
 * and active overlays.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class UIScrollCharaList_ChildLine : MonoBehaviour
{
	public RectTransform	rectTramsform;
	public Image			imageFill;
	public Image			imageActive;
}
