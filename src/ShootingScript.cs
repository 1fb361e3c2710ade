/*
 * Player weapon. It picks one of five ball effects with number keys or the scroll wheel. It fires
 * a raycast along the camera's view and calls the matching BallScript method on the ball hit, then
 * launches three Halo projectiles that home on that ball. Update runs mode selection, then the
 * shot, then the dial and icon visuals, then halo spawning. So a mode chosen and a shot fired in
 * the same frame use the new mode, and the first halo can spawn that frame. The dial angle and
 * icon highlights are derived from currentShootMode.
 */
using UnityEngine;

public class ShootingScript : MonoBehaviour
{
    //references and layermask

    public LayerMask mask;
    public Camera playerCamera;
    public Camera gunCamera;

    public GameObject dial;
    public GameObject Halo;
    public GameObject HaloSpawn;
    /// <summary>
    /// This is the ball hit by the latest shot and the target for its halos. ShootHalos clears it
    /// once every halo is out.
    /// </summary>
    GameObject LastBallHit;

    public AudioClip shootSound;

    /// <summary>
    /// Shoot sets this to 3 and ShootHalos counts it down, one per spawned halo.
    /// </summary>
    int halosLeft;

    /// <summary>
    /// Dial angles sit 72 degrees apart (360 / 5 modes): 324, 36, 108, 180 and 252 for SpeedUp
    /// through Jump. 324 matches the default mode.
    /// </summary>
    float dialTargetRotation = 324;

    public SpriteRenderer[] icons;


    /// <summary>
    /// Counts down every frame, below zero freely, until a shot resets it to 1.
    /// </summary>
    float cooldown = 0;

    float haloCooldown;

    public enum ShootMode { SpeedUp, SlowDown, Grow, Shrink, Jump}
    //Shootmode to use
    public ShootMode currentShootMode = ShootMode.SpeedUp;
    // Start is called before the first frame update
    void Start()
    {
        gunCamera.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        ModeSelect();
        Shoot();
        MoveDial();
        SetIconColours();
        ShootHalos();
    }
    //modeselect, direct keybinds and scrollwheel
    void ModeSelect()
    {
        if (Input.GetKeyDown("1"))
        {
            currentShootMode = ShootMode.SpeedUp;
            dialTargetRotation = 324;
            Debug.Log("Now Using Speed Up");
        }
        if (Input.GetKeyDown("2"))
        {
            currentShootMode = ShootMode.SlowDown;
            dialTargetRotation = 36;
            Debug.Log("Now Using Slow Down");
        }
        if (Input.GetKeyDown("3"))
        {
            currentShootMode = ShootMode.Grow;
            dialTargetRotation = 108;
            Debug.Log("Now Using Grow");
        }
        if (Input.GetKeyDown("4"))
        {
            currentShootMode = ShootMode.Shrink;
            dialTargetRotation = 180;
            Debug.Log("Now Using Shrink");
        }
        if (Input.GetKeyDown("5"))
        {
            currentShootMode = ShootMode.Jump;
            dialTargetRotation = 252;
            Debug.Log("Now Using Jump");
        }
        // Scrolling down steps forward through the enum order and wraps from Jump to SpeedUp.
        // Scrolling up steps backward. This runs after the key checks, so a key and a scroll in
        // one frame end one step from the keyed mode.
        if (Input.GetAxisRaw("Mouse ScrollWheel") < 0)
        {
            switch (currentShootMode)
            {
                case ShootMode.SpeedUp:
                    currentShootMode = ShootMode.SlowDown;
                    dialTargetRotation = 36;
                    break;

                case ShootMode.SlowDown:
                    currentShootMode = ShootMode.Grow;
                    dialTargetRotation = 108;
                    break;

                case ShootMode.Grow:
                    currentShootMode = ShootMode.Shrink;
                    dialTargetRotation = 180;
                    break;

                case ShootMode.Shrink:
                    currentShootMode = ShootMode.Jump;
                    dialTargetRotation = 252;
                    break;

                case ShootMode.Jump:
                    currentShootMode = ShootMode.SpeedUp;
                    dialTargetRotation = 324;
                    break;
            }
        }
        if (Input.GetAxisRaw("Mouse ScrollWheel") > 0)
        {
            switch (currentShootMode)
            {
                case ShootMode.SpeedUp:
                    currentShootMode = ShootMode.Jump;
                    dialTargetRotation = 252;
                    break;

                case ShootMode.SlowDown:
                    currentShootMode = ShootMode.SpeedUp;
                    dialTargetRotation = 324;
                    break;

                case ShootMode.Grow:
                    currentShootMode = ShootMode.SlowDown;
                    dialTargetRotation = 36;
                    break;

                case ShootMode.Shrink:
                    currentShootMode = ShootMode.Grow;
                    dialTargetRotation = 108;
                    break;

                case ShootMode.Jump:
                    currentShootMode = ShootMode.Shrink;
                    dialTargetRotation = 180;
                    break;
            }
        }
    }

