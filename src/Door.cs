/*
 * Drives the stage's goal door. It shows the remaining turn or time count on a board, blinks and
 * pulses that board when the count changes or runs low, shows an ice overlay whose frame follows
 * Global.iceCount, and opens once Global._leftCollectCount reaches zero. Awake publishes the
 * single instance through the static instanse field and resets the static _doorOpen flag. Start
 * picks the layout and label sprites from the clear and fail types and leaves the door closed.
 * Update then polls the shared Global counters every frame and calls OpenDoor, which clears the
 * target icons, handles leftover ice and sets _doorOpen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum DoorState {
	eNone,
	eOpen,
	eClose
}

public class Door : MonoBehaviour {
	void Awake () {
		instanse = this;
		_transform = transform;
		
		// _doorOpen is static, so it must be reset here or a true value from a previous stage
		// would carry into this one.
		_doorOpen = false;

		_iceSprite.spriteName = string.Empty;
		_iceSprite.enabled = false;
	}

	public static Door instanse = null;

	public static bool _doorOpen;

	void Destroy () {
		instanse = null;
	}

	[System.NonSerialized]
	public Transform		_transform;

	/// <summary>
	/// Stays eNone until Start sets eClose; while eNone or eOpen, Update stops right after the
	/// movement code.
	/// </summary>
	DoorState				_state				= DoorState.eNone;

	public float			offsetX				= 1f;
	public float			offsetY				= 1f;

	void Start () {
		_rootTransform = _center.transform;

		float startX = 22;
		float startY = -10;
		float startZ = -50;

		// Under the lava clear type the count board is removed, and Update skips all board logic
		// for lava as well.
		if (ManagerBlock.IsSetClearType(GameClearType.LAVA)) {
			Destroy(_board.gameObject);
		}

		// Rail and lava stages keep the starting local position as the origin Update slides the
		// door from; any other clear type has no cart, so the wheel and car objects are deleted.
		if (ManagerBlock.IsSetClearType(GameClearType.RAIL))
		{
			_startPos = _transform.localPosition;
		} else if (ManagerBlock.IsSetClearType(GameClearType.LAVA)) {
			_startPos = _transform.localPosition;
			
		} else {
			Destroy(_rootWheel);
			Destroy(_rootCar);
		}

		// Japanese keeps the label sprite set on the object; Korean and every other language swap
		// in a time or turn label matching the fail type, then resize it to the sprite's pixel
		// size.
		if (Global.systemLanguage == CurrLang.eJapan) {

		}else if (Global.systemLanguage == CurrLang.eKorean){

			if (ManagerBlock._failType == GameFailType.eTimer) {
				_targetText.spriteName	= "stage_timetext_kor";
			} else {
				_targetText.spriteName	= "stage_turntext_kor";
			}
			_targetText.MakePixelPerfect();

		} else {
			if (ManagerBlock._failType == GameFailType.eTimer) {
				_targetText.spriteName	= "stage_timetext_eng";
			} else {
				_targetText.spriteName	= "stage_turntext_eng";
			}
			_targetText.MakePixelPerfect();

		}
		
		_state = DoorState.eClose;

		// Timer stages swap the board background for the time target texture; turn stages keep the
		// existing one.
		if (ManagerBlock._failType == GameFailType.eTimer) {
			_boardType.mainTexture = Resources.Load("UI/target_time") as Texture;
		}

		Reflesh();
	}

	public	List<int>				anmimalIndex		= new List<int>();
	public	List<DoorBlock>			_listAnimal			= new List<DoorBlock>();
	[System.NonSerialized]
	public	List<int>				_crackCount			= new List<int>();
	List<DoorCrack>					_listCrack			= new List<DoorCrack>();
	
	List<GameObject> 				_targetList 		= new List<GameObject>();


	/// <summary>
	/// True once the shared remaining-collect counter is zero or below; the door's own state is not
	/// consulted.
	/// </summary>
	public bool IsCrear()
	{
		if (Global._leftCollectCount.Value<=0) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Takes one count off the first crack entry still above zero, so cracks wear down in list
	/// order; e.g. [0, 2, 1] becomes [0, 1, 1]. Does nothing when all entries are zero or the list
	/// is empty.
	/// </summary>
	public void PangCrack () {
		for (int i = 0; i < _crackCount.Count; i++) {
			if (_crackCount[i] > 0) {
				_crackCount[i]--;
				break;
			}
		}
	}

	/// <summary>
	/// Only eClose loads the closed texture; eNone and eOpen both show the open one.
	/// </summary>
	public void Reflesh () {
		if (_state == DoorState.eClose) {
			_sprite.mainTexture = Resources.Load("UI/door01") as Texture;
		} else {
			_sprite.mainTexture = Resources.Load("UI/door02") as Texture;
		}
	}

	/// <summary>
	/// アイスをカウントに合わせて、記したり、空っぽにしたり.
	/// </summary>
	public void refreshIce() {

		// Counts below 1 hide the overlay; otherwise the sprite name is built from the count, e.g.
		// 2 gives doorIce2. OpenDoor sets the count to -1, so a later call hides it.
		if (Global.iceCount < 1) {
			_iceSprite.spriteName = string.Empty;
			_iceSprite.enabled = false;
		} else {
			_iceSprite.enabled = true;
			_iceSprite.spriteName = "doorIce" + Global.iceCount;
		}
	}

	bool shakingDoor;
	
	public void shakeDoor() {//0527 揺れる動作追加

		Global.AudioPlay(Global._instanse._audioDiscountIce, AudioPriority.eOther);

		// The flag stops a second shake coroutine from starting while one runs; the sound still
		// plays on every call.
		if (!shakingDoor) {
			shakingDoor = true;
			StartCoroutine(shakingDoorcount());
		}
	}
	
	/// <summary>
	/// The board angle is sin(8t)/e^t times 20 degrees, a swing that fades as t grows at three
	/// times delta per frame; once t passes twice Global.PI90 the rotation is zeroed and the flag
	/// cleared so shakeDoor can start another.
	/// </summary>
	IEnumerator shakingDoorcount() {
		float timer = 0f;
		
		while(true) {
			timer += Global._deltaTime * 3f;
			
			if (timer > Global.PI90 * 2f) {
				_board.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				shakingDoor = false;
				yield break;
			}
			
			float ratio = Mathf.Sin(timer * 8) / Mathf.Exp(timer);
			
			_board.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, ratio * 20f));
			
			yield return null;
		}
	}


	public void	doorScaleShake() {
		StartCoroutine(doorScaleShaking());
	}
	
	/// <summary>
	/// Same damped sine as shakingDoorcount but applied to scale, up to 20 percent around 1; there
	/// is no guard flag, so overlapping calls run side by side and the last to finish leaves the
	/// scale at one.
	/// </summary>
	IEnumerator doorScaleShaking() {
		float timer = 0f;
		
		while(true) {
			timer += Global._deltaTime * 3f;
			
			if (timer > Global.PI90 * 2f) {
				_transform.localScale = Vector3.one;
				yield break;
			}
			
			float ratio = Mathf.Sin(timer * 8) / Mathf.Exp(timer);
			
			float colorRatio = Mathf.Sin(timer * .5f);
			
			_transform.localScale = Vector3.one * (1f + ratio * 0.2f);
			
			yield return null;
		}
	}


	/// <summary>
	/// Maps each animal slot through anmimalIndex to a collect-data index and returns target count
	/// minus popped count for the first slot whose collect type matches; e.g. target 20 with 7
	/// popped gives 13. Returns 0 when no slot matches. anmimalIndex needs at least as many entries
	/// as _listAnimal.
	/// </summary>
	public int LeftBlockCount(BlockType in_type) {
		
		for (int i = 0; i < _listAnimal.Count; i++) {
			
			int index = anmimalIndex[i];
			
			if ((int)in_type == ManagerBlock.instanse._data.collectType[index]) {
				
				return ManagerBlock.instanse._data.collectCount[index] - ManagerBlock.instanse._pangBlockCount[index];
			}
		}
		
		return 0;
	}

	//アニメーション(step1) 鍵の開錠
	void OpenDoor () {
		// Setting eOpen first makes later Update frames return early, so a closed door is opened
		// only once.
		_state = DoorState.eOpen;
		
		for (int i = 0; i < _listAnimal.Count; i++) {
			Destroy(_listAnimal[i].gameObject);
		}
		_listAnimal.Clear();//「クリアタイプが5匹連鎖」で同じドアで配置されてた5匹移動していたので消すように処理
		
		// The door effect is added as a child of this door so it follows its transform.
		GameObject effObj = NGUITools.AddChild(this.gameObject, ManagerBlock.instanse._effectDoor);

		foreach(GameObject go in _targetList) {
			Destroy(go);
		}
		_targetList.Clear();

		//ロックタイプの場合はカウントUIを非表示にするため
		if (!ManagerBlock.IsSetClearType(GameClearType.LAVA))
		{
			_boardCount.color = Color.white;
			_boardTweenPos.ResetToBeginning();
			_boardTweenPos.enabled = false;

			//鍵開錠時に凍っていたらダイナマイトを出現させる
			if (Global.iceCount > 0) {
				// -1 keeps the count below 1, so refreshIce just after hides the overlay and this
				// branch cannot run again.
				Global.iceCount = -1;

				Instantiate(ManagerBlock.instanse._effectCountICe, instanse._iceSprite.transform.position + new Vector3(0.08f, -0.01f, 0f), Quaternion.identity);

				instanse.shakeDoor();
				instanse.refreshIce();
				ManagerBlock.instanse.makeFreezeDynamite(false);//ダイナマイト追加
			}
		}
		Reflesh();
		_doorOpen = true;
	}

	float	time;
	
	/// <summary>
	/// followNextActiveで飛んできたリンゴや砂時計の着弾時トレース処理.
	/// </summary>
	/// <param name="in_count">リンゴ増減量.</param>
	public void AddApple(int in_count) {
		if (Time.time - time > 0.5f) {
			time	= Time.time;
		}
		
		// The counter change is clamped at zero, so a negative in_count larger than the remaining
		// turns leaves 0; the board tween then replays from its start and the label is refreshed.
		Global._moveCount.Value += in_count;
		
		if (Global._moveCount.Value < 0) {
			Global._moveCount.Value = 0;
		}
		_board.ResetToBeginning();
		_board.Play(true);

		SetDoorCount();
	}
	
	/// <summary>
	/// -1 never equals a count of zero or more, so the first comparison always writes the label.
	/// </summary>
	int _gameEndCount = - 1;
	/// <summary>
	/// Starting at Global.PI90 keeps Update's board pulse, which runs only while the timer is below
	/// that value, from playing before the first count change.
	/// </summary>
	float _gameEndTimer = Global.PI90;

	//目標回数の更新
	/// <summary>
	/// ドア(Door.cs)のカウント更新
	/// </summary>
	public void SetDoorCount() {
		// Rewrites the label only when the counter differs from the last shown value, and
		// resetting _gameEndTimer restarts Update's scale pulse on the board.
		if (ManagerBlock._failType == GameFailType.eTurn) {//手数タイプでクリアしなければならない時
			if (_gameEndCount != Global._moveCount.Value) {//ゲーム終了ポイントをリンゴを取って変更したかどうか判断
				_gameEndTimer = 0;//変更したならタイマーをリセット(点滅させるため)
				_gameEndCount = Global._moveCount.Value;
				_boardCount.text = _gameEndCount.ToString();//残り目数のアップデート
			}
		}else if (ManagerBlock._failType == GameFailType.eTimer) {//時間タイプでクリアしなければならない時
			if (_gameEndCount != Global._limitTime.Value) {//ゲーム終了ポイントをリンゴを取って変更したかどうか判断
				_gameEndTimer = 0;//変更したならタイマーをリセット(点滅させるため)
				_gameEndCount = Global._limitTime.Value;
				_boardCount.text = _gameEndCount.ToString();//残り目数のアップデート
			}
		}
	}
	
	
	public	GameObject		_root;
	public	GameObject		_center;
	
	Transform				_rootTransform;

	public	UISprite[] _wheels;

	public	UISprite		_spriteWheel;

	public GameObject _rootWheel;
	public GameObject _rootCar;

	public	UITexture				_sprite;
	public	TweenScale				_board;

	public 	TweenPosition			_boardTweenPos;


	public	UISprite				_iceSprite;

	[System.NonSerialized]
	public int		_indexY;
	[System.NonSerialized]
	public int		_indexX;

	bool	alarm;

	public	DoorBlock				_doorBlock;
	public	DoorCrack				_doorCrack;
	public	DoorScore				_doorScore;
	public	DoorRail				_doorRail;
	public	DoorKey					_doorKey;
	
	public	UITexture				_boardType;
	public	UILabel					_boardCount;
	public	DoorKey					_key;

	public	UISprite				_targetText;

	void Update () {

		if (ManagerBlock.IsSetClearType(GameClearType.RAIL) || ManagerBlock.IsSetClearType(GameClearType.LAVA))
		{
			// Rail and lava doors bob around y -55 on the inner root, while the door itself eases
			// toward a target that is Global.moveWay block intervals to the right of its start.
			_rootTransform.localPosition =
				Vector3.up * 
				(-55 + 
				Mathf.Sin(Time.time * 12f) * 1.4f);
			
			Vector3 targetPos = _startPos + Vector3.right * (Global.moveWay * Global._blockInterval);

			// Distance to the target times delta accumulates, and past 1 each wheel gets a random
			// doorwheel1 to doorwheel3 frame (the integer Random.Range excludes 4), so the wheels
			// flicker faster the farther the door is from its target and stop once it arrives.
			wheelTImer += Mathf.Abs(_transform.localPosition.x - targetPos.x) * Global._deltaTime;

			if (wheelTImer > 1f) {
				wheelTImer = 0f;

				foreach(UISprite sprite in _wheels) {
					sprite.spriteName = "doorwheel" + Random.Range(1, 4);
				}
			}

			// Lerping by delta each frame closes a fixed share of the remaining gap, giving an
			// ease-out.
			_transform.localPosition = Vector3.Lerp(_transform.localPosition, targetPos, Global._deltaTime * 1f);

		} else {

			// Other clear types only breathe vertically, 2 percent around offsetY.
			_rootTransform.localScale =
				new Vector3(offsetX,
				            offsetY + Mathf.Sin(Time.time * 3f) * 0.02f,
				            1);
		}
		
		if (_state == DoorState.eNone) {
			return;
		}

		if (_state == DoorState.eOpen) {
			return;
		}

		// Lava doors skip the counter, alarm and pulse logic because their board was removed in
		// Start.
		if (!ManagerBlock.IsSetClearType(GameClearType.LAVA))
		{
			if (ManagerBlock._failType == GameFailType.eTurn) {
				if (_gameEndCount != Global._moveCount.Value) {
					_gameEndTimer = 0;
					_gameEndCount = Global._moveCount.Value;
					_boardCount.text = _gameEndCount.ToString();
				}
				
				// The alarm runs at 5 turns or fewer, or at 10 seconds or fewer on timer stages,
				// but not at exactly 0 and not after the stage is cleared.
				if (Global._moveCount.Value <= 5) {
					alarm = true;
				}
				else{
					alarm = false;
				}
				if (Global._moveCount.Value == 0) {
					alarm = false;
				}
			} else {
				if (_gameEndCount != Global._limitTime.Value) {
					_gameEndTimer = 0;
					_gameEndCount = Global._limitTime.Value;
					_boardCount.text = _gameEndCount.ToString();
				}
				if (Global._limitTime.Value <= 10) {
					alarm = true;
				}
				else{
					alarm = false;
				}
				if (Global._limitTime.Value == 0) {
					alarm = false;
				}
			}
			if (ManagerGame.instanse.isStageClear) {
				alarm = false;
			}
			if (alarm) {
				if (!_boardTweenPos.enabled) {
					_boardTweenPos.ResetToBeginning();
					_boardTweenPos.Play(true);
				}
				// Truncating Time.time * 10 flips parity every tenth of a second, so the label
				// alternates white and red.
				if ((int)(Time.time * 10f) % 2 == 1) {
					_boardCount.color = Color.white;
				} else {
					_boardCount.color = Color.red;
				}
			} else {
				// Switching the alarm off resets the tween and colour once, while the tween is
				// still enabled.
				if (_boardTweenPos.enabled) {
					_boardCount.color = Color.white;
					_boardTweenPos.ResetToBeginning();
					_boardTweenPos.enabled = false;
				}
			}
			
			// While the scale tween is idle, the board scale is 0.7 plus 0.3 times the sine of
			// _gameEndTimer, which rises at four times delta from the reset a count change makes.
			if (!_board.enabled) {
				if (_gameEndTimer < Global.PI90) {
					_board.cachedTransform.localScale = Vector3.one * (0.7f + Mathf.Sin(_gameEndTimer) * 0.3f);
				}
			}
			
			_gameEndTimer += Global._deltaTime * 4f;
		}
		
		// Checked on every frame the door is closed; this is where the door actually opens.
		if (Global._leftCollectCount.Value <= 0) {
			OpenDoor();
		}
	}

	/// <summary>
	/// Set only for rail and lava stages in Start; Update's slide target is measured from it.
	/// </summary>
	Vector3 _startPos;

	float wheelTImer = 0f;
}
