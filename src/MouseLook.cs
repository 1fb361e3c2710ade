/*
 * Turns the object from mouse input and locks and hides the cursor at start. MouseXAndY yaws by
 * mouse X and pitches by accumulated mouse Y, clamped to minimumY..maximumY. The other modes drive
 * just one angle. Sensitivities are static, so AdjustSensitivity changes every instance at once.
 */
using UnityEngine;
[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{
    //sets how the camera rotates
    public enum RotationAxes
    {
        MouseXAndY = 0,
        MouseX = 1,
        MouseY = 2,
    }
    public RotationAxes axes;
    //sets what the rotation limits should be
    public float minimumY;
    public float maximumY;
    public float minimumX = -180f;
    public float maximumX = 180f;
    //instatiates variables
    private float rotationY;
    private float rotationX;
    //sets the sesnitivity
    public static float sensitivityX = 5f;
    public static float sensitivityY = 5f;

    void Start()
    {
        //rigidbody shenanigans, cursor doo doo and also freezing it idk? 
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

    }

    void Update()
    {
        //sets wich rotation it should do, X, Y, or both
        if (axes == RotationAxes.MouseXAndY)
        {
            // Yaw is read back from the current angles and nudged each frame, so it is not
            // clamped.
            float base_y = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            // Pitch is negated so that a positive rotationY, from moving the mouse up, tilts
            // upward, e.g. 30 becomes an x angle of -30.
            transform.localEulerAngles = new Vector3(-rotationY, base_y, 0);
        }
        else if (axes == RotationAxes.MouseX)
        {
            rotationX += Input.GetAxis("Mouse X") * sensitivityX;
            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
        }
        else
        {
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            transform.localEulerAngles = new Vector3(-rotationY, -rotationX, 0);
        }

    }
    public void AdjustSensitivity(float newSensitivity)
    {
            sensitivityX = newSensitivity;
            sensitivityY = newSensitivity;
        
        Debug.Log("sensitivity X is " + sensitivityX);
        Debug.Log("sensitivity Y is " + sensitivityY);
    }
}
