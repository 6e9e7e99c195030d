/*
 * Reflesh resizes _imgClass to its texture's native pixel size, then enlarges it 1.4 times.
 */
using UnityEngine;

public class ItemClassInfo : MonoBehaviour 
{
	public UITexture 	_imgClass;
	public UISprite		_imgCheck;

	[System.NonSerialized]
	public int			_index;

	void Awake()
	{
	}

	public void Reflesh()
	{
		_imgClass.MakePixelPerfect();
		_imgClass.transform.localScale = new Vector3(1.4f, 1.4f, 1);
	}
}
