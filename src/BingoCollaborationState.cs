/*
 * Shows a flower sprite that reflects how many bingo lines a chapter has matched, with idle ring
 * and flower pulses. RefreshState picks the sprite by line-count thresholds and runs a shrink,
 * swap and grow coroutine using WindowBingo's curves. While that runs, `refresh` stops LateUpdate
 * from overwriting the scale.
 */
using UnityEngine;
using System.Collections;

public class BingoCollaborationState : MonoBehaviour {

    /// <summary>
    /// Fewer than 6 lines gives flower0, 6 to 11 gives flower1, and 12 or more gives flower2. For
    /// example, 8 lines shows "bingo_flower1".
    /// </summary>
    private const int FIRST_REWARD_CONDITION = 6;
    private const int SECOND_REWARD_CONDITION = 12;

    private const string NONE_REWARD_CONDITION_SPRITE = "bingo_flower0";
    private const string FIRST_REWARD_CONDITION_SPRITE = "bingo_flower1";
    private const string SECOND_REWARD_CONDITION_SPRITE = "bingo_flower2";

    private readonly Vector3 NONE_FLOWER_POSITION = new Vector3(-2f, -4f, 0f);
    private readonly Vector3 NORMAL_FLOWER_POSITION = new Vector3(-2f, -1f, 0f);

    [SerializeField]
    private UILabel message;

    [SerializeField]
    private UISprite ring;

    [SerializeField]
    private UISprite bingoState;

    private bool refresh = false;
    private float flowerTimer = 0f;

	void Start ()
    {
        message.text = Global._instanse.GetString(EString.BINGO_COLLABORATION_STATE_MESSAGE);
	}

    void Update()
    {
        // The ring's scale oscillates between 1.15 and 1.25.
        float tScale = 1.2f + Mathf.Sin(Time.time * 20f) * 0.05f;
        ring.transform.localScale = new Vector3(tScale, tScale, 1.0f);
    }

    public void RefreshState(int chapterIndex)
    {
        ManagerBingo.BingoChapterData data = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(chapterIndex);

        int lineCount = data.GetMatchBingoLineCount();
        if (lineCount < FIRST_REWARD_CONDITION)
        {
            SetFlowerStateChange(NONE_REWARD_CONDITION_SPRITE);
        }
        else if (lineCount < SECOND_REWARD_CONDITION)
        {
            SetFlowerStateChange(FIRST_REWARD_CONDITION_SPRITE);
        }
        else
        {
            SetFlowerStateChange(SECOND_REWARD_CONDITION_SPRITE);
        }
    } 

    private void SetFlowerStateChange(string spriteName)
    {
        StartCoroutine(DoSetFlowerStateChange(spriteName));
    }

    private IEnumerator DoSetFlowerStateChange(string spriteName)
    {
        flowerTimer = 0f;
        refresh = true;
        // The timer advances by eight times Global._deltaTime, so each phase ends once the deltas
        // sum to 0.125. This loop needs WindowBingo.instance to exist.
        while (flowerTimer < 1f)
        {
            bingoState.transform.localScale = Vector3.one * WindowBingo.instance._curveTreeScaleOut.Evaluate(flowerTimer);

            flowerTimer += Global._deltaTime * 8f;
            yield return null;
        }

        bingoState.spriteName = spriteName;
        bingoState.transform.localPosition = NORMAL_FLOWER_POSITION;

        flowerTimer = 0f;
        while (flowerTimer < 1f)
        {
            bingoState.transform.localScale = Vector3.one * WindowBingo.instance._curveTreeScaleIn.Evaluate(flowerTimer);

            flowerTimer += Global._deltaTime * 8f;
            yield return null;
        }

        // After the grow curve ends, the sprite is resized to the new sprite's native size.
        bingoState.MakePixelPerfect();
        refresh = false;
        yield return null;
    }

    void LateUpdate()
    {
        if (!refresh)
        {
            // X ranges from 0.95 to 1.05 and Y is 2 minus X, so the flower squashes and stretches
            // without changing total size.
            float tScale = 1f + Mathf.Sin(Time.time * 4f) * 0.05f;
            bingoState.transform.localScale = new Vector3(tScale, 2f - tScale, 1.0f);
        }
    }
}
