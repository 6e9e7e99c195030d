/*
 * Holds one request string with its data, wait time and callback.
 */
using UnityEngine;

public class Command {
	public string request;
	public string data;
	public float waitTime;
	public CommandDelegate callback;
}
