/*
 * Slides and turns a camera-relative panel between an off pose (selfposition, rot_off) and an on
 * pose (onposition, rot_on), and sets the text of its two TextMesh lines. Show picks the target
 * state and works out both world endpoints from viewport coordinates. Update then blends position
 * and local rotation as t rises from 0 to 1, and snaps to the end pose when t reaches 1.
 */
using UnityEngine;

public class CamGUI : MonoBehaviour
{
    bool on_off;
    float t;
    public Vector3 rot_off;
    public Vector3 rot_on;
    private Vector3 v_on;
    private Vector3 v_off;
    public float rot_speed;

    public Vector3 selfposition;
    public Vector3 onposition;

    // Waking up
    void Start()
    {
        // Starting at 1 keeps Update idle until Show resets t.
        t = 1;
        // A zero selfposition leaves the panel where the scene put it. Otherwise it is placed at
        // its off pose, and its z is measured from the near clip plane.
        if (selfposition != Vector3.zero)
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(selfposition.x, selfposition.y, selfposition.z + Camera.main.nearClipPlane));
    }

    // Set text
    public TextMesh topline;
    public TextMesh bottomline;
    public void SetTop (string s) { topline.text = s; }
    public void SetBottom(string s) { bottomline.text = s; }

    public CAMGUI_OP GUItype;

    // Move to position
    public void Show (bool show) {
        // on_off starts false, so the first Show(false) does nothing. Repeated calls with the
        // current state do not restart the animation.
        if (on_off == show) return;
        on_off = show;
        t = 0;
        // Both endpoints are recomputed from the camera as it is at this call, so the move follows
        // the camera's current pose.
        v_off = Camera.main.ViewportToWorldPoint(new Vector3(selfposition.x, selfposition.y, selfposition.z + Camera.main.nearClipPlane));
        v_on = Camera.main.ViewportToWorldPoint(new Vector3(onposition.x, onposition.y, onposition.z + Camera.main.nearClipPlane));
    }
	
	// Update is called once per frame
	void Update () {
        if (t < 1) {
            // The blend lasts about 1/rot_speed seconds; for example, rot_speed 2 gives about 0.5
            // s.
            t += rot_speed * Time.deltaTime;
            if (on_off)
                transform.localEulerAngles = Vector3.Lerp(rot_off, rot_on, t);
            else
                transform.localEulerAngles = Vector3.Lerp(rot_on, rot_off, t);

            if (on_off)
                transform.position = Vector3.Lerp(v_off, v_on, t);
            else
                transform.position = Vector3.Lerp(v_on, v_off, t);

            // t usually overshoots 1 (for example 0.6 + 0.6 = 1.2), so the exact end pose is set
            // and t is clamped.
            if (t >= 1) {
                transform.localEulerAngles = on_off ? rot_on : rot_off;
                transform.position = on_off ? v_on : v_off;
                t = 1;
            }
        }
	}
}
