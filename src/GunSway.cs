using UnityEngine;

public class GunSway : MonoBehaviour
{
    public float movePercentage = 20;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // With movePercentage 20, a mouse delta of 5 gives a target offset of -1; the 0.01 lerp
        // closes only 1% of the gap each frame.
        transform.localPosition = Vector3.Lerp(transform.localPosition,
          new Vector3(-Input.GetAxisRaw("Mouse X") / 100 * movePercentage, -Input.GetAxisRaw("Mouse Y") / 100 * movePercentage, 0), 0.01f);
    }
}
