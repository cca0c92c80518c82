/*
 * Shares a screenshot of the game through a native Android share chooser. A click plays a press
 * tween, and after 0.2 real seconds it hands PostRenderCallback to the camera helper and disables
 * the button. When that callback fires, it re-enables the button, writes the rendered image into the
 * persistent data folder and passes that path to the Java share plugin. Awake hides a fixed button
 * in the calendar canvas and removes this one when the stored BotCount is zero.
 */
using System.Collections;
using System.IO;

using DG.Tweening;

using Facebook.Unity;

using UnityEngine;
using UnityEngine.UI;

public class FacebookButton : MonoBehaviour
{
    public CameraRenderMethod CameraRenderTools;
    public Button button;
    public GameObject TweenTarget;

    public void Awake()
    {
        GameObject go = GameObject.Find("CalendarCanvas").transform.Find("Panel").transform.Find("FixSizePanel").transform.Find("Cadre").transform.Find("FBButton (1)").gameObject;
        go.SetActive(false);

        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BotCount", 0) == 0)
        {
            Destroy(gameObject);
        }
    }

    public void OnClic()
    {
        Share();
    }

    void Share()
    {
        TweenScale.AddTween(TweenTarget, Vector3.one * 0.75f, Vector3.one, 0.2f);
        StartCoroutine(ShareRoutine());
    }

    IEnumerator ShareRoutine()
    {   
        yield return new WaitForSecondsRealtime(.2f);

        // Assigning the delegate rather than calling it delays the capture until the camera helper
        // finishes a render, and the disabled button blocks a second request in the meantime.
        CameraRenderTools.OnPostRenderCallback = PostRenderCallback;
        button.interactable = false;

    }

    public void OnLogSucces(ILoginResult result)
    {  
        Debug.Log("FB Log callback: " + FB.IsLoggedIn);
        if (FB.IsLoggedIn)
        {
            CameraRenderTools.OnPostRenderCallback = PostRenderCallback;
        }
    }

    void PostRenderCallback(Texture2D snap)
    {
        button.interactable = true;

        string outputfile = @"cosmobot.png";

        string localPath = Application.persistentDataPath + Path.DirectorySeparatorChar + outputfile;

        // The camera's shot is written now, so the file is there when the plugin is given its path.
        File.WriteAllBytes(localPath, snap.EncodeToPNG());
        Debug.Log("FACEBOOK.Share: " + localPath);

        string unityPluginName = "com.pelnerix.android.plugin.ShareManager";
        AndroidJavaClass ShareManager = new AndroidJavaClass(unityPluginName);
        ShareManager.CallStatic("shareTextImageChooser", "Cosmobot", localPath, "Cosmobot go!");
    }

    void OnShareIMG(IGraphResult result)
    {
        Debug.Log("share result:  " + result.Error);
    }

    void OnShare(IShareResult result)
    {
        if (result.Cancelled)
        {
        }
    }
}
