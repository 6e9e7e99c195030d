/*
 * Keeps one persistent mission stamp controller. It loads three event images from the CDN address,
 * adds or removes the entry button, and fetches progress before opening the event window. Awake
 * publishes the singleton and reads the stamp version, and Start's loader puts that version into
 * every image path. CreateButton and OpenWindow read the loaded images, so calls made before
 * loading ends get null textures. A click sends a server command, and its reply is stored in _data
 * and then opens the window.
 */
using UnityEngine;
using System.Collections;

public class ManagerMissionStamp : MonoBehaviour {
	public GameObject _prefabBtnMissionStamp;
	public GameObject _objBtnMissionStamp;
	
	private string resourcePath = Global.cdnAddress + "etcImage/MissionStamp/Jp/";
	private string btnImgName = "button";
	private string bgImgName = "bg";
	private string titleImgName = "title";

	public int missionStampVer;
	
	private object objBtn;
	private object objBg;
	private object objTitle;
	
	private Protocol_MissionStamp _data;
	
	/***************************************************/
	public static ManagerMissionStamp  instance  = null;
	/***************************************************/
	
	void Awake ()
	{
		instance = this;
		// This is read once, before Start runs the loader, so every image path uses this version.
		missionStampVer = ManagerCdn.instanse._cdnData.eventStampVer;
		DontDestroyOnLoad (this);
	}
	
	IEnumerator Start() {
		IEnumerator e = CoResourceLoad();
		
		while(e.MoveNext()) {
			yield return e.Current;
		}
	}
	
	void OnDestroy(){
		instance = null;
	}
	
	void CreateButton(){
		// Once Destroy takes effect, Unity's overloaded null check makes this field compare as
		// null, so the button can be built again.
		if(_objBtnMissionStamp == null){
			GameObject obj = NGUITools.AddChild (ManagerWorld.instanse.anchorUpObj, _prefabBtnMissionStamp);
			obj.transform.localPosition = new Vector3(279, -169.2f, 0);
			// The as cast gives null if the image has not loaded yet, which leaves the button
			// without that texture.
			obj.GetComponent<BtnMissionStampEvent>()._imgBG.mainTexture = objBtn as Texture;
			obj.GetComponent<BtnMissionStampEvent>()._imgText.mainTexture = objTitle as Texture;
			_objBtnMissionStamp = obj;
		}
	}
	
	void DestroyButton(){
		if(_objBtnMissionStamp != null){
			Destroy(_objBtnMissionStamp);
		}
	}
	
	public void BtnClick(){
		if(!Global.CanClickButton())
			return;
		Global.InitClickTime();
		
		string data = string.Empty;
		// The payload becomes ",1", because the leading comma comes from appending to the empty
		// string.
		data = data + "," + 1;
		ManagerCommand.instanse.AddCommend("getMissionStampInfo.php", data, CommandDelegate_GetMissionStampData, 0.5f);
	}
	
	void CommandDelegate_GetMissionStampData(int in_result, string in_data, int in_caching) {
		if(in_result == 1) {
			Protocol_MissionStamp protocol = JsonFx.Json.JsonReader.Deserialize<Protocol_MissionStamp> (in_data);
			_data = protocol;
			OpenWindow();
		}
	}
	
	void OpenWindow(){
		// Only one window opens at a time, and the next line relies on the window's Awake having
		// set instance during OpenWindow.
		if(WindowMissionStampEvent.instance == null){
			ManagerMenu.instance.OpenWindow("WindowMissionStampEvent", false, false, null);
			WindowMissionStampEvent.instance.SetMissionStampData(_data.stickerEventUserValue, _data.stickerEventTargetValue, _data.stickerId, ManagerData.Instance._protoUser.isCompleteEventStamp);
			// This is set after SetMissionStampData, so this image replaces the background that
			// the window's RefleshUI just assigned.
			WindowMissionStampEvent.instance._imgBG.mainTexture = objBg as Texture;
		}
	}
	
	IEnumerator CoResourceLoad() {
		IEnumerator eBg = PhotoHelp.WWW_LoadImage(resourcePath + missionStampVer + "/" + bgImgName, false);
		while(eBg.MoveNext()) {
			yield return eBg.Current;
		}
		
		// A null result leaves the field unchanged, and loading moves on to the next image.
		if(eBg.Current != null) {
			objBg = eBg.Current;
			yield return null;
		}

		IEnumerator eBtn = PhotoHelp.WWW_LoadImage(resourcePath + missionStampVer + "/" + btnImgName, false);
		while(eBtn.MoveNext()) {
			yield return eBtn.Current;
		}
		
		if(eBtn.Current != null) {
			objBtn = eBtn.Current;
			yield return null;
		}
		
		IEnumerator eTitle = PhotoHelp.WWW_LoadImage(resourcePath + missionStampVer + "/" + titleImgName, false);
		while(eTitle.MoveNext()) {
			yield return eTitle.Current;
		}
		
		if(eTitle.Current != null) {
			objTitle = eTitle.Current;
			yield return null;
		}
		
		
		yield return null;
	}
	
	public void OnMissionStamp(bool enable){
		if(enable){
			CreateButton();
		}else{
			DestroyButton();
		}
	}
	
	public int GetMissionStampEventLimitTime(){
		return ManagerData.Instance.GetMissionStampEventLimitTime();
	}
	
	public bool CheckMissionStampEventTime(){
		return ManagerData.Instance.CheckMissionStampEventTime();
	}
	
	public bool IsMissionStampEventOn(){
		return ManagerData.Instance.IsMissionStampEventOn();
	}
	
	void Update(){
		// This check runs every frame, so the button is removed within one frame of the event
		// turning off.
		if(!IsMissionStampEventOn()){
			DestroyButton();
		}
	}
}
