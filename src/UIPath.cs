using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The path between the stage icons of a world-map chapter: three branches (main, bonus 1, bonus
/// 2), each a list of points with a type per point (0 active, 1 locked, 2 open). Invalidate draws
/// one line sprite from each point to the next, styled by the type of the point it leads to.
/// </summary>
public class UIPath : MonoBehaviour
{
	private const string PATH_SPRITE_NAME = "worldPath";

	public GameObject _objLine;

	[System.NonSerialized] public List<Vector3>[] _listPos;
	[System.NonSerialized] public List<int>[] _listType;

	private List<UISprite> _listLine = new List<UISprite>();

	/// <summary>
	/// Each copy gets its own lists; the chapter fills them in its Start.
	/// </summary>
	void Awake()
	{
		_listPos = new List<Vector3>[] { new List<Vector3>(), new List<Vector3>(), new List<Vector3>() };
		_listType = new List<int>[] { new List<int>(), new List<int>(), new List<int>() };
	}

	/// <summary>
	/// Rebuilds the lines from the lists. The path only draws; it moves no objects of its own, so
	/// alsoMoveObjects (false at every caller) changes nothing.
	/// </summary>
	public void Invalidate(bool alsoMoveObjects)
	{
		foreach (UISprite line in _listLine)
		{
			Destroy(line.gameObject);
		}
		_listLine.Clear();

		for (int i = 0; i < _listPos.Length; i++)
		{
			for (int j = 1; j < _listPos[i].Count; j++)
			{
				Vector3 start = _listPos[i][j - 1];
				Vector3 dir = _listPos[i][j] - start;
				float angle = Vector3.Angle(Vector3.right, dir);
				if (dir.y < 0f)
				{
					angle = -angle;
				}

				UISprite line = NGUITools.AddChild(gameObject, _objLine).GetComponent<UISprite>();
				line.cachedTransform.localPosition = start + dir / 2f;
				line.cachedTransform.localRotation = Quaternion.Euler(0f, 0f, angle);
				line.width = (int)dir.magnitude;
				line.spriteName = PATH_SPRITE_NAME + _listType[i][j];
				_listLine.Add(line);
			}
		}
	}
}
