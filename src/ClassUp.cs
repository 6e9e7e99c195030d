/*
 * Plays the class-up celebration. The Start coroutine fades the panel in, then swaps the old class
 * emblem for the new one with a fade, a drop and a zoom-in. After that it shows the OK button and,
 * when online, the reward. The player's photo downloads at the same time through CoPhotoLoad, and
 * Update spins two light transforms the whole time. BtnOk starts CoClose, which fades everything
 * out and destroys the object; OnDestroy clears the static instance and frees the downloaded
 * texture.
 */
using UnityEngine;
using System.Collections;

public class ClassUp : MonoBehaviour {
	public Transform	_tansformLight1 = null;
	public Transform	_tansformLight2 = null;
	public Transform	_tansformRoot	= null;
	public UITexture	_clipping		= null;
	public UITexture	_photo			= null;
	public UITexture	_class			= null;
	public GameObject	_btnObj			= null;
	public UIWidget[]	_listWidget		= null;
	public UIWidget[]	_listWidgetBtn	= null;
	public TweenNoise	_tNoise			= null;
	public GameObject _reward         = null;
	public UILabel _textBtnOK         = null;
	public UILabel _textReward        = null;
	
	Texture	_photoData		= null;

	int		userClass	= 1;

	/// <summary>
	/// Set in Awake and reset to null in OnDestroy, so it is non-null only while this popup exists.
	/// </summary>
	public static ClassUp	instance	= null;

	//=================================================
	// MonoBehaviour functions
	//=================================================
	void Awake () {
		instance	= this;
	}

	IEnumerator Start () {
		if(Global._soundEffect) {
			GetComponent<AudioSource>().clip	= Global._instanse._audioDrum;
			GetComponent<AudioSource>().Play();
		}
		_btnObj.SetActiveRecursively(false);

		foreach(UIWidget widget in _listWidget) {
			widget.color	= Color.clear;
		}
		
		// The class comes from the profile's _flower count; the old emblem uses the index minus
		// one, so classIndex 5 loads "World/Class/class004" here and "class005" later.
		int	classIndex = Global.GetClassByStar( MonoSingleton<ManagerData>.Instance._myProfile._flower );

		userClass		= classIndex;

		string resourcesPath = "World/Class/class" + string.Format("{0:D3}", classIndex - 1);

		_class.mainTexture		= Resources.Load(resourcesPath) as Texture;
		_class.MakePixelPerfect();
		// Scale is set after MakePixelPerfect, so the emblem shows at 1.5 times its native pixel
		// size.
		_class.transform.localScale	= Vector3.one * 1.5f;	

		// Started without waiting on it, so the photo can finish loading while the animation below
		// runs.
		StartCoroutine(CoPhotoLoad());
		
		yield return new WaitForSeconds(0.5f);

		float	_timer	= 0.0f;
		while(_timer < 1.0f) {
			_timer		+= Global._deltaTime;
			// Each timer is clamped to 1 so the last frame lands exactly on the target position,
			// colour or scale.
			if(_timer > 1.0f) {
				_timer	= 1.0f;
			}
			_tansformRoot.localPosition	= Vector3.Lerp(Vector3.zero, Vector3.up * 150f, _timer);

			foreach(UIWidget widget in _listWidget) {
				widget.color	= new Color(1.0f, 1.0f, 1.0f, _timer);
			}

			yield return null;
		}

		Vector3	classPos	= _class.cachedTransform.localPosition;
		Vector3	classPosD	= classPos;
		classPosD.y	= 0;

		_timer	= 0;

		while(_timer < 1.0f) {
			// At three times delta time this fade-and-drop takes about a third of a second, moving
			// the emblem to y = 0 while its alpha goes to zero.
			_timer	+= Global._deltaTime * 3;
			if(_timer > 1.0f) {
				_timer	= 1.0f;
			}
			_class.color						= new Color(1.0f, 1.0f, 1.0f, 1.0f - _timer);
			_class.cachedTransform.localPosition	= Vector3.Lerp(classPos, classPosD, _timer);
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);

		resourcesPath = "World/Class/class" + string.Format("{0:D3}", classIndex);

		_class.mainTexture				= Resources.Load(resourcesPath) as Texture;
		_class.MakePixelPerfect();
		_class.transform.localScale	= Vector3.one * 1.5f;

		// The emblem goes back to its original position before the new texture zooms in.
		_class.cachedTransform.localPosition	= classPos;

		_timer	= 0;
		while(_timer < 1.0f) {
			_timer	+= Global._deltaTime * 5;
			if(_timer > 1.0f) {
				_timer	= 1.0f;
			}
			// Alpha reaches 1 once _timer hits 0.2, while scale shrinks from 4.5 (1.5 × 3) at
			// _timer 0 to 1.5 at _timer 1, over about 0.2 seconds.
			_class.color						= new Color(1.0f, 1.0f, 1.0f, Mathf.Clamp01(_timer * 5));
			_class.cachedTransform.localScale	= Vector3.one * 1.5f * (3.0f - _timer * 2);
			yield return null;
		}

		_tNoise.enabled	= true;
		GetComponent<AudioSource>().Stop();
		Global.AudioPlay(Global._instanse._audioClassUp, AudioPriority.eOther);

		yield return new WaitForSeconds(1.0f);

		_btnObj.SetActiveRecursively(true);
		_textBtnOK.text = Global._instanse.GetString(EString.Btn_OK);

		if (Global._online) {
			_reward.SetActiveRecursively(true);
		}

		_textReward.text = Global._instanse.GetString(EString.ClassUP_Message);
		if (Global.systemLanguage != CurrLang.eJapan) _textBtnOK.spacingX = 2;

		yield return null;

		// Toy data is made only when the new class index matches the idx of an entry in _toyRef.
		if (IsToy(classIndex))
		{
			MonoSingleton<ManagerData>.Instance.MakeToyData(classIndex);
		}

		yield break;
	}

