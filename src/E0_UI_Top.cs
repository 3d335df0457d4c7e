/*
 * Header that shows the current case study's person. On each enable it takes E0_Logic_Main.cCs,
 * blanks the name, last name and photo, then fills them again. The photo is a built-in boy or girl
 * texture when no picture path is set; otherwise it is loaded from file in a coroutine, and load
 * errors are only logged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ElicitIce;

public class E0_UI_Top : MonoBehaviour {

    private CaseStudy cde;
    public Text tName, tAlias;
    public RawImage iPhoto;

    private IEnumerator LoadImage(){
        using(var www = new WWW("file://" + cde.person.picture)){
            yield return www;
            if(!string.IsNullOrEmpty(www.error)){
                Debug.Log(www.error);
            }else{
                iPhoto.texture = www.texture;
            }
        }
    }

    void OnEnable(){
        SetUiParams();
    }

    public void SetUiParams(){
        // Either way cde ends up equal to E0_Logic_Main.cCs, so the header follows whichever case
        // study is current.
        if(cde == null || cde != E0_Logic_Main.cCs){
            cde = E0_Logic_Main.cCs;
        }
        // Clearing first means that while a file is still loading, no photo is shown rather than
        // the previous person's.
        CleanUI();
        SetInfoParams();
    }

    public void SetInfoParams(){
        tName.text = cde.person.name;
        tAlias.text = cde.person.lastname;
        if(cde.person.picture == string.Empty){
            if(!cde.person.gender){
                iPhoto.texture = Resources.Load<Texture>("boy");
            }else{
                iPhoto.texture = Resources.Load<Texture>("girl");
            }
        }else{
            StartCoroutine(LoadImage());
        }
    }

    public void CleanUI(){
        tName.text = string.Empty;
        tAlias.text = string.Empty;
        iPhoto.texture = null;
    }
}
