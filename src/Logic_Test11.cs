/*
 * Runs a photo test. Start opens the ImagePicker, and each picked image is shown in the RawImage,
 * counted, and followed three seconds later by another picker call. LateUpdate ends the test once
 * duration seconds have passed since Awake, plays the sound, and shows the return panel three
 * seconds after that. BackToMainScene then stores the photo count in the shared record and loads
 * E0_CDE.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ElicitIce;

public class Logic_Test11 : ImagePicker {
	protected float initTime;
	protected float duration;
	private float bipTime;

	private bool ended;
	
	public AudioSource aS;

	public GameObject returnTablet;
	public RawImage Image;
	private int totalPhotos;

	private float totalTouchTimes;
	private string orientationState;
	private float rotatedTimes;

	private Texture2D image;
	public bool useCamera;
	public bool useDefault;
	private ImagePickerData data;
	public bool bestFit = true;


	private void Awake() {
		this.initTime = Time.time;

		// The duration comes from the shared record when one exists, else it is 3 seconds.
		if (E0_Logic_Main.cEx != null) {
			this.duration = E0_Logic_Main.cEx.duration;
		} else {
			this.duration = 3;
		}
		
		this.bipTime = 3;
	}


	private void LateUpdate() {
		if (ended) {
			return;
		}

		// Once the return panel is showing, the timer stops checking.
		if (returnTablet.activeSelf) {
			return;
		}

		if (Time.time - initTime >= duration) {
			/***** change scene *****/
			aS.Play();

			Invoke ("ReturnTablet", bipTime);
			// Setting ended keeps the timer from firing twice and blocks further picker calls and
			// photo counts.
			this.ended = true;
		}
	}
	
	
	public void ReturnTablet()
	{
		returnTablet.gameObject.SetActive (true);
	}


	internal void Start () {
        this.data = new ImagePickerData ();
        this.data.loadImage = null;
        this.data.fileName = null;
        this.data.gameObject = this.gameObject.name;
        // The picker reports back through ImagePickerCallback, which the override below extends.
        this.data.callback = this.ImagePickerCallback;
		
		this.GetImage ();
	}


	public void GetImage() {
		if (ended) {
			return;
		}
        this.data.bestFit = this.bestFit;
        this.data.showCamera = this.useCamera;
        this.data.useDefault = this.useDefault;
        this.data.fileSubDir = "SmartASD";
        this.StartImagePicker(data);
	}


    public override void ImagePickerCallback(string result)
    {
        base.ImagePickerCallback(result);

        // An empty result leaves the image unchanged and schedules no further picker call, so the
        // photo loop stops there.
        if (result == string.Empty)
        {
            return;
        }
        Image.texture = data.loadImage;
		
		PhotoTaken();
		
		Invoke ("GetImage", 3);
    }


	public void BackToMainScene() {
		PlayerPrefs.SetInt("EndGame", 11);

		if (E0_Logic_Main.cEx != null) {
			// Only the photo count is reported; the first two fields are written as zero.
			E0_Logic_Main.cEx.properties = "TTS" + 0 + "|TTGA" + 0 + "|TTGB" + totalPhotos;
			E0_Logic_Main.cEx.didit = true;
			E0_Logic_Main.cEx.changed = System.DateTime.UtcNow.Subtract(new System.DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds.ToString ();
			E0_Logic_Main.cEx.updateDB();
		}

		SceneManager.LoadScene ("E0_CDE");
	}


	private void Update() {
		if (ended) {
			return;
		}
		/*********** totalTouchTimes ************/
		foreach (var touch in Input.touches) {
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				totalTouchTimes += 1;
			}
		}

		/*********** rotated ************/
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.deviceOrientation.ToString() != orientationState) {
				orientationState = Input.deviceOrientation.ToString();
				rotatedTimes += 1;
			}
		}
	}


	public void PhotoTaken() {
		if (ended) {
			return;
		}
		
		totalPhotos++;
	}

	public void ChangeUseCamera() {
		useCamera = !useCamera;
	}

	public void ChangeUseDefault() {
		useDefault = !useDefault;
	}

	public void ChangeBestFit() {
		bestFit = !bestFit;
	}
}
