/*
 * Edits the current case study's person (initials, alias, birth date, gender, photo), plays its
 * music and lists its interviews as prefab rows. On enable it fills the form from
 * E0_Logic_Main.cCs, and on disable it writes the form back through SaveInfo, which updates the
 * local database and asks lm to refresh the top bar. Birth dates are stored as strings of
 * milliseconds since 1970-01-01 and shown as dd/MM/yyyy. Photo and music load from local file
 * paths by coroutine, with bundled resources as fallbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class E0_UI_Info : MonoBehaviour
{
    public E0_Logic_Main lm;
    public WSHandler wsHandler;
    /// <summary>
    /// Replaced by E0_Logic_Main.cCs on each SetUiParams; every read and write in this class goes
    /// through it.
    /// </summary>
    public CaseStudy cde;
    public AudioSource aS;
    [Header("AddInterviewedPanel")]
    public GameObject addInterviewedPanel;

    [Header("InterviewedPrefab")]
    public GameObject interviewedPref;

    [Header("RemovePanel")]
    public GameObject removePanel;

    [Header("ContentPanelInterviewed")]
    public GameObject contentPanelInterviewed;

    [Header("PersonForm")]
    public InputField ifInitials;
    public InputField ifAlias;
    public InputField ifBorn;
    public RawImage iPersonPhoto;
    public Toggle tGenderMale;
    public Toggle tGenderFemale;
    public Button bPlayMusic;
    public Button bSearchMusic;
    public Text tError;

    public void OpenInterviewerPanel()
    {
        addInterviewedPanel.SetActive(true);
    }

    public void CloseInterviewerPanel()
    {
        addInterviewedPanel.SetActive(false);
    }


    public void EditInterviewed(Interview i)
    {
        OpenInterviewerPanel();
        // Passes this so the edit panel can call SaveEditedInterview when done.
        addInterviewedPanel.GetComponent<EditInterviewedPref>().SetInterviewedToEdit(i, this);
    }

    public void PlayMusic()
    {
        aS.Play();
        // Plays a three-second preview, then StopMusic runs by name.
        Invoke("StopMusic", 3f);
    }

    public void StopMusic()
    {
        aS.Stop();
    }

    public void SaveEditedInterview()
    {
        // The full rebuild that follows refreshes the edited interview's row along with everything
        // else.
        CloseInterviewerPanel();

        //Set params UI
        SetUiParams();
    }

    public void SaveInfo()
    {
        cde.person.name = ifInitials.text.Trim();
        cde.person.lastname = ifAlias.text.Trim();
        // Gender is a bool: false for male, true otherwise, including when neither toggle is on.
        if (tGenderMale.isOn)
        {
            cde.person.gender = false;
        }else
        {
            cde.person.gender = true;
        }

        //Check caracter format dd/mm/yyyy
        if(ifBorn.text.Trim() != string.Empty)
        {
            try
            {
                // For example "02/01/1970" gives one day after the epoch, stored as "86400000";
                // ParseExact needs two-digit day and month, so "2/1/1970" throws.
                cde.person.born = (System.DateTime.ParseExact(ifBorn.text.Trim(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture)
                    - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds.ToString();
            }
            catch
            {
                // On a bad date the previous born value is kept, and the save below still runs.
                tError.text = LocalizationManager.instance.GetLocalizedValue("FORMATO FECHA");
                Invoke("ResetErrorText", 3f);
            }
        }else
        {
            // An empty field stores the current time instead of leaving born empty.
            cde.person.born = (System.DateTime.Now.ToUniversalTime() - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Local)).TotalMilliseconds.ToString();
        }
       
        //Upload data
        cde.person.updateDB();
        //aquí reload del top text info
        lm.StateTop();
    }

    public void ResetErrorText()
    {
        tError.text = string.Empty;
    }

    public void AddInterview()
    {
        //add to user and show
        Interview tmpInterview = new Interview(cde);        
        // Added to the case study's list before its row exists, so a later rebuild includes it.
        cde.interviews.Add(tmpInterview);

        //add to prefab
        GameObject g = Instantiate(interviewedPref);
        g.transform.SetParent(contentPanelInterviewed.transform);
        g.transform.localScale = Vector3.one;
        g.SetActive(true);
        g.GetComponent<InterviewedPref>().SetInterviewFromInfo(tmpInterview, this);

        //Add to local
        tmpInterview.interviewed.idlocal = tmpInterview.interviewed.insertDB();
        tmpInterview.idlocal = tmpInterview.insertDB(cde.idlocal);

        // A new interview opens straight into its edit panel.
        EditInterviewed(tmpInterview);
    }

    private void OnEnable()
    {
        if (E0_Logic_Main.cCs == null) { return; }
        SetUiParams();
    }

    private void OnDisable()
    {
        //Save info
        if (E0_Logic_Main.cCs == null) { return; }
        // Saving on disable means leaving this screen keeps form edits without an explicit save.
        SaveInfo();
    }

    public void SetUiParams()
    {
        if (E0_Logic_Main.cCs == null) { return; }

        //once user changes or we load the panel
        if (cde == null || cde!=E0_Logic_Main.cCs) { cde = E0_Logic_Main.cCs; }

        //Clean UI
        CleanUI();
        
        //Get info
        SetInfoParams();

        //Get Interviews
        SetInterviewsParams();
    }

    public void SetInfoParams()
    {
        Person p = cde.person;
        ifInitials.text = p.name;
        ifAlias.text = p.lastname;
        if (p.born != string.Empty)
        {
            // Reverses SaveInfo: "86400000" becomes 02/01/1970.
            System.DateTime theTime = new System.DateTime(1970, 1, 1);
            theTime = theTime.AddMilliseconds(System.Convert.ToDouble(p.born));
            ifBorn.text = theTime.ToString("dd/MM/yyyy");
        }
        else
        {
            ifBorn.text = string.Empty;
        }
        // Only one toggle is set here; CleanUI has already turned both off.
        if (!p.gender)
        {
            tGenderMale.isOn = true;
        }else
        {
            tGenderFemale.isOn = true;
        }
        if(p.picture==string.Empty)
        {
            // With no picture path, a bundled image is picked by gender.
            if (!cde.person.gender)
            {
                //boy
                iPersonPhoto.texture = Resources.Load<Texture>("boy");
            }else
            {
                //girl
                iPersonPhoto.texture = Resources.Load<Texture>("girl");
            }
            
        }else
        {
            //retrieve image
            StartCoroutine(LoadImage());
        }

        if (cde.music == string.Empty)
        {
            // The fallback clip is loaded only when no clip is set, so an earlier clip is kept.
            if (aS.clip == null)
            {
                aS.clip = Resources.Load<AudioClip>("cancionfondo");
            }
        }else
        {
            StartCoroutine(LoadSound());
        }
    }

    IEnumerator LoadSound()
    {
        using (WWW www = new WWW("file://" + cde.music))
        {
            // Suspends the coroutine until the file read finishes or fails.
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                //Clear error text
                tError.text = LocalizationManager.instance.GetLocalizedValue("MUSICA USUARIO");
                Invoke("ResetErrorText", 3f);
                if (aS.clip == null)
                {
                    aS.clip = Resources.Load<AudioClip>("cancionfondo");
                }
            }
            else
            {
                aS.clip = www.GetAudioClip();
            }
        }
    }

    IEnumerator LoadImage()
    {
        using (WWW www = new WWW("file://" + cde.person.picture))
        {
            yield return www;

            // CleanUI cleared the texture before this started, so a failed read leaves the photo
            // blank.
            if (string.IsNullOrEmpty(www.error))
            {
                iPersonPhoto.texture = www.texture;
            }
        }
    }

    public void SetInterviewsParams()
    {
        //Instanciate prefabs
        if (cde.interviews.Count > 0)
        {
            for (int i = 0; i < cde.interviews.Count; i++)
            {
                GameObject g = Instantiate(interviewedPref);
                g.transform.SetParent(contentPanelInterviewed.transform);
                g.transform.localScale = Vector3.one;
                g.SetActive(true);
                g.GetComponent<InterviewedPref>().SetInterviewFromInfo(cde.interviews[i], this);
            }
        }
    }

    public void CleanUI()
    {
        ifInitials.text = string.Empty;
        ifAlias.text = string.Empty;
        ifBorn.text = string.Empty;
        tGenderMale.isOn = false;
        tGenderFemale.isOn = false;
        iPersonPhoto.texture = null;

        // Only active rows are destroyed, so an inactive template child is kept.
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
