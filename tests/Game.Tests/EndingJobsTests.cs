// Job 11, the ending: from the title the scene manager enters Scene_Ending, whose sequence plays the
// director's timeline and, once its last clip has ended, offers the save.
using System;
using System.Collections;
using System.IO;
using lorriMex;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

[Collection("Game")]
public class EndingJobsTests
{
    static bool RunUntil(Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++) Host.RunFrame();
        return done();
    }

    [Fact]
    public void EndingPlaysTheTimelineToTheEndAndOffersTheSave()
    {
        string save = Path.Combine(Path.GetTempPath(), "ending-" + Guid.NewGuid().ToString("N"));
        var output = Console.Out;
        try
        {
            Host.Reset();
            Host.PersistentDataPath = save;
            Console.SetOut(TextWriter.Null);
            Assert.Equal(0, Program.Boot(3600));

            SceneBehaviourManager.I.ChangeScene(eSceneLabel.Ending);
            Assert.True(RunUntil(() => Scene_Ending_Behaviour.R != null && Scene_Ending_Behaviour.R.IsPlaying, 600));
            Assert.Equal(eSceneLabel.Ending, SceneBehaviourManager.I.GetNowSceneLabel());
            Assert.Equal(PlayState.Playing, Scene_Ending_Behaviour.R.playableDirector.state);
            Assert.False(UIDialogCommon.I.GetActive());

            // The timeline's last clip ends the credits; the closing text stays, then the save is offered.
            Assert.True(RunUntil(() => UIDialogCommon.I.GetActive(), 3600));
            Assert.False(Scene_Ending_Behaviour.R.IsPlaying);
            Assert.Equal(PlayState.Paused, Scene_Ending_Behaviour.R.playableDirector.state);
            Assert.Empty(Host.Exceptions);
        }
        finally
        {
            Console.SetOut(output);
            Host.Reset();
            // The boot's bundles stay loaded in statics; later tests begin without them.
            ((IDictionary)GameWorld.Get(typeof(AssetBundleSystemManager), "m_AssetBundleList")).Clear();
            ((IList)GameWorld.Get(typeof(AssetBundleSystemManager), "m_ResidentList")).Clear();
        }
    }
}
