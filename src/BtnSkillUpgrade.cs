/*
 * Dragon-upgrade button. It shows level and power, uses a language-specific title image, bobs its
 * icon each frame and adds a help box for low levels. Tapping closes the race-ready window and
 * opens the upgrade message window.
 */
using UnityEngine;

public class BtnSkillUpgrade : MonoBehaviour
{
	public UISprite	_imgIcon;
	public UILabel	_textLevel;
	public UILabel	_textPower;
	public UITexture _imgUpgrade;

	private float 	clickTimer;
	private bool		showHelpBox;

	//------------------------------------------------------------------------------
	void Start()
	{
		GetComponent<PokoButton>().effectColor = false;
		_textLevel.text = "LV." + MonoSingleton<ManagerData>.Instance._protoUser.dlv +"/" + Global.GetDragonLevelMax();
		// The power text is set twice; the later GetDraongpower value in Start is what shows.
		_textPower.text = Global.GetDragonPower( 0 ).ToString();

		//言語切替
		if( Global.systemLanguage == CurrLang.eJapan ){
			_imgUpgrade.mainTexture = Resources.Load( "Text/Jp/dragonupgrade" ) as Texture;
			_imgUpgrade.MakePixelPerfect();

		}else{
			_imgUpgrade.mainTexture = Resources.Load( "Text/En/dragonupgrade" ) as Texture;
			_imgUpgrade.MakePixelPerfect();

		}
		CreateHelpBox();
		_textPower.text = Global.GetDraongpower().ToString();
	}
	private void BtnUp()
	{
		//秒下 誤動作防止
		if( Time.time - clickTimer < 1.0f ) return;
		clickTimer = Time.time;

		if( WindowReadyRace.instance != null ){
			ManagerMenu.instance.DestroyWindow( WindowReadyRace.instance );
			WindowBase._liveWindowReadyRace		=	true;
		}
		if( WindowDragonUpgradeMessage._instance == null ){
			ManagerMenu.instance.OpenWindow( "WindowDragonUpgradeMessage", true, false, null );
		}
	}
	public void Reflesh()
	{
		_textLevel.text = "LV."+ MonoSingleton<ManagerData>.Instance._protoUser.dlv +"/" + Global.GetDragonLevelMax();
		_textPower.text = Global.GetDragonPower( 0 ).ToString();
		// As in Start, this second assignment overrides the line above.
		_textPower.text = Global.GetDraongpower().ToString();
	}
	//------------------------------------------------------------------------------
	void Update()
	{
		// Tilt and height move on the same 1.5 rate, so the icon rocks while bobbing up to 4 units
		// around y = 78.
		_imgIcon.transform.localRotation = Quaternion.Euler(0,	0,	4.0f + Mathf.Sin(Time.time*1.5f)*4.0f);
		_imgIcon.transform.localPosition = new Vector3(-20,	78 + Mathf.Cos(Time.time*1.5f)*4.0f,	0 );
	}
	//------------------------------------------------------------------------------
	private void CreateHelpBox()
	{
		// The help box appears only below dragon level 2, once per button.
		if( !showHelpBox && MonoSingleton<ManagerData>.Instance._protoUser.dlv < 2 )
		{
			HelpBox helpbox = ( UnityEngine.GameObject.Instantiate( ManagerMenu.instance._objHelpBox ) as GameObject ).GetComponent<HelpBox>();
			helpbox.transform.parent 	= transform;
			helpbox._startPos				 = new Vector3( 0, -80.2f, 0 );
			helpbox._dir					 = 1;
			helpbox._message 				 = Global._instanse.GetString( EString.HelpBox_DragonUpgrade );
			showHelpBox = true;
		}
	}
	//------------------------------------------------------------------------------
}
