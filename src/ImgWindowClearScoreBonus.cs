/*
 * Twinkles two star textures by setting their alpha to |sin(time)| at rates 3.5 and 2, so they
 * blink out of step.
 */
using UnityEngine; 

public class ImgWindowClearScoreBonus : MonoBehaviour 
{
	public UITexture _imgStar01;
	public UITexture _imgStar02;
	public float _scaleSpeed = 5f;
	public float _scale = 0.02f;

	void Awake()
	{

	}

	void Update () 
	{
		_imgStar01.color = new Color(1f, 1f, 1f, Mathf.Abs(Mathf.Sin(Time.time * 3.5f)));
		_imgStar02.color = new Color(1f, 1f, 1f, Mathf.Abs(Mathf.Sin(Time.time * 2f)));
	}
}
