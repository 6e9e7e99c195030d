/*
 * Fades a UI panel in when it starts and spawns one icon block for each entry in the player's toy
 * data, placing each at a random horizontal spot. Indices below 1000 load a class texture, and
 * indices of 1000 and up load a bonus-decoration texture at 0.8 scale. If a block's texture fails
 * to load, the block is destroyed and not kept. StartHide fades the panel back out. Both fades
 * change alpha by six times the frame delta, so each takes about a sixth of a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RankIconGround : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it points at the live ground only while this
	/// object exists.
	/// </summary>
	public static RankIconGround instance;
	public GameObject _rankBlock;

	List<RankIconBlock> _listRankBlock = new List<RankIconBlock>();

	int myClass;

	void Awake()
	{
		instance = this;
		// Starts fully transparent so that CoStartShow can fade it in from zero.
		GetComponent<UIPanel>().alpha = 0;
	}

	public void StartHide()
	{
		StartCoroutine(CoStartHide());
	}
	
	IEnumerator CoStartHide()
	{
		float timer = 1;
		UIPanel panel = GetComponent<UIPanel>();
		while(true)
		{
			// Alpha falls by 6 per second, so at 60 fps about ten frames take it below zero.
			timer -= Time.deltaTime*6;
			// The last step clamps to exactly zero, so a negative alpha is never written to the
			// panel.
			if(timer<0)
			{
				panel.alpha = 0;
				break;
			}
			panel.alpha = timer;
			yield return null;
		}
		
		yield return null;
	}

	IEnumerator CoStartShow()
	{
		float timer = 0;
		UIPanel panel = GetComponent<UIPanel>();
		while(true)
		{
			timer += Time.deltaTime*6;
			if(timer>1)
			{
				panel.alpha = 1;
				break;
			}
			panel.alpha = timer;
			yield return null;
		}
		
		yield return null;
	}

	IEnumerator Start()
	{
		myClass = Global.GetClassByStar(MonoSingleton<ManagerData>.Instance._myProfile._flower);
		// The fade-in runs as its own coroutine, so it overlaps with block creation, which begins
		// a frame later.
		StartCoroutine( CoStartShow() );
		
		yield return null;
		
		for( int i=0; i<MonoSingleton<ManagerData>.Instance._toyData.Count; i++)
		{
			int index = MonoSingleton<ManagerData>.Instance._toyData[i].ind;
			int level = MonoSingleton<ManagerData>.Instance._toyData[i].level;
			// An index of 1000 or more marks an event decoration; for example, index 1003 at level
			// 2 loads bonusdeco3_2.
			if( index >= 1000)
			{
				MakeEventItem(index-1000, level);
			}
			else
			{
				MakeItem(index);
			}
		}
	}

	
	void MakeItem(int flowerClass)
	{
		GameObject obj = NGUITools.AddChild(gameObject, _rankBlock);
		RankIconBlock block = obj.GetComponent<RankIconBlock>();
		block.transform.localPosition = new Vector3(Random.Range(-150f, 150f), 40f, 0f);

		// The class number is padded to three digits, so 7 loads class007.
		block._spriteBody.mainTexture = Resources.Load("World/Class/class"+string.Format("{0:D3}", flowerClass)) as Texture;
		
		// A missing resource leaves the texture null, so the spawned block is removed before it
		// reaches the list.
		if( block._spriteBody.mainTexture == null)
		{
			Destroy(block.gameObject);
			return;
		}

		block._spriteBody.MakePixelPerfect();
		_listRankBlock.Add(block);
	}

	void MakeEventItem(int in_index, int in_level)
	{
		GameObject obj = NGUITools.AddChild(gameObject, _rankBlock);
		RankIconBlock block = obj.GetComponent<RankIconBlock>();
		block.transform.localPosition = new Vector3(Random.Range(-150f, 150f), 40f, 0f);
		block.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

		block._spriteBody.mainTexture = Resources.Load("World/BonusDeco/bonusdeco" + in_index.ToString() + "_" + in_level.ToString()) as Texture;
		
		if( block._spriteBody.mainTexture == null)
		{
			Destroy(block.gameObject);
			return;
		}

		block._spriteBody.MakePixelPerfect();
		
		_listRankBlock.Add(block);
	}
	
	void OnDestroy()
	{
		instance = null;
	}
}
