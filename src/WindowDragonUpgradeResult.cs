/*
 * Plays the dragon upgrade result animation as a coroutine. The title stretches in, drops into a
 * bouncing settle, and then the power figure jumps from the old value to the new one. The level is
 * read from the reply stored by WindowDragonUpgradeMessage, so that static must be set before this
 * window opens. The close button appears only after the bounce, and closing reopens the upgrade
 * window with the new level.
 */
using UnityEngine;
using System.Collections;

public class WindowDragonUpgradeResult : WindowBase
{
    public static WindowDragonUpgradeResult _instance = null;

	public UITexture _imgTitle = null;
	
	public UILabel _textBeforePower = null;
    public UILabel _textMsg;
    public GameObject _objBtnClose;
    public UITexture _imgEffect;
    public Transform _rootPower;

    public static protocol_DragonUpgrade _data = null;

    bool close = false;

    public UITexture _imgLight;
    public Texture lightTexture1;
    public Texture lightTexture2;

    void Awake()
    {
        base.Awake();
        _instance = this;
    }

    IEnumerator Start()
    {
        base.Start();

        _textMsg.text = Global._instanse.GetString(EString.eThunboldUpgrade_Message);
        
        float	timer = 0.0f;

        // The reply holds the new level, so the old power is read at dlv - 1.
        _textBeforePower.text = Global.GetDragonPower(_data.dlv - 1).ToString();
		
		_objBtnClose.gameObject.SetActive(false);

        _imgTitle.gameObject.SetActive(true);

        _imgTitle.cachedTransform.localPosition = Vector3.up * 300f;
        Vector3 scale = _imgTitle.cachedTransform.localScale;
        Vector3 scaleS = scale;
        // The title starts at 30% width and widens to full over about a third of a second (timer
        // grows three times as fast), while the light grows from 0 to full size.
        scaleS.x *= 0.3f;

        timer = 0f;
        while (true)
        {
            timer += Global._deltaTime * 3f;

            if (timer > 1f)
            {
                // Clamping to exactly 1 is what lets the equality check end the loop.
                timer = 1f;
            }

            _imgTitle.cachedTransform.localScale = Vector3.Lerp(scaleS, scale, timer);
            _imgLight.cachedTransform.localScale = Vector3.one * timer;

            if (timer == 1f)
                break;

            yield return null;
        }

        Vector3 pos = _imgTitle.cachedTransform.localPosition + Vector3.down * 60f;
        AudioClip audioTitle = Global.GetAudioBattle(39);
        if (audioTitle != null)
        {
            Global.AudioPlay(audioTitle, AudioPriority.eSystem);
        }

        timer = 0f;
        while (true)
        {
            timer += Global._deltaTime;

            if (timer > 1f)
            {
                timer = 1f;
            }

            // The offset is 60·|cos(3πt)|/e^(2.5t). It starts at 60, which is the title's starting
            // height, touches 0 at t = 1/6, 1/2 and 5/6, and shrinks on each bounce, for example
            // about 26 at t = 1/3.
            _imgTitle.cachedTransform.localPosition = pos + Vector3.up * 60f * Mathf.Abs(Mathf.Cos(3f * timer * Mathf.PI)) / Mathf.Exp(timer * 2.5f);

            if (timer == 1f)
                break;

            yield return null;
        }

        _textBeforePower.text = Global.GetDragonPower(_data.dlv).ToString();

        _objBtnClose.gameObject.SetActive(true);

        AudioClip audioPower = Global.GetAudioBattle(40);
        if (audioPower != null)
        {
            Global.AudioPlay(audioPower, AudioPriority.eSystem);
        }

        timer = 0f;
        while (true)
        {
            timer += Global._deltaTime * 7f;
            // The power label pops from 1.7 times size down to normal in about a seventh of a
            // second. Lerp clamps, so the final step lands on 1.
            _rootPower.localScale = Vector3.one * Mathf.Lerp(1.7f, 1f, timer);

            if (timer >= 1f)
                break;

            yield return null;
        }

        timer = 0f;

        yield return null;
    }
	
	void OnDestroy()
	{
        _instance = null;
	}
	
	void OnLevelWasLoaded(int level)
	{
        ManagerMenu.instance.DestroyWindow(this, true);
	}
	
	void BtnOK()
	{
        if (close == true)
            return;

        // The flag stops a second tap from closing twice and opening two upgrade windows.
        close = true;
        ManagerMenu.instance.DestroyWindow(this, false);
		
        ManagerMenu.instance.OpenWindow("WindowDragonUpgradeMessage", true);
	}
	
	// Update is called once per frame
	void Update ()
	{
        float effectScale = 1f + Mathf.Sin(Time.time * 5f) * 0.02f;
        // The y scale is 2 minus the x scale, so the effect squashes and stretches around size 1
        // by up to 2%.
        _imgEffect.transform.localScale = new Vector3(effectScale, 2f - effectScale, 1f);

        // The light texture swaps every sixth of a second.
        if (((int)(Time.time * 6f) % 2) == 0)
        {
            _imgLight.mainTexture = lightTexture1;
        }
        else
        {
            _imgLight.mainTexture = lightTexture2;
        }
	}
}
