using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Controller for the running game: it waits for Space, flies forward, spawns enemies and stones,
/// and tracks time, fuel and lives.
/// </summary>
public class Player2 : MonoBehaviour
{


    CharacterController cc;
    public Transform fpsCamera;
    public float speed = 10.0f;
    private float gravity = -15.0f;

    float pitch = 0.0f; // For vertical movement of the mouse

    // From Lecture / input code
    float ySpeed = 0;
    float xInput;
    float zInput;
    float xMouse;
    float yMouse;
    bool isZKeyDown;
    bool isXKeyDown;
    float yPos;

    // Additional variables

    bool running;

    public GameObject mabelPrefab;
    public GameObject stone01Prefab;
    public GameObject stone02Prefab;
    public GameObject stone03Prefab;
    public GameObject stone04Prefab;
    public GameObject stone05Prefab;


    public float reSpawnTime = 1.0f;
    public float stoneSpawnTime;
    public float timePlayed;
    public Text txtTime; // for timer UI

    public int lives = 3;

    public int fuel = 100;
    public Slider slider;
    float fuelTimer = 0;
    float fuelWaitTime = 0.5f; // determines the wait time before the next fuel item

    public Image icon1;
    public Image icon2;
    public Image icon3;

    public Image help;

    bool gameOver;
    AudioSource music;



    // Start is called before the first frame update
    void Start()
    {
        cc = GetComponent<CharacterController>();

        running = false;

        txtTime.text = timePlayed.ToString("F2"); // Initialize the timerText as it doesn't start at zero

        // Both coroutines run from the start but spawn only while running is true.
        StartCoroutine(MabelWave());
        StartCoroutine(StoneWave());

        music = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit(); // Quit game if user hits Esc key
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // After game over running is false, so this branch also fires, restarting music and
            // hiding help just before the reload below.
            if (!running)
            {
                running = true; // Start the game
                // Get rid of the Please press space text
                help.enabled = false;
                music.Play(); // start the audio track
            }
            if (gameOver)
            {
                // Reloading build index 0 resets every field, including lives, fuel and speed.
                SceneManager.LoadScene(0); // Reset the game

            }

        }


