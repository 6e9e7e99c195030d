/*
 * Drives a plant obstacle that takes several hits to clear, with _count as its remaining hits.
 * Start and CoPang build the sprite name and depth from _count and _indexY. Reflesh picks the
 * sprite offset for the current count. OnPang lowers the count, plays a sound for the new value
 * and starts either a shrink-and-regrow coroutine or a final fade. When the count runs out, it
 * marks the cell's back data as movable before the plant fades and is destroyed.
 */
using UnityEngine;
using System.Collections;

public class CrackPlant : MonoBehaviour
{
    [System.NonSerialized]
    public Transform _transform;
    public UISprite _sprite;
    [System.NonSerialized]
    public int _count;
    [System.NonSerialized]
    public int _indexX;
    [System.NonSerialized]
    public int _indexY;
    [System.NonSerialized]
    public int _uniqueIndex = -1;

    void Awake()
    {
        _transform = transform;
    }

    void Start()
    {
        _sprite.spriteName = "cPlant" + _count;
        // Depth rises with the row index, so plants in higher-numbered rows draw over
        // lower-numbered ones.
        _sprite.depth = _indexY + 5;
        _sprite.MakePixelPerfect();
        Reflesh();
    }

    void OnDestroy()
    {
    }

    public int OnPang()
    {
        _count--;

        // The sound is chosen from the count after the decrement. A new count of 2, 1 or 0 uses
        // _audioPlant entries 0, 1 and 2, and any other value plays nothing.
        if (_count == 2)
        {
            Global.AudioPlay(Global._instanse._audioPlant[0], AudioPriority.eSideEffect);
        }
        else if (_count == 1)
        {
            Global.AudioPlay(Global._instanse._audioPlant[1], AudioPriority.eSideEffect);
        }
        else if (_count == 0)
        {
            Global.AudioPlay(Global._instanse._audioPlant[2], AudioPriority.eSideEffect);
        }
        if (_count <= 0)
        {
            BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
			// The cell's _move flag is set at once, before the fade-out finishes.
			back._move = true;

			StartCoroutine(CoPangFinal ());
        }
        else
        {
			StartCoroutine(CoPang ());
        }
        return ManagerBlock.instanse._scorePlant01;
    }

	IEnumerator CoPangFinal ()
	{
        float timer = 0;

		Instantiate (ManagerBlock.instanse._effectPlant, _transform.position, Quaternion.identity);

		while (timer < 1.0f)
		{
			// The timer runs at four times frame time, so the shrink and fade take about a quarter
			// second. Alpha reaches 0 as the timer reaches 1.
			_transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate (timer);

			timer += Global._deltaTime * 4;

			_sprite.color = new Color (1, 1, 1, 1 - timer);

			yield return null;
		}
		
		Destroy (this.gameObject);
	}

	IEnumerator CoPang ()
	{
        float timer = 0;
		while (timer < 1.0f)
		{
			_transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate (timer);

			timer += Global._deltaTime * 5;

			yield return null;
		}
		// The sprite is swapped between shrinking out and growing back in, so the change in count
		// is hidden at the smallest scale. Each half takes about 0.2 seconds.
		Reflesh ();
		
		_sprite.spriteName = "cPlant" + _count;
		_sprite.depth = _indexY + 5;
		_sprite.MakePixelPerfect();

		timer = 0;
		while (timer < 1.0f)
		{
			_transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleIn.Evaluate (timer);
			
			timer += Global._deltaTime * 5;
			
			yield return null;
		}
	}

    public void Reflesh()
    {
        // Offset per remaining count: 1 gives (0,0), 2 gives (0,-1), 3 gives (2,-5), and any other
        // value gives (3,-10).
        if (_count == 1)
        {
            _sprite.cachedTransform.localPosition = new Vector3(0, 0, 0);
        }
        else if (_count == 2)
        {
            _sprite.cachedTransform.localPosition = new Vector3(0, -1, 0);
        }
        else if (_count == 3)
        {
            _sprite.cachedTransform.localPosition = new Vector3(2, -5, 0);
        }
        else
        {
            _sprite.cachedTransform.localPosition = new Vector3(3, -10, 0);
        }
    }

    /// <summary>
    /// Destroys the plant at once, with no sound, effect or score.
    /// </summary>
    public void RemoveObject()
    {
        BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
        Destroy(this.gameObject);
    }
}
