/*
 * Toggles a player slot on each click, swapping the button sprite and reporting the id and new
 * state to StateMgr.PlayerSelect; slots start off, so the first click selects.
 */
using UnityEngine;
using UnityEngine.UI;

public class CALTETIA_playericon : MonoBehaviour
{
    public Sprite ON;
    public Sprite OFF;
    public int id;
    private bool on_off;
    public void Toggle()
    {
        on_off = !on_off;
        GetComponent<Button>().image.sprite = on_off ? ON : OFF;
        StateMgr.instance.PlayerSelect(id,on_off);
    }
}
