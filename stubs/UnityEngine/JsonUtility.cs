// Stand-in for the Unity engine (UnityEngine): JsonUtility (the engine's field rules, done with Newtonsoft.Json).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            FloatFormatHandling = FloatFormatHandling.DefaultValue,
            Culture = System.Globalization.CultureInfo.InvariantCulture,
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            // Newtonsoft decides what a top-level JSON array or primitive becomes here, unlike
            // Unity, which accepts only JSON that represents an object and throws an
            // ArgumentException otherwise.
            return JsonConvert.DeserializeObject(json, type, settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }

        // Public and [SerializeField] fields only (no properties, no dictionaries); engine objects as {"name": ...}.
        private sealed class UnityFieldResolver : DefaultContractResolver
        {
            private static readonly EngineObjectConverter objectConverter = new EngineObjectConverter();

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                return contract;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                // Engine objects and the game's classes are objects of fields, even when they are enumerable.
                if (typeof(Object).IsAssignableFrom(objectType)) return CreateObjectContract(objectType);
                return base.CreateContract(objectType);
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var result = new List<JsonProperty>();
                var names = new HashSet<string>();
                foreach (FieldInfo f in SerializedFields.Of(type))
                {
                    if (!names.Add(f.Name)) continue;
                    JsonProperty p = CreateProperty(f, memberSerialization);
                    p.Readable = true;
                    p.Writable = true;
                    p.Ignored = false;
                    p.PropertyName = f.Name;
                    Type ft = f.FieldType;
                    Type element = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : null;
                    if (typeof(Object).IsAssignableFrom(ft)) p.Converter = objectConverter;
                    else if (element != null && typeof(Object).IsAssignableFrom(element)) p.ItemConverter = objectConverter;
                    result.Add(p);
                }
                return result;
            }
        }

        // An engine object reference is written {"name":"x"} and read back as the Resources asset x of the
        // field's type, else a blank object of that type named x (component/GameObject types: Engine.MakeAsset).
        private sealed class EngineObjectConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            /// <summary>
            /// An engine object is written here as {"name": ...} and a destroyed one as null,
            /// unlike Unity, which writes object references as {"instanceID": ...}.
            /// </summary>
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var o = value as Object;
                if (!Object.IsAlive(o)) { writer.WriteNull(); return; }
                writer.WriteStartObject();
                writer.WritePropertyName("name");
                writer.WriteValue(o.name);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                if (token.Type != JTokenType.Object) return null;
                string name = (string)token["name"];
                if (string.IsNullOrEmpty(name)) return null;
                Object found = Resources.Load(name, objectType);
                if (found != null) return found;
                if (typeof(Component).IsAssignableFrom(objectType) || objectType == typeof(GameObject))
                {
                    Object made = Engine.MakeAsset?.Invoke(name, objectType);
                    if (made is GameObject go && objectType != typeof(GameObject)) return go.GetComponent(objectType);
                    return made;
                }
                if (objectType.IsAbstract) return null;
                Object blank = typeof(ScriptableObject).IsAssignableFrom(objectType)
                    ? ScriptableObject.CreateInstance(objectType)
                    : (Object)Activator.CreateInstance(objectType, true);
                blank.name = name;
                return blank;
            }
        }
    }
}
