/*
 * Manages a plant obstacle on the block grid that takes several hits. Each OnPang lowers _count
 * and, while some count is left, swaps to the matching dPlant sprite through a shrink-and-grow
 * animation. When the count runs out, the plant unlinks itself from its cell's BlockBackData,
 * spawns a duck there and fades away. Start places a random ground base or removes the base on
 * non-ground cells. OnDestroy drops the plant from ManagerBlock's list when auto removal is on.
 */
using UnityEngine;
using System.Collections;

public class DuckPlant : MonoBehaviour {
	
	/// <summary>
	/// ポインタ.
	/// </summary>
	[System.NonSerialized]
	public Transform		_transform;
	
	/// <summary>
	/// 画像.
	/// </summary>
	public	UISprite		_sprite;
	
	/// <summary>
	/// 土台画像(地表のみ).
	/// </summary>
	public	UISprite		_spritePlantPlace;
	
	/// <summary>
	/// 数量.
	/// </summary>
	[System.NonSerialized]
	public	int				_count;
	
	/// <summary>
	/// Gridの座標を指定.
	/// </summary>
	[System.NonSerialized]
	public int 				_indexX;
	
	/// <summary>
	/// Gridの座標を指定.
	/// </summary>
	[System.NonSerialized]
	public int				_indexY;

	/// <summary>
	/// ユニークIndex.
	/// </summary>
	[System.NonSerialized]
	public int				_uniqueindex = -1;
	
	/// <summary>
	/// modeがtrueならTweenPositionを再生.
	/// </summary>
	[System.NonSerialized]
	public bool				_mode = true;

	void Awake () {
		_transform = transform;
	}

	void Start () {
		_sprite.spriteName = "dPlant" + _count;
		// Depth is the row index plus 5, so plants in higher-index rows draw above those in lower
		// ones.
		_sprite.depth = (_indexY + 5);
		_sprite.MakePixelPerfect();
		
		BlockBackData blockBackData = ManagerBlock.GetBlockBack(_indexX, _indexY);
		
		if (blockBackData._ground) {
			// The integer Random.Range excludes its maximum, so the base is plantPlace1 to
			// plantPlace3.
			int rand = Random.Range(1, 4);

			_spritePlantPlace.spriteName = "plantPlace" + rand;
			_spritePlantPlace.depth = (2);
			_spritePlantPlace.MakePixelPerfect();
			
		} else if (!blockBackData._ground && _spritePlantPlace != null) {
			Destroy(_spritePlantPlace.gameObject);
		}
		
		Reflesh();
	}

	void OnDestroy()
	{
		if (ManagerBlock._itemAutoRemoveList) {
			ManagerBlock.instanse._listDuckPlant.Remove(this);
		}
	}
	
	/// <summary>
	/// 片付け.
	/// </summary>
	public int OnPang () {
		// The count drops before the sound lookup, so _audioPlant is indexed by the new count: a
		// plant at 3 plays entry 2, and the last hit plays entry 0.
		_count--;
		
		Global.AudioPlay(Global._instanse._audioPlant[_count], AudioPriority.eSideEffect);
		
		BlockBackData blockBackData = ManagerBlock.GetBlockBack(_indexX, _indexY);
		
		// A slime on the same cell is hit along with every plant hit.
		if (blockBackData._slime != null) {
			blockBackData._slime.OnPang();
		}
		
		if (_count <= 0) {
			// On ground cells the cell is marked movable again and the duck keeps its own move
			// state; off ground the duck is pinned with _move false and the plant sprite drops to
			// depth -1 while it fades.
			if (blockBackData._ground) {
				
				blockBackData._duckPlant = null;
				
				if (blockBackData._ground) {
					blockBackData._move  	= true;
				}
				
				Block block = ManagerBlock.instanse.MakeDuck(_indexX, _indexY);
				// The new duck takes the plant's unique index as its pang index.
				block._pangUniqueIndex	= _uniqueindex;

				block._spriteBody.depth = 3;
				
				block.JummpStartAuto();
				
			} else {
				blockBackData._duckPlant = null;
				
				
				Block block = ManagerBlock.instanse.MakeDuck(_indexX, _indexY);
				block._move = false;
				block._pangUniqueIndex	= _uniqueindex;

				block._spriteBody.depth = 3;
				
				block.JummpStartAuto();
				
				
				_sprite.depth = - 1;
			}
			
			StartCoroutine(CoPangFinal());
		} else {
			StartCoroutine(CoPang());
		}
		
		// Every hit, final or not, returns the same plant score.
		return ManagerBlock.instanse._scorePlant01;
	}
	
