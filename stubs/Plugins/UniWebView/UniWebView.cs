// Stand-in for UniWebView (an in-app web view): keeps the url, insets and shown state it is given; loads nothing over the network.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	public event ReceivedMessageDelegate OnReceivedMessage;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	public string url;
	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
	public bool backButtonEnable = true;
	public bool showSpinnerWhenLoading = true;
	public string loadedUrl;
	public bool shown;

	public void SetShowSpinnerWhenLoading(bool show) { showSpinnerWhenLoading = show; }
	public void Load() { loadedUrl = url; }
	public void Show() { shown = true; }
	public void Hide() { shown = false; }
}
