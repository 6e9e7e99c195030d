/*
 * Plays the intro that greets the player and carries their avatar onto the world map. Start hides
 * the player object and runs a timed sequence: fade in the greeting text, fade in the photo, frame
 * and ring, then slide the avatar to the first chapter while the screen darkens. The player's
 * photo loads in parallel and is handed to the player object at the end, before EnterWorld is
 * called and the intro removes itself. Only one instance is kept, through the static instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 인트로화면 스크립트, 스테이지 선택 화면으로 이동시킨다
public class UserIntro : MonoBehaviour
{
	public static UserIntro instance = null;
	
	public UIPanel _panel;
	public UITexture _textureClipping;
	public UILabel _text;
	public Transform _user;
	public UISprite _photoFrame;
	public UITexture _photo;
	Texture _photoTexture;
	public UISprite _spriteRing;

	void Awake() {
		// A second intro destroys itself at once so only the first one runs.
		if(instance != null) {
			DestroyImmediate(gameObject);
			return;
		}
		instance = this;
	}

	void OnDestroy() {
		instance = null;
	}

	IEnumerator CoPhotoLoad() {
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f,0.3f));
		
		// 이미지 로딩
		IEnumerator loader = PhotoHelp.WWW_LoadImage(ManagerData.Instance._myProfile._photoURL);
		// Photo loading runs beside the fades; if it has not finished by the end, the player keeps
		// its existing photo.
		while(loader.MoveNext()) {
			yield return loader.Current;
		}
		
		// 이미지 변경
		if(null != loader.Current) {
			_photoTexture = loader.Current as Texture;
			
			_photo.material = null;
			_photo.mainTexture = _photoTexture as Texture2D;
		}
	}

	IEnumerator Start () {
		transform.localPosition = new Vector3(0, 0, -100);
		float timer = 0;
		
		_text.color = Color.clear;
		_photo.color = Color.clear;
		_photoFrame.color = Color.clear;
		_spriteRing.color = Color.clear;
		StartCoroutine(CoPhotoLoad());
		
		// The player stays hidden until the avatar reaches its target.
		User.instance.gameObject.SetActiveRecursively(false);

		ManagerWorld.instanse.InitCameraPos();
		
		// 챕터 초기화
		ManagerWorld._selectChapter = 0;
		
		// 텍스트에 이름 삽입
		_text.text = Global._instanse.GetString(EString.MenuEnterWorld).Replace("[0]", ManagerData.Instance._myProfile._displayName);

		yield return new WaitForSeconds(0.2f);
		timer = 0;
		while(true) {
			// Each fade rises 3 per second, so it lasts about a third of a second.
			timer += Global._deltaTime * 3.0f;
			
			if(timer >= 1.0f) {
				_text.color = Color.white;
				break;
			}
			_text.color = new Color(1,1,1,timer);
			yield return null;
		}
		
		yield return new WaitForSeconds(1.0f);

		timer = 0;
		while(true) {
			timer += Global._deltaTime * 3.0f;
			
			if(timer >= 1.0f) {
				_photo.color = Color.white;
				_photoFrame.color = Color.white;
				_spriteRing.color = Color.white;
				break;
			}
			_photo.color = new Color(1,1,1,timer);
			_photoFrame.color = _photo.color;
			_spriteRing.color = _photo.color;
			yield return null;
		}
		
		// 행복의나무 위치로 이동
		Vector3 startPos = _user.localPosition;
		// Sets the world position to the first chapter's and reads back the local position,
		// turning that world point into a local target.
		_user.position = ManagerWorld.instanse._listChapter[0].transform.position;
		Vector3 targetPos = _user.localPosition;
		
		startPos.z = 0;
		targetPos.z = 0;
		timer = 0;
		while(timer < 1.0f) {
			// The move takes about 3.3 s at 0.3 per second, clamped so the lerp ends exactly on
			// target.
			timer+= Global._deltaTime * 0.3f;
			if(timer > 1.0f) timer = 1.0f;
			
			// 타이머가 0.5이상이면 어두워짐
			if(timer >= 0.5f) {
				// Darkening covers only the second half: timer 0.75 gives alpha (0.75 - 0.5) * 2 =
				// 0.5.
				_textureClipping.color = new Color(0,0,0,((timer - 0.5f) * 2.0f));
			}

			_user.localPosition = Vector3.Lerp(startPos, targetPos, timer);
			yield return null;
		}
		
		// 플레이어 활성화
		User.instance.gameObject.SetActiveRecursively(true);
		
		// 이미지 저장해줌
		if(_photoTexture != null) {
			User.instance._texturePhoto.material = null;
			User.instance._texturePhoto.mainTexture = _photoTexture as Texture2D;
		}

		User.instance.EnterWorld();
		Destroy(gameObject);
		yield return null;
	}

	void Update() {
		// Cycles three ring frames ten times a second: at Time.time 1.25, 12 % 3 gives
		// "userFrameHeri0".
		_spriteRing.spriteName = "userFrameHeri" + ((int)(Time.time * 10) % 3);
		_spriteRing.MakePixelPerfect();
	}
}
