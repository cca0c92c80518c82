/*
 * Shows the average frame rate over batches of eleven unscaled frame times.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class FpsCounter : MonoBehaviour
{
    public Text fpsLabel;

    List<float> frameTimes = new List<float>();

    public void Awake()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update ()
    {
		frameTimes.Add(Time.unscaledDeltaTime);

        if(frameTimes.Count > 10)
        {
            float totalTime = 0;

            for (int i = 0; i < frameTimes.Count; i++)
            {
                totalTime += frameTimes[i];
            }

            // Divides the frame count by the summed seconds, so eleven frames totalling 0.22
            // seconds show 50; unscaled time keeps a changed time scale from skewing the result.
            fpsLabel.text = ((int)(frameTimes.Count / totalTime)).ToString();

            frameTimes.Clear();
        }
	}
}
