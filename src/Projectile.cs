/*
 * Flies along its facing at speed, grows by 50 units of scale per second, and destroys itself
 * after 2 seconds or on touching a Ball-tagged collider.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    Rigidbody RB;
    public float speed;

    public Transform target;
    float destroyTimer = 2;


    // Start is called before the first frame update
    void Start()
    {
        RB = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        RB.velocity = transform.rotation * Vector3.forward * speed;
        transform.localScale += new Vector3(50, 50, 50) * Time.deltaTime;
        destroyTimer -= Time.deltaTime;
        if (destroyTimer <= 0)
        {
            Destroy(gameObject);
        }
        if (target != null)
        {
            // This turns the object after the velocity was set, so the new heading takes effect
            // next frame.
            transform.LookAt(target.position);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Ball")
        {
            Destroy(gameObject);
        }
    }
}
