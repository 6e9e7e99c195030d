// Stand-in for the Unity engine (UnityEngine), not rebuilt: GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, asset, persistent, scripted;	// scripted: holds its prefab's registered script (Engine.PrefabScript)
		internal int blank;   // >0: a blank placeholder (what a missing scene or prefab would have held), at this depth

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			objName = name;
			comps.Add(new Transform { go = this });
			asset = Engine.makingAsset;
			if (!asset) Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public bool activeSelf { get { return self; } }
		public bool active { get { return activeInHierarchy; } }
		internal bool activeInHierarchy
		{
			get { return !asset && !dead && self && ((object)transform.p == null || transform.p.go.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			Engine.ActiveChanged(this, was);
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in transform.Tree()) t.go.SetActive(state);
		}

		public T AddComponent<T>() where T : Component { return (T)Engine.Add(this, typeof(T)); }

		public T GetComponent<T>()
		{
			foreach (Component c in comps) if (c is T t && !c.dead) return t;
			// A blank grows what is asked of it, but no second script of the game's own beside its prefab's registered one.
			if (blank > 0 && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract && !(scripted && typeof(MonoBehaviour).IsAssignableFrom(typeof(T)) && typeof(T).Namespace == null))
				return (T)(object)Engine.Add(this, typeof(T));
			return default(T);
		}
		internal T GetComponentInChildren<T>()
		{
			foreach (Transform t in transform.Tree(true))
				foreach (Component c in t.go.comps) if (c is T r && !c.dead) return r;
			return blank > 0 ? GetComponent<T>() : default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			foreach (Transform t in transform.Tree(true))
				foreach (Component c in t.go.comps) if (c is T r && !c.dead) found.Add(r);
			return found.ToArray();
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !c.dead) Engine.Send(c, methodName, value, true);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
