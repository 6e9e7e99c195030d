/*
 * Updates one mission target icon every frame according to _type. It can show the score bar and
 * remaining score, the key count, one crack counter chosen by _index, the animal crack count, or a
 * pop-in scale when the animal label changes. Cleared targets show the check sprite and hide their
 * count, and the active crack target wobbles.
 */
using UnityEngine;

public class GameMissionTarget : MonoBehaviour
{
	[System.NonSerialized]
	public Transform _transform;
	public GameObject _rootScoreObj;
	public GameObject _rootTargetObj;
	
	public UISlider _slideScore;
	public UILabel _textScore;
	
	public UISprite _target;
	public UILabel _targetCount;
	public UISprite _check;
	
	[System.NonSerialized]
	public int _index;
	[System.NonSerialized]
	public GameMissionTargetType _type;
	
	/// <summary>
	/// leftCount and _score start at -1, so the first Update refreshes the label for any
	/// non-negative value.
	/// </summary>
	private int leftCount=-1;
	private string oldTargetCount = string.Empty;
	
	private int _score = -1;
	private float _effectTimer = 1;
	
	void Awake(){_transform = transform;}
	
	void Start()
	{
	}
	
	void Update()
	{
		if(_type==GameMissionTargetType.eScore)
		{
			int temp_score = Global._score.Value;
			
			if(_score!=temp_score)
			{
				_score = temp_score;
				// Also writes Global._leftCollectCount, clamped at 0. For example, a 5000 target
				// with 3200 scored gives 1800 left and a slider value of 0.64.
				Global._leftCollectCount.Value = (ManagerBlock.instanse._data.collectScoreCount-temp_score);
				Global._leftCollectCount.Value = Mathf.Max(0,Global._leftCollectCount.Value);

				_slideScore.value = (float)temp_score/(float)ManagerBlock.instanse._data.collectScoreCount;
				_textScore.text = Global._instanse.GetString(EString.StageClear_Score)+"  [FFCC00]"+temp_score+"[FFFFFF]/"+ManagerBlock.instanse._data.collectScoreCount.ToString();
			}
		}
		
		else if(_type==GameMissionTargetType.eKey)
		{
			_targetCount.text = Global._LeftKeycount.ToString();
			
			if(Global._LeftKeycount==0 && !_check.enabled)
			{
				_check.enabled = true;
				_targetCount.cachedGameObject.SetActive(false);
			}
		}
		
		else if(_type==GameMissionTargetType.eCrack)
		{
			// Waits until the crack count list has an entry for this index.
			if(ManagerGameUI.instanse._crackCount.Count<=_index)
				return;
		
			if(ManagerGameUI.instanse._crackCount[_index]==0)
			{
				if(!_check.enabled)
				{
					_check.enabled = true;
					_targetCount.cachedGameObject.SetActive(false);
				}
			}
			
			else
			{
				if(leftCount!=ManagerGameUI.instanse._crackCount[_index])
				{
					leftCount = ManagerGameUI.instanse._crackCount[_index];
					_targetCount.text = leftCount.ToString();
				}
			}
			
			// While this is the current crack and cracks remain, the icon rotates within ±5
			// degrees at sin(8t) and scales to 1.1.
			if(Global._crackIndex==_index && ManagerGameUI.instanse._crackCount[_index]>0)
			{
				_transform.rotation = Quaternion.Euler(0,0,Mathf.Sin(Time.time*8)*5);
				_transform.localScale = Vector3.one * 1.1f;
			}
			else
			{
				_transform.rotation = Quaternion.identity;
				_transform.localScale = Vector3.one;
			}
		}
		
		else if(_type==GameMissionTargetType.eAnimalCrack)
		{
			if(ManagerGameUI.instanse._animalCrackCount!=0)
			{
				leftCount = ManagerGameUI.instanse._animalCrackCount;
				_targetCount.text = leftCount.ToString();
				
				_transform.rotation = Quaternion.Euler(0,0,Mathf.Sin(Time.time*8)*5);
				_transform.localScale = Vector3.one * 1.1f;
			}
			
			else
				if(!_check.enabled)
			{
				_check.enabled = true;
				_targetCount.cachedGameObject.SetActive(false);
				
				_transform.rotation = Quaternion.identity;
				_transform.localScale = Vector3.one;
			}
		}
		
		else if(_type==GameMissionTargetType.eAnimal)
		{
			_effectTimer += Global._deltaTime;
			
			if(_targetCount != null && _targetCount.text != oldTargetCount)
			{
				oldTargetCount = _targetCount.text;
				// Another part of the program sets the label. When it changes, the timer resets to
				// 0.7, so the icon pops from 70% size back to full over 0.3 of Global._deltaTime.
				_effectTimer = 0.7f;
			}
			
			_transform.localScale = Vector3.one * Mathf.Clamp01(_effectTimer);
		}
	}
}
