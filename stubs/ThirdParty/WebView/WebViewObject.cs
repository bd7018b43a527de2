// Stand-in for the unity-webview plug-in's WebViewObject (a native web view, not rebuilt). It holds the URL it was
// told to load and its visibility; the URL is logged with Debug.Log, never fetched. A page would talk back through
// the callback given to Init: CallFromJS(message) hands a message to it, as the native side does.
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public delegate void Callback(string msg);

	private Callback onJS;
	private string url = string.Empty;
	private bool visibility = false;

	public void Init(Callback cb)
	{
		onJS = cb;
	}

	public void LoadURL(string url)
	{
		this.url = url;
		Debug.Log("WebViewObject: LoadURL " + url);
	}

	public void LoadURL(string url, Dictionary<string, string> cookies, Dictionary<string, string> headers)
	{
		this.url = url;
		Debug.Log("WebViewObject: LoadURL " + url);
	}

	public void PostUrl(string url, Dictionary<string, string> headers)
	{
		this.url = url;
		Debug.Log("WebViewObject: PostUrl " + url);
	}

	public void SetVisibility(bool v)
	{
		visibility = v;
	}

	public bool GetVisibility()
	{
		return visibility;
	}

	public void CallFromJS(string message)
	{
		if (onJS != null)
		{
			onJS(message);
		}
	}
}
