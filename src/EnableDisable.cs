/*
 * Multipurpose UI and hazard behaviour whose role comes from panels. Once guimanager exists,
 * OnEnable prepares that role: a menu refresh, the game-over rewarded button, the shop's
 * daily-reward lock, ability buttons loading count and cooldown from PlayerPrefs, or the
 * level-complete summary. Update runs the shop countdown while settime is set and moves a spear
 * upward until it reaches ground. It also drives the cooldown fill for ability buttons. The spear
 * kills an unshielded player on contact.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EnableDisable : MonoBehaviour
{
    public enum panel
    { menu, gameover, shop, dashbtn, invibtn, shieldbtn, shurikenbtn, levelselectionpanel, completepanel, spear }
    public panel panels;

    public GameObject rewardedvideoButton;
    public Text hours;
    public Text minutes;
    public Text seconds;
    public Text availabletext;
    bool settime;
    public AudioClip spearhit;
    public Image cooldownimage;
    /// <summary>
    /// Cooldown length read from PlayerPrefs and the seconds still left; both reset to the stored
    /// value whenever the button is interactable.
    /// </summary>
    float cooldowntime;
    float currtime;
    Button abilitybtn;
    /// <summary>
    /// Cleared once the spear reaches ground, which stops its movement.
    /// </summary>
    bool keepmoving = true;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (settime)
        {
            settimer();
        }
        else if (hours && panels != panel.completepanel)
        {
            hours.transform.parent.gameObject.SetActive(false);
        }
        if (panels == panel.spear && keepmoving)
        {
            // Translate works in local space by default, so the spear moves 30 units per second
            // along its own up axis.
            transform.Translate(Vector2.up * 30 * Time.deltaTime);
        }
        if (panels == panel.dashbtn
        || panels == panel.invibtn
        || panels == panel.shieldbtn
        || panels == panel.shurikenbtn)
        {
            CooldownTimer();
        }
    }

    void CooldownTimer()
    {
        // Counts down only while the button is non-interactable, and resets while it is interactable.
        // Example: a 10 s cooldown with 4 s elapsed gives fill 0.6.
        if (!abilitybtn.interactable)
        {
            currtime -= Time.deltaTime;
            cooldownimage.fillAmount = currtime / cooldowntime;
        }
        else
        {
            cooldownimage.fillAmount = 0;
            currtime = cooldowntime;
        }
    }

    public void OnEnable()
    {
        if (guimanager.instance)
        {
            int availablecount = 0;
            switch (panels)
            {
                case panel.menu:
                    guimanager.instance.SetOrbTexts();
                    guimanager.instance.soundbuttons.menusound.UnPause();
                    break;
                case panel.gameover:
                    rewardedvideoButton.SetActive(true);
                    break;
                case panel.shop:
                    // A reward end time still in the future locks the rewarded button and turns on
                    // the per-frame countdown in Update.
                    if (!settimer())
                    {
                        rewardedvideoButton.GetComponent<Button>().interactable = true;
                        settime = false;
                    }
                    else
                    {
                        rewardedvideoButton.GetComponent<Button>().interactable = false;
                        settime = true;
                    }
                    break;
                case panel.dashbtn:
                    abilitybtn = GetComponent<Button>();
                    availablecount = PlayerPrefs.GetInt("dashcount");
                    availabletext.text = availablecount.ToString();
                    cooldowntime = currtime = PlayerPrefs.GetFloat("dashcooldown");
                    cooldownimage.fillAmount = 0;
                    // Grey marks an ability with no uses left, meaning a count of 0 or below.
                    GetComponent<Image>().color = (availablecount <= 0) ? Color.grey : Color.white;
                    break;
                case panel.invibtn:
                    abilitybtn = GetComponent<Button>();
                    availablecount = PlayerPrefs.GetInt("invicount");
                    availabletext.text = availablecount.ToString();
                    cooldowntime = currtime = PlayerPrefs.GetFloat("invicooldown");
                    cooldownimage.fillAmount = 0;
                    GetComponent<Image>().color = (availablecount <= 0) ? Color.grey : Color.white;
                    break;
                case panel.shieldbtn:
                    abilitybtn = GetComponent<Button>();
                    availablecount = PlayerPrefs.GetInt("shieldcount");
                    availabletext.text = availablecount.ToString();
                    cooldowntime = currtime = PlayerPrefs.GetFloat("shieldcooldown");
                    cooldownimage.fillAmount = 0;
                    GetComponent<Image>().color = (availablecount <= 0) ? Color.grey : Color.white;
                    break;
                case panel.levelselectionpanel:
                    break;
                case panel.shurikenbtn:
                    abilitybtn = GetComponent<Button>();
                    // The shuriken button has no stored count, only a cooldown.
                    cooldowntime = currtime = PlayerPrefs.GetFloat("shurikencooldown");
                    cooldownimage.fillAmount = 0;
                    break;
                case panel.completepanel:
                    // All three timer labels are reused to show the world number, e.g. "x2".
                    seconds.text = minutes.text = hours.text = "x" + LevelManager.worldno.ToString();
                    availabletext.text = "x" + FindObjectOfType<LevelManager>().orbsCollected.ToString();
                    break;
            }
        }
    }
    /// <summary>
    /// If the saved "dailyorbs" time is still ahead, writes zero-padded hours, minutes and seconds
    /// and returns true; 1 h 5 min 9 s left shows 01, 05, 09. A missing key uses the current time,
    /// which is not ahead, so it returns false.
    /// </summary>
    bool settimer()
    {
        DateTime endTime = (PlayerPrefs.HasKey("dailyorbs")) ? DateTime.Parse(PlayerPrefs.GetString("dailyorbs")) : DateTime.Now;
        if (endTime > DateTime.Now)
        {
            hours.transform.parent.gameObject.SetActive(true);
            TimeSpan timeUntilEnd = endTime.Subtract(DateTime.Now);
            hours.text = timeUntilEnd.Hours.ToString("00");
            minutes.text = timeUntilEnd.Minutes.ToString("00");
            seconds.text = timeUntilEnd.Seconds.ToString("00");
            return true;
        }
        else
        {
            return false;
        }
    }
    private void OnTriggerEnter2D(Collider2D hit)
    {
        // Player contact is checked first. Any other collider on the Ground layer ends the spear's
        // flight, turns off its collider and plays the hit sound once.
        if (hit.tag == "Player" && panels == panel.spear)
        {
            PlayerMove player = hit.GetComponentInParent<PlayerMove>();
            if (!player.shield)
            {
                player.Death(false);
            }
        }
        else if (hit.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            keepmoving = false;
            GetComponent<Collider2D>().enabled = false;
            guimanager.instance.OneShotAudioSource.PlayOneShot(spearhit);
        }
    }
}
