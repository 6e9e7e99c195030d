/*
 * Shows a treasure counter: Init writes "current/max" to the label and loads the named texture
 * from the Event resource folder. The texture is sized pixel-perfect and then scaled to 1.1, and
 * the object is pinned to a fixed local position.
 */
using UnityEngine;

public class ReadyTreasureUI : MonoBehaviour {
	static readonly Vector2 LOCAL_POSITION = new Vector2(222f, 324f);
	static readonly Vector2 TEXTURE_SCALE = new Vector2(1.1f, 1.1f);
	const string TEXTURE_PATH = "Event";
	
	public UITexture collectionTexture;
	public UILabel collectionLabel;
	
	public void Init(int currentCount, int maxCount, string _name) {
		SetMaxCount(currentCount, maxCount);
		SetTexture(_name);
		UpdateLocalPosition();
	}
	
	private void SetTexture(string stageNumber) {
		collectionTexture.mainTexture = Resources.Load<Texture>(TEXTURE_PATH + "/" + stageNumber);
		// Pixel-perfect sizing comes first; otherwise it would override the 1.1 scale.
		collectionTexture.MakePixelPerfect();
		collectionTexture.transform.localScale = TEXTURE_SCALE;
	}
	
	private void SetMaxCount(int currentCount, int maxCount) {
		
		collectionLabel.text = currentCount + "/" + maxCount;
	}
	
	private void UpdateLocalPosition() {
		
		gameObject.transform.localPosition = LOCAL_POSITION;
	}
	
}
