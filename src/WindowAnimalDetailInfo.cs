using UnityEngine;

/// <summary>
/// Pop-up with one animal's picture and name; the animal number is set in the static _index before
/// the window is opened. Closing it reopens the window it came from.
/// </summary>
public class WindowAnimalDetailInfo : WindowBase
{
	private const string ANIMAL_TEXTURE_PATH = "Animal/animalicon";

	public static WindowAnimalDetailInfo instance = null;
	public static int _index;

	public UILabel _textName;
	public UITexture _textureAnimal;

	/// <summary>
	/// Opened over the ready window, which was closed for it: it is reopened on close.
	/// </summary>
	[System.NonSerialized] public bool _fromPauseWindow;
	/// <summary>
	/// Opened from the friend-invite reward: the invite window is reopened on close.
	/// </summary>
	[System.NonSerialized] public bool _openInvite;

	private void Awake()
	{
		base.Awake();
		instance = this;
	}

	private void Start()
	{
		base.Start();

		foreach (Protocol_AnimalCdn_ data in ManagerCdn.instanse._animals.data)
		{
			if (data.ano == _index)
			{
				_textName.text = data.GetName();
				break;
			}
		}
		// e.g. animal 7 shows "Animal/animalicon007".
		_textureAnimal.mainTexture = Resources.Load(ANIMAL_TEXTURE_PATH + string.Format("{0:D3}", _index)) as Texture;
		_textureAnimal.MakePixelPerfect();
	}

	private void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true);
	}

	private void OnDestroy()
	{
		instance = null;
	}

	public void BtnClose()
	{
		ManagerMenu.instance.DestroyWindow(this);

		if (_openInvite)
		{
			if (WindowFriendInvite.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowFriendInvite");
			}
		}
		else if (_fromPauseWindow)
		{
			if (WindowReady.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowReady");
			}
			_liveWindowReady = false;
		}
	}
}
