/// <summary>
/// Names the game's text entries (message boxes, shop and window titles, buttons, tutorial lines,
/// chapter titles and event messages) as one flat enum. Only the first member has an explicit
/// value. Every other member is one more than the one before, so a key's number is its position in
/// the list. Related keys, such as later chapter titles, item keys and stage tutorials, are spread
/// across the list rather than kept together. Any code or data that stores or indexes these values
/// by number depends on this exact declaration order.
/// </summary>
public enum EString{
	/// <summary>
	/// The explicit 0 anchors the whole sequence. The 27 keys from here down to eMessageBox__Exit
	/// take the values 0 through 26, and each key below continues the count from there.
	/// </summary>
	eMessageBox_ChangeLanguage = 0,
	eMessageBox_DETECT_ROOTING,
	eMessageBox_DETECT_CHEATING,
	eMessageBox_TryReLogin,
	eMessageBox_TryGuestLogin,
	eMessageBox_LineNickname,
	eMessageBox_OfflineError,
	eMessageBox_OfflineModeStart,
	eMessageBox_OfflineModeInfo,
	eMessageBox_OfflineModeSynStart,
	eMessageBox_OfflineModeSynSucce,
	eMessageBox_OfflineModeSynFail,
	eMessageBox_Abusing,
	eMessageBox_ErrorNetwork,
	eMessageBox_ErrorNetworkRetry,
	eMessageBox_CanNotUseThisFeature,
	eMessageBox_GuestLogin,
	eMessageBox_EmptyMessageBox,
	eMessageBox_MultiLogin,
	eMessageBox_EmptyStageData,
	eMessageBox__EmptyJewel,
	eMessageBox__EmptyClover,
	eMessageBox__EmptyCherry,
	eMessageBox__EmptyFP,
	eMessageBox_EmptyWing,
	eMessageBox_FullWing,
	eMessageBox__Exit,

	/// <summary>
	/// Blank lines between groups neither skip nor reset values. eLocalPush_Animal follows
	/// eMessageBox__Exit (26) and so is 27, and eLocalPush_Clover is 28.
	/// </summary>
	eLocalPush_Animal,
	eLocalPush_Clover,

	eInfo_StarFlow,
	eInfo_AllStageWhiteFlower,
	eInfo_BonusStage,
	eInfo_ExStage,
	eInfo_ReadyItemOpen,
	eInfo_Racing,

	eMessageBox_Invite,
	eMessageBox_InviteResult,
	eMessageBox_InviteReward1,
	eMessageBox_InviteReward2,
	eMessageBox_InviteReward3,
	eMessageBox_InviteLimit,
	eMessageBox_BtnReadAll,

	eRank_Title,
	eRank_Info,
	eRank_CloverSend,
	eRank_ClvoerSendNoFP,
	eRank_CloverSendResult,
	eRank_invite,

	eDoor_Title,
	eDoor_Info1,
	eDoor_Info2,
	eDoor_BtnFPRequest,
	eDoor_BtnOpenFP,
	eDoor_BtnOpenDia,
	eDoor_BtnOpenFlower,
	eDoor_OpenDoor,
	eDoor_OpenDoorFlowerMessage,
	eDoor_OpenDoorFlowerButtonMessage,

	eWindowReadyBattle_Message,
	eWindowReady_Title,

	eRequestFp_Title,
	eRequestFp_Info,
	eRequestFp_MessageBoxResult,
	eRequestFp_Button,

	eRequestClover_Title,
	eRequestClover_Info,
	eRequestClover_MessageBoxResult,

	eCloverShop_Title,
	eCloverShop_FriendInvite,
	eCloverShop_ItemRequest,
	eCloverShop_BuyClover,
	eCloverShop_BuyFreePlay,

	eCherryShop_Title,
	eCherryShop_Message,

	eCloverShop_BuyStart,
	eCloverShop_BuyEnd,

	eDiamonShop_Title,
	eDiamonShop_Message,

