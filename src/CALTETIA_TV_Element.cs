/*
 * Picks a random tile of the material's tiled texture, optionally taking the column from the
 * parent's offset, and stores that tile's index in selected.
 */
using UnityEngine;

public class CALTETIA_TV_Element : MonoBehaviour {

	public bool observeparent;
	public int selected;

	public void Set() {
		Vector2 scale = GetComponent<Renderer> ().material.mainTextureScale;

		Vector2 of = new Vector2 ();

		if (observeparent == true && transform.parent != null) {
			Renderer r = transform.parent.gameObject.GetComponent<Renderer> ();
			if (r != null)
				of.x = r.material.mainTextureOffset.x;
		} else if (scale.x < 1f) {
			of.x = scale.x * Random.Range (0, (int)(1f / scale.x));
		}


		if (scale.y < 1f) {
			of.y = scale.y * Random.Range (0, (int)(1f / scale.y));
		}

		// The index counts rows first: with scale (0.25, 0.5) and offset (0.5, 0.5), column 2 and
		// row 1 give 1 + 2 * 2 = 5.
		selected = (int)((of.y / scale.y) + (1f / scale.y * (of.x / scale.x)));

		GetComponent<Renderer> ().material.mainTextureOffset = of;
	}

	public void Set(Vector2 offset) {
		GetComponent<Renderer> ().material.mainTextureOffset = offset;

	}

	public int numTiles() {
		Vector2 d = GetComponent<Renderer> ().material.GetTextureScale ("_MainTex");
		return (int)((1f/d.x) * (1f/d.y));
	}

	// Use this for initialization
	void Start () {
		selected = 0;
	
	}
	

}
