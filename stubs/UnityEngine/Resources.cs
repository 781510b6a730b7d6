// Stand-in for the Unity engine's Resources and TextAsset. Assets are read from the folder
// Resources beside the running program: a TextAsset from path.txt, a GameObject from path.prefab,
// a prefab written in JSON (the format in ../shared/DESIGN.md). A loaded prefab is an asset: no
// lifecycle runs on it until it is instantiated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static Dictionary<string, Type> types;

        internal static void Reset() { cache.Clear(); }

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static string Extension(Type type)
        {
            // Any type other than TextAsset or GameObject is looked for as a .none file, so a
            // texture or material load finds nothing here, where Unity would load the real asset.
            return type == typeof(TextAsset) ? ".txt" : type == typeof(GameObject) ? ".prefab" : ".none";
        }

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Root, path.Trim('/')) + Extension(typeof(T));
            return File.Exists(file) ? (T)LoadFile(file) : null;
        }

        /// <summary>Every asset of type T in the folder and below it, sorted by path.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path.Trim('/'));
            if (!Directory.Exists(dir))
                return new T[0];
            string[] files = Directory.GetFiles(dir, "*" + Extension(typeof(T)), SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            return files.Select(f => (T)LoadFile(f)).ToArray();
        }

        static Object LoadFile(string file)
        {
            Object asset;
            if (cache.TryGetValue(file, out asset))
                return asset;
            string content = File.ReadAllText(file);
            if (file.EndsWith(".txt"))
                asset = new TextAsset { text = content, name = Path.GetFileNameWithoutExtension(file) };
            else
                asset = Prefab(content);
            cache[file] = asset;
            return asset;
        }

        /// <summary>Builds a prefab asset from its JSON text (also used by the host for its scene).</summary>
        public static GameObject Prefab(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
                GameObject root = Build(doc.RootElement, null, pending);
                // Fields are set once the whole tree exists, so paths can point anywhere in it.
                foreach (KeyValuePair<Component, JsonElement> p in pending)
                    foreach (JsonProperty prop in p.Value.EnumerateObject())
                        SetField(p.Key, prop, root);
                return root;
            }
        }

        static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> pending)
        {
            JsonElement v;
            GameObject g = new GameObject(e.GetProperty("name").GetString(), true);
            if (e.TryGetProperty("layer", out v))
                g.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
            if (e.TryGetProperty("active", out v))
                g.active = v.GetBoolean();
            Transform t = g.transform;
            if (e.TryGetProperty("position", out v))
                t.localPosition = ToVector(v);
            if (e.TryGetProperty("rotation", out v))
                t.localRotation = Quaternion.Euler(ToVector(v));
            if (e.TryGetProperty("scale", out v))
                t.localScale = ToVector(v);
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
            }
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                    pending.Add(new KeyValuePair<Component, JsonElement>(g.AddComponent(FindType(c.GetProperty("type").GetString())), c));
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement c in v.EnumerateArray())
                    Build(c, t, pending);
            return g;
        }

        static Type FindType(string name)
        {
            if (types == null)
            {
                // Loads every assembly the loaded ones refer to, so the game's and NGUI's types are found.
                HashSet<string> seen = new HashSet<string>();
                Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
                types = new Dictionary<string, Type>();
                while (queue.Count > 0)
                {
                    Assembly a = queue.Dequeue();
                    if (!seen.Add(a.FullName))
                        continue;
                    foreach (AssemblyName r in a.GetReferencedAssemblies())
                        try { queue.Enqueue(Assembly.Load(r)); } catch (Exception) { }
                    Type[] all;
                    try { all = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { all = ex.Types.Where(x => x != null).ToArray(); }
                    foreach (Type t in all)
                        if (typeof(Component).IsAssignableFrom(t))
                        {
                            types[t.FullName] = t;
                            if (!types.ContainsKey(t.Name))
                                types[t.Name] = t;
                        }
                }
            }
            Type found;
            if (!types.TryGetValue(name, out found))
            {
                types = null;
                throw new ArgumentException("No component type " + name);
            }
            return found;
        }

        static Vector3 ToVector(JsonElement v)
        {
            return new Vector3(v[0].GetSingle(), v[1].GetSingle(), v[2].GetSingle());
        }

        static void SetField(Component c, JsonProperty prop, GameObject root)
        {
            if (prop.Name == "type")
                return;
            if (prop.Name == "enabled" && c is Behaviour b)
            {
                b.isEnabled = prop.Value.GetBoolean();
                return;
            }
            FieldInfo f = Engine.SerializedFields(c.GetType()).FirstOrDefault(x => x.Name == prop.Name);
            if (f == null)
                throw new ArgumentException(c.GetType().Name + " has no serialized field " + prop.Name);
            f.SetValue(c, Convert(prop.Value, f.FieldType, root));
        }

        static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (type == typeof(Vector3))
                return ToVector(v);
            if (v.ValueKind == JsonValueKind.Array)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = type.IsArray ? Array.CreateInstance(element, v.GetArrayLength()) : (IList)Activator.CreateInstance(type);
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                {
                    object value = Convert(item, element, root);
                    if (type.IsArray)
                        list[i++] = value;
                    else
                        list.Add(value);
                }
                return list;
            }
            if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False)
                return v.GetBoolean();
            if (v.ValueKind == JsonValueKind.Number)
                return System.Convert.ChangeType(v.GetDouble(), type);
            string s = v.GetString();
            if (type == typeof(string))
                return s;
            if (type.IsEnum)
                return Enum.Parse(type, s);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Transform t = s == "" ? root.transform : root.transform.Find(s);
                if (t == null)
                    throw new ArgumentException("No object at " + s + " in " + root.name);
                return type == typeof(GameObject) ? t.gameObject : (object)t.gameObject.GetComponent(type);
            }
            // Art that is not in the project: a blank asset of the field's type, named as given.
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = s;
            return blank;
        }
    }
}
