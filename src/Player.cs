using UnityEngine;

/// <summary>
/// First-person walker: keys move it on the ground, Jump lifts it, the mouse looks around, and Z
/// and X move it up and down.
/// </summary>
public class Player : MonoBehaviour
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











    // Start is called before the first frame update
    void Start()
    {
        cc = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        GetInput();
        UpdateMovement();
        UpAndDown();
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
        Vector3 vel = new Vector3(xInput, 0, zInput);
        // Stops diagonal input from going past speed: (10, 0, 10) has length 14.1 and is cut to
        // 10.
        vel = Vector3.ClampMagnitude(vel, speed);
        vel = transform.TransformVector(vel);

        // On the floor ySpeed is set afresh; in the air gravity slows a jump and brings it down.
        if (cc.isGrounded)
        {
            if (Input.GetButtonDown("Jump"))
            {
               ySpeed = 5f;
            }
            else
            {
                // A small downward speed keeps the controller pressed to the floor, so isGrounded
                // stays true.
                ySpeed = gravity * Time.deltaTime;
            }

        }
        else
        {
            ySpeed += gravity * Time.deltaTime;
        }

        cc.Move((vel + new Vector3(0, ySpeed, 0)) * Time.deltaTime);

        transform.Rotate(0, xMouse, 0); // Horizontal movement of the mouse

        // Subtracting makes moving the mouse up tilt the view up. The clamp keeps pitch within 45
        // degrees either way.
        pitch -= yMouse;
        pitch = Mathf.Clamp(pitch, -45f, 45f);
        Quaternion rot = Quaternion.Euler(pitch, 0, 0); // Vertical movement of the mouse
        // Pitch goes on the camera only, so the body stays upright while yaw turns the body.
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

        // Z and X are read separately, so holding both cancels the vertical movement.
        isXKeyDown = Input.GetKey(KeyCode.X);

        if (isXKeyDown)
        {
            yPos = -10f;
            Vector3 vel = new Vector3(0, yPos, 0);
            vel = transform.TransformVector(vel);
            cc.Move(vel * Time.deltaTime);
        }



    }




}
