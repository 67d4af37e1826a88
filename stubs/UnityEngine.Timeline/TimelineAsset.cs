// Stand-in for UnityEngine.Timeline.TimelineAsset and TimelineClip (the engine's timeline package):
// the asset a PlayableDirector plays, holding clips that each place a PlayableAsset on the timeline.
// src/ names neither; the ending's timeline ships as a data file of them (prefabs/Ending_Timeline.json).
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    [Serializable]
    public class TimelineClip
    {
        public double start;
        public double duration;
        public PlayableAsset asset;
    }

    public class TimelineAsset : PlayableAsset
    {
        public List<TimelineClip> clips = new List<TimelineClip>();

        // The end of the last clip.
        public override double duration
        {
            get
            {
                double end = 0.0;
                foreach (TimelineClip clip in clips)
                {
                    if (clip.start + clip.duration > end)
                    {
                        end = clip.start + clip.duration;
                    }
                }
                return end;
            }
        }

        // Each clip's playable is placed at the clip's start and lasts its duration.
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            foreach (TimelineClip clip in clips)
            {
                Playable playable = clip.asset.CreatePlayable(graph, owner);
                playable.node.start = clip.start;
                playable.node.duration = clip.duration;
            }
            return new Playable();
        }
    }
}
