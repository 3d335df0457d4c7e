/*
 * Shows the device's system language, as the enum name, in this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TryLanguage : MonoBehaviour
{
    SystemLanguage sl;

    void Start()
    {
        sl = Application.systemLanguage;
        transform.GetComponent<Text>().text = sl.ToString();
    }

}
