/*
 * Represents a net-plant piece in the board cell at _indexX, _indexY. Popping or removing it
 * clears that cell's _netPlants, marks the cell as movable and destroys the object. On destruction
 * it leaves the manager's list when the static flag is set.
 */
using UnityEngine;
using System.Collections;


public class NetPlants : MonoBehaviour {

	[System.NonSerialized]
	public Transform _transform;
	public UISprite _sprite;
	[System.NonSerialized]
	public int _indexY;
	[System.NonSerialized]
	public int _indexX;


	void Awake(){
		_transform = transform;
	}
	void Start(){
		_sprite.depth = 6;
	}

	void OnDestroy(){
		if (ManagerBlock._itemAutoRemoveList) {
			ManagerBlock.instanse._listNetPlants.Remove( this );
		}
	}

	public int OnPang(int opt=0){
		Global.AudioPlay(Global._instanse._audioNetPlant, AudioPriority.eSideEffect);
		// Unity runs the coroutine up to its first yield right here, so the cell is already
		// cleared and the object destroyed before the score is returned.
		StartCoroutine(Pang());
		return ManagerBlock.instanse._scoreNetplants;
	}
	
	IEnumerator Pang()
	{			
		BlockBackData back = ManagerBlock.GetBlockBack (_indexX, _indexY);
		back._netPlants = null;
		back._move = true;
		Instantiate( ManagerBlock.instanse._effectNetStone, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
		Destroy (gameObject);
		yield return null;
	}

	public void RemoveObject(){
		BlockBackData back = ManagerBlock.GetBlockBack (_indexX, _indexY);
		back._netPlants = null;
		back._move = true;
		Destroy (gameObject);
	}


}
