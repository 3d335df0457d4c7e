/*
 * Edit form for an interviewed person. SetInterviewedToEdit copies the person and role into the
 * fields and passes the interview to the camera helper. GetUiData writes the fields back, saves
 * the person and then the interview to the local database, uploads the interview when online, and
 * tells E0_UI_Info to save. Role 9 hides the photo and gallery buttons, and CheckRol keeps that in
 * step as the dropdown changes.
 */
using UnityEngine;
using UnityEngine.UI;
using ElicitIce;

public class EditInterviewedPref : MonoBehaviour
{
    public INFO_CDE_CameraTwo ctwo;
    private E0_UI_Info uiInfo;
    private Interview i;

    public InputField ifInitials, ifAlias, ifEmail;
    public Toggle tGenderMale, tGenderFemale;
    public Dropdown sRol;
    public Button bBack, bPhoto, bGallery;
    public Text tError;

    public void SetInterviewedToEdit(Interview i, E0_UI_Info uiInfo)
    {
        this.uiInfo = uiInfo;
        this.i = i;

        Person p = i.interviewed;
        ifInitials.text = p.name;
        ifAlias.text = p.lastname;
        ifEmail.text = p.email;

        // Only the matching toggle is switched on; the other toggle is not touched here.
        if (!p.gender)
        {
            tGenderMale.isOn = true;
        }
        else
        {
            tGenderFemale.isOn = true;
        }

        sRol.value = i.rol;

        // For role 9, InterviewedPref shows the case study's own person photo, and the photo
        // buttons are hidden here.
        if (sRol.value == 9)
        {
            bPhoto.gameObject.SetActive(false);
            bGallery.gameObject.SetActive(false);
        }

        ctwo.SetInterview(this.i);
    }

    public void GetUiData()
    {
        i.interviewed.name = ifInitials.text.Trim();
        i.interviewed.lastname = ifAlias.text.Trim();
        string s = ifEmail.text.Trim();
        if (s != string.Empty)
        {
            if(s.Length > 6 && s.Contains("@"))
            {
                i.interviewed.email = s;
            }
            else
            {
                tError.text = LocalizationManager.instance.GetLocalizedValue("EMAIL CORTO");
                Invoke("ResetTextError", 3f);
            }
        }
        else
        {
            // An empty field clears the email; a failed check above keeps the stored one.
            i.interviewed.email = s;
        }
        // gender is written from the male toggle alone: any state other than male on is stored as
        // true.
        if (tGenderMale.isOn)
        {
            i.interviewed.gender = false;
        }
        else
        {
            i.interviewed.gender = true;
        }
        i.rol = sRol.value;

        i.interviewed.updateDB();
        i.updateDB();

        //Upload interview to server
        if(WSHandler.CheckInternet())
        {
            // The upload is sent along with the current case study from E0_Logic_Main.
            uiInfo.wsHandler.UploadInterview(i, E0_Logic_Main.cCs);
        }

        uiInfo.SaveEditedInterview();

        // Buttons hidden for role 9 are shown again, so the form starts with them visible next
        // time.
        if(!bPhoto.gameObject.activeSelf)
        {
            bPhoto.gameObject.SetActive(true);
            bGallery.gameObject.SetActive(true);
        }
    }

    public void CheckRol()
    {
        if (sRol.value == 9)
        {
            bPhoto.gameObject.SetActive(false);
            bGallery.gameObject.SetActive(false);
        }else if(!bPhoto.gameObject.activeSelf)
        {
            bPhoto.gameObject.SetActive(true);
            bGallery.gameObject.SetActive(true);
        }
    }

    public void ResetTextError()
    {
        tError.text = string.Empty;
    }
}
