/*
 * Floating bonus popup. Direction sets a clover or cherry sprite and the count label, then a
 * coroutine lifts the object and fades it out, destroying it when its timer reaches 1.
 */
using UnityEngine;
using System.Collections;

public class BonusClover : MonoBehaviour
{
	public enum BonusType{
		NONE,
		CLOVER,
		CHERRY,
	};

	private const string CHERRY_SPRITE_NAME = "bonuscherryglow";
	private const string CLOVER_SPRITE_NAME = "cloverglow";

	/// <summary>
	/// Cached in Awake, so Direction must run after Awake.
	/// </summary>
	private Transform _transform;
	public UILabel _textValue;
	public UISprite _imgClover;
	private float timer;
	public int type;

	void Awake()
	{
		_transform = transform;
	}

	private void SetRewardImge( BonusType bonusType )
	{
		if ( bonusType == BonusType.CLOVER ) {
			_imgClover.spriteName = CLOVER_SPRITE_NAME;
			_imgClover.MakePixelPerfect();
		} else if ( bonusType == BonusType.CHERRY ) {
			_imgClover.spriteName = CHERRY_SPRITE_NAME;
			_imgClover.MakePixelPerfect();
		} else {
			// NONE clears both the sprite and the label.
			_imgClover.spriteName = null;
			_textValue.text = string.Empty;
		}
	}

	private void SetRewardCount( BonusType bonusType, int rewardCount )
	{
		if ( bonusType == BonusType.CLOVER ) {
			// Clover counts get a "+ " prefix, so 3 shows "+ 3"; other types show the bare number.
			_textValue.text = "+ " + rewardCount.ToString();
		} else {
			_textValue.text = rewardCount.ToString();
		}
	}

	public void Direction( BonusType type, int count )
	{
		SetRewardImge( type );
		SetRewardCount( type, count );

		StartCoroutine( DirectionRoutine() );
	}

	/// <summary>
	/// Moves up 120 units per unit of Global._deltaTime. The timer advances 1.2 per unit; from 0.7
	/// the alpha is 1 - (timer - 0.7) / 0.3, so timer 0.85 gives 0.5.
	/// </summary>
	IEnumerator DirectionRoutine()
	{
		timer = 0.0f;

		while ( true ) {
			_transform.localPosition += Vector3.up * Global._deltaTime * 120.0f;

			if ( timer >= 0.7f ) {
				_textValue.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f - ( ( timer - 0.7f ) / 0.3f ) );
				_imgClover.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f - ( ( timer - 0.7f ) / 0.3f ) );
			}
			timer += Global._deltaTime * 1.2f;
			if ( timer >= 1.0f ) {
				// Destroying the object at timer 1 also ends this endless loop.
				GameObject.Destroy( this.gameObject );
			}
			yield return null;
		}
	}
}
