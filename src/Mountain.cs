/*
 * Places one decorative mountain layer on a path shared through ManagerMountain. On wake it
 * gathers every UIWidget in its own hierarchy, and on start it sets their draw depth from
 * _posIndex. Each frame it turns the manager's slide timer into a path parameter, then takes
 * widget colour, local position and uniform scale from the manager's gradient, path and scale
 * curve at that parameter. ManagerMountain.instance must exist by the first Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mountain : MonoBehaviour
{
	private Transform _transform;
	public int _mountainIndex;
	public int _posIndex;

	[System.NonSerialized]
	public List<UIWidget> _listWidget = new List<UIWidget>();
	
	[System.NonSerialized]
	public bool _invert = false;

	
	//木のオブジェクト
	public Transform[] _trees;

	void Awake()
	{
		_transform = transform;
		
		MakeWidgetList(gameObject);
	}

	void Start()
	{
		Reflesh();
	}
	
	/// <summary>
	/// Higher slots draw on top: slot 0 gets depth 0 and slot 2 gets depth 2. Call this again after
	/// changing _posIndex.
	/// </summary>
	public void Reflesh()
	{
		foreach(UIWidget widget in _listWidget)
		{
			widget.depth = _posIndex;
		}
	}
	
	/// <summary>
	/// Each slot owns a band of the path parameter. A curve value in 0..1 maps to 0..0.1 for slot
	/// 0, to 0.1..0.4 for slot 1 and to 0.4..1.0 for slot 2; for example, slot 1 with curve value
	/// 0.5 gives 0.5*0.3+0.1 = 0.25. Any other _posIndex leaves the parameter at 0.
	/// </summary>
	public void RefleshPos()
	{
		float timer = ManagerMountain.instance._slideTimer;
		float timerPos = 0.0f;
		
		// When inverted the timer runs backwards, so 0.25 becomes 0.75, and the Out curves replace
		// the In curves.
		if (_invert)
		{
			timer = 1.0f - ManagerMountain.instance._slideTimer;

			if (_posIndex == 0)
			{timerPos = ManagerMountain.instance.curvePosOut1.Evaluate(timer) * 0.1f;}
			else if (_posIndex == 1)
			{timerPos = ManagerMountain.instance.curvePosOut2.Evaluate(timer) * 0.3f + 0.1f;}
			else if (_posIndex == 2)
			{timerPos = ManagerMountain.instance.curvePosOut3.Evaluate(timer) * 0.6f + 0.4f;}
		}
		else
		{
			if (_posIndex == 0)
			{timerPos = ManagerMountain.instance.curvePosIn1.Evaluate(timer) * 0.1f;}
			else if (_posIndex == 1)
			{timerPos = ManagerMountain.instance.curvePosIn2.Evaluate(timer) * 0.3f + 0.1f;}
			else if (_posIndex == 2)
			{timerPos = ManagerMountain.instance.curvePosIn3.Evaluate(timer) * 0.6f + 0.4f;}			
		}

		foreach(UIWidget widget in _listWidget)
		{
			widget.color = ManagerMountain.instance._pathColor.Evaluate(timerPos);
		}
		
		_transform.localPosition = ManagerMountain.instance._path.Interp(timerPos);
		_transform.localScale = Vector3.one * ManagerMountain.instance._pathScale.Evaluate(timerPos);
	}
	
	
	/// <summary>
	/// Depth-first walk that adds the widget on this object and then the widget on each descendant;
	/// calling it again appends duplicates.
	/// </summary>
	public void MakeWidgetList(GameObject in_obj)
	{
		UIWidget widget = in_obj.GetComponent<UIWidget>();
		
		if (widget != null)
		{_listWidget.Add(widget);}
		
		for(int index=0; index<in_obj.transform.childCount; ++index)
		{
			MakeWidgetList(in_obj.transform.GetChild(index).gameObject);
		}
	}
			
	void Update ()
	{
		RefleshPos();
	}
}
