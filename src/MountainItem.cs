/*
 * Holds one mountain's chapter data. Only _mountainIndex is read here, to choose the body texture
 * on start, while the stage list and positions are only stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class MountainItem : MonoBehaviour
{
	[System.NonSerialized]
	public Transform _transform;
	public UITexture _textureBody;
	
	[System.NonSerialized]
	public Vector3 _targetPos = Vector3.zero;
	
	[System.NonSerialized]
	public int _mountainIndex = 0;
	
	[System.NonSerialized]
	public Vector3 _startStagePos = Vector3.zero;


	[System.NonSerialized]
	public Vector3 _endStagePos = Vector3.zero;
	[System.NonSerialized]
	public List<StageItem> _listStage = new List<StageItem>();
	
	void Awake()
	{
		_transform = transform;
	}
	
	void Start()
	{
		// The index becomes one-based and zero-padded to two digits, so index 0 loads
		// Chapter/map01 and index 11 loads Chapter/map12. _mountainIndex must be set before Start.
		_textureBody.mainTexture = Resources.Load("Chapter/map" + string.Format("{0:D2}", (_mountainIndex + 1))) as Texture;
	}
	
	void Update()
	{
	}
}