	eWingShop_Title,
	eWingShop_Message,
	eWingShop_BuyCherry,
	eWingShop_BuyDiamond,
	eWingShop_CompleteBuyWing,

	eDragonUpgrade_title,
	eDragonUpgrade_MEssage,

	eThunboldUpgrade_Title,
	eThunboldUpgrade_Message,

	eAnimalUpgrade_Message01,
	eAnimalUpgrade_Message02,
	eAnimalUpgrade_Message03,
	eAnimalUpgrade_Message04,

	eFriendInvite_Title,
	eFriendInvite_Message,
	eFriendInvite_BtnInvite,
	eFriendinvite_Reward01,
	eFriendinvite_Reward02,

	/// <summary>
	/// The twelve option keys run from 96 here to eOption_Cherry at 107. Inserting a key above any
	/// group, for example a new message box line near the top, raises every value from that point
	/// down by one.
	/// </summary>
	eOption_Title,
	eOption_cSound,
	eOption_cBgm,
	eOption_cLocalPush,
	eOption_cCloverMessage,
	eOption_Notice,
	eOption_Help,
	eOption_AppleSong,
	eOption_Language,
	eOPtion_Information,
	eOption_Diamond,
	eOption_Cherry,

	eFriendList_Title,

	eLanguage_Title,
	eLanguage_Message,
	eLocalMode_title,
	eLocalMode_Message,
	eLocalMode_SubMessage,

	ePause_Title,
	ePause_Continue,
	ePause_Menu,
	ePause_Restart,

	ePurchaseInfo_Title,
	ePurchaseInfo_Pay,
	ePurchaseInfo_Free,

	eMessage_GiveUpSendGift,
	eMessage_SuccessSendGift,
	eMessage_FriendInfoMessage,
	eMessage_TimeOverBrownEvent,

	/// <summary>
	/// eMessageBox_Title is 125. This block of 19 keys ends at 143 with eMessageBox_Item3, and the
	/// request keys below start at 144.
	/// </summary>
	eMessageBox_Title,
	eMessageBox_Info,
	eMessageBox_ReceiveAll,
	eMessageBox_ItemClover,
	eMessageBox_ItemCherry,
	eMessageBox_ItemDiamond,
	eMessageBox_ItemFP,
	eMessageBox_BuyClover,
	eMessageBox_BuyTimeClover,
	eMessageBox_BuyCloverSuccess,
	eMessageBox_BuyTimeCloverSuccess,
	eMessageBox_ChapterLock,
	eMessageBox_ChapterEnd,
	eMessageBox_CloverSendAndReceive,
	eMessageBox_DoNotSendLineMessage,
	eMessageBox_ReceiveAllCloverAndFP,
	eMessageBox_MessageReceiveAllItem,
	eMessageBox_Item2,
	eMessageBox_Item3,

	eMessageBox_RequestClover,
	eMessageBox_RequestCherry,
	eMessageBox_RequestDiamond,
	eMessageBox_RequestFP,
	
	eMessageBox_GetItem,
	eMessageBox_SendItem,
	
	eMessageBox_GetClover,
	eMessageBox_GetCherry,
	eMessageBox_GetDiamond,
	eMessageBox_GetFP,
	eMessageBox_ReplyFP,
	eMessageBox_ReplyClover,
	eMessageBox_GiveUpSpotDiamond,
	eMessageBox_Notice,
	

	/// <summary>
	/// Animal_Title is 158, directly after eMessageBox_Notice at 157; the two blank lines above it
	/// add nothing to the count.
	/// </summary>
	Animal_Title,
	Animal_BtnAnimalChange,
	Animal_BtnAnimalSummon,

	AnimalDetailInfo_Title,
	AnimalDetailInfo_001,
	AnimalDetailInfo_002,
	AnimalDetailInfo_003,
	AnimalDetailInfo_004,
	AnimalDetailInfo_005,
	
