/*
 * Shows a ground patch sprite on a board tile and removes it once the tile holds no plant of any
 * kind. OnPang checks the tile's five plant slots in BlockBackData, and when all are empty it
 * starts CoPangFinal. CoPangFinal fades the patch out, frees the tile's block to move and be
 * dragged, then destroys the patch. StartAnimation turns on a noise tween.
 */
using UnityEngine;
using System.Collections;

public class PlantPlace : MonoBehaviour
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
    public TweenNoise _tNoise;
    [System.NonSerialized]
    public int _uniqueIndex = -1;

    void Awake()
    {
        _transform = transform;
    }

    void Start()
    {
        // Random.Range(1, 4) picks 1, 2 or 3, matching the three patch sprites Plant uses.
        int value = Random.Range(1, 4);
        _sprite.spriteName = "plantPlace" + value.ToString();
        _sprite.MakePixelPerfect();
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Returns 0, so hitting a patch adds no score. While any plant remains on the tile, nothing
    /// happens.
    /// </summary>
    public int OnPang()
    {
        BlockBackData block = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 0);
        if (block._plant == null && block._applePlant == null && block._keyPlant == null && block._duckPlant == null && block._clockPlant == null)
        {
            StartCoroutine(CoPangFinal());
            if (block._ground == true)
            {
                block._move = true;
            }
        }
        return 0;
    }

    IEnumerator CoPangFinal()
    {
        float timer = 0f;
        while (timer < 1f)
        {
            _transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(timer);
            timer += Global._deltaTime * 4f;
            _sprite.color = new Color(1f, 1f, 1f, 1f - timer);
            yield return null;
        }

        // The tile is looked up again after the fade, and its block regains move and drag only
        // then.
        BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 0);
        if (back != null)
        {
            if (back._objBlock != null)
            {
                if (back._objBlock._move == false)
                {
                    back._objBlock._move = true;
                }
                if (back._objBlock._drag == false)
                {
                    back._objBlock._drag = true;
                }
            }
        }
        Destroy(gameObject);
        yield break;
    }

    public void Reflesh()
    {
        _sprite.MakePixelPerfect();
    }

    public void StartAnimation()
    {
        _tNoise.enabled = true;
    }
}
