/*
 * Shows the average frame rate over batches of eleven unscaled frame times.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class FpsCounter : MonoBehaviour
{
    public Text fpsLabel;

    List<float> fps = new List<float>();

    public void Awake()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update ()
    {
		fps.Add(Time.unscaledDeltaTime);

        if(fps.Count > 10)
        {
            float temp = 0;

            for (int i = 0; i < fps.Count; i++)
            {
                temp += fps[i];
            }

            // Divides the frame count by the summed seconds, so eleven frames totalling 0.22
            // seconds show 50; unscaled time keeps a changed time scale from skewing the result.
            fpsLabel.text = ((int)(fps.Count / temp)).ToString();

            fps.Clear();
        }
	}
}
