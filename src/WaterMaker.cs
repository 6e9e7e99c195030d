/*
 * A block-grid source tile that takes hits until its count runs out, then frees its cell and
 * destroys itself; RemoveObject frees the cell at once.
 */
using UnityEngine;

public class WaterMaker : MonoBehaviour {
	[System.NonSerialized] public Transform _transform;
	
	public UISprite _sprite;
	
	[System.NonSerialized] public int _count;
	[System.NonSerialized] public int _indexY;
	[System.NonSerialized] public int _indexX;
	
	void Awake() {
		_transform = transform;
	}
	
	void Start() {
		// Depth 1 keeps this sprite under water sprites, which set depth 5.
		_sprite.depth = 1;
	}	
	
	public void OnDestroy() {
		if (ManagerBlock._itemAutoRemoveList)
			ManagerBlock.instanse._listWaterMaker.Remove (this);
	}
	
	public void OnPang() {
		_count--;
		// A count of 1 is cleared by one hit, while a larger count only refreshes the sprite.
		if(_count <= 0) {
			BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 0);
			back._waterMaker = null;
			back._move = true;
			Destroy(this.gameObject);
		}
		else 
			Reflesh();		
	}
	
	public void Reflesh() {
		_sprite.spriteName = "Watermake";
		_sprite.MakePixelPerfect();
	}
	
	public void RemoveObject () {
		BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 0);
		back._waterMaker = null;
		back._move = true;		
		Destroy (this.gameObject);
	}					
	
}
