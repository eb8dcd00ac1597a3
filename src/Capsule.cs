using UnityEngine;

/// <summary>
/// Has no behaviour; Mabel and Stone match the "capsule" tag instead.
/// </summary>
public class Capsule : MonoBehaviour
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
