// Stand-in for Unity's scene files: builds a scene from its listing in scenes.json and fills serialized fields as a scene would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;

namespace UnityEngine
{
    internal static class SceneLoader
    {
        private static JsonData listing;
        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        private static Dictionary<string, GameObject> blanks;
        private static List<MonoBehaviour> scripts;
        /// <summary>The loaded scene's animator events: object name, then state (or trigger) name, to the method called when it ends.</summary>
        internal static JsonData animatorEvents;

        private static JsonData Listing
        {
            get
            {
                if (listing == null)
                {
                    var dir = Path.GetDirectoryName(typeof(SceneLoader).Assembly.Location);
                    var path = Path.Combine(string.IsNullOrEmpty(dir) ? AppContext.BaseDirectory : dir, "stubs", "UnityEngine", "scenes.json");
                    listing = JsonMapper.ToObject(File.ReadAllText(path));
                }
                return listing;
            }
        }

        private static bool Has(JsonData data, string key)
        {
            return data != null && data.IsObject && ((IDictionary)data).Contains(key);
        }

        internal static void Load(string sceneName)
        {
            if (!Has(Listing, sceneName))
            {
                Debug.LogError("Level '" + sceneName + "' couldn't be loaded: not in scenes.json");
                return;
            }
            var scene = Listing[sceneName];
            animatorEvents = Has(scene, "animatorEvents") ? scene["animatorEvents"] : null;
            blanks = new Dictionary<string, GameObject>();
            scripts = new List<MonoBehaviour>();
            var roots = new List<GameObject>();
            var values = new Dictionary<MonoBehaviour, JsonData>();
            EngineLoop.holdAwake++;
            try
            {
                foreach (JsonData entry in scene["objects"])
                {
                    var go = new GameObject((string)entry["name"]) { blank = true };
                    roots.Add(go);
                    blanks[go.name] = go;
                    if (Has(entry, "children"))
                    {
                        foreach (JsonData child in entry["children"])
                        {
                            go.transform.Find((string)child);
                        }
                    }
                    if (!Has(entry, "scripts"))
                    {
                        continue;
                    }
                    foreach (JsonData script in entry["scripts"])
                    {
                        var type = FindType((string)script);
                        if (type == null)
                        {
                            // A script type that cannot be found is logged and skipped; Unity
                            // keeps a missing-script entry on the object and warns about it.
                            Debug.Log("Scene " + sceneName + ": no script type " + (string)script + ", skipped");
                            continue;
                        }
                        var m = (MonoBehaviour)go.AddComponent(type);
                        scripts.Add(m);
                        values[m] = Has(entry, "values") ? entry["values"] : null;
                    }
                }
                // Components first, so a root script's field can name a child's script.
                for (int i = 0; i < roots.Count; i++)
                {
                    if (Has(scene["objects"][i], "components"))
                    {
                        AddComponents(roots[i], scene["objects"][i]["components"]);
                    }
                }
                foreach (var m in scripts)
                {
                    Fill(m, values[m]);
                }
                for (int i = 0; i < roots.Count; i++)
                {
                    if (Has(scene["objects"][i], "active") && !(bool)scene["objects"][i]["active"])
                    {
                        roots[i].selfActive = false;
                    }
                }
                if (Has(scene, "inactive"))
                {
                    foreach (JsonData name in scene["inactive"])
                    {
                        if (blanks.TryGetValue((string)name, out var go))
                        {
                            go.selfActive = false;
                        }
                    }
                }
            }
            finally
            {
                EngineLoop.holdAwake--;
            }
            foreach (var go in roots)
            {
                EngineLoop.Activate(go);
            }
        }

        private static Type FindType(string name)
        {
            if (!typeCache.TryGetValue(name, out var type))
            {
                type = typeof(SceneLoader).Assembly.GetType(name)
                    ?? typeof(SceneLoader).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                typeCache[name] = type;
            }
            return type;
        }

        private static bool IsGameScript(Type type)
        {
            return typeof(MonoBehaviour).IsAssignableFrom(type) && !GameObject.IsStandIn(type);
        }

