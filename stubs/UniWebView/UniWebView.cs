// Stand-in for the UniWebView plug-in (an in-game web view), not rebuilt: there is no web view here, so a load reports failure.
using System;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public string url { get; set; }
	public bool zoomEnable { get; set; }
	public bool toolBarShow { get; set; }

	public event Action<UniWebView, bool, string> OnLoadComplete;
	public event Action<UniWebView, UniWebViewMessage> OnReceivedMessage;

	public void Load()
	{
		if (OnLoadComplete != null)
			OnLoadComplete(this, false, "no web view on this machine");
	}

	public void Show(bool fade, UniWebViewTransitionEdge edge, float duration, object finishAction) { }
	public void Hide(bool fade, UniWebViewTransitionEdge edge, float duration, object finishAction) { }
}

public class UniWebViewMessage
{
	public string path { get; set; }
}
