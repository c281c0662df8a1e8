// Stand-in for Unity (UnityEngine.Events): listeners called in the order they were added, see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        private protected readonly List<Delegate> Listeners = new List<Delegate>();

        private protected void Add(Delegate call) => Listeners.Add(call);

        private protected void Remove(Delegate call) => Listeners.RemoveAll(listener => listener.Equals(call));
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);

        /// <summary>
        /// Only listeners added with AddListener are called here, while Unity's UnityEvent also
        /// calls the persistent listeners set in the Inspector.
        /// </summary>
        public void Invoke()
        {
            foreach (Delegate listener in Listeners.ToArray())
            {
                ((UnityAction)listener)();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in Listeners.ToArray())
            {
                ((UnityAction<T0>)listener)(arg0);
            }
        }
    }
}
