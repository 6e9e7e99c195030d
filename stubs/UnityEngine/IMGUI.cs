// Stand-in for the Unity engine (UnityEngine), not rebuilt: the immediate-mode GUI (GUI, GUILayout) and the physics ray.
// The engine sends OnGUI once a frame; nothing is drawn. A control answers what the host's GUIInput holds for that
// frame, as a click or a keystroke would: the button (or Toolbar, SelectionGrid entry) of that text pressed, the n-th
// text field drawn typed into, the toggle of that text set. The physics ray meets box colliders only, as boxes on the
// world axes.
namespace UnityEngine
{
	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
		public Vector3 origin { get; }
		public Vector3 direction { get; }
	}
	public struct RaycastHit
	{
		internal Collider hit;
		public Collider collider { get { return hit; } }
	}
	public static class Physics
	{
		// The nearest active box collider the ray enters within maxDistance (boxes aligned with the world axes).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (GameObject g in Engine.objects)
				if (!g.dead && g.activeInHierarchy)
					foreach (Component c in g.comps)
					{
						float t;
						if (c is BoxCollider box && box.enabled && Enters(ray, box, out t) && t <= best) { best = t; hitInfo.hit = box; }
					}
			return (object)hitInfo.hit != null;
		}

		static bool Enters(Ray ray, BoxCollider box, out float near)
		{
			Vector3 half = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f, c = box.transform.position;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { c.x - Mathf.Abs(half.x), c.y - Mathf.Abs(half.y), c.z - Mathf.Abs(half.z) };
			float[] hi = { c.x + Mathf.Abs(half.x), c.y + Mathf.Abs(half.y), c.z + Mathf.Abs(half.z) };
			near = 0;
			float far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(a, b));
				far = Mathf.Min(far, Mathf.Max(a, b));
			}
			return near <= far;
		}
	}

	// Host API: the start's GUI lines. Each is armed for one frame's GUI pass and taken by the first control that answers it.
	public static class GUIInput
	{
		public static string press;	// a button's text, or an entry of a Toolbar or SelectionGrid
		public static string toggle;	// a toggle's text, set to toggleOn
		public static bool toggleOn;
		public static int field;	// the n-th text field drawn in the pass (from 1) gets text
		public static string text;
		public static string taken;	// what the pass took, for the start to print (null: nothing answered)
		internal static int fields;

		internal static bool Press(string label)
		{
			if (press == null || press != label) return false;
			press = null;
			taken = "pressed " + label;
			return true;
		}
		internal static int Choose(int selected, string[] texts)
		{
			int i = press == null ? -1 : System.Array.IndexOf(texts, press);
			return i >= 0 && Press(press) ? i : selected;
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static Color backgroundColor { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static bool Button(Rect position, string text) { return GUIInput.Press(text); }
		public static void Label(Rect position, string text) { }
		public static string TextField(Rect position, string text)
		{
			if (++GUIInput.fields != GUIInput.field || GUIInput.text == null) return text;
			string typed = GUIInput.text;
			GUIInput.text = null;
			GUIInput.taken = "field " + GUIInput.fields + ": " + text + " -> " + typed;
			return typed;
		}
		public static bool Toggle(Rect position, bool value, string text)
		{
			if (GUIInput.toggle == null || GUIInput.toggle != text) return value;
			GUIInput.toggle = null;
			GUIInput.taken = "toggle " + text + " " + (GUIInput.toggleOn ? "on" : "off");
			return GUIInput.toggleOn;
		}
		public static int Toolbar(Rect position, int selected, string[] texts) { return GUIInput.Choose(selected, texts); }
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return GUIInput.Choose(selected, texts); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { func(id); return clientRect; }
	}
	public class GUIContent
	{
		public string text { get; set; }
	}
	public sealed class GUILayoutOption { }
	public static class GUILayout
	{
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUIInput.Press(text); }
		public static void Label(string text, params GUILayoutOption[] options) { }
	}
}
