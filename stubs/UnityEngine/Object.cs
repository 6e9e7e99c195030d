// Stand-in for the Unity engine (UnityEngine), not rebuilt: Object, Component, Behaviour and MonoBehaviour.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool dead;
		internal string objName = "";

		// A component's name is its GameObject's name, as in Unity.
		Object Named { get { Component c = this as Component; return (object)c != null && (object)c.go != null ? c.go : this; } }
		public string name { get { return Named.objName; } set { Named.objName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null) return (object)b == null || b.dead;
			if ((object)b == null) return a.dead;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return (object)o != null && !o.dead; }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && dead; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// A component prints its own objName, which stays empty unless set directly, not its
		/// GameObject's name as Unity's ToString shows (for example "Main Camera
		/// (UnityEngine.Camera)").
		/// </summary>
		public override string ToString() { return objName + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void DestroyObject(Object obj) { Engine.Destroy(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj, allowDestroyingAssets); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.go;
			if ((object)go != null) go.transform.Root.go.persistent = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects)
				if (!go.dead && go.activeInHierarchy)
					foreach (Component c in go.comps)
						if (c is T t) return t;
			return null;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Copy(original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = (T)Engine.Copy(original);
			Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
			if ((object)t != null) { t.position = position; t.rotation = rotation; }
			return copy;
		}
		internal Object Clone() { return (Object)MemberwiseClone(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transform; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if ((object)mb != null && mb.awoken && !Engine.building && go != null && go.activeInHierarchy)
					Engine.Send(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { Coroutine co = Engine.StartCoroutine(this, Engine.Call(this, methodName, null, false) as IEnumerator); if (co != null) co.method = methodName; return co; }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, at = Time.time + time }); }
	}
}
