/*
 * Represents one enemy in battle: it loads its body texture by _index, shows its life gauge and
 * turn countdown, and animates appearing, attacking, taking damage, freezing and dying. Callers
 * outside the class drive it through ActionTurnDown, ActionAttack, ActionDamage, ActionDead and
 * CreateSkillEffectFreeze. When the enemy is frozen, the turns it takes are used up from
 * stateCount instead of _turn. On death it removes itself from ManagerBattle._enemyList and
 * destroys its GameObject.
 */
using UnityEngine;
using System.Collections;

public class UnitEnemy : MonoBehaviour {
	private const string					IDLE_ANIMATION_NAME				= "idle";
	private const string					APPEAR_ANIMATION_NAME			= "appear";
	private const string					DEAD_ANIMATION_NAME				= "dead";
	private const string					GET_DAMAGE_ANIMATION_NAME		= "damage";
	private const string					FREEZE_EFFECT_SPRITE_FIRST_NAME = "skill_ice";
	private const string					BODY_SPRITE_PATH				= "Enemy/";
	private const string					BODY_SPRITE_FIRST_NAME			= "enemy";
	
	private const float						NOIZE_GROUND_TIME				= 0.4f;
	private const float						MINIMUM_BODY_SIZE				= 0.7f;
	private const float						MAXMIMUM_BODY_SIZE				= 1;
	
	[HideInInspector]	public UnitState		unitState					= UnitState.NORMAL;
	/// <summary>
	/// Holds the freeze turns left; SetSkillEffectFreeze sets it and DecStateCount counts it down.
	/// </summary>
	[HideInInspector]	public int				stateCount					= 0;
	/// <summary>
	/// Works with _afterLife: SetIsLive subtracts damage ahead of time and clears this flag, while
	/// _life changes only when ActionDamage lands.
	/// </summary>
	[HideInInspector]	public bool				_isLive						= true;
	[HideInInspector]	public Transform		_transform					= null;
	[SerializeField]	private UITexture		_body						= null;
	[SerializeField]	private UISprite		_shadow						= null;
	[SerializeField]	private UILabel			_textTurn					= null;
	[SerializeField]	private UILabel			_textLife					= null;
	[SerializeField]	private UISlider		_gaugeLife					= null;
	// header info
	[HideInInspector]	public bool				_bBoss						= false;
	[HideInInspector]	public int				_index						= 0;
	/// <summary>
	/// -1 means the enemy plays idle at once; 0 plays the appear animation at once; a positive
	/// value first hides the enemy for that many seconds.
	/// </summary>
	[HideInInspector]	public float			_appearDelay				= -1f;
	[HideInInspector]	public float 			bodyHeight;
	[HideInInspector]	public float 			bodyWidth;
	// client info
	[HideInInspector]	public Protocol_EnemyCdn_	_data;
	[HideInInspector]	public int				_life;
	[HideInInspector]	public int				_afterLife					= 0;
	[HideInInspector]	public int				_turn;
	[SerializeField]	private UISprite		skillEffect					= null;
						GameObject				particleFreeze				= null;
						float					damageEffectTimer			= 0;
	readonly			Color					FOREGROUND_STAR_TRY_MODE_COLOR = new Color( 0, 1, 1 );
	readonly			Color					FREEZE_STATE_TURN_COUNT_COLOR = new Color( 143 / 255f, 221 / 255f, 1f );		// 카운트 다운 글씨의 색상
	readonly			Color					FREEZE_STATE_BODY_COLOR		= new Color( 18 / 255f, 120 / 255f, 1f );			// 적 아이콘의 색상
	readonly			Color					GET_DAMAGE_BODY_COLOR		= new Color(1f, 0.5f, 0.5f);
	readonly			Vector3					FREEZE_SKILL_EFFECT_MINIMUM_SIZE = new Vector3(0.7f, 0.7f, 1);												// 적 아이콘의 크기
	
	void Awake() {
		_transform = transform;
		stateCount = 0;
	}
	
