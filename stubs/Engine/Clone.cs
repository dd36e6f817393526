// Plain stand-in for the game engine's API: Instantiate's copying of a GameObject tree.
// Each component is made anew (so field initialisers run), then its serialized fields are copied:
// for scripts, public non-readonly fields without [NonSerialized] and [SerializeField] fields; for
// the stand-in's own engine and text components, all their fields. Object references into the original tree are
// remapped to the copy (also inside arrays and List<T>); [Serializable] classes are copied deeply.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static bool IsEngineType(Type t) =>
            t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine.") || t.Namespace == "TMPro");

        public static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // Assets that are neither GameObjects nor components get a shallow copy of every
                // field, serialized or not, so reference fields such as lists stay shared with the
                // original, unlike Unity, which builds the clone from the asset's serialized data
                // only.
                var asset = original.MemberwiseCopy();
                asset._destroyed = false;
                asset.name = original.name + "(Clone)";
                return asset;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            var copy = CopyStructure(srcGo, map, pairs);
            copy._isAssetRoot = true; // no life-cycle calls until the tree is complete
            copy.name = srcGo.name + "(Clone)";
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map);

            var s = srcGo._transform;
            var t = copy._transform;
            Vector3 worldPos = position ?? s.position;
            Quaternion worldRot = rotation ?? s.rotation;
            if (parent != null) { t._parent = parent; parent._children.Add(t); }
            if (position.HasValue || parent == null || worldStays) { t.position = worldPos; t.rotation = worldRot; }

            copy._isAssetRoot = false;
            Engine.SyncTree(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyStructure(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
            go._activeSelf = src._activeSelf;
            map[src] = go;
            foreach (var c in src._components)
            {
                Component d;
                if (c is Transform)
                    d = c is RectTransform ? go.AddComponent(typeof(RectTransform)) : go._transform;
                else
                {
                    d = (Component)Activator.CreateInstance(c.GetType(), true);
                    d._gameObject = go;
                    go._components.Add(d);
                    if (d is MonoBehaviour mb) Engine.RegisterBehaviour(mb);
                }
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var child in src._transform._children)
            {
                var cc = CopyStructure(child.gameObject, map, pairs);
                cc._isAssetRoot = false;
                cc._transform._parent = go._transform;
                go._transform._children.Add(cc._transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            for (var type = src.GetType(); type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                if (type == typeof(Transform))
                {
                    var s = (Transform)src; var d = (Transform)dst;
                    d._localPosition = s._localPosition; d._localRotation = s._localRotation; d._localScale = s._localScale;
                    continue;
                }
                bool engine = IsEngineType(type);
                foreach (var f in type.GetFields(Declared))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engine && !((f.IsPublic && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (TryCopy(f.GetValue(src), f.FieldType, map, depth, out var v)) f.SetValue(dst, v);
                }
            }
        }

        static bool TryCopy(object value, Type declared, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (typeof(Delegate).IsAssignableFrom(declared)) return false;
            if (value == null) return true;
            if (value is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
            var type = value.GetType();
            // Structs are copied whole with every field, even when the struct lacks
            // [Serializable], whereas Unity serializes only [Serializable] structs and its own
            // value types, leaving other struct fields at their defaults in the clone.
            if (type.IsValueType || value is string) return true;
            if (depth > 10) return false;
            // Jagged arrays and lists of lists are copied element by element here, whereas Unity
            // does not serialize nested collections, so in a Unity clone such fields keep the
            // value their initialiser gives.
            if (value is Array arr)
            {
                var et = type.GetElementType();
                var copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    if (!TryCopy(arr.GetValue(i), et, map, depth + 1, out var item)) return false;
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)value)
                {
                    if (!TryCopy(e, et, map, depth + 1, out var item)) return false;
                    copy.Add(item);
                }
                result = copy;
                return true;
            }
            // Plain classes: only [Serializable] ones outside the base library are copied (deeply).
            if (!type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly) return false;
            object n;
            try { n = Activator.CreateInstance(type, true); }
            catch { n = RuntimeHelpers.GetUninitializedObject(type); }
            CopyFields(value, n, map, depth + 1);
            result = n;
            return true;
        }
    }
}
