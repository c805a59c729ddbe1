using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the player's abilities. Every duration and cooldown is read from PlayerPrefs at use, so a
/// missing key reads as 0 and that wait ends on the next frame.
/// </summary>
public class Shoot : MonoBehaviour
{

    public GameObject shuriken;     // shuriken
    private SpriteRenderer sprite;  // player sprite
    private Animator anim;    
    public Collider2D dashcollider;
    public GameObject InviParticle;
    public GameObject shieldimage;
    public GameObject dashfun;

    private PlayerMove player;
    private SoundManager sound;
    
    public Vector2 shootOfset;  // position cordinate of player from shuriken d will throw from

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        player = GetComponentInParent<PlayerMove>();
        sound = GetComponent<SoundManager>();
    }

    /// <summary>
    /// Dash reuses the shield flag, so the player ignores enemy triggers while dashfun is active. A
    /// dash ending keeps the flag while the shield is shown; a shield ending mid-dash clears it.
    /// </summary>
    public void dashenable()
    {
        player.shield = true;
        dashfun.SetActive(true);
    }

    public void dashdisable()
    {
        player.shield = shieldimage.activeSelf;
        dashfun.SetActive(false);
    }

    // Shuriken
    public void ShurikenTrigger()
    {
        anim.SetBool("shuriken", false);    // throw animation
        sound.playersounds.Shurikenthrow();     // enable sound of throw
        // The spawn point is the player position plus shootOfset. The rotation is copied from the
        // player.
        Vector3 shootingCordinates = this.transform.position; // shuriken throw position equals to player position
        shootingCordinates.y = shootingCordinates.y + shootOfset.y; // modification of y axis
        shootingCordinates.x = shootingCordinates.x + shootOfset.x; // moodifiation of x axis
        GameObject intShuriken = Instantiate(shuriken, shootingCordinates, transform.rotation); // Create shuriken as a variable and instantiate in scene
        print("Shuriken throw");    // debug log
        // dir is only ever 1 or -1 and multiplies the shuriken's speed in its Update.
        if (player.rotateRight) // if player right direction
        {
            intShuriken.GetComponent<shuriken>().dir = 1;    // shuriken dirrection right
        } // end if
        else // if player left direction
        {
            intShuriken.GetComponent<shuriken>().dir = -1;  // shuriken direction rotates to left
        }  // end else   
    } // end shuriken trigger

    // Dash
    public void Dash()
    {
        anim.SetTrigger("dashattack"); // dash animation
        // The button is locked first and unlocked by the coroutine after "dashcooldown" seconds.
        guimanager.instance.btns.dashbtn.interactable = false;  // dash button btn
        StartCoroutine(EnableDash());  // call dash coroutin
        
    } // end Dash

    // dash coroutin
    IEnumerator EnableDash()
    {
        yield return new WaitForSeconds(PlayerPrefs.GetFloat("dashcooldown"));    // wait for dashcooldown
        guimanager.instance.btns.dashbtn.interactable = true; // dashbtn enabled after cooldown
    }

    // dash trigger
    public void DashTrigger(AnimationEvent args)
    {
        // An animation event with intParameter 1 opens the dash hit window. Any other value closes
        // it, so the clip needs a closing event.
        if (args.intParameter == 1) // if event gets int param = 1 - in animation
        {
            dashcollider.enabled = true; // dashing positino collider is enabled
            sound.playersounds.DashSound(); // dash sound is called
        } // end if
        else // if not 1
        {
            dashcollider.enabled = false; // dash collider disabled
        } // end else
    } // end dash trigger

    // Invisibility
    public void Invisibility()
    {
        InviParticle.SetActive(true);   // invisibility particle is enabled
        guimanager.instance.btns.invibtn.interactable = false;  // button is interactable = false
        player.invisible = true;    // player covers it body
        sound.playersounds.Invisibility(true);  // sound of the impact when player invisibled it self
        StartCoroutine(EnableInvisibility());   // Invisibiltiy coroutine is started
    } // end Invisibility

    // invisibility coroutine
    IEnumerator EnableInvisibility()
    {
        yield return new WaitForSeconds(PlayerPrefs.GetFloat("inviduration"));    // wait inviduration then turn back to normal
        InviParticle.SetActive(false);  // invisibility particle disabled
        player.invisible = false;   // player dicsloses it body and appears 
        sound.playersounds.Invisibility(false); // sound of the impact when player appears 
        // wait the rest of the cooldown before it can be used again
        yield return new WaitForSeconds(Mathf.Abs(PlayerPrefs.GetFloat("invicooldown") - PlayerPrefs.GetFloat("inviduration")));
        guimanager.instance.btns.invibtn.interactable = true;
    } // end invi coroutine

    // hit enemy
    public void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.tag == "Enemy") // if dashed object is enemy
        {
            // Dash kills pass 0. Shuriken kills pass 1.
            hit.GetComponent<EnemyAi>().Death(0); // death function is called; 
        } // end if
    } // end on trigger enter

    // prevent from player stops
    private void OnDestroy()
    {
        guimanager.instance.btns.invibtn.interactable = true;   // Invisibility is enabled
        guimanager.instance.btns.dashbtn.interactable = true;   // dash is enabled
        guimanager.instance.btns.shieldbtn.interactable = true;   // shield is enabled
    } // end prevent stopping
    // Shield
    public void Shield()
    {
        shieldimage.SetActive(true); // shield active
        guimanager.instance.btns.shieldbtn.interactable = false; // shield is disabled
        player.shield = true;       // player fix it body, not react to enemy trigger
        StartCoroutine(EnableShield()); // start shield coroutine
    } // end shield

    IEnumerator EnableShield()
    {
        // wait = player take shield, -- time
        yield return new WaitForSeconds(PlayerPrefs.GetFloat("shieldduration"));
        shieldimage.SetActive(false);   // shield image is disabled
        player.shield = false; // player is vulnurable
        //  wait the time = shield duration - shieldcoold
        yield return new WaitForSeconds(Mathf.Abs(PlayerPrefs.GetFloat("shieldcooldown") - PlayerPrefs.GetFloat("shieldduration")));
        guimanager.instance.btns.shieldbtn.interactable = true; // shield is enabled
    }

} // end class
