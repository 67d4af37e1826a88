// Job 11, ending: the director playing the ending's timeline clips (src/Ending/*) for Scene_Ending.
using System;
using Ending;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

[Collection("Game")]
public class ScriptJobsEndingTests : IDisposable
{
	public void Dispose()
	{
		Host.Reset();
		Scene_Ending_Behaviour.R = null;
	}

	static T Clip<T>(TimelineAsset t, double start, double duration) where T : PlayableAsset
	{
		T a = ScriptableObject.CreateInstance<T>();
		t.clips.Add(new TimelineClip { start = start, duration = duration, asset = a });
		return a;
	}

	// The credits scroll up over their clip, the background pans and grows over its own, and the
	// last clip ends the playing state the ending sequence waits on.
	[Fact]
	public void DirectorPlaysTheEndingClipsToTheLast()
	{
		Host.Reset();
		GameObject scene = new GameObject("Scene_Ending");
		Scene_Ending_Behaviour.R = scene.AddComponent<Scene_Ending_Prefab>();
		RectTransform text = Program.Child(scene, "text").AddComponent<RectTransform>();
		text.sizeDelta = new Vector2(400, 1280);
		RectTransform bg = Program.Child(scene, "bg").AddComponent<RectTransform>();

		TimelineAsset timeline = ScriptableObject.CreateInstance<TimelineAsset>();
		Clip<Ending_Text_Asset>(timeline, 0, 2).TargetText.defaultValue = text;
		Ending_ScaleBG_Asset scale = Clip<Ending_ScaleBG_Asset>(timeline, 0, 2);
		scale.Target.defaultValue = bg;
		scale.EndPos = new Vector2(100, 0);
		scale.EndScale = new Vector3(2, 2, 1);
		Clip<Ending_Last_Asset>(timeline, 2, 1);

		PlayableDirector director = Program.Child(scene, "director").AddComponent<PlayableDirector>();
		Scene_Ending_Behaviour.R.playableDirector = director;
		director.playableAsset = timeline;
		Scene_Ending_Behaviour.R.IsPlaying = true;
		director.DeferredEvaluate();
		Host.RunFrame();
		Assert.True(director.playableGraph.IsValid());
		director.playableGraph.Play();

		Host.RunFrames(60);		// one second in
		Assert.InRange(text.anchoredPosition.y, (720 + 1280) * 0.45f, (720 + 1280) * 0.55f);
		Assert.InRange(bg.anchoredPosition.x, 45f, 55f);
		Assert.InRange(bg.localScale.x, 1.45f, 1.55f);
		Assert.True(Scene_Ending_Behaviour.R.IsPlaying);

		Host.RunFrames(150);	// past the last clip
		Assert.False(Scene_Ending_Behaviour.R.IsPlaying);
		Assert.Equal(PlayState.Paused, director.state);
		Assert.Empty(Host.Exceptions);
	}
}
