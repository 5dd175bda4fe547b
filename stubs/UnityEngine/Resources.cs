// Stand-in for the Unity engine (UnityEngine): Resources.Load from the Resources folder copied beside
// the assemblies, and the prefab files' plain text form (README.md describes it). Art and sound are
// placeholder files: any file of the asked name gives a Sprite, Texture or AudioClip of that name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        internal static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((type, path), out Object found)) return found;
            string full = Path.Combine(root, path);
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name).ToArray();
            string Pick(params string[] extensions) { return files.FirstOrDefault(f => extensions.Contains(Path.GetExtension(f))); }
            Object asset = null;
            if (type == typeof(TextAsset))
            {
                // Only .json and .txt files become a TextAsset here. Unity also reads .bytes,
                // .xml, .csv and other text extensions as TextAssets.
                string file = Pick(".json", ".txt");
                if (file != null) asset = new TextAsset { name = name, text = File.ReadAllText(file) };
            }
            else if (type == typeof(GameObject))
            {
                string file = Pick(".prefab");
                if (file != null) asset = Prefab.Read(name, File.ReadAllLines(file));
            }
            else if (files.Length > 0)
            {
                asset = (Object)Activator.CreateInstance(type);
                asset.name = name;
            }
            if (asset != null) loaded[(type, path)] = asset;
            return asset;
        }
    }

    // A prefab file: a line an object, indented two spaces under its parent:
    //   name [#Tag] [inactive] [p=x,y,z] [r=x,y,z] [s=x,y,z] [: Component Component(field=value;...)]
    // p, r and s are the local position, rotation (Euler angles) and scale.
    internal static class Prefab
    {
        internal class Node
        {
            public string name, tag = "Untagged";
            public bool active = true;
            public Vector3 position = Vector3.zero, rotation = Vector3.zero, scale = Vector3.one;
            public List<(Type type, string[] fields)> components = new List<(Type, string[])>();
            public List<Node> children = new List<Node>();
        }

        internal static GameObject Read(string name, string[] lines)
        {
            List<Node> stack = new List<Node>();
            foreach (string line in lines.Where(l => l.Trim().Length > 0))
            {
                int depth = (line.Length - line.TrimStart().Length) / 2;
                string[] parts = line.Trim().Split(" : ", 2);
                string[] words = parts[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Node node = new Node { name = words[0] };
                foreach (string w in words.Skip(1))
                {
                    if (w.StartsWith("#")) node.tag = w.Substring(1);
                    else if (w == "inactive") node.active = false;
                    else if (w.StartsWith("p=")) node.position = Vector(w.Substring(2));
                    else if (w.StartsWith("r=")) node.rotation = Vector(w.Substring(2));
                    else if (w.StartsWith("s=")) node.scale = Vector(w.Substring(2));
                    else throw new FormatException("prefab " + name + ": " + line);
                }
                if (parts.Length > 1)
                {
                    foreach (string c in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    {
                        int open = c.IndexOf('(');
                        string typeName = open < 0 ? c : c.Substring(0, open);
                        string[] fields = open < 0 ? new string[0] : c.Substring(open + 1, c.Length - open - 2).Split(';');
                        node.components.Add((FindType(typeName), fields));
                    }
                }
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth > 0) stack[depth - 1].children.Add(node);
                stack.Add(node);
            }
            return new GameObject(name, true) { prefab = stack[0] };
        }

        static Vector3 Vector(string s)
        {
            float[] v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
        }

        static Type FindType(string name)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
            return type ?? throw new TypeLoadException("no component named " + name);
        }

        // Builds the whole copy first, then wakes it, as Unity's Instantiate does.
        internal static GameObject Instantiate(GameObject original)
        {
            GameObject copy = Build(original.prefab, null);
            copy.name = original.name + "(Clone)";
            foreach (GameObject go in Engine.AllObjects().Where(g => g.transform.root == copy.transform).ToList())
            {
                foreach (Component c in go.components) SetFields(c, go.prefab);
            }
            copy.active = original.prefab.active;
            Engine.Awaken(copy);
            return copy;
        }

        static GameObject Build(Node node, Transform parent)
        {
            // The copy stays inactive until it is whole.
            GameObject go = new GameObject(node.name) { tag = node.tag, active = parent != null && node.active, prefab = node };
            if (parent != null) go.transform.SetParent(parent);
            go.transform.localPosition = node.position;
            go.transform.localRotation = Quaternion.Euler(node.rotation.x, node.rotation.y, node.rotation.z);
            go.transform.localScale = node.scale;
            foreach (var c in node.components)
            {
                if (!typeof(Transform).IsAssignableFrom(c.type)) go.Attach((Component)Activator.CreateInstance(c.type));
            }
            foreach (Node child in node.children) Build(child, go.transform);
            return go;
        }

        static void SetFields(Component c, Node node)
        {
            string[] fields = node.components.FirstOrDefault(n => n.type.IsInstanceOfType(c)).fields ?? new string[0];
            foreach (string f in fields)
            {
                string[] kv = f.Split('=', 2);
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo field = c.GetType().GetField(kv[0], all);
                PropertyInfo property = c.GetType().GetProperty(kv[0], all);
                Type type = field?.FieldType ?? property.PropertyType;
                object value = kv.Length == 1 ? true
                    : type == typeof(Vector3) ? Vector(kv[1])
                    : type == typeof(Vector2) ? (object)new Vector2(Vector(kv[1]).x, Vector(kv[1]).y)
                    : typeof(Object).IsAssignableFrom(type) ? Resources.Load(kv[1], type)
                    : type.IsEnum ? Enum.Parse(type, kv[1])
                    : Convert.ChangeType(kv[1], type, CultureInfo.InvariantCulture);
                if (field != null) field.SetValue(c, value);
                else property.SetValue(c, value);
            }
        }
    }
}
