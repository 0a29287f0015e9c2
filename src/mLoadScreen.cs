/*
 * Loads the scene at build index 1 in the background. Each frame it stores the percent done, while
 * OnGUI draws a full-screen splash chosen by screen aspect and a loading label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class mLoadScreen : MonoBehaviour
{
    public Texture scr_wide;
    public Texture scr_4x3;
    int progress;
    Rect rect;
    void Start() {
        // The rect is taken from the screen size at Start.
        rect = new Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height);
        StartCoroutine(loadLevel());
    }
    IEnumerator loadLevel () {
        AsyncOperation async = SceneManager.LoadSceneAsync(1);
        while (!async.isDone) {
            progress = (int)(async.progress * 100);
            yield return 0;
        }
        Debug.Log("Loading complete");
    }

    void OnGUI() {
        // Aspect above 1.5 uses the wide image, for example 16:9 ≈ 1.78; 4:3 ≈ 1.33 uses the other
        // one.
        if (UnityEngine.Camera.main.aspect > 1.5f)
            GUI.DrawTexture(rect, scr_wide);
        else
            GUI.DrawTexture(rect, scr_4x3);
        GUILayout.Label("Loading: "+progress+"%");
    }
}
