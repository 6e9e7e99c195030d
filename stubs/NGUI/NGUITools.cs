// Stand-in for NGUI (outside library, not rebuilt): NGUITools, UICamera (with this build's input lock counter, and the
// touches it hands on) and EventDelegate.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class NGUITools
{
	// The prefab is instantiated under the parent at its origin, unrotated, unit scale, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		SetChildLayer(go.transform, layer);
	}

	public static void SetChildLayer(Transform t, int layer)
	{
		for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static void MarkParentAsChanged(GameObject go) { }

	// Files under Application.persistentDataPath.
	public static byte[] Load(string fileName)
	{
		string path = Path.Combine(Application.persistentDataPath, fileName);
		return File.Exists(path) ? File.ReadAllBytes(path) : null;
	}

	public static bool Save(string fileName, byte[] bytes)
	{
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, fileName), bytes);
		return true;
	}
}

public class UICamera : MonoBehaviour
{
	public static Vector3 lastWorldPosition;
	static int mInputLocks;

	public static void LockInput() { mInputLocks++; }
	public static void UnlockInput() { if (mInputLocks > 0) mInputLocks--; }
	public static void ResetLockInput() { mInputLocks = 0; }

	// The host's finger, handed on as UICamera hands on a touch: to the object under it OnPress(true) when it lands,
	// OnDrag(the move) when it moves, OnPress(false) when it lifts. Input holds the same touch for the frame.
	public static void Touch(GameObject under, Vector2 position, TouchPhase phase)
	{
		Vector3 delta = (Vector3)position - Input.mousePosition;
		Input.Put(position, phase);
		if (phase == TouchPhase.Began || phase == TouchPhase.Ended)
			under.SendMessage("OnPress", phase == TouchPhase.Began, SendMessageOptions.DontRequireReceiver);
		else if (phase == TouchPhase.Moved)
			under.SendMessage("OnDrag", (Vector2)delta, SendMessageOptions.DontRequireReceiver);
	}
}

public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	// A method of the target by name, public or not.
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	internal EventDelegate(Callback call) { mCallback = call; }

	void Execute()
	{
		if (mCallback == null && mTarget != null)
			mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mMethodName);
		if (mCallback != null) mCallback();
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}
