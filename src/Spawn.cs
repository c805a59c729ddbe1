using UnityEngine;

public class Spawn : MonoBehaviour {
    private LevelManager levelmanager;  // assign level manager
    public SpriteRenderer sprite; // assign player sprite
    private bool enable; // set-get player render sprite
    public AudioClip clip;
	// Use this for initialization
	void Start () {
        levelmanager = FindObjectOfType<LevelManager>();
	} // end of start
	
	// Update is called once per frame
	void Update () {
		// Lerp with t = deltaTime closes a fraction of the remaining gap each frame, so the sprite
		// eases toward white rather than snapping.
		if(enable && sprite.color != Color.white) // if player saving galses in checkpoint and not sprite color white
        {
            sprite.color = Color.Lerp(sprite.color, Color.white, 1 * Time.deltaTime); // change player saving galses transparency into normal.
        } // end of if
	} // end of update

    private void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.tag == "Player") // if player is colliding 
        {
            guimanager.instance.OneShotAudioSource.PlayOneShot(clip);
            // Disabling the collider makes the checkpoint fire once.
            GetComponent<Collider2D>().enabled = false; // set colldier enabled false so the spawnpoin not trig player twice
            // The respawn point becomes this transform. Tutorial points write the same field.
            levelmanager.lastspawn = this.transform; // level manager please save me in here into checkpoint place holder.
            enable = true; // save my sprite into normal.
        } // end of if
    }
} // end of class
