/*
 * Flies a vegetable sprite from startPosition into the UI basket along an eased path while
 * spinning it. On arrival it adds the vegetable to the basket count and destroys itself.
 * startPosition has to be set before the first Update.
 */
using UnityEngine;

public class FlyTargetVegetable : MonoBehaviour {
	private const float maxmimumRotationZ = 540.0f;
	private const string TARGET_CHERRY_SPRITE_NAME = "Vegetable103";
	private const string TARGET_VEGETABLE_SPRITE_FIRST_NAME = "Vegetable";

	public VegetableTarget.VegetableTargetType type;
	
	[SerializeField]
	private UISprite 		vegetableSprite;
	
	private float timer;
	private float delay;
	private float speed = 1.5f;

	public Vector3 startPosition { get; set; }
	public Vector3 targetPosition
	{
		get
		{
			// Read every frame, so the flight follows the basket if the basket moves.
			return ManagerGameUI.instanse.vegetableBasket.transform.position + Vector3.up * 0.05f;
		}
	}

	void Start ()
	{
		Init();
	}

	private void SetSpeed()
	{
		// Integer Random.Range excludes 3, so speed ends between 1.3 and 1.7 in steps of 0.1.
		speed += Random.Range(-2, 3) * 0.1f;
	}

	private void Init()
	{
		SettSprite();
		SetSpeed();
	}

	private void SettSprite()
	{
		if(type == VegetableTarget.VegetableTargetType.CHERRY)
		{
			vegetableSprite.spriteName = TARGET_CHERRY_SPRITE_NAME;
			// Scale is set after MakePixelPerfect, which would otherwise reset it to native size.
			vegetableSprite.MakePixelPerfect();
			vegetableSprite.transform.localScale = Vector3.one * 0.65f;
		}
		else
		{
			// Other types use the enum's number: a value of 5 gives Vegetable5.
			vegetableSprite.spriteName = TARGET_VEGETABLE_SPRITE_FIRST_NAME + ((int)type).ToString();
			vegetableSprite.MakePixelPerfect();
			vegetableSprite.transform.localScale = Vector3.one * 0.65f;
		}
	}

	void Update ()
	{
		if(timer < 1.0f)
		{
			timer += Global._deltaTime * speed;
			if(timer > 1.0f)
			{
				Pang();
			}
			
			transform.position = Vector3.Lerp(startPosition, targetPosition, 1.0f - Mathf.Cos(timer * Global.PI90));
			// At timer 1 this is 540 degrees, one and a half turns.
			transform.localRotation = Quaternion.Euler(0, 0, timer * maxmimumRotationZ);
		}
	}

	private void Pang()
	{
		ManagerGameUI.instanse.vegetableBasket.AddVegetableCount(type);
		GameObject.Destroy (gameObject);
	}
}
