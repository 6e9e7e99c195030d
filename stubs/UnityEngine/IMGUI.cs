// Stand-in for the Unity engine (UnityEngine), not rebuilt: the immediate-mode GUI (GUI, GUILayout) and the physics ray.
namespace UnityEngine
{
	public struct Ray { }
	public struct RaycastHit
	{
		public Collider collider { get { return null; } }
	}
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static Color backgroundColor { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
		public static string TextField(Rect position, string text) { return text; }
		public static bool Toggle(Rect position, bool value, string text) { return value; }
		public static int Toolbar(Rect position, int selected, string[] texts) { return selected; }
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return selected; }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return clientRect; }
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
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
	}
}
