using UnityEngine;

public class shuriken : MonoBehaviour
{

    public float speed;         // shuriken speed
    public GameObject collisionparticle; // particle of the shuriken
    public AudioClip hitsound;
    public float dir { get; set; } // set - get shuriken direction

    // Use this for initialization
    void Start()
    {
        // Only a moving shuriken expires after 2 s. At speed 0 or less it stays until it hits an
        // Enemy or Ground.
        if (speed > 0) { Destroy(this.gameObject, 2f); } // if speed of shuriken greater than 0 desroy from scene after 2 seconds
        GetComponent<TrailRenderer>().sortingOrder = 9; // tail render number in order of 9


    } // end start 

    // Update is called once per frame
    void Update()
    {
        if (speed > 0)
        {
            // Example: speed 10 with dir -1 moves 10 units per second to the left, independent of
            // frame rate.
            transform.position += new Vector3(speed * dir, 0, 0) * Time.deltaTime; // shuriken speed over time
            // Spins 500 degrees per second.
            transform.Rotate(transform.forward, 500 * Time.deltaTime);
        } // end if
    } // end update

    private void OnTriggerEnter2D(Collider2D hit)  // Execute just if detect a trigger
    {
        if (hit.tag != "Player")
        { // shuriken don't get harm to player
            // A particle is spawned for every non-player hit, including ones the shuriken passes
            // through.
            Instantiate(collisionparticle, transform.position, transform.rotation); // create a particle
            if (hit.tag == "Enemy") // if shuriken hit the enemy
            {
                hit.GetComponent<EnemyAi>().Death(1);   // enemy dead
                Destroy(this.gameObject); // shuriken destroyed
                Vibration.Vibrate(55);
            } // end if
            else if (hit.tag == "Ground")
            { // else if shuriken hit the ground destroy shuriken
                Destroy(this.gameObject);
            } // end else if
            else // hit sound
            {
                guimanager.instance.OneShotAudioSource.PlayOneShot(hitsound);
            } // end else
        } // end if player
    }
} // end class
