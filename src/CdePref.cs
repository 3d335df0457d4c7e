/*
 * Fills one case-study entry with the person's name, creation date and photo, and wires two
 * buttons. Clicking the entry makes it the current case study in E0_Logic_Main. The remove button
 * hands the case study and this object to the shared RemovePanel, which asks for confirmation.
 * With no picture path a built-in boy or girl texture is shown; otherwise the picture file is
 * loaded in a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ElicitIce;
using System;

public class CdePref : MonoBehaviour
{
    private E0_Logic_Main lm;
    private CaseStudy cde;

    public RawImage iPhoto;
    public Text personName, date;

    public Button bRemove;

    private int index;

    public void SetCaseStudy(CaseStudy cde, E0_Logic_Main lm)
    {
        this.cde = cde;
        this.lm = lm;

        Person p = this.cde.person;

        personName.text = p.name;
        // creation is epoch milliseconds held as text; e.g. "86400000" shows 02/01/1970. The date
        // is formatted without any conversion to local time.
        date.text = new System.DateTime(1970, 1, 1, 0, 0, 0).AddMilliseconds(Convert.ToDouble(cde.creation)).ToString("dd/MM/yyyy");
        GetComponent<Button>().onClick.AddListener(delegate () { SelectCaseStudy(); });
        bRemove.onClick.AddListener(delegate () { lm.uiCde.removePanel.GetComponent<RemovePanel>().SetCaseStudyToRemove
                (cde, gameObject); });
        
        if (p.picture == string.Empty)
        {
            // gender false selects the "boy" resource and true selects "girl".
            if (!p.gender)
            {
                iPhoto.texture = Resources.Load<Texture>("boy");
            }
            else
            {
                iPhoto.texture = Resources.Load<Texture>("girl");
            }
        }
        else
        {
            StartCoroutine(LoadImage());
        }
    }

    private IEnumerator LoadImage()
    {
        using (var www = new WWW("file://" + cde.person.picture))
        {
            yield return www;
            // A failed load leaves iPhoto's texture unchanged.
            if (!string.IsNullOrEmpty(www.error))
            {
            }
            else
            {
                iPhoto.texture = www.texture;
            }
        }
    }

    public void SelectCaseStudy()
    {
        lm.SetCurrentCaseStudy(cde);
    }
}
