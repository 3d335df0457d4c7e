/*
 * Writes a fixed message into the text whenever this RectTransform's dimensions change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeOrientation : MonoBehaviour {
	public Text t;

	// Use this for initialization
	void Start () {
	}

	void OnRectTransformDimensionsChange() {
		t.text = "he rotado";
	}
}
