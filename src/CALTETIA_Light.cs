/*
 * Drives a two-part light: Colorate tints the bulb and gives the glow the same color at a fixed
 * alpha, and Light shows the glow and starts a repeating Glow call that re-rolls its alpha every
 * two seconds, or hides it and stops that call.
 */
using UnityEngine;

public class CALTETIA_Light : MonoBehaviour
{
    public GameObject _bulb;
    public GameObject _glow;
    public static GameObject ph1;
    public void Colorate(Color col)
    {
        _bulb.GetComponent<Renderer>().material.color=col;
        col.a=0.70588235f;
        _glow.GetComponent<Renderer>().material.color=col;
    }
    public void Light(bool on_off)
    {
        _glow.GetComponent<Renderer>().enabled=on_off;
        if(on_off)
        {
            // The random first delay of 0.1 to 0.9 seconds keeps several lights from flickering in
            // the same phase.
            InvokeRepeating("Glow", Random.Range(0.1f,0.9f), 2.0f);
        }
        else
        {
            CancelInvoke("Glow");
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }
    void Glow()
    {
        Color col=_glow.GetComponent<Renderer>().material.color;
        // Only alpha changes, so the glow keeps the color set by Colorate.
        col.a=Random.Range(0.3921569f,0.7843137f);
        _glow.GetComponent<Renderer>().material.color=col;
    }
}
