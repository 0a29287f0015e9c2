/*
 * Moves this object through a queue of target transforms, blending position, rotation and scale
 * from a recorded starting pose toward the first queued target. Progress t runs from 0 to 1 at
 * speed per second, and isMoving is true while t is below 1. When the queue is emptied, arrival is
 * reported to StateMgr.
 */
using System.Collections.Generic;
using UnityEngine;

public class mTransformer : MonoBehaviour
{
    //moverment speed
    public float speed = 1f;
    //move target
    List<Transform> legs;
    //origin translation attributes
    Vector3 origin_pos;
    Quaternion origin_rot;
    Vector3 origin_scale;
    //perent's move status
    public bool isMoving { get { return t < 1; } }
    //real move status
    float t;

    public void Origin()
    {
        //record curent transform
        origin_pos = transform.position;
        origin_rot = transform.rotation;
        origin_scale = transform.localScale;
    }

    public void AddLeg(Transform tm)
    {
        legs.Add(tm);
        // When idle, the new target starts a move from the current pose; during a move it just
        // waits in the queue.
        if (t >= 1f)
        {
            t = 0;
            Origin();
        }
    }

    public void AddLegs(Transform tfm)
    {
        legs.Add(tfm);
        // Iterating a Transform yields its direct children, so the parent is queued first and then
        // each child in order.
        foreach (Transform tf in tfm)
        {
            legs.Add(tf);
        }
        if (t >= 1f)
        {
            t = 0;
            Origin();
        }
    }

    /// <summary>
    /// transformer
    /// </summary>
    public void Run(Transform tm)
    {
        legs.Clear();
        legs.Add(tm);
        t = 0;
        Origin();
    }

    // Use this for initialization
    void Start()
    {
        // The list is created only here, so queuing a target before Start would fail.
        t = 1;
        legs = new List<Transform>();
        Origin();
    }

    // Update is called once per frame
    void Update()
    {
        if (t < 1f)
        {
            // With speed 2, t reaches 1 after about half a second; any overshoot is clamped by
            // Lerp.
            t += Time.deltaTime * speed;
            if (transform.position != legs[0].position)
            {
                transform.position = Vector3.Lerp(origin_pos, legs[0].position, t);
            }
            if (transform.rotation != legs[0].rotation)
            {
                transform.rotation = Quaternion.Lerp(origin_rot, legs[0].rotation, t);
            }
            if (transform.localScale != legs[0].localScale)
            {
                transform.localScale = Vector3.Lerp(origin_scale, legs[0].localScale, t);
            }
            if (t >= 1f)
            {
                // The reached pose becomes the origin of the next target.
                transform.position = legs[0].position;
                transform.rotation = legs[0].rotation;
                transform.localScale = legs[0].localScale;
                Origin();
                legs.RemoveAt(0);
                // Only the final target reports arrival; t stays at or above 1, so isMoving
                // becomes false.
                if (legs.Count > 0) t = 0;
                else
                {
                    StateMgr.instance.MoveArrived(transform.name);
                }
            }
        }
    }
}
