using UnityEngine;

public class Wall : MonoBehaviour
{

    public GameObject objectWithScript;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
      


        
    }

    void OnCollisionEnter(Collision collision) 
    {
       
        // objectWithScript must carry Player2; any collision with this wall ends the game.
        objectWithScript.GetComponent<Player2>().WallHit();
        
    } 



}
