/*
 * Resolves what the serialized fields of scene objects leave empty, going by each field's name and
 * type into the assets folder. Fill is the entry point: it first lays components/<Type>.json over
 * the object. FillFields then walks the serialized fields, and FillValue decides each one,
 * recursing into arrays, lists and plain serializable objects down to a depth limit. Resolve turns
 * a type and a name into a view, the shared panel settings or style sheet, a registered prefab, a
 * text asset, an audio mixer, a ScriptableObject (itself filled through Fill) or a blank object. A
 * prefab is found only if AddPrefab registered it before the Fill that asks for it.
 */
using System;
using System.Collections;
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
    /// ui/&lt;field&gt;.uxml, ScriptableObjects, text assets and the audio mixer from data/&lt;field&gt;.json, plain
    /// values from components/&lt;Component&gt;.json, prefabs the host made, and blank placeholders for art.
    /// </summary>
    public class Assets
    {
        /// <summary>
        /// Depth limit for arrays, lists and plain objects: at depth 10 they come back as they are.
        /// References to Unity objects are checked before this limit, so they are still resolved at
        /// any depth.
        /// </summary>
        private const int MaxDepth = 10;

        private readonly string _root;
        /// <summary>
        /// One view per name: every field of the same name gets the same VisualTreeAsset, loaded
        /// from ui/&lt;name&gt;.uxml only the first time.
        /// </summary>
        private readonly Dictionary<string, VisualTreeAsset> _views = new();
        /// <summary>
        /// Prefabs by field name. A GameObject field whose name is not here resolves to null, so it
        /// keeps its value.
        /// </summary>
        private readonly Dictionary<string, GameObject> _prefabs = new();
        /// <summary>
        /// A single panel settings object and a single style sheet, handed to every field of those
        /// types whatever the field is named.
        /// </summary>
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
            // The root always comes first, so PathOf("data", "x.json") gives <root>/data/x.json.
            // As with Path.Combine, a rooted later part drops everything before it.
            return Path.Combine(new[] { _root }.Concat(parts).ToArray());
        }

        public void AddPrefab(string fieldName, GameObject prefab)
        {
            // A second call with the same name replaces the earlier prefab.
            _prefabs[fieldName] = prefab;
        }

        public T Add<T>(GameObject gameObject) where T : Component
        {
            T component = gameObject.AddComponent<T>();
            // The component is filled before it is returned, so a value the caller sets afterwards
            // replaces what Fill resolved for that field.
            Fill(component);
            return component;
        }

        public void Fill(object target)
        {
            // The file is keyed by the short type name only, so two types of the same name in
            // different namespaces read the same file.
            string values = PathOf("components", target.GetType().Name + ".json");
            if (File.Exists(values))
            {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(values), target);
            }

            // Runs after the JSON overlay, so only what the file left empty is resolved. Each call
            // starts a fresh set of types on the path.
            FillFields(target, 0, new HashSet<Type>());
        }

        /// <summary>
        /// As Unity leaves no serialized field empty: a missing reference is resolved by field name, a missing
        /// array or list is made empty, a missing plain serializable object is made with its defaults, and what
        /// they hold is filled in turn (inside them only prefabs and art are resolved, and the text asset of the
        /// Nth element of a list, from data/LIST/N.json).
        /// </summary>
        private void FillFields(object target, int depth, HashSet<Type> path, string element = null)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                object value = field.GetValue(target);
                object filled = FillValue(field.FieldType, field.Name, value, depth, path, element);
                // A struct field comes back boxed: GetValue gives a new box, FillValue fills that
                // box and returns it. Without the value-type test, ReferenceEquals would be true
                // and the filled copy would never be written back.
                if (!ReferenceEquals(filled, value) || field.FieldType.IsValueType)
                {
                    field.SetValue(target, filled);
                }
            }
        }

        private object FillValue(Type type, string name, object value, int depth, HashSet<Type> path, string element = null)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                // Unity objects compare through their overloaded ==, so a destroyed object counts
                // as missing just like a null one.
                bool missing = value is Object unityObject ? unityObject == null : value == null;
                // Only inside an array or list: for element 2 of a field named levels, the element
                // is levels/2, and a missing text asset is read from data/levels/2.json when that
                // file exists.
                if (missing && type == typeof(TextAsset) && element != null && File.Exists(PathOf("data", element + ".json")))
                {
                    return Resolve(type, element);
                }

                bool asset = typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(TextAsset) || type == typeof(AudioMixer);
                // ScriptableObjects, text assets and mixers are resolved only for the target's own
                // fields (depth 0) and kept as they are deeper down. Views, prefabs and art are
                // resolved at any depth. When Resolve gives null, the old value is kept.
                return missing && (depth == 0 || !asset) ? Resolve(type, name) ?? value : value;
            }

            if (depth >= MaxDepth)
            {
                return value;
            }

            if (type.IsArray && type.GetArrayRank() == 1)
            {
                // Rank-one arrays only. A null array becomes an empty array of the element type,
                // so the loop does nothing and the field ends with zero elements.
                var array = (Array)value ?? Array.CreateInstance(type.GetElementType(), 0);
                for (int i = 0; i < array.Length; i++)
                {
                    // Every element is tried under the field's name, with the element path name/i
                    // passed along for text assets. It is written back by index, so filled structs
                    // are kept.
                    array.SetValue(FillValue(type.GetElementType(), name, array.GetValue(i), depth + 1, path, $"{name}/{i}"), i);
                }

                return array;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                // A null list becomes a new empty list of the same closed type.
                var list = (IList)(value ?? Activator.CreateInstance(type));
                for (int i = 0; i < list.Count; i++)
                {
                    // The element type comes from the list's generic argument, and each result is
                    // stored back at its index.
                    list[i] = FillValue(type.GetGenericArguments()[0], name, list[i], depth + 1, path, $"{name}/{i}");
                }

                return list;
            }

            // Strings, primitives, enums, types from System or UnityEngine, and classes without
            // [Serializable] are returned untouched.
            if (!IsPlainSerializable(type))
            {
                return value;
            }

            // A missing plain object is built with its parameterless constructor, public or not.
            // With no such constructor it stays null.
            if (value == null)
            {
                // A type inside itself is left empty (Unity would nest it down to its depth limit).
                if (path.Contains(type) || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null)
                {
                    return null;
                }

                value = Activator.CreateInstance(type, true);
            }

            // Add is false when the type is already on the path, for an existing instance of a
            // type that holds itself. Only the frame that added the type removes it, so the outer
            // frame's entry survives.
            bool entered = path.Add(type);
            FillFields(value, depth + 1, path, element);
            if (entered)
            {
                path.Remove(type);
            }

            return value;
        }

        private static bool IsPlainSerializable(Type type)
        {
            // A type with no namespace is checked as "", which passes both prefix tests.
            string space = type.Namespace ?? "";
            // The attribute must be declared on the type itself: inherit is false, so
            // [Serializable] on a base class does not count.
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsPrimitive && !type.IsEnum
                   && !space.StartsWith("System") && !space.StartsWith("UnityEngine") && !typeof(Delegate).IsAssignableFrom(type);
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
                // A name with no registered prefab gives null, and the field keeps its value.
                return _prefabs.GetValueOrDefault(name);
            }

            if (type == typeof(TextAsset))
            {
                string text = PathOf("data", name + ".json");
                if (!File.Exists(text))
                {
                    // A missing file is only logged; the null result leaves the field as it was.
                    Debug.LogError($"The text asset '{name}' is missing: no {text}");
                    return null;
                }

                // The asset takes the name it was resolved by: the field name, or an element path
                // such as levels/2.
                return new TextAsset(File.ReadAllText(text)) { name = name };
            }

            if (type == typeof(AudioMixer))
            {
                // Read without an existence check, unlike the text asset: if data/<name>.json is
                // absent, File.ReadAllText throws out of Fill.
                var data = JsonUtility.FromJson<AudioMixerData>(File.ReadAllText(PathOf("data", name + ".json")));
                // A key missing from the JSON leaves its list empty, since AudioMixerData starts
                // both lists empty.
                return new AudioMixer(name, data.exposedParameters, data.snapshots);
            }

            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var scriptableObject = ScriptableObject.CreateInstance(type);
                scriptableObject.name = name;
                string path = PathOf("data", name + ".json");
                if (File.Exists(path))
                {
                    // data/<name>.json is applied first. Fill then lays components/<Type>.json on
                    // top, so a key present in both files ends with the component file's value.
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(path), scriptableObject);
                }

                Fill(scriptableObject);
                return scriptableObject;
            }

            // Components, abstract types and anything that is not a Unity object fall through to
            // null.
            if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // Art is not part of this repository: a blank placeholder of the asked type.
                Object placeholder = Blank(type);
                if (placeholder != null)
                {
                    // An auto-property's field is named <name>k__BackingField.
                    placeholder.name = name.StartsWith("<") ? name[1..name.IndexOf('>')] : name;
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
            // Public constructors whose parameters are all value types, fewest parameters first.
            // Among equal counts, the first one listed wins, because OrderBy keeps the original
            // order.
            ConstructorInfo constructor = type.GetConstructors()
                .Where(c => c.GetParameters().All(p => p.ParameterType.IsValueType))
                .OrderBy(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
            {
                // When no constructor qualifies, only Material gets an instance, made from a null
                // shader. Any other type gives null and the field keeps its value.
                return type == typeof(Material) ? new Material((Shader)null) : null;
            }

            // An int parameter gets 1 and any other its default value, so an (int, int, bool)
            // constructor is called with (1, 1, false).
            object[] arguments = constructor.GetParameters()
                .Select(p => p.ParameterType == typeof(int) ? 1 : Activator.CreateInstance(p.ParameterType))
                .ToArray();
            return (Object)constructor.Invoke(arguments);
        }

        private VisualTreeAsset View(string name)
        {
            // The loaded view is cached under its name whatever Load returns, so the file is read
            // once per name.
            if (!_views.TryGetValue(name, out VisualTreeAsset view))
            {
                view = VisualTreeAsset.Load(PathOf("ui", name + ".uxml"));
                _views[name] = view;
            }

            return view;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            // Climbs from the type through its base classes and stops at MonoBehaviour,
            // ScriptableObject, object or ValueType, so fields declared there or above are never
            // visited.
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                // DeclaredOnly takes each class's own fields, one level at a time. This also
                // reaches private fields of base classes, which a flattened lookup would skip.
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public or marked SerializeField, not readonly and not NonSerialized. An
                    // auto-property's backing field passes only when SerializeField is placed on
                    // the field.
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        yield return field;
                    }
                }
            }
        }

        [Serializable]
        private class AudioMixerData
        {
            /// <summary>
            /// The shape of the mixer's JSON: a list of exposed parameter names and a list of
            /// snapshot names.
            /// </summary>
            public List<string> exposedParameters = new();
            public List<string> snapshots = new();
        }
    }
}
