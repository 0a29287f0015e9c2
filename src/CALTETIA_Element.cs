using UnityEngine;

/// <summary>
/// Tag data for a guessable item; type is compared against fixed codes in CALTETIA_ItemSnap.
/// </summary>
public class CALTETIA_Element : MonoBehaviour
{
    public string type;
    public string title;
    public string id;
}
