using UnityEngine;

/// <summary>
/// Holds pulse settings; Start and Update are empty, so it does nothing yet.
/// </summary>
public class CALTETIA_StarPulse : MonoBehaviour
{
    public float speed;
    private float start_scale;
    public float end_scale;
    private float t;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
