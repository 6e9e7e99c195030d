// Stand-in for the Unity engine (UnityEngine), not rebuilt: Resources and the asset types (TextAsset, Texture, AudioClip, Material).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Reads the Resources folder shipped beside the program: a .txt/.xml/.json/.bytes file is a TextAsset. Anything else
	// is missing art: a blank placeholder (a prefab GameObject carrying the game's component of the same name, or the one
	// registered with Engine.PrefabScript, if any, or a blank object of the asked type).
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, KeyValuePair<Type, int>> scripts = new Dictionary<string, KeyValuePair<Type, int>>();	// Engine.PrefabScript
		static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes" };

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance;
			Object o;
			if (!cache.TryGetValue(key, out o) || (object)o != null && o.dead) cache[key] = o = Find(path, systemTypeInstance);
			return o;
		}
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }

		static Object Find(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == null || type == typeof(TextAsset) || type == typeof(Object))
			{
				foreach (string ext in textExtensions)
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file)) return new TextAsset { data = File.ReadAllBytes(file), objName = name };
				}
				if (type == typeof(TextAsset)) return null;
			}
			if (type != null && type != typeof(Object) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
				return Engine.BlankFor(type, name, null, 1);
			Engine.makingAsset = true;
			GameObject g = new GameObject(name) { blank = 1 };
			Engine.makingAsset = false;
			KeyValuePair<Type, int> script;
			Type t = scripts.TryGetValue(path, out script) ? script.Key : typeof(Object).Assembly.GetType(name, false, true);	// Resources paths ignore case
			GameObject holder = g;
			for (int i = 0; i < script.Value; i++) holder = Engine.Blank(name, holder.transform, 1);
			if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters) Engine.Add(holder, t);
			holder.scripted = script.Key != null;
			if (type == null || !typeof(Component).IsAssignableFrom(type)) return g;
			foreach (Component c in g.comps) if (type.IsInstanceOfType(c)) return c;
			return type.IsAbstract ? null : Engine.Add(g, type);
		}
	}

	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public class Texture : Object
	{
		internal int w, h;
		public FilterMode filterMode { get; set; }
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		byte[] image;
		internal Texture2D() { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; }
		// PNG and JPEG are taken (a PNG's size is read from its header); anything else gives Unity's 8x8 "?" texture and false.
		public bool LoadImage(byte[] data)
		{
			bool png = data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			bool jpg = data != null && data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8;
			if (!png && !jpg) { w = h = 8; image = null; return false; }
			image = data;
			if (png) { w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19]; h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]; }
			return true;
		}
		public byte[] EncodeToPNG() { return image ?? new byte[0]; }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureFormat { ARGB32 = 5 }

	public class AudioClip : Object
	{
		public AudioClip() { }
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset { get; set; }
		public int renderQueue { get; set; }
	}
}
