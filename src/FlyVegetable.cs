/*
 * Flies the object from _startPos to _endPos, then calls AnimalLevelUp on WindowAnimalLevelUp,
 * removes itself from that window's _flyList and destroys its GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlyVegetable : MonoBehaviour
{
	public UISprite _sprite;
	[System.NonSerialized]
	public Transform _transform;

	public Vector3 _startPos;
	public Vector3 _endPos;

	private float timer;

	void Awake(){_transform = transform;}
	
	IEnumerator Start ()
	{
		_transform.position = _startPos;
		yield return null;
		
		// Timer reaches 1 after 0.4 of accumulated Global._deltaTime (1 / 2.5).
		float speed = 2.5f;
		
		while(true)
		{
			timer += Global._deltaTime*speed;
			
			if(timer>=1)
			{
				timer = 1;
			}
	
			_transform.position = Vector3.Lerp(_startPos,_endPos,timer);
		
			yield return null;
			
			// This check comes after the yield, so the object is drawn at _endPos for one frame
			// before finishing.
			if(timer==1)break;
		}
		
		yield return null;
		
		if(WindowAnimalLevelUp._instance!=null)WindowAnimalLevelUp._instance.AnimalLevelUp();
		WindowAnimalLevelUp._instance._flyList.Remove(this);
		Destroy(gameObject);
		
		yield return null;
	}	
}
