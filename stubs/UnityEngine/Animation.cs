// Stand-in for the Unity engine: Animator, AnimatorStateInfo, StateMachineBehaviour, RuntimeAnimatorController
// and the legacy Animation. No clips are loaded: an Animator keeps its parameters and the state last played, whose
// normalized time runs with the frames (a state lasts one second); its controller's states are entered by their
// triggers, and their behaviours told so; an Animation plays for its clip length. Nothing is animated.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_ShortNameHash;
        internal float m_NormalizedTime;
        public int shortNameHash => m_ShortNameHash;
        public float normalizedTime => m_NormalizedTime;
    }

    public class Animator : Behaviour
    {
        [SerializeField] float m_Speed = 1f;
        [SerializeField] RuntimeAnimatorController m_Controller;
        [NonSerialized] Dictionary<int, object> m_Params;
        [NonSerialized] Dictionary<StateMachineBehaviour, StateMachineBehaviour> m_Behaviours;
        [NonSerialized] AnimatorStateInfo m_State;

        public float speed { get => m_Speed; set => m_Speed = value; }

        /// <summary>The CRC-32 of the name, as the engine hashes state and parameter names.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        Dictionary<int, object> Params => m_Params ??= new Dictionary<int, object>();

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State.m_ShortNameHash = StringToHash(stateName);
            m_State.m_NormalizedTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_State;

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id)
        {
            Params[id] = true;
            // The controller's transition from any state on this trigger: its state is entered at once.
            foreach (var state in m_Controller != null ? m_Controller.m_States : Array.Empty<RuntimeAnimatorController.State>())
            {
                if (StringToHash(state.trigger) != id) continue;
                Play(state.name, 0, 0f);
                // each animator has its own instances of the controller's behaviours, as in the engine
                m_Behaviours ??= new Dictionary<StateMachineBehaviour, StateMachineBehaviour>();
                foreach (var b in state.behaviours)
                {
                    if (b == null) continue;
                    if (!m_Behaviours.TryGetValue(b, out var own)) m_Behaviours[b] = own = Instantiate(b);
                    own.OnStateEnter(this, m_State, 0);
                }
            }
        }
        public void ResetTrigger(string name) => Params[StringToHash(name)] = false;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => Params[id] = value;
        public bool GetBool(string name) => Params.TryGetValue(StringToHash(name), out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => Params[StringToHash(name)] = value;
        public void SetFloat(string name, float value) => Params[StringToHash(name)] = value;

        // The engine's animation update: the current state's normalized time runs with the frame.
        void Update() => m_State.m_NormalizedTime += Time.deltaTime * m_Speed;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>The controller asset: the states, each entered from any state when its trigger is set, with the
    /// behaviours on it (no clips, blends, layers or other transitions).</summary>
    public class RuntimeAnimatorController : Object
    {
        [Serializable]
        public class State
        {
            public string name;
            public string trigger;
            public StateMachineBehaviour[] behaviours;
        }

        [SerializeField] internal State[] m_States = Array.Empty<State>();
    }

    public sealed class Animation : Behaviour
    {
        [SerializeField] float m_ClipLength = 1f;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_StartTime;

        public bool isPlaying => m_Playing && Time.time - m_StartTime < m_ClipLength;
        public bool Play() { m_Playing = true; m_StartTime = Time.time; return true; }
        public void Stop() => m_Playing = false;
    }
}
