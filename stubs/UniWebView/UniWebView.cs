// Stand-in for the UniWebView plug-in: Load fetches the page over HTTP and raises OnPageFinished;
// the other calls print or keep what they are told.
using UnityEngine;

public struct UniWebViewMessage
{
    public string RawMessage;
}

public enum UniWebViewTransitionEdge { None, Top, Left, Bottom, Right }

public class UniWebView : MonoBehaviour
{
    public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);
    public delegate bool ShouldCloseDelegate(UniWebView webView);
    public delegate void KeyCodeReceivedDelegate(UniWebView webView, int keyCode);

    public event MessageReceivedDelegate OnMessageReceived;
    public event PageFinishedDelegate OnPageFinished;
    public event ShouldCloseDelegate OnShouldClose;
    public event KeyCodeReceivedDelegate OnKeyCodeReceived;

    public string Url { get; private set; }
    public Rect Frame { get; set; }
    public bool Shown { get; private set; }
    bool backButton, wideViewPort, toolbar;
    string doneButtonText;

    /// <summary>
    /// Load blocks on the download and raises OnPageFinished before returning, unlike UniWebView,
    /// which loads in a native web view and raises the event later.
    /// </summary>
    public void Load(string url, bool skipEncoding = false)
    {
        Host.Print("UniWebView load " + url);
        var page = new WWW(url);
        Url = url;
        OnPageFinished?.Invoke(this, page.responseCode, url);
    }

    public bool Show(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f)
    {
        Host.Print("UniWebView show " + Url);
        return Shown = true;
    }

    public bool Hide(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f)
    {
        Host.Print("UniWebView hide");
        Shown = false;
        return true;
    }

    public void Stop() { }
    public void CleanCache() { }
    public void SetBackButtonEnabled(bool enabled) => backButton = enabled;
    public void SetUseWideViewPort(bool use) => wideViewPort = use;
    public void SetShowToolbar(bool show, bool animated = false, bool onTop = false, bool adjustInset = false) => toolbar = show;
    public void SetToolbarDoneButtonText(string text) => doneButtonText = text;
}
