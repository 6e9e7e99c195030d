/*
 * Shows one or more friends as a thumbnail badge on a world-map stage and opens their profile when
 * tapped. Start picks a frame sized to the friend count, clones the photo texture into a two-row
 * grid, sets the class icon and draw depths, then starts photo loading. Photos download one at a
 * time into the grid slots, and progress is kept in endPhotoCount so a disabled and re-enabled
 * badge resumes where it stopped. SelectUser plays a short grow animation that opens the profile
 * window partway through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 월드맵에서 친구 캐릭터를 가지고 있는 스크립트
public class UserFriend : MonoBehaviour {
	/// <summary>
	/// Owning stage; its _localIndex sets the draw depth and its _stageIndex is used for the
	/// pocket-event position.
	/// </summary>
	[System.NonSerialized]
	public StageItem _stage;

	public UISprite _spriteFrame;
	[System.NonSerialized]
	public Transform _transform;

	public UITexture _spriteClass;
	
	// 플레이어 사진이 들어갈 부분
	public UITexture _texturePhoto;
	
	/// <summary>
	/// Set only once every photo up to the cap has been attempted and at least one friend exists;
	/// after that OnEnable no longer reloads.
	/// </summary>
	bool endPhoto = false;
	/// <summary>
	/// Index of the next friend whose photo is to be loaded; shared with CoPhotoLoad so loading
	/// resumes after a disable.
	/// </summary>
	int endPhotoCount = 0;
	
	// 친구 데이타
	[System.NonSerialized]
	public List<UserProfile> _dataList = new List<UserProfile>();
	
	// 사진이 로딩된 스프라이트
	List<UITexture> _photoSprite = new List<UITexture>();

	// 사진 로딩 시간 딜레이
	[System.NonSerialized]
	public float _delayPhoto = 2.1f;

	void Awake() {
		_transform = transform;
	}
	
	void Start () {
		// 가장 높은 점수를 찾음
		int maxStar = 0;
		foreach(UserProfile data in _dataList) {
			if(data._flower > maxStar) maxStar = data._flower;
		}
		
		// 보유하고 있는 클래스 아이콘을 표시함
		if(_dataList.Count == 1) {		// 1명일 경우만 클래스카드 표시함
			// A zero classChkBtn means the icon comes from the star-derived class; for a single
			// friend maxStar is just that friend's _flower.
			if(_dataList[0].classChkBtn == 0) {
				// The class number is zero-padded to three digits, so class 7 loads
				// "World/Class/class007".
				_spriteClass.mainTexture = Resources.Load ("World/Class/class" + string.Format("{0:D3}", Global.GetClassByStar(maxStar))) as Texture;
				_spriteClass.MakePixelPerfect();
			}
			else {
				// Toy indices above 1000 name a bonus decoration with a level: idxSelectToy 1003
				// with levSelectToy 2 loads "bonusdeco3_2".
				if(_dataList[0].idxSelectToy > 1000) {
					_spriteClass.mainTexture = Resources.Load ("World/BonusDeco/bonusdeco" + (_dataList[0].idxSelectToy - 1000).ToString() + "_" + _dataList[0].levSelectToy) as Texture;
					_spriteClass.MakePixelPerfect();
				}
				else {
					_spriteClass.mainTexture = Resources.Load ("World/Class/class" + string.Format("{0:D3}", _dataList[0].idxSelectToy)) as Texture;
					_spriteClass.MakePixelPerfect();
				}
			}
		}
		
		// ui의 depth 설정
		int depth = 300 - _stage._localIndex * 10;
		_texturePhoto.depth = depth;
		_spriteFrame.depth  = depth + 1;
		_spriteClass.depth = depth + 2;
		
		// 친구 수에 따라서 다르게 표시 해줌
		int maxWidth = 1;
		// Counts 7 and up give 4 columns (8 slots), 5–6 give 3 (6 slots), 2–4 give 2 (4 slots); 0
		// or 1 keep the single photo.
		if(_dataList.Count > 6) {		// 친구가 7명 이상일 경우엔 맥스 8명만 표시해줌
			_spriteFrame.spriteName = "thumbnail8_1";
			_spriteFrame.MakePixelPerfect();
			maxWidth = 4;
			_spriteClass.cachedTransform.localPosition = new Vector3(52.0f, 22, 0);
		}
		else if(_dataList.Count > 4) {		// 친구가 5명 이상일 경우엔 맥스 6명만 표시해줌
			_spriteFrame.spriteName = "thumbnail6_1";
			_spriteFrame.MakePixelPerfect();
			maxWidth = 3;
			_spriteClass.cachedTransform.localPosition = new Vector3(39, 22, 0);
		}
		else if(_dataList.Count > 1) {		// 친구가 2명 이상일 경우엔 맥스 4명만 표시해줌
			_spriteFrame.spriteName = "thumbnail4_1";
			_spriteFrame.MakePixelPerfect();
			maxWidth = 2;
			_spriteClass.cachedTransform.localPosition = new Vector3(27, 22, 0);
		}
		
		if(maxWidth == 1) {			// 1쌍 이하라면 사진1장만 표시해줌
			_photoSprite.Add(_texturePhoto);
		}
		else {
			// Centres the grid: with 4 columns x starts at 5 - 27*1.75 = -42.25, giving columns at
			// -42.25, -15.25, 11.75 and 38.75 with 27-unit steps.
			Vector3 position = new Vector3(5.0f + -27.0f * ((maxWidth - 0.5f) / 2), 37.5f);
			
			for(int j=0; j<2; ++j) {
				for(int i=0; i<maxWidth; ++i) {
					UITexture sprite = null;
					
					// The first slot reuses the existing photo texture; the rest are clones added
					// as children of this badge.
					if(j == 0 && i == 0) {
						sprite = _texturePhoto;
					} else {
						sprite = NGUITools.AddChild(gameObject, _texturePhoto.gameObject).GetComponent<UITexture>();
					}
						
					sprite.cachedTransform.localScale = Vector3.one * 0.61f;
					sprite.cachedTransform.localPosition = position + new Vector3(27 * i, 27 * j, 0);	// 목록을 표시함
					_photoSprite.Add(sprite);
				}
			}
		}
		
		// Called here because the grid slots only exist now; CoPhotoLoad indexes _photoSprite by
		// friend index.
		OnEnable();
		
		if(ManagerData.Instance.IsPocketEvent()) {
			_transform.localPosition = PocketEventManager.Instance.GetPositionByPocketEvent(_stage._stageIndex, _transform.localPosition);
		}
	}
	
	void OnEnable() {
		if(endPhoto == false) {
			if(_dataList.Count > 0) {
				StartCoroutine(CoPhotoLoad());
			}
		}
	}
	
	IEnumerator CoPhotoLoad() {
		// Caps loading at the eight grid slots even when more friends are listed.
		int maxCount = Mathf.Min(_dataList.Count, 8);	// 최대 8개까지만 표시를 해준다
		
		// Starts from endPhotoCount so a restart after re-enable skips photos already handled.
		for(int i = endPhotoCount; i < maxCount; ++i) {
			yield return new WaitForSeconds(Random.Range(0.1f,0.3f));
			
			// 이미지 로딩
			IEnumerator loader = PhotoHelp.WWW_LoadImage(_dataList[i]._photoURL);
			while(loader.MoveNext()) {
				yield return loader.Current;
			}
			
			// A failed load leaves the slot's existing texture and still counts as done.
			if(null != loader.Current) {
				Texture temp = loader.Current as Texture;
				
				_photoSprite[i].material = null;
				_photoSprite[i].mainTexture = temp as Texture2D;
				_photoSprite[i].color = Color.white;
			}
			
			++endPhotoCount;
			
			yield return null;
		}
		if(endPhotoCount == maxCount ) {
			if(endPhotoCount > 0) {
				endPhoto = true;
			}
		}

		yield return null;
	}
	
	// 월드맵에서 친구를 선택하는 함수
	public void SelectUser() {
		// Ignores taps while a profile, animal-detail or grow-item window is open.
		if(WindowFriendProfile.instance != null || WindowAnimalDetailInfo.instance != null || WindowGrowItem._instance != null) {
			return;
		}
		
		if(Global.CanClickButton() == false) return;
		Global.InitClickTime();
		Global.AudioPlay(Global._instanse._audioPokoButton, AudioPriority.eSystem);

		StartCoroutine(CoSelectStage());
	}
	
	IEnumerator CoSelectStage() {
		// 크기를 키우고
		float timer = 0.6f;
		bool openWindow = false;
		while(true) {
			timer += Global._deltaTime * 2.5f;
			if(timer >= 1.0f) break;
			
			if(timer > 0.8f && openWindow == false) {
				// Checked again because another window may have opened after the tap.
				if(WindowFriendProfile.instance == null && WindowAnimalDetailInfo.instance == null && WindowGrowItem._instance == null) {
					ManagerMenu.instance.OpenWindow("WindowFriendProfile", false, false);
					// The profile window reads the friend list through this badge.
					WindowFriendProfile.instance._data  = this;
				}
				openWindow = true;
			}
			
			_transform.localScale = Vector3.one * timer;
			yield return null;
		}

		// Snaps to full size because the loop exits as soon as the timer reaches 1, before
		// applying that last scale.
		_transform.localScale = Vector3.one * 1.0f;
		
		yield return null;
	}
}
