/*
 * Timeline clip that shows one UI Image for the clip's duration. Ending_Image_Asset resolves the
 * Image from the scene and copies its fade settings into a new Ending_Image through Create, which
 * captures the original scale and hides the image. On play, a sprite chosen by story type is
 * loaded from a sprite atlas. PrepareFrame then fades alpha in while shrinking scale from
 * ScaleFadeInParam times the original down to the original, and fades out over the clip's last
 * AlphaFadeOutTime seconds. Pause, graph stop and destroy each call Stop once play has begun,
 * which hides the image and restores its scale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;
using lorriMex;

namespace Ending
{
	[System.Serializable]
	public class Ending_Image : PlayableBehaviour
	{
		Image m_ImageObject = null ;
		EndingImageLabel m_ImageLabel;

		float m_AlphaFadeInTime	= 0 ;
		float m_AlphaFadeOutTime = 0 ;
		/// <summary>
		/// Multiplier on the original scale at the start of the fade-in. The asset's default of 1.1
		/// makes the image shrink from 110% to 100%.
		/// </summary>
		float m_ScaleFadeInParam = 0;

		/// <summary>
		/// Captured in Create, used as the fade-in end point, and restored by Stop.
		/// </summary>
		Vector3 m_LocalScale;

		/// <summary>
		/// Phases are compared with &lt; and &gt;=, so the declaration order INIT &lt; START &lt;
		/// IDLE &lt; END matters.
		/// </summary>
		enum ePhase
		{
			NONE,

			INIT,
			START,
			IDLE,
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
		public Playable Create( Ending_Image_Asset parent , PlayableGraph graph )
		{
			m_ImageObject = parent.ImageObject.Resolve( graph.GetResolver() );
			m_AlphaFadeInTime	= parent.AlphaFadeInTime;
			m_AlphaFadeOutTime	= parent.AlphaFadeOutTime;

			m_ScaleFadeInParam = parent.ScaleFadeInParam;
			m_LocalScale = m_ImageObject.transform.localScale;

			// The label is found by the Image's GameObject name and later selects the data row
			// that holds the per-story file names.
			m_ImageLabel = ExcelDBController.GetDataEndingImage(m_ImageObject.name).EndingImageLabel;

			m_Phase = ePhase.INIT;
			m_ImageObject.enabled = false;
			lorriMex.RLib.SetAlpha(m_ImageObject, 0.0f);
			return ScriptPlayable<Ending_Image>.Create(graph, this);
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
			if ( m_ImageObject != null )
			{
				m_ImageObject.enabled = true;
				lorriMex.RLib.SetAlpha(m_ImageObject, 0.0f);

				m_ImageObject.transform.localScale = m_LocalScale * m_ScaleFadeInParam;

				// ストーリーの種類ごとに表示する画像を変える
				eStoryType StoryType = SingletonMonoBehaviour<GlobalParam>.I.GetStoryType(SingletonMonoBehaviour<GlobalParam>.I.s.StageStory);
				var ed = ExcelDBController.GetData(m_ImageLabel);
				// FileName index by story type: DS and DS_WAR use 0, DS_TRUE uses 1, CS and CS_WAR
				// use 2, CS_TRUE uses 3. Any other type leaves filename empty.
				string filename = "";

				// DS系
				if (StoryType == eStoryType.DS)
				{
					filename = ed.FileName[0];
				}
				if (StoryType == eStoryType.DS_WAR)
				{
					filename = ed.FileName[0];
				}
				if (StoryType == eStoryType.DS_TRUE)
				{
					filename = ed.FileName[1];
				}
				// CS系
				if (StoryType == eStoryType.CS)
				{
					filename = ed.FileName[2];
				}
				if (StoryType == eStoryType.CS_WAR)
				{
					filename = ed.FileName[2];
				}
				if (StoryType == eStoryType.CS_TRUE)
				{
					filename = ed.FileName[3];
				}

				var pathBase = lorriMex.Sbt.i + "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/end/";
				// Both the full .png path and the bare file name are passed to the atlas lookup.
				m_ImageObject.sprite = SingletonMonoBehaviour<GameSystem>.I.GetSpriteAtlas(pathBase + filename + ".png", filename);
			}
			m_Phase = ePhase.START;
		}

		/// <summary>
		/// ポーズ中
		/// </summary>
		/// <param name="playable"></param>
		/// <param name="info"></param>
		public override void OnBehaviourPause(Playable playable, FrameData info)
		{
			// Only stops after play has begun, so a clip that never played leaves the Image as
			// Create set it.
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
			if (m_Phase >= ePhase.START)
			{
				Stop();
			}
		}

		/// <summary>
		/// 削除
		/// </summary>
		private void Stop()
		{
			if (m_ImageObject != null)
			{
				m_ImageObject.enabled = false;
				lorriMex.RLib.SetAlpha(m_ImageObject, 0.0f);

				m_ImageObject.transform.localScale = m_LocalScale;
			}
			m_Phase = ePhase.END;
		}

		/// <summary>
		/// 毎フレームの呼び出し
		/// </summary>
		/// <param name="playable"></param>
		/// <param name="info"></param>
		public override void PrepareFrame(Playable playable, FrameData info)
		{
			// 表示になった後
			if (m_Phase < ePhase.START || m_Phase >= ePhase.END)
			{
				return;
			}
			float time = (float)playable.GetTime();
			float duration = (float)playable.GetDuration();
			// 非表示 処理
			if (time + m_AlphaFadeOutTime >= duration)
			{
				// Entering IDLE here keeps the fade-in branch from running once the fade-out
				// window is reached.
				m_Phase = ePhase.IDLE;

				// Example: duration 3, fade-out 0.5 and time 2.75 give alpha (3 - 2.75) / 0.5 =
				// 0.5.
				float alpha = (duration - time) / m_AlphaFadeOutTime;
				if (alpha < 0.0f)
				{
					alpha = 0.0f;
				}
				lorriMex.RLib.SetAlpha(m_ImageObject, alpha);
				// Alpha reaches 0 only when time is at or past the clip's end, because the
				// negative values are clamped above.
				if (alpha == 0.0f)
				{
					// 非表示の処理に入った時
					Stop();
				}

			}
			// 表示 処理
			else if(m_Phase >= ePhase.START && m_Phase < ePhase.IDLE)
			{
				float alpha = 1.0f;
				// A fade-in time of 0 or less jumps straight to full opacity and the original
				// scale.
				if ( m_AlphaFadeInTime > 0.0f)
				{
					// Example: fade-in 0.5, scale parameter 1.1 and time 0.25 give alpha 0.5 and a
					// scale of 1.05 times the original.
					alpha = time / m_AlphaFadeInTime;
				}
				if (alpha < 1.0f)
				{
					lorriMex.RLib.SetAlpha(m_ImageObject, alpha);
					m_ImageObject.transform.localScale = Vector3.Lerp(m_LocalScale * m_ScaleFadeInParam, m_LocalScale, alpha);
				}
				else
				{
					lorriMex.RLib.SetAlpha(m_ImageObject, 1.0f);
					m_ImageObject.transform.localScale = m_LocalScale;

					// From here the image stays fully shown until the fade-out window begins.
					m_Phase = ePhase.IDLE;
				}
			}
		}
	}

	// アセット
	[System.Serializable]
	public class Ending_Image_Asset : PlayableAsset
	{
		public	ExposedReference<Image>	ImageObject ;
		public	override Playable	CreatePlayable( PlayableGraph graph , GameObject go )
		{
			// A new behaviour is built for each clip, so each clip keeps its own phase and
			// captured scale.
			var playable = new Ending_Image();
			return playable.Create( this , graph );
		}


		public float	AlphaFadeInTime = 0.5f;
		public float	AlphaFadeOutTime = 0.5f;

		public float	ScaleFadeInParam = 1.1f;
	}
}
