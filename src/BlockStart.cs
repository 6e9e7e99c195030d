/*
 * Stores a start block type, as a field and a property.
 */
using UnityEngine;

public class BlockStart : MonoBehaviour {
	
	public int startBlockType
	{
		set{ _startBlockType = value; }
		get { return _startBlockType; }
	}
	
	public UISprite _sprite;
	
	public int _startBlockType;
}
