/*
 * Gives each child a different random tile of child 0's tiled texture and spreads the children
 * across the width of the bounding object. Start must run before Set, because Start works out the
 * grid size and creates the list that Set refills and draws from without replacement.
 * persona_non_grata then picks from the tiles that no child received.
 */
using UnityEngine;
using System.Collections.Generic;

public class CALTETIA_TV_people : MonoBehaviour {

	public GameObject bounding;
	Vector2 tile;
	List<int> personas;

	public void Set() {

		GameObject p1 = transform.GetChild (0).gameObject;
		int personas_total = (int)(tile.x * tile.y);
		int t;
		Vector2 of = new Vector2 ();
		personas.Clear ();
		for (t = 0; t < personas_total; t++)
			personas.Add (t);

		// Leaves one unit of margin on each side and splits the rest into one gap fewer than there
		// are tiles.
		float spacing = (bounding.GetComponent<Renderer> ().bounds.size.x - 2f) / (personas_total - 1);
		int c = 0;
		foreach (Transform tr in transform) {

			t = Random.Range (0, personas.Count);
			// Indices decode column first: with tile (4, 2), index 5 gives column 2, row 1 and
			// offset (0.5, 0.5).
			of.x = Mathf.Floor (personas [t] / tile.y);
			of.y = personas [t] - (of.x * tile.y);
			of.x /= tile.x;
			of.y /= tile.y;
			tr.gameObject.GetComponent<Renderer> ().material.mainTextureOffset = of;
			personas.RemoveAt (t);

			of.x = Random.Range (-spacing * 0.5f, spacing * 0.5f);
			of.y = bounding.GetComponent<Renderer> ().bounds.min.x + 1f + spacing * 2 * c * p1.transform.localScale.x;
			++c;
			tr.position = new Vector3 (of.y + of.x, tr.position.y, tr.position.z);

		}
	}

	public int persona_non_grata(GameObject go) {

		int t = personas [Random.Range (0, personas.Count)];
		Debug.Log ("r=" + t + "/ " + personas.Count);
		Vector2 of = new Vector2 ();
		of.x = Mathf.Floor (t / tile.y);
		of.y = t - (of.x * tile.y);
		of.x /= tile.x;
		of.y /= tile.y;
		go.GetComponent<Renderer> ().material.mainTextureOffset = of;

		return t;
	}

	void Start () {
		GameObject p1 = transform.GetChild (0).gameObject;
		tile = p1.GetComponent<Renderer> ().material.mainTextureScale;
		tile.x = Mathf.Round(1 / tile.x);
		tile.y = Mathf.Round(1 / tile.y);
		Debug.Log ("tile = " + tile);
		int personas_total = (int)(tile.x * tile.y);
		personas = new List<int> (personas_total);
		
	}





	
}
