/*
 * Drops random decoration prefabs into the area of this object's collider. Pressing T clones a
 * random prefab at double scale, tags it "xdeco" and adds a Rigidbody so physics takes over.
 * Dispose destroys every "xdeco" object.
 */
using System;
using UnityEngine;

public class Gifterator : MonoBehaviour
{
	public GameObject [] _list;
	Bounds bounds;
	public GameObject ph1;
	
	// Use this for initialization
	void Start () {
		// Bounds are cached once, so a later move of the collider does not change the spawn area.
		bounds = GetComponent<Collider>().bounds;
	}

	public Vector3 CoordinatesInBoundsXZ(Collider obj_collider)
	{
		Vector3 point = new Vector3(0, 0, 0);
		
		// x and z are chosen so the object's collider fits the span; for example, 10 wide minus 2
		// gives min.x to min.x + 8. y is below the bounds by the object's height plus 0.1.
		point.x = bounds.min.x + UnityEngine.Random.Range(0f, bounds.size.x - obj_collider.bounds.size.x);
		point.z = bounds.min.z + UnityEngine.Random.Range(0f, bounds.size.z - obj_collider.bounds.size.z);
		point.y = bounds.min.y - obj_collider.bounds.size.y - 0.1f;
		Debug.Log("spawn at " + point.ToString());
		
		return point;
	}
	
	public void Drop() {
		int idx = UnityEngine.Random.Range(0,_list.Length);
        Vector3 point = CoordinatesInBoundsXZ(_list[idx].GetComponent<Collider>());

        if (ph1 != null) Instantiate(ph1, point, Quaternion.identity);
        GameObject go = Instantiate(_list[idx], point, Quaternion.identity);

        go.transform.localScale = new Vector3(go.transform.localScale.x * 2, go.transform.localScale.y * 2, go.transform.localScale.z *2);
        go.tag = "xdeco";
        go.AddComponent<Rigidbody>();
	}

	public void Dispose() {
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("xdeco")) Destroy(go);
	}

    void Update()
	{
		if (Input.GetKeyUp(KeyCode.T)) {
			Drop();
		}
	}

}
