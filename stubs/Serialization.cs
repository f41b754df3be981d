// Stand-in for Unity's serialization rules (UnityEngine): which fields are serialized, the deep copy
// that Instantiate makes, JsonUtility, and the scene helper that fills the serialized references a
// scene file would have set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serialization
    {
        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        /// <summary>Public or [SerializeField] fields of the class and its bases; every field of the engine's own types.</summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || IsEngineType(t)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        internal static object Create(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true)
            : RuntimeHelpers.GetUninitializedObject(t);
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null) return (Object)CloneMembers(original, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component)
                    foreach (FieldInfo f in Serialization.Fields(pair.Key.GetType()))
                        f.SetValue(pair.Value, CloneValue(f.GetValue(pair.Key), map));
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            if (!copy.m_IsPrefab && !Engine.Building && copy.activeInHierarchy) Engine.AwakenTree(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.m_Components.Where(c => !(c is Transform) && !c.m_Destroyed))
            {
                var dup = (Component)Activator.CreateInstance(c.GetType(), true);
                dup.Attach(copy);
                copy.m_Components.Add(dup);
                map[c] = dup;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject c = CopyTree(child.gameObject, map);
                c.transform.SetParent(copy.transform, false);
                c.m_ActiveSelf = child.gameObject.m_ActiveSelf;
            }
            return copy;
        }

        internal static object CloneValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _: return value;
                case UnityEventBase e: return e.CloneWith(map);
                case Array a:
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CloneValue(item, map));
                    return newList;
            }
            Type t = value.GetType();
            // An instance of a class without [Serializable] is handed to the copy as the same
            // reference; Unity does not serialize such a field, so in Unity the copy keeps what
            // its own constructor set.
            if (t.IsValueType || !t.IsSerializable) return value;
            return CloneMembers(value, map);
        }

        static object CloneMembers(object value, Dictionary<object, object> map)
        {
            object copy = Serialization.Create(value.GetType());
            map[value] = copy;
            foreach (FieldInfo f in Serialization.Fields(value.GetType())) f.SetValue(copy, CloneValue(f.GetValue(value), map));
            return copy;
        }
    }

    /// <summary>
    /// Fills what a scene file would have: every serialized reference of an app component still empty
    /// becomes the app component of that class already in the scene, or a new child object holding
    /// the component (a GameObject, a Transform), a blank Sprite named after the field, an empty
    /// array or list, or "" for a string.
    /// </summary>
    internal static class SceneFiller
    {
        internal static void Fill(IEnumerable<GameObject> roots)
        {
            var scope = new List<Component>();
            foreach (GameObject root in roots) Collect(root, scope);
            if (!roots.Any(r => r.m_IsPrefab))
                foreach (GameObject go in Engine.Objects.ToList())
                    if (go.m_DontDestroy) Collect(go, scope);
            var queue = new Queue<Component>(scope);
            while (queue.Count > 0)
            {
                Component c = queue.Dequeue();
                if (Serialization.IsEngineType(c.GetType())) continue;
                foreach (FieldInfo f in Serialization.Fields(c.GetType()))
                {
                    if (Serialization.IsEngineType(f.DeclaringType) || f.GetValue(c) != null) continue;
                    object value = Make(c, f.Name, f.FieldType, scope, queue);
                    if (value != null) f.SetValue(c, value);
                }
            }
        }

        static void Collect(GameObject go, List<Component> into)
        {
            into.AddRange(go.m_Components);
            foreach (Transform child in go.transform.m_Children) Collect(child.gameObject, into);
        }

        static object Make(Component owner, string fieldName, Type type, List<Component> scope, Queue<Component> queue)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type == typeof(Sprite)) return Sprite.Blank(fieldName);
            if (type == typeof(GameObject)) return Child(owner, fieldName);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (!Serialization.IsEngineType(type))
                {
                    Component found = scope.FirstOrDefault(s => type.IsInstanceOfType(s) && !s.m_Destroyed);
                    if (found != null) return found;
                    if (type.IsAbstract) return null;
                }
                if (typeof(Transform).IsAssignableFrom(type)) return Child(owner, fieldName).transform;
                Component made = Child(owner, fieldName).AddComponent(type);
                scope.Add(made);
                queue.Enqueue(made);
                return made;
            }
            if (!typeof(Object).IsAssignableFrom(type) && !type.IsValueType && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type))
                return Serialization.Create(type);
            return null;
        }

        /// <summary>A new child named after the field ("_okButton" gives "OkButton").</summary>
        static GameObject Child(Component owner, string field)
        {
            string name = field.TrimStart('_');
            var go = new GameObject(name.Length > 0 ? char.ToUpperInvariant(name[0]) + name.Substring(1) : field);
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }

    /// <summary>Unity's field contract for JSON: serialized fields only, no parameterless constructor needed.</summary>
    internal sealed class UnityContractResolver : DefaultContractResolver
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        protected override List<MemberInfo> GetSerializableMembers(Type objectType) => Serialization.Fields(objectType).Cast<MemberInfo>().ToList();

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty p = base.CreateProperty(member, memberSerialization);
            p.Readable = p.Writable = true;
            Type t = p.PropertyType;
            if (t == typeof(string) || t.IsArray) p.ValueProvider = new EmptyForNull(p.ValueProvider, t);
            return p;
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            JsonObjectContract c = base.CreateObjectContract(objectType);
            c.DefaultCreator = () => Serialization.Create(objectType);
            c.DefaultCreatorNonPublic = false;
            return c;
        }

        /// <summary>JsonUtility writes a null string as "" and a null array as [].</summary>
        sealed class EmptyForNull : IValueProvider
        {
            readonly IValueProvider _inner;
            readonly Type _type;
            internal EmptyForNull(IValueProvider inner, Type type) { _inner = inner; _type = type; }
            public object GetValue(object target) => _inner.GetValue(target) ?? (_type == typeof(string) ? "" : (object)Array.CreateInstance(_type.GetElementType(), 0));
            public void SetValue(object target, object value) => _inner.SetValue(target, value);
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// A field that refers to a UnityEngine.Object is written out as an object of its
        /// serialized fields here, while Unity's JsonUtility writes such a reference as an instance
        /// ID.
        /// </summary>
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, UnityContractResolver.Settings);
        /// <summary>
        /// Any type Newtonsoft can build is accepted, including a top-level array, a MonoBehaviour
        /// or a ScriptableObject, all of which Unity's JsonUtility.FromJson refuses.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, UnityContractResolver.Settings);
    }
}
