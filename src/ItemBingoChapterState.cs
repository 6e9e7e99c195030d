/*
 * Drives one chapter slot on the bingo map. Init reads the chapter's data from ManagerBingo, then
 * picks the flower sprite from state, places the connecting line and shows or hides the index
 * label. Sprite changes run as a coroutine that shrinks the flower, swaps the sprite and grows it
 * back. While that runs, the shared refresh flag stops LateUpdate's idle wobble from overwriting
 * the animated scale. WindowBingo.instance must exist before Init or RefreshSelectRing is called,
 * since both read its chapter list, current chapter and scale curves.
 */
using UnityEngine;
using System.Collections;

public class ItemBingoChapterState : MonoBehaviour
{
    private const string STATE_OPEN_FLOWER_IMAGE_NAME         = "bingo_flower0";
    private const string STATE_HALF_PROGRESS_FLOWER_IMAGE_NAME = "bingo_flower1";
    private const string STATE_ALL_CLEAR_FLOWER_IMAGE_NAME     = "bingo_flower2";
    private const string EMPTY_CHAPTER_FLOWER_IMAGE_NAME        = "bingo_fieldpoint0";

	private const int EVEN_NUMBER = 2;
	
    [SerializeField] private UISprite flower;
    [SerializeField] private UISprite groundBG;
    [SerializeField] private UISprite currentChapter;
	[SerializeField] private UISprite line;
	[SerializeField] private UILabel chapterIndexText;

    private readonly Vector3 ODD_CHAPTER_LINE_POSITION = new Vector3(60.5f, 07f, 0f);
    private readonly Vector3 EVEN_CHAPTER_LINE_POSITION = new Vector3(60.5f, -05f, 0f);

    private readonly Quaternion ODD_CHAPTER_LINE_ROTATION = new Quaternion(0f, 0f, 8.3f, 8.3f);
    private readonly Quaternion EVEN_CHAPTER_LINE_ROTATION = new Quaternion(0f, 0f, -8.3f, -8.3f);

    private readonly Vector3 NORMAL_FLOWER_POSITION = new Vector3( -1f, 3f, 0f);
    private readonly Vector3 EMPTY_FLOWER_POSITION = new Vector3( -2f, -10f, 0f);
    private bool refresh;

    public bool isDummyData = false;
    public bool isEmptyData = false;// 더미 칸은 아니지만 보여주지 않기 위함

    public BingoChapterItemState state { get; set; }
    public int Index { get; set; }
    public int ChapterIndex { get; set; }

    private float flowerTimer = 0f;

    /// <summary>
    /// Flags must be set before RefreshFlower, SetLine and SetChapterIndex run, because all three
    /// read isDummyData.
    /// </summary>
    public void	Init()
    {
        ManagerBingo.BingoChapterData chapterData = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(ChapterIndex);

        if (chapterData == null)
        {
            isEmptyData = true;
        }
        else
        {
            isDummyData = chapterData.isDummyData;
        }

        RefreshFlower();
        SetLine();
        SetChapterIndex();
    }

    /// <summary>
    /// Shows the ring only on the window's current chapter, and never on a dummy slot.
    /// </summary>
    public void RefreshSelectRing()
    {
        if (WindowBingo.instance.currentChapterIndex == ChapterIndex && isDummyData == false)
        {
            EnableSelectRing(true);
        }
        else
        {
            EnableSelectRing(false);
        }
    }

    private void EnableSelectRing(bool enable)
    {
        currentChapter.gameObject.SetActive(enable);
    }

    /// <summary>
    /// The label shows up to and including Count, while the NONE case in RefreshFlower uses a
    /// strict less-than. With Count 10 and state NONE, chapter 10 keeps its label but gets the
    /// empty sprite.
    /// </summary>
    private void SetChapterIndex()
    {
        if (ChapterIndex <= WindowBingo.instance.bingoChapterData.Count && isDummyData == false)
        {
            chapterIndexText.gameObject.SetActive(true);
        }
        else
        {
            chapterIndexText.gameObject.SetActive(false);
        }

        chapterIndexText.text = ChapterIndex.ToString();
    }

    /// <summary>
    /// NONE falls back to the open sprite for chapters inside the list and to the empty field-point
    /// sprite past its end. The other states map one-to-one to a sprite.
    /// </summary>
    private void RefreshFlower()
    {
        switch (state)
        {
            case BingoChapterItemState.NONE:
                {
                    if (ChapterIndex < WindowBingo.instance.bingoChapterData.Count)
                    {
                        SetFlower(STATE_OPEN_FLOWER_IMAGE_NAME);
                    }
                    else
                    {
                        SetFlower(EMPTY_CHAPTER_FLOWER_IMAGE_NAME);
                    }
                }
                break;
            case BingoChapterItemState.OPEN:
                {
                    SetFlower(STATE_OPEN_FLOWER_IMAGE_NAME);
                }
                break;
            case BingoChapterItemState.HALF_PROGRESS:
                {
                    SetFlower(STATE_HALF_PROGRESS_FLOWER_IMAGE_NAME);
                }
                break;
            case BingoChapterItemState.ALL_CLEAR:
                {
                    SetFlower(STATE_ALL_CLEAR_FLOWER_IMAGE_NAME);
                }
                break;
        }
    }

