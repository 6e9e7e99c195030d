/*
 * A persistent tutorial overlay that fades in and plays a Spine animation with a song chosen by
 * language. It destroys itself and restarts the world BGM when the animation ends or the close
 * button is pressed. Only one instance lives at a time, because later copies are destroyed in
 * Awake. OnDestroy unloads the audio clip, removes the spawned Spine object and clears the static
 * instance.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class TutorialRoot : MonoBehaviour 
{
	public static TutorialRoot instance;
    public UIPanel _panel;
    private SkeletonAnimation spineBony;

	public UITexture _textureClipping;

	public PokoButton _btnClose;

    public static string _loadScreenName = string.Empty;

    private GameObject objSpine;

	void Awake()
	{
		if (instance != null)
		{
			// DestroyImmediate removes the duplicate at once, and the return stops it from taking
			// over instance.
			DestroyImmediate(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

    void OnDestroy()
    {
        if (_audioClip != null)
        {
            Resources.UnloadAsset(_audioClip);
        }
        if (spineBony != null)
        {
            Destroy(spineBony.gameObject);
        }
        if (instance == this)
        {
            instance = null;
        }
    }

    AudioClip _audioClip;

    IEnumerator Start()
    {
        transform.localPosition = new Vector3(0, -100, -500);
        
        float timer = 0;

		_btnClose.gameObject.SetActive(false);

        if (objSpine == null)
        {
            objSpine = Resources.Load("Spine/Tutorial/tutorial") as GameObject;
        }

        if (Global.systemLanguage == CurrLang.eJapan)
        {
            _audioClip = Resources.Load("Spine/Tutorial/Applesong") as AudioClip;
        } 
        else
        {
            _audioClip = Resources.Load("Spine/Tutorial/ApplesongE") as AudioClip;
        }
        // Japanese uses the Applesong clip and every other language uses ApplesongE.
        GetComponent<AudioSource>().clip = _audioClip;    

        spineBony = Instantiate(objSpine).GetComponent<SkeletonAnimation>();
        // The Spine object is placed beside the clipping texture, and OnDestroy destroys it
        // explicitly.
        spineBony.transform.parent = _textureClipping.cachedTransform.parent;
        spineBony.state.SetAnimation(0, "003", false);
        spineBony.transform.localPosition = new Vector3(0,-80,0);
        spineBony.transform.localScale = Vector3.one;

        // A time scale of 0 freezes the animation during the fade; it is set to 1 once the fade
        // loop ends.
        spineBony.state.TimeScale = 0;

        // When the animation track ends, SpineEndEvent_Warring restarts the BGM and destroys the
        // overlay, as BtnClose does.
        spineBony.state.End += SpineEndEvent_Warring;

        _panel.alpha = 0;

        while (timer < 1)
        {
            _panel.alpha = timer;
            if (spineBony != null)
            {
                // The skeleton turns opaque four times faster than the panel, so it reaches full
                // alpha a quarter of the way into the 0.25-second fade.
                spineBony.skeleton.a = Mathf.Clamp01(timer * 4);
            }
			timer += Global._deltaTime*4;

            yield return null;
        }
        spineBony.state.TimeScale = 1;

        _panel.alpha = 1;
        if (spineBony != null)
        {
            spineBony.skeleton.a = 1;
        }
        yield return new WaitForSeconds(1);

        if (Global._soundEffect)
        {
            GetComponent<AudioSource>().Play();
        }
        // The close button appears about six seconds after the fade ends: the song starts after
        // one second and the button five seconds later.
        yield return new WaitForSeconds(5);

		_btnClose.gameObject.SetActive(true);

        yield return null;
    }

    public void SpineEndEvent_Warring(Spine.AnimationState state, int trackIndex)
    {
		if (ManagerWorld.instanse != null)
		{
			ManagerWorld.instanse.PlayBGM();
		}
        Destroy(gameObject);
    }

    void BtnClose()
    {
		if (ManagerWorld.instanse != null)
		{
			ManagerWorld.instanse.PlayBGM();
		}
        Destroy(gameObject);
    }
}
