/*
 * Fades in from black and shows the logo texture for 1.5 seconds. If no language preference has
 * been saved, it opens the language selection window and waits until that window closes. It then
 * loads the Load scene, and the logo texture is unloaded when this object is destroyed.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;

public class ScreenIntro : MonoBehaviour {
	public UITexture _logo;
	
	Texture _texture;
	
	void Awake()
	{
		CameraFade.StartAlphaFade( Color.black, true, 1f, 0.1f, null);
	}
	
	IEnumerator Start()
	{
		_texture = Resources.Load("companyLogo") as Texture;
		
		_logo.mainTexture = _texture;
		_logo.MakePixelPerfect();

		yield return new WaitForSeconds(1.5f);

		// 如果数据是空的，表示第一次，或者退了程序重进
		if(!PlayerPrefs.HasKey("_language_"))
		{
			if(WindowSelectLanguage.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowSelectLanguage");
				WindowSelectLanguage.instance._logoSceen = true;
			}
			
			yield return null;
			
			while(WindowSelectLanguage.instance != null)
				yield return null;
		}
		
		NextScene();
	}

	void NextScene()
	{
		Application.LoadLevel("Load");
	}
	
	void OnDestroy () 
	{
		if(_texture != null)
			Resources.UnloadAsset(_texture);
	}
}
