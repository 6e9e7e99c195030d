/*
 * Starts an endless iTween ping-pong quarter turn about x.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour {
	void Start () {
		iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
	}
}
