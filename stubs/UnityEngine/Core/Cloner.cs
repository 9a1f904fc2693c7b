// Stand-in for Unity's Instantiate (engine not available here): clones a GameObject with its children and components,
// copying what Unity serializes, with references inside the clone pointed at the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly stubs = typeof(Cloner).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 pos, Quaternion rot)? pose)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return (Object)Copy(original, new Dictionary<object, object>(), 0);
            var map = new Dictionary<object, object>();
            GameObject clone = null;
            EngineHost.Build(() =>
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray()) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
                if (pose != null) { clone.transform.position = pose.Value.pos; clone.transform.rotation = pose.Value.rot; }
            });
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.SetActive(source.activeSelf);
            map[source] = go; map[source.transform] = go.transform;
            Transform s = source.transform, t = go.transform;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            // Only sizeDelta is carried over; Unity's Instantiate also copies a RectTransform's
            // anchors and pivot.
            if (s is RectTransform sr && t is RectTransform tr) tr.sizeDelta = sr.sizeDelta;
            foreach (Component c in source.components.Where(c => !c.destroyed && !(c is Transform)))
                map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in s.children) CloneTree(child.gameObject, map).transform.SetParent(t, false);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
        {
            for (Type type = from.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                if (type == typeof(Object) || type == typeof(Component) || type == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in type.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // Private fields of game scripts are never copied, even when they have
                    // [SerializeField]; Unity serializes such fields and copies them on
                    // Instantiate.
                    if (type.Assembly != stubs && !f.IsPublic) continue;
                    object value = Copy(f.GetValue(from), map, depth);
                    if (value != Skip) f.SetValue(to, value);
                }
            }
        }

        // Unity's serializer never leaves a serialized field of a script null: lists, arrays and serializable classes start empty.
        internal static void InitSerialized(object target, int depth = 0)
        {
            // Stops initialising after five nested levels, whereas Unity fills serialized fields
            // down to its ten-level depth limit.
            if (depth > 4) return;
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.IsInitOnly || f.IsNotSerialized || f.GetValue(target) != null || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) continue;
                if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if ((t.IsSerializable || t.Assembly == stubs) && !t.IsAbstract && !t.IsInterface && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(t);
                    InitSerialized(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        static readonly object Skip = new object();

        // A value as Unity would serialize and restore it; Skip for what Unity does not serialize.
        static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            Type type = value.GetType();
            if (value is Object obj) return map.TryGetValue(obj, out object mapped) ? mapped : obj;
            if (type.IsValueType || value is string) return value;
            // Values nested past this depth are dropped here, while the limit of Unity's
            // serializer is ten levels.
            if (value is Delegate || depth > 8) return Skip;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) { object v = Copy(array.GetValue(i), map, depth + 1); copy.SetValue(v == Skip ? null : v, i); }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) { object v = Copy(item, map, depth + 1); if (v != Skip) list.Add(v); }
                return list;
            }
            if (!type.IsSerializable && type.Assembly != stubs) return Skip;
            object clone = Activator.CreateInstance(type, true);
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }
    }
}
