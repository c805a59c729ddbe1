using System.Collections;
using UnityEngine;

/// <summary>
/// The player's controller, on the root of the player prefab. guimanager's controls act on it; a
/// child holds the sprite, the animator, the player's sounds and Shoot.
/// </summary>
public class PlayerMove : MonoBehaviour
{
    public float speed = 4f;
    public float jumpforce = 10f;
    public float dashspeed = 15f;
    public float dashtime = 0.3f;
    public int deathdelay = 2;
    public Shoot shoot;

    public bool shield, invisible, isdash, isdead;
    public bool rotateRight = true;

    private SpriteRenderer sprite;
    private Animator anim;
    private SoundManager sound;
    private Rigidbody2D body;
    private int move;
    private int jumpcount;

    void Start()
    {
        guimanager.instance.player = this;
        sprite = GetComponentInChildren<SpriteRenderer>();
        anim = GetComponentInChildren<Animator>();
        sound = GetComponentInChildren<SoundManager>();
        body = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (!isdead)
        {
            transform.position += new Vector3(move * speed * Time.deltaTime, 0, 0);
        }
    }

    public void Right()
    {
        move = 1;
        Face(true);
    }

    public void Left()
    {
        move = -1;
        Face(false);
    }

    // Shoot aims by rotateRight and the camera leads by flipX, so both follow the facing.
    void Face(bool right)
    {
        rotateRight = right;
        sprite.flipX = !right;
    }

    public void ReleaseArrowKeys()
    {
        move = 0;
    }

    public void Jump()
    {
        body.velocity = new Vector2(body.velocity.x, jumpforce);
        jumpcount++;
        sound.playersounds.JumpSound(jumpcount);
    }

    public void shootShuriken()
    {
        anim.SetBool("shuriken", true);     // the clip's event calls Shoot.ShurikenTrigger
        guimanager.instance.StartCoroutine(ShurikenCooldown());
    }

    // The shuriken button stays non-interactable for the cooldown, so no throw starts meanwhile.
    IEnumerator ShurikenCooldown()
    {
        guimanager.instance.btns.shurikenbtn.interactable = false;
        yield return new WaitForSeconds(PlayerPrefs.GetFloat("shurikencooldown"));
        guimanager.instance.btns.shurikenbtn.interactable = true;
    }

    public void Dash()
    {
        shoot.Dash();
        StartCoroutine(DashMove());
    }

    // A quick move the way the last arrow button set, with isdash true while it lasts.
    IEnumerator DashMove()
    {
        isdash = true;
        float dir = guimanager.dashright ? 1 : -1;
        for (float t = 0; t < dashtime; t += Time.deltaTime)
        {
            transform.position += new Vector3(dir * dashspeed * Time.deltaTime, 0, 0);
            yield return null;
        }
        isdash = false;
    }

    /// <summary>
    /// Once a life. LevelManager respawns the player after the delay or ends the game.
    /// </summary>
    public void Death(bool fromfall)
    {
        if (isdead)
            return;
        isdead = true;
        move = 0;
        sound.playersounds.DeathSound(fromfall);
        anim.SetTrigger("death");
        FindObjectOfType<LevelManager>().CheckGameOver(deathdelay);
    }
}
