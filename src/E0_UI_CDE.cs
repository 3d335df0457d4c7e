/*
 * Lists the current user's case studies as prefab rows under contentPanel and lets the user add
 * one, and switches a cloud icon between not-uploaded, uploading and uploaded looks. On enable it
 * rebuilds the rows from E0_Logic_Main.cUser, and does nothing while no user is set. Adding a case
 * study appends it to the user's list, builds its row, stores its person and then the case study
 * in the local database, and passes it to WSHandler for upload.
 */
using UnityEngine;
using UnityEngine.UI;

public class E0_UI_CDE : MonoBehaviour
{
    public E0_Logic_Main lm;
    public WSHandler wsHandler;
    /// <summary>
    /// Copy of E0_Logic_Main.cUser, refreshed by SetUiParams; while null, AddNewCaseStudy refuses
    /// to add.
    /// </summary>
    private User u;
    private CaseStudy cdeToRemove;

    [Header("RemovePanel")]
    public GameObject removePanel;

    [Header("cdePrefab")]
    public GameObject cdePrebab;

    [Header("cdeContentPanel")]
    public GameObject contentPanel;

    [Header("SettingsPanel")]
    public GameObject settingsPanel;

    [Header("Params")]
    public Text tError;

    [Header("Cloud")]
    public Image iCloud;
    public Image iArrow;

    public void DataNotUploaded()
    {
        // The animator is returned to Idle before the arrow is hidden, so it does not resume
        // mid-animation when shown again.
        iArrow.gameObject.GetComponent<Animator>().Play("Idle");
        iArrow.gameObject.SetActive(false);
        iCloud.color = Color.red;
    }

    public void DataUploading()
    {
        iArrow.gameObject.SetActive(true);
        iArrow.gameObject.GetComponent<Animator>().Play("CloudAnim");
        iCloud.color = Color.white;
    }

    public void DataUploaded()
    {
        iArrow.gameObject.GetComponent<Animator>().Play("Idle");
        iArrow.gameObject.SetActive(false);
        iCloud.color = Color.green;
    }

    public void OpenSettingsPanel()
    {
        settingsPanel.SetActive(true);
    }

    public void CloseSettingsPanel()
    {
        settingsPanel.SetActive(false);
    }

    private void OnEnable()
    {
        if (E0_Logic_Main.cUser == null) { return; }
        SetUiParams();
    }

    public void SetUiParams()
    {
        //once user changes or we load the panel
        if (u == null || u != E0_Logic_Main.cUser) { u = E0_Logic_Main.cUser; }

        //Update UI
        SetInfoParams();
    }

    public void SetInfoParams()
    {
        //clean UI, clean all the cdePref
        CleanUI();

        //Clear error text
        tError.text = string.Empty;

        // One row per case study, in list order; u must be set, which OnEnable ensures.
        for (int i = 0; i < u.caseStudies.Count; i++)
        {
            GameObject g = Instantiate(cdePrebab);
            g.transform.SetParent(contentPanel.transform);
            g.transform.localScale = Vector3.one;
            g.SetActive(true);
            // Each row gets lm so its own controls can reach the main logic.
            g.GetComponent<CdePref>().SetCaseStudy(u.caseStudies[i], lm);
        }
    }
    
    public void AddNewCaseStudy()
    {
        if (u == null)
        {
            tError.text = LocalizationManager.instance.GetLocalizedValue("DEBE INICIAR SESION");
            Invoke("ResetTextError", 2f);
        }
        else
        {
            //add to user and show
            CaseStudy tmpCaseStudy = new CaseStudy(u);
            u.caseStudies.Add(tmpCaseStudy);

            //add to prefab
            GameObject g = Instantiate(cdePrebab);
            g.transform.SetParent(contentPanel.transform);
            g.transform.localScale = Vector3.one;
            g.SetActive(true);
            g.GetComponent<CdePref>().SetCaseStudy(tmpCaseStudy, lm);
            
            //Add to local
            tmpCaseStudy.person.idlocal = tmpCaseStudy.person.insertDB();
            tmpCaseStudy.idlocal = tmpCaseStudy.insertDB();

            //Upload
            wsHandler.UploadCS(tmpCaseStudy);
        }
    }
    
    public void CleanUI()
    {
        
        foreach (Transform child in contentPanel.transform)
        {
            // Inactive children are skipped, so an inactive template kept under the panel survives
            // every rebuild.
            if (child.gameObject.activeSelf)
            {
                //Destroy
                GameObject.Destroy(child.gameObject);
            }
        }
    }

    public void ResetTextError()
    {
        tError.text = string.Empty;
    }
}
