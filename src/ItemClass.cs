/*
 * At start, clones _objPhoto five times into a horizontal row of UITexture slots under this object
 * and keeps them in _listPhoto.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class ItemClass : MonoBehaviour 
{
	public GameObject _objPhoto;
	public UISprite _spriteClassImage;
	public UILabel _textClassName;

	public UILabel _textStarCount;


	private Vector2 	_initPhotoPos 	= new Vector2(7.7f, 2.7f);
	private float		space 			= 57f;
	private Vector2		_initPhotoSize	= new Vector2(55f, 55f);

	private List<UITexture> _listPhoto 	= new List<UITexture>();

	void Awake()
	{
	}
	// Use this for initialization
	void Start () 
	{
		CreatePhoto(5);
	}

	void CreatePhoto(int in_count)
	{
		for(int i = 0; i < in_count; i++)
		{
			UITexture photo = NGUITools.AddChild(gameObject, _objPhoto).GetComponent<UITexture>();
			_listPhoto.Add(photo);
			// Slot i sits at x = 7.7 + 57 * i, y = 2.7: slot 4 lands at x 235.7.
			photo.transform.localPosition = new Vector3(_initPhotoPos.x + space*i, _initPhotoPos.y, 0);

		}
	}
}