    /// <summary>
    /// Shrinks the flower along the scale-out curve and then hides it, raising refresh for the
    /// duration.
    /// </summary>
    private IEnumerator SetOffFlower()
    {
        refresh = true;
        flowerTimer = 0f;

        while(flowerTimer < 1f)
        {
            flower.transform.localScale = Vector3.one * WindowBingo.instance._curveTreeScaleOut.Evaluate(flowerTimer);

            flowerTimer += Global._deltaTime * 8f;

            yield return null;
        }

        flower.gameObject.SetActive(false);

        flowerTimer = 0f;
        refresh = false;

        yield return null;
    }

    /// <summary>
    /// Mirror of SetOffFlower: activates the flower, grows it along the scale-in curve and snaps it
    /// to pixel size.
    /// </summary>
    private IEnumerator setOnFlower()
    {
        refresh = true;

        flower.gameObject.SetActive(true);

        flowerTimer = 0f;

        while (flowerTimer < 1f)
        {
            flower.transform.localScale = Vector3.one * WindowBingo.instance._curveTreeScaleIn.Evaluate(flowerTimer);

            flowerTimer += Global._deltaTime * 8f;

            yield return null;
        }

        flower.MakePixelPerfect();

        refresh = false;

        yield return null;
    }

    /// <summary>
    /// Resets the timer shared by all the flower routines before the new animation starts.
    /// </summary>
    private void SetFlower(string spriteName)
    {
        flowerTimer = 0f;
        StartCoroutine(SetFlowerStateChangeRoutine(spriteName));
    }

    /// <summary>
    /// Each phase ends once the accumulated Global._deltaTime reaches 0.125, because the timer
    /// gains eight times the delta each frame.
    /// </summary>
    private IEnumerator SetFlowerStateChangeRoutine(string spriteName)
    {
        refresh = true;

        flower.gameObject.SetActive(true);

        // Dummy slots skip the shrink unless ChapterIndex % 5 == 1. Chapter 6 still animates,
        // while chapter 7 jumps straight to the swap.
        if (isDummyData && ChapterIndex % 5 != 1)
        {
            flowerTimer = 1f;
        }

        while (flowerTimer < 1f)
        {
            flower.transform.localScale = Vector3.one * WindowBingo.instance._curveTreeScaleOut.Evaluate(flowerTimer);

            flowerTimer += Global._deltaTime * 8f;

            yield return null;
        }

        flower.spriteName = spriteName;

        // The empty sprite sits lower, at (-2,-10), and hides the ground patch. Every other sprite
        // uses (-1,3) and shows it.
        if (spriteName.Equals( EMPTY_CHAPTER_FLOWER_IMAGE_NAME ))
        {
            flower.transform.localPosition = EMPTY_FLOWER_POSITION;
            groundBG.gameObject.SetActive(false);
        }
        else
        {
            flower.transform.localPosition = NORMAL_FLOWER_POSITION;
            groundBG.gameObject.SetActive(true);
        }

        flowerTimer = 0f;

        // The same check is repeated because the timer was reset to 0 for the grow phase.
        if (isDummyData && ChapterIndex % 5 != 1)
        {
            flowerTimer = 1f;
        }

        while (flowerTimer < 1f)
        {
            flower.transform.localScale = Vector3.one * WindowBingo.instance._curveTreeScaleIn.Evaluate(flowerTimer);

            flowerTimer += Global._deltaTime * 8f;

            yield return null;
        }

        // Applied after the curve ends so the final size follows the new sprite, not the last
        // curve value.
        flower.MakePixelPerfect();

        refresh = false;

        yield return null;
    }

	/// <summary>
	/// Every chapter with ChapterIndex % 5 == 0 has no line. The others tilt up or down depending
	/// on whether Index is odd or even.
	/// </summary>
	void SetLine()
	{
        if (ChapterIndex % 5 == 0)
        {
            line.gameObject.SetActive(false);
        }
        else
        {
            line.gameObject.SetActive(true);

            if (Index % EVEN_NUMBER == 1)
            {
                line.transform.localPosition = EVEN_CHAPTER_LINE_POSITION;
                // This sets the world rotation directly from Euler angles, not a local one.
                line.transform.rotation = Quaternion.Euler(0f, 0f, -8.3f);
            }
            else
            {
                line.transform.localPosition = ODD_CHAPTER_LINE_POSITION;
                line.transform.rotation = Quaternion.Euler(0f, 0f, 8.3f);
            }
        }
	}

    /// <summary>
    /// The idle wobble keeps the area near constant. For example, when sin is 1, x is 1.05 and y is
    /// 0.95, because y is always 2 minus x.
    /// </summary>
    void LateUpdate()
    {
        // Skipped while refresh is set, so it does not fight an animation that is still running.
        if (state != BingoChapterItemState.NONE && !refresh)
        {
            const float ratio = 0.05f;

            float scale = 1f + (Mathf.Sin(Time.time * 4f) * ratio);

            this.flower.transform.localScale = new Vector3(scale, 2f - scale, 1f);
        }

        if (currentChapter.gameObject.activeSelf)
        {
            const float ratio = 0.05f;

            // Pulses the selection ring between 1.15 and 1.25, much faster than the flower.
            float scale = 1.2f + (Mathf.Sin(Time.time * 20f) * ratio);

            currentChapter.transform.localScale = new Vector3(scale, scale, 1f);
        }
    }
}
