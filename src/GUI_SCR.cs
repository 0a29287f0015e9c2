/*
 * Builds a runtime GUI under this object from prefabs. Place clones a quad, one of two button
 * prefabs or a text plate, parents it here at a local position, and records it in elements. Clear
 * destroys every recorded element. elements is created in Start, so Place and Clear need Start to
 * have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUI_SCR : MonoBehaviour
{
    public GameObject QUAD;
    public GameObject GUIBTN;
    public GameObject GUIBTN2;
    public GameObject textPlate;
    List<GameObject> elements;
    public void Clear() {
        foreach (GameObject go in elements) {
            UnityEngine.Object.Destroy(go);
        }
        elements.Clear();
    }
    /// <summary>
    /// btntype 1 is GUIBTN and 2 is GUIBTN2; any other value gives QUAD. Only the button types
    /// receive btncode.
    /// </summary>
    public GameObject Place(Vector3 localpos, int btntype, int btncode, Material mat = null) {
        GameObject go;
        switch(btntype) {
            case 2: go = GUIBTN2; break;
            case 1: go = GUIBTN; break;
            case 0: default: go = QUAD; break;
        }
        GameObject element = UnityEngine.Object.Instantiate(go, transform.position, Quaternion.identity);
        // The parent is set before localPosition, so localpos is measured from this object.
        element.transform.parent = transform;
        element.transform.localPosition = localpos;
        if (mat != null) element.GetComponent<Renderer>().material = mat;
        if (btntype > 0) element.GetComponent<GUI_BTN>().CODE = btncode;
        elements.Add(element);
        return element;
    }
    public void Place(Vector3 localpos, string text, TextAnchor align) {
        GameObject tp = UnityEngine.Object.Instantiate(textPlate, transform.position, Quaternion.identity);
        tp.transform.parent = transform;
        tp.transform.localPosition = localpos;
        TextMesh tm = tp.GetComponent<TextMesh>();
        tm.text = text;
        tm.anchor = align;
        elements.Add(tp);
    }

    // Use this for initialization
    void Start()
    {
        elements = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
