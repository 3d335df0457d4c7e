// Stand-in of the ElicitIce image picker plug-in. The camera and the gallery are the device's:
// StartImagePicker prints what it would open and keeps the request; the device's answer comes back
// as SendMessage(data.gameObject, "ImagePickerCallback", path), the player's `send`.
using System;
using System.IO;
using UnityEngine;

namespace ElicitIce
{
    public delegate void ImageResultFunc(string result);

    public class ImagePickerData
    {
        public Texture2D loadImage;
        public string fileName;
        public string gameObject;
        public string fileSubDir;
        public ImageResultFunc callback;
        public bool bestFit, showCamera, useDefault;
    }

    public class ImagePicker : MonoBehaviour
    {
        ImagePickerData request;

        public void StartImagePicker(ImagePickerData data)
        {
            request = data;
            Console.WriteLine("ImagePicker: open " + (data.showCamera ? "camera" : "gallery") + " for " + data.gameObject);
        }

        /// <summary>Loads the picked file into the request's loadImage; an empty result loads nothing.</summary>
        public virtual void ImagePickerCallback(string result)
        {
            if (request == null || string.IsNullOrEmpty(result)) { return; }
            using (WWW www = new WWW("file://" + result))
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    request.loadImage = www.texture;
                    request.fileName = Path.GetFileName(result);
                }
            }
        }
    }
}
