/*
 * After the camera renders, waits for the end of the frame and copies the whole screen into a new
 * RGB texture. It hands the texture to the registered callback and then clears that callback, so
 * each registration receives exactly one image.
 */
using UnityEngine;
using System.Collections;

public class CameraRenderMethod : MonoBehaviour
{
    public System.Action<Texture2D> OnPostRenderCallback;
    
    IEnumerator OnPostRender()
    {
        yield return new WaitForEndOfFrame();
        if(OnPostRenderCallback != null)
        {
            Debug.Log("PostRender");
            var newRenderImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            newRenderImage.ReadPixels(new Rect(0,0,Screen.width, Screen.height),0,0);
            newRenderImage.Apply();
            OnPostRenderCallback.Invoke(newRenderImage);
            OnPostRenderCallback = null;
        }
    }
}
