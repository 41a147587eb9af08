// Stand-in for UnityEngine.Events.UnityEvent (Unity engine): listeners added in code or wired by the host as the inspector would.
// Not Unity's code: a small replacement written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void RemoveListener(Action call) => listeners.Remove(call);
        public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) => listeners.Add(call);
        public void RemoveListener(Action<T> call) => listeners.Remove(call);
        public void Invoke(T arg) { foreach (Action<T> a in listeners.ToArray()) a(arg); }
    }
}
