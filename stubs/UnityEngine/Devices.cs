// Stand-in for the Unity engine (UnityEngine), not rebuilt: the devices (sound, camera, touch, screen, particles):
// plain and silent, fields that hold values and methods that do nothing or answer defaults.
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
		public int fingerId { get { return 0; } }
		public TouchPhase phase { get { return TouchPhase.Began; } }
		public Vector2 position { get { return Vector2.zero; } }
	}

	// No touches, no keys, no buttons.
	public static class Input
	{
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static Touch GetTouch(int index) { return new Touch(); }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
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
