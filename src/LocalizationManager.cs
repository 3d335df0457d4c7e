/*
 * Reads key and value strings for the system language from a JSON resource into a dictionary that
 * GetLocalizedValue looks up, and keeps the first instance in a static field. isReady becomes true
 * once loading ends, whether or not the file was found, so StartupManager can wait on it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LocalizationItem
{
	public string key;
	public string value;
}

[System.Serializable]
public class LocalizationData
{
	public LocalizationItem[] items;
}


public class LocalizationManager : MonoBehaviour {

	string lang = string.Empty;

	public static LocalizationManager instance;

	private Dictionary<string, string> localizedText;
	private bool isReady = false;
	private string missingTextString = "Localized text not found";

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			// The duplicate still runs the language load below, since Destroy takes effect later.
			Destroy(gameObject);
		}
		// SystemLanguage.English gives "En", so the resource is localizedText_En.
		lang = Application.systemLanguage.ToString ().Substring (0, 2);
		LoadLanguageFile( "localizedText_" + lang);
	}

	void LoadLanguageFile(string fileName){
		// Both branches load the same way, through Resources.Load.
		if (Application.isEditor) {
			TextAsset jsonFile = Resources.Load<TextAsset> (fileName);
			if (jsonFile != null) {
				string dataAsJson = jsonFile.text;
				LoadLocalizedText (dataAsJson);
			} else {
				isReady = true;
			}
		} else {
			TextAsset jsonFile = Resources.Load<TextAsset> (fileName);
			if (jsonFile != null) {
				string dataAsJson = jsonFile.text;
				LoadLocalizedText (dataAsJson);
			} else {
				isReady = true;
			}
		}
	}

	public void LoadLocalizedText(string dataAsJson)
	{
		localizedText = new Dictionary<string, string>();
		LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

		for (int i = 0; i < loadedData.items.Length; i++)
		{
			// Dictionary.Add throws on a repeated key, which ends loading before isReady is set.
			localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
		}

		isReady = true;
	}

	public string GetLocalizedValue(string key)
	{
			// An unknown key, or no file loaded, returns the fixed missing-text string.
			string result = missingTextString;
			if (localizedText != null && localizedText.ContainsKey (key)) {
				result = localizedText [key];
			}
			return result;
	}

	public bool GetIsReady()
	{
		return isReady;
	}
}
