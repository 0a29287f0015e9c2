/*
 * Flashes a light by giving this object's material a new random colour every 2 seconds, starting
 * after a random 1–3 s delay.
 */
using UnityEngine;

public class CALTETIA_XLight : MonoBehaviour {

	// Use this for initialization
	void Start () {
		InvokeRepeating("Light",Random.Range(1f,3f),2f);
	}
	
	public void Light(){
		Color newcolor;
		// Range(0,5) yields 0–4, so case 0 falls to the default and each of the five colours is
		// equally likely.
		switch(Random.Range(0,5)){
		default:
			newcolor=Color.white;
			break;
		case 1:
			newcolor=Color.red;
			break;
		case 2:
			newcolor=Color.cyan;
			break;
		case 3:
			newcolor=Color.green;
			break;
		case 4:
			newcolor=Color.yellow;
			break;
		}
		GetComponent<Renderer>().material.SetColor("_Color",newcolor);	
	}
	
}
