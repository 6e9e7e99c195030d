/*
 * Keeps an offline record of game actions and a local copy of player data in SaveManager, so play
 * can go on without a server round trip. Start waits until ManagerData reports its data loaded,
 * then loads or creates the stored ProtocolCaching record. Each Commend_ method appends an entry
 * to that record, saves it at once and passes a reply object to the callback; three of the four
 * then re-save user data. TrySynchronization later uploads the stored record and user data and
 * sets _synchronizationEnd once the command succeeds. GetJsonString rebuilds one user JSON by
 * splicing the separately saved lists into it.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;
using JsonMapper = JsonFx.Json.JsonWriter;
using System.Collections.Generic;
using System.Xml.Serialization;


public class ManagerCaching : MonoBehaviour {

	#region member
		/// <summary>
		/// Set to false by TrySynchronization and to true only when the setCache.php command
		/// returns result 1. NonSerialized keeps this public field out of Unity serialization.
		/// </summary>
		[System.NonSerialized]
		public bool _synchronizationEnd;

		/// <summary>
		/// Reused buffer that Save fills from the live user protocol through
		/// Protocol_user.CopyCaching before serializing it.
		/// </summary>
		Protocol_user _user = new Protocol_user();
		List<Protocol_AnimalList_> _ani = new List<Protocol_AnimalList_>();
		List<Protocol_ChapterList_> chapter = new List<Protocol_ChapterList_>();
		List<CdnLogin> cdn = new List<CdnLogin>();

		/// <summary>
		/// The pending offline record. Its gameStart, gameClear, gameItem and gameContinue lists
		/// grow with each command, and every append is written to storage under "ProtocolCaching"
		/// right away.
		/// </summary>
		public ProtocolCaching _caching = new ProtocolCaching();
	#endregion

	#region
		/// <summary>
		/// Assigned in Awake, so it points at the most recently awakened instance.
		/// </summary>
		public static ManagerCaching instanse = null;
		void Awake() {
			instanse = this;
		}

		// Use this for initialization
		IEnumerator Start () {
			// Waits frame by frame for ManagerData, because a new record below reads the cdn
			// version and the profile mid.
			while (!ManagerData._dataSuccess) {
				yield return null;
			}
			yield return null;

			// lastts is read from the in-memory record before that record is replaced. It is
			// copied over only when non-zero, so a zero never overwrites a stored value.
			int lastts = _caching.lastts;

			// A stored record is reused. Otherwise a fresh one stamped with the cdn version and
			// mid is written at once, so later HasKey checks find it.
			if (SaveManager.HasKey("ProtocolCaching")) {
				_caching = (ProtocolCaching)JsonReader.Deserialize<ProtocolCaching>(SaveManager.GetString("ProtocolCaching"));
				if (lastts != 0) _caching.lastts = lastts;
			}
			else {
				_caching = new ProtocolCaching();
				_caching.cdnversion = ManagerCdn.instanse._cdnData.cdnversion;
				_caching.mid = MonoSingleton<ManagerData>.Instance._myProfile._mid;

				if (lastts != 0) _caching.lastts = lastts;

				SaveManager.SetString("ProtocolCaching", JsonMapper.Serialize(_caching));
			}
		}

		/// <summary>
		/// Reports only whether user data was ever saved under "Protocol_user". The content is not
		/// checked.
		/// </summary>
		public bool HaveCaching()
		{
			if( SaveManager.HasKey("Protocol_user"))
				return true;
			return false;
		}

		/// <summary>
		/// True when the stored record holds at least one item, start, clear or continue entry.
		/// </summary>
		public bool HaveOfflineData()
		{
			if( SaveManager.HasKey("ProtocolCaching") )
			{
				// An empty mid is taken to mean the record was not loaded yet, so it is read back
				// from storage before the lists are counted.
				if( _caching.mid.Length == 0 )
				{
					_caching = (ProtocolCaching)JsonReader.Deserialize<ProtocolCaching>(SaveManager.GetString("ProtocolCaching"));
				}

				if( _caching.gameItem.Count > 0 || _caching.gameStart.Count > 0 ||  _caching.gameClear.Count >0 ||  _caching.gameContinue.Count >0 ) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Discards every pending entry by writing a fresh record that carries the current cdn
		/// version and mid.
		/// </summary>
		public void DeleteOfflineData()
		{
			_caching = new ProtocolCaching();
			_caching.cdnversion = ManagerCdn.instanse._cdnData.cdnversion;
			_caching.mid = MonoSingleton<ManagerData>.Instance._myProfile._mid;

			SaveManager.SetString("ProtocolCaching", JsonMapper.Serialize(_caching));
		}

		public void StartCaching()
		{
			Save(TypeCaching.eAll);
		}

		public void LoadAll()
		{
		}

		void SaveProtocolCaching()
		{
			SaveManager.SetString("ProtocolCaching", JsonMapper.Serialize(_caching));
		}

		/// <summary>
		/// Each flag bit selects one section saved under its own key. For example, eUser|eAnimal
		/// writes "Protocol_user" and "Protocol_AnimalList_". SaveManager.Save runs once at the end
		/// whatever the flags are.
		/// </summary>
		public void Save(TypeCaching in_option){

			if( (in_option & TypeCaching.eUser) > 0) {
				Protocol_user.CopyCaching( MonoSingleton<ManagerData>.Instance._protoUser, ref _user);
				string user_data = JsonMapper.Serialize(_user);
				SaveManager.SetString("Protocol_user", user_data);
			}

			if( (in_option & TypeCaching.eAnimal) > 0) {
				string animal = JsonMapper.Serialize(MonoSingleton<ManagerData>.Instance._protoUser.ani);
				SaveManager.SetString("Protocol_AnimalList_", animal);
			}

			if( (in_option & TypeCaching.eChapter) > 0) {
				string chapter = JsonMapper.Serialize(MonoSingleton<ManagerData>.Instance._protoUser.chapter);
				SaveManager.SetString("Protocol_ChapterList_", chapter);
			}
				
			if( (in_option & TypeCaching.eState) > 0) {
				string stage = JsonMapper.Serialize(MonoSingleton<ManagerData>.Instance._protoStage);

				SaveManager.SetString("Protocol_Stage", stage);
			}

			if( (in_option & TypeCaching.eCdn) > 0) {
				string cdn = JsonMapper.Serialize(MonoSingleton<ManagerData>.Instance._protoUser.cdn);
				SaveManager.SetString("CdnLogin", cdn);
			}

			SaveManager.Save();
		}

		/// <summary>
		/// For eUser, each literal "ani":null, "chapter":null and "cdn":null in the saved user JSON
		/// is replaced by the raw JSON stored under the matching key. eUser wins when both flags
		/// are set, and a call with neither flag returns an empty string.
		/// </summary>
		public string GetJsonString(TypeCaching in_option)
		{

			if( (in_option & TypeCaching.eUser) > 0) {
				string c = SaveManager.GetString("Protocol_user");
				c = c.Replace("\"ani\":null", "\"ani\":" + SaveManager.GetString("Protocol_AnimalList_") );
				c = c.Replace("\"chapter\":null", "\"chapter\":" + SaveManager.GetString("Protocol_ChapterList_") );
				c = c.Replace("\"cdn\":null", "\"cdn\":" +SaveManager.GetString("CdnLogin"));
				return c;
			}
			if( (in_option & TypeCaching.eState) > 0) {
				return SaveManager.GetString("Protocol_Stage");
			}

			return string.Empty;
		}
		#endregion


		#region 로컬 캐쉬 사용 명령

		public void Commend_gameStart(CommandDelegate in_callback)
		{
			int tenCash = 0, tenCoin = 0;
			ProtocolCaching_gameStart cache = new ProtocolCaching_gameStart();
			cache.ts = Global.GetTime();
			cache.stageno = ManagerWorld._selectStage;
			// A negative ex index means no ex stage and is stored as 0.
			if( ManagerWorld._selectStageEx >= 0 )		cache.stageex = ManagerWorld._selectStageEx;
			else cache.stageex = 0;

			// item[i] marks chosen items that have no ready stock. itemf[i] below marks chosen
			// items taken from ready stock, and each one lowers that stock by one. Example:
			// useItem[2] true with ready count 1 gives item[2]=0 and itemf[2]=1, and the count
			// becomes 0.
			for( int i = 0 ; i < ManagerGameReadyItem.useItem.Length ; i++ ) {
				if( ManagerGameReadyItem.useItem[i] == true && Global.GetItemReady(i) == 0 ) {
					cache.item[i] = 1;
				} else {
					cache.item[i] = 0;
				}
			}

			//임시아이템 체크
			for( int i = 0 ; i < ManagerGameReadyItem.useItem.Length ; i++ ) {
				if( ManagerGameReadyItem.useItem[i] == true && Global.GetItemReady(i) > 0 ) {
					cache.itemf[i] = 1;
					Global.SetItemReady(i, Global.GetItemReady(i) - 1);
				} else {
					cache.itemf[i] = 0;
				}
			}
			
			// The entry is stored before the reply goes to the callback.
			_caching.gameStart.Add(cache);
			SaveProtocolCaching();
			
			for( int i = 0 ; i < ManagerGameReadyItem.useItem.Length ; i++ ) {
				if( ManagerGameReadyItem.useItem[i] == true && Global.GetItemReady(i) == 0 ) {
					if (MonoSingleton<ManagerData>.Instance.GetItemPriceType((TypeItem)i) == 0)	//cherry
						tenCoin += MonoSingleton<ManagerData>.Instance.GetItemPrice( (TypeItem)i);
					else
						tenCash += MonoSingleton<ManagerData>.Instance.GetItemPrice( (TypeItem)i);
				}
			}

			// The reply carries the current Global balances without deducting anything.
			Protocol_GameStart proto = new Protocol_GameStart();
			proto.ret = 1;
			proto.coin = Global._cherry;
			proto.jewel = Global._jewel;
			proto.clover = Global._clover;
			proto.cts = Global._cloverFreeTime;
			
			in_callback( 1, JsonMapper.Serialize( proto), 2);
			
			// User data is saved after the callback returns.
			Save( TypeCaching.eUser );
		}

		/// <summary>
		/// Merges the last play into its stage entry. Star and score keep the higher of the stored
		/// and new values, mission progress is overwritten, and then the user flow count is set.
		/// </summary>
		public void SetStateInfoHave()
		{
			foreach( Protocol_Stage_ each in MonoSingleton<ManagerData>.Instance._protoStage.data) {
				if( each.stageno == WindowClear.playStage._index && each.stageex == WindowClear.playStage._indexEx) {		
					if( Global._star.Value > WindowClear.playStage._star )
						each.star = Global._star.Value;
					else each.star = WindowClear.playStage._star;
						
					if( Global._score.Value > WindowClear.playStage._score )
						each.score = Global._score.Value;
					else each.score = WindowClear.playStage._score;
						
					each.mprog1 = WindowClear.playStage._missionProg1;
					each.mprog2 = WindowClear.playStage._missionProg2;
					break;
				}
			}

			// A stage beyond the profile position keeps the flower count. Otherwise the count
			// rises by one when the play crosses a threshold: in star-flower mode from exactly 3
			// stars to more than 3, and in other modes from under 3 to 3 or more. Example: 2 stars
			// before and 3 now in normal mode turns 5 flowers into 6.
			if( ManagerWorld._selectStage > MonoSingleton<ManagerData>.Instance._myProfile._stagePos) {
				MonoSingleton<ManagerData>.Instance._protoUser.flow = MonoSingleton<ManagerData>.Instance._myProfile._flower;
			} else {
				int flow_add = MonoSingleton<ManagerData>.Instance._myProfile._flower;
				if( Global._starFlowerMode) {
					if( WindowClear.playStage._star == 3 && Global._star.Value > 3)
						flow_add = MonoSingleton<ManagerData>.Instance._myProfile._flower + 1;
				} else {
					if( WindowClear.playStage._star < 3 && Global._star.Value >= 3)
						flow_add = MonoSingleton<ManagerData>.Instance._myProfile._flower + 1;
				}
				MonoSingleton<ManagerData>.Instance._protoUser.flow = flow_add;
			}
		}

		/// <summary>
		/// Adds a default entry for the next ex index of the played stage.
		/// </summary>
		public void SetStateInfoFirstEx()
		{
			Protocol_Stage_ new_data = new Protocol_Stage_();
			new_data.stageno = WindowClear.playStage._index;
			new_data.stageex = ManagerWorld._selectStageEx + 1;	//Ex를 바꾸지 않고 서버에 넘긴다.
			MonoSingleton<ManagerData>.Instance._protoStage.data.Add(new_data);
		}

		/// <summary>
		/// Adds entries for what a first clear of a new stage opens and moves the user stage to
		/// position + 1. Example: stagePos 10 with no ex stage involved adds stage 12 ex 0 and sets
		/// stage to 11. If the clear opens an ex stage, it also adds stage 11 ex 1.
		/// </summary>
		public void SetStateInfoFirst()
		{
			if( ManagerWorld._selectStageEx >= 0) {		//ex의 마지막 스테이지 클리어?
				Protocol_Stage_ new_data = new Protocol_Stage_();
				new_data.stageno = MonoSingleton<ManagerData>.Instance._myProfile._stagePos + 1;
				new_data.stageex = ManagerWorld._selectStageEx + 1;	//Ex를 바꾸지 않고 서버에 넘긴다.
				MonoSingleton<ManagerData>.Instance._protoStage.data.Add(new_data);
			} else if( WindowClear._haveExStage > 0 ) {			//Ex를 열어 줄경우 추가 가및 현재 스테이지 추가
				Protocol_Stage_ new_data;
				new_data = new Protocol_Stage_();
				new_data.stageno = MonoSingleton<ManagerData>.Instance._myProfile._stagePos + 2;
				new_data.stageex = 0;
				MonoSingleton<ManagerData>.Instance._protoStage.data.Add(new_data);
				new_data = new Protocol_Stage_();
				new_data.stageno = MonoSingleton<ManagerData>.Instance._myProfile._stagePos + 1;
				new_data.stageex = 1;
				MonoSingleton<ManagerData>.Instance._protoStage.data.Add(new_data);
			}
			else {
				Protocol_Stage_ new_data = new Protocol_Stage_();
				new_data.stageno = MonoSingleton<ManagerData>.Instance._myProfile._stagePos + 2;
				new_data.stageex = 0;
				MonoSingleton<ManagerData>.Instance._protoStage.data.Add(new_data);
			}

			MonoSingleton<ManagerData>.Instance._protoUser.stage = MonoSingleton<ManagerData>.Instance._myProfile._stagePos + 1;
		}


		/// <summary>
		/// With no ex selected (-1), prev is the first entry with the stage number; otherwise both
		/// the stage and ex numbers must match.
		/// </summary>
		public void Commend_gameClaer(CommandDelegate in_callback)
		{
			Protocol_Stage_ prev = null;
			foreach( Protocol_Stage_ each in MonoSingleton<ManagerData>.Instance._protoStage.data)
			{
				if( ManagerWorld._selectStageEx == -1 ) {
					if( each.stageno == ManagerWorld._selectStage) {
						prev = each;
						break;
					}
				} else {
					if( each.stageno == ManagerWorld._selectStage && each.stageex == ManagerWorld._selectStageEx) {
						prev = each;
						break;
					}
				}
			}
			
			ProtocolCaching_gameClaer caching = new ProtocolCaching_gameClaer();
			caching.stageno = ManagerWorld._selectStage;
			if( ManagerWorld._selectStageEx >= 0 )		caching.stageex = ManagerWorld._selectStageEx;
			else caching.stageex = 0;
			
			caching.star = Global._star.Value;
			caching.score = Global._score.Value;
			caching.leftMove = Global._leftMove.Value;
			caching.openchapter = WindowClear._openChapter;
			caching.addexstage = WindowClear._haveExStage;
			caching.prog1 = WindowClear._missionProg1;
			caching.prog2 = WindowClear._missionProg2;
			_caching.gameClear.Add(caching);
			SaveProtocolCaching();
			
			Protocol_GameClear proto = new Protocol_GameClear();
			proto.ret = 1;
			proto.flow = MonoSingleton<ManagerData>.Instance._myProfile._flower;
			// A stage beyond the profile position earns one flower for 3 or more stars. Otherwise
			// the threshold is compared against prev.star, which must still hold the old best, so
			// this has to run before prev is raised further down.
			if( ManagerWorld._selectStage > MonoSingleton<ManagerData>.Instance._myProfile._stagePos) {
				if( Global._star.Value >= 3)	proto.flow = MonoSingleton<ManagerData>.Instance._myProfile._flower + 1;
			} else {
				if( Global._starFlowerMode) {
					if( prev.star == 3 && Global._star.Value > 3)
						proto.flow = MonoSingleton<ManagerData>.Instance._myProfile._flower + 1;
				} else {
					if( prev.star < 3 && Global._star.Value >= 3)
						proto.flow = MonoSingleton<ManagerData>.Instance._myProfile._flower + 1;
				}
			}			

			// Coin is the held cherries plus the cherries counted in this game.
			proto.coin = Global._cherry + Global._cherryCount.Value;				//클리어포인트+게임점수
			proto.clover = Global._clover;
			
			MonoSingleton<ManagerData>.Instance._protoUser.clover = proto.clover;
			MonoSingleton<ManagerData>.Instance._protoUser.coin = proto.coin;
			MonoSingleton<ManagerData>.Instance._protoUser.flow = proto.flow;
			
			if( ManagerWorld._selectStage > MonoSingleton<ManagerData>.Instance._myProfile._stagePos) {		//신규 스테이지 보상, Plow 계산 하지 않고 보냄
				SetStateInfoFirst();
			} else if( ManagerWorld._selectStageEx >= 0) {	//ex스테이지 플로우는 계산 하지 않고 보냄
				// A follow-up ex entry is added only while the played entry still has 0 stars,
				// that is, on its first clear. This check also runs before prev's stars are
				// raised.
				foreach( Protocol_Stage_ each in MonoSingleton<ManagerData>.Instance._protoStage.data) {
					if( each.stageno == WindowClear.playStage._index && each.stageex == WindowClear.playStage._indexEx && each.star == 0) {		
						SetStateInfoFirstEx();
						break; 
					}
				}
			}
			
			// Best values only ever increase, so a weaker replay leaves them unchanged.
			if( prev.star <  Global._star.Value)	prev.star = Global._star.Value;
			if( prev.score <  Global._score.Value)	prev.score = Global._score.Value;
			
			if( prev.mprog1 <  WindowClear._missionProg1)	prev.mprog1 = WindowClear._missionProg1;
			if( prev.mprog2 <  WindowClear._missionProg2)	prev.mprog2 = WindowClear._missionProg2;

			in_callback( 1, JsonMapper.Serialize( proto), 2);
		}
		
		/// <summary>
		/// The stored index is in_index offset by TypeItem.jelly. The reply deducts in_price from
		/// jewels only when the price is positive, and Global._jewel itself is not changed here.
		/// </summary>
		public void Commend_useItem(int in_index, int in_price, CommandDelegate in_callback)
		{
			ProtocolCaching_useItem cache_useitem = new ProtocolCaching_useItem();
			cache_useitem.stageno = ManagerWorld._selectStage;
			if( ManagerWorld._selectStageEx >= 0 )		cache_useitem.stageex = ManagerWorld._selectStageEx;
			else cache_useitem.stageex = 0;
			cache_useitem.index = in_index + (int)TypeItem.jelly;
			
			_caching.gameItem.Add(cache_useitem);
			SaveProtocolCaching();			
			
			Protocol_UseGameItem proto = new Protocol_UseGameItem();
			proto.ret = 1;
			if( in_price > 0 ) {
				proto.jewel = Global._jewel - in_price;
			}
			else {
				proto.jewel = Global._jewel;
			}
			
			in_callback( 1, JsonMapper.Serialize( proto), 2);
			
			Save( TypeCaching.eUser );
		}

		
		public void Commend_gameContinue(CommandDelegate in_callback)
		{
			ProtocolCaching_gameContinue cache_gameContinue = new ProtocolCaching_gameContinue();
			cache_gameContinue.stageno = ManagerWorld._selectStage;
			if( ManagerWorld._selectStageEx >= 0 )		cache_gameContinue.stageex = ManagerWorld._selectStageEx;
			else cache_gameContinue.stageex = 0;
			
			_caching.gameContinue.Add(cache_gameContinue);
			SaveProtocolCaching();			
			
			Protocol_UseContinueItem proto = new Protocol_UseContinueItem();
			proto.ret = 1;
			
			// The reply deducts the cdn continue cost from jewels, while Global._jewel stays
			// unchanged.
			proto.jewel = Global._jewel - ManagerCdn.instanse._cdnData.con;
			
			in_callback( 1, JsonMapper.Serialize( proto), 2);
			
			Save( TypeCaching.eUser );
		}

		/// <summary>
		/// Callers can poll _synchronizationEnd after this call to learn when the upload finished.
		/// </summary>
		public void TrySynchronization()
		{
			_synchronizationEnd = false;
			StartCoroutine(CoSynchronization());
		}

		IEnumerator CoSynchronization()
		{
			string data = string.Empty;

			// The record and user data are reloaded from storage, so the upload matches what was
			// persisted rather than the in-memory state.
			_caching = (ProtocolCaching)JsonReader.Deserialize<ProtocolCaching>(SaveManager.GetString("ProtocolCaching"));
			_caching.user = (Protocol_user)JsonReader.Deserialize<Protocol_user>(SaveManager.GetString("Protocol_user"));
			// The payload is a leading comma followed by the record JSON with every comma turned
			// into '|'. For example, {"a":1,"b":2} becomes ,{"a":1|"b":2}, and commas inside
			// string values are replaced too.
			data = data + "," + JsonMapper.Serialize(_caching).Replace(",", "|");
			MonoSingleton<ManagerData>.Instance._myProfile._mid = _caching.mid;

			ManagerCommand.instanse.AddCommend("setCache.php" , data, CommandDelegate_Synchronization, 0.5f);
			yield return null;
		}

		/// <summary>
		/// Any result other than 1 leaves the flag false, and nothing here retries.
		/// </summary>
		void CommandDelegate_Synchronization( int in_result, string in_data, int in_caching)
		{
			if( in_result == 1)
				_synchronizationEnd = true;
		}
	#endregion

}
