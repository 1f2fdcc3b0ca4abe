// Stand-in for the Unity engine: no rendering, no sound output, input from the host.
// Resources: prefabs and scenes are small text files (format in README.md); sprites, textures
// and audio clips are blank placeholders made here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>Sprites a sheet gives: more than the highest index the game reads.</summary>
        const int SheetSize = 100;

        static string Folder;
        static readonly Dictionary<string, object> cache = new Dictionary<string, object>();
        static Dictionary<string, string> _files;
        static readonly HashSet<string> noted = new HashSet<string>();

        /// <summary>
        /// Only prefabs load through this overload here, unlike Unity, which returns whatever asset
        /// lies at the path.
        /// </summary>
        public static Object Load(string path) { return LoadPrefab(path); }

        public static T Load<T>(string path) where T : Object
        {
            Type t = typeof(T);
            if (t == typeof(GameObject)) return (T)(Object)LoadPrefab(path);
            string key = t.Name + ":" + path.ToLowerInvariant();
            // Any other type gets a new placeholder for any path, so this never gives null, unlike
            // Unity, which does for a missing asset; one is made per type and lowercased path and
            // then reused.
            if (!cache.TryGetValue(key, out object asset))
            {
                if (t == typeof(Sprite)) asset = Blank(path);
                else if (t == typeof(Texture2D)) asset = new Texture2D(256, 256);
                else asset = Activator.CreateInstance(t, true);
                ((Object)asset).name = Path.GetFileName(path);
                cache[key] = asset;
            }
            return (T)asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string key = "all:" + path.ToLowerInvariant();
            if (!cache.TryGetValue(key, out object sheet))
            {
                // Always a fixed set of SheetSize blank sprites named after the path and index,
                // whatever T is, unlike Unity, which returns the assets actually at the path; the
                // cast to T[] holds only when T is Sprite or a type Sprite derives from.
                var sprites = new Sprite[SheetSize];
                for (int i = 0; i < SheetSize; i++) sprites[i] = Blank(path + "_" + i);
                cache[key] = sheet = sprites;
            }
            return (T[])sheet;
        }

        static Sprite Blank(string name)
        {
            Sprite s = Sprite.Create(new Texture2D(256, 256), new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f), 32);
            s.name = Path.GetFileName(name);
            return s;
        }

        internal static void Note(string text)
        {
            if (noted.Add(text)) Engine.Output.WriteLine("note: " + text);
        }

        /// <summary>The prefab's template: not in the scene, gets no Awake; Instantiate copies it.</summary>
        static GameObject LoadPrefab(string path)
        {
            string key = "prefab:" + path.ToLowerInvariant();
            if (cache.TryGetValue(key, out object found)) return (GameObject)found;
            if (_files == null)
            {
                _files = new Dictionary<string, string>();
                foreach (string f in Directory.GetFiles(Folder, "*.txt", SearchOption.AllDirectories))
                    _files[Path.ChangeExtension(Path.GetRelativePath(Folder, f), null).Replace('\\', '/').ToLowerInvariant()] = f;
            }
            GameObject prefab = null;
            if (_files.TryGetValue(path.ToLowerInvariant(), out string file)) prefab = Read(file).FirstOrDefault();
            else Note("no prefab Resources/" + path + ".txt");
            cache[key] = prefab;
            return prefab;
        }

        internal static void Reset(string folder)
        {
            Folder = folder;
            _files = null;
            cache.Clear();
            noted.Clear();
        }

        // ---- the text format ----

        class Item
        {
            public int indent;
            public string name, prefab;
            public readonly List<(string key, string value, int line)> settings = new List<(string, string, int)>();
            public readonly List<(string type, List<(string key, string value, int line)> fields)> components = new List<(string, List<(string, string, int)>)>();
            public readonly List<Item> children = new List<Item>();
        }

        /// <summary>Builds the top-level objects of a prefab or scene file, outside the scene.</summary>
        internal static List<GameObject> Read(string file)
        {
            var top = new List<Item>();
            var open = new List<Item>();
            string[] lines = File.ReadAllLines(file);
            for (int n = 0; n < lines.Length; n++)
            {
                string raw = lines[n];
                string text = raw.Trim();
                if (text.Length == 0 || text.StartsWith("#")) continue;
                int indent = raw.Length - raw.TrimStart().Length;
                int eq = text.IndexOf('=');
                if (text.StartsWith("+"))
                    open.Last().components.Add((text.Substring(1).Trim(), new List<(string, string, int)>()));
                else if (eq > 0)
                {
                    Item item = open.Last();
                    var entry = (text.Substring(0, eq).Trim(), text.Substring(eq + 1).Trim(), n + 1);
                    if (item.components.Count > 0) item.components.Last().fields.Add(entry);
                    else item.settings.Add(entry);
                }
                else
                {
                    int at = text.IndexOf(" @", StringComparison.Ordinal);
                    var item = new Item { indent = indent };
                    if (at >= 0) { item.name = text.Substring(0, at).Trim(); item.prefab = text.Substring(at + 2).Trim(); }
                    else item.name = text;
                    while (open.Count > 0 && open.Last().indent >= indent) open.RemoveAt(open.Count - 1);
                    if (open.Count > 0) open.Last().children.Add(item);
                    else top.Add(item);
                    open.Add(item);
                }
            }

            bool building = Engine.Building;
            Engine.Building = true;
            var fields = new List<(Component c, string key, string value, string where)>();
            var repeats = new List<(GameObject go, string value)>();
            var roots = new List<GameObject>();
            try
            {
                foreach (Item item in top) roots.Add(Build(item, null, file, fields, repeats));
                foreach (var f in fields) Set(f.c, f.key, f.value, f.where, roots);
                foreach (var r in repeats) Repeat(r.go, r.value);
            }
            finally { Engine.Building = building; }
            return roots;
        }

        static GameObject Build(Item item, Transform parent, string file, List<(Component, string, string, string)> fields, List<(GameObject, string)> repeats)
        {
            GameObject template = item.prefab == null ? null : LoadPrefab(item.prefab);
            GameObject go = template == null ? new GameObject(item.name) : Engine.Clone(template, new Dictionary<Object, Object>());
            go.name = item.name;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var (key, value, line) in item.settings)
            {
                switch (key)
                {
                    case "tag": go.tag = value; break;
                    case "layer": go.layer = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "position": go.transform.localPosition = (Vector3)Convert(typeof(Vector3), value, null, null); break;
                    case "repeat": repeats.Add((go, value)); break;
                    default: Note(file + ":" + line + ": unknown setting " + key); break;
                }
            }
            foreach (var (typeName, values) in item.components)
            {
                Type type = FindType(typeName);
                if (type == null)
                {
                    Note("skipped component " + typeName + " (not in the build)");
                    continue;
                }
                Component c = go.components.FirstOrDefault(x => x.GetType() == type) ?? go.AddComponent(type);
                foreach (var (key, value, line) in values) fields.Add((c, key, value, file + ":" + line));
            }
            foreach (Item child in item.children) Build(child, go.transform, file, fields, repeats);
            return go;
        }

        /// <summary>"repeat = columns, rows": copies of the object at each whole-unit step to the right and up.</summary>
        static void Repeat(GameObject go, string value)
        {
            Vector2 size = (Vector2)Convert(typeof(Vector2), value, null, null);
            Vector3 p = go.transform.localPosition;
            for (int x = 0; x < (int)size.x; x++)
                for (int y = 0; y < (int)size.y; y++)
                {
                    if (x == 0 && y == 0) continue;
                    GameObject copy = Engine.Clone(go, new Dictionary<Object, Object>());
                    copy.transform.SetParent(go.transform.parent, false);
                    copy.transform.localPosition = p + new Vector3(x, y, 0);
                }
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>A component type by full name, or by short name when that is unique.</summary>
        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            Assembly.Load("Assembly-CSharp");
            var matches = new List<Type>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in all)
                    if (typeof(Component).IsAssignableFrom(t) && (t.FullName == name || t.Name == name)) matches.Add(t);
            }
            found = matches.FirstOrDefault(t => t.FullName == name);
            if (found == null && matches.Count == 1) found = matches[0];
            if (found == null && matches.Count > 1) Note("component name " + name + " is ambiguous: write the full name");
            types[name] = found;
            return found;
        }

        static void Set(Component c, string key, string value, string where, List<GameObject> roots)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(key, flags);
                if (f != null) { f.SetValue(c, Convert(f.FieldType, value, roots, where)); return; }
                PropertyInfo p = t.GetProperty(key, flags);
                if (p != null && p.CanWrite) { p.SetValue(c, Convert(p.PropertyType, value, roots, where)); return; }
            }
            Note(where + ": " + c.GetType().Name + " has no field " + key);
        }

        static object Convert(Type type, string value, List<GameObject> roots, string where)
        {
            if (type == typeof(string)) return value.Length > 1 && value.StartsWith("\"") && value.EndsWith("\"") ? value.Substring(1, value.Length - 2) : value;
            if (type.IsEnum) return Enum.Parse(type, value, true);
            if (type.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (string item in value.Split(';')) list.Add(Convert(type.GetGenericArguments()[0], item.Trim(), roots, where));
                return list;
            }
            float[] v = null;
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
                v = value.Split(',').Select(s => float.Parse(s.Trim(), CultureInfo.InvariantCulture)).Concat(new float[] { 0 }).ToArray();
            if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
            if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
            if (type == typeof(Color)) return new Color(v[0], v[1], v[2], 1);
            if (typeof(Object).IsAssignableFrom(type)) return Reference(type, value, roots, where);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>"@Path/in/Resources" (a prefab), "@Sheet[3]" (a sprite of a sheet) or "/Top" (an object of the same file).</summary>
        static object Reference(Type type, string value, List<GameObject> roots, string where)
        {
            GameObject go = null;
            if (value.StartsWith("@"))
            {
                string path = value.Substring(1);
                int bracket = path.IndexOf('[');
                if (bracket > 0) return LoadAll<Sprite>(path.Substring(0, bracket))[int.Parse(path.Substring(bracket + 1).TrimEnd(']'))];
                go = LoadPrefab(path);
            }
            else if (value.StartsWith("/")) go = roots.FirstOrDefault(r => r.name == value.Substring(1));
            if (go == null) { Note(where + ": nothing found for " + value); return null; }
            if (type.IsAssignableFrom(typeof(GameObject))) return go;
            return go.components.FirstOrDefault(c => type.IsInstanceOfType(c));
        }
    }
}
