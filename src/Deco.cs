/*
 * Shows one decoration sprite on a board cell. The integer decoration type maps to a DecoType
 * value, and the sprite name is "deco_" plus that enum name. When destroyed, the decoration leaves
 * ManagerBlock's decoration list.
 */
using UnityEngine;

public class Deco : MonoBehaviour
{
    [System.NonSerialized]
    public Transform _transform;
    public UISprite _sprite;

    [System.NonSerialized]
    public int _indexX;
    [System.NonSerialized]
    public int _indexY;

    [System.NonSerialized]
    private DecoType _decoType;

    public void SetDecoType(int index)
    {
        // Indexes outside 0 to 3 keep the current type but still refresh the sprite. Index 2 gives
        // "deco_eFlower01".
        switch (index)
        {
            case 0: _decoType = DecoType.eNone; break;
            case 1: _decoType = DecoType.eGrass01; break;
            case 2: _decoType = DecoType.eFlower01; break;
            case 3: _decoType = DecoType.eStone01; break;
            default: break;
        }

        Reflesh();
    }

    public DecoType decoType
    {
        // This setter does not refresh the sprite, so Reflesh has to be called afterwards.
        set
        {
            _decoType = value;
        }
        get
        {
            return _decoType;
        }
    }

    void Awake()
    {
        _transform = transform;
        _decoType = DecoType.eNone;
        _sprite.depth = 1;
    }

    void OnDestroy()
    {
		if(ManagerBlock._itemAutoRemoveList)
		{
			ManagerBlock.instanse._listDeco.Remove(this);
		}
    }

    public void Reflesh()
    {
        _sprite.spriteName = "deco_" + _decoType.ToString();
        _sprite.MakePixelPerfect();
    }

    public void RemoveObject()
    {
        BlockBackData back = ManagerBlock.GetBlockBack(_indexX, _indexY);
        back._deco = null;
        Destroy(this.gameObject);
    }
}
