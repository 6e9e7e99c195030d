/*
 * Models a water tile on the block grid that takes several hits to clear, can slide in from a
 * neighbouring cell when spawned, and frees its grid cell when gone. The creator sets type,
 * indices and count between Awake and Start, and Start reads type to pick the slide direction.
 * OnPang counts hits and either refreshes the sprite through ManagerBlock or runs the
 * shrink-and-remove coroutine. RemoveObject does the same grid cleanup at once, without the
 * animation.
 */
using UnityEngine;
using System.Collections;

public class Water : MonoBehaviour {
	[System.NonSerialized] public Transform _transform;
	
	public EnvironmentSprite _sprite;
	
	public int _type;
	public int _subType;
	[System.NonSerialized] public int _count;
	[System.NonSerialized] public int _indexY;
	[System.NonSerialized] public int _indexX;
	[System.NonSerialized] public int _uniqueIndex = -1;
	[System.NonSerialized] public bool _pang;
	
	public bool inc;
	
	void Awake() {
		_transform = transform;		
		// Awake resets type to 0, but a value set after instantiation survives because Start runs
		// later.
		_type = 0;
		_subType = 0;
		_sprite.spriteName = "water0-0";
	}
	
	float offset02;
	float offset = 48f;
	IEnumerator Start() {
		if (inc) {
			_sprite.depth = 5;
			float timer = 0;
			
			Vector3 endPos = _sprite.cachedTransform.localPosition;
			Vector3 startPos = _sprite.cachedTransform.localPosition;
			// Type picks where the slide starts, 48 units from the cell: 1 or 11 start above, 3
			// up-right and 12 down-left. Type 0 and any unlisted type start in place.
			switch (type) {
				case 0:
					break;
				case 1:
			    case 11:
					startPos = _sprite.cachedTransform.localPosition + new Vector3 (0, 1) * offset;
					break;
				case 2:
			    case 7:
					startPos = _sprite.cachedTransform.localPosition + new Vector3 (1, 0) * offset;
					break;
				case 4:
			    case 14:
					startPos = _sprite.cachedTransform.localPosition + new Vector3 (0, -1) * offset;
					break;
				case 8:
			    case 13:
					startPos = _sprite.cachedTransform.localPosition + new Vector3 (-1, 0) * offset;
					break;
				case 12:
					startPos = _sprite.cachedTransform.localPosition + new Vector3 (-1, -1) * offset;
					break;
				case 9:
					startPos = _sprite.cachedTransform.localPosition + new Vector3 (-1, 1) * offset;
					break;
				case 6:
					startPos = _sprite.cachedTransform.localPosition + new Vector3 (1, -1) * offset;
					break;
				case 3:
					startPos = _sprite.cachedTransform.localPosition + new Vector3 (1, 1) * offset;
					break;
			}
			
			while(true) {
				// Because of the factor of 4, the slide finishes once the summed Global._deltaTime
				// passes 0.25.
				timer += Global._deltaTime * 4;
				
				float ratio = Mathf.Sin(timer * Global.PI90);
				
				// When the slide finishes, the tile snaps to its cell position and takes the full
				// 78 by 78 size before MakePixelPerfect.
				if(timer > 1) {
					_transform.localPosition = ManagerBlock.GetPosByIndex (_indexX, _indexY);
					_sprite.width = 78;
					_sprite.height = 78;
					_sprite.MakePixelPerfect ();
					break;
				}
				
				_sprite.cachedTransform.localPosition = Vector3.Lerp (startPos, endPos, ratio);
				// Vertical slides grow only the height and horizontal ones only the width;
				// diagonal and other types grow both, from offset02 toward 78.
				switch (type) {
				    case 1:
				    case 4:
				    case 11:
				    case 14:
					_sprite.height = (int)Mathf.Lerp(offset02, 78, ratio);
						break;
					case 2:
					case 7:
				    case 8:
				    case 13:
						_sprite.width = (int)Mathf.Lerp(offset02, 78, ratio);
						break;
					default:
						_sprite.width = (int)Mathf.Lerp(offset02, 78, ratio);
						_sprite.height = (int)Mathf.Lerp(offset02, 78, ratio);
						break;
				}
				yield return null;
			}
		}
		yield return null;

	}

	public	int	type	{
		get	{  return	_type;	}
		set	{  _type = value;	}
	}
	
	public	int	subType	{
		get	{  return	_subType;	}
		set	{  _subType = value;	}
	}

	public float _time = 0.7f;
	
	/// <summary>
	/// The tile is removed from the manager's list only while ManagerBlock._itemAutoRemoveList is
	/// set.
	/// </summary>
	public void OnDestroy() {
		if (ManagerBlock._itemAutoRemoveList)
			ManagerBlock.instanse._listWater.Remove (this);
	}

	public int OnPang() {
		Global._waterCrash = true;
		_count--;
		Global.AudioPlay(Global._instanse._audioWater, AudioPriority.eSideEffect);
		if(_count <= 0) {
			_time = 0.3f;
			_pang = true;
			StartCoroutine(Pang());
		}
		else {
			Reflesh();					
		}
		
		// The score is returned on every hit, not only the final one.
		return ManagerBlock.instanse._scoreWater;
	}
	
	public void Reflesh() {		
		ManagerBlock.instanse.SetWater(_indexX, _indexY);		
		_sprite.MakePixelPerfect();
		_sprite.depth = 5;
	}
	
	IEnumerator Pang() {
		_type = 0;
		_subType = 0;
		ManagerBlock.instanse.SetWaterSpriteName(_indexX, _indexY);
		ManagerBlock.instanse.ChangeSideWaterType(_indexX, _indexY);
		while(true) {
			// OnPang sets _time to 0.3, so the sprite scales along the sine curve until _time
			// reaches 0.6, and then the cell is freed and the object destroyed.
			if(_time >= 0.3f && _time < 0.6f) {
				_time += Global._deltaTime;
				float ratio = Mathf.Sin(Global.PI90 * (_time * 1.3f) / 0.4f);
				_sprite.cachedTransform.localScale = new Vector3(ratio, ratio, 1);
			}
			else if(_time >= 0.6f) {
				BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 0);											
				back._water = null;
				back._move = true;				
				Destroy(this.gameObject);				
			}
			
			yield return null;
		}
	}
	
	public void RemoveObject () {
		_type = 0;
		_subType = 0;
		_pang = true;
		ManagerBlock.instanse.SetWaterSpriteName(_indexX, _indexY);
		ManagerBlock.instanse.ChangeSideWaterType(_indexX, _indexY);
		BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 0);											
		back._water = null;
		back._move = true;				
		Destroy(this.gameObject);	
	}
}
