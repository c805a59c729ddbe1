/*
 * Picks one of two background music objects at start. The roll is an integer from 0 to 9: even
 * enables bgmusic and odd enables bgmusic2, giving each five values and an even chance.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Randomizer : MonoBehaviour
{

    private float range;

    public GameObject bgmusic;
    public GameObject bgmusic2;
    void Start()
    {
        range = UnityEngine.Random.Range(0, 10);
        if (range % 2 == 0)
        {
            bgmusic.SetActive(true);
            bgmusic2.SetActive(false);
        }
        else
        {
            bgmusic2.SetActive(true);
            bgmusic.SetActive(false);
        }
    }


}
