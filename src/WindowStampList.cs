using UnityEngine;
using System;
using System.Collections;
using System.Text;

/// <summary>
/// Stamp list
/// </summary>
public class WindowStampList : WindowBase
{
	// Stamp list width
	private const int STAMP_LIST_WIDTH = 11;
	// Stamp list height
	private const int STAMP_LIST_HEIGHT = 3;
	
	/// <summary>
	/// singleton
	/// </summary>
	[NonSerialized]
	public static WindowStampList _instance;
	
	/// <summary>
	/// For using the GameObject
	/// </summary>
	[NonSerialized]
	public Transform _transform;
	
	/// <summary>
	/// Text messages
	/// </summary>
	public UILabel _textMessage;
	
	/// <summary>
	/// Stamp Image
	/// </summary>
	public ItemStamp _objItem;
	
	/// <summary>
	/// Drag and displays the image list
	/// </summary>
	public UIGrid _grid;

	/// <summary>
	/// UI
	/// </summary>
	public UIPanel _viewPanel;
	
	/// <summary>
	/// For using the GameObject
	/// </summary>
	public Transform _viewTransform;
	
	/// <summary>
	/// Check for new event notice confirmation
	/// </summary>
	public UISprite _btnCheck;
	
	/// <summary>
	/// 処理中
	/// </summary>
	public UILabel _textLoading;
	
	/// <summary>
	/// Check for new event notice confirmation
	/// </summary>
	[NonSerialized]
	public bool _check;
	
	[NonSerialized]
	public CdnNotice _data;
	
	/// <summary>
	/// 処理中のコルーチン
	/// </summary>
	[NonSerialized]
	public IEnumerator _e;
	
	public UITexture _imgTitle;
	
	// Flag that loaded item
	bool _load;

	void Awake()
	{
		base.Awake();
		_instance = this;
		// The transform is cached for use by other components.
		_transform = transform;
	}
	
	IEnumerator Start()
	{
		base.Start();

		_textMessage.text = Global._instanse.GetString(EString.eLabel_Message);
		
		// Waits one frame before loading the title and building the grid.
		yield return null;

		if(Global.systemLanguage == CurrLang.eJapan){
			_imgTitle.mainTexture = Resources.Load("Text/Jp/cardlist") as Texture;
			_imgTitle.MakePixelPerfect();
		}else
		if(Global.systemLanguage == CurrLang.eKorean){
			_imgTitle.mainTexture = Resources.Load("Text/Kr/cardlist") as Texture;
			_imgTitle.MakePixelPerfect();
		}else{
			_imgTitle.mainTexture = Resources.Load("Text/En/cardlist") as Texture;
			_imgTitle.MakePixelPerfect();
		}
		
		float skipX = 225.0f;
		float skipY = 175.0f;

		int count = 0;
		
		// Progress horizontal direction
		for(int x = 0; x < STAMP_LIST_WIDTH; x++) {
			
			// Progress in the vertical direction
			for(int y = 0; y < STAMP_LIST_HEIGHT; y++) {
				GameObject obj = null;
				// The template item is reused as the first cell, so 11 by 3 produces 33 cells with
				// 32 copies.
				if(x == 0 && y == 0) {
					// The first time using the original generation
					obj = _objItem.gameObject;
				} else {
					obj = GameObject.Instantiate(_objItem.gameObject) as GameObject;
				}
				// A drag and drop display, structural management of parent-child relationship
				obj.transform.parent = _grid.transform;
				
				ItemStamp item = obj.GetComponent<ItemStamp>();
				
				// Odd rows are shifted 100 units right, e.g. x=1, y=1 sits at (105, 45).
				if(y % 2 == 0){
					item.transform.localPosition = new Vector3(-220 + (x*skipX), 220 - (y*skipY), 0);
				}else{
					item.transform.localPosition = new Vector3(-120 + (x*skipX), 220 - (y*skipY), 0);
				}
			
				item.transform.localScale = Vector3.one;
				
				// Each check adds 1 when the card at the current count is of that type and
				// unfinished, so the next card index is skipped; the checks run in order and see
				// the updated count.
				count += CheckEventStageCount(EventStageType.eBrown, count);
				count += CheckEventStageCount(EventStageType.eHimura, count);
				count += CheckEventStageCount(EventStageType.eShinChan, count);
				count += CheckEventStageCount(EventStageType.eMaruko, count);
				count += CheckEventStageCount(EventStageType.eBonoBono, count);
				count += CheckEventStageCount(EventStageType.eRascal, count);
				count += CheckEventStageCount(EventStageType.eSnoopy, count);
				count += CheckEventStageCount(EventStageType.eFunasyyi, count);
				
				// Because of the skips, the card index can run ahead of the cell number.
				item._index = count;
				count++;
			}
			// Yields after each column so the grid is built over several frames.
			yield return null;
		}
		yield return null;
	}
	
	/// <summary>
	/// Returns 1 when the event card at count matches the type and its progress differs from its
	/// stage count, unless that event is the current one with its stamp active; otherwise 0,
	/// including when count is past the end of the data.
	/// </summary>
	private int CheckEventStageCount(EventStageType eventStage, int count){
		int _count = 0;
		if(MonoSingleton<ManagerData>.Instance._eventStageData.Count > count){
			if(MonoSingleton<ManagerData>.Instance._eventStageData[count]._type == eventStage){
				if(MonoSingleton<ManagerData>.Instance.CompareEventStageType(eventStage) && MonoSingleton<ManagerData>.Instance.OnEventStamp()){
				}else{
					int _subStageCount = 0;
					for(int i = 0; i < MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent.Count; i++){
						// Event stage records use indices from 5001 up, so card 0 matches index
						// 5001; the last matching record wins.
						if(MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._index == 5001 + count){
							_subStageCount = MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._indexEx;
						}
					}
					if(_subStageCount != MonoSingleton<ManagerData>.Instance._eventStageData[count]._stageCount){
						_count = 1;
					}
				}
			}
		}
		return _count;
	}

	public void Close()
	{
		BtnClose();
	}
	
	/// <summary>
	/// クローズボタン
	/// </summary>
	void BtnClose()
	{
		if(_check){
			// Stores an expiry time 259200 seconds (3 days) ahead, keyed by the notice name.
			PlayerPrefs.SetInt(_data.na, Global.GetTime() + 259200);		// 3日間
		}
		ManagerMenu.instance.DestroyWindow(this, false, null);
	}

	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true, null);
	}

	void OnDestroy()
	{
		_instance = null;
	}

}
