/*
 * Timeline clip that moves and scales a RectTransform linearly over the clip. The asset resolves
 * the target and copies the start and end values into a new Ending_ScaleBG, whose PrepareFrame
 * sets both position and scale from the fraction of the clip played.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;
using lorriMex;

namespace Ending
{
	[System.Serializable]
	public class Ending_ScaleBG : PlayableBehaviour
	{
		public	RectTransform	Target = null;
		public	Vector2			StartPos = Vector2.zero;
		public	Vector2			EndPos = Vector2.zero;
		public	Vector3			StartScale = Vector3.one;
		public	Vector3			EndScale = Vector3.one;

		/// <summary>
		/// 毎フレームの呼び出し
		/// </summary>
		/// <param name="playable"></param>
		/// <param name="info"></param>
		public override void PrepareFrame(Playable playable, FrameData info)
		{
			// Example: time 1 of duration 4 gives 0.25, placing the target a quarter of the way
			// from StartPos to EndPos. The fraction is not clamped.
			float percent = (float)playable.GetTime() / (float)playable.GetDuration();


			Target.anchoredPosition = StartPos + (EndPos - StartPos) * percent;
			Target.localScale = StartScale + (EndScale - StartScale) * percent;
		}
	}

	// アセット
	[System.Serializable]
	public class Ending_ScaleBG_Asset : PlayableAsset
	{
		public	ExposedReference<RectTransform>	Target ;
		public	Vector2			StartPos = Vector2.zero;
		public	Vector2			EndPos = Vector2.zero;
		public	Vector3			StartScale = Vector3.one;
		public	Vector3			EndScale = Vector3.one;

		public	override Playable	CreatePlayable( PlayableGraph graph , GameObject go )
		{
			var playable = new Ending_ScaleBG();

			playable.Target = Target.Resolve( graph.GetResolver() );
			playable.StartPos = StartPos;
			playable.EndPos = EndPos;
			playable.StartScale = StartScale;
			playable.EndScale = EndScale;

			return ScriptPlayable<Ending_ScaleBG>.Create(graph, playable);
		}
	}
}
