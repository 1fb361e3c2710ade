/*
 * Slides the door in local space toward openPosition while open is true, and back toward
 * closedPosition otherwise, at speed units per second. Other scripts open it just by setting open.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    public Vector3 closedPosition;
    public Vector3 openPosition;
    public bool open = false;
    public float speed;

    public AudioSource AS;
    public AudioClip doorSound;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (open)
        {
            // MoveTowards never overshoots, so the door lands exactly on its target and then stops
            // moving.
            if(transform.localPosition != openPosition)
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, openPosition, speed * Time.deltaTime);

        }
        else
        {
            if (transform.localPosition != closedPosition)
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, closedPosition, speed * Time.deltaTime);
        }
    }
}
