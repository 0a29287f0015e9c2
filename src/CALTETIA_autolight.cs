using UnityEngine;

/// <summary>
/// MonoBehaviour whose Start and Update are empty.
/// </summary>
public class CALTETIA_autolight : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
