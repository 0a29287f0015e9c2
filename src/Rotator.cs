using UnityEngine;

public class Rotator : MonoBehaviour {
	public Vector3 axis;
	public float speed;
	
	// Update is called once per frame
	void Update () {
		// speed is in degrees per second, independent of frame rate.
		transform.Rotate(axis,speed*Time.deltaTime,Space.Self);
	}
}
