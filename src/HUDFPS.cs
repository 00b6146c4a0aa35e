using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    void Start()
    {
        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds each frame's rate scaled by timeScale, and the display averages these per-frame
        // rates. A timeScale of 0 shows 0.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
			
			// Requires a GUIText on this object.
			GetComponent<GUIText>().material.color = Color.yellow;
            string format = System.String.Format(" FPS {0:F2}", fps);
            GetComponent<GUIText>().text = format;

            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
