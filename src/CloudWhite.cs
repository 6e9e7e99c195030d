/*
 * White cloud cover on a grid cell. OnInc grows its count toward _max_count and reports true when
 * the count reaches it. OnPang clears the cell's reference, destroys the cloud and returns its
 * score. Setting count also refreshes the sprite.
 */
using UnityEngine;

public class CloudWhite : MonoBehaviour {

	[System.NonSerialized]
	public Transform _transform;
	public UISprite _sprite;
	
	[System.NonSerialized]
	private int _count = 0;
	[System.NonSerialized]
	public int _indexX;
	[System.NonSerialized]
	public int _indexY;
	[System.NonSerialized]
	public int _max_count = 4;
	
	public int count
	{
		set { _count = value; Reflesh(); }
		get { return _count; }
	}
	
	void Awake() {
		_transform = transform;
	}
	
	void Start() {
		// Its depth follows the row index, so clouds in lower rows draw above those in higher
		// rows.
		_sprite.depth = _indexY + 6;
	}

	public void OnDestroy() {
		if (ManagerBlock._itemAutoRemoveList) {
			ManagerBlock.instanse._listCloudWhite.Remove(this);
		}
	}
	
	public int OnPang(int i = 1) {
	
		Global.AudioPlay(Global._instanse._audioCloudWhite, AudioPriority.eSideEffect);
		
		BlockBackData d = ManagerBlock.GetBlockBack(_indexX,_indexY);
		d._cloudWhite = null;
		Destroy(gameObject);
		return ManagerBlock.instanse._scoreCloudWhite;
	}
	
	public bool OnInc(int i = 1) {
		_count++;
		// With the default max of 4, going from 3 to 4 returns true before Reflesh, so the last
		// sprite shown is "Cloud_white03".
		if (_count >= _max_count) {
			return true;
		}
		Reflesh();
		return false;
	}
	
	public void Reflesh() {
		_sprite.spriteName = "Cloud_white0" + _count.ToString();
		_sprite.MakePixelPerfect();
	}

	/// <summary>
	/// Frees the cell and destroys the cloud without sound or score.
	/// </summary>
	public void RemoveObject() {
		BlockBackData d = ManagerBlock.GetBlockBack(_indexX,_indexY);
		d._cloudWhite = null;
		Destroy(gameObject);
	}
}
