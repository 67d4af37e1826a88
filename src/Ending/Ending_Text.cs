/*
 * Drives a Timeline clip that scrolls a text rect upward. Its y is reset to 0 when the clip plays,
 * then set in proportion to how far the clip has played. At the end of the clip, y equals 720 plus
 * the text's height.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

namespace Ending
{
	[Serializable]
	public class Ending_Text : PlayableBehaviour
	{
		/// <summary>
		/// With text 1280 high, y reaches 2000 at the clip end and is 1000 halfway through.
		/// </summary>
		public RectTransform TargetText;

		// 再生開始（配置）時に１回だけ呼ばれる
		public override void OnBehaviourPlay(Playable playable, FrameData info)
		{
			// テキストの高さを始めの位置（0）へ
			TargetText.anchoredPosition = new Vector2(TargetText.anchoredPosition.x, 0);
		}

		// 実行されるフレームごと
		public override void PrepareFrame(Playable playable, FrameData info)
		{
			// 現在の時刻/Playableの合計時間で0から1の値になる
			float res = (float)playable.GetTime() / (float)playable.GetDuration();

			// 高さを0から（720＋テキストの高さ）まで進める
			float height = (720f + TargetText.rect.height) * res;

			// 高さに合わせる
			TargetText.anchoredPosition = new Vector2(TargetText.anchoredPosition.x, height);
		}
	}

	/// <summary>
	/// Resolves the exposed text reference through the graph for each created behaviour.
	/// </summary>
	[Serializable]
	public class Ending_Text_Asset : PlayableAsset
	{
		public ExposedReference<RectTransform> TargetText;

		public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
		{
			var result = new Ending_Text()
			{
				TargetText = TargetText.Resolve(graph.GetResolver())
			};
			return ScriptPlayable<Ending_Text>.Create(graph, result);
		}
	}


}
