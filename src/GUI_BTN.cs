using UnityEngine;

/// <summary>
/// Button on the TV guesser screen; GUI_SCR.Place sets the code that a click hands to the quiz.
/// </summary>
public class GUI_BTN : MonoBehaviour
{
    public int CODE;
}
