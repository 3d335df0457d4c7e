using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Interview list screen; opens the interview as a local HTML form in a web view and saves the
/// answers back.
/// </summary>
public class E0_UI_Interviews : MonoBehaviour
{
    private CaseStudy cde;

    //Wait panel
    public Text t;

    [Header("InterviewedPrefab")]
    public GameObject interviewedPref;

    [Header("ContentPanelInterviewed")]
    public GameObject contentPanelInterviewed;

    public WSHandler wsHandler;

    [Header("UniWebView")]
    public GameObject interviewUI;
    UniWebView uniWebView;
    GameObject webViewGameObject;
    public Text debugText;

    Interview currentInterview;

    private void OnEnable()
    {
        if (E0_Logic_Main.cCs == null) { return; }
        SetUiParams();
    }

    public void SetUiParams()
    {
        CleanUI();

        //once user changes or we load the panel
        if (cde == null || cde!=E0_Logic_Main.cCs) { cde = E0_Logic_Main.cCs; }

        if (cde.interviews.Count > 0)
        {
            for (int i = 0; i < cde.interviews.Count; i++)
            {
                GameObject g = Instantiate(interviewedPref);
                g.transform.SetParent(contentPanelInterviewed.transform);
                g.transform.localScale = Vector3.one;
                g.SetActive(true);
                g.GetComponent<InterviewedPref>().SetInterviewFromInterviews(cde.interviews[i], this);
            }
        }
    }

    public void ShowInterview(Interview i, string rol)
    {
        currentInterview = i;
        OpenInterviewPanel(rol);
    }

    public void OpenInterviewPanel(string type)
    {
        //Configure prefab
        interviewUI.GetComponent<InterviewWebPref>().SetInterviewData(currentInterview);
        //Open prefab
        interviewUI.gameObject.SetActive(true);

        CreateUniWeb(type);
        
    }

    public void CreateUniWeb(string type)
    {
        // A web view left by a native close or by a form opened again goes first.
        if (webViewGameObject != null)
        {
            Destroy(webViewGameObject);
        }
        webViewGameObject = new GameObject("UniWebView");
        uniWebView = webViewGameObject.AddComponent<UniWebView>();
        uniWebView.ReferenceRectTransform = interviewUI.transform.Find("WebPanel").GetComponent<RectTransform>();
        string path = "";
        // Uses the first two letters of the system language name: "Sp" (Spanish) selects the
        // Spanish form, everything else English.
        string lenguaje = Application.systemLanguage.ToString().Substring(0, 2);
        if (lenguaje == "Sp")
        {
            // The form file is chosen by type, e.g. type "A" loads Entrevistas/es_ES/A_ES.html.
            path = UniWebViewHelper.StreamingAssetURLForPath("Entrevistas/es_ES/" + type + "_ES.html");
        }
        else
        {
            path = UniWebViewHelper.StreamingAssetURLForPath("Entrevistas/en_EN/" + type + "_EN.html");
        }
        uniWebView.Load(path);
        uniWebView.Show();

        uniWebView.OnPageFinished += delegate (UniWebView webView, int statusCode, string url) {
            // Backslashes are escaped first so the escapes added for quotes and line breaks are
            // not doubled; the answers go inside a single-quoted JS string.
            string escapedAnswers = (currentInterview.answers ?? string.Empty)
                .Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
            webView.EvaluateJavaScript("setAnswers('" + escapedAnswers + "');", (payload) => { });
        };

        uniWebView.OnShouldClose += (view) => {
            // Clearing the reference marks the web view as gone after the user closes it.
            uniWebView = null;
            return true;
        };
    }

    /// <summary>
    /// Reads answers asynchronously; the panel closes only when the page returns result code "0",
    /// otherwise it stays open. After a native close there is no page to read, and it just closes.
    /// </summary>
    public void CloseInterviewPanel()
    {
        if (uniWebView == null)
        {
            Destroy(webViewGameObject);
            interviewUI.gameObject.SetActive(false);
            return;
        }
        //read data from the webview
        uniWebView.EvaluateJavaScript("getAnswers()", (payload) => {
            if (payload.resultCode.Equals("0"))
            {
                //save the info on the current interview and update db
                currentInterview.answers = payload.data;
                // Saved locally before the upload so answers survive when there is no connection.
                currentInterview.updateDB();

                //upload interview
                //if has internet
                if (WSHandler.CheckInternet())
                {
                     wsHandler.UploadInterview(currentInterview, E0_Logic_Main.cCs);
                }
              
                //delete webview core and close interview panel
                Destroy(webViewGameObject);
                interviewUI.gameObject.SetActive(false);
            }
        });
    }

    public void CleanUI()
    {
        foreach (Transform child in contentPanelInterviewed.transform)
        {
            if (child.gameObject.activeSelf)
            {
                //Destroy
                GameObject.Destroy(child.gameObject);
            }
        }
    }
}
