/*
 * Flies an ice marble sprite from startPos to targetPos along a spinning arc, then swaps it for a
 * texture burst that freezes the enemies. Update drives the flight while showEffect is false. Once
 * timer passes maxTime, Update snaps the marble to the target, sets showEffect so later frames
 * return at once, and starts the burst coroutine. The coroutine reuses timer and destroys the
 * whole object when it ends. startPos, targetPos and freezeLevel must be set before the first
 * Update runs.
 */
using UnityEngine;
using System.Collections;

public class FlyIceApple : MonoBehaviour {
	private const float						speed							= 1.7f;										// 얼음 구슬 옮겨지는 속도
	private const float						maximumHeight					= 0.03f;									// 얼음 구슬이 옮겨지는 가장 높은 위치
	private const float						maxmimumRotationZ				= 540;										// 얼음 구슬이 옮겨지는 방향 설정
	private const float						maxTime							= 1;
	[SerializeField] private UISprite					Sprite				= null;
	[SerializeField] private UITexture					uiTexture			= null;
	private bool							showEffect						= false;
	[HideInInspector]public Vector3			targetPos;
	[HideInInspector]public Vector3			startPos;
	
	private float							timer;
	private float							startTime;
	private float							height;
	[HideInInspector]public int				freezeLevel;
	
	void Awake() {
		startTime = Time.time;
		timer = 0;
		height = 0;
		showEffect = false;
		// The burst texture starts hidden at zero scale; the coroutine later gives it width 1.25
		// and grows its height from 0.
		uiTexture.transform.localScale = Vector3.zero;
		uiTexture.enabled = false;
	}
	
	void Update() {
		if (showEffect) {
			return;
		}
		// At speed 1.7 the flight ends once timer passes 1, after about 0.59 units of
		// Global._deltaTime.
		timer += Global._deltaTime * speed;
		if (timer > maxTime) {
			showEffect = true;
			transform.localRotation = Quaternion.Euler(Vector3.zero);
			Sprite.enabled = false;
			uiTexture.enabled = true;
			timer = 0;
			transform.position = targetPos;
			StartCoroutine(showMakeBattleIceEffect());
		} else {
			transform.localRotation = Quaternion.Euler(0, 0, timer * maxmimumRotationZ);
			// height grows while timer is below 0.5 and shrinks after that: timer 0.25 adds 0.5
			// and timer 0.75 subtracts 0.5. The clamp keeps the marble from dropping below the
			// straight start-to-target line.
			height += 1 - 2 * timer;
			if (height < 0) {
				height = 0;
			}
			transform.position = Vector3.Lerp(startPos, targetPos, timer) + Vector3.up * height * maximumHeight;
		}
	}
	
	IEnumerator showMakeBattleIceEffect() {
		// 얼음부셔짐 이펙트 생성 & 부모 지정
		GameObject groundEffect = Instantiate(ManagerBattle.instance._objFreezeGround, transform.position, Quaternion.identity) as GameObject;
		groundEffect.transform.parent = gameObject.transform;
		groundEffect.transform.position = transform.position;
		// Enemies are frozen here at the start of the burst, not when the burst ends.
		ManagerBattle.instance.EnemyFreeze(freezeLevel);
		uiTexture.transform.localScale = new Vector3(1.25f, 0, 1);
		while ( true ) {
			timer += Global._deltaTime;
			if ( timer > 0.4f ) {
				uiTexture.enabled = false;
				break;
			} else if ( timer > 0.2f ) {
				// Between 0.2 and 0.4 alpha falls linearly, so timer 0.3 gives 0.5, and the height
				// keeps growing at half rate.
				uiTexture.color = new Color( 1, 1, 1, ( 0.4f - timer ) * 5) ;
				uiTexture.transform.localScale += Vector3.up * timer * 0.5f;
			} else {
				uiTexture.transform.localScale += Vector3.up * timer;
			}
			yield return null;
		}
		Destroy(groundEffect);
		Destroy(gameObject);
		yield return null;
	}
}
