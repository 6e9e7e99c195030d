/*
 * Shows a stamp-event collection panel. Init stores the current and maximum counts, the stamp
 * number and the type, places each part at fixed coordinates and calls RefleshUI. RefleshUI loads
 * language-specific artwork and writes the count. It enables the reward button only when the goal
 * is met and the user's error code is zero. Pressing the button sends getCollectionReward.php. On
 * success the callback stores the returned error code, refreshes the panel, and then either
 * summons an animal or opens a message window.
 */
using UnityEngine;

public class CollectScoreEventUI : MonoBehaviour
{
	public UITexture backgroundTexture;
	public UILabel collectionCountLabel;
	public GameObject rewardButton;
	public UISprite _spriteBtnImg;
	public UITexture _imgPlus;
	public UITexture _collectItemTexture;

	private int mCurrentCount;
	private int mMaxCount;
	private int StampNumber;
	private type collectType;

	/// <summary>
	/// NGUI colour markup: wrapping the current count gives text like "[ffd703]3[-]/10", which
	/// colours only the 3.
	/// </summary>
	private const string CURRENT_COUNT_COLOR_PREFIX = "[ffd703]";
	private const string CURRENT_COUNT_COLOR_SUFFIX = "[-]";

	private static readonly Vector2 CS_UI_POSITION = new Vector2(252, -380);
	private static readonly Vector2 CS_BUTTON_POSITION = new Vector2(8, -134);
	private static readonly Vector2 CS_LABEL_POSITION = new Vector2(21, -90);
	private static readonly Vector2 CS_TEXTURE_POSITION = new Vector2(-35, -93);
	private static readonly Vector2 CS_BACKGROUD_POSITION = new Vector2(0, -3);

	//報酬アノ
	private int rewardAno;


	/// <summary>
	/// ステージのコレクション数表示やアイテムなどの設定を行う
	/// </summary>
	public void Init( int currentCount , int maxCount, int stampNumber, type _collectType = type.COLLECT ) {
		this.mCurrentCount = currentCount;
		this.mMaxCount = maxCount;
		this.StampNumber = stampNumber;
		this.collectType = _collectType;

		transform.localPosition							= CS_UI_POSITION;
		rewardButton.transform.localPosition			= CS_BUTTON_POSITION;
		collectionCountLabel.transform.localPosition	= CS_LABEL_POSITION;
		_collectItemTexture.transform.localPosition		= CS_TEXTURE_POSITION;
		backgroundTexture.transform.localPosition		= CS_BACKGROUD_POSITION;

		// Hidden here; RefleshUI turns it back on for COLLECT and COLLECTSCORE, so it stays hidden
		// only for TREASURE.
		_collectItemTexture.gameObject.SetActive( false );

		switch( collectType )
		{
		case type.COLLECT:
			break;

		case type.COLLECTSCORE:
			break;
		case type.TREASURE:
			// TREASURE hides the count label, though RefleshUI still writes its text.
			collectionCountLabel.gameObject.SetActive( false );
			break;
		}


		RefleshUI();
	}

	private void DestoryCollection() {
		DestroyObject( gameObject );
	}

	/// <summary>
	/// 報酬ゲットボタンが押された
	/// </summary>
	public void BtnGet( ) {

		string param = string.Empty;
		// The parameter is a comma followed by the stamp event ID, so an ID of 12 sends ",12".
		param += "," + WindowStamp._instance._info.ind.ToString();					//スタンプイベントのID
		
		ManagerCommand.instanse.AddCommend( "getCollectionReward.php", param, CommandDelegate_Treasure, 0.5f);
	}
	
	/// <summary>
	/// ゲットボタン押下後コールバック
	/// </summary>
	/// <param name="in_result">Result.</param>
	/// <param name="in_data">Data.</param>
	void CommandDelegate_Treasure(int in_result, string in_data, int in_caching)
	{
		if (in_result == 1)
		{
			Protocol_PumpkinEvent	proto	= JsonFx.Json.JsonReader.Deserialize<Protocol_PumpkinEvent>(in_data);

			// The error code is stored before RefleshUI because CanGetReward reads it to decide
			// whether the button stays enabled.
			MonoSingleton<ManagerData>.Instance._protoUser.err	= proto.err;
			RefleshUI();

			//ジェム
			if( proto.rewardType == 4 )
			{
				// For reward type 4 the animal number comes from ex3 of the current stamp's event
				// stage data; any other type shows the Gemgift message window instead.
				rewardAno = MonoSingleton<ManagerData>.Instance._eventStageData[WindowStamp._stampIndex].ex3;
				SummonAnimal();
			}
			else {
				WindowMessage	window	= ManagerMenu.instance.OpenWindow("WindowMessage").GetComponent<WindowMessage>();
				window._message			= Global._instanse.GetString(EString.Message_GetReward);
				window._textureName	= "Gemgift";
			}

			ManagerWorld.instanse.RefleshMsgCount();
		}
	}
	
