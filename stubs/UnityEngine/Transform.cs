// Stand-in for the Unity engine (UnityEngine), not rebuilt: Transform (the object tree, local and world placement).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform p;
		internal readonly List<Transform> kids = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { set { lr = Quaternion.Euler(value); } }

		internal Vector3 lossyScale { get { return (object)p == null ? ls : Vector3.Scale(p.lossyScale, ls); } }
		public Vector3 position
		{
			get { return (object)p == null ? lp : p.position + Quaternion.Apply(p.rotation, Vector3.Scale(p.lossyScale, lp)); }
			set { lp = (object)p == null ? value : Vector3.Unscale(Quaternion.Apply(Quaternion.Inverse(p.rotation), value - p.position), p.lossyScale); }
		}
		public Quaternion rotation
		{
			get { return (object)p == null ? lr : Quaternion.Mul(p.rotation, lr); }
			set { lr = (object)p == null ? value : Quaternion.Mul(Quaternion.Inverse(p.rotation), value); }
		}
		public Vector3 right { get { return Quaternion.Apply(rotation, Vector3.right); } }

		public void Rotate(Vector3 eulerAngles) { lr = Quaternion.Mul(lr, Quaternion.Euler(eulerAngles)); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { lr = Quaternion.Mul(lr, Quaternion.Euler(xAngle, yAngle, zAngle)); }

		// Setting the parent keeps the world placement, as in Unity.
		public Transform parent
		{
			get { return p; }
			set
			{
				if ((object)value == (object)p) return;
				Vector3 wp = position, ws = lossyScale;
				Quaternion wr = rotation;
				bool was = go.activeInHierarchy;
				Attach(value);
				position = wp;
				rotation = wr;
				ls = (object)p == null ? ws : Vector3.Unscale(ws, p.lossyScale);
				Engine.ActiveChanged(go, was);
			}
		}
		internal void Attach(Transform np)
		{
			if ((object)p != null) p.kids.Remove(this);
			p = np;
			if ((object)np != null) np.kids.Add(this);
		}
		internal Transform Root { get { return (object)p == null ? this : p.Root; } }

		public int childCount { get { return kids.Count; } }
		// On a blank placeholder a missing child (what the prefab held) is made blank, as in FindChild.
		public Transform GetChild(int index)
		{
			while (index >= kids.Count && go.blank > 0) Engine.Blank("child" + kids.Count, this, go.blank + 1);
			return kids[index];
		}

		// A name or a path "a/b". On a blank placeholder a missing child is made blank.
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform k in t.kids) if (k.go.objName == part) { next = k; break; }
				if ((object)next == null && t.go.blank > 0) next = Engine.Blank(part, t, t.go.blank + 1).transform;
				if ((object)next == null) return null;
				t = next;
			}
			return t;
		}

		// This transform and all below it, parents first; activeOnly leaves out objects switched off (checkSelf: this one too).
		internal List<Transform> Tree(bool activeOnly = false, bool checkSelf = true, List<Transform> into = null)
		{
			into = into ?? new List<Transform>();
			if (activeOnly && checkSelf && !go.self) return into;
			into.Add(this);
			foreach (Transform k in kids) k.Tree(activeOnly, true, into);
			return into;
		}
	}
}
