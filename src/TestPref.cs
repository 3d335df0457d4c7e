/*
 * Shows one saved exercise in a list row: its date, duration, help toggles and done toggle.
 * ResetValues blanks all of them.
 */
using ElicitIce;
using UnityEngine;
using UnityEngine.UI;

public class TestPref : MonoBehaviour
{
    public Text tDate, tDuration;
    public Toggle togVHelp, togPHelp, togDone;

    public void SetValues(Exercise e)
    {
        // The last change date wins over creation; both are epoch milliseconds (UTC), shown as the
        // local date, and if both are empty the date text is left alone.
        if (e.changed != string.Empty)
        {
            // e.g. "0" is 01/01/1970 in UTC, which shows as 31/12/1969 in a time zone behind UTC.
            tDate.text = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(System.Convert.ToDouble(e.changed)).ToLocalTime().ToString("dd/MM/yyyy");
        }else
        if (e.creation != string.Empty)
        {
            tDate.text = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(System.Convert.ToDouble(e.creation)).ToLocalTime().ToString("dd/MM/yyyy");
        }

        tDuration.text = e.duration.ToString();

        // Help codes are read back in pairs, 1/4, 2/5 and 3/6, and each pair gives the same
        // toggles whatever begin choice was saved. Code 0 or any unknown code leaves both toggles
        // untouched, so a reused row keeps its old state unless ResetValues ran first.
        switch (e.help)
        {
            case 0:
                break;
            case 1:
            case 4:
                togPHelp.isOn = true;
                togVHelp.isOn = false;
                break;
            case 2:
            case 5:
                togVHelp.isOn = true;
                togPHelp.isOn = false;
                break;
            case 3:
            case 6:
                togVHelp.isOn = true;
                togPHelp.isOn = true;
                break;
        }

        if (e.didit)
        {
            togDone.isOn = true;
        }
        else
        {
            togDone.isOn = false;
        }
    }

    public void ResetValues()
    {
        tDate.text = string.Empty;
        tDuration.text = string.Empty;
        togPHelp.isOn = false;
        togVHelp.isOn = false;
        togDone.isOn = false;
    }
}
