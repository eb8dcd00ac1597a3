using UnityEngine;

/// <summary>
/// Fuel pickup: random material, spins, lasts 20 seconds and refills fuel when the capsule-tagged
/// collider enters.
/// </summary>
public class Stone : MonoBehaviour
{
    // Start is called before the first frame update

    float timeActive;
    public Material[] material;
    Renderer rend;
    GameObject player;
    float waitTime;
    float timer;
    float yRot;

    void Start()
    {
        timeActive = 0;
        rend = GetComponent<Renderer>();

        // Integer Random.Range excludes 6, so material needs six entries, indices 0 to 5.
        int i = Random.Range(0, 6);
        rend.sharedMaterial = material[i];

        waitTime = 0.05f;
        yRot = 0;
        player = GameObject.Find("Player");



    }

    // Update is called once per frame
    void Update()
    {
        //run the timer
        timeActive += Time.deltaTime;

        if (timeActive > 20)
        {
            Destroy(this.gameObject); // Destroy stone at end of time
        }

        Spin();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "capsule")
        {
            
            player.GetComponent<Player2>().AddFuel(); // Add 10 fuel to the fuel bar
            Destroy(this.gameObject); // Destroy the stone
        }
    }

    void Spin()
    {
        timer += Time.deltaTime;

        // Same stepped spin as Mabel, about 150 degrees per second at 60 fps.
        if (timer > waitTime)
        {
            yRot += 10f;
            transform.eulerAngles = new Vector3(0f, yRot, 0f);

            timer = 0;
        }
    }
}
