/*
 * Holds the inspector-assigned image rects that the screenshot clip animates.
 */
using UnityEngine;

namespace Ending
{
	public class Ending_ScreenShot_Connect : MonoBehaviour
	{
		[SerializeField] private RectTransform[] childRects = null;

		public RectTransform[] ChildRects { get { return childRects; } }

	}
}
