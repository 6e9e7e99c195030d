/*
 * Shows a network-wait indicator shared by all callers through a reference count. The first
 * AddNetworkBony spawns the prefab and sets the delay. Each RemoveNetworkBony lowers the count,
 * and at zero the one instance is destroyed. The spawned object's coroutine stays nearly invisible
 * for the delay, then fades in and cycles its frames until destroyed.
 */
using UnityEngine;
using System.Collections;

public class NetworkBony : MonoBehaviour
{
	public static NetworkBony instance;
	public static float _waitTimer = 0.5f;
	
	public UITexture _texture;
	public Texture[] frame;
	public UIPanel _panel;
	
	private static int makeCount = 0;
	
	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	IEnumerator Start ()
	{
		// Alpha stays near zero through the wait, so an indicator removed within _waitTimer
		// seconds never becomes visible.
		_panel.alpha = 0.01f;
		
		float timer = 0.0f;
		while (true)
		{
			timer += Time.deltaTime;
			
			if (_waitTimer < timer)
			{break;}
			
			yield return null;
		}

		float frameTimer = 0.0f;
		float alphaTimer = 0.0f;
		
		int count = 0;
		while (true)
		{
			frameTimer += Time.deltaTime;
			// The tripled rate reaches full alpha about a third of a second after the wait ends.
			alphaTimer += Time.deltaTime * 3.0f;
			
			if (alphaTimer > 1.0f)
			{alphaTimer = 1.0f;}
			
			_panel.alpha = alphaTimer;
			
			if (frameTimer >= 0.1f)
			{
				frameTimer -= 0.1f;
				
				++count;
				
				// The counter is incremented first, so frames run 1, 2, 0, 1 and so on; frame
				// needs at least three entries.
				_texture.mainTexture = frame[count % 3];			
				_texture.MakePixelPerfect();
			}

			yield return null;
		}
	}
	
	public static void AddNetworkBony(float in_waitUiWaitTime = 0.5f)
	{
		if (makeCount == 0)
		{
			GameObject prefab = Resources.Load("Prefab/Network Root") as GameObject;
			Instantiate(prefab);
		
			// Only the first request's wait time counts, and Start reads it after Instantiate has
			// returned.
			_waitTimer = in_waitUiWaitTime;
		}
		
		++makeCount;
	}
	
	public static void RemoveNetworkBony()
	{
		--makeCount;
		
		// Clamped so extra remove calls cannot push the count negative, which would stop the next
		// add from spawning.
		if (makeCount <= 0)
		{makeCount = 0;}
		
		if (makeCount <= 0)
		{
			if (instance != null)
			{
				Destroy(instance.gameObject);
				instance = null;
			}
		}
	}

}
