// Stand-in for Unity's object lifecycle (Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy messages by reflection); see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only these messages are ever sent here; Unity also sends many others, such as
    /// OnApplicationPause, OnGUI and the physics callbacks, which never run in this stub.
    /// </summary>
    internal enum Message
    {
        Awake,
        OnEnable,
        Start,
        FixedUpdate,
        Update,
        LateUpdate,
        OnDisable,
        OnDestroy,
        OnApplicationQuit,
    }

    // Finds the message methods by name on the type and its base types (private too).
    internal static class Messages
    {
        private static readonly string[] Names = Enum.GetNames(typeof(Message));
        private static readonly Dictionary<Type, MethodInfo[]> Cache = new Dictionary<Type, MethodInfo[]>();

        private static MethodInfo Find(Type type, Message message)
        {
            if (!Cache.TryGetValue(type, out var methods))
            {
                methods = new MethodInfo[Names.Length];
                for (int i = 0; i < Names.Length; i++)
                {
                    for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                    {
                        var m = t.GetMethod(Names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                            null, Type.EmptyTypes, null);
                        if (m != null)
                        {
                            methods[i] = m;
                            break;
                        }
                    }
                }
                Cache[type] = methods;
            }
            return methods[(int)message];
        }

        internal static Action CreateDelegate(object target, Message message)
        {
            var m = Find(target.GetType(), message);
            if (m == null)
            {
                return null;
            }
            if (m.ReturnType == typeof(void))
            {
                return (Action)Delegate.CreateDelegate(typeof(Action), target, m);
            }
            // An Update, LateUpdate or FixedUpdate that returns a value is called each frame and
            // its result dropped, so an IEnumerator one never advances past its first yield; Unity
            // reports an error for such a message.
            return () => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // Invokes the message if the type has it; exceptions are logged. An IEnumerator Start runs as a coroutine.
        internal static void Invoke(object target, Message message)
        {
            var m = Find(target.GetType(), message);
            if (m == null)
            {
                return;
            }
            try
            {
                var result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                // Any message whose method returns an IEnumerator is started as a coroutine here,
                // not only Start; Unity logs an error for messages such as Awake or OnEnable
                // declared as coroutines.
                if (result is IEnumerator routine && target is MonoBehaviour behaviour)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    internal static class Lifecycle
    {
        private static readonly List<GameObject> GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> Deferred = new List<MonoBehaviour>();
        private static readonly List<(Object Target, double Due)> PendingDestroy = new List<(Object, double)>();
        private static int _deferDepth;

        internal static void RegisterGameObject(GameObject go) => GameObjects.Add(go);

        // Live GameObjects of loaded scenes (not prefabs), in creation order.
        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            int count = GameObjects.Count;
            for (int i = 0; i < count && i < GameObjects.Count; i++)
            {
                var go = GameObjects[i];
                if (!go._destroyed && !go.IsInPrefab)
                {
                    yield return go;
                }
            }
        }

        internal static void OnBehaviourAdded(MonoBehaviour mb)
        {
            Behaviours.Add(mb);
            if (mb.gameObject.IsInPrefab)
            {
                return;
            }
            if (_deferDepth > 0)
            {
                AddDeferred(mb);
            }
            else
            {
                AwakeAndEnable(mb);
            }
        }

        internal static void BeginDefer() => _deferDepth++;

        internal static void EndDefer()
        {
            if (--_deferDepth > 0)
            {
                return;
            }
            while (Deferred.Count > 0)
            {
                var list = Deferred.ToArray();
                Deferred.Clear();
                foreach (var mb in list)
                {
                    mb._deferredQueued = false;
                    AwakeAndEnable(mb);
                }
            }
        }

        private static void AddDeferred(MonoBehaviour mb)
        {
            if (!mb._deferredQueued)
            {
                mb._deferredQueued = true;
                Deferred.Add(mb);
            }
        }

        private static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (mb._destroyed || !mb.gameObject.activeInHierarchy || mb.gameObject.IsInPrefab)
            {
                return;
            }
            if (!mb._awoken)
            {
                mb._awoken = true;
                Messages.Invoke(mb, Message.Awake);
                if (mb._destroyed || !mb.gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (mb.enabled && !mb._enabledRunning)
            {
                mb._enabledRunning = true;
                Messages.Invoke(mb, Message.OnEnable);
                if (!mb._started && !mb._startQueued)
                {
                    mb._startQueued = true;
                    PendingStart.Add(mb);
                }
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (mb._enabledRunning)
            {
                mb._enabledRunning = false;
                Messages.Invoke(mb, Message.OnDisable);
            }
        }

        internal static void OnEnabledChanged(MonoBehaviour mb)
        {
            if (mb._destroyed || mb.gameObject == null || mb.gameObject.IsInPrefab)
            {
                return;
            }
            if (!mb.enabled)
            {
                Disable(mb);
            }
            else if (_deferDepth > 0 && !mb._awoken)
            {
                AddDeferred(mb);
            }
            else
            {
                AwakeAndEnable(mb);
            }
        }

        private static List<GameObject> Subtree(GameObject root, bool activeOnly)
        {
            var result = new List<GameObject>();
            void Walk(GameObject go)
            {
                if (activeOnly && !go.activeSelf)
                {
                    return;
                }
                result.Add(go);
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    Walk(go.transform.GetChild(i).gameObject);
                }
            }
            Walk(root);
            return result;
        }

        private static List<MonoBehaviour> BehavioursOf(GameObject go)
        {
            var result = new List<MonoBehaviour>();
            foreach (var c in go._components)
            {
                if (c is MonoBehaviour mb)
                {
                    result.Add(mb);
                }
            }
            return result;
        }

        // The GameObject became active in the hierarchy: Awake/OnEnable of the components below it.
        internal static void ActivateHierarchy(GameObject root)
        {
            if (root.IsInPrefab)
            {
                return;
            }
            foreach (var go in Subtree(root, true))
            {
                foreach (var mb in BehavioursOf(go))
                {
                    if (_deferDepth > 0 && !mb._awoken)
                    {
                        AddDeferred(mb);
                    }
                    else
                    {
                        AwakeAndEnable(mb);
                    }
                }
            }
        }

        // The GameObject became inactive in the hierarchy: OnDisable, and its coroutines stop.
        internal static void DeactivateHierarchy(GameObject root)
        {
            foreach (var go in Subtree(root, false))
            {
                foreach (var mb in BehavioursOf(go))
                {
                    Disable(mb);
                    Coroutines.StopAll(mb);
                }
            }
        }

        internal static void ScheduleDestroy(Object target, float delay) =>
            PendingDestroy.Add((target, delay > 0f ? Time.TimeDouble + delay : double.NegativeInfinity));

        internal static void DestroyNow(Object target)
        {
            if (target._destroyed)
            {
                return;
            }
            switch (target)
            {
                case GameObject root:
                {
                    bool lifecycle = !root.IsInPrefab;
                    var all = Subtree(root, false);
                    if (lifecycle)
                    {
                        foreach (var go in all)
                        {
                            foreach (var mb in BehavioursOf(go))
                            {
                                Disable(mb);
                            }
                        }
                    }
                    foreach (var go in all)
                    {
                        foreach (var mb in BehavioursOf(go))
                        {
                            Coroutines.StopAll(mb);
                            if (lifecycle && mb._awoken && !mb._destroyed)
                            {
                                Messages.Invoke(mb, Message.OnDestroy);
                            }
                        }
                    }
                    foreach (var go in all)
                    {
                        foreach (var c in go._components)
                        {
                            c._destroyed = true;
                        }
                        go._destroyed = true;
                    }
                    root.transform.DetachFromParentRaw();
                    break;
                }
                case Transform:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component component:
                {
                    if (component is MonoBehaviour mb)
                    {
                        bool lifecycle = !mb.gameObject.IsInPrefab;
                        if (lifecycle)
                        {
                            Disable(mb);
                        }
                        Coroutines.StopAll(mb);
                        if (lifecycle && mb._awoken)
                        {
                            Messages.Invoke(mb, Message.OnDestroy);
                        }
                    }
                    component._destroyed = true;
                    component.gameObject._components.Remove(component);
                    break;
                }
                case ScriptableObject so:
                    so.RunDestroyedMessages();
                    so._destroyed = true;
                    break;
                default:
                    target._destroyed = true;
                    break;
            }
        }

        // Frame step 4.
        internal static void RunStarts()
        {
            var list = PendingStart.ToArray();
            PendingStart.Clear();
            foreach (var mb in list)
            {
                mb._startQueued = false;
                if (mb._destroyed || mb._started || !mb._enabledRunning)
                {
                    continue;
                }
                mb._started = true;
                Messages.Invoke(mb, Message.Start);
            }
        }

        // Frame steps 5 and 7.
        internal static void RunLoop(Message message)
        {
            int count = Behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                var mb = Behaviours[i];
                if (mb._started && mb._enabledRunning && !mb._destroyed)
                {
                    mb.InvokeLoop(message);
                }
            }
        }

        internal static void SendApplicationQuit()
        {
            foreach (var mb in Behaviours.ToArray())
            {
                if (mb._awoken && !mb._destroyed && !mb.gameObject.IsInPrefab)
                {
                    Messages.Invoke(mb, Message.OnApplicationQuit);
                }
            }
        }

        // Frame step 9: objects destroyed during the frame (and delayed destroys that are due).
        internal static void ProcessDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var due = new List<Object>();
                for (int i = PendingDestroy.Count - 1; i >= 0; i--)
                {
                    if (PendingDestroy[i].Due <= Time.TimeDouble)
                    {
                        due.Add(PendingDestroy[i].Target);
                        PendingDestroy.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                {
                    break;
                }
                due.Reverse();
                foreach (var target in due)
                {
                    DestroyNow(target);
                }
            }
            PendingDestroy.RemoveAll(p => p.Target._destroyed);
            GameObjects.RemoveAll(go => go._destroyed);
            Behaviours.RemoveAll(mb => mb._destroyed);
            PendingStart.RemoveAll(mb => mb._destroyed);
            Coroutines.Compact();
        }
    }
}
