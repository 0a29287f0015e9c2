using UnityEngine;

/// <summary>
/// Shows an integer count on a 3D TextMesh.
/// </summary>
public class CALTETIA_GuessCounter : MonoBehaviour
{
    public TextMesh _text;
    public void Set(int count)
    {
        _text.text = count.ToString();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
