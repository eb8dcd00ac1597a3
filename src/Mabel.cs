using UnityEngine;

/// <summary>
/// Spinning enemy with a random material; it removes itself after five seconds or costs the player
/// a life on contact.
/// </summary>
public class Mabel : MonoBehaviour
{
    // Start is called before the first frame update
    float timeActive;
    public Material[] material;
    Renderer rend;
    float waitTime;
    float timer;
    float yRot;
    GameObject player;


    void Start()
    {
        timeActive = 0;
        rend = GetComponent<Renderer>();

        // Integer Random.Range excludes 10, so material needs ten entries, indices 0 to 9.
        int i = Random.Range(0, 10);
        rend.sharedMaterial = material[i];

        waitTime = 0.05f;
        yRot = 0;

        // Found by name, so the scene object must be called "Player" and carry Player2.
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
        //run the timer
        timeActive += Time.deltaTime;

        if (timeActive > 5)
        {
            Destroy(this.gameObject); // Destroy mabel at end of timer
        }

        Spin();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "capsule")
        {
            player.GetComponent<Player2>().CollideMabel();
            Destroy(this.gameObject);
        }
    }

    void Spin()
    {
        timer += Time.deltaTime;

        // Turns in 10 degree steps: at 60 fps the timer passes 0.05 s every fourth frame, about
        // 150 degrees per second.
        if (timer > waitTime)
        {
            yRot += 10f;
            transform.eulerAngles = new Vector3(0f,yRot,0f);
            
            timer = 0;
        }
    }
    
}
