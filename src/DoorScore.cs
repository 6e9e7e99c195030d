/*
 * Shows score progress and derives the shared remaining-collect counter from it. On each score
 * change the counter becomes target minus score, clamped at zero, and Door watches that counter to
 * open.
 */
using UnityEngine;

public class DoorScore : MonoBehaviour {
	
	[System.NonSerialized]
	public Transform		_transform;
	
	public	UILabel			_text;
	
	public	UISprite		_board;

	private int				_score = - 1;

	void Awake () {
		_transform = transform;
	}
	
	void Start () {
	}

	void Update () {
		int score = Global._score.Value;
		if (_score == score) {
			return;
		}

		_score = score;

		Global._leftCollectCount.Value	= ManagerBlock.instanse._data.collectScoreCount - score;

		Global._leftCollectCount.Value	= Mathf.Max (0, Global._leftCollectCount.Value);

		// Race mode shows the bare score; otherwise the target follows it, e.g. 120/300.
		if (ManagerBlock.instanse._data.raceMode) {
			_text.text = score.ToString();
		} else {
			_text.text = score.ToString() + "/" + ManagerBlock.instanse._data.collectScoreCount;
		}
	}
}
