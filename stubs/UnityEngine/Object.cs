// Stand-in for Unity's Object: name, Unity's null rules, Destroy, Instantiate (clones a hierarchy and remaps references), FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal static readonly List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
        int id = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get => this is Component c && !(c.gameObject is null) ? c.gameObject.name : objectName;
            set { if (this is Component c && !(c.gameObject is null)) c.gameObject.name = value; else objectName = value; }
        }

        public int GetInstanceID() => id;
        public override string ToString() => $"{name} ({GetType().FullName})";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => id;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj) pendingDestroys.Add((obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            // Destroying a Transform is silently ignored here, where Unity logs an error that the
            // Transform component cannot be destroyed.
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) { if (!(c is Transform)) c.gameObject.RemoveComponent(c); }
            else
            {
                if (obj is ScriptableObject) { Host.Call(obj, "OnDisable"); Host.Call(obj, "OnDestroy"); }
                obj.destroyed = true;
            }
        }

        internal static void RunPendingDestroys()
        {
            var due = pendingDestroys.Where(p => p.time <= Time.time).ToList();
            pendingDestroys.RemoveAll(p => p.time <= Time.time);
            foreach (var p in due) DestroyImmediate(p.obj);
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in GameObject.all.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.components.Where(type.IsInstanceOfType));
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, position, rotation);

        static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                // A ScriptableObject or other non-scene Object is copied field by field here.
                // Arrays, lists and nested objects stay shared with the original, private
                // non-serialized fields are copied too, and no Awake or OnEnable is sent. Unity
                // copies only serialized data into new containers and sends those messages to the
                // new instance.
                var copy = (Object)original.MemberwiseClone();
                copy.id = ++nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, typeof(Behaviour), 0);
            root.name = source.name + "(Clone)";
            Transform t = root.transform, s = source.transform;
            if (position != null)
            {
                t.SetParent(parent, false);
                t.SetPositionAndRotation(position.Value, rotation.Value);
            }
            else if (parent is null) t.SetPositionAndRotation(s.position, s.rotation);
            else t.SetParent(parent, false);
            root.SetActive(source.activeSelf);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform) { tag = source.tag, layer = source.layer };
            go.selfActive = false;
            map[source] = go;
            map[source.transform] = go.transform;
            Transform t = go.transform, s = source.transform;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            CopyFields(s, t, map, typeof(Transform), 0);
            foreach (var c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                map[c] = copy;
            }
            foreach (var child in s.children)
            {
                var clone = CloneTree(child.gameObject, map);
                clone.selfActive = child.gameObject.activeSelf;
                clone.transform.Reparent(t);
            }
            return go;
        }

        // Copies what Unity serializes: public or [SerializeField] fields (every field of the stand-in's own types),
        // Objects remapped into the clone, arrays and Lists copied, UnityEvents fresh, [Serializable] classes deep-copied.
        static void CopyFields(object source, object target, Dictionary<Object, Object> map, Type stop, int depth)
        {
            for (var type = source.GetType(); type != null && type != stop && type != typeof(MonoBehaviour) && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(Object).Assembly;
                    if (serialized && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType))
                        f.SetValue(target, MapValue(f.GetValue(source), map, depth));
                }
        }

        static bool Serializable(Type t)
        {
            // Any struct counts as serializable here. Unity serializes custom structs only when
            // they are marked [Serializable], so a clone would otherwise get the default value.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            // Jagged arrays and nested lists pass this check here because each level is tested
            // separately. Unity does not serialize nested container types, so such fields are left
            // out of its clones.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object MapValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType(), true);
                case string _: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(MapValue(a.GetValue(i), map, depth), i);
                    return array;
                case IList list:
                    var copy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) copy.Add(MapValue(item, map, depth));
                    return copy;
            }
            if (value.GetType().IsValueType || depth > 7) return value;
            var type = value.GetType();
            var clone = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, clone, map, null, depth + 1);
            return clone;
        }
    }
}
