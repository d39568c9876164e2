/*
 * A free-fly camera controller that stays off until enabled through the static SP reference. While
 * enabled, it hides and locks the cursor. The mouse turns the camera and the numeric keypad moves
 * it along its own local axes. The keypad plus and minus keys change the move speed. The useFUP
 * flag picks whether the controls run in Update or in FixedUpdate.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

    float rotationY = 0F;

    public static CameraControl SP = null;

    float speed = 30;

    bool useFUP = true;


    void Awake()
    {

        SP = this;    
        // Starting disabled means OnEnable, and with it the cursor lock, only runs once something
        // switches the component on.
        enabled = false;
    }

    void OnEnable()
    {
        Screen.showCursor = false;
        Screen.lockCursor = true;
        // Seeds the stored angle from the current pose so enabling does not snap the view.
        rotationY = transform.localEulerAngles.y;
    }

    void OnDisable()
    {
        Screen.showCursor = true;
        Screen.lockCursor = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            // Speed has no lower bound, so after six presses of minus from the default 30, speed
            // is 0. Below zero every keypad direction reverses.
            speed += 5;
        }
        if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            speed -= 5;
        }

        // With useFUP true (the default), Update only adjusts speed and FixedUpdate drives the
        // motion.
        if (useFUP)
        {
            return;
        }
        DoControls();
	}

    void FixedUpdate()
    {
        if (!useFUP)
        {
            return;
        }

        DoControls();
    }

    void DoControls()
    {
        // Yaw is read back from the transform each step, while pitch is accumulated in rotationY
        // and clamped to -90..90 so the view cannot flip past straight up or down.
        float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * 100 * Time.deltaTime;
        rotationY += Input.GetAxis("Mouse Y") * 100 * Time.deltaTime;
        rotationY = Mathf.Clamp(rotationY, -90, 90);
        transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);

        // Keys 4/6 move along x, 3/9 along y and 2/8 along z; opposite keys cancel out. With speed
        // 30 and a 0.02 s step, holding 8 moves 0.6 units per step.
        Vector3 movement = new Vector3(((Input.GetKey(KeyCode.Keypad4) ? -speed :0) + (Input.GetKey(KeyCode.Keypad6) ? speed : 0) ) * Time.deltaTime, ((Input.GetKey(KeyCode.Keypad3) ? -speed : 0) + (Input.GetKey(KeyCode.Keypad9) ? speed : 0)) * Time.deltaTime, 
                                       ((Input.GetKey(KeyCode.Keypad2) ? -speed : 0) + (Input.GetKey(KeyCode.Keypad8) ? speed : 0)) * Time.deltaTime);

        // TransformDirection turns the key vector into world space, so movement follows the
        // camera's facing.
        transform.position += transform.TransformDirection(movement);
    }
} 
