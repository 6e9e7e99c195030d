using UnityEngine;

/// <summary>
/// One end of a portal pair: a block falling into the in portal comes out at the out portal with
/// the same _potalIndex, its _friendPoral.
/// </summary>
public class Potal : MonoBehaviour {

	public UISprite _sprite;

	[System.NonSerialized] public int _indexX;
	[System.NonSerialized] public int _indexY;
	[System.NonSerialized] public int _potalIndex;
	[System.NonSerialized] public bool _potal_In;
	[System.NonSerialized] public Potal _friendPoral;

	/// <summary>
	/// The board makes every portal before any Start runs, so the pair can be found here.
	/// </summary>
	void Start()
	{
		_sprite.spriteName = _potal_In ? "potalIn" : "potalOut";
		_sprite.MakePixelPerfect();

		foreach(Potal potal in ManagerBlock.instanse._listPotal)
		{
			if(potal != this && potal._potalIndex == _potalIndex && potal._potal_In != _potal_In)
			{
				_friendPoral = potal;
			}
		}
	}

	void OnDestroy()
	{
		if(ManagerBlock._itemAutoRemoveList)
		{
			ManagerBlock.instanse._listPotal.Remove(this);
		}
	}

	public void RemoveObject()
	{
		ManagerBlock.GetBlockBack(_indexX, _indexY)._potal = null;
		Destroy(gameObject);
	}
}
