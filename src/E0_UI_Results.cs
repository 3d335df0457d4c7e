/*
 * Shows apps returned by the server for the current case study, split into category tables under
 * tablesParent with one table visible at a time. GetResData asks WSHandler for data using the
 * dictionary's category keys. The answer arrives through SetCurrentApps, which rebuilds every
 * table and shows the current category again. NextCat and PrevCat step between categories and stop
 * at both ends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class E0_UI_Results : MonoBehaviour
{
    public WSHandler wsHandler;

    /// <summary>
    /// The outer index selects the table child of tablesParent, and the inner list holds that
    /// table's apps.
    /// </summary>
    private List<List<AppsData>> currentApps;

    [Header("AppPref")]
    public GameObject appPref;

    public GameObject tablesParent;

    [Header("AppInfoPanel")]
    public GameObject appInfoPanel;

    [Header("AppCategory")]
    public Text tCategory;
    /// <summary>
    /// The enum value is used both as a child index of tablesParent and as an index into the
    /// dictionary's values.
    /// </summary>
    private enum CatState { COM, AGE, REL, PAP, OCM, OCJ, EDU, EMO }
    private CatState catState;
    private Dictionary<int, string> catDictionary = new Dictionary<int, string>()
    {
        {653, "COMUNICADOR" },
        {654, "AGENDA" },
        {652, "RELOJES" },
        {659, "PASO A PASO" },
        {655, "OCIO (MUSICA)" },
        {656, "OCIO (JUEGOS)" },
        {657, "EDUCACION" },
        {658, "EMOCIONES" }
    };

    private void Start()
    {
        catState = CatState.COM;
    }
    //Panel
    public void OpenAppInfoPanel(AppsData ad)
    {
        appInfoPanel.SetActive(true);
        appInfoPanel.GetComponent<AppInfoPanel>().SetAppInfo(ad);
    }

    public void CloseAppInfoPanel()
    {
        appInfoPanel.SetActive(false);
    }

    public void GetResData()
    {
        // An id of -1 sends no request, so the tables keep their old contents.
        if (E0_Logic_Main.cCs.id != -1)
        {
            //has to be connected to the server
            wsHandler.GetArraysData(E0_Logic_Main.cCs.id, catDictionary.Keys.ToList());
        }
    }

    public void SetCurrentApps(List<List<AppsData>> cal)
    {
        currentApps = cal;

        //Set Params
        SetUiParams();
    }

    public void NextCat()
    {
        int tmpInt = (int)catState;
        // EMO is the last of the 8 categories; navigation stops at both ends instead of wrapping.
        if (tmpInt < (int)CatState.EMO)
        {
            tmpInt++;
        }else
        {
            return;
        }
        ViewCategory(tmpInt);
    }

    public void PrevCat()
    {
        int tmpInt = (int)catState;
        // Stops at COM (0) without wrapping, mirroring NextCat.
        if (tmpInt > 0)
        {
            tmpInt--;
        }
        else
        {
            return;
        }
        ViewCategory(tmpInt);
    }

    public void ViewCategory(int c)
    {
        //disable current category
        tablesParent.transform.GetChild((int)catState).gameObject.SetActive(false);

        //set new position
        catState = (CatState)c;

        //unabled new category
        tablesParent.transform.GetChild((int)catState).gameObject.SetActive(true);

        //set text of the category
        tCategory.text = catDictionary.Values.ElementAt(c);
    }

    public void SetUiParams()
    {
        CleanUI();

        //fill the prefabs
        for (int i = 0; i < currentApps.Count; i++)
        {
            for (int j = 0; j < currentApps[i].Count; j++)
            {
                //Create component
                GameObject g = Instantiate(appPref);
                // Rows go into the first child of table i, so currentApps may hold no more lists
                // than tablesParent has children.
                g.transform.SetParent(tablesParent.transform.GetChild(i).GetChild(0));
                g.transform.localScale = Vector3.one;
                g.SetActive(true);
                g.GetComponent<AppPref>().SetApp(this, currentApps[i][j]);
            }
        }
        // Reapplies the current category so the same table and label stay shown after a rebuild.
        ViewCategory((int)catState);
    }

    public void CleanUI()
    {
        //clean the data
        foreach (Transform table in tablesParent.transform)
        {
            // Only active rows in each table's first child are destroyed, so inactive children
            // there survive.
            foreach (Transform child in table.GetChild(0))
            {
                if (child.gameObject.activeSelf)
                {
                    //Destroy
                    GameObject.Destroy(child.gameObject);
                }
            }
        }
    }
}
