/*
 * Shows a limited-time value pack button with an icon chosen by system language and a countdown
 * label. Start sets the language folder, loads the icon from Resources and starts a coroutine that
 * updates the label every second. The button destroys itself once the event end time from
 * ManagerCdn passes. A click loads the detail image from the CDN and opens WindowValuePack.
 */
using UnityEngine;
using System.Collections;

public class ValuePackButton : MonoBehaviour {
	private const string RESOURCES_PATH = "Event/ValuePack/";       // 리소스 경로
	private const string ICON_TEXTURE_NAME = "icon";                // 버튼이미지 (icon.png)
    private const string CDN_PATH = "etcImage/ValuePack/";          // CDN 경로
    private const string BACKGROUND_TEXTURE_NAME = "background";    // 상세이미지 (background.png)

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no button exists.
    /// </summary>
    public static ValuePackButton instance = null;
	
	[SerializeField] UITexture iconTexture;
	[SerializeField] UILabel timeLabel;

    [HideInInspector] public Texture2D texture;     // 밸류팩 이미지 텍스쳐
	int hours, secs;
	string path;        // 경로 (국가지정)

    void Awake() {
		instance = this;
	}
	
	void OnDestroy() {
		instance = null;
	}

	void Start() {
		// SetPath must run before SetIconTexture, which builds its Resources path from path.
		SetPath();
		SetIconTexture();
		UpdateLimitedTime();
	}

	void SetPath() {
		// Japanese, for example, loads "Event/ValuePack/Jp/icon"; any language not listed uses the
		// "En/" folder.
		switch( Global.systemLanguage ) {
		case CurrLang.eJapan:		path = "Jp/";	break;
		case CurrLang.eTaiwan:		path = "Ta/";	break;
        case CurrLang.eThailand:    path = "Th/";   break;
		default:					path = "En/";	break;
		}
	}
	
	public void OnClick() {
        NetworkBony.AddNetworkBony(0);              // CDN 이미지를 불러올 때 흰색 막은 덮음

        // CDN - 밸류팩 이미지(background.png) 로딩
        ImageLoader.Instance.LoadImage(CDN_PATH, string.Empty, BACKGROUND_TEXTURE_NAME, () => {
            // The loaded image is kept in the public texture field after the load finishes.
            texture = ImageLoader.Instance.GetTexture();      // CDN에서 가져온 이미지 

            // The window is opened only if it is not already open; the overlay is removed either
            // way.
            if (WindowValuePack.instance == null) {
               ManagerMenu.instance.OpenWindow("WindowValuePack", false, false);            // WindowValuePack UI 창을 연다.
            }

            NetworkBony.RemoveNetworkBony();            // 흰색 막 제거
        });        
    }

    void GetTeture() {
    }

    void SetIconTexture() {   
        iconTexture.mainTexture = Resources.Load<Texture2D>(RESOURCES_PATH + path + ICON_TEXTURE_NAME);                
        iconTexture.MakePixelPerfect();                                                                       
    }

	void UpdateLimitedTime() {
		StartCoroutine(DoUpdateLimitedTime());
	}
	/// <summary>
	/// Each pass refreshes the label, waits one second and checks expiry. If the event is still
	/// running, the coroutine starts a fresh copy of itself and waits on it.
	/// </summary>
	public IEnumerator DoUpdateLimitedTime() {
		timeLabel.text = TimeHelper.GetDate(GetTime(), false);
		yield return new WaitForSeconds(1f);
		if (TimeHelper.IsLimitedTime(Global.LeftTime(TimeHelper.GetConvertTimeStamp(ManagerCdn.instanse._cdnData.mid_event_ets)))) {
			DestroySelf();
			yield break;
		}
		yield return StartCoroutine(DoUpdateLimitedTime());
	}

	public int GetTime() {
		return Global.LeftTime(TimeHelper.GetConvertTimeStamp(ManagerCdn.instanse._cdnData.mid_event_ets));
	}

	public void DestroySelf() {
		// The user's isValuePack flag is cleared before the button is destroyed.
		MonoSingleton<ManagerData>.Instance._protoUser.isValuePack = 0;
		Destroy(gameObject);
	}
}
