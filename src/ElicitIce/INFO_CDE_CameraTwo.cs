/*
 * Sets up the same camera and gallery picks as the other picker component, but writes a non-empty
 * result to the interviewed record of the Interview given through SetInterview. The base callback
 * is not called.
 */
using UnityEngine;
using ElicitIce;

namespace ElicitIce{
public class INFO_CDE_CameraTwo  : ImagePicker {

	private Interview i;

	bool useCamera = false;
	bool useDefault = false;
	ImagePickerData data;

	bool bestFit = true;

	/// <summary>
	/// Must be called before a non-empty result arrives, because ImagePickerCallback reads i
	/// without a null check.
	/// </summary>
	public void SetInterview(Interview i){
		this.i = i;
	}

	/// <summary>
	/// Builds the shared request that both pick methods change in place before starting the picker.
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
		if (result == string.Empty)
			return;
		
		i.interviewed.picture = result;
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
