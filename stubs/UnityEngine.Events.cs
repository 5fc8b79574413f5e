// Stand-in for Unity's UnityEngine.Events: not the engine. The listeners that host/ adds while it
// builds a scene stand for those the scene file would hold, so they are the persistent ones.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }

        public int GetPersistentEventCount() => listeners.Count;

        public string GetPersistentMethodName(int index) => listeners[index].Method.Name;
    }
}
