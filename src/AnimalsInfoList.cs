/*
 * Lays out AnimalsInfo cards in a three-column grid, one for each entry in `_listAnimalIndex`, and
 * tears them down again. Callers fill `_listAnimalIndex`, call CreateAnimalsInfo, and call Init to
 * clear both lists before refilling.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimalsInfoList : MonoBehaviour 
{
    public GameObject _objAnimalsInfo;

    public List<AnimalsInfo> _listAnimalsInfo = new List<AnimalsInfo>();
    public List<int> _listAnimalIndex = new List<int>();
    
    /// <summary>
    /// This is the horizontal gap between columns. Rows use a fixed 220 units.
    /// </summary>
    private float space = 200f;
	
    /// <summary>
    /// 동물정보창 생성
    /// </summary>
    /// <param name="in_index">Index.</param>
    /// <param name="count">Count.</param>
    public void CreateAnimalsInfo(int in_index,int count) 
    {
        for (int i = 0; i < _listAnimalIndex.Count; ++i) 
        {
            AnimalsInfo tInfo = NGUITools.AddChild(gameObject, _objAnimalsInfo).GetComponent<AnimalsInfo>();

            // The position comes from i%3 and i/3: i = 4 gives x = -204 + 200 = -4 and y = 220 -
            // 220 = 0, so the second row, middle column.
            tInfo.transform.localPosition = new Vector3(-204f + space * (i % 3), 220 - (i / 3) * 220f, 0.0f);
            tInfo._index = in_index + i;
            // This is set right after creation, before the card's Start runs and reads it.
            tInfo._animalIndex = _listAnimalIndex[i];
            _listAnimalsInfo.Add(tInfo);
        }
    }

    /// <summary>
    /// Destroys every created card and empties both lists, so the next CreateAnimalsInfo starts
    /// from an empty grid.
    /// </summary>
    public void Init() 
    {
        foreach (AnimalsInfo info in _listAnimalsInfo) 
        {
            Destroy(info.gameObject);
        }

        _listAnimalsInfo.Clear();
        _listAnimalIndex.Clear();
    }
}
