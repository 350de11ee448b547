// Stand-in for Easy Save 3: keys saved to one JSON file under Application.persistentDataPath through Newtonsoft.Json.
// Values: primitives, lists, [Serializable] classes, asset references by name, and components (saved by value,
// loaded as a new object carrying a component of the saved type; references to other scene objects are not kept).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES3
{
    private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "SaveFile.es3"); } }

    private static JObject Read()
    {
        return File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
    }

    private static void Write(JObject root)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, root.ToString());
    }

    public static void Save<T>(string key, T value)
    {
        JObject root = Read();
        // The key holds the bare value here; Easy Save 3 stores each key as an object with its
        // type name and value, so the two files are not interchangeable.
        root[key] = ToJson(value, typeof(T), true) ?? JValue.CreateNull();
        Write(root);
    }

    public static T Load<T>(string key)
    {
        JToken token = Read()[key];
        // A missing file reads as empty here, so this throws KeyNotFoundException, where Easy Save
        // 3 throws FileNotFoundException.
        if (token == null) throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"SaveFile.es3\"");
        return (T)FromJson(token, typeof(T));
    }

    public static T Load<T>(string key, T defaultValue)
    {
        JToken token = Read()[key];
        return token == null ? defaultValue : (T)FromJson(token, typeof(T));
    }

    public static bool KeyExists(string key) { return Read()[key] != null; }

    public static void DeleteKey(string key)
    {
        JObject root = Read();
        if (root.Remove(key)) Write(root);
    }

    public static void DeleteFile()
    {
        if (File.Exists(FilePath)) File.Delete(FilePath);
    }

    /// <summary>The value as JSON, or null when it is not saved (a reference to a scene object).</summary>
    private static JToken ToJson(object value, Type declared, bool byValue)
    {
        if (value == null) return JValue.CreateNull();
        Type type = value.GetType();
        if (value is string || type.IsPrimitive) return new JValue(value);
        if (type.IsEnum) return new JValue(Convert.ToInt64(value));
        if (value is UnityEngine.Object o)
        {
            if (o is Component c && byValue)
            {
                JObject comp = Fields(c);
                comp["__component"] = type.AssemblyQualifiedName;
                return comp;
            }
            return Assets.Find(declared, o.name) == o ? new JValue(o.name) : null;
        }
        if (value is IList list)
        {
            Type element = declared.IsArray ? declared.GetElementType() : declared.IsGenericType ? declared.GetGenericArguments()[0] : typeof(object);
            JArray array = new JArray();
            foreach (object item in list)
            {
                JToken t = ToJson(item, element, byValue);
                if (t != null) array.Add(t);
            }
            return array;
        }
        JObject obj = Fields(value);
        if (type != declared) obj["__type"] = type.AssemblyQualifiedName;
        return obj;
    }

    private static JObject Fields(object value)
    {
        JObject obj = new JObject();
        foreach (FieldInfo f in SerializedFields(value.GetType()))
        {
            JToken t = ToJson(f.GetValue(value), f.FieldType, false);
            if (t != null) obj[f.Name] = t;
        }
        return obj;
    }

    private static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || f.Name.Contains("k__BackingField")) continue;
                if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) yield return f;
            }
        }
    }

    private static object FromJson(JToken token, Type type)
    {
        if (token.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            if (token is JObject comp && comp["__component"] != null)
            {
                Type compType = Type.GetType((string)comp["__component"]);
                Component c = null;
                Engine.Batch(() =>
                {
                    c = new GameObject(compType.Name).AddComponent(compType);
                    FillFields(c, comp);
                });
                return c;
            }
            return Assets.Find(type, (string)token);
        }
        if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
        {
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            foreach (JToken item in (JArray)token) list.Add(FromJson(item, element));
            if (!type.IsArray) return list;
            Array array = Array.CreateInstance(element, list.Count);
            list.CopyTo(array, 0);
            return array;
        }
        if (token is JObject obj && type != typeof(string) && !type.IsPrimitive)
        {
            Type actual = obj["__type"] != null ? Type.GetType((string)obj["__type"]) : type;
            object result = Activator.CreateInstance(actual, true);
            FillFields(result, obj);
            return result;
        }
        return token.ToObject(type);
    }

    private static void FillFields(object target, JObject obj)
    {
        foreach (FieldInfo f in SerializedFields(target.GetType()))
        {
            if (obj.TryGetValue(f.Name, out JToken t)) f.SetValue(target, FromJson(t, f.FieldType));
        }
    }
}

/// <summary>
/// An empty component in this stub, unlike Easy Save 3's auto-save manager, which saves and loads
/// objects marked for auto-save.
/// </summary>
public class ES3AutoSaveMgr : MonoBehaviour { }
