/*
 * After a 1.5 second pause, reshuffles the normal pieces until a match exists, or ends the game
 * after 100 failed tries. It then hides the layer and the text, and destroys the window half a
 * second later.
 */
using UnityEngine;
using System.Collections;

public class NoMoreMoveWindow : MonoBehaviour {

	//真ん中の表示フレーム
	public GameObject msgText;
	public UISprite _layer;

	IEnumerator Start(){
		yield return StartCoroutine ("CoEvent");
	}

	
	IEnumerator CoEvent (){
		
		yield return new WaitForSeconds(1.5f);
		ManagerBlock.instanse.ResetAllNormalCandy();
		ManagerBlock.instanse.ClearMatchList ();
		int refleshCount = 0;
		// All tries run within a single frame, since the loop never yields.
		while (true) {
			if( refleshCount >= 100 ){
				ManagerGame.instanse.GameOver();
				break;
			}
			ManagerBlock.instanse.ResetAllNormalCandy();
			if( ManagerBlock.instanse.SearchMatchBlock() ){
				break;
			}
			refleshCount++;
		}
		
		_layer.color = new Color( 1f, 1f, 1f, 0f);
		
		Destroy( msgText );

		yield return new WaitForSeconds( 0.5f );
		Destroy( gameObject );
	}

}
