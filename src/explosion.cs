/*
 * After one second, the object either detonates itself (sound, particles and a damage collider
 * live for 0.2 seconds) or spawns explosionPrefab and waits one second. Either way it then
 * destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class explosion : MonoBehaviour
{
    public Collider2D collider;

    public GameObject explosionPrefab;

    public bool isExplosion;

    public AudioClip clip;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        if (this.isExplosion)
        {
            guimanager.instance.PlayOneShot(this.clip);
            base.GetComponentInChildren<ParticleSystem>().Play();
            this.collider.enabled = true;
            yield return new WaitForSeconds(0.2f);
        }
        else
        {
            Instantiate(this.explosionPrefab, base.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(1f);
        }
        Destroy(base.gameObject);
    }

    public void OnTriggerStay2D(Collider2D hit)
    {
        if (hit.tag == "Player")
        {
            if (!hit.GetComponentInParent<PlayerMove>().shield)
            {
                hit.GetComponentInParent<PlayerMove>().Death(false);
            }
            // The collider is switched off on the first player contact, shielded or not, so it can
            // kill at most once.
            this.collider.enabled = false;
        }
    }
}