        /// <summary>Fills the script's null serialized fields of object types, and sets the listed editor values.</summary>
        private static void Fill(MonoBehaviour m, JsonData values)
        {
            for (var t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        continue;
                    }
                    if (Has(values, f.Name))
                    {
                        f.SetValue(m, Value(f.FieldType, f.Name, values[f.Name], m.gameObject));
                    }
                    else if (f.GetValue(m) == null)
                    {
                        // A reference field with no listed value can get a made object here, and a
                        // string, list or serializable class field stays null, whereas a Unity
                        // scene leaves an unassigned reference null and gives an empty string, an
                        // empty list or a new instance.
                        f.SetValue(m, Make(f.FieldType, f.Name, m.gameObject, null));
                    }
                }
            }
        }

        /// <summary>Editor-made components on blank objects under a root: {"blank name": [{"type": T, "values": {...}}]}.
        /// Type Transform sets the object's own transform; values set fields or properties (e.g. a collider's enabled).</summary>
        private static void AddComponents(GameObject root, JsonData components)
        {
            foreach (string name in ((IDictionary)components).Keys)
            {
                var go = Blank(name, root);
                foreach (JsonData entry in components[name])
                {
                    var type = FindType((string)entry["type"]);
                    var component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
                    if (IsGameScript(component.GetType()))
                    {
                        // A game script on a child (a row template): its fields are filled like a root script's.
                        Fill((MonoBehaviour)component, Has(entry, "values") ? entry["values"] : null);
                        continue;
                    }
                    if (!Has(entry, "values"))
                    {
                        continue;
                    }
                    foreach (string key in ((IDictionary)entry["values"]).Keys)
                    {
                        var field = component.GetType().GetField(key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (field == null)
                        {
                            var property = component.GetType().GetProperty(key);
                            property.SetValue(component, Value(property.PropertyType, key, entry["values"][key], go));
                            continue;
                        }
                        field.SetValue(component, Value(field.FieldType, key, entry["values"][key], go));
                    }
                }
            }
        }

        private static object Make(Type type, string name, GameObject owner, JsonData value)
        {
            if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
            {
                var element = type.GetElementType();
                if (value == null && IsGameScript(element))
                {
                    // An unlisted array of a game script type collects every script of that type
                    // made for this scene; Unity would give an empty array.
                    var found = scripts.Where(element.IsInstanceOfType).ToArray();
                    var all = Array.CreateInstance(element, found.Length);
                    Array.Copy(found, all, found.Length);
                    return all;
                }
                int count = value == null ? 0 : value.IsArray ? value.Count : (int)value;
                var array = Array.CreateInstance(element, count);
                for (int i = 0; i < count; i++)
                {
                    var elementName = value != null && value.IsArray ? (string)value[i] : name + i;
                    array.SetValue(Make(element, elementName, owner, null), i);
                }
                return array;
            }
            if (type == typeof(GameObject))
            {
                return Blank(name, owner);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (IsGameScript(type))
                {
                    // A single game script field takes the first scene script of its type, where
                    // Unity leaves an unassigned reference null.
                    return scripts.FirstOrDefault(type.IsInstanceOfType);
                }
                var go = Blank(name, owner);
                return type == typeof(Transform) ? go.transform : go.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // An asset field gets a new instance named after the field; in Unity an unassigned
                // asset reference is null.
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            return null;
        }

        /// <summary>The blank object of that name under the owner's root object (scripts on one root object share them); the root's own name is the root.</summary>
        private static GameObject Blank(string name, GameObject owner)
        {
            if (name == owner.transform.root.name)
            {
                return owner.transform.root.gameObject;
            }
            var key = owner.transform.root.name + "/" + name;
            if (!blanks.TryGetValue(key, out var go) || go.destroyed)
            {
                // A value "Parent/Child" places the blank under the blank named Parent.
                int slash = name.LastIndexOf('/');
                go = new GameObject(name.Substring(slash + 1)) { blank = true };
                go.transform.SetParentRaw(slash < 0 ? owner.transform : Blank(name.Substring(0, slash), owner).transform);
                blanks[key] = go;
            }
            return go;
        }

        private static object Value(Type type, string name, JsonData value, GameObject owner)
        {
            if (IsGameScript(type) && value.IsString)
            {
                // A game script field's value names the object holding that script.
                return Blank((string)value, owner).GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
            }
            if (type.IsValueType && value.IsArray)
            {
                // A Vector3 or Vector4 as [x, y, z(, w)].
                var floats = new object[value.Count];
                for (int i = 0; i < value.Count; i++)
                {
                    floats[i] = Value(typeof(float), name, value[i], owner);
                }
                return Activator.CreateInstance(type, floats);
            }
            if (typeof(Object).IsAssignableFrom(type) || type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
            {
                return Make(type, value.IsString ? (string)value : name, owner, value.IsString ? null : value);
            }
            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), value.Count);
                for (int i = 0; i < value.Count; i++)
                {
                    array.SetValue(Value(type.GetElementType(), name, value[i], owner), i);
                }
                return array;
            }
            if (type.IsEnum)
            {
                return value.IsString ? Enum.Parse(type, (string)value) : Enum.ToObject(type, (int)value);
            }
            if (value.IsString)
            {
                return (string)value;
            }
            if (value.IsBoolean)
            {
                return (bool)value;
            }
            return Convert.ChangeType(value.IsDouble ? (double)value : value.IsLong ? (long)value : (int)value, type);
        }
    }
}
