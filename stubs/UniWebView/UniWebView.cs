// Stand-in of the UniWebView plug-in. It renders nothing: Load reads the page file and raises
// OnPageFinished late in the same frame, after the caller has attached it (200, or 404 when the
// file is missing). Of scripts it knows the interview pages' two calls, setAnswers('...') and
// getAnswers(); what the user types into the form arrives through the player's
// `set UniWebView ANSWERS` as FormAnswers.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);
    public delegate bool ShouldCloseDelegate(UniWebView webView);

    public event PageFinishedDelegate OnPageFinished;
    public event ShouldCloseDelegate OnShouldClose;

    public RectTransform ReferenceRectTransform;
    public string FormAnswers = string.Empty;
    string url;
    int status;

    public void Load(string url)
    {
        this.url = url;
        status = File.Exists(url.Replace("file://", string.Empty)) ? 200 : 404;
        Console.WriteLine("UniWebView: load " + url + " (" + status + ")");
        Invoke("Finish", 0);
    }

    public void Show()
    {
    }

    void Finish()
    {
        if (url == null) { return; }
        string finished = url;
        url = null;
        OnPageFinished?.Invoke(this, status, finished);
    }

    public void EvaluateJavaScript(string js, Action<UniWebViewNativeResultPayload> completionHandler)
    {
        UniWebViewNativeResultPayload payload = new UniWebViewNativeResultPayload { resultCode = "-1", data = string.Empty };
        Match set = Regex.Match(js, @"^setAnswers\('(.*)'\);?$", RegexOptions.Singleline);
        if (status == 200 && set.Success)
        {
            FormAnswers = Regex.Unescape(set.Groups[1].Value);
            payload.resultCode = "0";
        }
        else if (status == 200 && js.Trim() == "getAnswers()")
        {
            payload.resultCode = "0";
            payload.data = FormAnswers;
        }
        completionHandler?.Invoke(payload);
    }
}

public static class UniWebViewHelper
{
    public static string StreamingAssetURLForPath(string path)
    {
        return "file://" + Path.Combine(Application.streamingAssetsPath, path);
    }
}

public class UniWebViewNativeResultPayload
{
    public string resultCode;
    public string data;
}