	IEnumerator Start() {
		// sizeRatio is read before the texture is replaced, so it uses the prefab's width; a width
		// of 150 gives a shadow raised 7.5 and scaled 1.5.
		float sizeRatio = _body.width / 100f;
		// Loads the texture from path "Enemy/enemy" plus the index padded to three digits, so
		// index 7 loads "Enemy/enemy007".
		_body.mainTexture = Resources.Load(BODY_SPRITE_PATH + BODY_SPRITE_FIRST_NAME + string.Format("{0:D3}", _index)) as Texture;
		_body.MakePixelPerfect();
		// After MakePixelPerfect these hold the texture's own size; UnitAnimalAttack uses them to
		// aim its shots and to decide where they hit.
		bodyHeight = _body.height;
		bodyWidth = _body.width;
		_shadow.transform.localPosition = Vector3.up * 5f * sizeRatio;
		_shadow.transform.localScale = Vector3.one * sizeRatio * 1f;
		_life = _data.GetLife();
		_afterLife = _life;
		_turn = _data.at;
		unitState = UnitState.NORMAL;
		skillEffect.gameObject.SetActive(false);
		//최초 시작시 turn 카운트를 +1해서 보여주는 문제 수정(적 처음 등장시 카운트가 2로 보이는 것처럼 느껴지는 문제)
		if ( ManagerTool.instanse == null &&
			 MonoSingleton<ManagerData>.Instance._battleStageData.Count == 0 &&
			 ManagerBattle.instance._stage == 0  ) {
			_turn = 1;
		}
		// 체리 0개 모드일 경우 글씨 색상 변경
		if ( ManagerBattle.instance != null && ManagerBattle.instance._starTryMode ) {
			_gaugeLife.foregroundWidget.color = FOREGROUND_STAR_TRY_MODE_COLOR;
		}
		RefreshLifreUI();
		RefreshTurnCountUI();
		if (_appearDelay == -1f) {
			_body.GetComponent<Animation>().Play(IDLE_ANIMATION_NAME);
		} else {
			Vector3 pos = _transform.localPosition;
			// While waiting, the enemy is parked 3000 units up and out of view, then put back at
			// its saved position.
			_transform.localPosition = Vector3.up * 3000;
			if ( _appearDelay > 0 ) {
				yield return new WaitForSeconds( _appearDelay );
			}
			_transform.localPosition = pos;
			_body.GetComponent<Animation>().Play(APPEAR_ANIMATION_NAME);
			_body.GetComponent<Animation>().PlayQueued(IDLE_ANIMATION_NAME);
		}
	}
	
