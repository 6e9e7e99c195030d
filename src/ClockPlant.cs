/*
 * Clock plant occupying the grid cell at _indexX, _indexY, with a countdown in _count that must be
 * set before Start. Each OnPang lowers the count, plays a sound and pangs any slime in the same
 * cell. While the count stays positive, CoPang shrinks the plant, swaps its sprite and grows it
 * back. At zero, it clears the cell's plant reference, has ManagerBlock make a clock block there,
 * and CoPangFinal fades the plant out and destroys it. Start increments Global._clockCount and
 * OnDestroy decrements it, so the counter tracks live plants.
 */
using UnityEngine;
using System.Collections;

public class ClockPlant : MonoBehaviour {

	[System.NonSerialized]
	public Transform _transform;
	public UISprite _sprite;
	public UISprite _spritePlantPlance;
	public GameObject _objCount;
	[System.NonSerialized]
	public UILabel _labelCount;
	[System.NonSerialized]
	public int _count;
	[System.NonSerialized]
	public int _indexX;
	[System.NonSerialized]
	public int _indexY;
	[System.NonSerialized]
	public int _bonusCount;
	[System.NonSerialized]
	public int _uniqueIndex = -1;
	
	[System.NonSerialized]
	public bool _mode = true;
	
	void Awake() {
		_transform = transform;
	}
	// Use this for initialization
	void Start () {
		_sprite.spriteName = "plant" + _count.ToString() + "_clock";
		_sprite.depth = _indexY + 5;
		_sprite.MakePixelPerfect();
		
		BlockBackData data = ManagerBlock.GetBlockBack(_indexX,_indexY);
		if (data != null && data._ground) {
			// The integer Random.Range excludes its upper bound, so this picks a decoration from 1
			// to 3.
			int type = Random.Range(1, 4);
			_spritePlantPlance.spriteName = "plantPlace" + type.ToString();
			_spritePlantPlance.depth = _indexY + 4;
			_spritePlantPlance.cachedTransform.localPosition = Vector3.up * 30;
			_spritePlantPlance.MakePixelPerfect();
		} else if (data != null && !data._ground && _spritePlantPlance != null) {
			Destroy(_spritePlantPlance.gameObject);
		}

		Global._clockCount++;
		Reflesh();
	}
	
	void OnDestroy() {
		// The list removal only happens when ManagerBlock._itemAutoRemoveList is set. The clock
		// counter is decremented either way.
		if (ManagerBlock._itemAutoRemoveList) {
			ManagerBlock.instanse._listClockPlant.Remove(this);
		}
		Global._clockCount--;
	}
	
	public int OnPang() {
		_count--;
	
		// The sound is chosen by the count after decrementing, so going from 3 to 2 plays
		// _audioPlant[2], and the last hit plays _audioPlant[0].
		Global.AudioPlay(Global._instanse._audioPlant[_count], AudioPriority.eSideEffect);


		BlockBackData d = ManagerBlock.GetBlockBack(_indexX,_indexY);
		if (d._slime != null) {
			d._slime.OnPang();
		}

		if (_count <= 0) {
			// The cell's reference is cleared before the replacement block is made, so the cell no
			// longer points at this plant.
			d._clockPlant = null;
			//블록 만들기
			Block _block = ManagerBlock.instanse.MakeClockBlock(_indexX, _indexY, _bonusCount);

            // The new block carries this plant's unique index, which defaults to -1 when none was
            // assigned.
            _block._pangUniqueIndex = _uniqueIndex;

			// 땅 이면 중력 적용
			if (d._ground) {
				d._move = true;
			}
			
			StartCoroutine(CoPangFinal());
		}
		
		if (_count <= 0) {
		} else {
			StartCoroutine(CoPang());
		}
		
		// The same plant score is returned for every hit, final or not.
		return ManagerBlock.instanse._scorePlant01;
	}
	
	IEnumerator CoPangFinal() {
		// The effect position is offset by the ground-move transform's position.
		Instantiate(
			ManagerBlock.instanse._effectPlant,
				_transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
		
		//쩍
		BlockBackData bak = ManagerBlock.GetBlockBack(_indexX,_indexY);
		if (bak._crack != null) {
			bak._crack._sprite.gameObject.SetActive(true);
			bak._crack.StartAnimation();
		}
		
		float timer = 0;
		while (timer < 1) {
			_transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
			
			// Advancing 5 per second makes the fade last about 0.2 s, with the alpha reaching 0 as
			// the timer hits 1.
			timer += Global._deltaTime * 5.0f;
			_sprite.color = new Color(1,1,1,1 - timer);
			yield return null;
		}
		
		Destroy(gameObject);
	}
	
	IEnumerator CoPang() {
		Instantiate(
			ManagerBlock.instanse._effectPlant,
				_transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
		
		float timer = 0;
		while (timer < 1) {
			_transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
			timer += Global._deltaTime * 5.0f;
			yield return null;
		}
		
		
		// The sprite is swapped while the plant is scaled out, and then the scale-in curve grows
		// it back over about 0.2 s.
		Reflesh();
		_sprite.spriteName = "plant" + _count + "_clock";
		_sprite.depth = _indexY + 5;
		_sprite.MakePixelPerfect();
		
		timer = 0;
		while (timer < 1) {
			_transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleIn.Evaluate(timer);
			timer += Global._deltaTime * 5.0f;
			yield return null;
		}
	}

	public void Reflesh() {
		_sprite.spriteName = "plant" + _count + "_clock";
		_sprite.depth = _indexY + 5;
		_sprite.MakePixelPerfect();

		// Only counts 3, 2 and 1 move the sprite. Any other count keeps its current position.
		if (_count == 3) {
			_sprite.cachedTransform.localPosition = Vector3.up * 52;
		} else if (_count == 2) {
			_sprite.cachedTransform.localPosition = Vector3.up * 42;
		} else if (_count == 1) {
			_sprite.cachedTransform.localPosition = Vector3.up * 42;
		}
	}

	/// <summary>
	/// Removes the plant without sound, score or a replacement block, but still frees the cell and
	/// applies gravity on ground.
	/// </summary>
	public void RemoveObject() {
		BlockBackData d = ManagerBlock.GetBlockBack(_indexX,_indexY);
		d._clockPlant = null;
		// 땅 이면 중력 적용
		if (d._ground) {
			d._move = true;
		}
		Destroy(gameObject);
	}
}
