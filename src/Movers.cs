/*
 * Moves its object from a start pose to an end pose, adding speed × deltaTime to t each frame, so
 * a move takes about 1/speed seconds. On arrival it sets the exact end pose and passes its name to
 * StateMgr.MoveArrived. Each Run overload sets the endpoints and resets t to 0. Awake sets t to 1
 * so nothing moves before Run.
 */
using UnityEngine;

public class Movers : MonoBehaviour
{
    Vector3 start_pos;
    Vector3 end_pos;
    Quaternion start_rot;
    Quaternion end_rot;
    float t;
    public float speed;

    private void Awake() {
        t = 1;
    }

    // Move object to coordinates (Local mode)
    public void Run (Vector3 start, Vector3 end) {
        start_pos = start;
        transform.position = start_pos;
        // This overload keeps the rotation fixed and jumps to start before moving.
        start_rot = end_rot = transform.rotation;
        end_pos = end;
        t = 0;
    }

    // Move object to coordinates (Local mode)
    public void Run(Vector3 end) {
        start_pos = transform.position;
        start_rot = end_rot = transform.rotation;
        end_pos = end;
        t = 0;
    }

    // Move object to coordinates and rotation (Local mode)
    public void Run(Vector3 end, Quaternion endrot) {
        start_pos = transform.position;
        start_rot = transform.rotation;
        end_rot = endrot;
        end_pos = end;
        t = 0;
    }

    // Move object to location (Global - Target mode)
    public void Run(Transform target) {
        // The target's pose is copied once, so later moves of the target are not followed.
        Run(target.position,target.rotation);
    }

    void Update() {
        if (t < 1) {
            // With speed 0, t never reaches 1 and the object stays at its start.
            t += Time.deltaTime * speed;
            transform.position = Vector3.Lerp(start_pos, end_pos, t);
            transform.rotation = Quaternion.Lerp(start_rot, end_rot, t);
            if (t >= 1) {
                transform.position = end_pos;
                transform.rotation = end_rot;
                StateMgr.instance.MoveArrived(name);
            }
        }
    }
}
