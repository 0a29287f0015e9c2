using UnityEngine;

/// <summary>
/// Like CALTETIA_TV_Element, but also chooses a tile in a separate "_Mask" texture.
/// </summary>
public class CALTETIA_TV_Element_Matte : MonoBehaviour {

	public bool observeparent;
	public int selected;

	public void Set() {
		Vector2 scale = GetComponent<Renderer> ().material.GetTextureScale ("_MainTex");
		Vector2 scale_mask = GetComponent<Renderer> ().material.GetTextureScale ("_Mask");


		Vector2 of_m = new Vector2 ();
		Vector2 of = new Vector2 ();

		if (observeparent == true && transform.parent != null) {
			Renderer r = transform.parent.gameObject.GetComponent<Renderer> ();
			if (r != null) {
				// When following the parent, the mask copies the parent's column while the main
				// texture still picks its own.
				of_m.x = r.material.mainTextureOffset.x;
				of.x = scale.x * Random.Range (0, (int)(1f / scale.x));
			}
		} else if (scale.x < 1f) {
			// Mask and main texture choose their columns independently, each from its own tile
			// count.
			of_m.x = scale_mask.x * Random.Range (0, (int)(1f / scale_mask.x));
			of.x = scale.x * Random.Range (0, (int)(1f / scale.x));
		}


		if (scale.y < 1f) {
			of.y = scale.y * Random.Range (0, (int)(1f / scale.y));
		}

		// The index is counted column first, unlike CALTETIA_TV_Element, which counts row first.
		selected = (int)((of.x / scale.x) + (1f / scale.x * (of.y / scale.y)));

		GetComponent<Renderer> ().material.mainTextureOffset = of;
		GetComponent<Renderer> ().material.SetTextureOffset ("_Mask", of_m);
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

	// Update is called once per frame
	void Update () {
	
	}
}
