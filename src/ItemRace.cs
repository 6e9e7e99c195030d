/*
 * One entry of the racing ranking list. Start fills it from a UserProfile set before Start runs:
 * rank, score, name, a medal for the top three, a class sprite and the best animal's icon, then
 * downloads the player's photo after a short random delay. OnDestroy frees the downloaded texture.
 * Update hides rows that leave the visible band, using the same timer and hidden set scheme as the
 * message rows.
 */
using UnityEngine;
using System.Collections;

public class ItemRace : MonoBehaviour
{
	private Transform	_transform;
	//-------------------------------
	public UITexture	_animal;
	public UITexture	_photo;
	public UISprite		_class;
	public UISprite		_medal;
	public UILabel		_textName;
	public UILabel		_textComment;
	public UILabel		_textScore;
	public UILabel		_textRankCount;
	
	/// <summary>
	/// Player shown in this row; it must be assigned before Start runs.
	/// </summary>
	[System.NonSerialized]
	public UserProfile	_data;
	
	private Texture		_photoTexture;
	
	private float hideTimer = 0;
	
	void Awake()
	{
		_transform = transform;
	}
	
	IEnumerator Start()
	{
		_textRankCount.text	= _data._tempRaceGrade.ToString();
		_textScore.text		= _data._raceScore.ToString();
		_textName.text		= _data._displayName;
		
		// Only ranks 1–3 change the medal sprite; other ranks keep the prefab's sprite.
		if( _data._tempRaceGrade == 1 )
		{
			_medal.spriteName = "ranking_gold";
		}
		else if( _data._tempRaceGrade == 2 )
		{
			_medal.spriteName = "ranking_silver";
		}
		else if( _data._tempRaceGrade == 3 )
		{
			_medal.spriteName = "ranking_bronze";
		}
		
		// The class number is padded to three digits; for example class 7 gives "class007". Animal
		// icons use the same padding.
		_class.spriteName = "class" + string.Format("{0:D3}",Global.GetClassByStar(_data._flower));
		_class.MakePixelPerfect();
		
		_animal.mainTexture = Resources.Load("Animal/animalicon" + string.Format("{0:D3}",_data._bestAnimal)) as Texture;
		_animal.MakePixelPerfect();
		
		// Same staggered download as the message rows: wait 0.1–0.3 seconds, then pump the
		// enumerator and use its last value if it is not null.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f,0.3f));	
		
        IEnumerator e = PhotoHelp.WWW_LoadImage(_data._photoURL, true);
        
        while (e.MoveNext())
        {
            yield return e.Current;
        }
        if (e.Current != null)
        {
            _photoTexture = e.Current as Texture;
            _photo.material = null;
            _photo.mainTexture = _photoTexture as Texture2D;
            _photo.color = Color.white;
        }
	}
	
	void OnDestroy()
	{
		// Only a photo that finished downloading is destroyed along with the row.
		if( _photoTexture )
		{
			DestroyImmediate(_photoTexture,true);	
		}
	}
	
	void Update()
	{
		// The band here is y between -0.76 and 0.51.
		if(_transform.position.y > 0.51f)
		{
			hideTimer += Time.deltaTime;
			if (hideTimer > 0.5f && WindowRacing.instance._itemHideSet.Add(gameObject)) {
				gameObject.SetActiveRecursively(false);
			}
		} else if (_transform.position.y < -0.76f)
		{
			hideTimer += Time.deltaTime;
			if (hideTimer > 0.5f && WindowRacing.instance._itemHideSet.Add(gameObject)) {
				gameObject.SetActiveRecursively(false);
			}
		} else {
			hideTimer = 0;
		}
	}
}
