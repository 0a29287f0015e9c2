/*
 * Gives an object a single random rotation at start, so copies of it look different.
 */
using UnityEngine;

public class CALTETIA_variator : MonoBehaviour {
	public Vector3 axis;
	public float lowbound=0;
	public float upbound;

	// Use this for initialization
	void Start () {
		Variate();
	}
	
	public void Variate(){
		// Turns the object once about axis by an angle between lowbound and upbound.
		transform.Rotate(axis,Random.Range(lowbound,upbound));
	}
}
