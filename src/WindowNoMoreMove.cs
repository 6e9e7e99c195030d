/*
 * Shows a localised no-more-matches notice while the board is reshuffled. The Start coroutine
 * waits for the blocks to settle, hides them and retries the reshuffle until a match exists. On
 * success it shows the blocks again, advances _stageCount and returns to input. After 200 tries it
 * ends the game unless the stage is clear with the door open.
 */
using UnityEngine;
using System.Collections;

public class WindowNoMoreMove : WindowBase 
{
	public static WindowNoMoreMove instance = null;
	
	public UITexture _bg;
	public UITexture _message;
	
	float _timer = 0.0f;
	private bool _sendDestroy;
	bool reflesh;
	
	//コンストラクタ
	public WindowNoMoreMove() 
	{
	}
	void Awake()
	{
		base.Awake();
		instance = this;
	}
	
	// Use this for initialization
	IEnumerator Start () 
	{
		if(Global.systemLanguage == CurrLang.eJapan)
		{
			// Japanese and Korean have their own texture; every other language uses the English
			// one.
			_message.mainTexture = Resources.Load("Text/Jp/nomorematch_text") as Texture;
		}
		else if(Global.systemLanguage == CurrLang.eKorean)
		{
			_message.mainTexture = Resources.Load("Text/Kr/nomorematch_text") as Texture;
		}
		else 
		{
			_message.mainTexture = Resources.Load("Text/En/nomorematch_text") as Texture;
		}
		_message.MakePixelPerfect();
		_bg.MakePixelPerfect();
		yield return new WaitForSeconds(0.2f);
		
		//ブロックが動いている中で、リシャッフルを発生するのを防ぐ
		while(true)
		{
			if(ManagerBlock.instanse.CheckState())
				break;
			yield return new WaitForSeconds(0.1f);
		}
		StartCoroutine(ManagerBlock.instanse.HideAllBlock());
		yield return new WaitForSeconds(0.01f);
		bool match = false;
		//マッチは存在しないの場合、揃える
		ManagerBlock.instanse.CreateListNoMoreMoveBlockType();
		ManagerBlock.instanse.CopyBlockTypeToBLockTempType();
		match = ManagerBlock.instanse.ResetAllNormalCandy(1, true);
		int refleshCount = 0;
		// Exits when SearchMatchBlock finds a match and the last reset returned false. The first
		// 100 tries rebuild the type list and reset with true; later tries reuse the list and
		// reset with false.
		while(true)
		{
			if(refleshCount >= 200)
			{
				ManagerBlock.instanse.ShowBlock(1);
				yield return new WaitForSeconds(1.0f);
				if(!ManagerGame.instanse.isStageClear || !Door._doorOpen)
				{
					ManagerGame.instanse.useContinue = true;
					ManagerGame.instanse.GameOver();
				}
				ManagerMenu.instance.DestroyWindow(this);
				break;
			}
			
			if(ManagerBlock.instanse.SearchMatchBlock(1) && !match)
			{
				reflesh = true;
				break;
			}
			//マッチが生成できない時は、マッチ不可能でも中途揃える
			if(refleshCount < 100)
			{
				ManagerBlock.instanse.CreateListNoMoreMoveBlockType();
				match = ManagerBlock.instanse.ResetAllNormalCandy(1, true);
			}
			else
			{
				match = ManagerBlock.instanse.ResetAllNormalCandy(1, false);
			}
			refleshCount++;
		}
		yield return new WaitForSeconds(0.05f);
		if(reflesh)
		{
			ManagerBlock.instanse.ShowBlock(1);
			yield return new WaitForSeconds(1.0f);
		}
		Global._stageCount.Value++;
		ManagerBlock.instanse.subState = SubState.eInput;
		ManagerMenu.instance.DestroyWindow(this);
		yield return null;
	}
	
	void OnDestroy() 
	{
		//clear referneces
		instance = null;
	}
}
