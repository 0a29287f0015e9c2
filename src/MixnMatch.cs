/*
 * Gives the renderer a random material from materials, tinted with a random entry from colors.
 * Start calls Set once, and a later call re-rolls both.
 */
using System;
using UnityEngine;

public class MixnMatch : MonoBehaviour
{
    public void Set () {
        int mater = UnityEngine.Random.Range(0, materials.Length);
        int color = UnityEngine.Random.Range(0, colors.Length);
        Renderer r = GetComponent<Renderer>();
        r.material = materials[mater];
        r.material.color = colors[color];
    }
    public Material[] materials;
    public Color[] colors;
    // Use this for initialization
    void Start()
    {
        Set();
    }
}