        if (running)
        {
            GetInput();
            UpdateMovement();
            UpAndDown();

            timePlayed += Time.deltaTime; // Incrememnt the timer
            txtTime.text = timePlayed.ToString("F2"); // Display the timer on the screen to 2 decimal places


            // Fuel drains only while running, so it is paused before the start and after game
            // over.
            FuelConsumption();
        }



        
        
        
    }

    void GetInput()
    {
        xInput = Input.GetAxis("Horizontal") * speed;
        zInput = Input.GetAxis("Vertical") * speed;
        xMouse = Input.GetAxis("Mouse X") * 5; // Mouse sensitivity
        yMouse = Input.GetAxis("Mouse Y") * 5; // Mouse sensitivity
    }

    // Following lines synthesised from lecture code
    void UpdateMovement()
    {
        
        
        transform.Rotate(0, xMouse, 0); // Horizontal movement of the mouse
        // Setting position directly skips the CharacterController's collision handling; only the Z
        // and X moves go through cc.Move.
        transform.position = transform.position + speed * Time.deltaTime * transform.forward;
    }


    // Original lecture movement - not enabled in this game
    void UpdateMovement_OLD()
    {
        Vector3 vel = new Vector3(xInput, 0, zInput);
        vel = Vector3.ClampMagnitude(vel, speed);
        vel = transform.TransformVector(vel);

        if (cc.isGrounded)
        {
            if (Input.GetButtonDown("Jump"))
            {
               ySpeed = 5f;
            }
            else
            {
                ySpeed = gravity * Time.deltaTime;
            }

        }

        cc.Move((vel + new Vector3(0, ySpeed, 0)) * Time.deltaTime);

        transform.Rotate(0, xMouse, 0); // Horizontal movement of the mouse

        pitch -= yMouse;
        pitch = Mathf.Clamp(pitch, -45f, 45f);
        Quaternion rot = Quaternion.Euler(pitch, 0, 0); // Vertical movement of the mouse
        fpsCamera.localRotation = rot;
    }

    void UpAndDown()
    {
        isZKeyDown = Input.GetKey(KeyCode.Z);

        if (isZKeyDown)
        {
            yPos = 10f;
            Vector3 vel = new Vector3(0, yPos, 0);
            vel = transform.TransformVector(vel);
            cc.Move(vel * Time.deltaTime);
        }

        isXKeyDown = Input.GetKey(KeyCode.X);

        if (isXKeyDown)
        {
            yPos = -10f;
            Vector3 vel = new Vector3(0, yPos, 0);
            vel = transform.TransformVector(vel);
            cc.Move(vel * Time.deltaTime);
        }
    }




    IEnumerator MabelWave()
    {
        while (true)
        {
            // reSpawnTime is read on every loop, so a change takes effect at the next wait.
            yield return new WaitForSeconds(reSpawnTime);
            SpawnMabel();
        }

       
    }


    void SpawnMabel()
    {
       
        if (running)
        {
            GameObject mabelObj = Instantiate(mabelPrefab);

            // Integer ranges give x and z from -100 to 99, three units up.
            mabelObj.transform.position = new Vector3(Random.Range(-100, 100), 3, Random.Range(-100,100));
        }
       
    }

    IEnumerator StoneWave()
    {
        while (true)
        {
            // Shares reSpawnTime with MabelWave, so stones and enemies appear at the same rate.
            yield return new WaitForSeconds(reSpawnTime);
            SpawnStone();
        }
    }

    void SpawnStone()
    {
        
        if (running)
        {
            // Select the stone type at random
            int type = Random.Range(1, 6);
            GameObject stone = null; // dummy definition


            // Integer Random.Range excludes 6, so type is 1 to 5 and every case assigns stone.
            switch (type)
            {
                case 1:
                    stone = Instantiate(stone01Prefab);
                    break;
                case 2:
                    stone = Instantiate(stone02Prefab);
                    break;
                case 3:
                    stone = Instantiate(stone03Prefab);
                    break;
                case 4:
                    stone = Instantiate(stone04Prefab);
                    break;
                case 5:
                    stone = Instantiate(stone05Prefab);
                    break;
            }

            // Stones sit at 2.5 while enemies sit at 3, over the same square.
            stone.transform.position = new Vector3(Random.Range(-100, 100), 2.5f, Random.Range(-100, 100));

        }
        
    }

    /// <summary>
    /// Drains one unit each time more than 0.5 s has passed, so 100 fuel lasts a little over 50 s
    /// without pickups.
    /// </summary>
    void FuelConsumption()
    {
        fuelTimer += Time.deltaTime; // Run the timer

        // Check if at the allotted wait time
        if (fuelTimer > fuelWaitTime)
        {
            fuel--; // Use up one unit of fuel
            fuelTimer = 0; // reset the fuelTimer time for the next iteration
        }

        // Update the fuel bar in the UI
        slider.value = fuel;


        // Gameover when the fuel is empty
        if (fuel <= 0)
        {
            // GameOver clears running, so this check runs only once when fuel reaches zero.
            GameOver();
        }
    }

    public void AddFuel()
    {

        fuel = fuel + 10;

        // Caps at 100, so 95 becomes 100. Speed still rises by 0.1 even when the tank is full.
        if (fuel > 100)
        {
            fuel = 100; // Limit the fuel level to 100
        }

        // Increment the acceleration as fuel is added
        speed = speed + 0.1f; // Give a reward for collecting fuel by increasing your over-all speed

    }

    /// <summary>
    /// Hits count even when the game is not running; once lives go below zero no branch matches, so
    /// GameOver does not run again.
    /// </summary>
    public void CollideMabel() // Player has been hit by Mabel
    {
        // Decrement lives
        lives--;


        if (lives == 2) // First hit
        {
            icon1.enabled = false;
        }

        if (lives == 1) // Second hit
        {
            icon2.enabled = false;
        }
        

        if (lives == 0) // Third hit terminates the game / turn off the last lives icon in the UI
        {
            icon3.enabled = false;

            GameOver();
        }




    }

    /// <summary>
    /// Music and the spawn coroutines keep going; spawning stops only because it checks running.
    /// </summary>
    void GameOver()
    {
        // Gameover
        running = false;
        help.enabled = true; // Bring back the text in the UI to press space to reset the game
        gameOver = true;
    }

    /// <summary>
    /// Ends the game on every call, with no running check.
    /// </summary>
    public void WallHit()
    {
        GameOver();
    }


}
