/*
 * Shows an Android toast from Unity by calling the Java Toast API through JNI. The toast is built
 * and shown inside runOnUiThread on the current activity, because Android widgets must be created
 * on the UI thread.
 */
using UnityEngine;
public class SimpleToast
{

    public enum ToastLength : int
    {
        LENGTH_SHORT,
        LENGTH_LONG
    }

    public static void MakeToast(string text, ToastLength toastLength)
    {
        // A null text returns before any Java call is made.
        if (text == null) return;
        // The chosen name selects the Toast static field of the same name.
        string _toastLength = (toastLength == ToastLength.LENGTH_LONG) ? "LENGTH_LONG" : "LENGTH_SHORT";
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

        unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            AndroidJavaObject toast = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity, new AndroidJavaObject("java.lang.String", text), toastClass.GetStatic<int>(_toastLength));
            toast.Call("show");
        }));
    }
}
