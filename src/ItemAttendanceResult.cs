/*
 * Holds an attendance result's title, reward icon and count label; Start just waits one frame.
 */
using UnityEngine;
using System.Collections;

public class ItemAttendanceResult : MonoBehaviour 
{
	public UITexture _imgTitle;
	public UISprite _imgReward;
	public UILabel _textRewardCount;

	IEnumerator Start()
	{
		yield return null;
	}
}
