using UnityEngine;

public class SampleInfo : MonoBehaviour {
	/// <summary>
	/// OnGUI runs several times per frame, so this label and button are rebuilt on every call.
	/// </summary>
	void OnGUI () {//this is just some simple GUI code for informative purposes in the demo
		GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
		GUILayout.BeginHorizontal();
		GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
		// The Button call returns true only in the frame of the click, so the link opens once per
		// press.
		if(GUILayout.Button("http://itween.pixelplacement.com")){
			Application.OpenURL("http://itween.pixelplacement.com");
		}
		GUILayout.EndHorizontal();
	}
}
