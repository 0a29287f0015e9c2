/*
 * Fades this object's material alpha in or out over about one second, in steps of 0.1 s.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Fader : MonoBehaviour
{
    // Target: object using flat MeshRenderer component

    public void Fade (bool in_out) {
        StartCoroutine(StepFade(in_out));
    }

    IEnumerator StepFade(bool inout) {
        Color col = GetComponent<Renderer>().material.color;
        float c = 0f;
        while (c < 1f) {
            col.a = inout ? c : 1 - c;
            GetComponent<Renderer>().material.color = col;
            c += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        // Adding 0.1 as a float does not land exactly on 1, so the final alpha is set to exactly 1
        // or 0.
        col.a = inout ? 1f : 0f;
        GetComponent<Renderer>().material.color = col;
    }
}