    //moves the weird modedial thing to correct mode
    void MoveDial()
    {
        //check if it has to be moved
        if (dial.transform.localEulerAngles.z != dialTargetRotation)
        {
            //logs where it = is now
            float currentRotation = dial.transform.localEulerAngles.z;
            //changes how the angle is calculated (dunno, it says to correct for wrap-around)
            float targetRotationCorrected = dialTargetRotation + 20;
            //lerps it to target angle
            float rotation = Mathf.LerpAngle(currentRotation, targetRotationCorrected, 0.3f);
            // LerpAngle takes the shorter way round across 0/360 and closes 30% of the gap each
            // frame. The dial settles at dialTargetRotation + 20, e.g. 344 for SpeedUp or 56 for
            // SlowDown.
            dial.transform.localEulerAngles = new Vector3(0, 0, rotation);
        }
    }

    //visually changes icons to show selected mode
    void SetIconColours()
    {
        //reset
        foreach (SpriteRenderer renderer in icons)
        {
            // Every icon is blackened, then only the selected one is turned white. icons needs at
            // least five entries in enum order, or the indexing below throws.
            renderer.color = Color.black;
        }
        //do current correct
        switch (currentShootMode)
        {
            case ShootMode.SpeedUp:
                icons[0].color = Color.white;
                break;

            case ShootMode.SlowDown:
                icons[1].color = Color.white;
                break;

            case ShootMode.Grow:
                icons[2].color = Color.white;
                break;

            case ShootMode.Shrink:
                icons[3].color = Color.white;
                break;

            case ShootMode.Jump:
                icons[4].color = Color.white;
                break;
        }
    }

    void Shoot()
    {
        cooldown -= Time.deltaTime;
        // GetButtonDown fires once per press, and the cooldown of 1 allows at most one shot per
        // second.
        if (Input.GetButtonDown("Fire1") && cooldown <= 0)
        {
            // Every shot queues three halos, hit or miss.
            halosLeft = 3;
            cooldown = 1;
            RaycastHit hit;
            AudioSource AS = GetComponent<AudioSource>();
            AS.PlayOneShot(shootSound);
            //if it hits a ball
            if (Physics.Raycast(transform.position, playerCamera.transform.forward, out hit, 100f, mask))
            {
                // Assumes every object on the mask layers carries a BallScript. The ray starts at
                // this object but follows the player camera's forward, up to 100 units.
                BallScript currentBall = hit.transform.gameObject.GetComponent<BallScript>();
                LastBallHit = hit.transform.gameObject;
                switch (currentShootMode)
                {
                    //check which mode is selected then call the method on the ball
                    case ShootMode.SpeedUp:
                        currentBall.SpeedUp();
                        break;

                    case ShootMode.SlowDown:
                        currentBall.SlowDown();
                        break;

                    case ShootMode.Grow:
                        currentBall.Grow();
                        break;

                    case ShootMode.Shrink:
                        currentBall.Shrink();
                        break;

                    case ShootMode.Jump:
                        currentBall.Jump();
                        break;
                }
            }
        }
    }

    void ShootHalos()
    {
        // Clearing the target once the volley ends keeps a later miss from sending halos after an
        // old ball.
        if(halosLeft <= 0)
        {
            LastBallHit = null;
            return;
        }
        if(haloCooldown <= 0)
        {
            // At 60 fps a frame is about 0.0167 s, more than the 0.01 delay. So the frame after a
            // spawn only counts down, and the three halos come out on every other frame.
            GameObject temp = Instantiate(Halo, HaloSpawn.transform.position, HaloSpawn.transform.rotation);
            // After a miss this is normally null, cleared when the previous volley ended, so those
            // halos fly straight.
            if (LastBallHit != null)
            {
                temp.GetComponent<Projectile>().target = LastBallHit.transform;
            }
            halosLeft--;
            haloCooldown = 0.01f;
        }
        else
        {
            haloCooldown -= Time.deltaTime;
        }
    }
}
