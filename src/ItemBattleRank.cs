/*
 * Shows one entry of the battle ranking strip: either a player row or the boast-button variant,
 * chosen in Start by whether _boastBtn is assigned. A player row fills in name, packed score,
 * class emblem and rank medal from _data, and loads the photo in a coroutine. The boast variant
 * asks for confirmation through a message window that calls BtnSendMessageYes back by name, which
 * sends a server command. Its reply grants coins, locks the button and messages up to three
 * players ranked just below the local player. BattleRankData holds one entry of the list that
 * ManagerBattleRank sorts.
 */
using System;
using JsonFx.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemBattleRank : MonoBehaviour
{
	public UITexture _imgPhoto;
	
	public UITexture _imgGrade;
	
	public UISprite _imgRanking;
	
	public UILabel _textName;
	
	public UILabel _textScore;
	
	public UILabel _textGrade;
	
	/// <summary>
	/// Assigned by RankingView.MakeItem right after instantiation, which is before Start runs and
	/// reads it.
	/// </summary>
	public BattleRankData _data;
	
	[System.NonSerialized]public Transform _transform;
	
	Texture _texturePhoto;
	
	public UITexture _boastTexture;
	
	public PokoButton _boastBtn;
	
	public UILabel _boastCount;
	
	public UILabel _boastMsg;
	
	/// <summary>
	/// Seconds this item has spent outside the visible range; RankingView deactivates it once this
	/// passes 0.5.
	/// </summary>
	[System.NonSerialized]public float hideTimer;
	
	private void Awake()
	{
		_transform = transform;
	}
	// Use this for initialization
	void Start()
	{
		if(_boastBtn != null)
		{
			_boastCount.text = ManagerCdn.instanse._cdnData.bo2.ToString();
			_boastMsg.text = Global._instanse.GetString(EString.Btn_Boast);
		}
		else
		{
			SetPhoto();
			
			_textName.text = GetName(_data.displayName);
			
			_textScore.text = GetScoreString();
			
			// The class index is zero-padded to three digits, so class 7 loads
			// "World/Class/class007".
			_imgGrade.mainTexture = Resources.Load("World/Class/class" + string.Format("{0:D"+3+"}",(int)Global.GetClassByStar(_data.flower))) as Texture;
			_imgGrade.MakePixelPerfect();
			// Applied after MakePixelPerfect, so the emblem ends at 80% of the texture's native
			// size.
			_imgGrade.cachedTransform.localScale = Vector3.one * 0.8f;
			_textGrade.text = _data.grade.ToString();
			_imgRanking.spriteName = GetGradeSpriteName(_data.grade);
		}
	}
	/// <summary>
	/// Grades 1 to 3 get the gold, silver and bronze medals; every other value, including 0, gets
	/// the normal one.
	/// </summary>
	string GetGradeSpriteName(int grade)
	{
		string name = string.Empty;
		switch(grade)
		{
			case 1:
				name = "ranking_gold";
				break;
			case 2:
				name = "ranking_silver";
				break;
			case 3:
				name = "ranking_bronze";
				break;
			default:
				name = "ranking_normal";
				break;
		}
		return name;
	}
	string GetScoreString()
	{
		// The score packs two counts as your*1000 + enemy: 3003 gives "3-3", and 12005 gives
		// "12-5".
		int your = _data.score / 1000;
		int enemy = _data.score % 1000;
		
		return your.ToString() + "-" + enemy.ToString();
	}
	void BtnSendMessage()
	{
		if(StageTutorialGameEnd.instanse != null)
			return;
		
		// Ignores repeated taps; the click time is reset only after this check passes.
		if(false == Global.CanClickButton())
			return;
		Global.InitClickTime();
		
		WindowMessage window = ManagerMenu.instance.OpenWindow("WindowMessage",false,false).GetComponent<WindowMessage>();
		window._textureName = "OK";
		window._message = Global._instanse.GetString(EString.MessageBattrank_SendMessageYes);
		window.receiveObj = gameObject;
		// The window invokes this method by name on receiveObj, so renaming BtnSendMessageYes
		// breaks the confirm path.
		window.functionYes = "BtnSendMessageYes";
	}
	void BtnSendMessageYes()
	{
		string body = string.Empty;
		
		//gift_coin
		body = body + ",1";
		ManagerCommand.instanse.AddCommend("getBoastCoin.php",body,new CommandDelegate(CommandDelegate_Boast),0.5f);
	}
	string GetName(string in_name)
	{
		if(null == in_name)
			return "...";
		return in_name;
	}
	void SetPhoto()
	{
		StartCoroutine(DoSetPhotoTexture());
	}
	IEnumerator DoSetPhotoTexture()
	{
		// A random delay of 0.1 to 0.3 seconds staggers photo downloads when many items start on
		// the same frame.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f,0.3f));
		var loader = PhotoHelp.WWW_LoadImage(_data.photoURL);
		// Drives the nested loader by hand and forwards each yielded value, so Unity still waits
		// on it; the last Current is the loaded image or null.
		while(loader.MoveNext())
		{
			yield return loader.Current;
		}
		// On a null result the default texture and color stay in place.
		if(loader.Current != null)
		{
			_texturePhoto = loader.Current as Texture;
			_imgPhoto.material = null;
			_imgPhoto.mainTexture = _texturePhoto as Texture2D;
			_imgPhoto.color = Color.white;
		}
	}
	void CommandDelegate_Boast(int in_result,string in_data,int in_caching)
	{
		if(in_result == (int)COMMAND_RESULT.OK)
		{
			Protocol_BattleBoastReward result = JsonFx.Json.JsonReader.Deserialize<Protocol_BattleBoastReward>(in_data);
			// The reply's coin total replaces the local cherry count rather than being added to
			// it.
			Global._cherry = result.coin;
			
			_boastBtn.GetComponent<PokoButton>().enabled = false;
			
			_boastTexture.mainTexture = Resources.Load("UI/resultrankupboast2_0") as Texture;
			_boastTexture.MakePixelPerfect();
			
			
			WindowMessage window = ManagerMenu.instance.OpenWindow("WindowMessage",false,false).GetComponent<WindowMessage>();
			window._textureName = "Cherrygift";
			
			window._hideCloseBtn = true;
			window._message = Global._instanse.GetString(EString.BattleRank_Boast).Replace("[0]",ManagerCdn.instanse._cdnData.bo2.ToString());
			
			List<string> targetMids = new List<string>();
			int grade = 0;
			// Finds the local player's index in the sorted list; if the player is absent, grade
			// stays 0 and the search below starts at the top.
			for(int i =0; i < ManagerBattleRank.instance._data.Count; i++)
			{
				if(ManagerBattleRank.instance._data[i].mid == MonoSingleton<ManagerData>.Instance._myProfile._mid)
				{
					grade = i;
					break;
				}
			}
			int targetCount = 0;
			// Takes up to three other players after that index, which are ranked lower: at index 1
			// of six entries, the targets are indices 2, 3 and 4.
			for(int i =grade; i < ManagerBattleRank.instance._data.Count; i++)
			{
				if(ManagerBattleRank.instance._data[i].mid != MonoSingleton<ManagerData>.Instance._myProfile._mid)
				{
					targetMids.Add (ManagerBattleRank.instance._data[i].mid);
					targetCount++;
					if(targetCount >= 3)
						break;
				}
			}
			if(targetMids.Count > 0)
			{
				Dictionary<string, object> replaceParams = new Dictionary<string, object>();
			    replaceParams.Add("name",MonoSingleton<ManagerData>.Instance._myProfile._displayName);
				
				MonoSingleton<ManagerData>.Instance.SendLIneMessage("competition_lgpkpk", targetMids, replaceParams);
			}
		    // Both logging calls run only when the reply reports a coin difference.
		    if(result.IsDifferenceCoin())
			{
				MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(result, true);
			}
			if(result.IsDifferenceCoin())
			{
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, 
																		result.GetPCoinDifference(), result.GetFrCoinDifference(), result.pcoin, result.frcoin, 
																		"G021", string.Empty, string.Empty);
			}
		}
	}
}
[System.Serializable]
public class BattleRankData
{
	public string displayName;
	/// <summary>
	/// 1-based position set by ManagerBattleRank.DataSort; 1 is the highest score.
	/// </summary>
	public int grade;
	public int flower;
	/// <summary>
	/// Packed as your*1000 + enemy; see GetScoreString.
	/// </summary>
	public int score;
	public string mid;
	public string photoURL;
	/// <summary>
	/// Marks the local player's row, which sorts after the others on equal score.
	/// </summary>
	public bool myRank;
}
