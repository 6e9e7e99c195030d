/*
 * Drives the bingo window's two-tier reward panel for one chapter. It animates the matched-line
 * count, sets each reward button's look and visibility from the line count and the claimed flags,
 * and swaps the reward images between a shrink and a grow animation. SetRewardUI starts these
 * three steps; the count and image steps run as coroutines and read chapter data from ManagerBingo
 * again on each call. A claim sends getBingoReward.php with WindowBingo's current chapter and a
 * reward index. Its callback writes the claimed flags back into the chapter data, hides claimed
 * buttons, stores deco rewards and then starts an animal summon or opens the bingo reward window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

/// <summary>
/// ビンゴ報酬ステートクラス
/// </summary>
public class BingoRewardState : MonoBehaviour {

	/// <summary>
	/// Reward slot indices sent as the last request parameter. SECOND_REWARD_INDEX also selects
	/// entry 1 of stepRewardInfos, while the first reward UI reads entry 0 directly.
	/// </summary>
	private const int FIRST_REWARD_INDEX = 0;
	private const int SECOND_REWARD_INDEX = 1;

	/// <summary>
	/// Denominator of the gauge fill: 6 matched lines gives 6/12 = 0.5.
	/// </summary>
	private const int MAX_MATCH_LINE_COUNT = 12;

	/// <summary>
	/// Line-count thresholds for making each reward clickable. With 11 lines the first reward is
	/// enabled and the second is not; at 12 both are enabled.
	/// </summary>
	private const int FIRST_REWARD_CONDITION = 6;
	private const int SECOND_REWARD_CONDITION = 12;

	/// <summary>
	/// Joined with a three-digit animal number, so value 7 loads "Animal/animalicon007".
	/// </summary>
	private const string ANIMAL_ICON_PATCH = "Animal/animalicon";
	private const string DECO_IMG_PATH = "/World/BonusDeco/bonusdeco";
	/// <summary>
	/// Fallback item box, loaded as a texture from "UI/bingo_itembox"; the same name is the sprite
	/// fallback in GetRewardSpriteName.
	/// </summary>
	private const string ITEMBOX_IMG_PATH = "UI/";
	private const string ITEMBOX_IMG_NAME = "bingo_itembox";

	/// <summary>
	/// Background sprite names for the enabled and disabled states of both reward buttons.
	/// </summary>
	private const string ENABLE_REWARD_BUTTON_BG_NAME = "flowerevent_rewardBT1";
	private const string DISABLE_REWARD_BUTTON_BG_NAME = "flowerevent_rewardBT0";


	private const string COMMAND_BINGO_GETREWARD = "getBingoReward.php";

	/// <summary>
	/// Sprite, count label, button and button background of the first-tier reward, filled in by
	/// this class.
	/// </summary>
	[SerializeField]
	private BingoReward firstReward;

	/// <summary>
	/// Root that RefreshRewardImageRoutine scales out and back in around the image swap.
	/// </summary>
	[SerializeField]
	private GameObject firstRewardUI;

	/// <summary>
	/// Shown or hidden as a whole by SetFirstRewardState's buttonEnable argument, and hidden once
	/// the first reward is claimed.
	/// </summary>
	[SerializeField]
	private GameObject firstRewardButton;

	[SerializeField]
	private BingoReward secondReward;

	[SerializeField]
	private GameObject secondRewardUI;

	[SerializeField]
	private GameObject secondRewardButton;

	/// <summary>
	/// Fill from 0 to 1, set as matched lines / MAX_MATCH_LINE_COUNT.
	/// </summary>
	[SerializeField]
	private UISlider guage;

	[SerializeField]
	private UILabel matchLineCountText;

	[SerializeField]
	private UITexture bg;

	/// <summary>
	/// Vertical scale of the count label during RefleshMatchLineCountUIRoutine; reset to 1 before
	/// each run.
	/// </summary>
	private float reawrdScale = 1.0f;

	/// <summary>
	/// Progress from 0 to 1 of each half of the reward image swap.
	/// </summary>
	private float rewardTimer = 0.0f;

	public void SetRewardUI( int chapterIndex )
	{
		// Button state is set at once, but the label and image updates are coroutines that finish
		// over later frames.
		RefleshMatchLineCountUI( chapterIndex );
		SetRewardButtonState( chapterIndex );
		RefreshRewardImage( chapterIndex );
	}

	public void SetBG( Texture img )
	{
		bg.mainTexture = img;
	}

	/// <summary>
	/// Maps a reward type to its small gift sprite. Any type not listed falls back to the item box
	/// sprite.
	/// </summary>
	private string GetRewardSpriteName( BingoRewardType type )
	{
		switch( type )
		{
		case BingoRewardType.CLOVER:
			return "clovergift_mini";
		case BingoRewardType.CHERRY:
			return "cherrygift_mini";
		case BingoRewardType.DIAMOND:
			return "gemgift_mini";
		case BingoRewardType.APPLE:
			return "applegift_mini";
		case BingoRewardType.LINE_BOMB:
			return "arrowgift_mini";
		case BingoRewardType.DOUBLE_BOMB:
			return "bombgift_mini";
		case BingoRewardType.RAINBOW_BOMB:
			return "rainbowgift_mini";
		case BingoRewardType.SCORE_UP:
			return "plusscoregift_mini";
		case BingoRewardType.ANIMAL_SUMMON_TYPE01:
			return "Gachagift1_mini";
		case BingoRewardType.ANIMAL_SUMMON_TYPE02:
			return "Gachagift2_mini";
		case BingoRewardType.ANIMAL_SUMMON_TYPE03:
			return "Gachagift3_mini";
		default:
			return ITEMBOX_IMG_NAME;
		}
	}

	private void SetFirstRewardUI( int chapterIndex )
	{
		// Only chapter data that is present, not dummy, and has at least one step reward updates
		// the first reward. Otherwise the sprite and count keep what they showed before.
		if( MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData( chapterIndex ) != null && !MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData( chapterIndex ).isDummyData) {
			if (MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(chapterIndex).stepRewardInfos != null && MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(chapterIndex).stepRewardInfos.Count > 0) {

				firstReward.rewardImg.spriteName = GetRewardSpriteName(
					( BingoRewardType )MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(chapterIndex).stepRewardInfos[0].type );
				// Summon tickets hide the count label; every other type shows its value as the
				// count.
				if (IsAnimalTicketByRewardType((BingoRewardType)MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(chapterIndex).stepRewardInfos[0].type)) {
					NGUITools.SetActive(firstReward.rewardCount.cachedGameObject, false);
				} else {
					NGUITools.SetActive(firstReward.rewardCount.cachedGameObject, true);
					firstReward.rewardCount.text = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(chapterIndex).stepRewardInfos[0].value.ToString();
				}
			}
		}
	}

	private bool IsAnimalTicketByRewardType( BingoRewardType rewardType )
	{
		return rewardType == BingoRewardType.ANIMAL_SUMMON_TYPE01 ||
				rewardType == BingoRewardType.ANIMAL_SUMMON_TYPE02 ||
				rewardType == BingoRewardType.ANIMAL_SUMMON_TYPE03 ? true : false;
	}

	private void SetSecondRewardUI( int chapterIndex )
	{
		var chapter = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData( chapterIndex );

		// Needs stepRewardInfos to hold at least two entries, since entry 1 is read without a
		// count check.
		if ( chapter != null && !chapter.isDummyData ) {
			// An animal reward shows that animal's icon, clears the count, enables the button and
			// passes the animal number to the reward.
			if ( chapter.stepRewardInfos[ SECOND_REWARD_INDEX ].type == ( int )BingoRewardType.ITEM_ANIMAL ) {
				secondReward.rewardTexture.mainTexture = Resources.Load( ANIMAL_ICON_PATCH +
					string.Format( "{0:D3}", chapter.stepRewardInfos[ SECOND_REWARD_INDEX ].value ) ) as Texture;
				secondReward.rewardTexture.MakePixelPerfect();
				secondReward.rewardCount.text = string.Empty;
				secondReward.EnableButton( true );

				secondReward.SetRewardValue( chapter.stepRewardInfos[ SECOND_REWARD_INDEX ].value );
			}
			else if ( chapter.stepRewardInfos[ SECOND_REWARD_INDEX ].type == ( int )BingoRewardType.ITEM_DECO ) {
				// A deco reward loads its value plus "_1": value 5 gives
				// "/World/BonusDeco/bonusdeco5_1". Its button is disabled.
				secondReward.rewardTexture.mainTexture = Resources.Load( DECO_IMG_PATH +
					chapter.stepRewardInfos[ SECOND_REWARD_INDEX ].value.ToString() + "_1" ) as Texture;
				secondReward.rewardTexture.MakePixelPerfect();
				secondReward.rewardCount.text = string.Empty;
				secondReward.EnableButton( false );
			}
			else {
				// Any other type shows the generic item box texture with the button disabled.
				secondReward.rewardTexture.mainTexture = Resources.Load( ITEMBOX_IMG_PATH + ITEMBOX_IMG_NAME ) as Texture;
				secondReward.rewardTexture.MakePixelPerfect();
				secondReward.rewardCount.text = string.Empty;
				secondReward.EnableButton( false );
			}
		}
	}

	private void SetMatchBingoGuage( int chapterIndex )
	{
		ManagerBingo.BingoChapterData chapter = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData( chapterIndex );
		// 9 matched lines gives 9/12 = 0.75.
		guage.value = ( float )chapter.GetMatchBingoLineCount() / ( float )MAX_MATCH_LINE_COUNT;
	}

	private void SetMatchBingoLabel( int chapterIndex )
	{
		ManagerBingo.BingoChapterData chapter = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData( chapterIndex );

		// Gauge and label change together here. This is called while the label is squashed flat,
		// so the new number appears as it grows back.
		guage.value = ( float )chapter.GetMatchBingoLineCount() / ( float )MAX_MATCH_LINE_COUNT;
		matchLineCountText.text = chapter.GetMatchBingoLineCount().ToString();
	}

	private void SetRewardButtonState( int chapterIndex )
	{
		SetFirstRewardState( chapterIndex );
		SetSecondRewardState( chapterIndex );
	}

    private void SetFirstRewardState(int chapterIndex)
    {
        ManagerBingo.BingoChapterData chapter = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(chapterIndex);

        bool isButtonEnable = true;
        // A nonzero isStepReward hides the whole button object. The line count separately decides
        // whether it is clickable: 7 unclaimed lines makes it clickable, 4 lines leaves it visible
        // but disabled.
        if (chapter.isStepReward > 0)
        {
            isButtonEnable = false;
        }

        if (chapter.GetMatchBingoLineCount() < FIRST_REWARD_CONDITION)
        {
            SetFirstRewardState(false, isButtonEnable);
        }
        else
        {
            SetFirstRewardState(true, isButtonEnable);
        }
    }

	private void SetFirstRewardState( bool enable, bool buttonEnable = true )
	{
		if ( enable ) {
			// The collider is toggled so a disabled button gets no clicks, not just a grey sprite.
			firstReward.rewardButton.GetComponent<BoxCollider>().enabled = true;
			firstReward.rewardButtonBG.spriteName = ENABLE_REWARD_BUTTON_BG_NAME;
		}
		else {
			firstReward.rewardButton.GetComponent<BoxCollider>().enabled = false;
			firstReward.rewardButtonBG.spriteName = DISABLE_REWARD_BUTTON_BG_NAME;
		}

		// Visibility is independent of enable, so a claimed reward is hidden whatever the line
		// count.
		firstRewardButton.gameObject.SetActive( buttonEnable );
	}

    private void SetSecondRewardState(int chapterIndex)
    {
        ManagerBingo.BingoChapterData chapter = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(chapterIndex);

        bool isButtonEnable = true;
        // Same rule as the first reward, using isMaxReward and the 12-line threshold.
        if (chapter.isMaxReward > 0)
        {
            isButtonEnable = false;
        }

        if (chapter.GetMatchBingoLineCount() < SECOND_REWARD_CONDITION)
        {
            SetSecondRewardState(false, isButtonEnable);
        }
        else
        {
            SetSecondRewardState(true, isButtonEnable);
        }
    }

	private void SetSecondRewardState( bool enable, bool buttonEnable = true )
	{
		if ( enable ) {
			secondReward.rewardButton.GetComponent<BoxCollider>().enabled = true;
			secondReward.rewardButtonBG.spriteName = ENABLE_REWARD_BUTTON_BG_NAME;
		}
		else {
			secondReward.rewardButton.GetComponent<BoxCollider>().enabled = false;
			secondReward.rewardButtonBG.spriteName = DISABLE_REWARD_BUTTON_BG_NAME;
		}

		secondRewardButton.gameObject.SetActive( buttonEnable );
	}

	private void GetBingoFirstRward()
	{
		// The shared click throttle blocks repeat taps; the click time is reset before the request
		// goes out.
		if ( !Global.CanClickButton() ) {
			return;
		}
		Global.InitClickTime();
		// A network indicator is added here and removed in CommandDelegate_GetBingoReward on
		// success.
		NetworkBony.AddNetworkBony( 0.0f );

		//パラメータの作成
		string param = string.Empty;
		// The parameter string starts with a comma: chapter 2 gives ",2" and then ",2,0" below.
		param = param + "," + WindowBingo.instance.currentChapterIndex;
		param = param + "," + FIRST_REWARD_INDEX;

		ManagerCommand.instanse.AddCommend( COMMAND_BINGO_GETREWARD, param, new CommandDelegate( CommandDelegate_GetBingoReward ), 0.5f );
	}

	private void GetBingoSecondReward()
	{
		// Same as the first claim, but with reward index 1, so chapter 2 sends ",2,1".
		if ( !Global.CanClickButton() ) {
			return;
		}
		Global.InitClickTime();
		NetworkBony.AddNetworkBony( 0.0f );

		//パラメータの作成
		string param = string.Empty;
		param = param + "," + WindowBingo.instance.currentChapterIndex;
		param = param + "," + SECOND_REWARD_INDEX;

		ManagerCommand.instanse.AddCommend( COMMAND_BINGO_GETREWARD, param, new CommandDelegate( CommandDelegate_GetBingoReward ), 0.5f );
	}

	private void CommandDelegate_GetBingoReward( int result, string data, int caching )
	{
		// Only a success result is handled.
		if ( result == ManagerCommand.CommandResultType.Success ) {
			NetworkBony.RemoveNetworkBony();

			// ClearReward is stored in ManagerBingo, and both flags are copied into the current
			// chapter so that later SetRewardButtonState calls see the claimed status.
			ProtocolBingoStepReward protocolData = JsonFx.Json.JsonReader.Deserialize<ProtocolBingoStepReward>( data );

			MonoSingleton<ManagerBingo>.Instance.StepRewardData = protocolData.ClearReward;
			MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData( WindowBingo.instance.currentChapterIndex ).isStepReward = protocolData.isStepReward;
			MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData( WindowBingo.instance.currentChapterIndex ).isMaxReward = protocolData.isMaxReward;

			//1ステップ報酬取得したらボタン消す
			if ( protocolData.isStepReward == 1 ) {
				// Passing false twice turns the collider off and hides the button.
				SetFirstRewardState( false, false );
			}
			//最高報酬取得したらボタン消す
			if ( protocolData.isMaxReward == 1 ) {
				SetSecondRewardState( false, false );
			}

			//報酬
			int ani = SetClearRewardData( protocolData );
			// A positive animal number starts a local summon, which calls DoDoneAniamlSummon when
			// done. Otherwise the reward window opens, but only if none is open already.
			if ( ani > 0 ) {
				MonoSingleton<GachaManager>.Instance.LocalAnimalSummon(
					ani, DoDoneAniamlSummon, GachaCodeType.BingoClearReward );
			}
			else {
				//ビンゴ報酬ウィンドウ open
				if ( WindowBingoReward.instance == null ) {
					ManagerMenu.instance.OpenWindow( "WindowbingoReward" );
					// Init runs before RefreshUI so the window has its reward list before drawing.
					WindowBingoReward.instance.Init( protocolData.ClearReward, WindowBingoReward.BingoClearType.NONE );

					WindowBingoReward.instance.RefreshUI();
				}
			}
		}
	}

	private void DoDoneAniamlSummon( GachaManager.GachaState state, int ano )
	{
		// Closes the bingo window if open, then opens the summon window for animal ano unless one
		// already exists.
		if ( WindowBingo.instance != null ) {
			ManagerMenu.instance.DestroyWindow( WindowBingo.instance );
		}

		if ( WindowSummon.instance == null ) {
			WindowSummon._indexAnimal = ano;
			WindowSummon._event = true;
			ManagerMenu.instance.OpenWindow( "WindowSummon" );
			WindowBase._liveWindowBingo = true;
		}
	}

	private int SetClearRewardData( ProtocolBingoStepReward stepData )
	{
		// Scans every ClearReward entry. Deco entries become level-1 ToyInfo records in _toyData.
		// Animal entries set the return value, with the last one winning; the result is -1 if
		// there is none. For example, [deco 12, animal 35] adds toy 12 and returns 35.
		int ani = -1;

		for ( int i = 0; i < stepData.ClearReward.Count; i++ ) {
			if ( stepData.ClearReward[i].type == ( int )BingoRewardType.ITEM_ANIMAL ) {
				ani = stepData.ClearReward[i].value;
			}
			else if ( stepData.ClearReward[i].type == ( int )BingoRewardType.ITEM_DECO ) {
				ToyInfo info = new ToyInfo();
				info.ind = stepData.ClearReward[i].value;
				info.level = 1;
				info.va1 = 1;
				info.va2 = 1;

				MonoSingleton<ManagerData>.Instance._toyData.Add( info );
			}
		}

		return ani;
	}

	public void RefleshMatchLineCountUI( int chapterIndex )
	{
		// Starting from full height makes the shrink phase always run from scale 1.
		reawrdScale = 1.0f;
		StartCoroutine( RefleshMatchLineCountUIRoutine( chapterIndex ) );
	}

	/// <summary>
	/// Shrinks the label at 14 per unit of Global._deltaTime, updates the gauge and text while it
	/// is flat, then grows it back at half that rate.
	/// </summary>
	private IEnumerator RefleshMatchLineCountUIRoutine( int chapterIndex )
	{
		//一旦ラベルを縮める
		while ( true ) {
			reawrdScale -= Global._deltaTime * 14.0f;
			matchLineCountText.transform.localScale = new Vector3( 1.0f, reawrdScale, 1.0f );

			// The last shrink step can end slightly below 0; the grow loop starts from that value.
			if ( reawrdScale <= 0.0f ) {
				break;
			}

			yield return null;
		}

		//ビンゴ報酬チェック
		SetMatchBingoLabel( chapterIndex );

		//ラベルを伸ばす
		while ( true ) {
			reawrdScale += Global._deltaTime * 7.0f;
			matchLineCountText.transform.localScale = new Vector3( 1.0f, reawrdScale, 1.0f );

			if ( reawrdScale >= 1.0f ) {
				// Snaps to exactly 1, since the last grow step can overshoot.
				matchLineCountText.transform.localScale = Vector3.one;
				break;
			}

			yield return null;
		}

		matchLineCountText.transform.localScale = Vector3.one;
		yield return null;
	}

	public void RefreshRewardImage( int chapterIndex )
	{
		rewardTimer = 0.0f;
		StartCoroutine( RefreshRewardImageRoutine( chapterIndex ) );
	}

	/// <summary>
	/// Uses WindowBingo.instance's curves, so that window must exist while this runs. Each half
	/// takes about 1/8 of a Global._deltaTime unit, and the new images are set between the two
	/// halves.
	/// </summary>
	private IEnumerator RefreshRewardImageRoutine( int chapterIndex )
	{
		while ( rewardTimer < 1.0f ) {
			firstRewardUI.transform.localScale = Vector3.one * WindowBingo.instance._curveTreeScaleOut.Evaluate( rewardTimer );
			secondRewardUI.transform.localScale = Vector3.one * WindowBingo.instance._curveTreeScaleOut.Evaluate( rewardTimer );

			rewardTimer += Global._deltaTime * 8.0f;

			yield return null;
		}

		SetFirstRewardUI( chapterIndex );
		SetSecondRewardUI( chapterIndex );

		// The timer is reset so the grow-in curve is evaluated from its start.
		rewardTimer = 0.0f;
		while ( rewardTimer < 1.0f ) {
			firstRewardUI.transform.localScale = Vector3.one * WindowBingo.instance._curveTreeScaleIn.Evaluate( rewardTimer );
			secondRewardUI.transform.localScale = Vector3.one * WindowBingo.instance._curveTreeScaleIn.Evaluate( rewardTimer );

			rewardTimer += Global._deltaTime * 8.0f;

			yield return null;
		}

		yield return null;
	}
}
