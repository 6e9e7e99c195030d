/*
 * Loads the battle ranking and drives the RankingView that shows it; the one instance is published
 * through the static instance field. ShowRank destroys any old view, builds a new one, clears
 * _data and starts CoShowRank. That coroutine fills myData from the local profile, requests the
 * list and waits until endDataLaod is set. In the editor the list comes from friend profiles with
 * made-up scores; otherwise it comes from the getStageRankInfo.php command. Both paths sort,
 * assign grades and store the player's grade in PlayerPrefs, which RankingView compares with
 * myGrade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class ManagerBattleRank : MonoBehaviour {

	/// <summary>
	/// Set by both loaders when they finish; CoShowRank polls it every frame.
	/// </summary>
	bool endDataLaod;
	public GameState state = GameState.eNone;
	public GameObject _objRankingView;
	public GameObject _objRankingItem;
	public GameObject _objRankingItemBoast;
	RankingView _rankingView;
	public List<BattleRankData> _data = new List<BattleRankData>();
	public BattleRankData myData = new BattleRankData();
	
	public int readyRanking;
	public int clearRanking;
	public bool isRankup;
	
	/// <summary>
	/// The grade recorded before this ranking loads, read from PlayerPrefs in Start and later
	/// overwritten by RankingView.
	/// </summary>
	public static int myGrade;
	
	
	public static ManagerBattleRank instance = null;
	Vector3 _viewPos = new Vector3(0,0,0);
	void Awake()
	{
		instance = this;
	}
	void Start()
	{
		myGrade = PlayerPrefs.GetInt("myBattleRank",0);
	}
	public void ShowRank(GameState in_state)
	{
		DestroyRankView();
		MakeView();
		
		_data.Clear();
		
		state = in_state;
		
		StartCoroutine(CoShowRank());
	}
	IEnumerator CoShowRank()
	{
		endDataLaod = false;
		if(_rankingView != null)
		{
			// Full alpha keeps the view's loading state visible while the list is fetched.
			_rankingView._viewPanel.alpha = 1f;
		}
		yield return new WaitForSeconds(1.0f);
		
		myData = new BattleRankData();
		myData.mid = MonoSingleton<ManagerData>.Instance._myProfile._mid;
		myData.displayName = MonoSingleton<ManagerData>.Instance._myProfile._displayName;
		myData.photoURL = MonoSingleton<ManagerData>.Instance._myProfile._photoURL;
		myData.flower = MonoSingleton<ManagerData>.Instance._myProfile._flower;
		
		myData.score = 0;
		if(false == Application.isEditor)
			myData.score = 0;
		myData.myRank = true;
		RefleshRankData();
		
		if(Application.isEditor)
			yield return new WaitForSeconds(1.0f);
		// Waits with no timeout; the server callback sets the flag even on a failed result, so
		// this loop ends.
		while(false == endDataLaod)
			yield return null;
		
		if(_rankingView != null)
		{
			// Hides the panel for a frame before the items are built, then fades it in at three
			// times the frame delta, which takes about a third of a second.
			_rankingView._viewPanel.alpha = 0f;
			yield return null;
			
			if(_rankingView != null)
				_rankingView.CreateRankItem();
			
			float timer = 0f;
			while(timer < 1f)
			{
				timer += Global._deltaTime * 3;
				
				if(_rankingView != null)
					_rankingView._viewPanel.alpha = timer;
				yield return null;
			}
		}
		yield return null;
	}
	void RefleshRankData()
	{
		if(Application.isEditor)
		{
			SetEditData();
		}
		else
		{
			string body = string.Empty;
			
			body = body + "," + Global._accessToken;
			ManagerCommand.instanse.AddCommend("getStageRankInfo.php",body,new CommandDelegate(CommandDelegate_RankDataLoad),-1);
		}
	}
	void DataSort()
	{
		// Because the list is sorted first, grade 1 is the highest score, grade 2 the next, and so
		// on.
		_data.Sort(CompareBattleRankData);
		
		for(int i = 0; i < _data.Count; i++)
		{
			_data[i].grade = i+1;
		}
	}
	void SetEditData()
	{
		_data.Clear();
		
		for(int i = 0; i < MonoSingleton<ManagerData>.Instance._friendsProfile.Count; i++)
		{
			BattleRankData data = new BattleRankData();
			
			// Friend i gets (i+1)*1000+(i+1), so the third friend scores 3003 and is shown as
			// "3-3".
			int score = ((i+1)*1000)+(i+1);
			
			data.mid = MonoSingleton<ManagerData>.Instance._friendsProfile[i]._mid;
			data.score = score;
			data.displayName = MonoSingleton<ManagerData>.Instance._friendsProfile[i]._displayName;
			data.photoURL = MonoSingleton<ManagerData>.Instance._friendsProfile[i]._photoURL;
			data.flower = MonoSingleton<ManagerData>.Instance._friendsProfile[i]._flower;
			
			
			_data.Add(data);
		}
		if(myData.score > 0)
		{
			_data.Add(myData);
		}
		DataSort();
		
		SetMyReadyRanking();
		
		endDataLaod = true;
	}
	void CommandDelegate_RankDataLoad(int in_result,string in_data,int in_caching)
	{
		if(in_result == (int)COMMAND_RESULT.OK)
		{
			ProtocolStageRank result = JsonFx.Json.JsonReader.Deserialize<ProtocolStageRank>(in_data);
			
			for(int i = 0; i < result.data.Count; i++)
			{
				BattleRankData data = MakeRankData(result.data[i]);
				_data.Add(data);
			}
			DataSort();
			SetMyReadyRanking();
		}
		// Set outside the OK branch, so a failed request still releases CoShowRank with an empty
		// list.
		endDataLaod = true;
	}
	void SetMyReadyRanking()
	{
		for(int i = 0; i < _data.Count; i++)
		{
			if(_data[i].mid == MonoSingleton<ManagerData>.Instance._myProfile._mid)
			{
				PlayerPrefs.SetInt("myBattleRank",_data[i].grade);
				break;
			}
		}
	}
	BattleRankData MakeRankData(ProtocolStageRank_ in_data)
	{
		BattleRankData data = new BattleRankData();
		// The player's own row reuses the shared myData object, so the grade DataSort assigns also
		// lands on myData, which RankingView relies on.
		if(in_data.mid == MonoSingleton<ManagerData>.Instance._myProfile._mid)
		{
			myData.score = in_data.score;
			return myData;
		}
		for(int i = 0; i < MonoSingleton<ManagerData>.Instance._friendsProfile.Count; i++)
		{
			if(in_data.mid == MonoSingleton<ManagerData>.Instance._friendsProfile[i]._mid)
			{
				data.mid = MonoSingleton<ManagerData>.Instance._friendsProfile[i]._mid;
				data.score = in_data.score;
				data.displayName = MonoSingleton<ManagerData>.Instance._friendsProfile[i]._displayName;
				data.photoURL = MonoSingleton<ManagerData>.Instance._friendsProfile[i]._photoURL;
				data.flower = MonoSingleton<ManagerData>.Instance._friendsProfile[i]._flower;
			}
		}
		// A mid that matches no friend yields an entry with default fields: null name and mid, and
		// score 0.
		return data;
	}
	void MakeView()
	{
		_rankingView = NGUITools.AddChild(ManagerMenu.instance._anchorDown.gameObject,_objRankingView).GetComponent<RankingView>();
		
		if(WindowBattleStage._instance != null)
		{
			// Draws one depth above the battle stage grid panel.
			_rankingView._viewPanel.depth = WindowBattleStage._instance._centerGrid.GetComponent<UIPanel>().depth + 1;
		}
		_rankingView.transform.localPosition = new Vector3(0,48f,0);
	}
	void Update()
	{
		// Runs every frame: whenever neither battle window exists, the view is torn down and the
		// list cleared, so ShowRank only has a lasting effect while one of them is open.
		if(WindowBattleStage._instance == null && WindowBattleClear._instance == null)
		{
			DestroyRankView();
			_data.Clear();
		}
	}
	void SetRanking(int in_rank)
	{
		if(state == GameState.eReady)
		{
			readyRanking = in_rank;
		}
		else if(state == GameState.eGameClear)
		{
			clearRanking = in_rank;
		}
	}
	/// <summary>
	/// Orders by score descending; on equal scores the entry flagged myRank goes after the other
	/// one. For example, 3003 comes before 2002, and a friend with 2002 comes before the player
	/// with 2002.
	/// </summary>
	public static int CompareBattleRankData(BattleRankData a,BattleRankData b)
	{
		if (a.score < b.score)
			return 1;
		if (a.score > b.score) 
			return -1;
		else if (a.score == b.score)
		{
			if(a.myRank == true)
				return 1;
			if(b.myRank == true)
				return -1;
		}
		return 0;
	}
	/// <summary>
	/// Acts only while a view instance exists; the default destroys every item, the view and the
	/// static reference at once.
	/// </summary>
	public void DestroyRankView(bool in_imme = true)
	{
		if(RankingView.instance != null)
		{
			if(in_imme == true)
			{
				for(int i = 0; i < RankingView.instance._listItem.Count; i++)
				{
					Destroy(RankingView.instance._listItem[i].gameObject);
				}
				RankingView.instance._listItem.Clear();
				_rankingView = null;
				Destroy(RankingView.instance.gameObject);
				RankingView.instance = null;
			}
			else
			{
				StartCoroutine(CoDestroyRankView());
			}
		}
	}
	IEnumerator CoDestroyRankView()
	{
		float timer = 0;
		while (timer < 0)
		{
			timer += Global._deltaTime * 4f;
			if(_rankingView != null)
				_rankingView._viewPanel.alpha = 1f - timer;
			yield return null;
		}
		DestroyRankView();
	}
	public bool IsRankingUp()
	{
		// A lower number is a better grade, so the result is true when the clear ranking beats the
		// ready ranking.
		return readyRanking > clearRanking;
	}
}
