/*
 * Marks an object with a TV_GUESS_TYPE value held in myType.
 */
using UnityEngine;

public class CALTETIA_TV_PROP : MonoBehaviour {

	public TV_GUESS_TYPE myType;
}
