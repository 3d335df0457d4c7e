/*
 * One interview entry in a list, filled by either of two methods. From the info screen, a click
 * opens the interview for editing and a remove button hands it to the RemovePanel. From the
 * interviews screen, a click shows the interview with a type derived from its role. Both methods
 * set the name, last name, localized role label and photo. For role 9 the photo is the case study
 * person's picture or a boy or girl default. Any other role uses the interviewed person's picture
 * or a gallery icon.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ElicitIce;

public class InterviewedPref : MonoBehaviour
{
    /// <summary>
    /// Each Set method stores only its own screen: SetInterviewFromInfo fills uiInfo and
    /// SetInterviewFromInterviews fills uiInterviews.
    /// </summary>
    private E0_UI_Info uiInfo;
    private E0_UI_Interviews uiInterviews;

    private Interview interview;

    public Text tName, tLastName, tRol;
    public RawImage iInterviewedPhoto;
    public Button bRemove;

    public void SetInterviewFromInfo(Interview interview, E0_UI_Info uiInfo)
    {
        this.uiInfo = uiInfo;

        this.interview = interview;

        tName.text = this.interview.interviewed.name;
        tLastName.text = this.interview.interviewed.lastname;

        // For role 9 the photo comes from the case study's person on uiInfo, not from the
        // interviewed person. Any other role uses the interviewed person's picture path, or the
        // gallery icon when that path is empty.
        if (this.interview.rol != 9)
        {
            if (this.interview.interviewed.picture == string.Empty)
            {
                iInterviewedPhoto.texture = Resources.Load<Texture>("gallery");
            }
            else
            {
                StartCoroutine(LoadImage());
            }
        }
        else
        {
            if (this.uiInfo.cde.person.picture == string.Empty)
            {
                if (!this.uiInfo.cde.person.gender)
                {
                    iInterviewedPhoto.texture = Resources.Load<Texture>("boy");
                }
                else
                {
                    iInterviewedPhoto.texture = Resources.Load<Texture>("girl");
                }
            }
            else
            {
                StartCoroutine(LoadImageASD());
            }
        }

        // Clicking the entry opens the edit form for this interview. The remove button passes this
        // object to the shared RemovePanel, which destroys it once removal is confirmed.
        GetComponent<Button>().onClick.AddListener(() => this.uiInfo.EditInterviewed(this.interview));
        bRemove.onClick.AddListener(() => this.uiInfo.removePanel.GetComponent<RemovePanel>()
                .SetInterviewToRemove(interview, gameObject));

        // Roles 0 to 9 map to the same localization keys, in the same order, as the role list in
        // DropdownInfo; any other value leaves tRol unchanged.
        switch (interview.rol)
        {
            case 0:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("PADRE");
                break;
            case 1:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("MADRE");
                break;
            case 2:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("TUTOR");
                break;
            case 3:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("TUTORA");
                break;
            case 4:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("PROFESIONAL");
                break;
            case 5:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("HERMANO");
                break;
            case 6:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("HERMANA");
                break;
            case 7:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("AMIGO");
                break;
            case 8:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("AMIGA");
                break;
            case 9:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("PERSONA ASD");
                break;
        }
    }

    /// <summary>
    /// Loads the interviewed person's picture from a local path; on error the texture is left as it
    /// was.
    /// </summary>
    private IEnumerator LoadImage()
    {
        using (var www = new WWW("file://" + interview.interviewed.picture))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
            }
            else
            {
                iInterviewedPhoto.texture = www.texture;
            }
        }
    }

    /// <summary>
    /// Same as LoadImage, but reads the picture of the current case study's person, for role 9.
    /// </summary>
    private IEnumerator LoadImageASD()
    {
        using (var www = new WWW("file://" + E0_Logic_Main.cCs.person.picture))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
            }
            else
            {
                iInterviewedPhoto.texture = www.texture;
            }
        }
    }

    /// <summary>
    /// Unlike SetInterviewFromInfo, this method takes the role 9 photo from E0_Logic_Main.cCs and
    /// adds no listener to the remove button.
    /// </summary>
    public void SetInterviewFromInterviews(Interview interview, E0_UI_Interviews uiInterviews)
    {
        this.uiInterviews = uiInterviews;

        this.interview = interview;

        tName.text = this.interview.interviewed.name;
        tLastName.text = this.interview.interviewed.lastname;

        if (this.interview.rol != 9)
        {
            if (this.interview.interviewed.picture == string.Empty)
            {
                iInterviewedPhoto.texture = Resources.Load<Texture>("gallery");
            }
            else
            {
                StartCoroutine(LoadImage());
            }
        }
        else
        {
            if (E0_Logic_Main.cCs.person.picture == string.Empty)
            {
                if (!E0_Logic_Main.cCs.person.gender)
                {
                    iInterviewedPhoto.texture = Resources.Load<Texture>("boy");
                }
                else
                {
                    iInterviewedPhoto.texture = Resources.Load<Texture>("girl");
                }
            }
            else
            {
                StartCoroutine(LoadImageASD());
            }
        }

        switch (this.interview.rol)
        {
            case 0:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("PADRE");
                break;
            case 1:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("MADRE");
                break;
            case 2:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("TUTOR");
                break;
            case 3:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("TUTORA");
                break;
            case 4:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("PROFESIONAL");
                break;
            case 5:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("HERMANO");
                break;
            case 6:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("HERMANA");
                break;
            case 7:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("AMIGO");
                break;
            case 8:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("AMIGA");
                break;
            case 9:
                tRol.text = LocalizationManager.instance.GetLocalizedValue("PERSONA ASD");
                break;
        }

        // Role 4 is "professional" and role 9 is "person"; every other role from 0 to 8 is
        // "family", and a role outside 0 to 9 leaves interType empty.
        string interType = string.Empty;

        switch (this.interview.rol)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 5:
            case 6:
            case 7:
            case 8:
                interType = "family";
                break;
            case 4:
                interType = "professional";
                break;
            case 9:
                interType = "person";
                break;
        }
        
        // interType is a local value captured when the listener is added, so a later role change
        // on this interview does not alter the type passed to ShowInterview.
        GetComponent<Button>().onClick.AddListener(() => this.uiInterviews.ShowInterview(this.interview, interType));
    }
    
}
