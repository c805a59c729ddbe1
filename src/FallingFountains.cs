/*
 * Runs one of four hazard behaviours, picked by type. A falling fountain cycles its fountain
 * objects on a timer. A moving platform ping-pongs on x between left and right and carries the
 * player while touching. A moving pillar ping-pongs its full position. A falling spear activates
 * its objects one after another once the player enters, then disables its own collider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingFountains : MonoBehaviour
{
    public Type type;

    public Transform left;

    public Transform right;

    /// <summary>
    /// For fallingfountain these are the objects cycled on and off. For fallingspear they are
    /// activated in array order.
    /// </summary>
    public GameObject[] fountains;

    private int currfountain;

    /// <summary>
    /// Seconds between successive spear activations.
    /// </summary>
    public float delay;

    /// <summary>
    /// The current target. The platform only changes its x, while the pillar replaces the whole
    /// vector.
    /// </summary>
    private Vector3 movetowards;

    private void Start()
    {
        if (this.type == Type.fallingfountain)
        {
            base.StartCoroutine(this.DelayEnableDisable());
        }
        if (this.type == Type.movingplatform)
        {
            // The platform keeps its own y and z and only targets the right limit's x.
            this.movetowards = base.transform.position;
            this.movetowards.x = this.right.position.x;
        }
        else if (this.type == Type.movingpillar)
        {
            this.movetowards = this.right.position;
        }
    }

    private void Update()
    {
        if (this.type == Type.movingplatform)
        {
            // Arrival is tested within 0.1 units on local x, after which the target flips to the
            // other end.
            if (Mathf.Abs(base.transform.localPosition.x - this.right.localPosition.x) < 0.1f)
            {
                this.movetowards.x = this.left.position.x;
            }
            else if (Mathf.Abs(base.transform.localPosition.x - this.left.localPosition.x) < 0.1f)
            {
                this.movetowards.x = this.right.position.x;
            }
            // 1 unit per second; the pillar moves at 1.2.
            base.transform.position = Vector3.MoveTowards(base.transform.position, this.movetowards, 1f * Time.deltaTime);
        }
        else if (this.type == Type.movingpillar)
        {
            if (Vector3.Distance(base.transform.localPosition, this.right.localPosition) < 0.1f)
            {
                this.movetowards = this.left.position;
            }
            else if (Vector3.Distance(base.transform.localPosition, this.left.localPosition) < 0.1f)
            {
                this.movetowards = this.right.position;
            }
            base.transform.position = Vector3.MoveTowards(base.transform.position, this.movetowards, 1.2f * Time.deltaTime);
        }
    }

    private IEnumerator DelayEnableDisable()
    {
        // With several fountains exactly one is active at a time. With three, for example, the
        // order runs 0, 1, 2, 0 every 5 seconds. With an empty array the coroutine ends at once.
        if (this.fountains.Length > 1)
        {
            this.fountains[this.currfountain].SetActive(true);
            for (; ; )
            {
                yield return new WaitForSeconds(5f);
                this.fountains[this.currfountain].SetActive(false);
                this.currfountain++;
                // Wraps the index back to the first fountain after the last.
                if (this.currfountain == this.fountains.Length)
                {
                    this.currfountain = 0;
                }
                this.fountains[this.currfountain].SetActive(true);
            }
        }
        else if (this.fountains.Length == 1)
        {
            for (; ; )
            {
                // A single fountain stays on for 4 seconds and off for 2.
                this.fountains[0].SetActive(true);
                yield return new WaitForSeconds(4f);
                this.fountains[0].SetActive(false);
                yield return new WaitForSeconds(2f);
            }
        }
    }

    public void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.tag == "Player" && this.type == Type.movingplatform)
        {
            // The player's root is parented to the platform so it rides along until it leaves.
            hit.transform.root.parent = base.transform;
        }
        else if (hit.tag == "Player" && this.type == Type.fallingspear)
        {
            base.StartCoroutine(this.EnableFallingSpears());
            // Disabling the trigger stops a second entry from starting the sequence again.
            base.GetComponent<Collider2D>().enabled = false;
        }
    }

    public void OnTriggerExit2D(Collider2D hit)
    {
        if (hit.tag == "Player" && this.type == Type.movingplatform)
        {
            // Leaving the platform unparents the transform holding PlayerMove, so it stops moving
            // with the platform.
            hit.GetComponentInParent<PlayerMove>().transform.parent = null;
        }
    }

    private IEnumerator EnableFallingSpears()
    {
        // For example, with delay 0.5 and three spears, they appear at 0, 0.5 and 1.0 seconds.
        for (int i = 0; i < this.fountains.Length; i++)
        {
            this.fountains[i].SetActive(true);
            yield return new WaitForSeconds(this.delay);
        }
    }

    public enum Type
    {
        fallingfountain,
        movingplatform,
        movingpillar,
        fallingspear
    }
}
