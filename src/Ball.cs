using UnityEngine;

/// <summary>
/// Drifts forward at two units per second and logs every collision.
/// </summary>
public class Ball : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.forward * 2 * Time.deltaTime);
    }

    void OnCollisionEnter(Collision collision) 
    {
        Debug.Log("ball collide");
    } 
}
