/*
 * Fills one app entry in a results list from an AppsData: name, price with currency, a cleaned
 * language list, a star count from the score and platform logos. It then wires the entry's button
 * so a click asks E0_UI_Results to open the info panel for that app.
 */
using ElicitIce;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AppPref : MonoBehaviour
{
    public AppInfoPanel appInfoPanel;
    public Text tName, tPriceAndCoin, tLanguages;
    public GameObject starsParent, logosParent;
    public Image iAppIcon;

    public void SetApp(E0_UI_Results uiResults, AppsData ad)
    {
        tName.text = ad.Name;
        tPriceAndCoin.text = ad.Price + " " + ad.Coin;
        string[] aux = ad.Languages.Split(',');
        string s = string.Empty;
        for (int i = 0; i < aux.Length; i++)
        {
            if (aux[i] != string.Empty)
            {
                s = s + aux[i] + ", ";
            }
        }
        if (s.Length > 0)
        {
            s = s.Remove(s.Length - 2);
        }
        tLanguages.text = s;
        int n = GetScore(Convert.ToDouble(ad.Score));
        for (int i = 0; i < n; i++)
        {
            starsParent.transform.GetChild(i).gameObject.SetActive(true);
        }

        // Each known platform turns on a fixed child of logosParent: 0 for Windows, 1 for Android,
        // 2 for Apple. Matching is exact and case-sensitive, so " Android" with a leading space or
        // any other name shows no logo.
        string[] auxP = ad.Platforms.Split(',');
        for (int i = 0; i < auxP.Length; i++)
        {
            if (auxP[i] != string.Empty)
            {
                if (auxP[i] == "Windows")
                {
                    logosParent.transform.GetChild(0).gameObject.SetActive(true);
                }
                else if (auxP[i] == "Android")
                {
                    logosParent.transform.GetChild(1).gameObject.SetActive(true);
                }
                else if (auxP[i] == "Apple")
                {
                    logosParent.transform.GetChild(2).gameObject.SetActive(true);
                }
            }
        }
        GetComponent<Button>().onClick.AddListener(() => uiResults.OpenAppInfoPanel(ad));
    }

    /// <summary>
    /// Thresholds are tested from the highest down, each with a strict greater-than; e.g. 0.5 gives
    /// 5, 0.1 gives 3, 0 gives 2 (it is not above 0), -0.2 gives 1 and -0.5 gives 0.
    /// </summary>
    public int GetScore(double v)
    {
        if (v > 0.4f) { return 5; }
        if (v > 0.2f) { return 4; }
        if (v > 0f) { return 3; }
        if (v > -0.15f) { return 2; }
        if (v > -0.3f) { return 1; }
        return 0;
    }
}
