/*
 * Captures the screen to a texture, writes it to a fixed file under the persistent data path, and
 * hands that file to the Android share sheet. Calls go in order: takeNow fills the texture,
 * saveAsFile writes it, and share points an intent at the written file by its path.
 */
using UnityEngine;
using System.IO;

public class Screenshot : MonoBehaviour
{
    private static Screenshot sInstance = new Screenshot();

    public static Screenshot Instance
    {
        get { return sInstance; }
    }

    private Texture2D tex;
    private bool isProcessing;

    public string getPath(bool share = false)
    {
        if (share)
        {
            return "file://" + Application.persistentDataPath + "/screentoshare.png";
        }
        else
        {
            return Application.persistentDataPath + "/screentoshare.png";
        }
    }

    public void takeNow()
    {
        tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // ReadPixels copies from the currently active render target, so this gives a full-screen
        // image only when called after the frame has been drawn.
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();
    }

    public Texture2D getTexture2D()
    {
        return tex;
    }

    public void saveAsFile()
    {
        // Any earlier screenshot is removed before the new bytes are written to the same path.
        deleteFile();
        byte[] bytes = tex.EncodeToJPG();
        File.WriteAllBytes(getPath(), bytes);        
    }

    public void deleteFile()
    {
        if (File.Exists(getPath()))
        {
            File.Delete(getPath());
        }
    }

    public bool hasSaved()
    {
        Texture2D texTest = new Texture2D(Screen.width, Screen.height);
        // Reports whether the saved bytes decode as an image; the throwaway texture is destroyed
        // afterward.
        bool imageLoaded = texTest.LoadImage(File.ReadAllBytes(getPath()));
        Object.Destroy(texTest);

        return imageLoaded;
    }

    public void share()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", getPath(true));
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "\n\nYou can get Toilet Boy here: https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE_ID \n#ToiletBoy");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Funny game - Toilet Boy");
        intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // The chooser lets the user pick a target app and is started from the running Unity
        // activity.
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share...");
        currentActivity.Call("startActivity", chooser);
    }
}
