using UnityEngine;

/// <summary>
/// A crack of the race mode: one hit clears it. When none is left, the race event lays the next
/// set and adds time (ManagerBlock.CoRaceEvent).
/// </summary>
public class RaceCrack : MonoBehaviour {

	[System.NonSerialized] public Transform _transform;
	public UISprite _sprite;

	[System.NonSerialized] public int _indexX;
	[System.NonSerialized] public int _indexY;

	void Awake()
	{
		_transform = transform;
	}

	void OnDestroy()
	{
		if(ManagerBlock._itemAutoRemoveList)
		{
			ManagerBlock.instanse._listRaceCrack.Remove(this);
		}
	}

	public void Reflesh()
	{
		_sprite.spriteName = "raceCrack";
		_sprite.depth = 1;
		_sprite.MakePixelPerfect();
	}

	/// <summary>
	/// The caller adds the score.
	/// </summary>
	public void OnPang()
	{
		Global.AudioPlay(Global._instanse._audioCrack, AudioPriority.eSideEffect);
		Instantiate(ManagerBlock.instanse._effectCrack1, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
		ManagerBlock.GetBlockBack(_indexX, _indexY)._raceCrack = null;
		Destroy(gameObject);
	}
}