	private bool IsToy(int classIndex)
	{
		for (int i = 0; i < MonoSingleton<ManagerData>.Instance._toyRef.Count; i++)
		{
			if (classIndex == MonoSingleton<ManagerData>.Instance._toyRef[i].idx) return true;
		}
		return false;
	}

	IEnumerator CoPhotoLoad() {
		// The random delay holds the request back by 0.1 to 0.3 seconds.
		yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
		IEnumerator	e = PhotoHelp.WWW_LoadImage(MonoSingleton<ManagerData>.Instance._myProfile._photoURL, true);
		// Each value from the loader is yielded again so Unity waits on it, and the Current left
		// after the loop is taken as the loaded image.
		while (e.MoveNext()) {
			yield return e.Current;
		}
		if(e.Current != null) {
			_photoData	= e.Current as Texture;
			_photo.material	= null;
			_photo.mainTexture	= _photoData as Texture2D;
		}
	}

	void OnDestroy () {
		instance	= null;

		if(_photoData != null) {
			// Passing true for allowDestroyingAssets lets Unity destroy the texture object held in
			// _photoData.
			DestroyImmediate(_photoData ,true);
		}
	}

	void Update () {
		// The two lights turn in opposite directions, at 80 and 50 degrees per unit of
		// Global._deltaTime.
		_tansformLight1.Rotate(Vector3.forward	* Global._deltaTime * 80f);
		_tansformLight2.Rotate(Vector3.back		* Global._deltaTime * 50f);
	}

	void BtnOk() {
		StartCoroutine(CoClose());
	}

	IEnumerator CoClose() {
		float	_timer	= 0;

		// The clipping alpha is read once so its fade scales from whatever value it had, e.g. 0.6
		// becomes 0.3 at _timer 0.5.
		float	_alpha	= _clipping.color.a;

		while(_timer < 1.0f) {
			// At four times delta time the fade-out lasts about a quarter second before the object
			// is destroyed.
			_timer += Global._deltaTime * 4f;
			
			if(_timer > 1.0f) {
				_timer = 1.0f;
			}

			foreach(UIWidget widget in _listWidget) {
				widget.color	= new Color(1.0f, 1.0f, 1.0f, 1.0f - _timer);
			}

			foreach(UIWidget widget in _listWidgetBtn) {
				widget.color	= new Color(1.0f, 1.0f, 1.0f, 1.0f - _timer);
			}

			_clipping.color	= new Color(1.0f, 1.0f, 1.0f, _alpha * (1.0f - _timer));

			yield return null;
		}

		Destroy(gameObject);

		yield break;
	}
}