	//召喚する
	private void SummonAnimal( )
	{
		MonoSingleton<GachaManager>.Instance.LocalAnimalSummon(rewardAno,OnDoneLocalSummonAnimal, GachaCodeType.StampEvent);
		
	}
	//召喚後
	private void OnDoneLocalSummonAnimal(GachaManager.GachaState state, int ano)
	{
		if (GachaManager.GachaState.Complete == state)
		{
			// The summon window opens only when the summon completed and no WindowSummon instance
			// exists yet, so a second window is not stacked.
			if (null == WindowSummon.instance)
			{
				WindowSummon._indexAnimal = ano;
				WindowSummon._event = true;
				ManagerMenu.instance.OpenWindow("WindowSummon");
			}
		}
	}
#region デザイン再構成


	/// <summary>
	/// UI見た目をリフレッシュする
	/// </summary>
	private void RefleshUI()
	{
		switch( Global.systemLanguage )
		{
			case CurrLang.eJapan:
				// For stamp 7 in Japanese this loads "Event/Event7/7_plusevent_ja"; languages
				// outside these four cases keep the current texture.
				backgroundTexture.mainTexture = Resources.Load("Event/Event" + StampNumber + "/" + StampNumber + "_plusevent_ja") as UnityEngine.Texture;
				backgroundTexture.MakePixelPerfect();
				break;
			case CurrLang.eEnglish:
				backgroundTexture.mainTexture = Resources.Load("Event/Event" + StampNumber + "/" + StampNumber + "_plusevent_en") as UnityEngine.Texture;
				backgroundTexture.MakePixelPerfect();
				break;
			case CurrLang.eTaiwan:
				backgroundTexture.mainTexture = Resources.Load("Event/Event" + StampNumber + "/" + StampNumber + "_plusevent_ta") as UnityEngine.Texture;
				backgroundTexture.MakePixelPerfect();
				break;
			case CurrLang.eThailand:
				backgroundTexture.mainTexture = Resources.Load("Event/Event" + StampNumber + "/" + StampNumber + "_plusevent_th") as UnityEngine.Texture;
				backgroundTexture.MakePixelPerfect();
				break;
		}

		// Scale goes back to one after MakePixelPerfect.
		backgroundTexture.transform.localScale = Vector3.one;

		if(collectType == type.COLLECT || collectType == type.COLLECTSCORE) {
			_collectItemTexture.mainTexture			= Resources.Load( "Event/Event" + StampNumber + "/" + StampNumber + "_CollectScore" ) as UnityEngine.Texture;
			UITexture	_iconTexture	= _collectItemTexture.GetComponent<UITexture>();
			_iconTexture.MakePixelPerfect();	
			// Scaled to 0.8 after MakePixelPerfect, so the icon shows at 80 percent of its native
			// size.
			_collectItemTexture.gameObject.transform.localScale	= Vector3.one * 0.8f;
			_collectItemTexture.gameObject.SetActive( true );
		}		

		if(collectType == type.TREASURE || collectType == type.COLLECT || collectType == type.COLLECTSCORE) {
			collectionCountLabel.text						= CURRENT_COUNT_COLOR_PREFIX + mCurrentCount + CURRENT_COUNT_COLOR_SUFFIX + "/" + mMaxCount;
		}

		// The collider is enabled together with sprite BT1 only when the reward is claimable;
		// otherwise it is disabled with BT0, so the button cannot be pressed.
		if( CanGetReward() )
		{
			rewardButton.gameObject.GetComponent<BoxCollider>().enabled	= true;
			_spriteBtnImg.spriteName	= "flowerevent_rewardBT1";
			_spriteBtnImg.MakePixelPerfect();
		}
		else
		{
			rewardButton.gameObject.GetComponent<BoxCollider>().enabled	= false;
			_spriteBtnImg.spriteName	= "flowerevent_rewardBT0";
			_spriteBtnImg.MakePixelPerfect();	 
		}

		// プラスボタンの表示・非表示
		if (WindowStamp._instance != null) {
			// The plus image hides once the stamp window's stage list count equals the event's
			// _stageCount; with no WindowStamp instance its state is left unchanged.
			if( WindowStamp._instance._stage.Count == MonoSingleton<ManagerData>.Instance._eventStageData[WindowStamp._stampIndex]._stageCount ) {
				_imgPlus.gameObject.SetActive( false );
			}else {
				_imgPlus.gameObject.SetActive( true );
			}
		}
	}
#endregion
	/// <summary>
	/// 報酬を受け取れるか
	/// </summary>
	/// <returns><c>true</c>: 報酬を受け取れる</returns>
	/// <c>false</c>: 報酬を受け取れない
	bool CanGetReward() {
		// With 10 of 10 collected and err 0 this returns true; 9 of 10, or any non-zero err,
		// returns false.
		if( mCurrentCount >= mMaxCount && MonoSingleton<ManagerData>.Instance._protoUser.err == 0 ) {
			return true;
		}

		return false;
	}

	public enum type {
        COLLECT,
        TREASURE,
        COLLECTSCORE
    };

}
