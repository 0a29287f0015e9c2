using UnityEngine;

public class FPS2 : MonoBehaviour
{
    public float updateInterval = 0.5f;
    private float accum=0; // FPS accumulated over the interval
    private int frames=0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    string fpsdisplay;
    /// <summary>
    /// Placed from the screen width at construction and never updated later.
    /// </summary>
    Rect rect = new Rect((Screen.width * 0.5f) - 70, 5, 70, 20);

    void Start()
    {
        timeleft = updateInterval;
    }

    void OnGUI()
    {
        GUI.Box(rect, fpsdisplay);
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Sums per-frame FPS scaled by timeScale. Example: 30 frames of 1/60 s at timeScale 1
        // average to 60.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            float fps = accum / frames;
            fpsdisplay = string.Format("{0:F2} FPS", fps);
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
