/*
 * Runs a singleton flag event that persists across scene loads. Awake loads the button and icon
 * prefabs, Init reads event settings and max rewards from CDN data, and OnRequestFlagEventData
 * asks the server for per-stage flag records, which OnResultFlagEventData stores. Query methods
 * over those records decide which stages award a flag, how many steps are cleared, and whether
 * step and max rewards are due or already taken. UI methods spawn the world-map button and the
 * in-game icon, place them next to other event buttons, and open the message and event windows.
 * Init must run before the server reply arrives, because the reply handler clears lists that Init
 * allocates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlagEventManager : MonoSingleton<FlagEventManager>
{
    private const string FLAG_ICON_PATH = "Event/Flag/";
    private const string FALG_PREFAB_PATH = "Prefab/FlagEvent/";
    private const string FLAG_RESOURCE_URL_PATH = "etcImage/FlagEvent/";
    private const string FLAG_POPUP_TEXTURE_NAME = "flagMission";

    private const string FLAG_EVENT_BUTTON_NAME = "FlagEventButton";
    private const string FLAG_EVENT_ICON_SPRITE_NAME = "FlagIconSprite";

    private const string FLAG_ICON_NAME = "flagIcon";
    private const string COMMAND_FLAG_EVENT = "getFlagEvent.php";
    private const string FLAG_COMPLETE_GO_NAME = "complete";

    private const float FLAG_ICON_LOCAL_POSITION_X = -10f;
    private const float BUTTON_HEIGHT = 160f;

    /// <summary>
    /// isClear equal to 1 marks a cleared flag stage.
    /// </summary>
    private const int FLAG_EVENT_CLEARED = 1;
    /// <summary>
    /// isToday equal to 1 marks a stage in today's set. The same value is returned by
    /// GetFlagCondition when a flag is earned.
    /// </summary>
    private const int FLAG_EVENT_TODAY = 1;
    /// <summary>
    /// The minimum startCount GetFlagCondition needs before a flag can be awarded.
    /// </summary>
    private const int GET_FLAG_CONDITION = 3;
    /// <summary>
    /// Offset added to a reward's value to form the ind of a toy record, so reward value 5 matches
    /// toy ind 1005.
    /// </summary>
    private const int TOY_INDEX_DEFAULT_VALUE = 1000;
    /// <summary>
    /// Base local position of the world-map button before UpdateFlagEventButtonPosition stacks it
    /// above any visible event button.
    /// </summary>
    private static readonly Vector2 DEFAULT_BUTTON_POSITION = new Vector2( 280, 247 );

    /// <summary>
    /// The numeric values match the type codes in the max-reward data. SetAnimalData and
    /// IsAnimalReward test for 9, and IsToyReward and GetRewardToyIndex test for 8.
    /// </summary>
    public enum FlagEventRewardType
    {
        NONE = 0,
        CLOVER = 1,
        CHERRY = 2,
        DIAMOND = 3,
        APPLE = 4,
        DOUBLE_BOMB = 5,
        RAINBOW_BOMB = 6,
        SCORE_UP = 7,
        TOY = 8,
        ANIMAL = 9,
    }

    private GameObject mFlagEventButtonObj;
    private GameObject mFlagIconSpriteObj;
    private GameObject completeObj;
    private PokoButton mFlagButton;
    private UISprite mFlagIcon;
    private Texture2D mPopupTexture;

    private int mStepRewardCount;
    private int mStageRewardCount;
    private int mLimitedTime;

    /// <summary>
    /// 0 means the step reward has not been taken, 1 means it has. Set from the server reply or
    /// from UpdateRewardData.
    /// </summary>
    private int isStepReward;
    /// <summary>
    /// Same 0/1 meaning as isStepReward, for the reward given at the maximum step count.
    /// </summary>
    private int isMaxStepReward;
    private int animalNumber;

    private List<ProtocolFlagInfo> mFlagInfoDatas;
    private List<ProtocolFlagInfo> mNotClearInfos;
    private List<ProtocolMaxReward> mMaxRewards;

    private FlagEventRewardType mStepRewardType;

    protected override void Awake()
    {
        base.Awake();

        DontDestroyOnLoad( gameObject );

        if( mFlagEventButtonObj == null )
        {
            // The prefabs load only when the field is still empty, so a second Awake on the same
            // object keeps the loaded references.
            mFlagEventButtonObj = Resources.Load<GameObject>( FALG_PREFAB_PATH + FLAG_EVENT_BUTTON_NAME );
        }

        if( mFlagIconSpriteObj == null )
        {
            mFlagIconSpriteObj = Resources.Load<GameObject>( FALG_PREFAB_PATH + FLAG_EVENT_ICON_SPRITE_NAME );
        }
    }

    public void Init()
    {
        mLimitedTime = 0;
        mStepRewardCount = 0;
        mStageRewardCount = 0;
        // These lists are replaced with empty ones, so query methods called before the server
        // reply see no flag data.
        mFlagInfoDatas = new List<ProtocolFlagInfo>();
        mNotClearInfos = new List<ProtocolFlagInfo>();
        mMaxRewards = new List<ProtocolMaxReward>();

        SetData();

        // animalNumber keeps its earlier value unless the first max reward is an animal.
        if( IsAnimalReward() == true )
        {
            SetAnimalData();
        }
    }

    public void OnRequestFlagEventData( bool isGetFlag = false )
    {
        // The server parameter is ",1" when a flag was earned and ",0" otherwise.
        string parameter = ",";
        parameter += isGetFlag == true ? "1" : "0";

        ManagerCommand.instanse.AddCommend( COMMAND_FLAG_EVENT, parameter, new CommandDelegate( OnResultFlagEventData ), 0.5f );
    }

    public void ShowFlagIcon()
    {
        // The icon is parented to the normal bottom UI root and then placed 10 units left of the
        // parent of the third flower entry.
        GameObject flagIconSpriteObj = NGUITools.AddChild( ManagerGameUI.instanse._downUIRootNormal.gameObject, mFlagIconSpriteObj );

        mFlagIcon = flagIconSpriteObj.GetComponent<UISprite>();
        mFlagIcon.MakePixelPerfect();

        Vector2 flowerObjectPosition = ManagerGameUI.instanse._listFlower[2].transform.parent.localPosition;
        mFlagIcon.cachedTransform.localPosition = new Vector2( flowerObjectPosition.x + FLAG_ICON_LOCAL_POSITION_X, flowerObjectPosition.y );
    }

    public void ShowMessageBox( EString desc, bool isStageClear = false )
    {
        GameObject messwinObj = ManagerMenu.instance.OpenWindow( "WindowMessage" );
        WindowMessage messwin = messwinObj.GetComponent<WindowMessage>();

        // subject이미지 
        messwin._textureName = isStageClear == true ? "Flag" : "Ok";
        messwin._message = Global._instanse.GetString( desc );
        messwin.receiveObj = this.gameObject;
        messwin._hideCloseBtn = true;

        // Offers the toy only when the first max reward is a toy, the max reward is marked taken,
        // and no toy with ind equal to the reward value plus 1000 exists yet. "MakeToy" is the yes
        // handler named on receiveObj, which is this object.
        if( IsToyReward() == true && IsGetMaxStepReward() == true && IsGetMyToy( GetRewardToyIndex() ) == false )
        {
            messwin.functionYes = "MakeToy";
        }
    }

    public void GetAnimalReward()
    {
        GachaManager.Instance.LocalAnimalSummon( GetAnimalNumber() );
    }

    public void ShowFlagButton()
    {
        GameObject buttonGo = NGUITools.AddChild( ManagerWorld.instanse.anchorDownObj, mFlagEventButtonObj );
        FlagButtonInit( buttonGo );
    }

    public void HideFlagIcon()
    {
        // Fades the icon with its TweenAlpha and destroys it when the tween ends. ShowFlagIcon
        // must have run first so mFlagIcon is set.
        TweenAlpha tween = mFlagIcon.GetComponent<TweenAlpha>();
        tween.enabled = true;
        tween.SetOnFinished( OnHideFlagIconAnimationComplete );
    }

    /// <summary>
    /// Scans every flag record, not only the uncleared ones, because GetNotClearData returns the
    /// full list. Returns true when the stage is listed and isClear is not 1.
    /// </summary>
    public bool IsNotClearStage( int stageNumber )
    {
        for( int index = 0; index < GetFlagDataCount(); index++ )
        {
            if( stageNumber == GetNotClearData()[index].stageNo && GetNotClearData()[index].isClear != FLAG_EVENT_CLEARED )
            {
                return true;
            }
        }
        return false;
    }

    public int[] GetToadyStageNumber()
    {
        // Has three slots that are filled in list order with today's stage numbers. At most three
        // records are expected to be marked today, and any slot left unfilled stays 0.
        int[] stageNumbers = new int[3];

        int count = 0;

        for( int index = 0; index < GetFlagDataCount(); index++ )
        {
            if( mFlagInfoDatas[index].isToday == FLAG_EVENT_TODAY )
            {
                stageNumbers[count] = mFlagInfoDatas[index].stageNo;
                count++;
            }
        }
        return stageNumbers;
    }

    public int[] GetTodayStageClear()
    {
        // Fills slots in the same order as GetToadyStageNumber, so index i gives the isClear value
        // for that method's stage at index i.
        int[] stageNumbers = new int[3];

        int count = 0;

        for( int index = 0; index < GetFlagDataCount(); index++ )
        {
            if( mFlagInfoDatas[index].isToday == FLAG_EVENT_TODAY )
            {
                stageNumbers[count] = mFlagInfoDatas[index].isClear;
                count++;
            }
        }
        return stageNumbers;
    }

    public List<ProtocolFlagInfo> GetNotClearData()
    {
        return mFlagInfoDatas;
    }

    /// <summary>
    /// Returns 1 when startCount is at least 3 and the stage is listed as not cleared, otherwise 0.
    /// For example, startCount 3 on an uncleared listed stage gives 1, and startCount 2 gives 0.
    /// </summary>
    public int GetFlagCondition( int startCount, int stageNumber )
    {
        int isFlag;

        if( startCount >= GET_FLAG_CONDITION && IsNotClearStage( stageNumber ) == true )
        {
            isFlag = FLAG_EVENT_TODAY;
        }
        else
        {
            isFlag = 0;
        }

        return isFlag;
    }

    public float GetFlagDataCount()
    {
        return mFlagInfoDatas.Count;
    }

    /// <summary>
    /// Counts cleared records, capped at the maximum step count. With a maximum of 5 and 7 cleared
    /// records, the count stops at 5.
    /// </summary>
    public float GetCurrentStepCount()
    {
        int count = 0;

        foreach( ProtocolFlagInfo clearDatas in mFlagInfoDatas )
        {
            if( clearDatas.isClear == FLAG_EVENT_CLEARED )
            {
                if( count >= GetMaxStepCount() )
                {
                    count = ( int )GetMaxStepCount();
                }
                else
                {
                    count++;     
                }
            }
        }

        return count;
    }

    public float GetStepCount()
    {
        return ManagerCdn.instanse._cdnData.cntFlagStep;
    }

    public float GetMaxStepCount()
    {
        return ManagerCdn.instanse._cdnData.cntFlagStepMax;
    }

    /// <summary>
    /// True when enough steps are cleared to reach the CDN step threshold and the step reward has
    /// not been taken.
    /// </summary>
    public bool IsStepReward()
    {
        return GetCurrentStepCount() >= GetStepCount() && isStepReward == 0;
    }

    public bool IsGetStepReward()
    {
        return isStepReward == 1 ? true : false;
    }

    public bool IsMaxStepReward()
    {
        return IsCompleteMaxFlagCount() == true && isMaxStepReward == 0;
    }

    public bool IsGetMaxStepReward()
    {
        return isMaxStepReward == 1 ? true : false;
    }

    /// <summary>
    /// Both values are truncated to int before the comparison. ShowCompleteIcon uses the same test.
    /// </summary>
    public bool IsCompleteMaxFlagCount()
    {
        return (int)GetCurrentStepCount() >= (int)GetMaxStepCount();
    }

    public string GetRewardSpriteName( FlagEventRewardType rewardType )
    {
        string name = string.Empty;

        // Types NONE, TOY, ANIMAL and any unmapped value fall through and return an empty string.
        switch( rewardType )
        {
            case FlagEventRewardType.CLOVER: name = "gift101"; break;
            case FlagEventRewardType.DIAMOND: name = "gift102"; break;
            case FlagEventRewardType.CHERRY: name = "gift103"; break;
            case FlagEventRewardType.APPLE: name = "gift104"; break;
            case FlagEventRewardType.DOUBLE_BOMB: name = "gift106"; break;
            case FlagEventRewardType.RAINBOW_BOMB: name = "gift107"; break;
            case FlagEventRewardType.SCORE_UP: name = "gift108"; break;
        }

        return name;
    }

    public string GetFlagIconPath()
    {
        string language = string.Empty;

        // Returns the language subfolder for the button icon. Any language not listed uses "En/".
        switch( Global.systemLanguage )
        {
            case CurrLang.eJapan: language = "Jp/"; break;
            case CurrLang.eTaiwan: language = "Ta/"; break;
            case CurrLang.eThailand: language = "Th/"; break;
            default: language = "En/"; break;
        }

        return language;
    }

    public FlagEventRewardType GetStepRewardType()
    {
        return mStepRewardType;
    }

    public int GetStepRewardCount()
    {
        return mStepRewardCount;
    }

    public int GetMaxRewardCount()
    {
        return mMaxRewards.Count;
    }

    /// <summary>
    /// Converts the stored event end timestamp into the time left using Global.LeftTime.
    /// </summary>
    public int GetTime()
    {
        return Global.LeftTime( mLimitedTime );
    }

    public int GetAnimalNumber()
    {
        return animalNumber;
    }

    public string GetLimitedTime()
    {
        return TimeHelper.GetDate( GetTime(), true );
    }

    public Texture2D GetPopupTexture()
    {
        return mPopupTexture;
    }

    public void SetAnimalData()
    {
        // Takes the value of the first animal-type max reward and stops there.
        for( int index = 0; index < GetMaxRewards().Count; index++ )
        {
            if( GetMaxRewards()[ index ].type == 9 )
            {
                this.animalNumber = GetMaxRewards()[ index ].value;
                break;
            }
        }
    }

    public void UpdateRewardData( int stepReward, int maxReward )
    {
        this.isStepReward = stepReward;
        this.isMaxStepReward = maxReward;
    }

    public List<ProtocolMaxReward> GetMaxRewards()
    {
        return mMaxRewards;
    }

    public bool IsAnimalReward()
    {
        // Looks only at the first max reward: the loop returns on its first pass. An empty list
        // gives false.
        foreach( ProtocolMaxReward reward in mMaxRewards )
        {
            return reward.type == 9;
        }

        return false;
    }

    public bool IsToyReward()
    {
        foreach( ProtocolMaxReward reward in mMaxRewards )
        {
            return reward.type == 8;
        }

        return false;
    }

    public void HideCompleteObj()
    {
        completeObj.gameObject.SetActive(false);
    }

    private void SetData()
    {
        // Every value here comes from the CDN data. typStepReward is cast straight to the enum
        // without a range check.
        mMaxRewards = ManagerCdn.instanse._cdnData.maxRewardDatas;
        mLimitedTime = TimeHelper.GetConvertTimeStamp( ManagerCdn.instanse._cdnData.tsFlagEvent );
        mStepRewardType = ( FlagEventRewardType )ManagerCdn.instanse._cdnData.typStepReward;
        mStepRewardCount = ManagerCdn.instanse._cdnData.cntStepReward;
    }

    private void OnResultFlagEventData( int inResult, string inData, int inCaching )
    {
        if( inResult == 1 )
        {
            ProtocolFlagEvent flagEvent = JsonFx.Json.JsonReader.Deserialize<ProtocolFlagEvent>( inData );

            // Clearing empties the old list before it is swapped out, so a caller still holding
            // the list from GetNotClearData sees it empty. This throws if Init has not created the
            // list.
            mFlagInfoDatas.Clear();
            mFlagInfoDatas = flagEvent.flagInfoDatas;

            isStepReward = flagEvent.isGetStepReward;
            isMaxStepReward = flagEvent.isGetMaxStepReward;

            // Rebuilds mNotClearInfos from the new records on every successful reply. Replies with
            // any result other than 1 leave all state unchanged.
            SetNotClearDatas();
        }
    }

    private bool IsGetMyToy( int toyIndex )
    {
        // Matches toy records against toyIndex plus 1000, the same offset DoMakeToy uses when it
        // adds a toy.
        for( int index = 0; index < MonoSingleton<ManagerData>.Instance._toyData.Count; index++ )
        {
            if( MonoSingleton<ManagerData>.Instance._toyData[index].ind == toyIndex + TOY_INDEX_DEFAULT_VALUE )
            {
                return true;
            }
        }

        return false;
    }

    private int GetRewardToyIndex()
    {
        for( int index = 0; index < mMaxRewards.Count; index++ )
        {
            if( mMaxRewards[index].type == 8 )
            {
                return mMaxRewards[index].value;
            }
        }

        // 0 means no toy-type max reward exists.
        return 0;
    }

    private void MakeToy()
    {
        StartCoroutine( DoMakeToy( GetRewardToyIndex() ) );
    }

    /// <summary>
    /// Adds a level-1 toy record locally, then yields for one frame.
    /// </summary>
    private IEnumerator DoMakeToy( int toyNumber )
    {
        ToyInfo toy = new ToyInfo();

        toy.ind = toyNumber + TOY_INDEX_DEFAULT_VALUE;
        toy.level = 1;
        toy.va1 = 1;
        toy.va2 = 1;

        MonoSingleton<ManagerData>.Instance._toyData.Add( toy );

        yield return null;
    }

    private void OnHideFlagIconAnimationComplete()
    {
        Destroy( mFlagIcon.gameObject );
    }

    private void SetNotClearDatas()
    {
        mNotClearInfos.Clear();

        for( int index = 0; index < mFlagInfoDatas.Count; index++ )
        {
            // Only records with isClear exactly 0 are collected.
            if( mFlagInfoDatas[index].isClear == 0 )
            {
                mNotClearInfos.Add( mFlagInfoDatas[index] );
            }
        }
    }

    private void FlagButtonInit( GameObject go )
    {
        mFlagButton = go.GetComponent<PokoButton>();
        mFlagButton.target = this.gameObject;

        UITexture texture = mFlagButton.GetComponentInChildren<UITexture>();
        // The icon texture path combines the icon folder, the language subfolder and the icon
        // name, for example "Event/Flag/Jp/flagIcon" for Japanese.
        texture.mainTexture = ( Texture )Resources.Load<Texture2D>( FLAG_ICON_PATH + GetFlagIconPath() + FLAG_ICON_NAME );
        texture.MakePixelPerfect();

        // Position is set before the complete marker is shown, and both run each time a button is
        // spawned.
        UpdateFlagEventButtonPosition();
        ShowCompleteIcon( go );
    }

    private void ShowCompleteIcon( GameObject go )
    {
        if( (int)GetCurrentStepCount() >= (int)GetMaxStepCount() )
        {
            // completeObj is only assigned here, so HideCompleteObj needs the steps to have been
            // complete when the button was built.
            completeObj = go.transform.FindChild(FLAG_COMPLETE_GO_NAME).gameObject;
            completeObj.gameObject.SetActive( true );
        }
    }

    private void UpdateFlagEventButtonPosition()
    {
        // The button resets to the default position first. It stays there only when no event
        // stage, flower event or bingo button applies.
        mFlagButton.transform.localPosition = DEFAULT_BUTTON_POSITION;

        float localPositionX = mFlagButton.transform.localPosition.x;
        float localPositionY = mFlagButton.transform.localPosition.y;
        float eventPositionY = 0f;
        //이벤트 스테이지 Y축
        if ( ManagerWorld.instanse._btnEventStage.activeSelf ) 
        {
            // When the flower event button is also active, its Y replaces the event stage Y. For
            // example, a flower button at Y 100 puts the flag button at Y 260.
            eventPositionY = ManagerWorld.instanse.GetEventStagePositionY();
            if( ManagerWorld.instanse._objBtnFlowerEvent.activeSelf )
            {
                eventPositionY = ManagerWorld.instanse.GetFlowerEventPositionY();
            }
            //플래그 버튼 Y축 이벤트스테이지버튼 + 160;
            mFlagButton.transform.localPosition = new Vector2( localPositionX, eventPositionY + BUTTON_HEIGHT );
        }          
        else if( ManagerWorld.instanse._objBtnFlowerEvent.activeSelf == true )
        {
            eventPositionY = ManagerWorld.instanse.GetFlowerEventPositionY();
            mFlagButton.transform.localPosition = new Vector2( localPositionX, eventPositionY + BUTTON_HEIGHT );
        }
        else if( MonoSingleton<ManagerData>.Instance.IsBingoEvent() == true )
        {
            // The bingo case is checked last, so it applies only when neither the event stage nor
            // the flower event button is active.
            mFlagButton.transform.localPosition = new Vector2( localPositionX, MonoSingleton<ManagerBingo>.Instance.GetBingoButtonPosition().y + BUTTON_HEIGHT );
        }
        

    }

    private void OnFlagEventClick()
    {
        // Returns early on clicks that come too soon after the last one, and restarts the click
        // timer otherwise.
        if( Global.CanClickButton() == false )
        {
            return;
        }

        Global.InitClickTime();
        // Starts the network indicator, which stays on until OnLoadedImage removes it after the
        // popup image loads.
        NetworkBony.AddNetworkBony();

        ImageLoader.Instance.LoadImage( FLAG_RESOURCE_URL_PATH, null, FLAG_POPUP_TEXTURE_NAME, OnLoadedImage );
    }

    private void OnLoadedImage()
    {
        mPopupTexture = ImageLoader.Instance.GetTexture();
        NetworkBony.RemoveNetworkBony();

        // Opens the event window only if none exists, so repeated image loads do not stack
        // windows.
        if( WindowFlagEvent.Instance == null )
        {
            ManagerMenu.instance.OpenWindow( "WindowFlagEvent" );
        }
    }
}
