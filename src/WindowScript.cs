/*
 * Plays open and close animations on a window and tracks whether it is open.
 */
using UnityEngine;

public class WindowScript : MonoBehaviour {
	bool open=false;

	public void Open(){
		if(open){return;}
		GetComponent<Animation>().Play("WindowOpen");
		open=true;
	}
	
	public void Close(){
		if(!open){return;}
		GetComponent<Animation>().Play("WindowClose");
		open=false;
	}
	/// <summary>
	/// Unlike Open and Close, Toggle always plays an animation.
	/// </summary>
	public void Toggle(){
		open=!open;
		GetComponent<Animation>().Play(open?"WindowOpen":"WindowClose");
	}



	public bool isOpen{get{return open;}}
}
