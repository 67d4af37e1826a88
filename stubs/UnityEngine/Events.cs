// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent with listeners added in code).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_Listeners.Add(call);
        public void Invoke()
        {
            foreach (var l in m_Listeners.ToArray()) l();
        }
    }
}
