// Stand-in for UnityEngine.Events (UnityAction, UnityEvent), written for this project. Persistent
// listeners are the ones the inspector would set; Instantiate copies only those.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> persistent = new List<UnityAction>();
        readonly List<UnityAction> runtime = new List<UnityAction>();

        public void AddListener(UnityAction call) => runtime.Add(call);

        public void RemoveListener(UnityAction call) => runtime.Remove(call);

        /// <summary>A listener as the inspector sets it (its target is usually a component).</summary>
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);

        /// <summary>Calls the persistent listeners, then the runtime ones; a throwing listener is logged.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in persistent.ToArray()) Engine.Call(() => call());
            foreach (UnityAction call in runtime.ToArray()) Engine.Call(() => call());
        }
    }
}
