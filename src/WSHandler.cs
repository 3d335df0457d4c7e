/*
 * Syncs the app's data with a web service through blocking HTTP PUT requests that carry JSON and
 * Basic authorization. Case studies, interviews and exercises are uploaded one by one, and when a
 * record still has id -1 the id in the server's reply is written back to the local database.
 * UploadAll walks a user's whole tree, and CheckServer runs it every 300 seconds while a user is
 * set. RestoreUser and SignUpUser fetch a user's data, which InsertAllToLocalDB writes over the
 * local tables; Start reloads a user saved in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Net;
using System.Text;
using System;

public class WSHandler : MonoBehaviour {

    /// <summary>
    /// Set by CheckInternet on each probe; static, so every instance sees the same value.
    /// </summary>
    public static bool internetConnection;
    private E0_Logic_Main logicMain;
    /// <summary>
    /// Last user data parsed by RestoreUser or SignUpUser.
    /// </summary>
    public static UserData dataParser=null;
    public Text tError;
    public string urlServer;
    /// <summary>
    /// One app list per category, appended by GetAppData in the order GetArraysData asks for them.
    /// </summary>
    private List<List<AppsData>> catAppsData;
    private List<AppsData> appsData;

    private void Awake()
    {
        urlServer = "http://app-server.example:8080/service/";
        // Taken from the same GameObject; the upload, restore and app-data paths all call into
        // logicMain.
        logicMain =GetComponent<E0_Logic_Main>();
    }

    void Update()
    {
    }

    /// <summary>
    /// Sends one case study to existCase and returns true once a reply is read, false on a
    /// WebException. For a case study with id -1, the reply's ids are stored on it and, if its
    /// person also has id -1, on the person, each saved with updateDB. Exceptions other than
    /// WebException, such as a JSON parse error, are not caught here.
    /// </summary>
    public bool UploadCS(CaseStudy cs)
    {
        Debug.Log("Commit cs");
        CaseStudy2WS cs2WS = new CaseStudy2WS(cs);
        string json = JsonConvert.SerializeObject(cs2WS);
        try
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(urlServer + "existCase");
            httpWebRequest.Method = "PUT";
            // Every request in this class uses the same Basic header, a fixed credential pair in
            // Base64.
            httpWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("USERNAME:PASSWORD"));
            httpWebRequest.ContentType = "application/json; charset=UTF-8";

            // The request stream has to be written and closed before GetResponse sends the
            // request.
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }
            // GetResponse throws WebException for error status codes as well as network failures,
            // so both end in the catch.
            HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                var result = streamReader.ReadToEnd();
                // Records that already have an id leave the reply unread.
                if (cs.id == -1)
                {
                    CaseStudyData cs2IdJson = JsonConvert.DeserializeObject<CaseStudyData>(result);
                    cs.id = Convert.ToInt32(cs2IdJson.Id);
                    cs.updateDB();
                    if (cs.person.id == -1)
                    {
                        cs.person.id = Convert.ToInt32(cs2IdJson.Person.Id);
                        cs.person.updateDB();
                    }
                }
            }
            return true;
        }
        catch (WebException)
        {
            Debug.Log("No se ha subido la entrevista");
            return false;
        }
    }
  
    /// <summary>
    /// Same flow as UploadCS for one interview of the case study cde, at existInterview; a new
    /// interview takes its id from the reply, and so does its interviewed person when that id is
    /// also -1.
    /// </summary>
    public bool UploadInterview(Interview i, CaseStudy cde)
    {
        Debug.Log("Commit Inter");
        Interview2WS i2WS = new Interview2WS(i, cde);
        string json = JsonConvert.SerializeObject(i2WS);
        try
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(urlServer + "existInterview");
            httpWebRequest.Method = "PUT";
            httpWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("USERNAME:PASSWORD"));
            httpWebRequest.ContentType = "application/json; charset=UTF-8";

            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }
            HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                var result = streamReader.ReadToEnd();
                if (i.id == -1)
                {
                    InterviewData interviewRet = InterviewData.FromJson(result);
                    i.id = (int)interviewRet.Id;
                    i.updateDB();
                    if (i.interviewed.id == -1)
                    {
                        i.interviewed.id = (int)interviewRet.Interviewed.Id;
                        i.interviewed.updateDB();
                    }
                }
            }
            return true;
        }
        catch (WebException)
        {
            Debug.Log("No se ha subido la entrevista");
            return false;
        }
    }

    /// <summary>
    /// Same flow for one exercise; only the exercise's own id is taken from the reply.
    /// </summary>
    public bool UploadExercise(Exercise e, CaseStudy cde)
    {
        Debug.Log("Commit Ex");
        Exercise2WS e2WS = new Exercise2WS(e, cde);
        string json = JsonConvert.SerializeObject(e2WS);
        try
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(urlServer + "existExercise");
            httpWebRequest.Method = "PUT";
            httpWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("USERNAME:PASSWORD"));
            httpWebRequest.ContentType = "application/json; charset=UTF-8";

            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }
            HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                var result = streamReader.ReadToEnd();
                if (e.id == -1)
                {
                    ExerciseData exerciseRet = ExerciseData.FromJson(result);
                    e.id = (int)exerciseRet.Id;
                    e.updateDB();
                }
            }
            return true;
        }
        catch (WebException)
        {
            Debug.Log("No se ha subido el ejercicio");
            return false;
        }
    }

    /// <summary>
    /// Asks the server to delete the record of the given type and id. The reply is read but not
    /// used, and a WebException is only logged, so the caller gets no result either way.
    /// </summary>
    public void DeleteCSIE(int type, int id)
    {

        deleteJson delete = new deleteJson(type, id);
        string json = JsonConvert.SerializeObject(delete);
        try
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(urlServer + "deleteData");
            httpWebRequest.Method = "PUT";
            httpWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("USERNAME:PASSWORD"));
            httpWebRequest.ContentType = "application/json; charset=UTF-8";

            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }
            HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                var result = streamReader.ReadToEnd();
                Debug.Log("delete..");
            }
        }
        catch (WebException )
        {
            Debug.Log("catch but delete...");
        }

    }

    /// <summary>
    /// With no current user and a stored email under "U", the local database is loaded with the
    /// password stored under "P"; the periodic check starts in every case.
    /// </summary>
    private void Start()
    {
        if(E0_Logic_Main.cUser==null)
        if (PlayerPrefs.GetString("U") != String.Empty) ReadAllFromLocalDB(PlayerPrefs.GetString("U"), PlayerPrefs.GetString("P"));
        StartCoroutine(CheckServer());
    }

    /// <summary>
    /// Runs for the component's lifetime. The user is read before the 300-second wait, so a user
    /// set during the wait is first handled on the following cycle. Each cycle with a user and a
    /// reachable probe starts a separate UploadAll coroutine.
    /// </summary>
    public IEnumerator CheckServer()
    {
        while (true)
        {
            User u = E0_Logic_Main.cUser;
            yield return new WaitForSeconds(300);
            if (u != null)
            {
                if (CheckInternet())
                {

                    logicMain.uiCde.DataUploading();
                    StartCoroutine(UploadAll(u));
                }
                else {

                    logicMain.uiCde.DataNotUploaded();
                }
            }
        }
    }

    public IEnumerator UploadAll(User u)
    {
        yield return null;
        // One request a frame, so the screens keep running; the lists are copied as they may
        // change meanwhile. The children of a case study the server did not take wait for the
        // next upload, and any failure shows as not uploaded.
        bool uploaded = true;
        foreach (CaseStudy cs in u.caseStudies.ToArray())
        {
            bool csUploaded = UploadCS(cs);
            yield return null;
            if (!csUploaded)
            {
                uploaded = false;
                continue;
            }
            foreach (Interview i in cs.interviews.ToArray())
            {
                // The &= keeps uploaded false once any interview fails, while the remaining ones
                // are still tried.
                uploaded &= UploadInterview(i, cs);
                yield return null;
            }
            foreach (Exercise e in cs.exercises.ToArray())
            {
                uploaded &= UploadExercise(e, cs);
                yield return null;
            }
        }
        if (uploaded)
        {
            logicMain.uiCde.DataUploaded();
        }
        else
        {
            logicMain.uiCde.DataNotUploaded();
        }
    }
    

    /// <summary>
    /// Returns 0 when the server sent the user's data, which then replaces the local database, 1
    /// for an empty reply and 2 on a WebException.
    /// </summary>
    public int RestoreUser(string u, string p)
    {
        User2WS u2 = new User2WS(u, p);
        string userJson = JsonUtility.ToJson(u2, true);

        try
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(urlServer + "existAppUser");
            httpWebRequest.Method = "PUT";
            httpWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("USERNAME:PASSWORD"));
            httpWebRequest.ContentType = "application/json; charset=UTF-8";

            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                streamWriter.Write(userJson);
                streamWriter.Flush();
                streamWriter.Close();
            }
            HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                var result = streamReader.ReadToEnd();

                if (result == String.Empty || result==null)
                {
                    return 1;
                }

                dataParser = UserData.FromJson(result);
                InsertAllToLocalDB(dataParser);
            }
            return 0;
        }
        catch (WebException)
        {
            return 2;
        }

    }

    /// <summary>
    /// Uses the same endpoint with a third argument "NO". Its codes differ from RestoreUser: 1 when
    /// data came back and was stored, 0 for an empty reply, 2 on a WebException.
    /// </summary>
    public int SignUpUser(string u, string p)
    {
        User2WS u2 = new User2WS(u, p,"NO");
        string userJson = JsonUtility.ToJson(u2, true);
        try
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(urlServer + "existAppUser");
            httpWebRequest.Method = "PUT";
            httpWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("USERNAME:PASSWORD"));
            httpWebRequest.ContentType = "application/json; charset=UTF-8";

            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                streamWriter.Write(userJson);
                streamWriter.Flush();
                streamWriter.Close();
            }
            HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                var result = streamReader.ReadToEnd();
                if (result == String.Empty || result == null)
                {
                    return 0;
                }

                dataParser = UserData.FromJson(result);
                InsertAllToLocalDB(dataParser);
                return 1;
            }

        }
        catch (WebException)
        {
            //no internet connection
            Debug.Log("Conexion off");
            return 2;
        }
    }

    /// <summary>
    /// Builds the user from the local tables, with every case study from CaseStudy.ReadDB and the
    /// interviews and exercises keyed by each case study's idlocal. It then makes the user current
    /// and starts an upload; any exception is logged and gives false.
    /// </summary>
    public bool ReadAllFromLocalDB(string u, string p){
        try{

            User user = User.ReadDB(u, p);
            user.caseStudies = CaseStudy.ReadDB();
            foreach (CaseStudy c in user.caseStudies)
            {
                c.interviews=Interview.ReadDB(c.idlocal);
                c.exercises = Exercise.ReadDB(c.idlocal);
            }

            logicMain.SetCurrentUser(user);
            StartCoroutine(UploadAll(user));

            return true;  }
        catch{
            Debug.Log("No read all");
            return false;
        }
    }

    /// <summary>
    /// Turns the server data into a User, saves its credentials in PlayerPrefs for the next Start,
    /// makes it current, then empties all five local tables and inserts the whole tree again.
    /// </summary>
    public void InsertAllToLocalDB(UserData dataParser)
    {
        User u2 = new User(dataParser);
        // A user with no case studies gets one new case study, uploaded at once so the server
        // holds it too.
        if (u2.caseStudies==null) {
            u2.caseStudies = new List<CaseStudy>();
            CaseStudy cs = new CaseStudy(u2);
            u2.caseStudies.Add(cs);
            UploadCS(cs);
        }

        PlayerPrefs.SetString("U", u2.email);
        PlayerPrefs.SetString("P", u2.password);

        logicMain.SetCurrentUser(u2);

        User.removeAllDB();
        CaseStudy.removeAllDB();
        Person.removeAllDB();
        Interview.removeAllDB();
        Exercise.removeAllDB();

        // Each insertDB returns the new local row id. Parents are inserted first so that children
        // can be stored under them, as interviews and exercises are under c.idlocal.
        u2.coordinator.idlocal = u2.coordinator.insertDB();
        u2.insertDB();
        foreach (CaseStudy c in u2.caseStudies)
        {
            // The person row exists before the case study that refers to it.
            c.person.idlocal = c.person.insertDB();
            c.idlocal = c.insertDB();
            foreach (Interview i in c.interviews) {
                i.interviewed.idlocal= i.interviewed.insertDB();
                i.idlocal=i.insertDB(c.idlocal);
            }
            foreach (Exercise e in c.exercises)
            {
                e.idlocal = e.insertDB(c.idlocal);
            }
            
        }
        
    }

    /// <summary>
    /// Returns up to the first 80 characters of a 2xx response, or an empty string when the request
    /// or reading fails or the status is not 2xx.
    /// </summary>
    public static string GetHtmlFromUri(string resource)
    {
        string html = String.Empty;
        char[] data = new char[80];
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        // The whole 80-char buffer is appended whatever Read returned, so unread
                        // slots add '\0' and any 2xx reply, even an empty one, gives an
                        // 80-character string.
                        sr.Read(data, 0, data.Length);
                        foreach (char a in data)
                            html += a.ToString();
                    }
                }
            }
        }
        catch
        {
            return String.Empty;
        }
        return html;
    }

    /// <summary>
    /// Treats a non-empty result from a fixed public address as a working connection, which by
    /// GetHtmlFromUri means a 2xx reply.
    /// </summary>
    public static bool CheckInternet()
    {
        string html = GetHtmlFromUri("http://google.com");
        if (html == String.Empty)
        {
            internetConnection = false;
            return false;
        }
        else
        {
            internetConnection = true;
            return true;
        }
    }
    /// <summary>
    /// Builds a new list of per-category app lists in catArray order and hands it to the main
    /// logic. An empty catArray passes an empty list.
    /// </summary>
    public void GetArraysData(int csId, List<int> catArray)
    {
        catAppsData = new List<List<AppsData>>();
        for (int x = 0; x < catArray.Count; x++)
        {
            if (!GetAppData(csId, catArray[x]))
            {
                Debug.Log("Error getting appsData");
                // An empty list keeps the next lists under their own categories.
                catAppsData.Add(new List<AppsData>());
            }
        }

        logicMain.SetAppsData(catAppsData);
    }
    /// <summary>
    /// Sends the case study id and category to uploadTechnologyApps and appends the parsed list to
    /// catAppsData, so GetArraysData must have created that list first. Only a WebException returns
    /// false.
    /// </summary>
    public bool GetAppData(int CaseStudyId, int cat)
    {

        TestResData test = new TestResData(CaseStudyId, cat);
        string testJson = JsonUtility.ToJson(test, true);

        try
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(urlServer + "uploadTechnologyApps");
            httpWebRequest.Method = "PUT";
            httpWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("USERNAME:PASSWORD"));
            httpWebRequest.ContentType = "application/json; charset=UTF-8";

            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                streamWriter.Write(testJson);
                streamWriter.Flush();
                streamWriter.Close();
            }
            HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                var result = streamReader.ReadToEnd();
                appsData = AppsData.FromJson(result);
                catAppsData.Add(appsData);
            }
            return true;
        }
        catch (WebException)
        {
           
            return false;
        }
    }
    [Serializable]
    private class deleteJson
    {
        /// <summary>
        /// JsonProperty makes Json.NET write these private fields, giving a body with type and id.
        /// </summary>
        [JsonProperty]
        int type;
        [JsonProperty]
        int id;

        public deleteJson(int t, int i)
        {
            this.type = t;
            this.id = i;
        }
    }
}
