/*
 * Shows the bingo stage-clear result: clover gained, cherries, score and a pulsing light and star.
 * Start locks input, fills the labels and plays the clear animation on the shared spine character,
 * then after one second marks the bingo cleared and unlocks input. It then applies the new flower
 * count, shows a class-up popup if the class rose, and sends currency and play-end logs to
 * ManagerGrowthy and ManagerData. Both buttons load the menu scene through the spine loading
 * screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowBingoClear : WindowBase 
{
	[SerializeField]
	private UILabel                                  textTitle;

	[SerializeField]
	private UILabel                                  textBtnOK;

	[SerializeField]
	private UILabel                                  textGetCherryCount;
	
	[SerializeField]
	private UILabel                                  textScoreCount;
	
	[SerializeField]
	private UILabel                                  textRewardTitle;
	
	[SerializeField]
	private UILabel                                  textScoreTitle;

	[SerializeField]
	private UITexture                                lightTexture;

	[SerializeField]
	private UITexture                                starTexture;

	[SerializeField]
	private UILabel                                  textGetCloverCount;

	[SerializeField]
	private UISprite                                 cloverSprite;

	private float                                    directionTime;

	public static WindowBingoClear instance = null;

	void Awake()
	{
		base.Awake();
		instance = this;
	}

	IEnumerator Start()
	{
		base.Start();

		UICamera.LockInput();

		textBtnOK.text = Global._instanse.GetString(EString.Btn_Next);

		// Clover gained is aClover minus bClover; the clover icon and label are hidden when
		// nothing was gained or there is no clear data.
		if(MonoSingleton<ManagerBingo>.Instance.BingoClearData != null)
		{
			int getCloverCount = MonoSingleton<ManagerBingo>.Instance.BingoClearData.aClover - MonoSingleton<ManagerBingo>.Instance.BingoClearData.bClover;
			
			if(getCloverCount > 0)
			{
				textGetCloverCount.text = getCloverCount.ToString();
			}
			else
			{
				cloverSprite.gameObject.SetActive(false);
				textGetCloverCount.gameObject.SetActive(false);
			}
		}
		else
		{
			cloverSprite.gameObject.SetActive(false);
			textGetCloverCount.gameObject.SetActive(false);
		}

		ManagerGame.instanse.spineBony.state.SetAnimation(0, "Clear_1_star", false);

		// SpineEndEvent destroys the character once a clear animation finishes.
		ManagerGame.instanse.spineBony.state.End += SpineEndEvent;
		
		textTitle.text = Global._instanse.GetString(EString.BINGO_STAGE_TITLE);
		
		textGetCherryCount.text = Global._cherryCount.Value.ToString();
		
		textScoreCount.text = Global._score.Value.ToString();
		
		textScoreTitle.text = Global._instanse.GetString(EString.StageClear_Score);
		
		textRewardTitle.text = Global._instanse.GetString(EString.StageClear_Reward);
		
		yield return new WaitForSeconds (1.0f);

		User.SetClearBingo();

		UICamera.UnlockInput();

		// The class is compared before and after the new flower value is stored in the profile, so
		// the popup shows only on a real rise.
		int nowClass = Global.GetClassByStar(MonoSingleton<ManagerData>.Instance._myProfile._flower);
		int afterClass = Global.GetClassByStar(MonoSingleton<ManagerBingo>.Instance.BingoClearData.flow);
		
		MonoSingleton<ManagerData>.Instance._myProfile._flower = MonoSingleton<ManagerBingo>.Instance.BingoClearData.flow;
		
		if(afterClass > nowClass)
		{
			GameObject obj;
			obj = Resources.Load("Prefab/ClassUp") as GameObject;
			// The popup goes under this window's parent at z = -10, and the routine waits until
			// ClassUp.instance is cleared before sending the logs.
			ClassUp go = NGUITools.AddChild( this.gameObject.transform.parent.gameObject,
			                                obj).GetComponent<ClassUp>();
			go.transform.localPosition = Vector3.back * 10f;
			
			while(ClassUp.instance != null)
			{
				yield return null;
			}
		}


		ProtocolBingoClear clearData = MonoSingleton<ManagerBingo>.Instance.BingoClearData;

		// Each currency sends its own money log only if its value changed, and the user-info log
		// is sent once if any of the three changed.
		if(clearData.IsDifferenceClover())
		{
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Clover,
			                                                               clearData.GetCloverDifference(),
			                                                               0,
			                                                               clearData.aClover,
			                                                               0,
			                                                               "G007",
			                                                               "Bingo",
			                                                               string.Empty,
			                                                               null);
		}
                            
		if(clearData.IsDifferenceCoin())
		{
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry,
			                                                               clearData.GetPCoinDifference(),
			                                                               clearData.GetFrCoinDifference(),
			                                                               clearData.pcoin,
			                                                               clearData.frcoin,
			                                                               "G007",
			                                                               "Bingo",
			                                                               string.Empty,
			                                                               null );
		}
		
		if(clearData.IsDifferenceJewel())
		{
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond,
			                                                               clearData.GetPJewelDifference(),
			                                                               clearData.GetFrJewelDifference(),
			                                                               clearData.pjewel,
			                                                               clearData.frjewel,
			                                                               "G007",
			                                                               "Bingo",
			                                                               string.Empty,
			                                                               null );
		}
		
		if(clearData.IsDifferenceClover() || clearData.IsDifferenceCoin() || clearData.IsDifferenceJewel())
		{
			MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(clearData, true);
		}
		
		MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata(GameEndType.eNormal, 0);

		yield return null;
	}

	/// <summary>
	/// Reacts only to the end of the 1, 2 or 3 star clear animations, then destroys the character
	/// and clears the ManagerGame reference.
	/// </summary>
	public void SpineEndEvent(Spine.AnimationState state, int trackIndex)
	{
		string name = state.GetCurrent(trackIndex).animation.name;
		
		if( name == "Clear_1_star" || name == "Clear_2_star" || name == "Clear_3_star" )
		{
			Destroy( ManagerGame.instanse.spineBony.gameObject );
			ManagerGame.instanse.spineBony = null;
		}
	}

	void OnLevelWasLoaded( int level )
	{
		ManagerMenu.instance.DestroyWindow( this, true );
	}

	void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// Both buttons share the Global click-time gate and the same scene change to "Menu".
	/// </summary>
	void BtnExit()
	{
		if(!Global.CanClickButton())
		{
			return;
		}
		Global.InitClickTime();
		
		Loading._loadScreenName = "Menu";
		Instantiate(Global._instanse._spineLoading);
	}

	void BtnClose()
	{
		// exit
		if(!Global.CanClickButton())
		{
			return;
		}
		Global.InitClickTime();
		
		Loading._loadScreenName = "Menu";
		Instantiate(Global._instanse._spineLoading);
	}

	/// <summary>
	/// The light swaps textures when int(time * 7) changes parity, about seven times a second; for
	/// example, time 0.2 gives 1, so clearlight2 shows. The star's x scale moves between 0.98 and
	/// 1.02 while y = 2 - x moves the other way, for a squash-and-stretch pulse.
	/// </summary>
	void Update()
	{
		directionTime += Global._deltaTime;

		if(((int)(directionTime * 7f)) % 2 == 0)
		{
			lightTexture.mainTexture = Resources.Load("UI/clearlight1") as Texture;
		}
		else
		{
			lightTexture.mainTexture = Resources.Load("UI/clearlight2") as Texture;
		}

		float   scale = 1f + Mathf.Sin(Time.time * 5f) * 0.02f;

		starTexture.transform.localScale = new Vector3( scale, 2f - scale, 1f );
	}
}
