using UnityEngine;

/// <summary>
/// Sits with Santa's Animator; the animation's events call OnSackOpen and OnAniEnd.
/// </summary>
public class SantaClausEvents : MonoBehaviour
{
    public GameObject OpenSack;
    private Vector3 sack_pos;

    // Records where the open sack belongs before StepWin parks it out of sight.
    public void OnAniStart()
    {
        sack_pos = OpenSack.transform.localPosition;
    }
    public void OnSackOpen()
    {
        OpenSack.transform.localPosition = sack_pos;
        StateMgr.instance.mgr.DropGifts();
    }
    public void OnAniEnd()
    {
        StateMgr.instance.mgr.SantaExit(true);
    }
}
