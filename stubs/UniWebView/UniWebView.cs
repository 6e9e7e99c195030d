// Stand-in for the UniWebView plug-in (an in-game web view), not rebuilt: it loads the page over HTTP and draws nothing;
// a tap on one of the page's "uniwebview://<path>" links (Click, a line of the start) raises that message, as the plug-in
// does. It prints "[web view]" for the load and each message.
using System;
using System.Collections;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	string page = string.Empty;

	public string url { get; set; }
	public bool zoomEnable { get; set; }
	public bool toolBarShow { get; set; }

	public event Action<UniWebView, bool, string> OnLoadComplete;
	public event Action<UniWebView, UniWebViewMessage> OnReceivedMessage;

	public void Load()
	{
		StartCoroutine(CoLoad());
	}

	IEnumerator CoLoad()
	{
		WWW www = new WWW(url);
		yield return www;
		page = www.error == null ? www.text : string.Empty;
		Console.Out.WriteLine("[web view] " + url + (www.error == null ? " loaded" : " failed: " + www.error));
		if (OnLoadComplete != null)
			OnLoadComplete(this, www.error == null, www.error);
	}

	// The player taps the page's link to uniwebview://<path>.
	void Click(string path)
	{
		if (!page.Contains("\"uniwebview://" + path + "\"") || OnReceivedMessage == null)
			return;
		Console.Out.WriteLine("[web view] message " + path);
		OnReceivedMessage(this, new UniWebViewMessage { path = path });
	}

	public void Show(bool fade, UniWebViewTransitionEdge edge, float duration, object finishAction) { }
	public void Hide(bool fade, UniWebViewTransitionEdge edge, float duration, object finishAction) { }
}

public class UniWebViewMessage
{
	public string path { get; set; }
}
