/*
 * Manages a profile window's own lifecycle: it registers itself as instance on Awake, closes
 * through ManagerMenu and clears instance when destroyed.
 */
using UnityEngine;

public class WindowMyProfile : WindowBase 
{
	[System.NonSerialized]
	public static WindowMyProfile 	instance = null;
	[System.NonSerialized]
	public Transform _transform;
	public UITexture	_animalPhoto;
	public UITexture	_photo;

	public UILabel		_name;
	public UILabel		_starCount;
	public UISprite		_class;
	public UILabel		_message;
	
	//コンストラクタ
	public WindowMyProfile() 
	{
	}
	
	void Awake()
	{
		base.Awake();
		instance = this;
		_transform = transform;
	}

	// Use this for initialization
	void Start () 
	{
		base.Start();
	}
	
	void BtnClose()
	{
		ManagerMenu.instance.DestroyWindow(this);
	}
	
	void OnDestroy() 
	{
		//clear referneces
		instance = null;
	}
	
	/// <summary>
	/// Called after a scene load; unlike BtnClose, it passes true to DestroyWindow.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		//load scene時はUIを無視して削除する
		ManagerMenu.instance.DestroyWindow(this, true);
	}
	
	void BtnMessage()
	{
	}
}