	AnimalInfo_Title,
	AnimalInfo_Message,
	AnimalInfo_Warning,
	
	BattleAnimalList_Title,
	BattleAnimalList_Message,

	AnimalName_Fox,

	eGrowItem_Title,
	eGrowItem_Linebomb,
	eGrowItem_Rainbow,
	eGrowItem_Bomb,
	eGrowItem_Apple,

	/// <summary>
	/// The button keys are contiguous, from 178 for Btn_Send through 191 for Btn_Next. A button's
	/// value is therefore Btn_Send plus its offset: Btn_Yes is 178 + 2 = 180.
	/// </summary>
	Btn_Send,
	Btn_OK,
	Btn_Yes,
	Btn_No,
	Btn_Buy,
	Btn_Cancle,
	Btn_Start,
	Btn_Close,
	Btn_Boast,
	Btn_Restart,
	Btn_Continue,
	Btn_Exit,
	Btn_Time,
	Btn_Next,

	eLeftTime,
	eCurrencySymbol,

	ClassInfo_Title,
	ClassInfo_Message,

	AnimalSkillHelpMessage_Title,
	AnimalSkillHelpMessage_Message,
	AnimalSkillHelpMessage_Count,
	AnimalSkillHelpMessage_LineBomb,
	AnimalSkillHelpMessage_Bomb,
	AnimalSkillHelpMessage_Rainbow,
	AnimalSkillHelpMessage_Race,



	eAnimalInfo_HP,
	eAnimalInfo_Grow,
	eAnimalInfo_Power,
	eAnimalSummon_Upgrade,
	eAnimalSummon_New,


	/// <summary>
	/// These item_ keys are contiguous only as far as item_Empty2. item_Time, item_RandItem and the
	/// item_Double keys are declared further down, so their values do not follow item_Empty2.
	/// </summary>
	item_Reward,
	item_LevelDontUse,
	item_StateDontUse,
	item_Select,
	item_Count,
	item_ScoreBonus,
	item_LineBomb,
	item_Bomb,
	item_Rainbow,
	item_Empty1,
	item_Empty2,

	eAniaml_Skill,
	eAnimal_Hp,
	eAnimal_Power,
	eAnimal_Crack,
	eAnimal_Upgrade,
	eAniaml_Message,

	item_Time,
	itemMessage_Hammer,
	itemMessage_Change,
	itemMessage_Rainbow,
	itemMessage_Relocation,

	StageTarget_eCrack,
	StageTarget_eScore,
	StageTarget_eKey,
	StageTarget_eAnimalBlock,
	StageTarget_eLava,
	StageTarget_eRail,
	StageTarget_eBonusStage,
	StageTarget_eAnimalAndCrack,
	StageTarget_eNone2,

	MenuEnterWorld,
	SelectPlantAnimalMake,
	SelectPlantAnimalEmpty,

	MakeItemInfo_Title,
	MakeItemInfo_Message1,
	MakeItemInfo_Message2,
	MakeItemInfo_Get,
	
	Rankup_Message,
	Rankup_Result,
	Rankup_Empty,

	Race_Title,
	Race_Notice,
	
	RaceClear_Title,
	
	StageFail_Title,
	StageFail_Message,
	
	StageClear_Title,
	StageClear_Score,
	StageClear_Reward,
	

	BonusStage_Title,
	BonusStage_Message,
	BonusStageClear_Title,

	FpHelp_Title,
	FpHelp_MessageA,
	FpHelp_MessageB,

	ClassUP_Message,

	Tutorial_Spport,

	MenuTutorial01_01,
	MenuTutorial01_02,
	MenuTutorial01_03,
	MenuTutorial01_04,


	MenuTutorial06_01,
	MenuTutorial06_02,
	MenuTutorial06_03,

