/*
 * Animal-list button. At Start it picks a Japanese or English title image, shows the best animal's
 * icon (wobbling when nonzero), shows a sale mark during a gacha discount and may add a help box.
 * Tapping closes the battle-stage or race-ready window, marks it live, and opens the animal info
 * window.
 */
using UnityEngine;
using System.Collections;

public class BtnAnimalList : MonoBehaviour
{
	public UISprite	_imgSale;
	public UITexture	_imgAnimalFace;
	public UITexture	_imgTitle;
	private	bool		showHelpBox;

	//------------------------------------------------------------------------------
	void Start()
	{
		if( Global.systemLanguage == CurrLang.eJapan ){
			_imgTitle.mainTexture = Resources.Load( "Text/Jp/animallisttext" ) as Texture;
			_imgTitle.MakePixelPerfect();
		}else{
			_imgTitle.mainTexture = Resources.Load( "Text/En/animallisttext" ) as Texture;
			_imgTitle.MakePixelPerfect();
		}
		// Best animal 0 still loads "animalicon000" but is not animated.
		_imgAnimalFace.mainTexture = Resources.Load( "Animal/animalicon"+string.Format( "{0:D3}", MonoSingleton<ManagerData>.Instance._myProfile._bestAnimal) ) as Texture;
		_imgAnimalFace.MakePixelPerfect();
		if( MonoSingleton<ManagerData>.Instance._myProfile._bestAnimal!=0 ) StartCoroutine( CoAnimalAni() );
		if( ManagerCdn.instanse._cdnData.isGachaDiscount > 0 )
		{
			_imgSale.gameObject.SetActive( true );
		}
		CreateHelpBox();
	}
	//------------------------------------------------------------------------------
	IEnumerator CoAnimalAni()
	{
		while(true)
		{
			// Tilts between 16 and 24 degrees, one full swing every π seconds.
			_imgAnimalFace.transform.localRotation = Quaternion.Euler(0,	0,	20.0f + Mathf.Sin(Time.time*2.0f)*4.0f);
			yield return null;
		}
	}
	//------------------------------------------------------------------------------
	void BtnShowAnimalList()
	{
		// Only one window is closed, and the battle-stage window is checked first.
		if(WindowBattleStage._instance != null){
			ManagerMenu.instance.DestroyWindow( WindowBattleStage._instance );
			WindowBase._liveWindowBattleStage = true;
		}else if( WindowReadyRace.instance != null ){
			ManagerMenu.instance.DestroyWindow( WindowReadyRace.instance );
			WindowBase._liveWindowReadyRace = true;
		}
		// Opens only when not already open, with changeMode cleared first.
		if( WindowAnimalInfo.instance == null ){
			WindowAnimalInfo.changeMode = false;
			ManagerMenu.instance.OpenWindow( "WindowAnimalInfo", true, false, null );
		}
	}
	//------------------------------------------------------------------------------
	private void CreateHelpBox()
	{
		//始めや動物迎えたら、終わるように
		int count = 0;
		// Counts animals with _dataUpgrade > 0. The help box appears only for 3 or fewer, once per
		// button, and only while the race-ready window exists.
		for( int i=0;i<ManagerCdn.instanse._animals.data.Count;i++ )
		{
			if( ManagerCdn.instanse._animals.data[i]._dataUpgrade > 0 )
			{
				count++;
			}
		}
		if(  count <= 3  && !showHelpBox && WindowReadyRace.instance != null )
		{
			HelpBox helpbox = ( GameObject.Instantiate( ManagerMenu.instance._objHelpBox ) as GameObject).GetComponent<HelpBox>();
			helpbox.transform.parent = transform;
			helpbox._startPos		 = new Vector3( 0, -40, 0 );
			helpbox._dir			 = -1;
			helpbox._message		 = Global._instanse.GetString( EString.HelpBox_AnimalSummon );
			showHelpBox = true;
		}
	}
}
