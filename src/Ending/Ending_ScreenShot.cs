/*
 * Drives a Timeline clip that fades a row of UI images in one after another, then fades all of
 * them out together at the end of the clip. Each image's time slot is the clip duration split
 * evenly across the images. During its slot an image goes from transparent and enlarged to opaque
 * at its stored scale. The asset copies its inspector values into the behaviour and resolves the
 * parent through the graph. OnGraphStart fills the image array, the scale array and the slot
 * length that PrepareFrame reads.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Ending
{
	[Serializable]
	public class Ending_ScreenShot : PlayableBehaviour
	{
		public float FadeTime = 0.5f;
		public float FadeStartScale = 1.1f;
		// 最後のやつが（x/childRects）.Lengthのタイミングで
		public float LastFadeTime = 1.0f;
		public RectTransform ParentRect = null;
		/// <summary>
		/// The fade-out is timed to reach zero this many seconds before the clip ends.
		/// </summary>
		private const float LastFadeTimeSpace = 0.05f;

		// 一枚当たりの待ち時間
		private float oneTime = 1.0f;

		private Ending_ScreenShot_Connect connect;

		/// <summary>
		/// The image list is fetched once from the Ending_ScreenShot_Connect component on
		/// ParentRect and cached. ParentRect must carry that component.
		/// </summary>
		RectTransform[] childRects
		{
			get
			{
				if (connect == null)
				{
					connect = ParentRect.GetComponent<Ending_ScreenShot_Connect>();
				}
				return connect.ChildRects;
			}
		}


		private Image[] childImage;
		private Vector3[] childScale;

		// timeline内通信
		public override void OnGraphStart(Playable playable)
		{
			// Every image starts fully transparent, and its scale is recorded so the zoom can end
			// there. For example, a 10 s clip with 5 images gives each image a 2 s slot.
			childImage = new Image[childRects.Length];
			childScale = new Vector3[childImage.Length];
			for (int i = 0; i < childImage.Length; i++)
			{
				childImage[i] = childRects[i].GetComponent<Image>();
				childImage[i].color = new Color(1, 1, 1, 0);
				childScale[i] = childRects[i].localScale;
			}

			// 1枚あたりの秒数を求める
			oneTime = (float)playable.GetDuration() / childRects.Length;
		}

		// 実行されるフレームごと
		public override void PrepareFrame(Playable playable, FrameData info)
		{
			// With duration 10 and LastFadeTime 1, the last branch applies from t = 8.95. There
			// alpha is 10 - t - 0.05: 0.5 at t = 9.45 and 0 from t = 9.95, where it is clamped.
			for (int i = 0; i < childRects.Length; i++)
			{
				// 現在時刻が最後より後ろだったら（最後はフェードアウトしないから
				if ((playable.GetTime()) + LastFadeTime + LastFadeTimeSpace>= playable.GetDuration())
				{
					// 合計秒数から差し引いた値を求める
					float fadeOutTime = (float)(playable.GetDuration() - playable.GetTime() - LastFadeTimeSpace) / LastFadeTime;
					fadeOutTime = fadeOutTime < 0 ? 0 : fadeOutTime;
					childImage[i].color = new Color(1, 1, 1, fadeOutTime);
					continue;
				}


				// 現在何番目なのか、最初にMathで出るか
				int iRectNow = Mathf.FloorToInt((float)(playable.GetTime() / oneTime));

				// 今見てる値がすでに現在のインデックスより大きくなっていないかどうか
				if (i < iRectNow)continue;

				// メインとイメージの見た目が一緒だったらもう処理しない
				if (childImage[i].color.a == 1)break;

				// 0から始まるからここは引き算
				float now = (float)playable.GetTime() - i * oneTime;

				// フェードタイム秒間かかる
				float res = now / FadeTime;

				// もし現在時刻がフェードタイム未満なら
				if (res < 1)
				{
					// With FadeTime 0.5 and 2 s slots, image 1 begins at t = 2. At t = 2.25, res
					// is 0.5, so alpha is 0.5 and the scale is halfway between 1.1 times and 1
					// times the stored scale.
					childImage[i].color = new Color(1, 1, 1, res);
					childRects[i].localScale = Vector3.Lerp(childScale[i] * FadeStartScale, childScale[i], res);
				}
				else
				{
					// Past FadeTime, the image is pinned to full alpha and its stored scale.
					childImage[i].color = new Color(1, 1, 1, 1);
					childRects[i].localScale = childScale[i];
				}
			}
		}
	}

	/// <summary>
	/// Builds one behaviour per graph and resolves the exposed parent reference through the graph's
	/// resolver.
	/// </summary>
	[Serializable]
	public class Ending_ScreenShot_Asset : PlayableAsset
	{
		public float FadeTime = 0.5f;
		public float FadeStartScale = 1.1f;
		public float LastFadeTime = 1.0f;
		public ExposedReference<RectTransform> ParentRect;

		public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
		{
			var result = new Ending_ScreenShot()
			{
				ParentRect = ParentRect.Resolve(graph.GetResolver()),
				FadeTime = FadeTime,
				FadeStartScale = FadeStartScale,
				LastFadeTime=LastFadeTime,
			};
			return ScriptPlayable<Ending_ScreenShot>.Create(graph, result);
		}
	}
}
