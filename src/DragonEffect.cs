/*
 * Plays a one-shot dragon attack. Start loads a Spine dragon under _tDragon and slides it left. It
 * then rushes the dragon right while flashing the background texture and calling ManagerBattle's
 * thunderbolt methods, and finally destroys itself. The static instance field points at the live
 * effect and is cleared on destroy.
 */
using UnityEngine;
using System.Collections;

public class DragonEffect : MonoBehaviour {
	
	public static DragonEffect instance = null;
	
	void Awake(){
		instance = this;
	}
	
	public UITexture _textureBG;
	public Transform _tDragon;
	public TweenNoise _tNoise;
	SkeletonAnimation	_animal;
	
	Color light = new Color(1f, 1f, 1f, .5f);
	
	IEnumerator Start () {
		string animalFile = "Spine/Dragon/animalData";
		GameObject spine = Resources.Load(animalFile) as GameObject;
		_animal = (Instantiate(spine) as GameObject).GetComponent<SkeletonAnimation>();
		_animal.gameObject.layer = gameObject.layer;
		_animal.transform.parent = _tDragon;
		_animal.transform.localPosition = new Vector3(-210,-75,0f);
		_animal.transform.localScale = Vector3.one * 1.2f;
		_animal.state.SetAnimation(0,"01",false);
		_animal.state.AddAnimation(0,"02",true,0f);
		
		yield return new WaitForSeconds(0.2f);
		
		// Each step grows with the timer, so the leftward slide accelerates; at 1.3 times delta
		// per frame it lasts until the timer reaches 1.5.
		float timer = 0;
		while(true){
			timer += Global._deltaTime * 1.3f;
			_tDragon.localPosition += Vector3.left * timer * 1.5f;
			
			if (timer >= 1.5f) {
				break;
			}
			yield return null;
		}
		
		timer = 0;
		_textureBG.color = light;
		bool attack = false;
		while(true){
			timer += Global._deltaTime;
			_tDragon.localPosition += Vector3.right * timer * 40;
			
			// The effect thunderbolt fires once past 0.3 with a two-frame background flash;
			// further flashes at 0.67 to 0.7 and 0.87 to 0.9 follow before the closing
			// CallThunderbolt.
			if (timer >= 0.3f && !attack) {
				attack = true;
				ManagerBattle.instance.CallThunderbolt_ByEffect();
				_textureBG.enabled = true;
				yield return null;
				yield return null;
				_textureBG.enabled = false;
			}
			
			if (timer >= 1.0f) {
				if (!attack) {
					ManagerBattle.instance.CallThunderbolt_ByEffect();
				}
				break;
			}
			else if (timer >= 0.9f) {
				_textureBG.enabled = false;
			}
			else if (timer >= 0.87f) {
				_textureBG.enabled = true;
			}
			else if (timer >= 0.7f) {
				_textureBG.enabled = false;
			}
			else if (timer >= 0.67f) {
				_textureBG.enabled = true;
			}
			yield return null;
		}
		
		ManagerBattle.instance.CallThunderbolt();
		
		yield return null;
		Destroy(gameObject);
	}
	
	void OnDestroy () {
		instance = null;
	}
}