	void Update() {
		if (unitState == UnitState.NORMAL) {
			// At 2 turns the green channel pulses between 0 and 1, so the text shifts between red
			// and yellow. At 1 turn it switches between white and red every 1/8 second, e.g.
			// Time.time 1.3 gives 10, which is even, so red.
			if (_turn == 2) {
		        _textTurn.color = new Color(1, Mathf.PingPong(Time.time * 1.5f, 1f), 0);
			} else if (_turn == 1) {
				if ((int)(Time.time * 8) % 2 == 1) {
					 _textTurn.color = Color.white;
				} else {
					_textTurn.color = Color.red;
				}
			} else if (_turn < 1) {
				_textTurn.color = Color.red;
			} else {
		        _textTurn.color = Color.white;
			}
			// Enemies whose inx is 1 or 2 squash and stretch, with x and y scale moving in
			// opposite directions by up to 0.15.
			if (_data.inx == 1 || _data.inx == 2) {
				float sin = Mathf.Sin(Time.time * 10f) * 0.15f;
		        _body.cachedTransform.localScale = new Vector3(1 + sin, 1 - sin, 1f);
			}
			// The red tint lasts 0.06 from ActionDamage. It counts down only in NORMAL state, so
			// the freeze color is not overwritten while the enemy is frozen.
			if (damageEffectTimer > 0) {
				damageEffectTimer -= Global._deltaTime;
				_body.color = GET_DAMAGE_BODY_COLOR;
				if (damageEffectTimer <= 0) {
					_body.color = Color.white;
				}
			}
		} else if (unitState == UnitState.FREEZE) {
			_textTurn.color = FREEZE_STATE_TURN_COUNT_COLOR;
		}
    }
	// 체리 획득 애니메이션
	public void ActionDead() {
		StartCoroutine("CoDead");
	}
	IEnumerator CoDead() {
		float timer = 0;
		// The enemy is unfrozen first so its ice sprite, tint and freeze particle are removed
		// before the death animation.
		if (unitState == UnitState.FREEZE) {
			SetState(UnitState.NORMAL);
		}
		if (_bBoss) {
			Global.AudioPlay(Global.GetAudioBattle((int)BattleAudio.audioBattleBossDead), AudioPriority.eSystem);
			_body.GetComponent<Animation>().Play(DEAD_ANIMATION_NAME);
			timer = 0;
			if (Global._bgm) {
				ManagerGame.instanse.GetComponent<AudioSource>().Stop();
			}
			int life = 0;
			int lifeAll = 0;
			int cherryCount = 0;
			// Sums remaining and total life over every entry in _enemyList; lifeAll of 0 would
			// make the ratio NaN.
			for (int i=0; i<ManagerBattle.instance._enemyList.Count; i++) {
				if (ManagerBattle.instance._enemyList != null ) {																//로컬 에러 조건 강화
					if (ManagerBattle.instance._enemyList[i]._life > 0) {                                                        // 몬스터HP가 0보다 높으면
						life += ManagerBattle.instance._enemyList[i]._life;
					}
					lifeAll += ManagerBattle.instance._enemyList[i]._data.GetLife();
				}
			}
			// Traced: with every enemy's life at 0, the ratio is 1, so with c = 10 and a random
			// factor of 0.85 the result is 2 * 10 * 0.85 = 17 cherries. Enemies that still have
			// life lower the count.
			cherryCount = (int)((1f - (float)life / (float)lifeAll) * (2 * WindowBattleStage._selectStageData.c * UnityEngine.Random.Range(MINIMUM_BODY_SIZE, 1)));

			// cherryCount 개수 만큼 애니메이션 이펙트 생성, UI 대체함
			AudioClip audioCandy = Global.GetAudioBattle((int)BattleAudio.audioCreateCherry);
			Vector3 pos = _transform.localPosition;
			// One cherry spawns every 0.07 s, with sound on every second cherry.
			for (int i=0; i<cherryCount; i++) {
				ComboCherry comboCherry = NGUITools.AddChild(ManagerMenu.instance._anchorCenter.gameObject, ManagerBattle.instance._objComboCherryL).GetComponent<ComboCherry>();
				comboCherry._transform.localPosition = pos;

				if (i % 2 == 0 && audioCandy != null && Global._soundEffect) {
					AudioSource.PlayClipAtPoint(audioCandy, Vector3.zero);
				}
				timer += 0.07f;
				yield return new WaitForSeconds(0.07f);
			}
			// Pads the cherry phase to at least 1.5 s; 10 cherries take 0.7 s, so the code waits
			// 0.8 s more.
			if (timer < 1.5f) {
				yield return new WaitForSeconds(1.5f - timer);
			}
			timer = 0;
			while (true) {
				timer += Global._deltaTime * 1.5f;
				// timer is clamped to exactly 1 so the equality check below can end the fade at
				// alpha 0, about 2/3 of a time unit after it starts.
				if (timer >= 1f) {
					timer = 1f;
				}
				float alpha = (1 - timer);
				_body.color = new Color(1f, 1f, 1f,alpha);
				_shadow.color = new Color(1f, 1f, 1f,alpha);
				if (timer == 1f) {
					break;
				}
				yield return null;
			}
			// 체리 이펙트가 없어질때까지 대기
			while (ComboCherry.listCherry.Count > 0 ) {
				yield return null;
			}
			ManagerBattle.instance._enemyList.Remove(this);
			Destroy(this.gameObject);
		} else {
			_body.GetComponent<Animation>().Stop();
			AudioClip tempAudio = Global.GetAudioBattle((int)BattleAudio.audioBattleEnemyDead);
			if(tempAudio != null)	
				Global.AudioPlay(tempAudio, AudioPriority.eSystem);
			while (true) {
				// At rate 2, timer reaches 1 after about half a unit. The body shakes by random
				// offsets of up to 14 by 4, and alpha falls from 1 at 0.5 to 0 at 1, e.g. 0.5 at
				// timer 0.75.
				timer += Global._deltaTime * 2f;
				if (timer >= 1f) {
					ManagerBattle.instance._enemyList.Remove(this);
					Destroy(this.gameObject);
				}
				_body.cachedTransform.localPosition = new Vector3(UnityEngine.Random.value * 14, UnityEngine.Random.value * 4, 0);
				if (timer > 0.5f) {
					float alpha = 1f - (timer - 0.5f) * 2f;
					_body.color = new Color(1f, 1f, 1f,alpha);
					_shadow.color = new Color(1f, 1f, 1f,alpha);
				}
				yield return null;
			}
		}
		yield return null;
	}
	
