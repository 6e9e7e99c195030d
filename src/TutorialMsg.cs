/*
 * A tutorial speech bubble that fades in while turning from a 30-degree tilt to upright. It plays
 * a random tutorial voice and can show a bobbing, localized touch prompt. ShowMessage plays the
 * audio and starts the fade, and HideMessage turns off the text, the prompt texture and the touch
 * button.
 */
using UnityEngine;
using System.Collections;

public class TutorialMsg : MonoBehaviour
{
    public UISprite _sprite;
    public UILabel _text;
    public UISprite _touch;
    public UITexture _textureTouch;
    public PokoButton _btnTouch;

    [System.NonSerialized]
    bool showTouch = false;

    public bool left = true;
    private Transform _transform;

    void Awake()
    {
        _transform = transform;
    }

	// Use this for initialization
	void Start () 
    {
        // The touch texture is loaded per language from Resources/Text, and English covers every
        // other language.
        if (Global.systemLanguage == CurrLang.eJapan)
        {
            _textureTouch.mainTexture = Resources.Load("Text/Jp/Touch") as Texture;
            _textureTouch.MakePixelPerfect();
        }
        else if (Global.systemLanguage == CurrLang.eKorean)
        {
            _textureTouch.mainTexture = Resources.Load("Text/Kr/Touch") as Texture;
            _textureTouch.MakePixelPerfect();
        }
        else
        {
            _textureTouch.mainTexture = Resources.Load("Text/En/Touch") as Texture;
            _textureTouch.MakePixelPerfect();
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (_btnTouch.gameObject.activeSelf)
        {
            var frame = ((int)(Time.time*5)) % 3;
            // While the touch button is active, the prompt bobs up to 6 units, repeating every π/6
            // seconds, about 0.52.
            _textureTouch.cachedTransform.localPosition = Vector3.up*Mathf.Abs(Mathf.Sin(Time.time*6))*6;
        }
	}

    public void PlayTutorialAudio() 
    {
        // Integer Random.Range excludes the upper bound, so index is 1 or 2 and entry 0 of
        // _audioTutorial is never picked here.
        int index = Random.Range(1, 3);
        Global.AudioPlay(Global._instanse._audioTutorial[index], AudioPriority.eOther);
    }

    public void ShowMessage(bool in_onTouch)
    {
        PlayTutorialAudio();

        StartCoroutine(ShowTouchMessage(in_onTouch));
    }

    public void HideMessage()
    {
        _textureTouch.gameObject.SetActiveRecursively(false);
        _text.gameObject.SetActiveRecursively(false);
        _btnTouch.gameObject.SetActiveRecursively(false);
    }

    IEnumerator ShowTouchMessage(bool in_onTouch)
    {
        _text.gameObject.SetActiveRecursively(true);
        // The touch button is always switched on; only the touch texture depends on in_onTouch.
        _btnTouch.gameObject.SetActiveRecursively(true);

        if (in_onTouch)
        {
            _textureTouch.gameObject.SetActiveRecursively(true);
        }
        else
        {
            _textureTouch.gameObject.SetActiveRecursively(false);
        }
        
        float timer = 0;
        while (timer < 1)
        {
            // The fade takes 0.2 seconds and is clamped so every alpha ends at exactly 1.
            timer += Global._deltaTime * 5;
            if (timer > 1)
            {
                timer = 1;
            }

            _text.alpha = timer;
            _textureTouch.alpha = timer;
            _sprite.alpha = timer;

            // left picks the starting tilt, +30 degrees when true and -30 otherwise, eased to
            // upright by the sine of the timer.
            if (left)
            {
                _transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 30), Quaternion.identity, Mathf.Sin(timer * Global.PI90));
            }
            else
            {
                _transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, -30), Quaternion.identity, Mathf.Sin(timer * Global.PI90));
            }

            yield return null;
        }

        yield return null;
        
    }


}
