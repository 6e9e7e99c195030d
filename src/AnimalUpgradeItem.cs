using UnityEngine;

/// <summary>
/// One upgrade slot. _transform is cached in Awake.
/// </summary>
public class AnimalUpgradeItem : MonoBehaviour
{
	public UISprite			_imgIcon;	// Reference of UISprite
	public UISprite			_imgCheck;	// Reference of UISprite
	public UISprite			_imgBG;		// Reference of UISprite
	public UILabel			_textCount;	// Reference of UILabel
	/// <summary>
	/// Runtime-only state that Unity does not serialize.
	/// </summary>
	[System.NonSerialized]
	public bool _full = false;
    [System.NonSerialized]
	public Transform	_transform = null;
    [System.NonSerialized]
	public Vector3		_startPos = Vector3.zero;

	void Awake ()
	{
		_transform = transform;
	}
}
