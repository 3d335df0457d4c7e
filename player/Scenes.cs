// The host's part: stands in for the scene files that are not written. Each builder makes a
// scene's objects, components, field wiring and taps as SCENES.md lists them; a public field left
// unwired is wired to the object of its name, looked for below its script first, then in the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElicitIce;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each builder creates objects in the order Wire and Player's paths rely on. Nothing here runs a
/// frame; Engine does that after a builder returns.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The scene table holds Startup, E0_CDE, Test1 to Test12 and the two picker scenes.
    /// </summary>
    public static void Register()
    {
        Add("Startup", Startup);
        Add("E0_CDE", MainScene);
        for (int n = 1; n <= 12; n++)
        {
            // The loop variable is copied so that each lambda keeps its own number. Otherwise all
            // twelve would see the value it has after the loop.
            int test = n;
            Add("Test" + n, () => TestScene(test));
        }
        Add("PickSingle", () => Picker(false));
        Add("PickMultiple", () => Picker(true));
    }

    static void Add(string name, Action build)
    {
        // Wire runs after the whole build, so it sees every object of the scene and only fills
        // fields the builder left empty.
        Engine.scenes[name] = () =>
        {
            build();
            Wire();
        };
    }

    /// <summary>
    /// Parent, then active state. An object made inactive here keeps its later children inactive in
    /// the hierarchy as well, so Player refuses to tap them until a script shows the parent.
    /// </summary>
    static GameObject O(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null) { g.transform.SetParent(parent.transform); }
        g.SetActive(active);
        return g;
    }

    static T C<T>(GameObject g) where T : Component
    {
        return g.AddComponent<T>();
    }

    /// <summary>
    /// Creates the object and adds the component in one step; active applies to the new object.
    /// </summary>
    static T C<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return O(name, parent, active).AddComponent<T>();
    }

    /// <summary>A tap on the object: its Button's onClick, else its click handler.</summary>
    static void Tap(Component c, UnityAction action)
    {
        // With a Button, the action goes to onClick, which Player fires only while the Button is
        // interactable and enabled. Without one, it goes to Taps.click, which fires on every
        // click. Several calls simply add more listeners, in order.
        Button b = c.GetComponent<Button>();
        if (b != null) { b.onClick.AddListener(action); }
        else { Handlers(c.gameObject).click.AddListener(action); }
    }

    static Taps Handlers(GameObject g)
    {
        // An existing Taps is reused, so down, drag and up listeners on one object share it.
        return g.GetComponent<Taps>() ?? g.AddComponent<Taps>();
    }

    static void Group(GameObject owner, params Toggle[] toggles)
    {
        // Each call adds a new ToggleGroup to the owner. That is why endTestPanel ends up with two
        // groups, one for each pair.
        ToggleGroup group = C<ToggleGroup>(owner);
        foreach (Toggle t in toggles) { t.group = group; }
    }

    static Text Labelled(Text text, string key)
    {
        // The LocalizedText goes on the Text's own object with the given key.
        C<LocalizedText>(text.gameObject).key = key;
        return text;
    }

    /// <summary>Fills each unset public field of a script with the object of the field's name.</summary>
    static void Wire()
    {
        // The object list is taken once. For each script's public instance field that holds a
        // Unity object type and is still empty, the search uses the field's name as an object
        // name. It looks first among the script's descendants and then through the whole scene. A
        // GameObject field takes the object itself; any other type takes the object's first
        // component of that type. An object without such a component is skipped and the search
        // goes on.
        List<GameObject> scene = Engine.AllGameObjects().ToList();
        foreach (MonoBehaviour b in scene.SelectMany(g => g.GetComponents<MonoBehaviour>()))
        {
            foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Value types, strings and fields the builder already set are left alone.
                if (!typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || f.GetValue(b) as UnityEngine.Object != null) { continue; }
                // Sorting by depth lets the nearer match win. E0_UI_Info on InfoCanvas (depth 1)
                // sees InfoCanvas/tError at depth 2 before addInterviewedPanel/tError at depth 3,
                // so it gets its own canvas's text.
                IEnumerable<GameObject> below = Engine.Tree(b.gameObject).Skip(1).OrderBy(g => Depth(g));
                // An inactive object still counts as a match. The scene fallback takes the first
                // name match in the engine's object order.
                foreach (GameObject g in below.Concat(scene).Where(g => g.name == f.Name))
                {
                    object value = f.FieldType == typeof(GameObject) ? g : g.GetComponents<Component>().FirstOrDefault(c => f.FieldType.IsInstanceOfType(c));
                    if (value != null)
                    {
                        f.SetValue(b, value);
                        break;
                    }
                }
            }
        }
    }

    static int Depth(GameObject g)
    {
        int d = 0;
        // Counts the parents, so a root is 0 and a child of a root is 1.
        for (Transform t = g.transform.parent; t != null; t = t.parent) { d++; }
        return d;
    }

    static void Startup()
    {
        C<LocalizationManager>("LocalizationManager", null);
        C<StartupManager>("StartupManager", null);
    }

    /// <summary>
    /// MainCanvas is the only root with UI. Of its six canvases only CdeCanvas starts active.
    /// Fields whose names match no object, or that need one particular object of a shared name, are
    /// set here directly; the rest are left to Wire.
    /// </summary>
    static void MainScene()
    {
        GameObject mainCanvas = O("MainCanvas");
        E0_UI_Main uiMain = C<E0_UI_Main>(mainCanvas);

        GameObject cdeCanvas = O("CdeCanvas", mainCanvas);
        E0_UI_CDE uiCde = C<E0_UI_CDE>(cdeCanvas);
        GameObject contentPanel = O("contentPanel", cdeCanvas);
        // An inactive row template. Its field on uiCde has a different name, so it is assigned
        // below.
        GameObject cdePref = O("cdePref", contentPanel, false);
        C<Button>(cdePref);
        C<CdePref>(cdePref);
        C<RawImage>("iPhoto", cdePref);
        C<Text>("personName", cdePref);
        C<Text>("date", cdePref);
        C<Button>("bRemove", cdePref);
        uiCde.cdePrebab = cdePref;
        // A method group binds to the current object at this point. The scripts being tapped must
        // already exist, as they do here.
        Tap(C<Button>("bAdd", cdeCanvas), uiCde.AddNewCaseStudy);
        Tap(C<Button>("bSettings", cdeCanvas), uiCde.OpenSettingsPanel);
        C<Text>("tError", cdeCanvas);
        C<Image>("iCloud", cdeCanvas);
        // The Image's own object also gets the Animator.
        C<Animator>(C<Image>("iArrow", cdeCanvas).gameObject);
        GameObject settingsPanel = O("settingsPanel", cdeCanvas, false);
        C<TryLanguage>(C<Text>("tLanguage", settingsPanel).gameObject);
        // The rotation text is set directly and gets its localization key.
        C<ChangeOrientation>(settingsPanel).t = Labelled(C<Text>("tRotation", settingsPanel), "ROTACION");
        Tap(C<Button>("bClose", settingsPanel), uiCde.CloseSettingsPanel);
        // Each canvas gets its own removePanel, and its Yes button calls a different method.
        RemovePanel removeCde = RemovePanel(cdeCanvas);
        Tap(C<Button>("bYes", removeCde.gameObject), removeCde.RemoveCde);
        Tap(C<Button>("bNo", removeCde.gameObject), removeCde.No);
        GameObject loginObject = O("Login", cdeCanvas);
        E0_Login login = C<E0_Login>(loginObject);
        C<InputField>("ifUser", loginObject);
        C<InputField>("ifPass", loginObject);
        Tap(C<Button>("addUserButton", loginObject), login.NewUserCheck);
        Tap(C<Button>("resUserButton", loginObject), login.RestoreUserCheck);
        C<Text>("tLog", loginObject);
        C<Image>("internetIcon", loginObject);
        GameObject panelInternet = O("panelInternet", loginObject, false);
        // bRetry sits under the inactive panelInternet, so it can only be tapped after a script
        // activates the panel.
        Tap(C<Button>("bRetry", panelInternet), login.CheckConnection);

        GameObject topCanvas = O("TopCanvas", mainCanvas, false);
        E0_UI_Top uiTop = C<E0_UI_Top>(topCanvas);
        C<Text>("tName", topCanvas);
        C<Text>("tAlias", topCanvas);
        C<RawImage>("iPhoto", topCanvas);
        // The index in this array is the state number: bList is 0 and bResults is 4.
        string[] screens = { "bList", "bInfo", "bInterviews", "bTests", "bResults" };
        for (int i = 0; i < screens.Length; i++)
        {
            int state = i;
            Tap(C<Button>(screens[i], topCanvas), () => uiMain.ChangeState(state));
        }

        GameObject infoCanvas = O("InfoCanvas", mainCanvas, false);
        AudioSource infoAudio = C<AudioSource>(infoCanvas);
        E0_UI_Info uiInfo = C<E0_UI_Info>(infoCanvas);
        INFO_CDE_Camera camera = C<INFO_CDE_Camera>(infoCanvas);
        INFO_CDE_Music music = C<INFO_CDE_Music>(infoCanvas);
        // The info screen and its music picker share this AudioSource.
        uiInfo.aS = infoAudio;
        music.AudioSource = infoAudio;
        C<InputField>("ifInitials", infoCanvas);
        C<InputField>("ifAlias", infoCanvas);
        C<InputField>("ifBorn", infoCanvas);
        C<RawImage>("iPersonPhoto", infoCanvas);
        Group(infoCanvas, C<Toggle>("tGenderMale", infoCanvas), C<Toggle>("tGenderFemale", infoCanvas));
        Tap(C<Button>("bPlayMusic", infoCanvas), uiInfo.PlayMusic);
        Tap(C<Button>("bSearchMusic", infoCanvas), music.PickASong);
        Tap(C<Button>("bPhoto", infoCanvas), camera.GetPhoto);
        Tap(C<Button>("bGallery", infoCanvas), camera.GetFromGallery);
        C<Text>("tError", infoCanvas);
        Tap(C<Button>("bAddInterview", infoCanvas), uiInfo.AddInterview);
        // InfoCanvas and InterviewCanvas both get an "interviewedPref" template, so paths to them
        // must start at the canvas.
        InterviewedPref(O("contentPanelInterviewed", infoCanvas));
        RemovePanel removeInterview = RemovePanel(infoCanvas);
        Tap(C<Button>("bYes", removeInterview.gameObject), removeInterview.RemoveInterview);
        Tap(C<Button>("bNo", removeInterview.gameObject), removeInterview.No);
        GameObject editPanel = O("addInterviewedPanel", infoCanvas, false);
        EditInterviewedPref edit = C<EditInterviewedPref>(editPanel);
        // Must come before the bPhoto and bGallery taps, which bind to the object in edit.ctwo at
        // the time they are made.
        edit.ctwo = C<INFO_CDE_CameraTwo>(editPanel);
        C<InputField>("ifInitials", editPanel);
        C<InputField>("ifAlias", editPanel);
        C<InputField>("ifEmail", editPanel);
        Group(editPanel, C<Toggle>("tGenderMale", editPanel), C<Toggle>("tGenderFemale", editPanel));
        Dropdown rol = C<Dropdown>("sRol", editPanel);
        C<DropdownInfo>(rol.gameObject).dropdown = rol;
        // Any change of the role drop-down calls CheckRol and drops the new value.
        rol.onValueChanged.AddListener(value => edit.CheckRol());
        Tap(C<Button>("bBack", editPanel), uiInfo.CloseInterviewerPanel);
        Tap(C<Button>("bPhoto", editPanel), edit.ctwo.GetPhoto);
        Tap(C<Button>("bGallery", editPanel), edit.ctwo.GetFromGallery);
        C<Text>("tError", editPanel);
        Tap(C<Button>("bSave", editPanel), edit.GetUiData);

        GameObject interviewCanvas = O("InterviewCanvas", mainCanvas, false);
        E0_UI_Interviews uiInterviews = C<E0_UI_Interviews>(interviewCanvas);
        Labelled(C<Text>("t", interviewCanvas), "ENTREVISTAS");
        C<Text>("debugText", interviewCanvas);
        InterviewedPref(O("contentPanelInterviewed", interviewCanvas));
        GameObject interviewUI = O("interviewUI", interviewCanvas, false);
        C<InterviewWebPref>(interviewUI);
        C<Text>("tName", interviewUI);
        C<Text>("tDate", interviewUI);
        O("WebPanel", interviewUI);
        Tap(C<Button>("bClose", interviewUI), uiInterviews.CloseInterviewPanel);

        GameObject testCanvas = O("TestCanvas", mainCanvas, false);
        E0_UI_Test uiTest = C<E0_UI_Test>(testCanvas);
        GameObject contentPanelTests = O("contentPanelTests", testCanvas);
        // Twelve slots, Test1 to Test12, each holding a Button on itself that opens the start
        // panel with its own number.
        for (int n = 1; n <= 12; n++)
        {
            int test = n;
            GameObject slot = O("Test" + n, contentPanelTests);
            C<TestPref>(slot);
            C<Text>("tDate", slot);
            C<Text>("tDuration", slot);
            C<Toggle>("togVHelp", slot);
            C<Toggle>("togPHelp", slot);
            C<Toggle>("togDone", slot);
            Tap(C<Button>(slot), () => uiTest.EnableStartTestPanel(test));
        }
        GameObject startTestPanel = O("startTestPanel", testCanvas, false);
        C<Text>("startTestTitle", startTestPanel);
        C<Text>("descTest", startTestPanel);
        C<Button>("playButton", startTestPanel);
        Tap(C<Button>("bClose", startTestPanel), uiTest.DisableStartTestPanel);
        GameObject endTestPanel = O("endTestPanel", testCanvas, false);
        EndTestPanel end = C<EndTestPanel>(endTestPanel);
        C<Text>("endTestTitle", endTestPanel);
        C<Toggle>("togPassedTest", endTestPanel);
        C<Toggle>("togVHelp", endTestPanel);
        C<Toggle>("togPHelp", endTestPanel);
        Group(endTestPanel, C<Toggle>("togBegin1", endTestPanel), C<Toggle>("togCont1", endTestPanel));
        Group(endTestPanel, C<Toggle>("togBegin2", endTestPanel), C<Toggle>("togCont2", endTestPanel));
        Button save = C<Button>("bSave", endTestPanel);
        // Save gets two listeners, added in this order: the values are read first, then the panel
        // is closed.
        Tap(save, end.GetValues);
        Tap(save, uiTest.DisableEndTestPanel);
        Tap(C<Button>("bClose", endTestPanel), uiTest.DisableEndTestPanel);

        GameObject resultsCanvas = O("ResultsCanvas", mainCanvas, false);
        E0_UI_Results uiResults = C<E0_UI_Results>(resultsCanvas);
        GameObject tablesParent = O("tablesParent", resultsCanvas);
        // Eight inactive category objects, each with a "content" child.
        foreach (string category in new[] { "COM", "AGE", "REL", "PAP", "OCM", "OCJ", "EDU", "EMO" })
        {
            O("content", O(category, tablesParent, false));
        }
        C<Text>("tCategory", resultsCanvas);
        Tap(C<Button>("bPrev", resultsCanvas), uiResults.PrevCat);
        Tap(C<Button>("bNext", resultsCanvas), uiResults.NextCat);
        GameObject appPref = O("appPref", resultsCanvas, false);
        C<Button>(appPref);
        C<AppPref>(appPref);
        C<Text>("tName", appPref);
        C<Text>("tPriceAndCoin", appPref);
        C<Text>("tLanguages", appPref);
        C<Image>("iAppIcon", appPref);
        GameObject stars = O("starsParent", appPref);
        // Five stars, star0 to star4, all inactive.
        for (int i = 0; i < 5; i++) { C<Image>("star" + i, stars, false); }
        GameObject logos = O("logosParent", appPref);
        // One inactive logo for each platform name.
        foreach (string platform in new[] { "Windows", "Android", "Apple" }) { C<Image>(platform, logos, false); }
        GameObject appInfoPanel = O("appInfoPanel", resultsCanvas, false);
        C<AppInfoPanel>(appInfoPanel);
        foreach (string label in new[] { "tName", "tLanguages", "tDevices", "tDesc", "tAp", "tAn" }) { C<Text>(label, appInfoPanel); }
        C<Image>("iAppIcon", appInfoPanel);
        Tap(C<Button>("bClose", appInfoPanel), uiResults.CloseAppInfoPanel);
        // bResults already calls ChangeState(4). GetResData is added after it.
        Tap(topCanvas.transform.Find("bResults"), uiResults.GetResData);

        // From here on these six count as top-level for Player's paths, and taps on their contents
        // use raw positions.
        foreach (GameObject canvas in new[] { cdeCanvas, topCanvas, infoCanvas, interviewCanvas, testCanvas, resultsCanvas }) { C<Canvas>(canvas); }
        uiMain.cdeCanvas = cdeCanvas.GetComponent<Canvas>();
        uiMain.topCanvas = topCanvas.GetComponent<Canvas>();
        uiMain.infoCdeCanvas = infoCanvas.GetComponent<Canvas>();
        uiMain.interviewCdeCanvas = interviewCanvas.GetComponent<Canvas>();
        uiMain.testCdeCanvas = testCanvas.GetComponent<Canvas>();
        uiMain.resultsCdeCanvas = resultsCanvas.GetComponent<Canvas>();

        GameObject main = O("Main");
        E0_Logic_Main lm = C<E0_Logic_Main>(main);
        WSHandler ws = C<WSHandler>(main);
        C<SQLiter.LoomManager>(main);
        // Set directly to CdeCanvas's text. Main has no tError below it, so Wire would take the
        // first "tError" in the scene.
        ws.tError = cdeCanvas.transform.Find("tError").GetComponent<Text>();
        lm.uiMain = uiMain;
        lm.uiCde = uiCde;
        lm.uiInfo = uiInfo;
        lm.uiTop = uiTop;
        lm.uiResults = uiResults;
        lm.login = login;
        // One shared logic script and one shared WSHandler are handed to every UI script that has
        // the field.
        uiCde.lm = uiInfo.lm = music.lm = uiTest.lm = removeCde.lm = removeInterview.lm = lm;
        uiCde.wsHandler = uiInfo.wsHandler = uiInterviews.wsHandler = uiTest.wsHandler = uiResults.wsHandler = login.wshandler = ws;

        // This scene asks the music picker for a file path; the picker scenes ask for audio.
        C<NativeMusicPicker>("NativeMusicPicker", null).returnType = NativeMusicPicker.ReturnType.Path;
    }

    static RemovePanel RemovePanel(GameObject parent)
    {
        // An inactive panel with two texts. The caller adds the Yes and No buttons.
        RemovePanel panel = C<RemovePanel>("removePanel", parent, false);
        C<Text>("tTitle", panel.gameObject);
        C<Text>("tDesc", panel.gameObject);
        return panel;
    }

    static void InterviewedPref(GameObject parent)
    {
        // An inactive row template with a Button on the row itself and a separate remove button.
        GameObject row = O("interviewedPref", parent, false);
        C<Button>(row);
        C<InterviewedPref>(row);
        C<Text>("tName", row);
        C<Text>("tLastName", row);
        C<Text>("tRol", row);
        C<RawImage>("iInterviewedPhoto", row);
        C<Button>("bRemove", row);
    }

    /// <summary>
    /// Every test gets a Logic root with an AudioSource and an inactive returnTablet holding bBack.
    /// Test 11 returns early because its entry in scripts is null.
    /// </summary>
    static void TestScene(int n)
    {
        GameObject logic = O("Logic");
        AudioSource audio = C<AudioSource>(logic);
        GameObject returnTablet = O("returnTablet", null, false);
        Button back = C<Button>("bBack", returnTablet);
        if (n == 11)
        {
            Logic_Test11 photos = C<Logic_Test11>(logic);
            photos.aS = audio;
            audio.clip = Resources.Load<AudioClip>("bip");
            C<RawImage>("Image", null);
            Tap(back, photos.BackToMainScene);
            return;
        }
        // Indexed by test number. Index 0 and index 11 are null, and tests 4 and 5 share
        // Logic_Test45.
        Type[] scripts = { null, typeof(Logic_Test1), typeof(Logic_Test2), typeof(Logic_Test3), typeof(Logic_Test45), typeof(Logic_Test45), typeof(Logic_Test6),
            typeof(Logic_Test7), typeof(Logic_Test8), typeof(Logic_Test9), typeof(Logic_Test10), null, typeof(Logic_Test12) };
        // The generic AddComponent is called through reflection, because the type is only known at
        // run time.
        Logic_Test script = (Logic_Test)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(scripts[n]).Invoke(logic, null);
        script.aS = audio;
        // Back is called by name through Engine.Call.
        Tap(back, () => Engine.Call(script, "BackToMainScene"));
        // Only tests 2, 3 and 10 get a camera. The MainCamera tag lets Camera.main find it, which
        // Player.Press uses for taps on world objects.
        Camera cam = n == 2 || n == 3 || n == 10 ? C<Camera>("Main Camera", null) : null;
        if (cam != null) { cam.tag = "MainCamera"; }
        // The script's run-time type picks the case. A type with no case gets only the common
        // objects.
        switch (script)
        {
            case Logic_Test2 t2:
                t2.cam = cam;
                Borders(t2, "CxMin", "CxMax", "CzMin", "CzMax");
                // The ball is a root with a Rigidbody and a MoveBall that points back to the test.
                C<MoveBall>(C<Rigidbody>("Ball", null).gameObject).lt2 = t2;
                O("Block");
                break;
            case Logic_Test3 t3:
                t3.cam = cam;
                Borders(t3, "CxMin", "CxMax", "CzMin", "CzMax");
                O("Plane");
                t3.steelObj = C<Rigidbody>("Steel", null, false).gameObject;
                t3.steelObj.tag = "T3_Steel";
                // Four inactive spawn objects, Spawn0 to Spawn3, each tagged like the steel one.
                t3.spawnObjs = Enumerable.Range(0, 4).Select(i => C<Rigidbody>("Spawn" + i, null, false).gameObject).ToList();
                t3.spawnObjs.ForEach(s => s.tag = "T3_Spawned");
                break;
            case Logic_Test45 t45:
                GameObject button = O("Button");
                C<Animator>(button);
                C<Button_Test45>(button).lT45 = t45;
                break;
            case Logic_Test6 t6:
                RectTransform horizontal = C<Slider>("Horizontal", null, false).transform as RectTransform;
                RectTransform vertical = C<Slider>("Vertical", null, false).transform as RectTransform;
                GameObject cylinder = O("Cylinder", null, false);
                O("Handle", cylinder);
                // The list order is horizontal, vertical, then the cylinder.
                t6.slidersList = new List<RectTransform> { horizontal, vertical, (RectTransform)cylinder.transform };
                // Releasing either slider, or the cylinder, calls CheckSlidersState through
                // Taps.up. Pressing and dragging the cylinder go to TouchSlider3 and DragSlider3.
                Handlers(horizontal.gameObject).up.AddListener(t6.CheckSlidersState);
                Handlers(vertical.gameObject).up.AddListener(t6.CheckSlidersState);
                Handlers(cylinder).down.AddListener(t6.TouchSlider3);
                Handlers(cylinder).drag.AddListener(t6.DragSlider3);
                Handlers(cylinder).up.AddListener(t6.CheckSlidersState);
                // Background has no Button, so a click on it reaches OutTouch through Taps.click.
                Tap(O("Background").transform, t6.OutTouch);
                break;
            case Logic_Test7 t7:
                t7.scrollRect = C<ScrollRect>("ScrollRect", null);
                t7.trainPanel = (RectTransform)O("Train").transform;
                Tap(t7.trainPanel, t7.InTrainTouch);
                Tap(O("Background").transform, t7.OutTouch);
                break;
            case Logic_Test8 t8:
                GameObject volume = O("Volume");
                // Ten bars, Bar0 to Bar9, each with an "i_color" image child.
                for (int i = 0; i < 10; i++) { C<Image>("i_color", O("Bar" + i, volume)); }
                t8.parentVolImages = volume.transform;
                Tap(C<Button>("bUp", null), t8.TurnUpVol);
                Tap(C<Button>("bDown", null), t8.TurnDownVol);
                Tap(O("Background").transform, t8.OutTouch);
                break;
            case Logic_Test9 t9:
                t9.sR = C<ScrollRect>("ScrollRect", null);
                // Releasing the scroll view calls MouseUp.
                Handlers(t9.sR.gameObject).up.AddListener(t9.MouseUp);
                for (int i = 0; i < 4; i++)
                {
                    GameObject item = O("Music" + i);
                    C<Image>(item);
                    C<Image>("Image", item);
                    RectTransform rect = (RectTransform)item.transform;
                    // rect is copied for each item, so each button passes its own item.
                    Tap(C<Button>(item), () => t9.MusicInTouch(rect));
                }
                Tap(O("Inactive").transform, t9.InTouch);
                Tap(O("Background").transform, t9.OutTouch);
                break;
            case Logic_Test10 t10:
                t10.cam = cam;
                GameObject dog = O("Dog");
                t10.dogSprite = C<SpriteRenderer>(dog);
                C<Rigidbody2D>(dog);
                Dog dogScript = C<Dog>(dog);
                dogScript.lt10 = t10;
                dogScript.speed = 5;
                C<Bone>("Bone", null).lt10 = t10;
                // Each of the four walls points back to the test.
                foreach (string wall in new[] { "xBorderMin", "xBorderMax", "zBorderMin", "zBorderMax" }) { C<Wall>(wall, null).lt10 = t10; }
                break;
        }
    }

    static void Borders(Logic_Test logic, params string[] names)
    {
        // The names map in order onto these four fields, so the border objects are the new roots
        // named in that order.
        string[] fields = { "xBorderMin", "xBorderMax", "zBorderMin", "zBorderMax" };
        for (int i = 0; i < 4; i++) { logic.GetType().GetField(fields[i]).SetValue(logic, O(names[i]).transform); }
    }

    /// <summary>
    /// Both variants share the picker object, its AudioSource, the AudioName text and bPick and
    /// bPlay. Only the multiple variant adds next and previous.
    /// </summary>
    static void Picker(bool multiple)
    {
        C<NativeMusicPicker>("NativeMusicPicker", null).returnType = NativeMusicPicker.ReturnType.Audio;
        GameObject picker = O("Picker");
        AudioSource audio = C<AudioSource>(picker);
        Text name = C<Text>("AudioName", null);
        if (multiple)
        {
            PickMultiple pick = C<PickMultiple>(picker);
            pick.AudioSource = audio;
            Tap(C<Button>("bPick", null), pick.PickMultipleSongs);
            Tap(C<Button>("bPlay", null), pick.PlayPause);
            Tap(C<Button>("bNext", null), pick.Next);
            Tap(C<Button>("bPrevious", null), pick.Previous);
        }
        else
        {
            PickSingle pick = C<PickSingle>(picker);
            pick.AudioSource = audio;
            Tap(C<Button>("bPick", null), pick.PickASong);
            Tap(C<Button>("bPlay", null), pick.PlayPause);
        }
    }
}