	/// <summary>
	/// Stage tutorial keys carry their stage number in the identifier, not in their value. They are
	/// contiguous only through StageTutorial146_01. Later ones, such as StageTutorial_Honey and
	/// StageTutorial_314, sit among unrelated keys.
	/// </summary>
	StageTutorial01_01,
	StageTutorial01_02,
	StageTutorial01_03,
	StageTutorial01_04,
	StageTutorial02_01,
	StageTutorial02_02,
	StageTutorial02_03,
	StageTutorial04_01,
	StageTutorial04_02,
	StageTutorial05_01,
	StageTutorial05_02,
	StageTutorial07_01,
	StageTutorial07_02,
	StageTutorial08_01,
	StageTutorial08_02,
	StageTutorial09_01,
	StageTutorial10_01,
	StageTutorial12_01,
	StageTutorial15_01,
	StageTutorial19_01,
	StageTutorial19_02,
	StageTutorial19_03,
	StageTutorial81_01,
	StageTutorial116_01,
	StageTutorial146_01,

	StageTutorial_PlantPot,
	StageTutorial_AnimalCrack,
	StageTutorial_Slime,


	Chapter_Title_MissionClear,
	ChapterTargetTitle,
	ChapterAreaTitle,
	/// <summary>
	/// Chapters 01 to 18 are laid out as SubTitle, Target, Clear triplets in a row. Within that
	/// range each key is three above the matching key of the previous chapter, so ChapterTarget05
	/// equals ChapterTarget01 plus 4 × 3 = 12. The same arithmetic past chapter 18 fails:
	/// ChapterSubTitle01 + 54 is ChapterClearType_StageClear, not ChapterSubTitle19.
	/// </summary>
	ChapterSubTitle01,
	ChapterTarget01,
	ChapterClear01,
	ChapterSubTitle02,
	ChapterTarget02,
	ChapterClear02,
	ChapterSubTitle03,
	ChapterTarget03,
	ChapterClear03,
	ChapterSubTitle04,
	ChapterTarget04,
	ChapterClear04,
	ChapterSubTitle05,
	ChapterTarget05,
	ChapterClear05,
	ChapterSubTitle06,
	ChapterTarget06,
	ChapterClear06,
	ChapterSubTitle07,
	ChapterTarget07,
	ChapterClear07,
	ChapterSubTitle08,
	ChapterTarget08,
	ChapterClear08,
	ChapterSubTitle09,
	ChapterTarget09,
	ChapterClear09,
	ChapterSubTitle10,
	ChapterTarget10,
	ChapterClear10,
	ChapterSubTitle11,
	ChapterTarget11,
	ChapterClear11,
	ChapterSubTitle12,
	ChapterTarget12,
	ChapterClear12,
	ChapterSubTitle13,
	ChapterTarget13,
	ChapterClear13,
	ChapterSubTitle14,
	ChapterTarget14,
	ChapterClear14,
	ChapterSubTitle15,
	ChapterTarget15,
	ChapterClear15,
	ChapterSubTitle16,
	ChapterTarget16,
	ChapterClear16,
	ChapterSubTitle17,
	ChapterTarget17,
	ChapterClear17,
	ChapterSubTitle18,
	ChapterTarget18,
	ChapterClear18,
	/// <summary>
	/// The six clear-type keys follow ChapterClear18 directly. Their values are therefore tied to
	/// there being exactly 18 chapter triplets above them.
	/// </summary>
	ChapterClearType_StageClear,
	ChapterClearType_CollectionDuck,
	ChapterClearType_CollectionCandy,
	ChapterClearType_CollectionClass,
	ChapterClearType_CollectionFlower,
	ChapterClearType_CollectionFlowerStar,

	eItemTutorial01_01,
	eItemTutorial01_02,
	eItemTutorial01_03,
	eItemTutorial01_04,
	eItemTutorial01_05,

	eItemTutorial02_01,
	eItemTutorial02_02,
	eItemTutorial02_03,
	eItemTutorial02_04,
	eItemTutorial02_05,

	eItemTutorial03_01,
	eItemTutorial03_02,
	eItemTutorial03_03,
	eItemTutorial03_04,
	eItemTutorial03_05,

