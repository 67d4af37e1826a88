/*
 * Scrolls each image right by its own Speed entry per second and wraps it to the parent's left
 * once it has moved past the parent's width.
 */
using UnityEngine;

namespace Ending
{
	public class Ending_CloudMove : MonoBehaviour {

		public RectTransform[] TargetImage;
		public float[] Speed;

		private RectTransform parentRect;
		// Use this for initialization
		void Start () {
			parentRect = TargetImage[0].parent.GetComponent<RectTransform>();
		}
		
		// Update is called once per frame
		void Update () {
			for (int i = 0; i < TargetImage.Length; i++)
			{
				TargetImage[i].anchoredPosition = new Vector2(TargetImage[i].anchoredPosition.x + Speed[i] * Time.deltaTime, TargetImage[i].anchoredPosition.y);
				// Speed[i] pairs with TargetImage[i]. Example: image width 200 and parent width
				// 1000 wraps once x exceeds 1100, then resets x to -100.
				if (TargetImage[i].anchoredPosition.x - TargetImage[i].rect.width / 2 > parentRect.rect.width)
				{
					float ofset = -TargetImage[i].rect.width / 2;
					TargetImage[i].anchoredPosition = new Vector2(ofset, TargetImage[i].anchoredPosition.y);
				}
			}
		}
	}
}
