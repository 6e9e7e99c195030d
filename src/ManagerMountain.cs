/*
 * Keeps a window of chapter mountain prefabs loaded under one anchor and tracks which chapter is
 * current. Start loads the current chapter and the next one. SlideDown and SlideUp move the index,
 * load the neighbouring chapter on the side being moved toward, and drop the far one once three
 * are held. They then renumber every mountain's slot and direction and ask it to redraw.
 * _slideTimer is reset to 0 by each slide and climbs back to 1 in Update, giving a 0-to-1 progress
 * value for the latest slide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ManagerMountain : MonoBehaviour
{
    public UIAnchor _mountainAnchor;
	
	public Gradient _pathColor;
	
	public GameObject[] _pathPos;
	
	[NonSerialized]
	public CRSpline _path;
	
	/// <summary>
	/// Current chapter, also used as the prefab number formatted to two digits, so 3 loads
	/// "Chapter/03"; not serialized, so it always starts at 3.
	/// </summary>
	[NonSerialized]
	public int _mountainIndex = 3;

	public AnimationCurve curvePosIn1 = new AnimationCurve(new Keyframe[]{new Keyframe(0,0,0,1),new Keyframe(1,1,1,0)});
	public AnimationCurve curvePosIn2 = new AnimationCurve(new Keyframe[]{new Keyframe(0,0,0,1),new Keyframe(1,1,1,0)});
	public AnimationCurve curvePosIn3 = new AnimationCurve(new Keyframe[]{new Keyframe(0,0,0,1),new Keyframe(1,1,1,0)});
	
	public AnimationCurve curvePosOut1 = new AnimationCurve(new Keyframe[]{new Keyframe(0,0,0,1),new Keyframe(1,1,1,0)});
	public AnimationCurve curvePosOut2 = new AnimationCurve(new Keyframe[]{new Keyframe(0,0,0,1),new Keyframe(1,1,1,0)});
	public AnimationCurve curvePosOut3 = new AnimationCurve(new Keyframe[]{new Keyframe(0,0,0,1),new Keyframe(1,1,1,0)});
	
	public AnimationCurve curveTreeIn = new AnimationCurve(new Keyframe[]{new Keyframe(0,0,0,1),new Keyframe(1,1,1,0)});
	
	public AnimationCurve _pathScale = new AnimationCurve(new Keyframe[]{new Keyframe(0,1,0,1),new Keyframe(1,1,1,0)});
	
	/// <summary>
	/// Ordered from lowest to highest chapter, because lower chapters are inserted at the front and
	/// higher ones appended at the end.
	/// </summary>
	[NonSerialized]
	public List<Mountain> _mountainList = new List<Mountain>();
	
	/// <summary>
	/// Starts at 1, meaning no slide is in progress.
	/// </summary>
	[NonSerialized]
	public float _slideTimer = 1;
	
	public static ManagerMountain instance = null;
	
    void Awake()
    {
		instance = this;
    }
	
    // Use this for initialization
    void Start()
    {
		Vector3[] posList = new Vector3[_pathPos.Length];
		for(int i = 0 ; i < _pathPos.Length ; i++){
			posList[i] = _pathPos[i].transform.localPosition;
		}
		
		GameObject prefabMountain = Resources.Load("Chapter/" + string.Format("{0:D2}",_mountainIndex)) as GameObject;
		Mountain mountain = NGUITools.AddChild(_mountainAnchor.gameObject,prefabMountain).GetComponent<Mountain>();
		mountain._mountainIndex = _mountainIndex;
		// These slots match what the slide renumbering gives a two-item list: the first item gets
		// slot 1 and the last gets slot 0.
		mountain._posIndex = 1;
		_mountainList.Add(mountain);
		
		GameObject prefabMountain2 = Resources.Load("Chapter/" + string.Format("{0:D2}",_mountainIndex+1)) as GameObject;
		Mountain mountain2 = NGUITools.AddChild(_mountainAnchor.gameObject,prefabMountain2).GetComponent<Mountain>();
		mountain2._mountainIndex = _mountainIndex+1;
		mountain2._posIndex = 0;
		_mountainList.Add(mountain2);
    }
	
	void OnDrawGizmos()
	{
		
	}
	
	public void Show()
	{
		
	}
	
	public void Hide()
	{
		
	}
	
	public void SlideDown()
	{
		// At chapter 0 nothing changes, so this method never takes the index below 0.
		if(_mountainIndex <= 0){return;}
		_slideTimer = 0;
		_mountainIndex--;
		// A true _invert means the last slide was downward. Continuing down trims the highest
		// chapter once more than two are held, then loads the new lower chapter at the front.
		// After a reversal, a third mountain already holds the lower chapter, so a new one is
		// loaded only when two or fewer are held.
		if(_mountainList[0]._invert){
			if(_mountainList.Count > 2){
				GameObject.Destroy(_mountainList[_mountainList.Count-1].gameObject);
				_mountainList.RemoveAt(_mountainList.Count-1);
			}
			
			GameObject prefabMountain = Resources.Load("Chapter/" + string.Format("{0:D2}",_mountainIndex)) as GameObject;
			Mountain mountain = NGUITools.AddChild(_mountainAnchor.gameObject,prefabMountain).GetComponent<Mountain>();
			mountain._mountainIndex = _mountainIndex;
			mountain._posIndex = 2;
			_mountainList.Insert(0,mountain);
		}else{
			if(_mountainList.Count <= 2){
				GameObject prefabMountain = Resources.Load("Chapter/" + string.Format("{0:D2}",_mountainIndex)) as GameObject;
				Mountain mountain = NGUITools.AddChild(_mountainAnchor.gameObject,prefabMountain).GetComponent<Mountain>();
				mountain._mountainIndex = _mountainIndex;
				mountain._posIndex = 2;
				_mountainList.Insert(0,mountain);
			}
		}
		
		// The slot is Count - i - 1, so three mountains get slots 2, 1, 0. Marking all of them
		// inverted sends the next SlideDown down the first branch.
		for(int i = 0 ; i < _mountainList.Count ; i++){
			_mountainList[i]._posIndex = _mountainList.Count - i - 1;
			_mountainList[i]._invert = true;
			_mountainList[i].Reflesh();
			_mountainList[i].RefleshPos();
		}
	}
	
	public void SlideUp()
	{
		_slideTimer = 0;
		_mountainIndex++;
		// Reversing right after a downward slide loads nothing; only the renumber and direction
		// flip below run.
		if(_mountainList[0]._invert){
			
		}else{
			// Continuing up drops the lowest chapter if three are held, then appends index+1 at
			// slot 0. For example, going 3→4 with chapters [3,4] removes nothing and appends 05,
			// giving [3,4,5] in slots 2, 1, 0.
			if(_mountainList.Count > 2){
				GameObject.Destroy(_mountainList[0].gameObject);
				_mountainList.RemoveAt(0);
			}
			
			GameObject prefabMountain = Resources.Load("Chapter/" + string.Format("{0:D2}",_mountainIndex+1)) as GameObject;
			Mountain mountain = NGUITools.AddChild(_mountainAnchor.gameObject,prefabMountain).GetComponent<Mountain>();
			mountain._mountainIndex = _mountainIndex+1;
			mountain._posIndex = 0;
			_mountainList.Add(mountain);
		}
		
		for(int i = 0 ; i < _mountainList.Count ; i++){
			_mountainList[i]._posIndex = _mountainList.Count - i - 1;
			_mountainList[i]._invert = false;
			_mountainList[i].Reflesh();
			_mountainList[i].RefleshPos();
		}
	}
	
	public void SlideAuto()
	{
		
	}
	
    // Update is called once per frame
    void Update()
    {
		// The timer rises by 1.5 per unit of Global._deltaTime and is clamped at 1, so a slide
		// runs for about 0.67 s.
		_slideTimer += Global._deltaTime * 1.5f;
		_slideTimer = Mathf.Clamp01(_slideTimer);
    }
}
