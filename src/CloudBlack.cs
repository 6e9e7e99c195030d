/*
 * Black cloud cover on a grid cell. OnInc grows its count and reports true once _max_count is
 * reached. OnPang clears the cell's reference, destroys the cloud and returns its score. Setting
 * count also refreshes the sprite.
 */
using UnityEngine;

public class CloudBlack : MonoBehaviour {

	[System.NonSerialized]
	public Transform _transform;
	public UISprite _sprite;
	
	[System.NonSerialized]
	private int _count = 0;
	[System.NonSerialized]
	public int _indexY;
	[System.NonSerialized]
	public int _indexX;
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
		// Depth is fixed at 11 here, whereas the white cloud derives its depth from the row.
		_sprite.depth = 11;
	}
	
	public void OnDestroy() {
		if (ManagerBlock._itemAutoRemoveList) {
			ManagerBlock.instanse._listCloudBlack.Remove(this);
		}
	}

	public int OnPang(int i = 1) {
	
		Global.AudioPlay(Global._instanse._audioCloudBlack, AudioPriority.eSideEffect);

		BlockBackData d = ManagerBlock.GetBlockBack(_indexX,_indexY);
		d._cloudBlack = null;
		Destroy(gameObject);
		return ManagerBlock.instanse._scoreCloudBlack;
	}
	
	public bool OnInc(int i = 1) {
		_count++;
		// With the default max of 4, going from 3 to 4 returns true without refreshing, so the
		// sprite stays on "Cloud_black03" and the caller decides what happens next.
		if (_count >= _max_count) {
			return true;
		}
		Reflesh();
		return false;
	}
	
	public void Reflesh() {
		_sprite.spriteName = "Cloud_black0" + _count.ToString();
		_sprite.MakePixelPerfect();
	}

	/// <summary>
	/// Same cell clearing as OnPang, but with no sound and no score.
	/// </summary>
	public void RemoveObject() {
		BlockBackData d = ManagerBlock.GetBlockBack(_indexX,_indexY);
		d._cloudBlack = null;
		Destroy(gameObject);
	}
}
