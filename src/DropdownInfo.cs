/*
 * Fills the role dropdown at Awake with the localized text of each role key, in array order. Each
 * option's index then matches the role numbers that the interview screens use, from 0 for "PADRE"
 * to 9 for "PERSONA ASD".
 */
using UnityEngine;
using UnityEngine.UI;
using ElicitIce;

public class DropdownInfo : MonoBehaviour
{
    public Dropdown dropdown;
    public string[] rols = new string[] {
        "PADRE", "MADRE", "TUTOR",
        "TUTORA", "PROFESIONAL", "HERMANO",
        "HERMANA", "AMIGO", "AMIGA", "PERSONA ASD"
    };

    private void Awake()
    {
        for (int i = 0; i < rols.Length; i++)
        {
            Dropdown.OptionData sOd = new Dropdown.OptionData();
            sOd.text = LocalizationManager.instance.GetLocalizedValue(rols[i]);
            
            // Options are appended after any the dropdown already has.
            dropdown.options.Add(sOd);
        }
    }
}
