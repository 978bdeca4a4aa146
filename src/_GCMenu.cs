using UnityEngine;

/// <summary>
/// Holds only empty Start and Update methods, so attaching it adds no behaviour.
/// </summary>
public class _GCMenu : MonoBehaviour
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
