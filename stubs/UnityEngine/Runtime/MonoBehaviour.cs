// Stand-in for Unity (UnityEngine.MonoBehaviour): script component; messages found by reflection, coroutines; see README.md.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Only the IEnumerator forms of StartCoroutine and StopCoroutine exist here; Unity also has
    /// string and Coroutine overloads, StopAllCoroutines, and Invoke with its variants.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _enabledRunning;
        internal bool _started;
        internal bool _startQueued;
        internal bool _deferredQueued;
        private Action _update;
        private Action _lateUpdate;
        private Action _fixedUpdate;
        private bool _loopDelegatesBuilt;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (_destroyed || !gameObject.activeInHierarchy || gameObject.IsInPrefab)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);

        internal void InvokeLoop(Message message)
        {
            if (!_loopDelegatesBuilt)
            {
                _loopDelegatesBuilt = true;
                _update = Messages.CreateDelegate(this, Message.Update);
                _lateUpdate = Messages.CreateDelegate(this, Message.LateUpdate);
                _fixedUpdate = Messages.CreateDelegate(this, Message.FixedUpdate);
            }
            var action = message switch
            {
                Message.Update => _update,
                Message.LateUpdate => _lateUpdate,
                _ => _fixedUpdate,
            };
            if (action == null)
            {
                return;
            }
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
