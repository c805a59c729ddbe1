/*
 * Collision handler whose reaction depends on destroytype. Orbs add to the LevelManager count and
 * vanish. Orb spawners drop an orb or a bomb when a shuriken or a dashing player hits them. Finish
 * and wavestop triggers call into the parent LevelManager, and spear triggers start their animator
 * once. Breakable huts change sprite on each shuriken hit. A broken hut sets gowhite, which Update
 * uses to fade the remaining child sprites to white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollisionTrigger : MonoBehaviour
{
    public enum DestroyType
    { orb, orbspawner, finish, spearenable, breakablehut, wavestop }
    public DestroyType destroytype;
    public GameObject orb;
    public GameObject bomb;
    public GameObject OnCollect;
    public Sprite[] hutbreakstages;
    public SpriteRenderer breakable;
    private bool gowhite;
    private int currhutimage;
    SpriteRenderer[] hutsprites;
    public AudioClip clip;

    // Start is called before the first frame update
    void Start()
    {
        // Huts on levels below 4 start one stage further on, so with three stages they break on
        // the third hit instead of the fourth.
        if (destroytype == DestroyType.breakablehut)
        {
            if (LevelManager.levelno < 4)
            {
                currhutimage = 1;
            }
            else
            {
                currhutimage = 0;
            }
        }

    }
    void Update()
    {
        if (gowhite && GetComponent<SpriteRenderer>().color != Color.white)
        {
            hutsprites = GetComponentsInChildren<SpriteRenderer>();
            foreach (var item in hutsprites)
            {
                item.color = Color.Lerp(item.color, Color.white, 2 * Time.deltaTime);
            }
        }
    }
    public void OnTriggerEnter2D(Collider2D hit)
    {
        // Any shuriken is destroyed first. Destroy takes effect at the end of the frame, so the
        // branches below can still read its tag.
        if (hit.tag == "shuriken") { Destroy(hit.gameObject); }
        if (hit.tag == "Player" && destroytype == DestroyType.orb)
        {
            Instantiate(OnCollect, transform.position, Quaternion.identity);
            guimanager.instance.OneShotAudioSource.PlayOneShot(clip);
            LevelManager levelmanager = FindObjectOfType<LevelManager>();
            levelmanager.orbsCollected++;
            guimanager.instance.SetGameOrbsText(levelmanager.orbsCollected.ToString());
            Destroy(gameObject);
        }
        else if ((hit.tag == "shuriken" || hit.tag == "Player" && hit.GetComponentInParent<PlayerMove>().isdash)
        && destroytype == DestroyType.orbspawner)
        {
            // The result runs from 0 to 99, so values below 50 split evenly between orb and bomb.
            int spawn = Random.Range(0, 100);
            Instantiate(spawn < 50 ? orb : bomb, transform.position, Quaternion.identity);
            GetComponent<Animator>().SetTrigger("explode");
            // Turning the collider off stops further hits from spawning again during the explode
            // animation.
            GetComponent<Collider2D>().enabled = false;
            StartCoroutine(Destroy());
        }
        else if (hit.tag == "Player" && destroytype == DestroyType.finish)
        {
            GetComponentInParent<LevelManager>().MoveToFinalWaves();
        }
        else if (hit.tag == "Player" && destroytype == DestroyType.spearenable)
        {
            GetComponent<Animator>().enabled = true;
            guimanager.instance.OneShotAudioSource.PlayOneShot(clip);
            GetComponent<Collider2D>().enabled = false;
        }
        else if (hit.tag == "Player" && destroytype == DestroyType.wavestop)
        {
            GetComponentInParent<LevelManager>().StartWaves();
            gameObject.SetActive(false);
        }
        else if (hit.tag == "shuriken" && destroytype == DestroyType.breakablehut)
        {
            // Each hit shows the next stage, and the hit after the last stage breaks the hut.
            if (currhutimage < hutbreakstages.Length)
            {
                breakable.sprite = hutbreakstages[currhutimage];
                currhutimage++;
            }
            else
            {
                gowhite = true;
                Destroy(breakable.gameObject);
                GetComponent<BoxCollider2D>().enabled = false;
                if (guimanager.instance.istutorial)
                {
                    FindObjectOfType<Tutorial>().SetButtonStates(true, true, true, false, false, false);
                }
                guimanager.instance.btns.shurikenbtn.GetComponent<Animator>().enabled = false;
            }
        }
    }
    public IEnumerator Destroy()
    {
        // Waits two thirds of the current state's length before removing the object.
        yield return new WaitForSeconds(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length / 1.5f);
        Destroy(gameObject);
    }
}
