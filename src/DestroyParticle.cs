using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyParticle : MonoBehaviour
{
    public float delaydestroy;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        yield return new WaitForSeconds(delaydestroy);
        if (delaydestroy>0)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (delaydestroy==0 && !GetComponent<ParticleSystem>().isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