	public void ActionTurnDown() {
		// A frozen enemy spends its turn on the freeze count, so its attack countdown does not
		// move.
		if (unitState == UnitState.NORMAL) {
			DecTurn();
		} else {
			DecStateCount();
		}
	}
	
	void DecStateCount() {
		stateCount--;
		// When the count reaches 0 the enemy unfreezes. Otherwise the ice sprite drops a level,
		// e.g. from 3 to 2 it shows "skill_ice2".
		if (stateCount <= 0) {
			SetState(UnitState.NORMAL);
		} else {
			if (unitState == UnitState.FREEZE) {
				Instantiate(ManagerBlock.instanse._effectCountICe, transform.position, Quaternion.identity);
				Global.AudioPlay(Global._instanse._audioDiscountIce, AudioPriority.eOther);
				RefreshStateEffect(stateCount);
			}
		}
	}
	
	void RefreshStateEffect(int level) {
		SetSkillEffectFreeze(level);
	}
	
	void SetState(UnitState state) {
		UnitState prevState = unitState;
		unitState = state;
		// Cleanup runs only when leaving FREEZE; setting NORMAL from NORMAL only assigns the
		// state.
		if (prevState == UnitState.FREEZE) {
			_body.GetComponent<Animation>().Stop();
			_body.transform.localPosition = Vector3.zero;
			_body.GetComponent<Animation>().Play(GET_DAMAGE_ANIMATION_NAME);
			_body.GetComponent<Animation>().PlayQueued(IDLE_ANIMATION_NAME);
			skillEffect.gameObject.SetActive(false);
			_body.color = Color.white;
			Global.AudioPlay(Global._instanse._audioDiscountIce, AudioPriority.eOther);
			Instantiate(ManagerBlock.instanse._effectCountICe, transform.position, Quaternion.identity);
			if (particleFreeze != null) {
				Destroy(particleFreeze);
				particleFreeze = null;
			}
		}
	}
	
	public void CreateSkillEffectFreeze(int skillLevel) {
		// A freeze applies only if it lasts longer than the turns already left, so a level 1
		// freeze on an enemy with 2 turns left does nothing.
		if (stateCount < skillLevel) {
			CreateFreezeEffect();			// 배경 질감을 살리기위한
			SetSkillEffectFreeze(skillLevel);
		}
	}
	
