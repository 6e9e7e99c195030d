/*
 * Updates a sprite image and a text label on two UI widgets assigned beforehand.
 */
using UnityEngine;

public class AnimalItem : MonoBehaviour {

	public UISprite _spriteBody;
	public UILabel _label;


	void Awake () {
	
	}
	public void SetSpriteName(string in_name)
	{
		_spriteBody.spriteName = in_name;
		// Resizes the widget to the new image's native pixel size.
		_spriteBody.MakePixelPerfect ();
	}
	public void SetLabel(string text)
	{
		_label.text = text;	
	}
	public void SetLabel(int text)
	{
		_label.text =text.ToString();	
	}

}
