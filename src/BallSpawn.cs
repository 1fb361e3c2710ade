using UnityEngine;

/// <summary>
/// Owns one ball at a time: it spawns one on Start and again whenever that ball dies or times out.
/// </summary>
public class BallSpawn : MonoBehaviour
{
    public GameObject Ball; //the ball this piints
    public DoorScript door;
    public float ballLifeSpan;
    // Start is called before the first frame update
    void Start()
    {
        Spawn();
    }

    //Instatiates a ball and sets variables on that new ball
    public void Spawn()
    {
        GameObject Temp = Instantiate(Ball, transform.position, transform.rotation);
        // Each new ball gets its spawner, its door and its lifetime here, because the prefab
        // cannot hold scene references.
        Temp.GetComponent<BallScript>().BS = GetComponent<BallSpawn>();
        Temp.GetComponent<BallScript>().door = door;
        // This overrides the prefab's deathTimer, so ballLifeSpan alone sets how long a ball
        // lives.
        Temp.GetComponent<BallScript>().deathTimer = ballLifeSpan;
    }
}
