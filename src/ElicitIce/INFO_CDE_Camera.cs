/*
 * Opens the device picker either on the camera or on the gallery, each time refreshing one shared
 * ImagePickerData built in Start. A non-empty result becomes the picture of the person on the
 * sibling E0_UI_Info, and the view is then redrawn by calling StateTop and then StateInfo on its
 * lm.
 */
using UnityEngine;
using ElicitIce;

namespace ElicitIce{
public class INFO_CDE_Camera  : ImagePicker {

	private Texture2D image;

	bool useCamera = false;
	bool useDefault = false;
	ImagePickerData data;

	bool bestFit = true;

	/// <summary>
	/// data is created here, so GetPhoto or GetFromGallery called before Start would find it null.
	/// </summary>
	void Start () {
		data = new ImagePickerData ();
		data.loadImage = null;
		data.fileName = null;
		data.gameObject = gameObject.name;
		data.callback = ImagePickerCallback;
	}

	public void GetPhoto(){
		data.bestFit = bestFit;
		data.showCamera = true;
		// Camera shots always pass true here, whatever ChangeUseDefault has set; only the gallery
		// path reads the toggled field.
		data.useDefault = true;
		data.fileSubDir = "SmartASD";
		StartImagePicker(data);
	}

	public void GetFromGallery(){
		data.bestFit = bestFit;
		data.showCamera = false;
		data.useDefault = useDefault;
		data.fileSubDir = "SmartASD";
		StartImagePicker(data);
	}
		
	public override void ImagePickerCallback (string result)
	{
		// The base callback runs before the empty check, so it also sees empty results.
		base.ImagePickerCallback (result);
		if (result == string.Empty)
			return;

		GetComponent<E0_UI_Info> ().cde.person.picture = result;
		GetComponent<E0_UI_Info> ().lm.StateTop ();
		GetComponent<E0_UI_Info> ().lm.StateInfo ();
	}

	public void ChangeUseCamera(){
		useCamera = !useCamera;
	}

	public void ChangeUseDefault(){
		useDefault = !useDefault;
	}

	public void ChangeBestFit(){
		bestFit = !bestFit;
	}

}
}
