/*
 * Shows the detail panel for one app: it activates the panel, then copies the name, devices,
 * description and the two point lists from an AppsData into text fields, with the language list
 * rejoined and its empty entries dropped.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ElicitIce;
using System.Collections.Generic;

public class AppInfoPanel : MonoBehaviour
{
    public Text tName, tLanguages, tDevices;
    public Image iAppIcon;
    public Text tDesc, tAp, tAn;

    public void SetAppInfo(AppsData ad)
    {
        gameObject.SetActive(true);

        tName.text = ad.Name;
        string[] aux = ad.Languages.Split(',');
        string s = string.Empty;
        for (int i = 0; i < aux.Length; i++)
        {
            if (aux[i] != string.Empty)
            {
                s = s + aux[i] + ", ";
            }
        }
        // Drops the trailing ", " left by the loop; e.g. "es,en," splits to "es", "en" and "",
        // builds "es, en, " and ends as "es, en".
        if (s.Length > 0)
        {
            s = s.Remove(s.Length - 2);
        }
        tLanguages.text = s;
        tDevices.text = ad.Devices;
        tDesc.text = ad.Description;
        tAp.text = ad.StrongPoints;
        tAn.text = ad.WeakPoints;
    }
}