	eItemTutorial04_01,

	Reveiew_Message,
	Reveiew_OkMessage,

	eCouponMessage_Title,
	eCouponMessage_Message,
	eCouponMessage_SubMessage,
	eCouponMessage_Success,
	eCouponMessage_AlreadyUse,
	eCouponMessage_Disable,
	eCouponMessage_None,
	eCouponMessage_OtherCountry,
	eCouponMessage_UseOther,

	eDiamondStage_Open,
	eDiamondStage_GetDiamond,

	eLabel_EventNotice,
	eLabel_EventBrownNotice,
	eLabel_Message,
	eLabel_EventClear,
	eLabel_EventDecoItemMsg,
	eLabel_EventDecoGet,
	eLabel_EventDecoUpgrade,


	BattleTutorial_Start01,
	BattleTutorial_Start02,
	BattleTutorial_Start03,
	BattleTutorial_Start04,
	BattleTutorial_Start05,
	BattleTutorial_1_1,
	BattleTutorial_1_2,
	BattleTutorial_1_3,
	BattleTutorial_1_4,
	BattleTutorial_1_5,
	BattleTutorial_1_6,
	BattleTutorial_1_7,
	BattleTutorial_1_8,
	BattleTutorial_1_9,
	BattleTutorial_1_10,
	BattleTutorial_1_11,
	BattleTutorial_1_12,
	BattleTutorial_2_1,
	BattleTutorial_3_1,
	BattleTutorial_3_2,
	BattleTutorial_3_3,
	BattleTutorial_3_4,

	HelpBox_AnimalSummon,
	HelpBox_AnimalChange,
	HelpBox_DragonUpgrade,
	HelpBox_RecoveryWing,
	Mode_Lock,


	item_RandItem,
	itemMessage_eResurrection,

	eMessageBox_GetWing,
	/// <summary>
	/// The chapter 19 and 20 triplets continue after eMessageBox_GetWing. The same SubTitle,
	/// Target, Clear order holds inside each later chapter block, but the blocks are not adjacent
	/// to one another.
	/// </summary>
	ChapterSubTitle19,
	ChapterTarget19,
	ChapterClear19,
	ChapterSubTitle20,
	ChapterTarget20,
	ChapterClear20,

	StageTutorial_Honey,
	BattleTutorial_4_1,
	BattleRank_Boast,

	AnimalSkill,
	AniamlSkillMsg_Heal,
	EventItemPack_LimitTime,
	FlowerEvent_GetReward01,
	FlowerEvent_GetReward02,
	FlowerEvent_GetReward03,

	ChapterSubTitle21,
	ChapterTarget21,
	ChapterClear21,
	ChapterSubTitle22,
	ChapterTarget22,
	ChapterClear22,
	ChapterSubTitle23,
	ChapterTarget23,
	ChapterClear23,


	StageTutorial_314,
	StageTutorial_331,

	eLabel_EventCatNotice,
	MessageBattrank_SendMessageYes,


	ChapterSubTitle24,
	ChapterTarget24,
	ChapterClear24,
	ChapterSubTitle25,
	ChapterTarget25,
	ChapterClear25,

	FortuneCookieEvent_SubTitle,
	FortuneCookieEvent_Msg,
	FortuneCookieEvent_Reward,
	FortuneCookieEvent_SubMsg,
	FortuneCookieEvent_ResultMsg,
	FortuneCookieEvent_ResultLimitTime,
	FortuneCookieEvent_GetJewel,
	FortuneCookieEvent_GetItemTurn,
	FortuneCookieEvent_GetClover,
	FortuneCookieEvent_GetDoubleBomb,
	FortuneCookieEvent_GetItemScore,
	FortuneCookieEvent_GetArrowBomb,
	FortuneCookieEvent_GetRainbowBomb,
	FortuneCookieEvent_GetCherry,
	FortuneCookieEvent_GetWing,
	FortuneCookieEvent_Day,

