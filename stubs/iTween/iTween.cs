// Stand-in for iTween (outside Unity script, not rebuilt): the calls the game makes, each reaching its end at once (no easing, no loop).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInBack, easeOutBack }

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	// "scale": the end scale (local and world scale are the same here).
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		if (args.Contains("scale")) target.transform.localScale = (Vector3)args["scale"];
	}

	// "x"/"y"/"z": the distance to move.
	public static void MoveBy(GameObject target, Hashtable args)
	{
		target.transform.localPosition += new Vector3(Get(args, "x"), Get(args, "y"), Get(args, "z"));
	}

	// "x"/"y"/"z": full turns.
	public static void RotateBy(GameObject target, Hashtable args)
	{
		target.transform.Rotate(Get(args, "x") * 360f, Get(args, "y") * 360f, Get(args, "z") * 360f);
	}

	static float Get(Hashtable args, string key)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : 0f;
	}
}
