/*
 * Shows a help window about friend points with a localized title and two messages. For languages
 * other than Japanese, the title font size and letter spacing are also changed. The static
 * instance is checked elsewhere, for example by WindowDoor, to avoid opening a second copy.
 */
using UnityEngine;

public class WindowFPHelpMessage : WindowBase
{	
	[System.NonSerialized]
	public static WindowFPHelpMessage	_instance = null;
	[System.NonSerialized]
	public Transform					_transform = null;
    public UILabel _title;
	public UILabel	_textMessageA = null;
	public UILabel	_textMessageB = null;

	void Awake()
	{
		base.Awake();
		
		_instance = this;		
		_transform = this.transform;
	}
	
	// Use this for initialization
	void Start ()
	{
		base.Start();
		_title.text = Global._instanse.GetString(EString.FpHelp_Title);
		_textMessageA.text = Global._instanse.GetString(EString.FpHelp_MessageA);
		_textMessageB.text = Global._instanse.GetString(EString.FpHelp_MessageB);

        if (Global.systemLanguage == CurrLang.eJapan)
        {
        }
        else
        {
            _title.fontSize = 70;
            _title.spacingX = 2;
        }
    }
	
	void BtnClose()
	{
        ManagerMenu.instance.DestroyWindow(this, false);
	}
	
	void OnDestroy()
	{
		_instance = null;
	}
	
	void OnLevelWasLoaded(int level)
	{
        ManagerMenu.instance.DestroyWindow(this, true);
	}	
}
