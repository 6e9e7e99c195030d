/*
 * Forwards button clicks to the mission stamp manager, shows a completion mark at start and
 * wobbles the background each frame.
 */
using UnityEngine;

public class BtnMissionStampEvent : MonoBehaviour
{

	public UITexture _imgBG;
	public UITexture _imgText;
	public UISprite _imgComplete;
		
	void Start ()
	{		
		if(ManagerData.Instance._protoUser.isCompleteEventStamp > 0)
			_imgComplete.gameObject.SetActive(true);
	}
	
	void ClickMissionStampEvent(){
		if(ManagerMissionStamp.instance != null)
			ManagerMissionStamp.instance.BtnClick();
	}
	
	void Update ()
	{
		// The x and y offsets are opposite, so the background squashes and stretches between 1.05
		// and 0.95 on each axis.
		float angle = Mathf.Sin(Time.time * 8) * 0.05f;
        _imgBG.cachedTransform.localScale = new Vector3(1 + angle, 1 - angle, 1);
	}
}
