/*
 * Spawns one animal portrait on the battle-clear screen and animates its entrance. Start finds the
 * animal's data record by _animalIndex and builds an info panel from the _slotItemInfo template.
 * It then instantiates the Spine model under the first child and plays a rise, spin and grow of
 * about two seconds, driven by WindowBattleClear's curves. CreateAnimal starts its own short scale
 * pop, MakeSlotItem and RefleshSlotItemInfo replace the panel, and DestroyAnimal removes the
 * model.
 */
using UnityEngine;
using System.Collections;

public class ItemBattleClear : MonoBehaviour
{
	[System.NonSerialized]
	public Transform _transform;
	Transform		_localTransform;

	public int _index;
	public int _animalIndex;

	[System.NonSerialized]
	public SkeletonAnimation	_animal;

	Protocol_AnimalCdn_	data = null;

	public SlotItemInfo _slotItemInfo;
	[System.NonSerialized]
	public SlotItemInfo _animalInfo;

	IEnumerator Start()
	{
		_transform = transform;
		// Rotation and height are animated on this first child, so the model parented to it moves
		// with it.
		_localTransform = _transform.GetChild(0);

		// いまのアニマル情報ファイルをキャッシュ
		if (data == null) {
			// This is a linear search; if no record has a matching ano, data stays null and the
			// panel receives null.
			for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; ++i) {
				if (ManagerCdn.instanse._animals.data[i].ano == _animalIndex) {
					data = ManagerCdn.instanse._animals.data[i];
					break;
				}
			}
		}
		MakeSlotItem();

		CreateAnimal();

		float timer = 0.0f;
		Transform animalT = _animal.transform;

		float height = 400.0f;
		float angle = UnityEngine.Random.Range(100.0f, 400.0f);
		if (UnityEngine.Random.value > 0.5f) {
			angle = -angle;
		}

		while (true) {
			// At half speed the timer reaches 1 after about two seconds. It is clamped to exactly
			// 1 so the equality check after the yield can end the loop.
			timer += Global._deltaTime*0.5f;
			if (timer > 1.0f) {
				timer = 1.0f;
			}
			float ratio = WindowBattleClear._instance._curveAnimalPos.Evaluate(timer);
			// Scale runs from 0.8 at ratio 0 to 1.2 at ratio 1, and the clamp keeps curve
			// overshoot within that range.
			animalT.localScale = Vector3.one * (0.8f + Mathf.Clamp01(ratio) * 0.4f);
			// The spin eases from the random angle of 100 to 400 degrees, either sign, back to
			// zero as timer reaches 1.
			_localTransform.rotation = Quaternion.Euler(0,0, ((1.0f-timer)*angle));
			// Every slot starts at y -400; at ratio 1, index 0 ends at 0, index 1 at 80 and the
			// others at 40.
			if (_index == 0) {
				_localTransform.localPosition = Vector3.up * (-height + ratio * 1.0f * height);	
			}
			else if(_index == 1)
			{
				_localTransform.localPosition = Vector3.up * (-height + ratio * 1.2f * height);
			}
			else{
				_localTransform.localPosition = Vector3.up * (-height + ratio * 1.1f * height);
			}
			yield return null;

			if (timer == 1.0f) { 
				break;
			}
		}
	}

	public void DestroyAnimal()
	{
		Object.Destroy(_animal.gameObject);
	}

	public void CreateAnimal()
	{
		// For _animalIndex 7 this loads Spine/Animal/007/animalData.
		string animalPath= "Spine/Animal/"+string.Format("{0:D3}",_animalIndex)+"/animalData";
		GameObject animalObj  = Resources.Load (animalPath) as GameObject;
		_animal = (GameObject.Instantiate (animalObj) as GameObject).GetComponent<SkeletonAnimation> ();
				
		_animal.gameObject.layer = this.gameObject.layer;
		_animal.transform.parent = _localTransform;
		_animal.transform.localPosition = new Vector3 (0,-40,0);
		_animal.transform.localScale = Vector3.one * 0.8f;
		_animal.state.SetAnimation(0, string.Format ("{0:D2}", 2), true);
		StartCoroutine(CoAnimalMakeEffect());	// スケールエフェクト
	}

	IEnumerator CoAnimalMakeEffect()
	{
		float timer = 0.0f;
		Transform t = _animal.transform;	// アニマルのモデルデータ
		Vector3 sScale = t.localScale;		// 初期のスケール
		while (true) {
			// The pop lasts half a second. It multiplies the 0.8 scale set by CreateAnimal by the
			// curve, then restores that scale.
			timer += Time.deltaTime*2.0f;
			if (timer > 1.0f) {
				break;
			}
			// The null checks let the effect stop quietly if DestroyAnimal removed the model
			// mid-pop.
			if (t != null) {
				t.localScale = sScale * WindowBattleClear._instance._curveScale.Evaluate(timer);
			}
			yield return null;
		}
		if (t != null) {
			t.localScale = sScale;
		}
	}

	// アイテム再読み込み
	public void RefleshSlotItemInfo()
	{
		Object.Destroy(_animalInfo.gameObject);
		MakeSlotItem();
	}

	void MakeSlotItem()
	{
		// けいけん表示作り直し
		if (_animalInfo != null) {
			Object.Destroy(_animalInfo.gameObject);
			_animalInfo = null;
		}
		
		SlotItemInfo newItem = NGUITools.AddChild(this.gameObject, _slotItemInfo.gameObject).GetComponent<SlotItemInfo>();
		newItem.transform.localPosition = new Vector3(0,-510,0);	
		newItem.data = data;
		newItem._animalIndex = _animalIndex;
		newItem._objBtnUpgrade.GetComponent<BoxCollider>().enabled = true;
		_animalInfo = newItem;
	}
}
