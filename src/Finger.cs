/*
 * Animates a pointing-finger hint on a sprite. CoLoopFinger runs a 1.5-second cycle while _move is
 * true: press at fingerStartPos, drag to fingerEndPos, pause, hide, repeat. CoLoopClick flips two
 * sprite frames forever. Awake clears _move, so a caller sets it true before LoopFinger.
 */
using UnityEngine;
using System.Collections;

public class Finger : MonoBehaviour 
{
	public UISprite _sprite;
	public bool _move;
	public Vector3 fingerStartPos = Vector3.zero;
    public Vector3 fingerEndPos = Vector3.zero;

    void Awake()
    {
        _move = false;
    }

	public void LoopFinger()
	{
		// Stopping every coroutine first keeps only one timeline running and also ends a
		// CoLoopClick loop.
		StopAllCoroutines();
		StartCoroutine(CoLoopFinger());
	}
	
	public IEnumerator CoLoopFinger()
	{
		float time = 0;
		Vector3 tempPos = fingerStartPos + new Vector3(13, -13, 0);
		gameObject.transform.localPosition = tempPos;

		while(_move) 
		{
			if(time >= 0 && time < 0.1f)
			{
				if(_sprite.spriteName != "finger01")
				{
					_sprite.gameObject.SetActive(true);

					_sprite.spriteName = "finger01";
					_sprite.width = 77;
					_sprite.height = 82;

					gameObject.transform.localPosition = Vector3.Lerp(tempPos, fingerStartPos, time *10);
				}

			}
			else if(time >= 0.2f && time <= 0.7f)
			{
				if(_sprite.spriteName != "finger02")
				{
					_sprite.spriteName = "finger02";
					_sprite.width = 72;
					_sprite.height = 81;
					gameObject.transform.localPosition = fingerStartPos;
				}
			}
			else if(time >= 0.7f && time < 1.0f)
			{
				// (time - 0.7) * 3.333 maps the 0.3-second window onto 0..1, e.g. time 0.85 gives
				// 0.5, halfway to fingerEndPos.
				gameObject.transform.localPosition = Vector3.Lerp(fingerStartPos, fingerEndPos, (time - 0.7f) * 3.333f);
			}
			else if(time >= 1.0f && time < 1.3f)
			{
				// nothing
			}
			else if(time >= 1.3f && time < 1.5f)
			{
				_sprite.gameObject.SetActive(false);
			}
			else if(time >= 1.5f)
			{
				time = 0; 
			}

            time += Global._deltaTime;		
            yield return null;
		}

        yield return null;
	}

	IEnumerator CoLoopClick()
	{
		float timer = 0;
		_move = false;
		while (true) 
		{
			// Time.time * 2 truncated steps every half second: 0.7 gives 1 (finger02), 1.2 gives 2
			// (finger01).
			if((int)(Time.time *2) % 2 == 0)
			{
				_sprite.spriteName = "finger01";
			}
			else
			{
				_sprite.spriteName = "finger02";
			}

			yield return null;
		}
	}
	
	public void LoopClick()
	{
		StartCoroutine(CoLoopClick());
	}
}
