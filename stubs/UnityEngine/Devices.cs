// Stand-in for the Unity engine (UnityEngine), not rebuilt: the devices (sound, camera, touch, screen, particles):
// plain and silent, fields that hold values and methods that do nothing or answer defaults; the touch screen holds the
// host's one finger.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float time { get; set; }
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class Animation : Behaviour
	{
		public bool Play(string animation) { return true; }
		public AnimationState PlayQueued(string animation) { return new AnimationState(); }
		public void Stop() { }
	}
	public class AnimationState { }

	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; }
		public float orthographicSize { get; set; } = 1;
		public float nearClipPlane { get { return 0.3f; } }
		public float farClipPlane { get { return 1000f; } }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (!go.dead && go.activeInHierarchy)
						foreach (Component c in go.comps) if (c is Camera cam && cam.enabled) return cam;
				return null;
			}
		}
		// An orthographic view along the camera's z: the ray leaves the screen point's world place on the near plane.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = ScreenToWorldPoint(position);
			return new Ray(new Vector3(p.x, p.y, transform.position.z + nearClipPlane), Vector3.forward);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; }
	}
	public class Collider2D : Behaviour { }

	public class Renderer : Component
	{
		Material mat;
		public Material material { get { return mat = mat ?? new Material(); } }
		public Material sharedMaterial { get { return material; } }
		public int sortingOrder { get; set; }
	}

	public class ParticleSystem : Component
	{
		public bool IsAlive() { return false; }
		public bool IsAlive(bool withChildren) { return false; }
		public void Stop() { }
	}

	public class Rigidbody2D : Component
	{
		public void AddForce(Vector2 force) { }
	}

	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public enum KeyCode { UpArrow = 273, RightArrow = 275, LeftArrow = 276, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		internal TouchPhase set;
		internal Vector2 at;
		public int fingerId { get { return 0; } }
		public TouchPhase phase { get { return set; } }
		public Vector2 position { get { return at; } }
	}

	// One finger at most, which the host puts down, moves and lifts (UICamera.Touch). In the frame it is given its phase
	// is Began, Moved or Ended, then Stationary until it moves again; after the Ended frame there is no touch. As on a
	// phone, the first finger is also the mouse: its position, and the "Fire1" button, held from Began until it lifts.
	// No keys.
	public static class Input
	{
		static Touch finger;
		static int given = -1;	// the frame the finger was last given, -1: none yet

		internal static void Put(Vector2 position, TouchPhase phase) { finger.at = position; finger.set = phase; given = Time.frames; }
		internal static void Reset() { finger = new Touch(); given = -1; }
		static bool Now(string buttonName, TouchPhase phase) { return buttonName == "Fire1" && given == Time.frames && finger.set == phase; }

		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && touchCount > 0 && GetTouch(0).phase != TouchPhase.Ended; }
		public static bool GetButtonDown(string buttonName) { return Now(buttonName, TouchPhase.Began); }
		public static bool GetButtonUp(string buttonName) { return Now(buttonName, TouchPhase.Ended); }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static Touch GetTouch(int index)
		{
			Touch t = finger;
			if (given != Time.frames) t.set = TouchPhase.Stationary;
			return t;
		}
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static Vector3 mousePosition { get { return finger.at; } }
		public static int touchCount { get { return given < 0 || finger.set == TouchPhase.Ended && given != Time.frames ? 0 : 1; } }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class LayerMask
	{
		static readonly List<string> names = new List<string> { "Default" };
		// Each layer name gets a number of its own (Default is 0, the others from 8 on, as user layers are).
		public static int NameToLayer(string layerName)
		{
			if (!names.Contains(layerName)) names.Add(layerName);
			int i = names.IndexOf(layerName);
			return i == 0 ? 0 : i + 7;
		}
	}

	public struct NetworkPlayer
	{
		public string ipAddress { get { return "127.0.0.1"; } }
	}
	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Host"; } }
		public static string deviceName { get { return System.Environment.MachineName; } }
		public static string deviceUniqueIdentifier { get { return "host-device-0001"; } }
	}
}
