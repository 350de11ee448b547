// Stand-in for Unity's Instantiate: copies a hierarchy and its serialized fields, remapping inner references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Material material) return new Material(material);
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType());
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject result = null;
            Engine.Batch(() =>
            {
                result = CopyHierarchy(source, map);
                result.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                Transform t = result.transform;
                t.SetParent(parent, false);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
                if (parent == null || !parent.gameObject.isAsset) MarkScene(result);
                if (result.activeInHierarchy) Engine.Activated(result);
            });
            return original is GameObject ? (Object)result : (Object)map[original];
        }

        private static void MarkScene(GameObject go)
        {
            go.isAsset = false;
            foreach (Transform c in go.transform.children) MarkScene(c.gameObject);
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, source.isAsset, source.transform.GetType());
            copy.isAsset = true;
            copy.activeSelf_ = source.activeSelf_;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            CopyFields(st, ct, map);
            foreach (Component c in source.components.Skip(1))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.children.ToList())
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.SetParent(ct, false);
            }
            return copy;
        }

        private static readonly Dictionary<Type, FieldInfo[]> FIELDS = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Unity's serialized fields: public or [SerializeField], not static, const or [NonSerialized].</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (FIELDS.TryGetValue(type, out FieldInfo[] fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Auto-property backing fields are skipped even with [field: SerializeField],
                    // which Unity serializes.
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || f.Name.Contains("k__BackingField")) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    list.Add(f);
                }
            }
            return FIELDS[type] = list.ToArray();
        }

        /// <summary>Unity's serializer never leaves a serialized field null: strings are empty, lists and arrays
        /// empty, [Serializable] classes new (to a depth of 7).</summary>
        internal static void InitDefaults(object obj, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                if (f.GetValue(obj) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(obj, "");
                else if (t.IsArray) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(t));
                else if (IsPlainSerializable(t))
                {
                    object value = Activator.CreateInstance(t, true);
                    InitDefaults(value, depth + 1);
                    f.SetValue(obj, value);
                }
            }
        }

        private static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && !t.IsGenericType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        internal static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            if (source is Transform st)
            {
                Transform tt = (Transform)target;
                tt.localPosition = st.localPosition;
                tt.localRotation = st.localRotation;
                tt.localScale = st.localScale;
            }
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A struct is returned as is, so Object references inside it still point into the
            // original hierarchy; Unity remaps them in a clone.
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is UnityEventBase ev) return ev.CopyRemapped(map);
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            // A dictionary field ends up shared by reference with the original; Unity does not
            // serialize dictionaries, so its clone keeps the one its own initializer made.
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && !(value is Delegate) && !(value is IDictionary))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