	void SetSkillEffectFreeze(int skillLevel) {
		stateCount = skillLevel;
		skillEffect.gameObject.SetActive(true);
		skillEffect.spriteName = FREEZE_EFFECT_SPRITE_FIRST_NAME + skillLevel;
		skillEffect.MakePixelPerfect();
		float bodyWidth = _body.width;
		float bodyHeight = _body.height;
		float skillWidth = skillEffect.width;
		float skillHeight = skillEffect.height;
		// Sizing example: body width 100 and ice width 200 give 0.5, raised by 10% to 0.55, which
		// is below 0.7, so the ice uses the minimum scale. Body height 300 and ice height 200 give
		// 1.5, so the ice moves down by 5.
		float ratioWidth = bodyWidth / skillWidth;
		float ratioHeight = bodyHeight / skillHeight;
		ratioWidth += ratioWidth * 0.1f;
		// 얼음 이펙트 사이즈 조절
		_body.GetComponent<Animation>().Stop();
		_body.color = FREEZE_STATE_BODY_COLOR;
		if (ratioWidth < MINIMUM_BODY_SIZE) {
			skillEffect.transform.localScale = FREEZE_SKILL_EFFECT_MINIMUM_SIZE;
		}
		if (ratioHeight > 1) {
			skillEffect.transform.localPosition = Vector3.down * (ratioHeight - 1) * 10;
		}
		// Setting unitState directly skips SetState, so no unfreeze cleanup runs when the freeze
		// is refreshed.
		unitState = UnitState.FREEZE;
		// Only one freeze particle exists at a time; SetState destroys it when the enemy leaves
		// FREEZE.
		if (particleFreeze == null) {
			particleFreeze = GameObject.Instantiate(ManagerBattle.instance._objFreezeEffect) as GameObject;
			particleFreeze.transform.position = transform.position + Vector3.up * 0.02f;
		}
	}

	public void DecTurn() {
		// _turn can go below 0. At 0 or below the last-turn sound plays, and ActionAttack will
		// then start an attack.
		_turn--;
		if (_turn <= 0) {
			Global.AudioPlay(Global.GetAudioBattle((int)BattleAudio.audioBattleDecEnemyLastTurnCount), AudioPriority.eSystem);
		} else {
			Global.AudioPlay(Global.GetAudioBattle((int)BattleAudio.audioBattleDecEnemyTurnCount), AudioPriority.eSystem);
		}
		RefreshTurnCountUI();
		StartCoroutine(CoWarring());
	}

	public void ActionAttack(int in_index) {
		// in_index selects the target in ManagerBattle._blockList.
		if (_turn <= 0) {
			StartCoroutine(CoAttack(in_index));
		}
	}
	
	IEnumerator CoAttack(int in_index) {
		_body.GetComponent<Animation>().Stop();
		Vector3 startPos = _body.cachedTransform.position;
		Vector3 endPos = ManagerBattle.instance._blockList[in_index]._transform.position;
		Vector3 startPosShadow = _shadow.cachedTransform.position;
		Vector3 endPosShadow = endPos;
		Global.AudioPlay(Global.GetAudioBattle((int)BattleAudio.audioBattleAtkEnemy), AudioPriority.eSystem);
		float timer = 0;
		while (true) {
			// The forward leg runs at rate 3, about a third of a unit, eased by the sine of
			// Global.PI90 * timer. The body arcs up to 0.2 at the midpoint and tilts toward -50
			// degrees, while the shadow follows the straight line.
			timer += Global._deltaTime * 3;
			float ratio = Mathf.Sin(Global.PI90 * timer);
			_body.cachedTransform.position = Vector3.Lerp(startPos, endPos, ratio) + Vector3.up * Mathf.Sin(ratio * Mathf.PI) * 0.2f;
			_shadow.cachedTransform.position = Vector3.Lerp(startPosShadow, endPosShadow, ratio);
			_body.cachedTransform.localRotation = Quaternion.Euler(0, 0, timer * -50);
			if (timer >= 1f)
				break;
			yield return null;
		}
		// 충돌 이펙트
		timer = 0;
		GameObject effect = GameObject.Instantiate(ManagerBattle.instance._objAnimalDamageEffect) as GameObject;
		effect.transform.position = endPos;
		yield return null;
		// Setting noizeGroundTimer one frame after the hit effect spawns gives the ground-shake
		// cue.
		ManagerBlock.instanse.noizeGroundTimer = 0.5f;

		// 강한 충돌
		while (true) {
			timer += Global._deltaTime;
			if (timer >= 0.2f) {
				break;
			}
			yield return null;
		}
		timer = 0;
		while (true) {
			// The return leg runs at rate 2 and undoes the tilt. Afterwards both positions are set
			// exactly to the start so no easing error remains.
			timer += Global._deltaTime * 2f;
			float ratio = Mathf.Sin(Global.PI90 * timer);
			_body.cachedTransform.position = Vector3.Lerp(endPos, startPos, ratio) + Vector3.up * Mathf.Sin(ratio * Mathf.PI) * 0.2f;
			_shadow.cachedTransform.position = Vector3.Lerp(endPosShadow, startPosShadow, ratio);
			_body.cachedTransform.localRotation = Quaternion.Euler(0, 0, (1f - timer) * -50);
			if (timer >= 1f)
				break;
			yield return null;
		}
		_body.cachedTransform.position = startPos;
		_shadow.cachedTransform.position = startPosShadow;
		_body.GetComponent<Animation>().Play(IDLE_ANIMATION_NAME);
		yield return new WaitForSeconds(0.2f);

		// The countdown restarts from _data.at only after the attack and a 0.2 s pause.
		_turn = _data.at;
		RefreshTurnCountUI();

		yield return null;
	}

