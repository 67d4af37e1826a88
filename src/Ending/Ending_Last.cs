using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;
using lorriMex;

namespace Ending
{
	/// <summary>
	/// Clip whose end, graph stop or destruction sets Scene_Ending_Behaviour.R.IsPlaying false.
	/// </summary>
	[System.Serializable]
	public class Ending_Last : PlayableBehaviour
	{
		enum ePhase
		{
			NONE,

			INIT,
			START,
			END,

			MAX,
		}
		ePhase	m_Phase = ePhase.NONE;

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="graph"></param>
		/// <returns></returns>
		public Playable Create( Ending_Last_Asset parent , PlayableGraph graph )
		{
			m_Phase = ePhase.INIT;
			return ScriptPlayable<Ending_Last>.Create(graph, this);
		}

		/// <summary>
		/// 作成
		/// </summary>
		/// <param name="playable"></param> 
		public override void OnPlayableCreate(Playable playable)
		{
		}

		/// <summary>
		/// 開始
		/// </summary>
		/// <param name="playable"></param> 
		public override void OnGraphStart(Playable playable)
		{
		}

		/// <summary>
		/// 再生開始
		/// </summary>
		/// <param name="playable"></param>
		/// <param name="info"></param>
		public override void OnBehaviourPlay(Playable playable, FrameData info)
		{
			m_Phase = ePhase.START;
		}

		/// <summary>
		/// ポーズ中
		/// </summary>
		/// <param name="playable"></param>
		/// <param name="info"></param>
		public override void OnBehaviourPause(Playable playable, FrameData info)
		{
			// The phase check ignores pauses that come before the clip has played.
			if ( m_Phase >= ePhase.START )
			{
				Stop();
			}
		}

		/// <summary>
		/// トラックの再生が終了したとき
		/// </summary>
		/// <param name="playable"></param> 
		public override void OnGraphStop(Playable playable)
		{
			if (m_Phase >= ePhase.START)
			{
				Stop();
			}
		}


		/// <summary>
		/// オブジェクトの削除時
		/// </summary>
		/// <param name="playable"></param>
		public override void OnPlayableDestroy(Playable playable)
		{
			if ( m_Phase >= ePhase.START )
			{
				Stop();
			}
		}

		private void Stop()
		{
			// Several callbacks can fire for one stop; END makes the flag change happen only once.
			if ( m_Phase != ePhase.END )
			{
				if ( Scene_Ending_Behaviour.R != null )
				{
					Scene_Ending_Behaviour.R.IsPlaying = false ;
				}
				m_Phase = ePhase.END;
			}
		}

		/// <summary>
		/// 毎フレームの呼び出し
		/// </summary>
		/// <param name="playable"></param>
		/// <param name="info"></param>
		public override void PrepareFrame(Playable playable, FrameData info)
		{
		}
	}

	// アセット
	[System.Serializable]
	public class Ending_Last_Asset : PlayableAsset
	{
		public	override Playable	CreatePlayable( PlayableGraph graph , GameObject go )
		{
			var playable = new Ending_Last();
			return playable.Create( this , graph );
		}
	}
}
