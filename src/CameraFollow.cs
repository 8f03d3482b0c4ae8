using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so this component runs no per-frame logic.
/// </summary>
public class CameraFollow : MonoBehaviour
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
