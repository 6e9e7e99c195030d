/*
 * Shows a collection counter on the ready screen. Init writes "current/max" to the label, loads
 * the named texture from the Event/PumpKinEvent resource folder, sizes it pixel-perfect and then
 * scales it to 0.7. Finally it pins the object to a fixed local position.
 */
using UnityEngine;

public class ReadyCollectionUI : MonoBehaviour {
    const string TEXTURE_PATH = "Event/PumpKinEvent";
    static readonly Vector2 LOCAL_POSITION = new Vector2(222f, 324f);
    static readonly Vector2 TEXTURE_SCALE = new Vector2(0.7f, 0.7f);

    public UITexture collectionTexture;
    public UILabel collectionLabel;

    public void Init(int currentCount, int maxCount, string _name) {
        SetMaxCount(currentCount, maxCount);
        SetTexture(_name);
        UpdateLocalPosition();
    }

    private void SetTexture(string stageNumber) {
        collectionTexture.mainTexture = Resources.Load<Texture>(TEXTURE_PATH + "/" + stageNumber);
        // MakePixelPerfect resets the size from the texture, so the 0.7 scale has to be applied
        // after it.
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
