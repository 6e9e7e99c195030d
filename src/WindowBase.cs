/*
 * Base behaviour for popup windows, which share one static stack of open windows. PopupBaseStart
 * pushes the window, sets its panel depth and z offset from the stack size, then either shows it
 * at once or scales it up with iTween while a coroutine fades it in. Either way, subscribers get
 * an OnWindowOpen message. PopupBaseDestroy pops the window and either destroys it at once or
 * scales it down and fades it out before destroying it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowBase : MonoBehaviour
{
	/// <summary>
	/// The count of open windows sets each new window's depth and z offset.
	/// </summary>
	public static List<WindowBase> _windowList = new List<WindowBase>();
	
	[System.NonSerialized]
	public Transform _transform;
	public GameObject _window;
	[System.NonSerialized]
	public UIPanel _panel;
	
	[System.NonSerialized]
	public bool _showTopUI = true;
	[System.NonSerialized]
	public float alphaSpeed = 3.0f;
	[System.NonSerialized]
	public bool _makeAudioPlay = true;
	
	//전문화면 여부
	[System.NonSerialized]
	public static bool _liveWindowReady = false;
	[System.NonSerialized]
	public static bool _liveWindowPause = false;
	public static bool _liveWindowBattleStage = false;
	public static bool _liveWindowReadyRace = false;
	public static bool _liveWindowAnimalInfo = false;
	public static bool _liveWindowAnimalDetailinfo = false;
	public static bool _liveWindowBattleFail = false;
	public static bool _liveWindowBattleClear = false;
	public static bool _liveWindowWingShop = false;
	public static bool _liveWindowWingUpgrade = false;
	public static bool _liveWindowDragonUpgrade = false;
	public static bool _liveWindowBingo = false;
		
	public void Awake()
	{
		_panel= this.gameObject.GetComponent<UIPanel>();
		_transform = this.transform;
		
		// Starts almost transparent so nothing flashes before the fade-in begins.
		_panel.alpha = 0.01f;
	}
	
	public void Start()
	{
	}
	
	IEnumerator CoStartAlpha()
	{
		yield return null;
		
		if(_makeAudioPlay){
			Global.AudioPlay(Global._instanse._audioShowWindow, AudioPriority.eSystem);
		}
		
		float tiemr = 0.01f;
		while(tiemr < 1.0f){
			// Unscaled time keeps the fade running while the game is paused; with alphaSpeed 3 it
			// takes about a third of a second.
			tiemr += Global._deltaTimeNoScale * alphaSpeed ;
			if(_panel != null){
				_panel.alpha = tiemr;
			}
			yield return null;
		}
		
		if(_panel != null){
			_panel.alpha = 1.0f;
		}

		yield return null;
				
		SendMessage ("OnWindowOpen", SendMessageOptions.DontRequireReceiver);
	}
	
	IEnumerator CoEndAlpha()
	{
		float tiemr = 0.0f;
		while(tiemr < 1.0f){
			// A fixed rate of 5 makes the fade-out last about 0.2 seconds, matching the scale-down
			// time.
			tiemr += Global._deltaTimeNoScale * 5.0f ;
			if(_panel != null){
				_panel.alpha = 1.0f - tiemr;
			}
			yield return null;
		}
		Destroy(gameObject);
	}
	
	public void PopupBaseStart(bool in_skipEffect=false)
	{
		if(_panel != null){
			// With two windows open, depth is (2+1)*2 = 6, so the new window draws above them.
			_panel.depth = (_windowList.Count+1) * 2;
		}
		
		// With two windows open, z is -100.
		_transform.localPosition = new Vector3(0,0, _windowList.Count * -50);
		
		_windowList.Add(this);
		
		if(in_skipEffect){
			if(_panel != null){
				_panel.alpha = 1;
			}
			SendMessage ("OnWindowOpen", SendMessageOptions.DontRequireReceiver);
		} else {
			//ScaleTo
			_window.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
			Hashtable _args = new Hashtable();
			_args.Add("time",0.4f);
			_args.Add("scale", new Vector3(1,1,1));
			_args.Add("delay",0.01f);
			_args.Add("islocal",true);
			_args.Add("easetype",iTween.EaseType.easeOutBack);
			iTween.ScaleTo(_window,_args);
			
			StartCoroutine(CoStartAlpha());
		}
	}
	
	public void PopupBaseDestroy(bool in_skipEffect=false)
	{
		// Removal comes first so the next window opened during the fade-out gets its depth and z
		// without this one.
		_windowList.Remove(this);
		
		if(in_skipEffect){
			Destroy(gameObject);
		}else{
			//ScaleTo
			Hashtable _args = new Hashtable();
			_args.Add("time",0.2f);
			_args.Add("scale", new Vector3(0.7f,0.7f,0.7f));
			_args.Add("islocal",true);
			_args.Add("easetype",iTween.EaseType.easeInBack);
			iTween.ScaleTo(_window,_args);
			
			StartCoroutine(CoEndAlpha());
		}
	}

}
