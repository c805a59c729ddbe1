/*
 * Runs the daily reward clock and pays rewards from PlayerPrefs. SetText runs every frame: it
 * shows a countdown to "RewardTime", marks the reward ready once that time has passed, and
 * restarts the streak when a day or more is missed. RewardBtn pays the reward at "curreward",
 * moves the index on, sets the next time to tomorrow at midnight and redraws the slot.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiftManager : MonoBehaviour
{
    public Text hours;

    public Text minutes;

    public Text seconds;

    public Text inhours;

    public Text inminutes;

    public Text inseconds;

    public Button rewardbutton;

    private DateTime rewardTime;

    /// <summary>
    /// Set by the slot showing the claim button. RewardBtn calls OnEnable on it, so it must be set
    /// before a claim.
    /// </summary>
    public GiftEnableDisable genabledisable { get; set; }

    public int daysDif { get; set; }

    public bool RewardReady { get; set; }

    private void Start()
    {
    }

    public void SetText()
    {
        // With no stored time, now is used, so the reward counts as ready straight away.
        this.rewardTime = PlayerPrefs.HasKey("RewardTime") ? DateTime.Parse(PlayerPrefs.GetString("RewardTime")) : DateTime.Now;
        TimeSpan timeSpan = this.rewardTime.Subtract(DateTime.Now);
        if (this.rewardTime > DateTime.Now)
        {
            this.hours.text = timeSpan.Hours.ToString("00");
            this.minutes.text = timeSpan.Minutes.ToString("00");
            this.seconds.text = timeSpan.Seconds.ToString("00");
            this.inhours.text = timeSpan.Hours.ToString("00");
            this.inminutes.text = timeSpan.Minutes.ToString("00");
            this.inseconds.text = timeSpan.Seconds.ToString("00");
            this.rewardbutton.GetComponent<Animator>().enabled = false;
            this.RewardReady = false;
        }
        else if (Mathf.Abs(timeSpan.Days) < 1)
        {
            if (this.once)
            {
                guimanager.instance.panels.dailyGiftPanel.SetActive(true);
                this.once = false;
            }
            this.hours.text = this.minutes.text = this.seconds.text = "00";
            this.rewardbutton.GetComponent<Animator>().enabled = true;
            this.RewardReady = true;
        }
        else if (Mathf.Abs(timeSpan.Days) > 0)
        {
            // Resets the streak and stores today's midnight. That time is already past by less
            // than a day, so the next frame reports reward 0 as ready.
            PlayerPrefs.SetInt("curreward", 0);
            PlayerPrefs.SetString("RewardTime", DateTime.Now.Date.ToString());
        }
        this.daysDif = Mathf.Abs(timeSpan.Days);
    }

    private void Update()
    {
        this.SetText();
    }

    private void RewardGift(int reward)
    {
        DateTime dateTime = DateTime.Now.Date;
        // Index 0 may always be claimed, which lets a reset streak be collected at once.
        if (DateTime.Now > this.rewardTime || reward == 0)
        {
            switch (reward)
            {
                case 0:
                    this.SetPrefs("orbs", 10);
                    reward++;
                    break;
                case 1:
                    this.SetPrefs("dashcount", 2);
                    reward++;
                    break;
                case 2:
                    this.SetPrefs("orbs", 25);
                    reward++;
                    // Reward 2 also opens the third-reward panel, then stores 3 as the next index.
                    FindObjectOfType<thirdreward>().openpanel();
                    break;
                case 3:
                    this.SetPrefs("shieldcount", 3);
                    reward++;
                    break;
                case 4:
                    this.SetPrefs("orbs", 35);
                    reward++;
                    break;
                case 5:
                    this.SetPrefs("invicount", 3);
                    reward++;
                    break;
                case 6:
                    this.SetPrefs("orbs", 45);
                    reward++;
                    break;
                case 7:
                    this.SetPrefs("dashcount", 3);
                    this.SetPrefs("shieldcount", 3);
                    this.SetPrefs("invicount", 3);
                    reward++;
                    break;
                case 8:
                    this.SetPrefs("orbs", 60);
                    // The ninth reward wraps the streak back to the first.
                    reward = 0;
                    break;
            }
            // The next claim unlocks at tomorrow's midnight, not 24 hours from now.
            dateTime = dateTime.AddDays(1.0);
            guimanager.instance.SetOrbTexts();
            PlayerPrefs.SetInt("curreward", reward);
            PlayerPrefs.SetString("RewardTime", dateTime.ToString());
        }
    }

    private void SetPrefs(string prefname, int incby)
    {
        // GetInt returns 0 for a missing key, so the first grant starts from zero.
        int value = PlayerPrefs.GetInt(prefname);
        value += incby;
        PlayerPrefs.SetInt(prefname, value);
    }

    public void RewardBtn(GameObject claimbtn)
    {
        int currentReward = PlayerPrefs.GetInt("curreward");
        this.RewardGift(currentReward);
        claimbtn.SetActive(false);
        this.genabledisable.OnEnable();
    }

    /// <summary>
    /// Stops the daily gift panel from opening more than once per GiftManager instance.
    /// </summary>
    private bool once = true;
}