	BattleBonusItem_BtnTextGetBonus,
	BattleBonusItem_Title,

	Message_BonusReward,
	Message_GetReward,

	AniamlSkillMsg_PowerUP,

	ChapterSubTitle26,
	ChapterTarget26,
	ChapterClear26,
	ChapterSubTitle27,
	ChapterTarget27,
	ChapterClear27,

	eMessageBox_BuyLimitTimeItemPack,
	eMessageBox_GetLimitTimeItemFreeClover,
	eAnimalinfo_ShinChanPower,

	StageTutorial_371,

	AnimalSkillName_Heal,
	AnimalSkillName_DoubleCrack,
	AnimalSkillMsg_DoubleCrack,

	WindowSummon_Msg,

	eShinChanUpgrade_Message01,
	eShinChanUpgrade_Message02,

	WindowMissionStamp_Msg,
	WindowMissionStamp_Btn,

	Tutorial_Profile01,
	Tutorial_Profile02,
	Tutorial_Profile03,
	Tutorial_Profile04,
	Tutorial_Profile05,
	Tutorial_Profile06,

	Review_MessageIOS,

	FLAG_EVENT_STAGE_CLEAR_MESSAGE,
	FLAG_EVENT_STEP_CLEAR_MESSAGE,


	FriendInfoToyList_Title,
	FriendInfo_ToyTitle,
	FriendInfo_CheckToy,

	UpFlowerEvent_Clear,
	StageTutorial_401_1,
	StageTutorial_401_2,

	eMessage_FriendInfoMessageMy,

	WindowMissionSTamp_Msg02,

	eGrowItem_Clover,

	eMessageBox_ClearThemeEventStage,

	item_DoubleCount,
	item_DoubleTime,
	item_DoubleScoreBonus,

	EditMenuTutorial06_01,
	EditMenuTutorial06_02,
	EditMenuTutorial06_03,
	EditMenuTutorial06_04,

	StageTutorial_446,

	BINGO_STAGE_TITLE,
	BINGO_TUTORIAL_MESSAGE_01,
	BINGO_TUTORIAL_MESSAGE_02,
	BINGO_TUTORIAL_MESSAGE_03,
	BINGO_TUTORIAL_MESSAGE_04,
	StageTutorial_476,

	eMessageBox_BuyLimitTimeItemBox,
	SUMMON_CANT_GACHA,
	ANIMAL_MSG_EDIT,
	STAGE_TUTORIAL_MSG_521,
	WING_UPGRADE_TITLE,
	WING_UPGRADE_MESSAGE01,
	WING_UPGRADE_MESSAGE02,
	WING_UPGRADE_CHECK_MESSAGE,
	WING_UPGRADE_COMPLETE_MESSAGE,
	SKILL_NAME_INC_ENEMY_TURN,
	SKILL_DESCRIPTION_INC_ENEMY_TURN,
	ITEM_BATTLE_RAINBOW_MESSAGE,

	BATTLE_TUTORIAL_6_1,
	
	IN_APP_PURCHASE_RESULT_MESSAGE_ERROR_CODE_330,

	WINDOW_VEGETABLE_STAGE_TITLE,
	WINDOW_VEGETABLE_STAGE_MESSAGE,
	VEGETABLE_TARGET_MESSAGE,
	VEGETABLE_CLEAR_TITLE,
	PREMIUM_GACHA_BUTTON_TITLE,
	PURCHASED_MESSAGE,
	BINGO_ALL_CLEAR_MESSAGE,
	BINGO_DUMMY_CHAPTER_MESSAGE,
	BINGO_COLLABORATION_STATE_MESSAGE,

	/// <summary>
	/// The final key has no trailing comma, so a key appended after it needs one added here.
	/// Appending at the end, unlike inserting or removing, leaves every existing value as it is.
	/// </summary>
	MESSAGE_CANNOT_GET_WING_BY_CLOSE_BATTLESTAGE
}
