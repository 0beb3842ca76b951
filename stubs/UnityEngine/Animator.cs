// Stand-in for the Unity engine's Animator, AnimatorStateInfo and StateMachineBehaviour. Nothing is
// animated: the animator runs a state machine of named states and sends the StateMachineBehaviour
// callbacks. There are no controller assets, so the machine is configured in code (stand-in API):
//   AddState(name, length = 0, behaviours...)  a state lasting `length` seconds; the first added is the
//                                              default state, entered on the first tick after enabling
//   AddTransition(from, to, trigger)           leaves `from` when `trigger` is set (the transition that
//                                              fires consumes it), or, with trigger null, once `from`'s
//                                              length has run; from "Any" = from any state (checked first)
// Each engine tick (while enabled): a pending Play() or the default state is entered; otherwise the
// state's time advances (Time.deltaTime * speed, or unscaled with AnimatorUpdateMode.UnscaledTime) and
// at most one transition fires (OnStateExit, then OnStateEnter), else OnStateUpdate is sent. Disabling
// the animator (or its object) resets it to the default state and clears the triggers, as the engine does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        private readonly string m_Name;
        private readonly float m_Length;
        private readonly float m_NormalizedTime;

        internal AnimatorStateInfo(string name, float length, float normalizedTime)
        {
            m_Name = name;
            m_Length = length;
            m_NormalizedTime = normalizedTime;
        }

        /// <summary>Length of the state in seconds.</summary>
        public float length { get { return m_Length; } }
        /// <summary>Time in the state over its length (1 = its length has run; a 0-length state is at 1).</summary>
        public float normalizedTime { get { return m_NormalizedTime; } }
        /// <summary>Matches "State" or "Base Layer.State".</summary>
        public bool IsName(string name) { return name == m_Name || name == "Base Layer." + m_Name; }
    }

    /// <summary>Callbacks of a state; added to states with Animator.AddState.</summary>
    [Serializable]
    public class StateMachineBehaviour
    {
        protected StateMachineBehaviour() { }

        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour, IEngineTick
    {
        [Serializable]
        private class State
        {
            public string Name;
            public float Length;
            public StateMachineBehaviour[] Behaviours;
        }

        [Serializable]
        private class Transition
        {
            public string From;
            public string To;
            public string Trigger;
        }

        [SerializeField] private List<State> m_States = new List<State>();
        [SerializeField] private List<Transition> m_Transitions = new List<Transition>();
        [SerializeField] private float m_Speed = 1f;
        [SerializeField] private AnimatorUpdateMode m_UpdateMode = AnimatorUpdateMode.Normal;

        private State m_Current;
        private float m_Time;
        private State m_Pending;
        private float m_PendingTime;
        private readonly HashSet<string> m_Triggers = new HashSet<string>();

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public AnimatorUpdateMode updateMode { get { return m_UpdateMode; } set { m_UpdateMode = value; } }

        #region Stand-in configuration

        /// <summary>Adds a state of that length (seconds); the first added is the default state.</summary>
        public void AddState(string name, float length = 0f, params StateMachineBehaviour[] behaviours)
        {
            m_States.Add(new State { Name = name, Length = length, Behaviours = behaviours ?? new StateMachineBehaviour[0] });
        }

        /// <summary>A transition on a trigger, or (trigger null) after `from`'s length; from "Any" = any state.</summary>
        public void AddTransition(string from, string to, string trigger)
        {
            m_Transitions.Add(new Transition { From = from, To = to, Trigger = trigger });
        }

        #endregion

        /// <summary>
        /// Goes to the state on the next tick, at normalizedTime (0..1 of its length). With no time
        /// given, a state already playing goes on from its current time.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            State state = m_States.Find(s => s.Name == stateName);
            if (state == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (m_Pending == null ? state == m_Current : state == m_Pending) return;
                normalizedTime = 0f;
            }
            m_Pending = state;
            m_PendingTime = normalizedTime * state.Length;
        }

        /// <summary>The trigger stays set until a transition consumes it or it is reset.</summary>
        public void SetTrigger(string name) { m_Triggers.Add(name); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Info(m_Current); }

        private AnimatorStateInfo Info(State s)
        {
            if (s == null) return new AnimatorStateInfo();
            return new AnimatorStateInfo(s.Name, s.Length, s.Length > 0f ? m_Time / s.Length : 1f);
        }

        private void OnDisable()
        {
            m_Current = null;
            m_Pending = null;
            m_Triggers.Clear();
        }

        void IEngineTick.EngineTick()
        {
            if (m_Pending != null)
            {
                State next = m_Pending;
                m_Pending = null;
                Enter(next, m_PendingTime);
                return;
            }
            if (m_Current == null)
            {
                if (m_States.Count > 0) Enter(m_States[0], 0f);
                return;
            }
            m_Time += (m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * m_Speed;
            Transition fired = FindTransition("Any") ?? FindTransition(m_Current.Name);
            if (fired != null)
            {
                State to = m_States.Find(s => s.Name == fired.To);
                if (to != null)
                {
                    Enter(to, 0f);
                    return;
                }
            }
            Send(m_Current, 1);
        }

        private Transition FindTransition(string from)
        {
            foreach (Transition t in m_Transitions)
            {
                if (t.From != from) continue;
                if (t.Trigger == null ? m_Time >= m_Current.Length : m_Triggers.Remove(t.Trigger)) return t;
            }
            return null;
        }

        /// <summary>Leaves the current state (OnStateExit) and enters the new one (OnStateEnter).</summary>
        private void Enter(State state, float time)
        {
            if (m_Current != null) Send(m_Current, 2);
            m_Current = state;
            m_Time = time;
            Send(state, 0);
        }

        /// <summary>Sends OnStateEnter (0), OnStateUpdate (1) or OnStateExit (2) to the state's behaviours; exceptions are logged.</summary>
        private void Send(State state, int callback)
        {
            AnimatorStateInfo info = Info(state);
            foreach (StateMachineBehaviour b in state.Behaviours)
            {
                try
                {
                    if (callback == 0) b.OnStateEnter(this, info, 0);
                    else if (callback == 1) b.OnStateUpdate(this, info, 0);
                    else b.OnStateExit(this, info, 0);
                }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
