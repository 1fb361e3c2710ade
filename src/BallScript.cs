using UnityEngine;


//Core Functionality of ball, and methods called upon from bullet
public class BallScript : MonoBehaviour
{
    //References
    public BallSpawn BS;
    public DoorScript door;
    
    //Functional Variables
    bool done;
    /// <summary>
    /// Cached in Start, so SpeedUp, SlowDown and Jump must not be called before the ball's first
    /// frame.
    /// </summary>
    Rigidbody RB;
    /// <summary>
    /// Only three sizes are used: 0.5, 1 and 2; Grow and Shrink step between them and never go past
    /// either end.
    /// </summary>
    Vector3 targetScale;

    AudioSource AS;
    public AudioClip speedClip;
    public AudioClip slowClip;
    public AudioClip growClip;
    public AudioClip shrinkClip;
    public AudioClip jumpClip;
    public AudioClip buttonClip;
    public float deathTimer = 4;

    // Start is called before the first frame update
    void Start()
    {
        RB = GetComponent<Rigidbody>();
        targetScale = new Vector3(1, 1, 1);
        AS = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Scale eases toward targetScale at 0.25 per frame, so going from 1 to 2 takes seven
        // frames, whatever the frame rate.
        SetScale();
        deathTimer -= Time.deltaTime;
        if (deathTimer <= 0)
        {
            // A ball that already pressed the finish button is never respawned or destroyed by the
            // timer.
            if (!done)
            {
                BS.Spawn();
                Destroy(gameObject);
            }
        }
    }


    //Checks for collision enter
    private void OnCollisionEnter(Collision coll)
    {
        // Once done, later hits are ignored, so a ball can press its button only once and cannot
        // die afterwards.
        if (done) return;
        if (coll.gameObject.tag == "DeathBlock") //if it is a death block
        {
            BS.Spawn();
            done = true;
            Destroy(this.gameObject);
        }
        // This is not an else branch, but the done flag set above keeps both blocks from running
        // for one ball.
        if(coll.gameObject.tag == "FinishBlock") //if it is a finish block
        {
            //interact with door
            door.open = true;
            door.AS.PlayOneShot(door.doorSound);
            done = true;
            coll.gameObject.GetComponentInChildren<Animator>().SetTrigger("Press");
            AS.PlayOneShot(buttonClip);
        }

    }

    void SetScale()
    {
        transform.localScale = Vector3.MoveTowards(transform.localScale, targetScale, 0.25f);
    }
    
    //Methods Called By Arrows
    public void SpeedUp()
    {
        // Doubling keeps the direction; a ball at rest stays at rest.
        RB.velocity = RB.velocity * 2;
        AS.PlayOneShot(speedClip);
    }
    public void SlowDown()
    {
        // Example: a speed of 10 drops to 3; the same shot twice leaves 0.9.
        RB.velocity = RB.velocity * 0.3f;
        AS.PlayOneShot(slowClip);
    }
    public void Grow()
    {
        // Exact Vector3 equality works here because targetScale only ever holds these literal
        // values.
        if(targetScale == new Vector3(1, 1, 1))
        {
            targetScale = new Vector3(2, 2, 2);
        }
        else if(targetScale == new Vector3(0.5f, 0.5f, 0.5f))
        {
            targetScale = new Vector3(1, 1, 1);
        }
        AS.PlayOneShot(growClip);
    }
    public void Shrink()
    {
        if (targetScale == new Vector3(2, 2, 2))
        {
            targetScale = new Vector3(1, 1, 1);
        }
        else if (targetScale == new Vector3(1, 1, 1))
        {
            targetScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        AS.PlayOneShot(shrinkClip);
    }
    public void Jump()
    {
        // Sets the vertical speed to 5 rather than adding it, so repeated jump shots do not stack.
        RB.velocity = new Vector3(RB.velocity.x, 5, RB.velocity.z);
        AS.PlayOneShot(jumpClip);
    }
}
