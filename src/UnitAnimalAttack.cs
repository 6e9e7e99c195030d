/*
 * Moves an attack projectile from where it spawned into a target enemy, then applies damage and
 * spawns a hit effect. Update does nothing until Fire sets the target and switches the sprite. The
 * static _count tracks live instances through Awake and OnDestroy.
 */
using UnityEngine;

public class UnitAnimalAttack : MonoBehaviour {
	[System.NonSerialized] public Transform _transform = null; //< NGUI游戏坐标

	[System.NonSerialized] public int _power = 0;
	[System.NonSerialized] public EUnitUnitStoneType _type = EUnitUnitStoneType.eNormal;
	[System.NonSerialized] public int _blockType = 0;
	public UISprite	_sprite = null;

	private float _fireTimer = 0f;
	private UnitEnemy _targetEnemy = null;
	public static int _count = 0;
	bool changeDepth = false;
	void Awake () {
		_count++;
		_transform = transform;
	}
	
	void Start () {
	
	}
	void OnDestroy () {
		_count--;
	}
	Vector3 dir = Vector3.zero;
    void Update() {
		if (_targetEnemy != null) {
			// The direction is fixed on the first frame, aimed slightly above the enemy's position
			// by bodyHeight, so the shot does not steer if the enemy moves later.
			if (dir == Vector3.zero) {
				dir = _targetEnemy._transform.position + Vector3.up * _targetEnemy.bodyHeight * 0.0005f - _transform.position;
				dir.Normalize();
			}
			_fireTimer += Time.deltaTime;
			Vector3 endPos = _targetEnemy._transform.position;
			// The step is dir * dt * (100 * dt + 1), so a longer frame moves the shot more than
			// proportionally.
			_transform.position += dir * Time.deltaTime * (100f * Time.deltaTime + 1f);
			endPos.x -= _targetEnemy.bodyWidth * 0.0004f;
			// When the shot first crosses x = 0, its sprite is copied under _panelBeforeAnimal and
			// the original is destroyed. _transform then points at the copy, so the rest of the
			// flight and the final Destroy act on that copy.
			if (_transform.position.x > 0 && !changeDepth) {
				changeDepth = true;
				GameObject obj = GameObject.Instantiate(_sprite.gameObject);
				obj.transform.parent = ManagerBattle.instance._panelBeforeAnimal.transform;
				Destroy(_sprite.gameObject);
				obj.transform.position = _transform.position;
				this._transform = obj.transform;
				_transform.localScale = Vector3.one;
			}
			if (_transform.position.x > endPos.x) {
				_targetEnemy.ActionDamage(_power);
				//判断相撞时显示的画面
				GameObject effObj = GameObject.Instantiate(ManagerBattle.instance._objEnemyDamageEffect[_blockType - 1]) as GameObject;
				effObj.transform.position = _transform.position;
				Destroy(_transform.gameObject);
				Destroy(gameObject);
			}
		}
    }
	public void Fire( UnitEnemy in_enemy ) {
		_targetEnemy = in_enemy;
		// Each call appends another "_effect" to the sprite name.
		_sprite.spriteName = _sprite.spriteName + "_effect";
		_sprite.MakePixelPerfect();
	}
}
