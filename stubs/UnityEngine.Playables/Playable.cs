// Stand-in for UnityEngine.Playables (the engine's timeline runtime): Playable, ScriptPlayable<T>,
// PlayableGraph, PlayableBehaviour, PlayableAsset, FrameData, PlayState and ExposedReference<T>.
// A graph is the list of clip playables that a PlayableDirector builds from its asset and runs.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing,
    }

    public struct FrameData
    {
    }

    // One clip of a graph: its behaviour, where it starts on the director's time and how long it runs.
    internal sealed class PlayableNode
    {
        public PlayableBehaviour behaviour;
        public double start;
        public double duration = double.PositiveInfinity;
        public double time;
        public bool playing;
    }

    internal sealed class PlayableGraphData
    {
        public PlayableDirector director;
        public readonly List<PlayableNode> nodes = new List<PlayableNode>();
        public bool valid = true;
    }

    public struct Playable
    {
        internal readonly PlayableNode node;

        internal Playable(PlayableNode node)
        {
            this.node = node;
        }

        // Local time: seconds since the clip started.
        public double GetTime()
        {
            return node.time;
        }

        public double GetDuration()
        {
            return node.duration;
        }
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour
    {
        private readonly PlayableNode m_Node;

        private ScriptPlayable(PlayableNode node)
        {
            m_Node = node;
        }

        // The behaviour given is the one the graph calls back.
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template)
        {
            var node = new PlayableNode();
            node.behaviour = template;
            graph.data.nodes.Add(node);
            template.OnPlayableCreate(new Playable(node));
            return new ScriptPlayable<T>(node);
        }

        public static implicit operator Playable(ScriptPlayable<T> playable)
        {
            return new Playable(playable.m_Node);
        }
    }

    public struct PlayableGraph
    {
        internal readonly PlayableGraphData data;

        internal PlayableGraph(PlayableGraphData data)
        {
            this.data = data;
        }

        public bool IsValid()
        {
            return data != null && data.valid;
        }

        public void Play()
        {
            data.director.Play();
        }

        public PlayableDirector GetResolver()
        {
            return data.director;
        }
    }

    public abstract class PlayableBehaviour
    {
        public virtual void OnPlayableCreate(Playable playable) { }
        public virtual void OnGraphStart(Playable playable) { }
        public virtual void OnGraphStop(Playable playable) { }
        public virtual void OnPlayableDestroy(Playable playable) { }
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void PrepareFrame(Playable playable, FrameData info) { }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);

        // A single asset runs without end; a timeline ends with its last clip.
        public virtual double duration
        {
            get { return double.PositiveInfinity; }
        }
    }

    // A clip's reference to a scene object: a name in the resolving director's table of references,
    // else defaultValue. The table holds the scene's objects; the reference takes its component T.
    public struct ExposedReference<T> where T : Object
    {
        public string exposedName;
        public T defaultValue;

        public T Resolve(PlayableDirector resolver)
        {
            Object value = resolver != null ? resolver.GetReferenceValue(exposedName) : null;
            T found = value is GameObject go ? go.GetComponent<T>() : value as T;
            return found != null ? found : defaultValue;
        }
    }
}
