/*
 * Replaces the sibling Text's content with the localized value for key at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour {

	public string key;

	void Start()
	{
		Text text = GetComponent<Text>();
		text.text = LocalizationManager.instance.GetLocalizedValue(key);
	}
}
