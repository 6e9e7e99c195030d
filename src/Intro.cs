/*
 * Plays the intro Spine animation once, then loads the Menu scene when it ends or when skip is
 * pressed.
 */
using UnityEngine; 
using System.Collections;

public class Intro : MonoBehaviour 
{
	public UIAnchor _centerAnchor;
	SkeletonAnimation _intro;
	public PokoButton _btnSkip;
	
	IEnumerator Start()
	{
		_btnSkip.gameObject.SetActive(false);
		GameObject pre_spine = Resources.Load("Spine/Intro/Intro") as GameObject;
		_intro = ((GameObject)GameObject.Instantiate(pre_spine)).GetComponent<SkeletonAnimation>();
		_intro.state.SetAnimation(0, "animation", false);
		// The animation is held at time scale 0 for one frame, then started together with the
		// audio so both begin in sync.
		_intro.state.TimeScale = 0f;
		_intro.transform.parent = _centerAnchor.transform;
		_intro.transform.localPosition = Vector3.zero;
		_intro.transform.localScale = new Vector3(2f, 2f, 1f);
		_intro.state.End += SpineEndEvent_Intro;
		_intro.renderQueue = 2999;
		
		yield return null;
		_intro.state.TimeScale = 1f;
		GetComponent<AudioSource>().Play();
		yield return null;
		// The skip button appears only after 7 seconds of playback.
		yield return new WaitForSeconds(7f);
		_btnSkip.gameObject.SetActive(true);
	}
	
	public void SpineEndEvent_Intro(Spine.AnimationState state, int trackIndex)
	{
		if(_intro == null)
		{
			return;
		}
		
		string animationname = state.GetCurrent(trackIndex).animation.name;
		if(animationname == "animation")
		{
			Application.LoadLevel("Menu");
			// Setting _intro to null makes any later end event return early.
			_intro = null;
		}
	}
	
	float btnTime;
	void BtnSkip()
	{
		if(Time.time - btnTime < 0.3f)
			return;
		
		Application.LoadLevel("Menu");
		_intro = null;
	}
}
