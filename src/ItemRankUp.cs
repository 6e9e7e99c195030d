/*
 * Builds one entry of the rank-up window from a UserProfile and fades it in. Start first removes
 * the widget that WindowRankUp._type does not use: distance in flower mode, flower in stage mode.
 * It then collects every UIWidget under the entry, fills the rank, score and class, and raises the
 * alpha to 1 before loading the photo. BtnCheck toggles whether this friend is selected for a
 * message and passes the matching name, or null, to WindowRankUp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemRankUp : MonoBehaviour 
{
	[System.NonSerialized]
	public Transform		_transform;

	// UI
	public UILabel			_name;
	public UITexture		_photo;
	public UISprite			_class;
	public UISprite			_check;
	public UISprite			_distance;
	public UISprite			_flower;
	public UILabel			_score;
	public UILabel			_rank;	
	
	[System.NonSerialized]
	public UserProfile		_data; 
	private Texture			_photoTexture;
		
	List<UIWidget>			_listWidget = new List<UIWidget>();
		
	void Awake()
	{
		_transform = transform;
		_photoTexture = null;
		_photo.mainTexture = null;
	}
	
	public void SetAlpha(float in_alpha)
	{
		foreach(UIWidget widget in _listWidget)
		{
			Color col = widget.color;
			col.a = in_alpha;
			widget.color = col;
		}
	}
	
	void BtnCheck()
	{
		_data._tempMessage = !_data._tempMessage;
		
		if(_data._tempMessage == true)
		{
			_check.enabled = true;
		}
		else
		{
			_check.enabled = false;
		}
		
		if(_data._tempMessage == true)
		{
			WindowRankUp.instance.RefleshMessage(_data._displayName);
		}
		else
		{
			WindowRankUp.instance.RefleshMessage(null);
		}
	}
	
	/// <summary>
	/// Walks the hierarchy depth-first. Start calls it after the DestroyImmediate calls, so removed
	/// widgets are never collected.
	/// </summary>
	public void MakeWidgetList(GameObject in_obj)
	{
		UIWidget widget = in_obj.GetComponent<UIWidget>();
		
		if(widget != null)
		{
			_listWidget.Add(widget);
		}
		
		for(int i = 0;i < in_obj.transform.childCount;i++)
		{
			MakeWidgetList(in_obj.transform.GetChild(i).gameObject);
		}
	}
	
	IEnumerator Start()
	{
		if(WindowRankUp._type == WindowRankUpType.eFlower)
		{
			if(_distance != null)
			{
				DestroyImmediate(_distance.gameObject);
				_distance = null;
			}
		}
		else if(WindowRankUp._type == WindowRankUpType.eStage)
		{
			if(_flower != null)
			{
				DestroyImmediate(_flower.gameObject);
				_flower = null;
			}
		}
		
		MakeWidgetList(gameObject);
		
		if(_data != null)
		{
			// Every entry starts selected for a message.
			_data._tempMessage = true;
			
			if(WindowRankUp._type == WindowRankUpType.eFlower)
			{
				_rank.text = _data._tempStarGrade.ToString();
				_score.text = _data._flower.ToString();
			}
			else if(WindowRankUp._type == WindowRankUpType.eStage)
			{
				_rank.text = (_data._stagePos+1).ToString();
				
				if(_score != null)
				{
					Destroy(_score.gameObject);
					_score = null;
				}
			}
			
			// The class number is zero-padded, so class 5 uses the sprite "class005".
			_class.spriteName = "class" + string.Format("{0:D3}", Global.GetClassByStar(_data._flower));
		    _class.MakePixelPerfect();
			_class.cachedTransform.localScale *= 1.5f;
			
			_name.text = _data._displayName;
	
			float timer = 0.0f;

			while(true)
			{
				// Alpha rises by 6 × Global._deltaTime per frame, so the fade takes about a sixth
				// of a second. The last step clamps to exactly 1.
				timer += Global._deltaTime * 6.0f;
			
				if(timer > 1.0f)
				{
					timer = 1.0f;
					SetAlpha(timer);

					break;
				}

				SetAlpha(timer);

				yield return null;
			}
	
			IEnumerator e = PhotoHelp.WWW_LoadImage(_data._photoURL, true); 
	
			while(e.MoveNext())
			{
				yield return e.Current;
			}
	
			if( e.Current != null)	// 로딩 성공
			{
				_photoTexture = e.Current as Texture;

				_photo.material = null;
				_photo.mainTexture = (Texture2D)_photoTexture;
				_photo.color = Color.white;		
			}
		}
		
		yield return null;
	}
}
