using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UIElements;
using Object = UnityEngine.Object;

namespace RALVALOR.Host
{
    /// <summary>
    /// Fills the serialized fields of the scene objects from the assets folder, by field name: views from
    /// ui/&lt;field&gt;.uxml, ScriptableObjects and the audio mixer from data/&lt;field&gt;.json, plain values from
    /// components/&lt;Component&gt;.json, prefabs the host made, and blank placeholders for art.
    /// </summary>
    public class Assets
    {
        private readonly string _root;
        private readonly Dictionary<string, VisualTreeAsset> _views = new();
        private readonly Dictionary<string, GameObject> _prefabs = new();
        private readonly PanelSettings _panelSettings;
        private readonly StyleSheet _styleSheet;

        public Assets(string root)
        {
            _root = root;
            _panelSettings = ScriptableObject.CreateInstance<PanelSettings>();
            _panelSettings.name = "PanelSettings";
            _styleSheet = ScriptableObject.CreateInstance<StyleSheet>();
            _styleSheet.name = "Styles";
        }

        public string PathOf(params string[] parts)
        {
            return Path.Combine(new[] { _root }.Concat(parts).ToArray());
        }

        public void AddPrefab(string fieldName, GameObject prefab)
        {
            _prefabs[fieldName] = prefab;
        }

        public T Add<T>(GameObject gameObject) where T : Component
        {
            T component = gameObject.AddComponent<T>();
            Fill(component);
            return component;
        }

        public void Fill(object target)
        {
            string values = PathOf("components", target.GetType().Name + ".json");
            if (File.Exists(values))
            {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(values), target);
            }

            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                object current = field.GetValue(target);
                if (current is Object unityObject ? unityObject != null : current != null)
                {
                    continue;
                }

                object value = Resolve(field.FieldType, field.Name);
                if (value != null)
                {
                    field.SetValue(target, value);
                }
            }
        }

        private object Resolve(Type type, string name)
        {
            if (type == typeof(VisualTreeAsset))
            {
                return View(name);
            }

            if (type == typeof(PanelSettings))
            {
                return _panelSettings;
            }

            if (type == typeof(StyleSheet))
            {
                return _styleSheet;
            }

            if (type == typeof(GameObject))
            {
                return _prefabs.GetValueOrDefault(name);
            }

            if (type == typeof(AudioMixer))
            {
                var data = JsonUtility.FromJson<AudioMixerData>(File.ReadAllText(PathOf("data", name + ".json")));
                return new AudioMixer(name, data.exposedParameters, data.snapshots);
            }

            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var scriptableObject = ScriptableObject.CreateInstance(type);
                scriptableObject.name = name;
                string path = PathOf("data", name + ".json");
                if (File.Exists(path))
                {
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(path), scriptableObject);
                }

                Fill(scriptableObject);
                return scriptableObject;
            }

            if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // Art is not part of this repository: a blank placeholder of the asked type.
                Object placeholder = Blank(type);
                if (placeholder != null)
                {
                    placeholder.name = name;
                }

                return placeholder;
            }

            return null;
        }

        /// <summary>
        /// An instance made with the simplest constructor: sizes of one, everything else at its default.
        /// </summary>
        private static Object Blank(Type type)
        {
            ConstructorInfo constructor = type.GetConstructors()
                .Where(c => c.GetParameters().All(p => p.ParameterType.IsValueType))
                .OrderBy(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
            {
                return type == typeof(Material) ? new Material((Shader)null) : null;
            }

            object[] arguments = constructor.GetParameters()
                .Select(p => p.ParameterType == typeof(int) ? 1 : Activator.CreateInstance(p.ParameterType))
                .ToArray();
            return (Object)constructor.Invoke(arguments);
        }

        private VisualTreeAsset View(string name)
        {
            if (!_views.TryGetValue(name, out VisualTreeAsset view))
            {
                view = VisualTreeAsset.Load(PathOf("ui", name + ".uxml"));
                _views[name] = view;
            }

            return view;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        yield return field;
                    }
                }
            }
        }

        [Serializable]
        private class AudioMixerData
        {
            public List<string> exposedParameters = new();
            public List<string> snapshots = new();
        }
    }
}