	/// <summary>
	/// ひっくり返らないアイテムの場合.
	/// </summary>
	/// <returns>The pang final.</returns>
	IEnumerator CoPangFinal () {
		
		// Removes the base, reveals and animates any crack on the cell, then fades the sprite out
		// before destroying the plant.
		if (_spritePlantPlace != null) {
			Destroy(_spritePlantPlace.gameObject);
		}
		
		BlockBackData blockBackData = ManagerBlock.GetBlockBack(_indexX, _indexY);
		if (blockBackData._crack != null) {
			blockBackData._crack._sprite.gameObject.SetActive(true);
			blockBackData._crack.StartAnimation();
		}
		
		float timer = 0;
		
		// The effect spawns only on ground cells, at the plant's position minus the ground mover's
		// position.
		if (ManagerBlock.GetBlockBack(_indexX, _indexY)!= null  && ManagerBlock.GetBlockBack(_indexX, _indexY)._ground) {
			Instantiate(ManagerBlock.instanse._effectPlant, 
				_transform.position -
				ManagerBlock.instanse._groundMoveTransform.position, 
				Quaternion.identity);
		}

		// Scale follows the scale-out curve while alpha falls from 1 to 0, with the timer rising
		// at four times delta.
		while (timer < 1f) {
			_sprite.transform.localScale =
				Vector3.one *
				ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
			
			timer += Global._deltaTime * 4f;
			
			_sprite.color = new Color(1f,1f,1f,1f - timer);
			
			yield return null;
		}

		Destroy(gameObject);
	}
	
	/// <summary>
	/// ひっくり返す場合
	/// </summary>
	/// <returns>The pang.</returns>
	IEnumerator CoPang () {
		
		// Runs two phases at five times delta each: scale out on one curve, swap the sprite for
		// the new count through Reflesh, then scale back in on the other; the plant stays alive.
		Instantiate(ManagerBlock.instanse._effectPlant, 
		            _transform.position - ManagerBlock.instanse._groundMoveTransform.position, 
		            Quaternion.identity);
		
		float timer = 0;
		
		while (timer < 1f) {
			_transform.localScale =
				Vector3.one *
				ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
			
			timer += Global._deltaTime * 5f;
			
			yield return null;
		}
		
		Reflesh();
		
		timer = 0;
		
		while (timer < 1f) {
			_transform.localScale =
				Vector3.one *
				ManagerBlock.instanse._curveTreeScaleIn.Evaluate(timer);
			
			timer += Global._deltaTime * 5f;
			
			yield return null;
		}
	}
	
	/// <summary>
	/// 表示の更新.
	/// </summary>
	public void Reflesh () {
		_sprite.spriteName = "dPlant" + _count;
		_sprite.depth = (_indexY + 5);
		_sprite.MakePixelPerfect();
		
		// A count of 3 lifts the sprite 52 units and counts of 2 or 1 lift it 42; any other count
		// keeps the current offset.
		if (_count == 3) {
			_sprite.cachedTransform.localPosition = Vector3.up * 52;
			
		} else if (_count == 2) {
			_sprite.cachedTransform.localPosition = Vector3.up * 42;
			
		} else if (_count == 1) {
			_sprite.cachedTransform.localPosition = Vector3.up * 42;
		}
		
	}
	
	/// <summary>
	/// バックオブジェクトの参照解除＆破棄.
	/// </summary>
	public void RemoveObject () {
		
		// Unlinks the plant like a final hit but spawns no duck or effect and scores nothing;
		// ground cells become movable again.
		BlockBackData blockBackData = ManagerBlock.GetBlockBack(_indexX, _indexY);
		
		blockBackData._duckPlant = null;
		
		if (blockBackData._ground) {
			blockBackData._move  	= true;
		}
		
		Destroy(gameObject);
	}

}
