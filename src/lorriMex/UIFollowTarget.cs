/*
 * Each LateUpdate, keeps a UI element over a world-space target by converting the target's
 * position plus an offset to screen coordinates with the main camera, in edit mode as well as play
 * mode.
 */
using UnityEngine;

namespace lorriMex
{
	[ExecuteInEditMode]
	public class UIFollowTarget : MonoBehaviour
	{
		[SerializeField] private Vector3 offset = Vector3.zero;

		[SerializeField] Transform target;

		private RectTransform rectTransform;

		private void Awake()
		{
			rectTransform = GetComponent<RectTransform>();
		}

		public Vector3 GetPosition()
		{
			// Returns the world position, not converted to screen space.
			return target.position + offset;
		}

		private void LateUpdate()
		{
			rectTransform.anchoredPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, target.position + offset);
			Vector3 out_pos = Vector3.zero;
			RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, rectTransform.anchoredPosition, Camera.main, out out_pos);
		}
	}
}
