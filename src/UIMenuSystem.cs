/*
 * Switches between animated menus, each a child object with an Animator.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIMenuSystem : MonoBehaviour {
	public EventSystem es;
	
	/// <summary>
	/// Triggers ON for the named child and OFF for the others, resetting the opposite trigger so an
	/// unused one can't fire later, and gives focus to the first Button inside the shown menu.
	/// </summary>
	public void ShowMenu(string menuname ){
		foreach(Transform T in transform){
			Animator anim=T.gameObject.GetComponent<Animator>();
			if(anim!=null){
				if(T.gameObject.name==menuname){
					anim.SetTrigger("ON");
					anim.ResetTrigger("OFF");
					es.SetSelectedGameObject(T.GetComponentInChildren<Button>().gameObject);
				}else{
					anim.SetTrigger("OFF");
					anim.ResetTrigger("ON");
				}
			}
		}
	}
	
	
}
