/*
 * Shows a speech bubble with _message. It stays hidden for 0.6 s, sizes itself to the text,
 * stretches open horizontally and then settles with a damped bounce. The static _liveCount limits
 * how many bubbles exist at once.
 */
using UnityEngine; 
using System.Collections;

public class HelpBox : MonoBehaviour 
{
	Transform _transform;
	public UISprite _boxBg;
	public UISprite _boxBgTail;
	public UILabel _text;
    [System.NonSerialized]
	public int _dir = 0;
    [System.NonSerialized]
	public int depth = 5;
    [System.NonSerialized]
	public string _message = "message";
    [System.NonSerialized]
	public Vector3 _startPos = Vector3.zero;
	
	public static int _liveCount = 0;
	/// <summary>
	/// A third live box destroys itself at once. OnDestroy still decrements for it, so the count
	/// stays in step.
	/// </summary>
	void Awake()
	{
		_liveCount++;
		if(_liveCount > 2)
		{
			Destroy(gameObject);
		}
	}
	
	IEnumerator Start() 
	{
		_transform = transform;

		_transform.localPosition = _startPos + Vector3.up * 20f;
		_transform.localScale = Vector3.zero;

		yield return new WaitForSeconds(0.6f);
		_boxBg.gameObject.SetActive(true);
		_boxBgTail.gameObject.SetActive(true);
		_text.gameObject.SetActive(true);
		// Tail, background and text stack at depth, depth+1 and depth+2, so the text draws on top.
		_boxBgTail.depth = depth;
		_boxBg.depth = depth + 1;
		_text.depth = depth + 2;

		_text.text = "[402510]" + _message;
		float sizeW = _text.printedSize.x;
		// The box width is the printed text width plus 50, so text 200 wide gives 250.
		_boxBg.width = 50 + (int)sizeW;

		// A _dir of -1 shifts box and text left by 45% of the text width, 1 shifts them right, and
		// any other value centers them.
		if(_dir == -1)
		{
			Vector3 pos = _boxBg.cachedTransform.localPosition;
			pos.x = 0f;
			_boxBg.cachedTransform.localPosition = pos + Vector3.left * sizeW * 0.45f;
			
			pos = _text.cachedTransform.localPosition;
			pos.x = 0f;
			_text.cachedTransform.localPosition = pos + Vector3.left * sizeW * 0.45f;
		}
		else if(_dir == 1)
		{
			Vector3 pos = _boxBg.cachedTransform.localPosition;
			pos.x = 0f;
			_boxBg.cachedTransform.localPosition = pos + Vector3.right * sizeW * 0.45f;
			
			pos = _text.cachedTransform.localPosition;
			pos.x = 0f;
			_text.cachedTransform.localPosition = pos + Vector3.right * sizeW * 0.45f;
		}
		else
		{
			Vector3 pos = _boxBg.cachedTransform.localPosition;
			pos.x = 0f;
			_boxBg.cachedTransform.localPosition = pos;
			
			pos = _text.cachedTransform.localPosition;
			pos.x = 0f;
			_text.cachedTransform.localPosition = pos;
		}

		// 스케일
		float timer = 0f;
		while(true)
		{
			// The timer grows 7 per second up to 1, so the box opens in about 0.14 s.
			timer += Global._deltaTime * 7f;
			if(timer > 1f)
			{
				timer = 1f;
			}
			_transform.localScale = new Vector3(timer, 1f, 1f);

			if(timer == 1f)
			{
				break;
			}
			yield return null;
		}

		timer = 0f;
		while(true)
		{
			timer += Global._deltaTime * 1.6f;
			if(timer > 2f)
			{
				break;
			}
			// The offset is 20·|cos(3πt)|·e^(−2.5t). It starts at 20 and decays to about 0.13 at t
			// = 2, which is reached after about 1.25 s.
			_transform.localPosition = _startPos + Vector3.up * 20f * Mathf.Abs( Mathf.Cos(3f * timer * Mathf.PI) ) / Mathf.Exp(timer * 2.5f);
			yield return null;
		}
	}
	
	void OnDestroy()
	{
		_liveCount--;
	}
}
