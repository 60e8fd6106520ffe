/*
 * Shows a frame-rate readout: OnPreRender counts frames and elapsed time, and every half second
 * turns them into a whole-number rate that OnGUI draws.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TFFPS : MonoBehaviour
{
    private float frames;
    private float dt;
    private float deltaTime;
    private string fps = "---";
    private float updateRate = 2.0f;

    void Start () {
    }

    private IEnumerator UpdateFPS () {
        WaitForSeconds delay = new WaitForSeconds (0.5f);
        while (true) {
            yield return delay;
            fps = "FPS: " + ((int)(frames * 2.0f));
            frames = 0.0f;
        }
    }

    void OnGUI ()
    {
        var textArea = new Rect(10, 10, 200, 30);
        // One pixel offset so the black copy drawn first shows as a shadow under the white text.
        var textArea1 = new Rect(11, 11, 200, 30);
        GUI.color = Color.black;
        GUI.Label (textArea1, fps);
        GUI.color = Color.white;
        GUI.Label (textArea, fps);
    }

    private void OnPreRender () {
        ++frames;
        dt += Time.deltaTime;
        // With updateRate 2 the threshold is 0.5s; 30 frames over 0.52s gives 57.
        if (dt > 1.0f / updateRate) {
            fps = "" + (int)(frames / dt);
            frames = 0.0f;
            // Subtracting the interval rather than zeroing keeps the leftover time, here 0.02s.
            dt -= (1.0f / updateRate);
        }
    }
}
