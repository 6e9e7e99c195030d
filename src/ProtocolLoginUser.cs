/*
 * Defines the data shapes the client keeps for server replies: CdnLogin, a block of tunable
 * numbers and event switches; Protocol_user, one player's state; and small response classes that
 * pair a ret code with a payload list or a few counters. Many numeric values in CdnLogin and
 * Protocol_user live in private EncValue fields behind public int properties, so every read and
 * write goes through EncValue.Value. IsBattleMod and CheckFortuneCookieEvent turn stored numbers
 * into yes/no decisions. CheckFortuneCookieEvent also writes into the user held by ManagerData.
 * CopyCaching moves a chosen subset of one Protocol_user into another.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using System.Security.Cryptography;

/// <summary>
/// Tuning values and event switches, each starting at the default in its initializer and keeping it
/// until something assigns over it. Plain public ints and EncValue-backed properties sit side by
/// side, so a maintainer must check which form a value uses before relying on how it is stored.
/// </summary>
[Serializable]
public class CdnLogin
{
	/// <summary>
	/// Starts at 1, so cdnversion reads 1 before any assignment.
	/// </summary>
	EncValue _cdnversion = new EncValue(1);
	
	/// <summary>
	/// Each property of this shape forwards get and set to the Value of its private EncValue. The
	/// int passed to the EncValue constructor is what the getter returns until the first set.
	/// </summary>
	public int cdnversion
	{
		set{ _cdnversion.Value = value;}
		get{
			return _cdnversion.Value;
			}
	}
	
	// CDN_CHAPTER
	public int chapterV = 1;
	/// <summary>
	/// These chapter-group values are ordinary fields with no EncValue wrapper, so they are read
	/// and written directly.
	/// </summary>
	public int stageV = 1;
	public int aniV = 1;	
	public int textV = 1;
	public int enemyV = 1;
	
	//CDN_FRUIT
	EncValue _dE = new EncValue(0);
	EncValue _d1 = new EncValue(20);
	EncValue _d2 = new EncValue(60);
	EncValue _d3 = new EncValue(190);
	EncValue _d4 = new EncValue(300);
	EncValue _d5 = new EncValue(540);
	EncValue _d6 = new EncValue(784);
	/// <summary>
	/// The trailing "= n" comments on these properties repeat the constructor argument of the
	/// matching EncValue. Editing the comment does not change the default; only the constructor
	/// argument does.
	/// </summary>
	public int dE { // = 0;
		set{ _dE.Value = value;}
		get{ return _dE.Value; }}
	public int d1 { // = 20;
		set{ _d1.Value = value;}
		get{ return _d1.Value; }}
	public int d2 { // = 60;
		set{ _d2.Value = value;}
		get{ return _d2.Value; }}
	public int d3 { // = 190;
		set{ _d3.Value = value;}
		get{ return _d3.Value; }}
	public int d4 { // = 300;
		set{ _d4.Value = value;}
		get{ return _d4.Value; }}
	public int d5 { // = 540;
		set{ _d5.Value = value;}
		get{ return _d5.Value; }}
	public int d6 { // = 784;
		set{ _d6.Value = value;}
		get{ return _d6.Value; }}
	
	/// <summary>
	/// The db group is a separate six-value set that also starts with a zero entry, like the d
	/// group above.
	/// </summary>
	EncValue _db1 = new EncValue(0);
	EncValue _db2 = new EncValue(5);
	EncValue _db3 = new EncValue(40);
	EncValue _db4 = new EncValue(110);
	EncValue _db5 = new EncValue(270);
	EncValue _db6 = new EncValue(549);
	public int db1 { // = 0;
		set{ _db1.Value = value;}
		get{ return _db1.Value; }}
	public int db2 { // = 5;
		set{ _db2.Value = value;}
		get{ return _db2.Value; }}
	public int db3 { // = 40;
		set{ _db3.Value = value;}
		get{ return _db3.Value; }}
	public int db4 { // = 110;
		set{ _db4.Value = value;}
		get{ return _db4.Value; }}
	public int db5 { // = 270;
		set{ _db5.Value = value;}
		get{ return _db5.Value; }}
	public int db6 { // = 549;
		set{ _db6.Value = value;}
		get{ return _db6.Value; }}

	/// <summary>
	/// The cl group holds one zero entry followed by p/c pairs, each pair having its own default.
	/// </summary>
	EncValue _clE = new EncValue(0);
	EncValue _clp1 = new EncValue(10);
	EncValue _clc1 = new EncValue(10);
	EncValue _clp2 = new EncValue(20);
	EncValue _clc2 = new EncValue(60);
	public int clE { // = 0;
		set{ _clE.Value = value;}
		get{ return _clE.Value; }}
	public int clp1 { // = 10;
		set{ _clp1.Value = value;}
		get{ return _clp1.Value; }}
	public int clc1 { // = 10;
		set{ _clc1.Value = value;}
		get{ return _clc1.Value; }}
	public int clp2 { // = 20;
		set{ _clp2.Value = value;}
		get{ return _clp2.Value; }}
	public int clc2 { // = 60;
		set{ _clc2.Value = value;}
		get{ return _clc2.Value; }}
	
	//CDN_MONEY
	EncValue _cE = new EncValue(0);
	EncValue _c1 = new EncValue(1000);
	EncValue _c2 = new EncValue(5000);
	EncValue _c3 = new EncValue(30);
	EncValue _c4 = new EncValue(40);
	EncValue _c5 = new EncValue(50);
	
	/// <summary>
	/// The cb values have their own defaults, which differ from c1 and c2, so the two groups are
	/// not interchangeable.
	/// </summary>
	EncValue _cb1 = new EncValue(0);
	EncValue _cb2 = new EncValue(20);
	EncValue _cb3 = new EncValue(30);
	EncValue _cb4 = new EncValue(40);
	EncValue _cb5 = new EncValue(50);
	
	public int cE { // = 0;
		set{ _cE.Value = value;}
		get{ return _cE.Value; }}
	public int c1 { // = 1000;
		set{ _c1.Value = value;}
		get{ return _c1.Value; }}
	public int c2 { // = 5000;
		set{ _c2.Value = value;}
		get{ return _c2.Value; }}
	public int c3 { // = 30;
		set{ _c3.Value = value;}
		get{ return _c3.Value; }}
	public int c4 { // = 40;
		set{ _c4.Value = value;}
		get{ return _c4.Value; }}
	public int c5 { // = 50;
		set{ _c5.Value = value;}
		get{ return _c5.Value; }}

	public int cb1 { // = 0;
		set{ _cb1.Value = value;}
		get{ return _cb1.Value; }}
	public int cb2 { // = 20;
		set{ _cb2.Value = value;}
		get{ return _cb2.Value; }}
	public int cb3 { // = 30;
		set{ _cb3.Value = value;}
		get{ return _cb3.Value; }}
	public int cb4 { // = 40;
		set{ _cb4.Value = value;}
		get{ return _cb4.Value; }}
	public int cb5 { // = 50;
		set{ _cb5.Value = value;}
		get{ return _cb5.Value; }}
	
	/// <summary>
	/// sun and sup sit in the money section but are plain ints, not EncValue-backed.
	/// </summary>
	public int sun = 3000;
	public int sup = 30;	
	
	//CDN_MISC
	EncValue _chp = new EncValue(10);
	public int chp { // = 10;
		set{ _chp.Value = value;}
		get{ return _chp.Value; }}

	EncValue _cho = new EncValue(4);
	public int cho { // = 4;
		set{ _cho.Value = value;}
		get{ return _cho.Value; }}

	/// <summary>
	/// maxs defaults to 84 through its EncValue, like the other misc values in this group.
	/// </summary>
	EncValue _maxs = new EncValue(84);
	public int maxs { // = 84;
		set{ _maxs.Value = value;}
		get{ return _maxs.Value; }}

	EncValue _inCe = new EncValue(100);
	public int inCe { // = 100;
		set{ _inCe.Value = value;}
		get{ return _inCe.Value; }}

	EncValue _inCl = new EncValue(1);
	public int inCl { // = 1;
		set{ _inCl.Value = value;}
		get{ return _inCl.Value; }}
	
	/// <summary>
	/// bo1 and bo2 are plain fields, unlike the EncValue-backed misc values above them.
	/// </summary>
	public int bo1 = 50;
	public int bo2 = 100;

	//CDN_RANK
	EncValue _rr1 = new EncValue(10);
	EncValue _rr2 = new EncValue(5);
	EncValue _rr3 = new EncValue(2);
	EncValue _rr4 = new EncValue(50);
	public int rr1 { // = 10;
		set{ _rr1.Value = value;}
		get{ return _rr1.Value; }}
	public int rr2 { // = 5;
		set{ _rr2.Value = value;}
		get{ return _rr2.Value; }}
	public int rr3 { // = 2;
		set{ _rr3.Value = value;}
		get{ return _rr3.Value; }}
	public int rr4 { // = 50;
		set{ _rr4.Value = value;}
		get{ return _rr4.Value; }}
	/// <summary>
	/// arv follows the rank values but is a plain int, unlike rr1 through rr4.
	/// </summary>
	public int arv = 30;

	//CDN_RACE_FEVER
	EncValue _riE = new EncValue(0);
	EncValue _ri1 = new EncValue(200);
	EncValue _ri2 = new EncValue(250);
	EncValue _ri3 = new EncValue(5);
	EncValue _ri4 = new EncValue(5);
	EncValue _ri5 = new EncValue(5);
	EncValue _ri6 = new EncValue(5);
	public int riE { // = 0;
		set{ _riE.Value = value;}
		get{ return _riE.Value; }}
	public int ri1 { // = 200;
		set{ _ri1.Value = value;}
		get{ return _ri1.Value; }}
	public int ri2 { // = 250;
		set{ _ri2.Value = value;}
		get{ return _ri2.Value; }}
	public int ri3 { // = 5;
		set{ _ri3.Value = value;}
		get{ return _ri3.Value; }}
	public int ri4 { // = 5;
		set{ _ri4.Value = value;}
		get{ return _ri4.Value; }}
	public int ri5 { // = 5;
		set{ _ri5.Value = value;}
		get{ return _ri5.Value; }}
	public int ri6 { // = 5;
		set{ _ri6.Value = value;}
		get{ return _ri6.Value; }}

	//CDN_GROWTH
	EncValue _giE = new EncValue(0);
	EncValue _gt1 = new EncValue(8);
	EncValue _gt2 = new EncValue(8);
	EncValue _gt3 = new EncValue(8);
	EncValue _gt4 = new EncValue(20);
	EncValue _gt5 = new EncValue(0);
	/// <summary>
	/// racecoin is declared in the growth group but has its own property like the rest, with a
	/// default of 10.
	/// </summary>
	EncValue _racecoin = new EncValue(10);

	public int giE { // = 0;
		set{ _giE.Value = value;}
		get{ return _giE.Value; }}
	public int gt1 { // = 8;
		set{ _gt1.Value = value;}
		get{ return _gt1.Value; }}
	public int gt2 { // = 8;
		set{ _gt2.Value = value;}
		get{ return _gt2.Value; }}
	public int gt3 { // = 8;
		set{ _gt3.Value = value;}
		get{ return _gt3.Value; }}
	public int gt4 { // = 20;
		set{ _gt4.Value = value;}
		get{ return _gt4.Value; }}
	public int gt5 { // = 0;
		set{ _gt5.Value = value;}
		get{ return _gt5.Value; }}
	public int racecoin { // = 10;
		set{ _racecoin.Value = value;}
		get{ return _racecoin.Value; }}

	//CDN_BINGO
	public int bwc = 1000;
	public int bwj = 7;
	
	//CDN_ETC
	public int rlf = 1;
	public int offl = 1;
	public int reboot = 30;
	public int stv = 1;
	public int cft = 30;
	public int blv = 1;

	EncValue _rfp = new EncValue(0);
	public int rfp { // = 0;
		set{ _rfp.Value = value;}
		get{ return _rfp.Value; }}

	//CDN_BATTLE_BOAST_REWARD
	public int bu2 = 50;
	public int bu3 = 100;
	public int bu4 = 200;
	public int bu5 = 400;
	public int bu6 = 800;
	public int bu7 = 1600;

	//CDN_BATTLE
	public float bup = 0.3f;  // 대전 성공 확률 증가치 3%
	/// <summary>
	/// bahp is an int, while bup and baa beside it are floats, so arithmetic mixing them promotes
	/// to float.
	/// </summary>
	public int bahp = 20; // Hp 증감치 2.0
	public float baa = 0.2f; // 상하 지급의 Hp 가 100을 넘어가면 보상 증가치 천분율로 2.0%
	public int bop1 = 30;
	public int bop2 = 35;
	public int drs = 100;
	public int drp = 10;

	//CDN_DARK_RUSH
	public int bpc1 = 30; // 브론즈 가중치
	public int bpc2 = 55; // 실버 가중치
	public int bpc3 = 80; // 골드 가중치
	public int bpcm = 101; // 최고 가중치
	
	//CDN_GROWTH
	public int growthy = 1;

	//CDN_WING_EVENT
	public int isGachaDiscount;//일본전용 가챠페이지 이벤트

	// CDN_OFFER_WALL	
	public int suE = 0;	
	
	public int con = 0;
	public int bcon = 0;
	public int sia = 0;
	public int sid = 0;
	public int sir = 0;
	public int notice = 0;
	public int review = 0;	
	
	//국가별 캐쉬 가챠 오픈유무
	public int spRt = 0;
	public int lcRt = 0;
	public int cpjp = 0;
	public int cptw = 0;
	public int cpth = 0;
	public int cpus = 0;
	public int cpkr = 0;	
	
	public int sppc = 0;
	public int lineq = 0;
	public int invt = 0; //초대코드 프로모션 이벤트 시퀀스

	public int stt = 0; //스톱워치 이벤트 시퀀스
	public int tot = 0; //팅커벨 이벤트 시퀀스
	public int sps = 0; //스피드왕 이벤트 시퀀스
	
	// CDN_VERIFY
	public int cfv = 0;
	
	//CDN_BINGO_EVENT
	public int cbe = 0;
	
	//CDN_BATTLE_EVENT
	public int bbe = 0;
	
	//CDN_SERVER
	public int bon = 0; // 0 : no check, 1 : android only, 2 : ios only, 3 : ios & android

	//CDN_FLOWERUP_EVENT
	public int osc = 0;

	//CDN_FLOWER_EVENT
	public int fle = 0;

	//CDN_FORTUNE_EVENT
	public int fsts = 0;
	public int fets = 0;
	
	//CDN_STICKER_EVENT
	public int stickerEventOn = 0;
	public int stickerEventTs = 0;
	public int eventStampVer = 0;
	public int eventStampEndDate = 0;
	
	//테마이벤트
	public int themeEventSwitch = 0;
	public int themeEventSts = 0;
	public int themeEventEts = 0;
	
	//양식 게임용
	public int bingoEventEndTime = 0;
	public int bingoType = 0;
	
	//클로버업이벤트
	public List<int> fctype;
	public List<int> fcvalue;
	
	//탭마다 다른 배너 올리기
	public int cntFlagStep = 0;
	public int cntFlagStepMax = 0;
	public int typStageReward = 0;
	public int cntStageReward = 0;
	public int typStepReward = 0;
	public int cntStepReward = 0;
	public int tsFlagEvent = 0;
	
	//맥스리워드
	public List<ProtocolMaxReward> maxRewardDatas;
	
	//무지개 스틱 이벤트
	public int isRainbowStick = 0;
	
	//개화 이벤트
	public int flowerUpEventOn = 0;
	
	//장비 패키지 세일
	public ProtocolReadyItemData readyItemData = null;
	
	//스페셜 젬 이벤트
	public int isSpecialGem = 0;
	
	//폭발 아이템 판매
	public List<ProtocolUseGameItemData> userGameItemList;
	
	//채소 스테이지
	public int vegetableClearTime = 0;
	
	public int isVegetableStage = 0;
	
	//채소 스테이지 계산을 위한 이벤트 해시코드
	public int isVegetableDouble = 0;
	
	public int vegetable_ver = 0;
	public int vegetable_ets = 0;
	public int mid_event_ets = 0;
	
	//웹 이벤트
	public int web_on = 0;
	public int web_v = 1;
	public int web_sts = 0;
	public int web_ets = 0;	
	/// <summary>
	/// The web strings start as string.Empty rather than null, so calls such as Length work on them
	/// without a null check.
	/// </summary>
	public string web_url = string.Empty;
	public string web_file = string.Empty;
	public string web_episode = string.Empty;

	public int aniVegetableVer = 1;
	
	public int isPremiumGachaEvent = 0;
	public int isPremiumDiscount = 0;
	
	public int collaboTitleIndex = 0;
	public int findFriendsIndex = 0;
	
	/// <summary>
	/// Decides from bon and the running platform whether the battle mode applies. Example: with bon
	/// = 1 the result is true on an Android build and false on an iPhone build.
	/// </summary>
	public bool IsBattleMod()
	{
		// A value of 3 returns true on every platform, before the platform is checked at all.
		if( bon == 3 )
			return true;
		
		if( bon == 1 && Application.platform == RuntimePlatform.Android )
			return true;
		
		// A value of 2 passes only when Application.platform is IPhonePlayer.
		if( bon == 2 && Application.platform == RuntimePlatform.IPhonePlayer )
			return true;
		
		// Reached for bon 0, for any value outside 1 to 3, and for 1 or 2 on a platform that does
		// not match, such as the editor.
		return false;
	}
}

/// <summary>
/// One purchasable in-game item entry, giving its gem price and a sale flag.
/// </summary>
public class ProtocolUseGameItemData
{
	public int gemPrice = 0;
	
	public int isItemSale = 0;//0:정상, 1:이벤트
}

/// <summary>
/// A package sale block: an isSale flag plus a list of price entries, where info stays null until
/// assigned.
/// </summary>
public class ProtocolReadyItemData
{
	public int isSale = 0;
	
	public List<ProtocolReadyItemInfo> info;
}

/// <summary>
/// One price entry. priceType selects the currency, and price is the amount in that currency.
/// </summary>
public class ProtocolReadyItemInfo
{
	public int priceType = 0;//클로버, 젬
	
	public int price = 0;
}

/// <summary>
/// A type and value pair, held in the maxRewardDatas list of CdnLogin.
/// </summary>
public class ProtocolMaxReward
{
	public int type = 0;
	
	public int value = 0;
	
}

/// <summary>
/// Wing sale settings, held in Protocol_user.wingSales. isSaleWing selects between selling up to
/// the maximum and selling one.
/// </summary>
public class ProtocolWingEvent
{
	public int wing_event_switch = 0;
	
	public int wing_max_value = 0;
	
	public int wing_cost_value = 0;
	
	public int isSaleWing = 0;//0이면 최대치, 1이면 한개만
}

/// <summary>
/// Per-stage flag state: a stage number with clear and today flags, each used as an int.
/// </summary>
public class ProtocolFlagInfo
{
	public int stageNo = 0;
	
	public int isClear = 0;
	
	public int isToday = 0;
}

/// <summary>
/// The flag event list together with the two reward-taken flags.
/// </summary>
public class ProtocolFlagEvent
{
	
	public List<ProtocolFlagInfo> flagInfoDatas;
	
	public int isGetStepReward = 0;
	
	public int isGetMaxStepReward = 0;
}

/// <summary>
/// Carries the same two reward flags as ProtocolFlagEvent, without the stage list.
/// </summary>
public class ProtocolFlagEventReward
{
	public int isGetStepReward = 0;
	
	public int isGetMaxStepReward = 0;
}

/// <summary>
/// Derives from MoneyLogData and mirrors CdnLogin's layout: many values sit behind EncValue-backed
/// properties, the rest are plain fields or lists that default to null.
/// </summary>
[Serializable]
// 서버에서 받아온 데이터..
public class Protocol_user : MoneyLogData
{	
	/// <summary>
	/// The result code of the reply, stored through an EncValue like the currencies.
	/// </summary>
	EncValue _ret = new EncValue(0);
	public int ret { // 리턴 코드
		set{ _ret.Value = value;}
		get{ return _ret.Value; }}

	//CDN2 CPRD 변경	
	EncValue _setdb = new EncValue(-1);	
	public int setdb { // = -1;
		set{ _setdb.Value = value;}
		get{ return _setdb.Value; }}

	//CDN_200_
	EncValue _abuts = new EncValue(0);
	public int ats = 0;
	public int abucnt = 0;
	public int abuts { // = 0;
		set{ _abuts.Value = value;}
		get{ return _abuts.Value; }}

	// 인증키.
	public string authkey;

	// 코인과 다이아..
	EncValue _coin = new EncValue(0);
	public int coin { // = 0;
		set{ _coin.Value = value;}
		get{ return _coin.Value; }}
	EncValue _jewel = new EncValue(0);
	public int jewel { // = 0;
		set{ _jewel.Value = value;}
		get{ return _jewel.Value; }}
	EncValue _clover = new EncValue(0);
	public int clover { // = 0;
		set{ _clover.Value = value;}
		get{ return _clover.Value; }}
	EncValue _cts = new EncValue(0);
	public int cts { // = 0;
		set{ _cts.Value = value;}
		get{ return _cts.Value; }}
	
	EncValue _banimal = new EncValue(0);
	/// <summary>
	/// msgon starts at 1 while msgcnt and invcnt start at 0.
	/// </summary>
	public int msgon = 1;
	
	public int msgcnt = 0;
	
	public int invcnt = 0;
	
	public int banimal { // = 0;
		set{ _banimal.Value = value;}
		get{ return _banimal.Value; }}
	
	//클로버 시간
	EncValue _cloverts = new EncValue(0);
	public int cloverts { // = 0;
		set{ _cloverts.Value = value;}
		get{ return _cloverts.Value; }}
	
	// 배틀 포인트....
	EncValue _fp = new EncValue(0);
	public int fp { // = 0;
		set{ _fp.Value = value;}
		get{ return _fp.Value; }}
	
	EncValue _racef = new EncValue(0);
	public int racef { // = 0;
		set{ _racef.Value = value;}
		get{ return _racef.Value; }}
	
	/// <summary>
	/// The wing values are plain ints and are not copied by CopyCaching.
	/// </summary>
	public int wing = 0;
	public int wingm = 0;
	public int wingts = 0;	
	/// <summary>
	/// Null unless a reply carries wing sale data.
	/// </summary>
	public ProtocolWingEvent wingSales = null;
	
	public int isItemBoxEvent = 0;
	
	public int reviewchk = 0;
	
	// 테이블 데이터 리스트..
 	public string message; // 메시지.
	/// <summary>
	/// These lists have no initializer, so they are null until a reply fills them.
	/// </summary>
	public List<Protocol_AnimalList_> ani; // 해금 동물 리스트.
	public List<Protocol_ChapterList_> chapter;// 이거 C#에서 사용 안함.
	/// <summary>
	/// A list of CdnLogin, not a single object, so readers must pick an element.
	/// </summary>
	public List<CdnLogin> cdn;
	public List<CdnNotice> notice;

	public int fortunets = 0;
	public int fortunecnt = 0;
	
	public int isCompleteMissionStamp = 0;
	public int isCompleteEventStamp = 0;
	public int isFlagEvent = 0;
	
	public int isBingoEvent = 0;
	
	public int err = 0;
	
	public int idxSelectToy = 0;
	public int levSelectToy = 0;
	public int classChkBtn = 0;

	public int isProfilePopupView = 0;
	
	public int flowerUpEventOn = 0;//개화 이벤트
	
	public ProtocolVegetableStage vegetableStage = null;
	
	public int isValuePack = 0; // 밸류팩 구매 여부
	
	public int isPremiumGachaEnable = 0;
	
	public int isWebEvent = 0;
	public int isPocketEvent = 0;
	
	EncValue _slot = new EncValue(0);
	/// <summary>
	/// slot starts at 0 but slot1 through slot5 start at -1, so -1 marks a slot that has never been
	/// set.
	/// </summary>
	EncValue _slot1 = new EncValue(-1);	
	EncValue _slot2 = new EncValue(-1);
	EncValue _slot3 = new EncValue(-1);
	EncValue _slot4 = new EncValue(-1);
	EncValue _slot5 = new EncValue(-1);
	
	EncValue _growts = new EncValue(0);
	
	public int slot { // = 0;
		set{ _slot.Value = value;}
		get{ return _slot.Value; }}
	public int slot1 { // = -1;
		set{ _slot1.Value = value;}
		get{ return _slot1.Value; }}
	public int slot2 { // = -1;
		set{ _slot2.Value = value;}
		get{ return _slot2.Value; }}
	public int slot3 { // = -1;
		set{ _slot3.Value = value;}
		get{ return _slot3.Value; }}
	public int slot4 { // = -1;
		set{ _slot4.Value = value;}
		get{ return _slot4.Value; }}
	public int slot5 { // = -1;
		set{ _slot5.Value = value;}
		get{ return _slot5.Value; }}
	
	public int growts { // = 0;
		set{ _growts.Value = value;}
		get{ return _growts.Value; }}
	
	EncValue _stage = new EncValue(0);
	public int stage { // = 0;
		set{ _stage.Value = value;}
		get{ return _stage.Value; }}
	EncValue _star = new EncValue(0);
	public int star { // = 0;
		set{ _star.Value = value;}
		get{ return _star.Value; }}
	EncValue _flow = new EncValue(0);
	public int flow { // = 0;
		set{ _flow.Value = value;}
		get{ return _flow.Value; }}
	
	/// <summary>
	/// The three week values and f1 through f11 all default to 0 through their EncValues.
	/// </summary>
	EncValue _weeknow = new EncValue(0);
	EncValue _weeklast = new EncValue(0);
	EncValue _weekNext = new EncValue(0);

	EncValue _f1 = new EncValue(0);
	EncValue _f2 = new EncValue(0);
	EncValue _f3 = new EncValue(0);
	EncValue _f4 = new EncValue(0);
	EncValue _f5 = new EncValue(0);
	EncValue _f6 = new EncValue(0);
	EncValue _f7 = new EncValue(0);
	EncValue _f8 = new EncValue(0);
	EncValue _f9 = new EncValue(0);
	EncValue _f10 = new EncValue(0);
	EncValue _f11 = new EncValue(0);
	
	public int weeknow { // = 0;
		set{ _weeknow.Value = value;}
		get{ return _weeknow.Value; }}
	public int weeklast { // = 0;
		set{ _weeklast.Value = value;}
		get{ return _weeklast.Value; }}	
	public int weekNext { // = 0;
		set{ _weekNext.Value = value;}
		get{ return _weekNext.Value; }}
	
	public int f1 { // = 0;
		set{ _f1.Value = value;}
		get{ return _f1.Value; }}
	public int f2 { // = 0;
		set{ _f2.Value = value;}
		get{ return _f2.Value; }}
	public int f3 { // = 0;
		set{ _f3.Value = value;}
		get{ return _f3.Value; }}
	public int f4 { // = 0;
		set{ _f4.Value = value;}
		get{ return _f4.Value; }}
	public int f5 { // = 0;
		set{ _f5.Value = value;}
		get{ return _f5.Value; }}
	public int f6 { // = 0;
		set{ _f6.Value = value;}
		get{ return _f6.Value; }}
	public int f7 { // = 0;
		set{ _f7.Value = value;}
		get{ return _f7.Value; }}
	public int f8 { // = 0;
		set{ _f8.Value = value;}
		get{ return _f8.Value; }}
	public int f9 { // = 0;
		set{ _f9.Value = value;}
		get{ return _f9.Value; }}
	public int f10 { // = 0;
		set{ _f10.Value = value;}
		get{ return _f10.Value; }}
	public int f11 { // = 0;
		set{ _f11.Value = value;}
		get{ return _f11.Value; }}
		
	/// <summary>
	/// Maps a type number to one of the i properties: 1 gives i1, 2 gives i2, 3 gives i3, and 4
	/// gives i4.
	/// </summary>
	public int GetFruit( int in_type )
	{
		if( in_type == 1 ) return i1;
		if( in_type == 2 ) return i2;
		if( in_type == 3 ) return i3;
		if( in_type == 4 ) return i4;
		
		// Every other input, including 0, 5 and negative numbers, returns i5. For example,
		// GetFruit(7) returns i5.
		return i5;
	}	
	
	/// <summary>
	/// The i values read by GetFruit. Each starts at 0; dlv sits in the same group but GetFruit
	/// never returns it.
	/// </summary>
	EncValue _i1 = new EncValue(0);
	EncValue _i2 = new EncValue(0);
	EncValue _i3 = new EncValue(0);
	EncValue _i4 = new EncValue(0);
	EncValue _i5 = new EncValue(0);
	EncValue _dlv = new EncValue(0);
	public int i1 { // = 0;
		set{ _i1.Value = value;}
		get{ return _i1.Value; }}
	public int i2 { // = 0;
		set{ _i2.Value = value;}
		get{ return _i2.Value; }}
	public int i3 { // = 0;
		set{ _i3.Value = value;}
		get{ return _i3.Value; }}
	public int i4 { // = 0;
		set{ _i4.Value = value;}
		get{ return _i4.Value; }}
	public int i5 { // = 0;
		set{ _i5.Value = value;}
		get{ return _i5.Value; }}
	public int dlv { // = 0;
		set{ _dlv.Value = value;}
		get{ return _dlv.Value; }}

	EncValue _item1 = new EncValue(0);// 복제
	EncValue _item2 = new EncValue(0);// 원거리 확장
	EncValue _item3 = new EncValue(0);// 나무흔들기
	EncValue _item4 = new EncValue(0);// 성장 부스터
	EncValue _item5 = new EncValue(0);// 대전 삼성 버프
	EncValue _item6 = new EncValue(0);// 성장 슬로우
	EncValue _item7 = new EncValue(0);// 대전 BP 회복 버프.
	EncValue _item8 = new EncValue(0);// 대전 HP 회복 버프.
	EncValue _item9 = new EncValue(0);// 채집 가속.
	EncValue _item10 = new EncValue(0);// 자유선택.
	public int item1 { // = 0;
		set{ _item1.Value = value;}
		get{ return _item1.Value; }}
	public int item2 { // = 0;
		set{ _item2.Value = value;}
		get{ return _item2.Value; }}
	public int item3 { // = 0;
		set{ _item3.Value = value;}
		get{ return _item3.Value; }}
	public int item4 { // = 0;
		set{ _item4.Value = value;}
		get{ return _item4.Value; }}
	public int item5 { // = 0;
		set{  _item5.Value = value;}
		get{ return _item5.Value; }}
	public int item6 { // = 0;
		set{ _item6.Value = value;}
		get{ return _item6.Value; }}
	public int item7 { // = 0;
		set{ _item7.Value = value;}
		get{ return _item7.Value; }}
	public int item8 { // = 0;
		set{ _item8.Value = value;}
		get{ return _item8.Value; }}
	public int item9 { // = 0;
		set{ _item9.Value = value;}
		get{ return _item9.Value; }}
	public int item10 { // = 0;
		set{ _item10.Value = value;}
		get{ return _item10.Value; }}

	/// <summary>
	/// The three progress counters all start at 0, and CopyCaching copies each of them.
	/// </summary>
	EncValue _cprog1 = new EncValue(0);//퀘스트 진행도
	EncValue _cprog2 = new EncValue(0);//퀘스트 진행도
	EncValue _cprog3 = new EncValue(0);//퀘스트 진행도
	public int cprog1 { // = 0;
		set{ _cprog1.Value = value;}
		get{ return _cprog1.Value; }}
	public int cprog2 { // = 0;
		set{ _cprog2.Value = value;}
		get{ return _cprog2.Value; }} //  무지개 스틱 진행도
	
	public int cprog3 { // = 0;
		set{ _cprog3.Value = value;}
		get{ return _cprog3.Value; }}
	
	EncValue _ex1 = new EncValue(0);
	
	public int ex1 { // = 0;
		set{ _ex1.Value = value;}
		get{ return _ex1.Value; }}
	
	/// <summary>
	/// A packtype of 0 keeps the pack hidden, as its default.
	/// </summary>
	EncValue _packtype = new EncValue(0);// 0 = not view.
	EncValue _packets = new EncValue(0);
	EncValue _tsWeeklyPack = new EncValue(0);
	EncValue _cntWeeklyDays = new EncValue(0);
	
	public int packtype { // = 0;
		set{ _packtype.Value = value;}
		get{ return _packtype.Value; }}
	public int packets { // = 0;
		set{ _packets.Value = value;}
		get{ return _packets.Value; }}
	
	public int tsWeeklyPack { // = 0;
		set{ _tsWeeklyPack.Value = value;}
		get{ return _tsWeeklyPack.Value; }}
	public int cntWeeklyDays { // = 0;
		set{ _cntWeeklyDays.Value = value;}
		get{ return _cntWeeklyDays.Value; }}

	/// <summary>
	/// Decides whether the fortune cookie event is live for the player. It reads the user held by
	/// the ManagerData singleton rather than this instance, so the result is the same whichever
	/// Protocol_user it is called on. It compares times from Global.GetTime against the fsts and
	/// fets window in ManagerCdn's CDN data, where the start is inclusive and the end exclusive.
	/// </summary>
	public bool CheckFortuneCookieEvent()
	{
		//제로로 만들고 시작 시간이 되면 픽업..
		if(MonoSingleton<ManagerData>.Instance._protoUser.fortunets < ManagerCdn.instanse._cdnData.fsts 
	          && Global.GetTime() >= ManagerCdn.instanse._cdnData.fsts && Global.GetTime() < ManagerCdn.instanse._cdnData.fets)
		{
			// This is a side effect of the check. When the stored fortunets is older than the
			// window start and now lies inside the window, fortunecnt is reset to 1. Example: with
			// fsts 1000, fets 2000, fortunets 500 and a current time of 1500, fortunecnt becomes 1
			// before the second test runs.
			MonoSingleton<ManagerData>.Instance._protoUser.fortunecnt = 1;
		}
		
		//이벤트 시간에 히트를 때리고...15개까지 하기...
		if( MonoSingleton<ManagerData>.Instance.CheckFortuneTs() && MonoSingleton<ManagerData>.Instance._protoUser.fortunecnt < 15 &&
		    Global.GetTime() >= ManagerCdn.instanse._cdnData.fsts && Global.GetTime() < ManagerCdn.instanse._cdnData.fets)
		{
			// True only when CheckFortuneTs passes, fortunecnt is below 15 and the current time is
			// still inside the window. A count of 15 or more returns false even inside the window.
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Copies a fixed set of fields from in_from into the existing in_to object. in_to is never
	/// replaced, only mutated, so both arguments must be non-null or a NullReferenceException is
	/// thrown. Each assignment goes through the property setters, so values land in in_to's own
	/// EncValues. Any member not named here keeps in_to's earlier value, including wing, the i
	/// group, item1 to item10, and the ani, cdn and notice lists.
	/// </summary>
	public static void CopyCaching(Protocol_user in_from, ref Protocol_user in_to)
	{
		// ats is a plain field, copied directly, while ret and setdb go through their properties.
		in_to.ats = in_from.ats;
		in_to.ret = in_from.ret;
		in_to.setdb = in_from.setdb;
		in_to.authkey = in_from.authkey;
		
		in_to.coin = in_from.coin;
		in_to.jewel = in_from.jewel;
		in_to.clover = in_from.clover;
		in_to.cts = in_from.cts;
		in_to.cloverts = in_from.cloverts;
		
		in_to.banimal = in_from.banimal;
		
		in_to.fp = in_from.fp;

		
		// The order of these assignments does not matter, because no setter reads another field.
		in_to.star = in_from.star;
		in_to.flow = in_from.flow;
		in_to.stage = in_from.stage;
		in_to.slot = in_from.slot;
		in_to.slot1 = in_from.slot1;
		in_to.slot2 = in_from.slot2;
		in_to.slot3 = in_from.slot3;
		in_to.slot4 = in_from.slot4;
		in_to.slot5 = in_from.slot5;

		in_to.growts = in_from.growts;		
		
		in_to.msgon = in_from.msgon;
		in_to.msgcnt = in_from.msgcnt;
		in_to.racef = in_from.racef;
		in_to.invcnt = in_from.invcnt;
		
		in_to.weeknow = in_from.weeknow;
		in_to.weeklast = in_from.weeklast;
		in_to.weekNext = in_from.weekNext;

		
		// Only f1 through f10 are copied here, so f11 in in_to keeps whatever it held before.
		in_to.f1 = in_from.f1;
		in_to.f2 = in_from.f2;
		in_to.f3 = in_from.f3;
		in_to.f4 = in_from.f4;
		in_to.f5 = in_from.f5;
		in_to.f6 = in_from.f6;
		in_to.f7 = in_from.f7;
		in_to.f8 = in_from.f8;
		in_to.f9 = in_from.f9;
		in_to.f10 = in_from.f10;

		in_to.cprog1 = in_from.cprog1;
		in_to.cprog2 = in_from.cprog2;
		in_to.cprog3 = in_from.cprog3;
		
		// message is a string, so after this line both objects refer to the same text.
		in_to.message = in_from.message;
		
		in_to.packtype = in_from.packtype;
		in_to.packets = in_from.packets;
		
		in_to.ex1 = in_from.ex1;
		
		// This is the last field copied. The fortune fields, flag event fields and vegetableStage
		// are left as they were.
		in_to.flowerUpEventOn = in_from.flowerUpEventOn;
	}
}



// 친구 스테이지 및 업데이트 테이블.
public class Protocol_friendR_
{
	/// <summary>
	/// A friend's stage entry keyed by mid, with plain public fields and no EncValue wrappers.
	/// </summary>
	public string mid;
	public int star;
	public int flow;
	public int stage;
	public int area;
	public string message;
	public int banimal;
	public int msgon;
	public int lts;	
	
	public int idxSelectToy;
	public int levSelectToy;
	public int classChkBtn;	
}

// 친구 리스트 일반 데이터.
public class Protocol_friendR__
{
	public int star;
	public int flow;
	public int stage;
	public string message;
	public int banimal;
	public int msgon;
}

// 친구 스테이지 및 업데이트 테이블.
public class Protocol_friendR
{
	/// <summary>
	/// Replies here pair a ret code with a data list that stays null unless the reply supplies one.
	/// </summary>
	public int ret;
	public List<Protocol_friendR_> data;
}

// 배틀 랭킹..
public class Protocol_BattleRank
{
	/// <summary>
	/// The battle ranking reply: each entry pairs a mid with a score.
	/// </summary>
	public int ret;
	public List<Protocol_BattleRank_> data;
}

public class Protocol_BattleRank_
{
	public string mid;
	public int score;
}

// 스테이지 랭킹..
public class ProtocolStageRank_
{
	public string mid;
	public int score;
}

// 스테이지 랭킹..
public class ProtocolStageRank
{
	public int ret;
	public List<ProtocolStageRank_> data;
}

// 친구리스트..
public class Protocol_friend_
{
	/// <summary>
	/// Like Protocol_friendR__, plus mid and an int c.
	/// </summary>
	public string mid;
	public int c;

	public int star;
	public int flow;
	public int stage;
	public string message;
	public int banimal;
	public int msgon;
}

// list up.
public class Protocol_friend
{
	public int ret;
	public List<Protocol_friend_> data;
}

// score request.
public class Protocol_Score_
{
	/// <summary>
	/// One score value, returned inside Protocol_Score.data.
	/// </summary>
	public int score;
}

public class Protocol_Score
{
	public int ret;
	public List<Protocol_Score_> data;
}

/// <summary>
/// Serializable, like Protocol_Stage, unlike the neighbouring reply classes.
/// </summary>
[Serializable]
public class Protocol_Stage_
{
	public int stageno;
	public int score;
	public int star;
	public int mts;
	public int mprog1;
	public int mprog2;
	public int pcnt;
	public int ccnt;
	/// <summary>
	/// Defaults to -1, while every other field here defaults to 0, so a missing value reads as -1.
	/// </summary>
	public int stageex = -1;
}

[Serializable]
public class Protocol_Stage
{
	public int ret;
	public List<Protocol_Stage_> data;
}

public class Protocol_GetInviteList_
{
	/// <summary>
	/// fsno is a long, unlike the int ids elsewhere in this file.
	/// </summary>
	public long fsno;
	public int ts;
}

public class Protocol_Message
{
	public int ret;
	public string message;
	
}

public class Protocol_GetInviteList
{
	public int ret;
	public List<Protocol_GetInviteList_> data;
}

/// <summary>
/// A refill reply carrying the updated clover count with its ret code.
/// </summary>
public class Protocol_Refill : MoneyLogData
{
	public int ret;
	public int clover;
}

/// <summary>
/// A game start reply that carries the currency and wing values after the start.
/// </summary>
public class Protocol_GameStart : MoneyLogData
{
	public int ret;
	public int coin;
	public int jewel;
	public int cts;
	public int clover;
	public int wing;
	public int wingm;
	public int wingts;
}

/// <summary>
/// The bingo start reply carries only cts and wingts besides ret.
/// </summary>
public class ProtocolBingoGameStart : MoneyLogData
{
	public int ret;
	public int cts;
	public int wingts;
}

/// <summary>
/// A clear reply whose stamp and theme flags sit beside the updated currencies.
/// </summary>
public class Protocol_GameClear : MoneyLogData
{
	public int ret;
	public int flow;
	public int coin;
	public int jewel;
	public int clover;
	public int isCompleteMissionStamp;
	public int isCompleteEventStamp;
	public int isClearThemeEvent;
}

public class Protocol_DiamonStage : MoneyLogData
{
	public int ret;
	public int jewel;
}

public class Protocol_RankUpReward : MoneyLogData
{
	public int ret;
	public int coin;
}

public class Protocol_BattleBoastReward : MoneyLogData
{
	public int ret;
	public int coin;
}

/// <summary>
/// Unlike Protocol_RaceGameFail, this class and Protocol_RaceGameStart do not derive from
/// MoneyLogData.
/// </summary>
public class Protocol_RaceGameClear
{
	public int ret;
	public int coin;
}

public class Protocol_RaceGameStart
{
	public int ret;
	public int coin;
	public int racef;
}

public class Protocol_RaceGameFail : MoneyLogData
{
	public int ret;
	public int coin;
}

/// <summary>
/// Returns fp after sending, and derives from MoneyLogData like the other currency replies.
/// </summary>
public class Protocol_SendClover : MoneyLogData
{
	public int ret;
	public int fp;
}