	public void ActionDamage(int in_damage) {
		Global.AudioPlay(ManagerBattle.instance._audioDamageEnemy, AudioPriority.eSystem);
		damageEffectTimer = 0.06f;
		if (unitState == UnitState.NORMAL) {
			_body.GetComponent<Animation>().Stop();
			_body.GetComponent<Animation>().Play(GET_DAMAGE_ANIMATION_NAME);
			_body.GetComponent<Animation>().PlayQueued(IDLE_ANIMATION_NAME);
		} else if (unitState == UnitState.FREEZE) {
			// A frozen enemy plays the damage animation without queuing idle, so it does not
			// resume idling while still frozen.
			_body.GetComponent<Animation>().Stop();
			_body.GetComponent<Animation>().Play(GET_DAMAGE_ANIMATION_NAME);
		}
		// _life is clamped at 0; reaching 0 here does not start death, which ActionDead does.
		_life -= in_damage;
		if (_life < 0) {
			_life = 0;
		}
		RefreshLifreUI();
	}
	// 체력바 재설정, 숫자 표시
	void RefreshLifreUI() {
		// The gauge shows the fraction of full life, e.g. 30 of 120 gives 0.25.
		_gaugeLife.value = (float)_life / _data.GetLife();
		_textLife.text = _life.ToString();
	}
	
	public void RefreshTurnCountUI() {
        _textTurn.text = _turn.ToString();
        // White is only the reset color; while the enemy is NORMAL, Update recolors the text on
        // the next frame.
        _textTurn.color = Color.white;
	}
	
	IEnumerator CoWarring() {
		float timer = 0;
		while (true) {
			// The turn text pops from 3x scale back to 1x over about 0.2 units.
			timer += Global._deltaTime * 5f;
			if (timer >= 1f) {
				_textTurn.transform.localScale = Vector3.one;
				break;
			}
			_textTurn.transform.localScale = Vector3.one * Mathf.Lerp(3f, 1f, timer);
			yield return null;
		}
		yield return null;
	}
	
	public void SetIsLive( int in_damage ) {
		// _isLive flips once, when the predicted life reaches 0 or less; calls after that are
		// ignored.
		if( _isLive == true ) {
			_afterLife -= in_damage;
			if( _afterLife <= 0 ) {
				_isLive = false;
			}
		}
	}

	void CreateFreezeEffect() {						// 배경을 갈라지는 효과
		ManagerBlock.instanse.noizeGroundTimer = NOIZE_GROUND_TIME;
		Global.AudioPlay(Global._instanse._audioGetIceApple, AudioPriority.eSystem);
		GameObject obj = GameObject.Instantiate(ManagerBattle.instance._objFreezeBarEffect) as GameObject;
		obj.transform.position = transform.position + Vector3.up * 0.02f;
	}
	
	public void SetSpriteDepth(int depth) {
		_body.depth = depth;
	}
	public void SetEffectSpriteDepth(int depth) {
		skillEffect.depth = depth;
	}
}
