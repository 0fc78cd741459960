// Stand-in for the Unity engine (not Unity itself): UnityEvent with listeners that the host wires
// as a scene file would.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }

        internal UnityEvent Copy()
        {
            return new UnityEvent { listeners = new List<UnityAction>(listeners) };
        }
    }
}
