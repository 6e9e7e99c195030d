/*
 * Sets up and drives one stage marker on a chapter map: Start picks its sprites, label and ground
 * look from its type, its StageInfo and the player's _stagePos, and SelectStage and CoSelectStage
 * run what happens when it is tapped. When online, CoSelectStage first makes sure the stage's XML
 * file in the local asset folder matches the version in the CDN list. It downloads the file when
 * needed, then opens the ready, bonus or diamond flow. The static endStageLoad is false while that
 * coroutine runs. The endless pulse and countdown coroutines are restarted from OnEnable through
 * the waitSelect and waitBonusTime flags, and MakePlant and MakePlantUp stop every running
 * coroutine before the star-growth animation. StagePosHelp is an editor gizmo helper that evens
 * out the spacing of stage markers along a chapter path.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public class StageItem : MonoBehaviour {
	/// <summary>
	/// Set only by UpFlowerEventEffect and never cleared in this class; while it is true, Update
	/// spins _imgEffect every frame.
	/// </summary>
	bool upFlowerEffect = false;
	public UITexture _imgEffect; //2019.4.15 이벤트 맵 테스트

	[System.NonSerialized]
	public Transform _transform;
	/// <summary>
	/// Shared by every StageItem: CoSelectStage sets it false when it starts and true when it
	/// finishes or when the download request fails.
	/// </summary>
	public static bool endStageLoad = true;
	public UISprite _spriteGround;
	public UISprite _spriteBody;
	public UILabel _textStage;
	[System.NonSerialized]
	public StageItemType _type;
	[System.NonSerialized]
	public int _stageIndex;
	[System.NonSerialized]
	public int _stageExIndex;
	[System.NonSerialized]
	public int _chapterIndex;
	[System.NonSerialized]
	public int _localIndex;
	[System.NonSerialized]
	public bool _open = false;
	/// <summary>
	/// Set once the diamond reward command has been sent, so later taps on this marker return
	/// early; nothing here resets it.
	/// </summary>
	bool _skipSelect = false;
	[System.NonSerialized]
	public StageInfo info;
	[System.NonSerialized]
	public UserFriend _userFriend= null;


	public UISprite flagSprite;
	

	void Awake()
	{
		// Cached in Awake so it is already set before Start or any coroutine scales the marker
		// through it.
		this._transform = this.transform;
	}
	// Use this for initialization
	void Start () 
	{
		// Bonus and diamond markers use _spriteBody for box art chosen below, so only the other
		// types get a grade sprite; a null info hides the body.
		if(_type !=StageItemType.eBonus && _type != StageItemType.eDiamond)
		{
			if(info==null)
			{
				_spriteBody.gameObject.SetActive(false);	
			}
			else
			{
				
				_spriteBody.spriteName = "map_grade"+info._star;
				// While a star increase is pending for exactly this stage and ex index, the
				// previous star count is shown so that MakePlantUp can grow it to the new one.
				if(User._starCountUp && User._starCountUpStarStageIndex ==_stageIndex && User._starCountUpStarStageIndexEx == _stageExIndex)
				{
					_spriteBody.spriteName = "map_grade"+User._starCountUpStarBefore;
				}
			
				_spriteBody.MakePixelPerfect();
			}
		}
		
		
		
		if(_type == StageItemType.eExStage)
		{
			// For example, stage 12 with ex index 3 reads "12-3"; the label is greyed when there
			// is no info for it.
			_textStage.text = _stageIndex.ToString()+"-"+_stageExIndex.ToString();
			if(info !=null)
			{
				_textStage.color = Color.white;
			}
			else
			{
				_textStage.color = new Color(0.5f,0.5f,0.5f);
			}
		}
		else if(_type == StageItemType.eDiamond)
		{
			_spriteBody.spriteName ="gemstagebox";
			if( info==null )
			{
				// With no info the label is removed and the box's bobbing tween is stopped and
				// rewound.
				GameObject.Destroy(_textStage.gameObject);
				_textStage = null;
				_spriteBody.GetComponent<TweenPosition>().ResetToBeginning();
				_spriteBody.GetComponent<TweenPosition>().enabled=false;
			}
			else
			{
				if(!Global._online)
				{
					SetStartStage();

					GameObject.Destroy(_textStage.gameObject);
					_textStage = null;
				}
				else
				{
					// A _missionTs still in the future means cooldown: a countdown runs in the
					// label and the box switches to its "E" art without bobbing.
					if(Global.LeftTime(info._missionTs)>0)
					{
						SetBonusTImer();
						_spriteBody.GetComponent<TweenPosition>().ResetToBeginning();
						_spriteBody.GetComponent<TweenPosition>().enabled=false;
						_spriteBody.spriteName ="gemstageboxE";
					}
					else
					{
						SetStartStage();

						// Here the label and its first child sprite are hidden, not destroyed,
						// because CommandDelegate_Diamond turns them back on to show the cooldown.
						_textStage.enabled = false;
						_textStage.transform.GetChild (0).GetComponent<UISprite> ().enabled = false;
					}
				}
			}
			_spriteBody.MakePixelPerfect();
		}
		else if(_type == StageItemType.eBonus)
		{
			if(info ==null)
			{
				GameObject.Destroy(_textStage.gameObject);
				_textStage = null;
				_spriteBody.GetComponent<TweenPosition>().ResetToBeginning();
				_spriteBody.GetComponent<TweenPosition>().enabled=false;
			}
			else
			{
				if(!Global._online)
				{
					SetStartStage();

					GameObject.Destroy(_textStage.gameObject);
					_textStage = null;
				}
				else
				{
					// Same cooldown test as the diamond box, but an available bonus box destroys
					// its label instead of hiding it.
					if(Global.LeftTime(info._missionTs)>0)
					{
						SetBonusTImer();
						_spriteBody.GetComponent<TweenPosition>().ResetToBeginning();
						_spriteBody.GetComponent<TweenPosition>().enabled=false;
						_spriteBody.spriteName ="bonusstageboxE";
						_spriteBody.MakePixelPerfect();
					}
					else
					{
						SetStartStage();

						GameObject.Destroy(_textStage.gameObject);
						_textStage = null;
					}
				}

				
			}
		}
		else
		{
			_textStage.text = _stageIndex.ToString();
		}
		
		
		// _textStage may already have been destroyed and set to null above, hence the null check.
		if(_open == false && _textStage != null)
		{
			_textStage.cachedGameObject.SetActive(false);	
		}
		
		if(!_open && _spriteGround != null)
		{
			_spriteGround.spriteName = "map_noOpen";
			_spriteGround.MakePixelPerfect();
		}
		else if(_open && _spriteGround != null && _stageIndex-1 >= MonoSingleton<ManagerData>.Instance._myProfile._stagePos)
		{
			_spriteGround.spriteName = "map_noClear";
			_spriteGround.MakePixelPerfect();
		}
		
		if(_open && _stageIndex-1 == MonoSingleton<ManagerData>.Instance._myProfile._stagePos && _type == StageItemType.eNormal)
		{
			SetStartStage();
		}
		
		// 포켓몬 스테이지인 경우 포켓몬 아이템을 출력시킨다.
		if (MonoSingleton<ManagerData>.Instance.IsPocketEvent() && MonoSingleton<PocketEventManager>.Instance.IsPocketEventStage(_stageIndex) &&
			_stageExIndex <= 0)
		{
			// Only main-line stages (_stageExIndex of 0 or less) get the event item.
			ShowPocket();
		}
	}
	
	// 포켓몬 출력하기.
	public void ShowPocket()
	{
		// Parented under the ground sprite's GameObject, so the item follows the ground.
		MonoSingleton<PocketEventManager>.Instance.MakePocketItem(_stageIndex, _spriteGround.gameObject);
	}
	
	public void ShowFlag()
	{
		flagSprite.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Unity stops coroutines when the object is deactivated; this flag lets OnEnable restart the
	/// countdown.
	/// </summary>
	bool waitBonusTime = false;
	public void SetBonusTImer()
	{
		waitBonusTime = true;
		StartCoroutine(CoBonusTImer());
	}
	/// <summary>
	/// Loops forever, rewriting the label every frame; it ends only through StopAllCoroutines or
	/// deactivation.
	/// </summary>
	IEnumerator CoBonusTImer()
	{
		while(true)
		{

			_textStage.text = Global.GetTimeText(info._missionTs);

			yield return null;
		}
	}
	
	/// <summary>
	/// Stays true until CoStartState exits through endCoStartState, so OnEnable restarts the pulse
	/// after a deactivation.
	/// </summary>
	bool waitSelect = false;
	public void SetStartStage()
	{
		waitSelect = true;
		StartCoroutine(CoStartState());	
	}
	
	/// <summary>
	/// Once set by the diamond reward it stays true, so any later CoStartState ends after its first
	/// frame.
	/// </summary>
	bool endCoStartState = false;
	IEnumerator CoStartState()
	{
		while(true)
		{
			// scale runs from 0 to 0.12 with a period of about 0.63 s; at its peak the ground is
			// (1.12, 0.88, 1), wider as it gets shorter.
			float scale = Mathf.Abs(Mathf.Sin(Time.time*5)) * 0.12f;
			_spriteGround.cachedTransform.localScale = new Vector3(1+scale, 1-scale, 1);
			if(endCoStartState == true)
			{
				waitSelect = false;
				_spriteGround.cachedTransform.localScale = Vector3.one;
				break;
			}
			yield return null;
		}
		yield return null;
	}
	
	public void HaveUser( bool in_effect = false)
	{
		_textStage.cachedGameObject.SetActive(true);
		// Shows the label and places it 16 units below the marker's centre.
		_textStage.cachedTransform.localPosition = Vector3.up * -16;
		if(in_effect)
		{

		}
	}
	void OnEnable()
	{
		// On the first enable both flags are still false, because Start runs after the first
		// OnEnable.
		if(waitSelect)
			SetStartStage();
		
		if(waitBonusTime)
			SetBonusTImer();
	}


	public void SelectStage()
	{
		if(!Global.CanClickButton())
		{
			return;
		}
		// The click timer is reset even when a later guard drops the tap.
		Global.InitClickTime();

		if(_skipSelect ==true)
		{
			return;
		}

		if(info == null)
		{
			return;
		}
		
		if(WindowBattleStage._instance != null)
		{
			return;
		}
		
		if(ManagerData._dataSuccess==false || ManagerWorld._endStart==false)
		{
			return;
		}
		
		if(MenuTutorial.instanse !=null && MenuTutorial.instanse.battleTutorial==true)
		{
			return;
		}
		
		if(WindowStamp._instance != null)
		{
			return;
		}
		
		// Clears the battle, tower and bingo selections to -1; the stage itself is read from
		// ManagerWorld's selection, not from this item's indices.
		WindowBattleStage._selectTower = -1;
		WindowBattleStage._selectStageCdnIndex = -1;
		WindowBattleStage._selectStageIndex = -1;
		ManagerWorld._selectBingoChapter = -1;
		ManagerWorld._selectBingoStage = -1;
		Global.AudioPlay(Global._instanse._audioPokoButton, AudioPriority.eSystem);
		
		StartCoroutine(CoSelectStage());
	}
	
	IEnumerator CoSelectStage()
	{
		endStageLoad = false;
		
		// timer runs from 0.6 to 1 at 2.5 per unit of Global._deltaTime, which takes 0.16; the
		// window step fires once, when timer passes 0.8, about halfway through.
		float timer = 0.6f;
		bool openWindow = false;
		bool openReadyWindow = true;
		while(true)
		{
			timer += Global._deltaTime *2.5f;
			if(timer >= 1)
				break;
			
			if( timer > 0.8f && openWindow == false)
			{
				// Diamond boxes have no stage file, so they skip the version check.
				if(_type !=StageItemType.eDiamond)
				{
					
					// Looks up the CDN version v of the selected stage; when no entry matches,
					// stagev stays 0 and the online path skips the download.
					List<Protocol_StageCdn_> stages = ManagerCdn.instanse._stages.stageList;
					int stagev = 0;
					for(int i =0; i < stages.Count; ++i)
					{
						if(stages[i].stage == ManagerWorld._selectStage && ManagerWorld._selectStageEx == -1)
						{
							stagev = stages[i].v;
							break;
						}
						else if(stages[i].stage == ManagerWorld._selectStage && 
						   stages[i].ex == ManagerWorld._selectStageEx)
						{
							stagev = stages[i].v;
							break;
						}
					}
					
					
					// The cache file name is the Global.GetHashfromText hash of the stage name
					// with its optional ex suffix and ".xml", plus ".xml".
					string stageName = "nlt" + ManagerWorld._selectStage.ToString();
					
					if(ManagerWorld._selectStageExLocal >=0)
					{
						stageName = stageName +"-" + ManagerWorld.instanse._listStageEx[ManagerWorld._selectStageExLocal]._stageExIndex;
						stageName = Global.GetHashfromText(stageName + ".xml");
					}
					else
					{
						stageName = Global.GetHashfromText(stageName + ".xml");
					}
					
					// Offline, the file is only checked for presence; if it is missing, an
					// empty-data message replaces the ready window.
					if(Global._online == false)
					{
						string localPath = Global.localPath + "/asset/"+stageName+".xml";
						WWW www = new WWW(localPath);
						yield return www;
						
						if(www.error != null)
						{
							WindowMessage message = ManagerMenu.instance.OpenWindow("WindowMessage", false, false).
									GetComponent<WindowMessage>();
							
							message._makeAudioPlay = false;
							message._textureName = "Error";
							message._message = Global._instanse.GetString(EString.eMessageBox_EmptyStageData);
							openReadyWindow = false;
						}
					}
					else
					{
						// Online, the cached copy is downloaded again when it is missing, 1024
						// bytes or smaller, unparsable, or older; for example, stagev 3 against a
						// cached version 2 triggers a download.
						if(stagev >=1)
						{
							bool loadStage = false;
							
							string localPath = Global.localPath + "/asset/"+stageName+".xml";
							{
								WWW www = new WWW(localPath);
								yield return www;
								
								if(www.error != null)
								{
									loadStage = true;
								}
								else
								{
									try
									{
										int mapSize = www.bytes.Length;
										if(mapSize > 1024)
										{
											System.IO.StringReader textreader = new System.IO.StringReader(www.text);
											XmlSerializer serializer = new XmlSerializer(typeof(XMLStageSave));
											XMLStageSave stageData = serializer.Deserialize(textreader) as XMLStageSave;
											
											if(stagev > stageData.version)
											{
												loadStage =  true;
											}
										}
										else
										{
											loadStage =  true;
											// Throwing routes an undersized file into the catch,
											// which deletes it.
											throw  (new System.Exception());
										}
									}
									catch
									{
										System.IO.File.Delete(Application.persistentDataPath +
												"/asset/" + stageName+".xml");
										loadStage = true;
									}
								}
							}
							
							
							
							if(loadStage)
							{	
								
								// Each AddNetworkBony is matched by the RemoveNetworkBony below,
								// or on a failure by the one in OpenPopupNetworkError.
								NetworkBony.AddNetworkBony();
								
								stageName = "nlt" + ManagerWorld._selectStage.ToString();
								if(ManagerWorld._selectStageExLocal >=0)
								{
									stageName = stageName +"-" + ManagerWorld.instanse._listStageEx[ManagerWorld._selectStageExLocal]._stageExIndex;
								}
								// Gives the same hashed name as the cache path above, with ".xml"
								// appended after the hash.
								stageName = Global.GetHashfromText(stageName + ".xml") +".xml";
								
								WWW www = new WWW(Global.cdnAddress + "/stage/"+stageName);
								yield return www;
								
								if(www.error == null)
								{
									if( www.text.Length >0 )
									{
										
										try
										{
											// Parsing and Decrypt256 both run inside this try, so
											// any exception from them deletes the file and shows
											// the network error popup.
											int mapSize = www.bytes.Length;
											if(mapSize > 1024)
											{
												System.IO.StringReader textreader = new System.IO.StringReader(www.text);
												XmlSerializer serializer = new XmlSerializer(typeof(XMLStageSave));
												XMLStageSave stageData = serializer.Deserialize(textreader) as XMLStageSave;
												
												string loadFileName = string.Empty;
												loadFileName = "nlt"+ManagerWorld._selectStage.ToString();
												if(ManagerWorld._selectStageEx >=0)
												{
													loadFileName +="-"+ ManagerWorld.instanse._listStageEx[ManagerWorld._selectStageExLocal]._stageExIndex;															
												}
												loadFileName += ".xml";	
												
												// The file name is inserted at index 4 of
												// ManagerCdn.filekey and the result is cut back to
												// the key's length; for example, "ABCDEFGH" with
												// "n.xml" gives "ABCDn.xm".
												string key = ManagerCdn.filekey;
												key = key.Insert(4, loadFileName);
												key = key.Substring(0, ManagerCdn.filekey.Length);
												
												ManagerCdn.Decrypt256(stageData.data, key);
												
												
												// Writes the downloaded text itself as UTF-8,
												// replacing any existing file, so the next visit
												// reads it from the cache.
												byte[] arrInput = System.Text.Encoding.UTF8.GetBytes(www.text);
												FileStream fs = new FileStream(Application.persistentDataPath + "/asset/"+stageName, FileMode.Create);
												fs.Seek( 0, SeekOrigin.Begin);
												fs.Write (arrInput, 0, arrInput.Length);
												fs.Close();
												
												www.Dispose();
											}
											else
											{
												throw (new System.Exception());
											}
										}
										catch
										{
											System.IO.File.Delete(Application.persistentDataPath + "/asset/" + stageName);
											ManagerCommand.instanse.
													OpenPopupNetworkError(EString.eMessageBox_ErrorNetwork, string.Empty);
											yield break;
										}
										
										
									}
									// Also reached when the response text is empty, in which case
									// nothing is saved and the window step still runs.
									NetworkBony.RemoveNetworkBony();
								}
								else
								{
									ManagerCommand.instanse.OpenPopupNetworkError(EString.eMessageBox_ErrorNetwork, string.Empty);
									// On a request error, the scale and endStageLoad are restored
									// before leaving.
									this._transform.localScale = Vector3.one;
									endStageLoad = true;
									yield break;
								}
							}
						}
					}
				}
				
					
					
				if(_type == StageItemType.eBonus)
				{
					if(Global._online)
					{
						if(WindowBonusStage.instance ==null)
						{	
							// Opened only once, and the window is handed this marker.
							ManagerMenu.instance.OpenWindow("WindowBonusStage", false, false);	
							WindowBonusStage.instance._selectStage = this;
						}
					}
					else
					{
						ManagerMenu.CheckOffineMessage();
					}
				}
				else if(_type ==StageItemType.eDiamond)
				{
							
					if(Global._online)
					{
						if(Global.LeftTime(info._missionTs) <= 0)
						{
							// Blocks repeat taps before the command goes out; for stage 12 with ex
							// -1 the data is ",12,-1".
							_skipSelect =true;
							string data = string.Empty;
							data += ","+ManagerWorld._selectStage;
							data += ","+ManagerWorld._selectStageEx;

							ManagerCommand.instanse.AddCommend("diamondStage.php", data, CommandDelegate_Diamond, 0.5f);
						}							
					}
					else
					{
						ManagerMenu.CheckOffineMessage();
					}
				}
				else
				{

					// The ready window opens only if no stage window is already up and the offline
					// file check passed.
					if(WindowReady.instance == null && openReadyWindow && WindowReadyRace.instance == null
					   && WindowBattleStage._instance==null)
					{
						ManagerMenu.instance.OpenWindow("WindowReady", true, false);
					}
				}
				openWindow = true;
			}
			
			
			// Grows the marker from 0.6 to full size in step with timer.
			this._transform.localScale = Vector3.one * timer;
			yield return null;
		}
		this._transform.localScale = Vector3.one;
		endStageLoad = true;
		yield return null;
	}
	
	void CommandDelegate_Diamond(int in_result, string in_data, int in_caching)
	{
		// Deserialized before the result is checked; everything below runs only when in_result is
		// 1.
		Protocol_DiamonStage data = JsonReader.Deserialize<Protocol_DiamonStage>(in_data);
		
		if(in_result == 1)
		{
			Global._jewel = data.jewel;
			
			// Starts the cooldown 172800 (60*60*24*2) past Global.GetTime(), which Start's
			// LeftTime test and the countdown read.
			info._missionTs = Global.GetTime() + 60 * 60 * 24 * 2;			
			_textStage.enabled = true;
			_textStage.transform.GetChild (0).GetComponent<UISprite> ().enabled = true;

			// Ends the pulse, switches to cooldown art and starts the countdown in the label that
			// Start had hidden.
			endCoStartState = true;
			_spriteBody.GetComponent<TweenPosition>().ResetToBeginning();
			_spriteBody.GetComponent<TweenPosition>().enabled=false;
			_spriteBody.spriteName ="gemstageboxE";
			_spriteBody.MakePixelPerfect();	
			SetBonusTImer();
			
			WindowMessage window_message = ManagerMenu.instance.OpenWindow("WindowMessage", false, false).
					GetComponent<WindowMessage>();
			
			window_message._makeAudioPlay = false;
			window_message._textureName = "Gem";
			window_message._message = Global._instanse.GetString(EString.eDiamondStage_GetDiamond);
			
			MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(data, true);
			MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, 
				data.GetPJewelDifference(), data.GetFrJewelDifference(), data.pjewel, data.frjewel,
				"G019", "Bonus Diamond Stage", string.Empty, null);
		}
	}
	
	public void MakePlantUp()
	{
		// Stops the pulse, countdown and selection coroutines and resets the ground, which the
		// pulse may have left squashed.
		StopAllCoroutines();
		_spriteGround.cachedTransform.localScale = Vector3.one;
		StartCoroutine(CoMakePlant(User._starCountUpStarAfter));
	}
	
	public void MakePlant()
	{
		StopAllCoroutines();
		_spriteGround.cachedTransform.localScale = Vector3.one;
		// Same as MakePlantUp, but grows to the current Global._star instead of the pending new
		// count.
		StartCoroutine(CoMakePlant(Global._star.Value));	
	}
	IEnumerator CoMakePlant(int in_star)
	{
		_spriteBody.gameObject.SetActive(true);
		_spriteBody.spriteName = "map_grade"+in_star;
		_spriteBody.MakePixelPerfect();
		
		_spriteGround.spriteName = "map_stageboard";
		_spriteGround.MakePixelPerfect();
		
		
		float timer =0;
		
		Vector3 friendPos = Vector3.zero;
		if(_userFriend !=null)
		{
			// The friend's position is captured once, as the start of its move.
			friendPos = _userFriend._transform.localPosition;	
		}
		
		
		while(true)
		{
			timer += Global._deltaTime;
			if( timer > 1)
				break;
			
			if(_userFriend !=null)
			{
				// Mathf.Clamp01(timer*3) brings the friend to the plant height for info._star by
				// timer 1/3, then it stays there.
				_userFriend._transform.localPosition = Vector3.Lerp
					(friendPos, 
					 Vector3.up * ManagerWorld._stagePlantPos[info._star], Mathf.Clamp01(timer*3));
			}
			
			
			// The curve scaled by 20 and offset by -8 moves the body from -8 when the curve is 0
			// to 12 when it is 1.
			_spriteBody.cachedTransform.localPosition = Vector3.up * (-8+ManagerWorld.instanse._curvePlant.Evaluate(timer) * 20);

			yield return null;
		}
		yield return null;
	}
	
	public void EnterUser()
	{
		if(_userFriend !=null)
		{
			// Does nothing without an attached friend, since the coroutine moves only that friend.
			StartCoroutine(CoEnterUser());
		}
		
	}
	IEnumerator CoEnterUser()
	{
		Vector3 startPos = _userFriend._transform.localPosition;

		float timer =0;
		while(true)
		{
			timer += Global._deltaTime;
			if( timer > 1)
				break;
			// Moves linearly over one unit of Global._deltaTime to (23,23,0), or during the event
			// to the position PocketEventManager returns, with (23,23,0) passed as its fallback.
			_userFriend._transform.localPosition = MonoSingleton<ManagerData>.Instance.IsPocketEvent() ? 
				Vector3.Lerp(startPos, MonoSingleton<PocketEventManager>.Instance.
				GetPositionByPocketEvent(_stageIndex, new Vector3(23f, 23f, 0.0F), false), timer) 
				: Vector3.Lerp(startPos, new Vector3(23,23,0), timer) ;
			
			yield return null;
		}
		yield return null;
	}
	
	//2019.4.15 이벤트 맵 테스트시작
	public void UpFlowerEventEffect()
	{
		// Loads the texture from Resources and shows it at 0.75 scale above the marker; from then
		// on Update spins it.
		upFlowerEffect = true;
		string noticeSprite = "UI/eventstagebutton_back1";
		_imgEffect.mainTexture = Resources.Load(noticeSprite) as Texture;
		_imgEffect.MakePixelPerfect();
		_imgEffect.transform.localScale = Vector3.one * 0.75f;
		_imgEffect.transform.localPosition = new Vector3(-0.5f, 41.36f, 0f);
		
		_imgEffect.gameObject.SetActive(true);
	}
	
	void Update()
	{
		if (upFlowerEffect) {
			// The angle comes from absolute time, so it turns 60 degrees per second, one full turn
			// every 6 s.
			_imgEffect.transform.rotation = Quaternion.Euler (0, 0, Time.time * 60);
		}
	}
	//2019.4.15 이벤트 맵 테스트끝
}

/// <summary>
/// Editor helper: when this marker is selected in edit mode, it re-spaces the chapter's temporary
/// stage array that contains it so that neighbours sit rStageSkip apart.
/// </summary>
public class StagePosHelp : MonoBehaviour
{
	public StageItemType _type;


	//Editor Only
	void OnDrawGizmosSelected()
	{
		// Works only in edit mode, and only when the parent ChapterItem has auto repositioning
		// enabled.
		if(Application.isPlaying)
			return;
		
		ChapterItem chapter = this.transform.parent.GetComponent<ChapterItem>();
		if(chapter == null)
			return;
		
		if(!chapter._onAutoTempReposition)
			return;
		
		if(chapter._tempStages == null)
			return;
		
		if(chapter._tempStages.Length <=0)
			return;
		
		bool find = false;
		
		// Starts at 1 and stops before the last entry, so selecting the first or last marker does
		// not trigger the pass.
		for(int i = 1; i < chapter._tempStages.Length -1; i++)
		{
			if(chapter._tempStages[i] == this.gameObject)
			{
				find = true;
				break;
			}
		}
		
		if(find)
		{
			// Each moved marker is the anchor for the next one, so the spacing carries down the
			// chain while each gap keeps its direction.
			for(int i = 0; i < chapter._tempStages.Length -1; i++)
			{
				Vector3 backVector = chapter._tempStages[i].transform.position 
					- chapter._tempStages[i+1].transform.position;
				
				if(backVector.magnitude <=0)
				{
					// Two markers in the same spot fall back to Vector3.up, which puts the next
					// one rStageSkip below.
					backVector = Vector3.up;
				}
				else
				{
					backVector.Normalize();
				}
				
				// With the previous marker at (0,0), the next at (0,5) and a skip of 2, backVector
				// is (0,-1), so the next marker moves to (0,2).
				chapter._tempStages[i+1].transform.position = 
					 chapter._tempStages[i].transform.position - (backVector * chapter.rStageSkip);
			}
		}
		else
		{
			// The first ex array is searched only when the main array does not contain this
			// marker.
			if(chapter._tempStagesEx1 == null)
				return;
			
			if(chapter._tempStagesEx1.Length <=0)
				return;
			
			find = false;
		
			for(int i = 1; i < chapter._tempStagesEx1.Length -1; i++)
			{
				if(chapter._tempStagesEx1[i] == this.gameObject)
				{
					find = true;
					break;
				}
			}
			
			if(find)
			{
				for(int i = 0; i < chapter._tempStagesEx1.Length -1; i++)
				{
					Vector3 backVector = chapter._tempStagesEx1[i].transform.position 
						- chapter._tempStagesEx1[i+1].transform.position;
					
					if(backVector.magnitude <=0)
					{
						backVector = Vector3.up;
					}
					else
					{
						backVector.Normalize();
					}
					
					chapter._tempStagesEx1[i+1].transform.position = 
						chapter._tempStagesEx1[i].transform.position - (backVector * chapter.rStageSkip);
				}
			}
			else
			{
					// Last fallback: the second ex array, searched and re-spaced the same way.
					if(chapter._tempStagesEx2 == null)
						return;
					
					if(chapter._tempStagesEx2.Length <=0)
						return;
					
					find = false;
				
					for(int i = 1; i < chapter._tempStagesEx2.Length -1; i++)
					{
						if(chapter._tempStagesEx2[i] == this.gameObject)
						{
							find = true;
							break;
						}
					}
					
					if(find)
					{
						for(int i = 0; i < chapter._tempStagesEx2.Length -1; i++)
						{
							Vector3 backVector = chapter._tempStagesEx2[i].transform.position 
								- chapter._tempStagesEx2[i+1].transform.position;
							
							if(backVector.magnitude <=0)
							{
								backVector = Vector3.up;
							}
							else
							{
								backVector.Normalize();
							}
							
							chapter._tempStagesEx2[i+1].transform.position = 
								chapter._tempStagesEx2[i].transform.position - (backVector * chapter.rStageSkip);
						}
					}

			}
		}
	}
}
