/*
 * Shows an interview's person name and creation date; the date is read as epoch milliseconds and
 * shown as dd/MM/yyyy with no local-time conversion.
 */
using ElicitIce;
using System;
using UnityEngine.UI;
using UnityEngine;

public class InterviewWebPref : MonoBehaviour
{
    public Text tName, tDate;

    public void SetInterviewData(Interview i)
    {
        tName.text = i.interviewed.name;
        tDate.text = new System.DateTime(1970, 01, 01).AddMilliseconds(Convert.ToDouble(i.creation)).ToString("dd/MM/yyyy");
    }
}
