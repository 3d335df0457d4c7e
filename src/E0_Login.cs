/*
 * Runs the sign-in screen. On enable it checks for internet and locks or unlocks the inputs, the
 * two buttons and the wifi icon. The sign-up and restore actions first check the email length,
 * then call WSHandler and show a localized, colored message in tLog. Both actions rerun the
 * connection check synchronously before reading InternetCon, so the flag is current even if the
 * delayed check has not fired yet. Restore falls back to the local database when offline, and any
 * success deactivates this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class E0_Login : MonoBehaviour
{
    public InputField ifUser, ifPass;
    public Button resUserButton, addUserButton;
    public GameObject panelInternet;
    public Text tLog;
    public WSHandler wshandler;
    public Image internetIcon;

    /// <summary>
    /// Written only by CheckConnectionCode and read by the two actions right after they call it.
    /// </summary>
    private bool InternetCon;

    public void OnEnable()
    {       
        //chequar conexion a internet
        CheckConnection();
    }

    public void CheckConnection()
    {
        // Hidden until the deferred check has decided which sprite and color to show.
        internetIcon.enabled = false;
        // Invoke finds the method by its string name, so renaming CheckConnectionCode stops this
        // call without a compile error.
        Invoke("CheckConnectionCode", 0.05f);
    }

    public void CheckConnectionCode()
    {
        // Offline locks both inputs and both buttons, shows the internet panel and a red wifi-off
        // icon; online reverses each of these.
        if (!WSHandler.CheckInternet())
        {
            panelInternet.SetActive(true);
            ifUser.interactable = false;
            ifPass.interactable = false;
            InternetCon = false;
            addUserButton.interactable = false;
            resUserButton.interactable = false;
            internetIcon.enabled = true;
            internetIcon.sprite = Resources.Load<Sprite>("wifi-off");
            internetIcon.color = Color.red;

        }else
        {
            panelInternet.SetActive(false);
            ifUser.interactable = true;
            ifPass.interactable = true;
            InternetCon = true;
            addUserButton.interactable = true;
            resUserButton.interactable = true;
            internetIcon.enabled = true;
            internetIcon.sprite = Resources.Load<Sprite>("wifi");
            internetIcon.color = Color.green;
        }
    }

    public void NewUserCheck()
    {
        //make login in database
        RemoveLogText();
        // RemoveLogText has already cleared any old message, so a code outside 0–2 leaves the log
        // empty.
        CheckConnectionCode();
        // Checks the untrimmed text, so "  abcd" passes with length 6 even though only the trimmed
        // "abcd" is sent.
        if (ifUser.text.Length < 6)
        {
            tLog.color = Color.red;
            tLog.text = LocalizationManager.instance.GetLocalizedValue("EMAIL CORTO");
            Invoke("RemoveLogText", 3f);
        }
        else
        {
            if (InternetCon)
            {
                int code = wshandler.SignUpUser(ifUser.text.Trim(),ifPass.text.Trim());
                // SignUpUser codes as handled here: 0 means the user exists, 1 means added, 2
                // means a connection error.
                if (code == 0)
                {
                    tLog.color = Color.red;
                    tLog.text = LocalizationManager.instance.GetLocalizedValue("USUARIO EXISTE");
                }else if (code == 1)
                {
                    tLog.color = Color.green;
                    tLog.text = LocalizationManager.instance.GetLocalizedValue("USUARIO AÑADIDO");
                    gameObject.SetActive(false);
                }else if (code == 2)
                {
                    tLog.color = Color.red;
                    tLog.text = LocalizationManager.instance.GetLocalizedValue("ERROR CONEXION");
                }
                // Clears only messages from the online branch; the offline message below stays
                // until the next action clears it.
                Invoke("RemoveLogText", 3f);
            }
            else
            {
                tLog.color = Color.red;
                tLog.text = LocalizationManager.instance.GetLocalizedValue("NUEVO USUARIO CONEXION");

            }
        }
        
    }

    public void RestoreUserCheck()
    {
        RemoveLogText();
        CheckConnectionCode();
        if (ifUser.text.Length < 6)
        {
            tLog.color = Color.red;
            tLog.text = LocalizationManager.instance.GetLocalizedValue("EMAIL CORTO");
            Invoke("RemoveLogText", 3f);
        }
        else
        {
            if (InternetCon)
            {
                // RestoreUser uses different codes from SignUpUser: 0 is success, 1 is bad
                // credentials, and anything else counts as a connection error.
                int code = wshandler.RestoreUser(ifUser.text.Trim(), ifPass.text.Trim());
                if (code == 0)
                {
                    tLog.color = Color.green;
                    tLog.text = LocalizationManager.instance.GetLocalizedValue("REFRESCAR USUARIO OK");
                    gameObject.SetActive(false);
                }
                else if (code == 1)
                {
                    tLog.color = Color.red;
                    tLog.text = LocalizationManager.instance.GetLocalizedValue("USUARIO Y CONTRASENIA");
                }
                else
                {
                    tLog.color = Color.red;
                    tLog.text = LocalizationManager.instance.GetLocalizedValue("ERROR CONEXION");
                }
            }
            else
            {
                // Offline path: the credentials are checked against the local database only, which
                // keeps a hash of the password.
                bool result = wshandler.ReadAllFromLocalDB(ifUser.text.Trim(), User.Hash(ifUser.text.Trim(), ifPass.text.Trim()));
                if (!result)
                {
                    tLog.color = Color.red;
                    tLog.text = LocalizationManager.instance.GetLocalizedValue("USUARIO LOCAL INCORRECTO");
                }
                else
                {
                    tLog.color = Color.green;
                    tLog.text = LocalizationManager.instance.GetLocalizedValue("REFRESCAR USUARIO LOCAL OK");
                    gameObject.SetActive(false);
                }
            }
            // Unlike NewUserCheck, this clears the message after both the online and the offline
            // branch.
            Invoke("RemoveLogText", 3f);
        }
    }

    public void RemoveLogText()
    {
        tLog.text = string.Empty;
    }
    
}
