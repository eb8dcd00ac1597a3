/*
 * Keeps the object still until Space is pressed, then each frame turns it by horizontal mouse
 * movement and moves it forward at a steady speed; WallHit stops it until Space is pressed again.
 */
using UnityEngine;

public class GameLogic : MonoBehaviour
{

    CharacterController cc;
    public Transform fpsCamera;
    public float speed = 10.0f;
    float xInput;
    float zInput;
    float xMouse;
    float yMouse;
    public bool running;

    // Start is called before the first frame update
    void Start()
    {
        cc = GetComponent<CharacterController>();
        running = false;

    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Space))
        {
            running = true;
        }

        if (running) 
        {
            

            GetInput();
            UpdateMovement();
        }
        
    }

    void GetInput()
    {
        xInput = Input.GetAxis("Horizontal") * speed;
        zInput = Input.GetAxis("Vertical") * speed;
        // Mouse deltas are scaled by 5 and not by Time.deltaTime, so turning follows mouse travel
        // rather than frame rate.
        xMouse = Input.GetAxis("Mouse X") * 5;
        yMouse = Input.GetAxis("Mouse Y") * 5;
    }

    void UpdateMovement()
    {
        transform.Rotate(0, xMouse, 0);
        // Forward speed ignores the axis inputs: at speed 10 and 60 fps, each frame adds about
        // 0.17 units along the facing direction.
        transform.position = transform.position + (speed * Time.deltaTime * transform.forward);
    }


    public void WallHit()
    {
        if (running)
        {
            Debug.Log("Wall Hit");
            running = false;

        }
    }
}
