// Stand-in for UnityEngine.Playables.PlayableDirector (the engine's timeline runtime): builds the
// graph of its asset, and while it plays advances its time on the frame loop and calls the clips'
// PlayableBehaviour callbacks. At the end of the asset it stops and destroys the graph. It holds the
// scene's table of exposed references (name and object, serialized with the scene) that the clips'
// ExposedReference<T> resolve against.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        private PlayableAsset m_Asset;
        private List<ExposedReferenceEntry> m_ExposedReferences = new List<ExposedReferenceEntry>();
        [NonSerialized] private PlayableGraphData m_Graph;
        [NonSerialized] private bool m_GraphStarted;
        [NonSerialized] private bool m_EvaluatePending;
        [NonSerialized] private PlayState m_State = PlayState.Paused;
        [NonSerialized] private double m_Time;

        public PlayableAsset playableAsset
        {
            get { return m_Asset; }
            set
            {
                if (m_Asset != value)
                {
                    Stop();
                }
                m_Asset = value;
            }
        }

        public PlayableGraph playableGraph
        {
            get { return new PlayableGraph(m_Graph); }
        }

        public PlayState state
        {
            get { return m_State; }
        }

        public double time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public double duration
        {
            get { return m_Asset != null ? m_Asset.duration : 0.0; }
        }

        internal Object GetReferenceValue(string name)
        {
            ExposedReferenceEntry entry = m_ExposedReferences.Find(e => e.name == name);
            return entry != null ? entry.value : null;
        }

        public void Play()
        {
            BuildGraph();
            StartGraph();
            m_State = PlayState.Playing;
        }

        // Ends the graph: the playing clips pause, the graph stops and every clip is destroyed.
        public void Stop()
        {
            m_EvaluatePending = false;
            if (m_Graph != null)
            {
                foreach (PlayableNode node in m_Graph.nodes)
                {
                    PauseNode(node);
                }
                if (m_GraphStarted)
                {
                    foreach (PlayableNode node in m_Graph.nodes)
                    {
                        node.behaviour.OnGraphStop(new Playable(node));
                    }
                }
                foreach (PlayableNode node in m_Graph.nodes)
                {
                    node.behaviour.OnPlayableDestroy(new Playable(node));
                }
                m_Graph.valid = false;
                m_Graph = null;
            }
            m_GraphStarted = false;
            m_State = PlayState.Paused;
            time = 0.0;
        }

        // Runs the graph once at the current time.
        private void Evaluate()
        {
            BuildGraph();
            StartGraph();
            ProcessFrame();
        }

        // Evaluates on the next frame.
        public void DeferredEvaluate()
        {
            m_EvaluatePending = true;
        }

        private void Update()
        {
            if (m_EvaluatePending)
            {
                m_EvaluatePending = false;
                Evaluate();
            }
            if (m_State != PlayState.Playing)
            {
                return;
            }
            time += Time.deltaTime;
            if (time >= duration)
            {
                Stop();
                return;
            }
            ProcessFrame();
        }

        // The graph goes with the director.
        private void OnDestroy()
        {
            Stop();
        }

        private void BuildGraph()
        {
            if (m_Graph != null || m_Asset == null)
            {
                return;
            }
            m_Graph = new PlayableGraphData();
            m_Graph.director = this;
            m_Asset.CreatePlayable(new PlayableGraph(m_Graph), gameObject);
        }

        private void StartGraph()
        {
            if (m_Graph == null || m_GraphStarted)
            {
                return;
            }
            m_GraphStarted = true;
            foreach (PlayableNode node in m_Graph.nodes)
            {
                node.behaviour.OnGraphStart(new Playable(node));
            }
        }

        // A clip is active from its start until its end; it plays while it is active and the
        // director plays, and is paused when it leaves.
        private void ProcessFrame()
        {
            if (m_Graph == null)
            {
                return;
            }
            foreach (PlayableNode node in m_Graph.nodes)
            {
                bool active = time >= node.start && time < node.start + node.duration;
                if (!active)
                {
                    PauseNode(node);
                    continue;
                }
                node.time = time - node.start;
                if (m_State == PlayState.Playing && !node.playing)
                {
                    node.playing = true;
                    node.behaviour.OnBehaviourPlay(new Playable(node), new FrameData());
                }
                node.behaviour.PrepareFrame(new Playable(node), new FrameData());
            }
        }

        private static void PauseNode(PlayableNode node)
        {
            if (node.playing)
            {
                node.playing = false;
                node.behaviour.OnBehaviourPause(new Playable(node), new FrameData());
            }
        }
    }

    // One row of a director's table of exposed references.
    [Serializable]
    internal class ExposedReferenceEntry
    {
        public string name;
        public Object value;
    }
}
