/*
 * Moves a rigidbody player from the movement axes. A short downward raycast decides grounded or
 * airborne. On the ground it steers velocity toward the target and plays step sounds, and in the
 * air it only adds a small push each frame.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    //references and arrays
    public AudioClip[] stepSounds;
    Rigidbody RB;
    [SerializeField]
    LayerMask mask;

    Vector3 direction;


    //variables
    float speed = 50;
    public float walkSpeed = 10f;
    public float sprintSpeed = 15;
    float stepCooldown = 0.5f;

    public float inAirSpeedMultiplier = 0.02f;
    // Start is called before the first frame update
    void Start()
    {
        RB = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Speed runs before Move, so Move always sees walkSpeed or sprintSpeed.
        Speed();
        Move();
    }

    void Speed()
    {
        if (Input.GetKey(KeyCode.LeftShift))
        {
            speed = sprintSpeed;
        }
        else
        {
            speed = walkSpeed;
        }
    }

    //handles actual movement
    void Move()
    {
        // A hit within 1.01 units below, on the mask layers, counts as standing on ground.
        if (Physics.Raycast(transform.position, -transform.up, out RaycastHit hit, 1.01f, mask))
        {
            // The input vector is normalized before it is rotated, so a diagonal is no faster than
            // a straight line.
            direction = transform.rotation * new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxis("Vertical")).normalized;
            Vector3 movement = direction * speed;
            // Velocity changes by at most 1 unit per frame, so starting and stopping ease in over
            // several frames.
            RB.velocity = Vector3.MoveTowards(RB.velocity, movement, 1);

            //plays sound effects on step
            if (stepCooldown < 0 && direction != Vector3.zero)
            {
                Debug.Log("Playing Sound");
                AudioSource AS = GetComponent<AudioSource>();
                AS.clip = stepSounds[Random.Range(0, stepSounds.Length)];
                AS.PlayOneShot(AS.clip);
                // The step interval shrinks with speed: walking at 10 gives 0.12 s, sprinting at
                // 15 gives 0.08 s.
                stepCooldown = 1.2f / speed;
            }
            else
            {
                stepCooldown -= Time.deltaTime;
            }
        }
        else
        {
            //controls movement in the air
            direction = transform.rotation * new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxis("Vertical")).normalized;
            Vector3 movement = direction * speed;
            // There is no target here: each frame adds movement times 0.02, e.g. 0.2 per frame
            // while walking at 10.
            RB.velocity = RB.velocity + movement * inAirSpeedMultiplier;
        }
    }

    //debug purposes
    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log(collision.gameObject.tag);
    }
}
