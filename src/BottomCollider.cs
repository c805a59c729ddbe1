/*
 * Trigger that harms the player. With destroy set, it calls Death(true) and removes the player's
 * root object; otherwise it calls Death(false) unless the shield is up. Shurikens that enter are
 * destroyed, and with isfallingfountain the collider stays off for 0.8 s after each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BottomCollider : MonoBehaviour
{
    public bool destroy;
    public bool isfallingfountain;
    Collider2D collider;

    // Start is called before the first frame update
    void Start()
    {
        collider = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnEnable()
    {
        if (isfallingfountain)
        {
            StartCoroutine(delay());
        }
    }
    IEnumerator delay()
    {
        // OnEnable runs before Start, so the collider may not be cached yet.
        if (!collider)
        {
            collider = GetComponent<Collider2D>();
        }
        collider.enabled = false;
        yield return new WaitForSeconds(0.8f);
        collider.enabled = true;
    }
    public void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.tag == "Player")
        {
            if (destroy)
            {
                hit.GetComponentInParent<PlayerMove>().Death(true);
                Destroy(hit.transform.root.gameObject);
            }
            else if (!hit.GetComponentInParent<PlayerMove>().shield)
            {
                hit.GetComponentInParent<PlayerMove>().Death(false);
            }
        }
        if (hit.tag == "shuriken")
        {
            Destroy(hit.gameObject);
        }
    }
}
