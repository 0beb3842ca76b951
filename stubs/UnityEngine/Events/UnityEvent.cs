// Stand-in for the Unity engine's UnityEngine.Events: UnityAction delegates and UnityEvent, whose
// listeners added at run time are not serialized (a cloned event starts with none).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        /// <summary>Removes every registration of that delegate (same target and method).</summary>
        public void RemoveListener(UnityAction call) { m_Calls.RemoveAll(c => c == call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        /// <summary>Calls the listeners registered when the call starts, in order.</summary>
        public void Invoke() { foreach (UnityAction call in m_Calls.ToArray()) call(); }
    }
}
