/*
 * Displays a hidden friend sprite that wobbles until it is tapped. OnPress marks it found and
 * calls BtnFind, which requests the reward while fewer than three friends have been found. The
 * callback updates clover, cherry and the found count, and logs any currency differences.
 * FindFriend then spawns a bonus, flips the sprite to its found image, fades it and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

public class FindFriendEvent : MonoBehaviour {
	
	const string				path		= "Event/FindFriendEvent/";
	
	Transform					_transform;
	float						scale;
	
	public bool					isFind		= false;
	public FindFriendType		type;
	
	[SerializeField]
	private UISprite			_imgSprite;
	
	/// <summary>
	/// Indexed by (int)type in LoadImage, so type must map to 0 to 3.
	/// </summary>
	string[]					resourceFileName	= new string[4] { "friend1_1", "friend2_1", "friend3_1", "friend4_1" };
	
	void Awake () {
		_transform		= transform;
		_imgSprite		= GetComponent<UISprite>();
	}
	
	public void	LoadImage() {
		_imgSprite.spriteName		= resourceFileName[(int)type];
		_imgSprite.MakePixelPerfect();
	}
	
	void Update () {
		scale	= 1 + Mathf.Sin(Time.time * 5f) * 0.02f;
		
		if( isFind == false ) {
			if( _imgSprite != null ) {
				// Only unfound friends wobble, up to 7 degrees either way.
				_imgSprite.transform.localRotation	= Quaternion.Euler(0f, 0f, Mathf.Sin(Time.time * 4f) * 7f);	
			}
		}
	}
	
	void BtnFind() {
		// Once three friends have been found, no request is sent and only the network indicator is
		// removed.
		if( ManagerWorld._findFriendCount < 3 ) {
			string param = string.Empty;
			ManagerCommand.instanse.AddCommend( "setFindFriendsReward.php", param, CommandDelegate_FindFriend, 0.5f);
		} else {
			NetworkBony.RemoveNetworkBony();
		}
		
	}
	
	
	void CommandDelegate_FindFriend(int in_result, string in_data, int in_caching) {
			
		if (in_result == 1)
		{
			Protocol_FindFriendEvent proto = JsonFx.Json.JsonReader.Deserialize<Protocol_FindFriendEvent>(in_data);

			Global._clover	= proto.clover;
			Global._cherry	= proto.coin;
			ManagerWorld._findFriendCount = proto.friendCnt;
			
			NetworkBony.RemoveNetworkBony();

			// Types 1 and 2 pick the clover or cherry animation; any other type plays nothing and
			// the object stays.
			if(proto.type == 1) {
				StartCoroutine(FindFriend(BonusClover.BonusType.CLOVER, proto.value));
			} else if(proto.type == 2) {
				StartCoroutine(FindFriend(BonusClover.BonusType.CHERRY, proto.value));
			}


            //クローバー差分取得
            if (proto.IsDifferenceClover())
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Clover, proto.GetCloverDifference(), 0, proto.aClover, 0, "G010", "Find Friend Stamp Ver." + ManagerCdn.instanse._cdnData.stv);

                MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(proto);
            }

            //チェリー差分取得
            if (proto.IsDifferenceCoin())
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, proto.GetPCoinDifference(), proto.GetFrCoinDifference(), proto.pcoin, proto.frcoin, "G010", "Find Friend Stamp Ver." + ManagerCdn.instanse._cdnData.stv);
                MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(proto);

            }


			//↓応急処置
			PlayerPrefs.SetInt("friendType_" + type.ToString(), 1);
		}
		
	}
	
	void OnPress( bool isPressed ) {
		if( isPressed == true ) {
			// isFind blocks repeat taps, so only one request goes out per friend; the network
			// indicator added below is removed in the callback or in BtnFind.
			if( isFind == true ) {
				return;
			}

			NetworkBony.AddNetworkBony();
			isFind = true;
			BtnFind();
		}
	}
	
	void CreateFriendFindReward(BonusClover.BonusType bonusType, int bonusValue) {
		GameObject	_modelBonusClover = ManagerWorld.instanse._objBonusClover;
		
		BonusClover bonusObj = NGUITools.AddChild(gameObject.transform.parent.gameObject, _modelBonusClover).GetComponent<BonusClover>();
		// Spawned as a sibling under the same parent, 70 units above this friend.
		bonusObj.transform.localPosition = _transform.localPosition + Vector3.up * 70;
		bonusObj.Direction(bonusType, bonusValue);
	}
	
	IEnumerator	FindFriend(BonusClover.BonusType bonusType,  int bonusValue) {

		CreateFriendFindReward(bonusType, bonusValue);

		Global.AudioPlay(Global._instanse._audioClover, AudioPriority.eSystem);

		float	timer	= 0;
		float	scale	= 1;
		while(true) {
			// Squashes x at 7 per second, reaching zero in about 0.14 seconds; the "_1" sprite is
			// then swapped for "_2" and drawn 10 depth higher.
			scale = scale - Global._deltaTime * 7;
			transform.localScale	= new Vector3(scale, 1, 1);
			if (scale <= 0.0f) break;
			yield return null;
		}

		string	textureName	= _imgSprite.spriteName.Replace("_1","_2");
		_imgSprite.spriteName	= textureName;
		_imgSprite.MakePixelPerfect();
		_imgSprite.depth		+= 10;

		while(true) {
			scale = scale + Global._deltaTime * 8;
			transform.localScale	= new Vector3(scale, 1, 1);
			// Snapped to exactly one, since the last step can overshoot.
			if (scale >= 1.0f) { transform.localScale = Vector3.one; break; }
			yield return null;
		}

		timer	= 0;
		while(true) {
			if(timer >= 0.8f) {
				// The fade starts at 0.8 with alpha 1 - 0.1/0.3 ≈ 0.67 and drops toward 0 at 1
				// second, when the object is destroyed.
				_imgSprite.color	= new Color(1, 1, 1, 1 - (timer - 0.7f) / 0.3f);
			}
			timer	+= Global._deltaTime;
			if(timer >= 1) {
				break;
			}
			yield return null;
		}
		
		Destroy(gameObject);
		yield break;
	}
}
