// Stand-in for Unity (UnityEngine.JsonUtility): public and [SerializeField] fields, [Serializable] nested types, arrays/lists, enums as numbers; see README.md.
using System;
using System.Collections;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        /// <summary>
        /// This stub creates an instance of any requested type. Unity's FromJson throws an
        /// ArgumentException for MonoBehaviour and ScriptableObject types, which must be filled
        /// through FromJsonOverwrite.
        /// </summary>
        private static object FromJson(string json, Type type)
        {
            return string.IsNullOrEmpty(json) ? null : Read(json, obj => ReadObject(obj, type));
        }

        /// <summary>
        /// Output is always compact in this stub. Unity also has a ToJson overload with a
        /// prettyPrint flag.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            return WriteObject(obj).ToJsonString();
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Read(json, obj =>
            {
                ReadFields(obj, objectToOverwrite.GetType(), objectToOverwrite);
                return objectToOverwrite;
            });
        }

        // As Unity's: JSON that is not an object, does not parse or holds a value of the wrong type for its field
        // throws an ArgumentException.
        private static object Read(string json, Func<JsonObject, object> read)
        {
            try
            {
                return JsonNode.Parse(json) is JsonObject obj
                    ? read(obj)
                    : throw new ArgumentException("JSON must represent an object type.");
            }
            catch (Exception e) when (e is JsonException or InvalidOperationException or FormatException)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        private static object ReadObject(JsonObject obj, Type type)
        {
            var instance = Cloner.CreateObject(type);
            ReadFields(obj, type, instance);
            return instance;
        }

        private static void ReadFields(JsonObject obj, Type type, object instance)
        {
            foreach (var field in Cloner.SerializedFields(type))
            {
                if (obj.TryGetPropertyValue(field.Name, out var value))
                {
                    var current = field.GetValue(instance);
                    field.SetValue(instance, ReadValue(value, field.FieldType, current));
                }
            }
        }

        private static object ReadValue(JsonNode node, Type type, object current)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                return current; // references to engine objects are not restored
            }
            if (node == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsEnum)
            {
                var value = node.GetValue<JsonElement>();
                return value.ValueKind == JsonValueKind.String
                    ? Enum.Parse(type, value.GetString())
                    : Enum.ToObject(type, value.GetInt64());
            }
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
            {
                return node.Deserialize(type);
            }
            if (type.IsArray || Cloner.IsListType(type))
            {
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = node as JsonArray ?? new JsonArray();
                var list = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(elementType));
                foreach (var item in items)
                {
                    list.Add(ReadValue(item, elementType, null));
                }
                if (!type.IsArray)
                {
                    return list;
                }
                var array = Array.CreateInstance(elementType, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            return node is JsonObject obj ? ReadObject(obj, type) : current;
        }

        private static JsonObject WriteObject(object instance)
        {
            var obj = new JsonObject();
            foreach (var field in Cloner.SerializedFields(instance.GetType()))
            {
                obj[field.Name] = WriteValue(field.GetValue(instance), field.FieldType);
            }
            return obj;
        }

        private static JsonNode WriteValue(object value, Type type)
        {
            switch (value)
            {
                case null when type == typeof(string):
                    return JsonValue.Create("");
                case null when type.IsArray || Cloner.IsListType(type):
                    return new JsonArray();
                case null:
                    // A null nested object is written as {} here. Unity's serializer writes the
                    // fields of a default instance instead.
                    return typeof(Object).IsAssignableFrom(type) ? new JsonObject { ["instanceID"] = 0 } : new JsonObject();
                case Object o:
                    return new JsonObject { ["instanceID"] = o.GetInstanceID() };
                case Enum e:
                    return JsonValue.Create(Convert.ToInt64(e));
                case string s:
                    return JsonValue.Create(s);
                case IList list:
                {
                    var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    var array = new JsonArray();
                    foreach (var item in list)
                    {
                        array.Add(WriteValue(item, elementType));
                    }
                    return array;
                }
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return JsonSerializer.SerializeToNode(value, type);
            }
            return WriteObject(value);
        }
    }
}
