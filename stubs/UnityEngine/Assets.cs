// Stand-in for Unity's value types, assets, Resources, plain-XML prefabs and PlayerPrefs,
// written from the project's calls. Resources reads the Resources folder beside the built app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color red { get { return new Color(1, 0, 0); } }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    public class Texture2D : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>The size of a PNG from its header; false when the bytes are no PNG.</summary>
        internal bool ReadPng(byte[] png)
        {
            if (png == null || png.Length < 24 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G') return false;
            width = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
            height = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
            return true;
        }
    }

    public static class ImageConversion
    {
        /// <summary>
        /// Unity's LoadImage decodes PNG or JPG pixels into the texture. Here only a PNG header's
        /// width and height are read, and JPG data gives false.
        /// </summary>
        public static bool LoadImage(Texture2D tex, byte[] data)
        {
            return tex.ReadPng(data);
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Rect and pivot are ignored and only the texture's name is copied. Unity builds the
            // sprite from that region of the texture.
            return new Sprite { name = texture.name };
        }
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0,
        NumbersAndPunctuation = 2,
        NumberPad = 4,
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static string folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>.xml/.txt/.bytes as TextAsset, .png as Texture2D, .prefab as a GameObject template; null when no file.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.Name;
            Object asset;
            if (loaded.TryGetValue(key, out asset)) return asset;
            string basePath = Path.Combine(folder, path);
            foreach (string ext in new[] { ".prefab", ".png", ".xml", ".txt", ".bytes" })
            {
                string file = basePath + ext;
                if (!File.Exists(file)) continue;
                if (ext == ".prefab") asset = Prefabs.Template(file);
                else if (ext == ".png")
                {
                    Texture2D tex = new Texture2D(0, 0) { name = Path.GetFileName(path) };
                    tex.ReadPng(File.ReadAllBytes(file));
                    asset = tex;
                }
                else asset = new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
                // A .png file only ever yields a Texture2D here, so asking for a Sprite gives
                // null. Unity returns the sprite of a texture imported as one.
                if (systemTypeInstance.IsInstanceOfType(asset)) break;
                asset = null;
            }
            loaded[key] = asset;
            return asset;
        }
    }

    /// <summary>
    /// Prefabs are plain XML: &lt;GameObject Name="" Components="Text,Button" Active="False" Text=""&gt;
    /// with child GameObject elements.
    /// </summary>
    internal static class Prefabs
    {
        internal static GameObject Template(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            GameObject template = Build(doc.DocumentElement, null);
            template.isTemplate = true;
            Engine.roots.Remove(template);
            return template;
        }

        /// <summary>Builds the tree without running any script; the caller activates it.</summary>
        internal static GameObject Build(XmlElement element, Transform parent)
        {
            GameObject go = new GameObject(element.GetAttribute("Name"), parent == null);
            go.source = element;
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            go.activeSelfFlag = element.GetAttribute("Active") != "False";
            foreach (string typeName in element.GetAttribute("Components").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Component c = (Component)Activator.CreateInstance(FindType(typeName.Trim()));
                c.Attach(go);
                go.components.Add(c);
            }
            if (element.HasAttribute("Text")) go.GetComponent<UI.Text>().text = element.GetAttribute("Text");
            foreach (XmlNode child in element.ChildNodes)
                if (child is XmlElement) Build((XmlElement)child, go.transform);
            return go;
        }

        static Type FindType(string name)
        {
            foreach (var assembly in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Prefabs).Assembly).Assemblies)
                foreach (string ns in new[] { "", "UnityEngine.", "UnityEngine.UI.", "DG.Tweening.", "InterfaceClass." })
                {
                    Type t = assembly.GetType(ns + name);
                    if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
                }
            throw new TypeLoadException("No component class " + name);
        }
    }

    /// <summary>Kept in a file beside Application.persistentDataPath, never inside it.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        static string file { get { return Application.persistentDataPath.TrimEnd('/', '\\') + ".prefs.xml"; } }

        static Dictionary<string, string> Values()
        {
            if (loadedFrom == file) return values;
            loadedFrom = file;
            values.Clear();
            if (File.Exists(file))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                foreach (XmlElement e in doc.DocumentElement.ChildNodes) values[e.GetAttribute("Key")] = e.GetAttribute("Value");
            }
            return values;
        }

        static void Set(string key, string value)
        {
            Values()[key] = value;
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("PlayerPrefs");
            doc.AppendChild(root);
            foreach (var pair in values)
            {
                XmlElement e = doc.CreateElement("Pref");
                e.SetAttribute("Key", pair.Key);
                e.SetAttribute("Value", pair.Value);
                root.AppendChild(e);
            }
            // Every set rewrites the whole file at once. Unity's PlayerPrefs keeps changes in
            // memory until Save is called or the app quits.
            doc.Save(file);
        }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }

        public static string GetString(string key)
        {
            string value;
            return Values().TryGetValue(key, out value) ? value : string.Empty;
        }

        public static int GetInt(string key)
        {
            int value;
            return int.TryParse(GetString(key), out value) ? value : 0;
        }
    }
}
