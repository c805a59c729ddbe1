/*
 * Shows the privacy panel until Agree stores 2 under Hasagreed; any other stored value, including
 * the default 0, shows it again at start. ReadMore opens the policy page.
 */
using UnityEngine;
using UnityEngine.UI;

public class Privacypolicy : MonoBehaviour
{

    int agreed;
    public GameObject PRIVACY;

    // Start is called before the first frame update
    void Start()
    {
        agreed = PlayerPrefs.GetInt("Hasagreed");
        if (agreed == 2)
        {
            PRIVACY.SetActive(false);
        }
        else
        {
            PRIVACY.SetActive(true);
        }
    }


    public void ReadMore()
    {
        Application.OpenURL("http://gamesite.example/privacy.html");
    }

    public void Agree()
    {
        PlayerPrefs.SetInt("Hasagreed", 2);
        PRIVACY.SetActive(false);
    }
}
