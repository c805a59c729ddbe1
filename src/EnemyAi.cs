/*
 * Moves an enemy between two limit transforms and watches for the player. It uses a ray cast
 * forward from an eyes transform. Each frame Update calls Walk and then CheckFacingPlayer.
 * CheckFacingPlayer turns the enemy at the limits, switches to chasing on a ray hit and kills the
 * player while the animation-event flag isattacking is set. Walk drops back out of chasing when
 * the player leaves the patrol span or the short chase ray. Death spends health, and on a
 * non-lethal hit sets isattacked so that CheckFacingPlayer can trigger a turn toward a player
 * behind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAi : MonoBehaviour
{
    /// <summary>
    /// walk plays the walk animation at speed 1 and chase at speed 2. CheckFacingPlayer is the only
    /// place that enters chase, and Walk is the only place that leaves it.
    /// </summary>
    private enum State
    {
        walk,
        chase
    }

    private State state;

    /// <summary>
    /// Right end of the patrol. Only its x is used for clamping and for the strict in-between
    /// tests, and its position is stored in facingDirectionPos as a target.
    /// </summary>
    public Transform rightlimit;

    public Transform leftlimit;

    /// <summary>
    /// Layers hit by both the long detection ray and the short chase ray.
    /// </summary>
    public LayerMask detectionlayers;

    public float speed = 0.5f;

    /// <summary>
    /// Scales speed while the player is detected, e.g. 0.5 × 0.5 gives a CurrSpeed of 0.25.
    /// </summary>
    public float speedmultiplier = 0.5f;

    private float CurrSpeed;

    /// <summary>
    /// Length of the chase ray in Walk. When the player falls outside it, the enemy returns to
    /// walking.
    /// </summary>
    public float minchasedist = 4f;

    /// <summary>
    /// The attack animation plays only while the detected player is closer than this.
    /// </summary>
    public float minattackdist = 1.5f;

    public Animator anim;

    private bool isdetected;

    /// <summary>
    /// Set by a non-lethal hit in Death. It is read and cleared in CheckFacingPlayer whenever the
    /// detection ray misses.
    /// </summary>
    private bool isattacked;

    public bool isdead;

    /// <summary>
    /// Remaining hits, set to 1 or 2 by MaxhealthCalculate.
    /// </summary>
    private int health;

    private bool checkinbetween;

    private Vector3 finalRotation = Vector3.zero;

    /// <summary>
    /// Holds the position of whichever limit the enemy is heading for. It is compared with ==, so
    /// it is only ever assigned straight from leftlimit or rightlimit.
    /// </summary>
    public Vector3 facingDirectionPos
    {
        get;
        set;
    }

    /// <summary>
    /// Toggled by AttackTrigger from animation events. It only kills the player while the detection
    /// ray is hitting.
    /// </summary>
    public bool isattacking
    {
        get;
        set;
    }

    /// <summary>
    /// Must be assigned from elsewhere. Update does nothing but stop the walk and attack animations
    /// while it is null or the player is dead.
    /// </summary>
    public Transform player
    {
        get;
        set;
    }

    private void Start()
    {
        this.isdead = false;
        if (guimanager.instance.istutorial)
        {
            // Zero speed keeps Update from ever setting the walk bool, so tutorial enemies stand
            // still.
            this.speed = this.speedmultiplier = 0f;
            if (this.istutAxeman)
            {
                base.transform.eulerAngles = new Vector3(0f, 180f, 0f);
            }
        }
        // A yaw of exactly 90 heads toward the right limit and any other yaw heads left. For
        // example, the tutorial axeman's 180 heads left.
        this.facingDirectionPos = (base.transform.eulerAngles.y != 90f) ? this.leftlimit.position : this.rightlimit.position;
        this.CurrSpeed = this.speed;
        this.state = State.walk;
        this.sound = base.GetComponentInChildren<SoundManager>();
        this.MaxhealthCalculate();
    }

    private void MaxhealthCalculate()
    {
        // For example, world 1 level 2 gives one hit to kill, while world 1 level 3 or any other
        // world gives two.
        if (LevelManager.levelno < 3 && LevelManager.worldno == 1)
        {
            this.health = 1;
        }
        else
        {
            this.health = 2;
        }
    }

    private void Update()
    {
        if (this.player && !this.player.GetComponent<PlayerMove>().isdead)
        {
            if (this.speed > 0f)
            {
                this.anim.SetBool("walk", true);
            }
            // Walk runs before the ray check, so a state change made by CheckFacingPlayer takes
            // effect in the next frame's Walk.
            this.Walk();
            this.CheckFacingPlayer();
        }
        else
        {
            this.anim.SetBool("walk", false);
            this.anim.SetBool("attack", false);
        }
    }

    private void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.tag == "Dash")
        {
            // A dash collider deals one damage. Death also kills outright whenever the player is
            // dashing.
            this.Death(1);
        }
    }

    private void CheckFacingPlayer()
    {
        // The ray reaches as far as the current target limit. Any collider on the detection layers
        // within that span counts, whatever its tag.
        RaycastHit2D raycastHit2D = Physics2D.Raycast(this.eyes.position, this.eyes.forward, Vector2.Distance(base.transform.position, this.facingDirectionPos), this.detectionlayers);
        Debug.DrawRay(this.eyes.position, this.eyes.forward * Vector2.Distance(base.transform.position, this.facingDirectionPos), Color.green);
        if (base.transform.position.x >= this.rightlimit.position.x)
        {
            this.facingDirectionPos = this.leftlimit.position;
            // Past the right limit, the enemy retargets left and is pulled back toward the limit's
            // x by 20 × deltaTime of the gap per frame.
            base.transform.position = Vector2.Lerp(base.transform.position, new Vector2(this.rightlimit.position.x, base.transform.position.y), 20f * Time.deltaTime);
        }
        else if (base.transform.position.x <= this.leftlimit.position.x)
        {
            this.facingDirectionPos = this.rightlimit.position;
            base.transform.position = Vector2.Lerp(base.transform.position, new Vector2(this.leftlimit.position.x, base.transform.position.y), 20f * Time.deltaTime);
        }
        if (this.facingDirectionPos == this.rightlimit.position)
        {
            // Eases yaw toward 90, so eyes.forward points along +x (270 points along −x). At 60
            // fps about 8% of the remaining angle closes each frame.
            base.transform.localEulerAngles = Vector3.Lerp(base.transform.localEulerAngles, new Vector3(base.transform.localEulerAngles.x, 90f, base.transform.localEulerAngles.z), 5f * Time.deltaTime);
        }
        else if (this.facingDirectionPos == this.leftlimit.position)
        {
            base.transform.localEulerAngles = Vector3.Lerp(base.transform.localEulerAngles, new Vector3(base.transform.localEulerAngles.x, 270f, base.transform.localEulerAngles.z), 5f * Time.deltaTime);
        }
        // An invisible or shielded player is ignored even when the ray hits.
        if (raycastHit2D && !this.player.GetComponent<PlayerMove>().invisible && !this.player.GetComponent<PlayerMove>().shield)
        {
            this.CurrSpeed = this.speed * this.speedmultiplier;
            this.isdetected = true;
            this.state = State.chase;
            if (Vector2.Distance(base.transform.position, this.player.position) < this.minattackdist)
            {
                this.anim.SetBool("attack", true);
            }
            else
            {
                this.anim.SetBool("attack", false);
            }
            if (this.isattacking && !this.player.GetComponent<PlayerMove>().isdead)
            {
                // Kills the player only during the window that the attack animation opens through
                // AttackTrigger.
                this.player.GetComponent<PlayerMove>().Death(false);
            }
        }
        else
        {
            this.CurrSpeed = this.speed;
            // True when the player is on the side opposite the current target, e.g. heading right
            // with the player at a smaller x.
            bool playerBehind = (this.facingDirectionPos == this.rightlimit.position && this.player.position.x < base.transform.position.x) || (this.facingDirectionPos == this.leftlimit.position && this.player.position.x > base.transform.position.x);
            // Skipped while the turn animation is already playing, so a hit from behind fires the
            // turn trigger at most once.
            if (this.isattacked && playerBehind && !this.anim.GetCurrentAnimatorStateInfo(0).IsName("turn"))
            {
                this.anim.SetTrigger("turn");
            }
            this.isattacked = false;
            this.anim.SetBool("attack", false);
        }
    }

    private void Walk()
    {
        // The root follows the animator transform's x, so horizontal movement comes from the
        // animation rather than from CurrSpeed.
        base.transform.position = new Vector2(this.anim.transform.position.x, base.transform.position.y);
        // Strict comparisons: standing exactly on a limit counts as outside.
        this.checkinbetween = (base.transform.position.x > this.leftlimit.position.x && base.transform.position.x < this.rightlimit.position.x);
        bool playerInBetween = this.player.position.x > this.leftlimit.position.x && this.player.position.x < this.rightlimit.position.x;
        switch (this.state)
        {
            case State.walk:
                this.anim.SetFloat("walkSpeed", 1f);
                this.isdetected = false;
                this.once = this.checkinbetween;
                break;
            case State.chase:
                this.anim.SetFloat("walkSpeed", 2f);
                {
                    RaycastHit2D raycastHit2D = Physics2D.Raycast(this.eyes.position, this.eyes.forward, this.minchasedist, this.detectionlayers);
                    Debug.DrawRay(this.eyes.position, this.eyes.forward * this.minchasedist, Color.red);
                    // Chasing continues only while the enemy and player are both strictly inside
                    // the limits and the short ray hits a collider tagged Player. Otherwise the
                    // state returns to walk until the long ray hits again.
                    if (this.checkinbetween && playerInBetween && raycastHit2D && raycastHit2D.collider.tag == "Player")
                    {
                    }
                    else
                    {
                        this.state = State.walk;
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Swaps yaw instantly between 90 and 270 without easing; any other yaw is left unchanged.
    /// </summary>
    public void Turn()
    {
        // Within a degree, as the eased facing never lands exactly on 90 or 270.
        if (Mathf.Abs(base.transform.localEulerAngles.y - 90f) < 1f)
        {
            base.transform.localEulerAngles = new Vector3(base.transform.localEulerAngles.x, 270f, base.transform.localEulerAngles.z);
        }
        else if (Mathf.Abs(base.transform.localEulerAngles.y - 270f) < 1f)
        {
            base.transform.localEulerAngles = new Vector3(base.transform.localEulerAngles.x, 90f, base.transform.localEulerAngles.z);
        }
    }

    public void Hit(int trig)
    {
        if (trig == 1)
        {
        }
    }

    public void AttackTrigger(AnimationEvent args)
    {
        // 1 opens the attack window and 0 closes it; other values are ignored.
        if (args.intParameter == 1)
        {
            this.isattacking = true;
        }
        else if (args.intParameter == 0)
        {
            this.isattacking = false;
        }
    }

    public void Death(int damage)
    {
        this.health -= damage;
        // For example, at health 2 a dash hit (damage 1) leaves 1. If the player is not dashing,
        // the enemy survives and is marked attacked; otherwise, or at 0 or below, it dies.
        if (this.health > 0 && !this.player.GetComponentInParent<PlayerMove>().isdash)
        {
            this.isattacked = true;
        }
        else
        {
            this.sound.enemysounds.Deathsound();
            this.anim.SetBool("death", true);
            this.isdead = true;
            Instantiate(this.orb, base.transform.position, Quaternion.identity);
            // Every CircleCollider2D on this object is disabled, so no further dash triggers reach
            // Death.
            Component[] components = base.GetComponents(typeof(CircleCollider2D));
            foreach (CircleCollider2D circleCollider2D in components)
            {
                circleCollider2D.enabled = false;
            }
            base.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            this.CurrSpeed = 0f;
            // Disabling the component stops Update but not the coroutine started on the next line.
            base.enabled = false;
            base.StartCoroutine(this.delay());
        }
    }

    private IEnumerator delay()
    {
        // The wait gives the death animation time to play before the object is destroyed.
        yield return new WaitForSeconds(1.2f);
        Destroy(base.gameObject);
    }

    private bool once = true;

    public GameObject orb;

    private SoundManager sound;

    public bool istutAxeman;

    /// <summary>
    /// Origin of both rays. Its forward axis gives their direction, which follows the body's yaw.
    /// </summary>
    public Transform eyes;
}
