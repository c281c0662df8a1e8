// Stand-in for Unity (UnityEngine.ScriptableObject): a data object; Awake/OnEnable on creation, OnDisable/OnDestroy on Destroy; see README.md.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException($"CreateInstance: '{type}' is not a non-abstract ScriptableObject type.");
            }
            var instance = (ScriptableObject)Cloner.CreateObject(type);
            instance.RunCreatedMessages();
            return instance;
        }

        internal void RunCreatedMessages()
        {
            Messages.Invoke(this, Message.Awake);
            Messages.Invoke(this, Message.OnEnable);
        }

        internal void RunDestroyedMessages()
        {
            Messages.Invoke(this, Message.OnDisable);
            Messages.Invoke(this, Message.OnDestroy);
        }
    }
}
