/*
 * Runs the menu and in-game interface from one persistent instance, keeping progress and settings
 * in PlayerPrefs and passing button and keyboard input to the current player. Start fills in
 * first-launch values, refreshes the level grid, sound state and chosen ability, then loads the
 * menu. Each world's unlocked level lives under a key made of the world number followed by
 * "levelno", and the world and level loops skip slot 0. LevelManager reads the static world and
 * level numbers set by SelectWorld, Play and NextLevel, and calls back into this instance for
 * panels, lives, orbs and level-grid refreshes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;
using TapticPlugin;


[System.Serializable]
public class Buttons
{
    public Button invibtn, dashbtn, shieldbtn, shurikenbtn, jump, leftarrow, rightarrow, gamecompletemenubtn;
    public Image abilityselectbtn, abilityUpgrade, abilityPurchase;
    public Sprite dashsprite, invisprite, shieldsprite;
}

[System.Serializable]
public class Panels
{
    public GameObject gameoverpanel, gameplaypanel, completepanel, menupanel, dailyGiftPanel, levelselection,rateuspnl;
}
[System.Serializable]
public class SoundButtons
{
    public Image soundbtnImage;
    public Sprite soundonsprite, soundoffsprite;
    public AudioSource menusound;
}

[System.Serializable]
public class Worlds
{
    public LevelButtons[] levels;
    public Button worldbtn; public GameObject levelpanel;
}

[System.Serializable]
public class LevelButtons
{
    /// <summary>
    /// Unlocks this button when the stored highest level for the world is at least this level.
    /// Example with a stored 3: level 2 is unlocked and its animator is disabled, level 3 is
    /// unlocked and gets the pulsing animator, and level 4 is not touched, so it keeps its lock.
    /// </summary>
    public void checkLevelUnlock(int level, int worldno, RuntimeAnimatorController scaleupdown)
    {
        int levelno = PlayerPrefs.GetInt(worldno + "levelno");
        if (levelno>= level)
        {
            this.levelno.SetActive(true);
            levellock.SetActive(false);
            levelbtn.interactable = true;
            if (levelno== level)
            {
                // Adds the animator only once, so repeated refreshes do not stack components.
                if (!levelbtn.gameObject.GetComponent<Animator>())
                {
                    Animator a = levelbtn.gameObject.AddComponent<Animator>();
                    a.runtimeAnimatorController = scaleupdown;
                }
            }
            // After progress moves on, this stops the previously highlighted button from pulsing.
            if(levelno> 1)
            if (levelno - 1 == level)
            {
                if (levelbtn.gameObject.GetComponent<Animator>())
                    levelbtn.gameObject.GetComponent<Animator>().enabled = false;
            }
        }
    }
    public Button levelbtn;
    public GameObject levellock, levelno;
}

public class guimanager : MonoBehaviour {

    public static guimanager instance;
    public LoadingScreen load;
    public Worlds[] worlds;
    public SoundButtons soundbuttons;
    public Buttons btns;
    public Panels panels;

    public Text[] orbstext;
    public Image[] lifesimages;
    public bool deleteAllPrefs, unlockalllevels;
    public int initialOrbs;
    public AudioSource OneShotAudioSource;
    public Text WaveText;
    public RuntimeAnimatorController scaleupdownController;
    

    public Text leveltag;
    public PlayerMove player { get; set; }
    static public bool dashright = false;
    int Tcounter = 1;

    public Tutorial tutorial { get; set; }
    public bool istutorial { get; set; }
    // Use this for initialization
    void Start () {
        GameAnalytics.Initialize();
        if(unlockalllevels)
        {
            UnlockAllLevels();
        }
        // Until the tutorial is cleared, playing level 1 is the tutorial.
        istutorial = PlayerPrefs.GetInt("tutorial") != 1;
        SetFirstLaunchPrefs();
        // The static instance is set before loading starts, so the gameplay scene's LevelManager
        // can reach it, and the object survives scene changes.
        instance = this;
        DontDestroyOnLoad(instance); 
        load.ShowLoading("menu");
        SetOrbTexts();
        CheckLevelState();
        CheckSound();
        // Restores the ability from the last session; on first launch this is "dashbtn".
        SelectAbility(PlayerPrefs.GetString("selectedability"));
        LevelManager.worldno = 1;
        btns.abilityPurchase.color = Color.gray;
        disabletutorialanimators();
        leveltag.text = "Level : " + LevelManager.levelno.ToString();
    }
    public void OnNotificationClick(int index)
    {
        
        TapticManager.Notification((NotificationFeedback)index);
    }

    public void OnImpactClick(int index)
    {
       
        TapticManager.Impact((ImpactFeedback)index);
    }

    public void disabletutorialanimators()
    {
        if (!istutorial)
        {
            btns.jump.GetComponent<Animator>().enabled = false;
            btns.shurikenbtn.GetComponent<Animator>().enabled = false;
            btns.dashbtn.GetComponent<Animator>().enabled = false;
            btns.shieldbtn.GetComponent<Animator>().enabled = false;
            btns.invibtn.GetComponent<Animator>().enabled = false;
        }
        
    }

    /// <summary>
    /// Shows only the chosen world's level panel and greys the other world buttons. The chosen
    /// number becomes the static world that Play and LevelManager use.
    /// </summary>
    public void SelectWorld(int no)
    {
        for (int i = 1; i < worlds.Length; i++)
        {
            LevelManager.worldno = no;
            worlds[i].levelpanel.SetActive(i == no);
            worlds[i].worldbtn.GetComponent<Image>().color = (i == no) ? Color.white : Color.grey;
        }
    }
    /// <summary>
    /// Coroutine: shows the wave banner for two seconds of scaled time, then hides it.
    /// </summary>
    public IEnumerator ShowWaveText(int waveno)
    {
        WaveText.gameObject.SetActive(true);
        WaveText.text = "Wave " + (waveno).ToString();
        yield return new WaitForSeconds(2f);
        WaveText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks every level of every world up to the last slot as reached, clears the tutorial and
    /// sets orbs to 1000.
    /// </summary>
    public void UnlockAllLevels()
    {
        for (int i = 1; i < worlds.Length; i++)
        {
            for(int j=1; j< worlds[i].levels.Length;j++)
            {
                PlayerPrefs.SetInt(i + "levelno", j);
                PlayerPrefs.SetInt("tutorial",1);
                PlayerPrefs.SetInt("orbs", 1000);
            }           
        }
    }
    /// <summary>
    /// Refreshes lock state and highlights on every level button; it is called again after a level
    /// completes.
    /// </summary>
    public void CheckLevelState()
    {
        for (int i = 1; i < worlds.Length; i++)
        {
            for(int j=1;j<worlds[i].levels.Length;j++)
            {
                worlds[i].levels[j].checkLevelUnlock(j,i,scaleupdownController);
            }            
        }
    }
    public void PlayOneShot(AudioClip clip)
    {
        OneShotAudioSource.PlayOneShot(clip);
    }
	void Update () {

        // Keyboard input mirrors the on-screen arrows: D and A press, and releasing either one
        // stops movement.
        if (Input.GetKeyDown("d")) { Right();}
        if (Input.GetKeyUp("d")) { LeftRightRelease(); }
        if (Input.GetKeyDown("a")) { Left(); }
        if (Input.GetKeyUp("a")) { LeftRightRelease(); }
        if (deleteAllPrefs)
        {
            PlayerPrefs.DeleteAll();
        }
    }
    public void TimeScale(float scale)
    {
        Time.timeScale = scale;
    }
    /// <summary>
    /// Fades out the life icons at index lifes and above, starting from the last. Example with
    /// three icons and lifes = 2: icon 2 waits half a second and then fades out over one second,
    /// and icons 1 and 0 are set to full alpha at once. Fades ignore the time scale.
    /// </summary>
    public IEnumerator SetLivesText(int lifes)
    {
        for (int i = lifesimages.Length-1; i >=0; i--)
        {            
            if(i==lifes)
            {
                yield return new WaitForSeconds(0.5f);
            }            
            lifesimages[i].CrossFadeAlpha(i >= lifes ? 0 : 1, i==lifes?1:0, true);
        }
    }
    /// <summary>
    /// Writes the stored orb total into every orb label.
    /// </summary>
    public void SetOrbTexts()
    {
        int count = PlayerPrefs.GetInt("orbs");
        for (int i = 0; i < orbstext.Length; i++)
        {
            orbstext[i].text = count.ToString();
        }
    }
    /// <summary>
    /// Label index 2 is the in-game counter, so the array needs at least three entries.
    /// </summary>
    public void SetGameOrbsText(string count)
    {
        orbstext[2].text = count;
    }
    /// <summary>
    /// The presence of "orbs" marks a launch that has already happened. Without that key, the
    /// starting currency, ability timings, world 1 unlock, default ability, sound and rate-prompt
    /// counter are all seeded.
    /// </summary>
    void SetFirstLaunchPrefs()
    {
        if (!PlayerPrefs.HasKey("orbs"))
        {
            PlayerPrefs.SetInt("orbs", initialOrbs);
            PlayerPrefs.SetFloat("shurikencooldown", 1f);
            PlayerPrefs.SetFloat("dashcooldown", 12f);
            PlayerPrefs.SetFloat("inviduration", 7f);
            PlayerPrefs.SetFloat("invicooldown", 10f);
            PlayerPrefs.SetFloat("shieldduration", 7f);
            PlayerPrefs.SetFloat("shieldcooldown", 10f);
            PlayerPrefs.SetInt("1levelno", 1);
            PlayerPrefs.SetString("selectedability", "dashbtn");            
            PlayerPrefs.SetInt("sound", 1);
            PlayerPrefs.SetInt("rateus", 0);
        }
    }
    /// <summary>
    /// Moves the static level forward, or on to level 1 of the next world after a world's last
    /// slot. Example with level arrays of length 6: world 1 level 5 becomes world 2 level 1. At the
    /// final level of the final world it does nothing.
    /// </summary>
    public void NextLevel()
    {
        if(LevelManager.worldno==worlds.Length-1 && LevelManager.levelno== worlds[LevelManager.worldno].levels.Length - 1)
        {
            return;
        }
        if (LevelManager.levelno == worlds[LevelManager.worldno].levels.Length - 1)
        {
            LevelManager.worldno++;
            LevelManager.levelno = 1;
        }
        else { LevelManager.levelno++; }
        leveltag.text = "Level : " + LevelManager.levelno.ToString();
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, LevelManager.worldno.ToString(), LevelManager.levelno.ToString(), "Level_Progress");
    }
    public int LevelNumber(int a)
    {
        return LevelManager.levelno;
    }
    public void RetryAnalyticTrigger()
    {
    }
    /// <summary>
    /// A stored value of 4 is above 3, so SetCompletePrefs never shows the prompt again. Outside
    /// the menu, the complete panel that the prompt replaced is shown.
    /// </summary>
    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
        PlayerPrefs.SetInt("rateus", 4);
        panels.rateuspnl.SetActive(false);
        if (!panels.menupanel.activeSelf)
        {
            panels.completepanel.SetActive(true);
        }
    }
    public void Later()
    {
        // Resetting the counter to 0 brings the prompt back after three more completed levels.
        PlayerPrefs.SetInt("rateus", 0);
        panels.rateuspnl.SetActive(false);
        if (!panels.menupanel.activeSelf)
        {
            panels.completepanel.SetActive(true);
        }

    }
    /// <summary>
    /// Acts only on a grey image: it greys both shop images and then whitens the clicked one, so
    /// exactly one looks selected.
    /// </summary>
    public void InShopSelection(Image clickedimg)
    {
        if (clickedimg.color == Color.grey)
        {
            btns.abilityUpgrade.color = Color.grey;
            btns.abilityPurchase.color = Color.grey;
            clickedimg.color = Color.white;
        }
    }
    public void EnablePanel(GameObject panel)
    {
        panel.SetActive(true);
    }
    public void DisablePanel(GameObject panel)
    {
        panel.SetActive(false);
    }
    /// <summary>
    /// Sets the static level before the gameplay scene loads, because LevelManager.Start reads it.
    /// The world comes from SelectWorld.
    /// </summary>
    public void Play(int lvlno)
    {
        LevelManager.levelno = lvlno;
        soundbuttons.menusound.Pause();
        load.ShowLoading("gameplay");
        leveltag.text = "Level : " + LevelManager.levelno.ToString();
       
    }
    /// <summary>
    /// Switches the visible ability button only when the player has charges of that ability. The
    /// choice is saved either way, so an ability with zero charges is still restored at the next
    /// Start.
    /// </summary>
    public void SelectAbility(string type)
    {
        if (type == "dashbtn")
        {
            if(PlayerPrefs.GetInt("dashcount") > 0)
            {
                btns.abilityselectbtn.sprite = btns.dashsprite;
                btns.dashbtn.gameObject.SetActive(true);
                btns.invibtn.gameObject.SetActive(false);
                btns.shieldbtn.gameObject.SetActive(false);
            }
        }
        if (type == "invibtn")
        {
            if (PlayerPrefs.GetInt("invicount") > 0)
            {
                btns.abilityselectbtn.sprite = btns.invisprite;
                btns.dashbtn.gameObject.SetActive(false);
                btns.invibtn.gameObject.SetActive(true);
                btns.shieldbtn.gameObject.SetActive(false);
            }
        }
        if (type == "shieldbtn")
        {
            if (PlayerPrefs.GetInt("shieldcount") > 0)
            {
                btns.abilityselectbtn.sprite = btns.shieldsprite;
                btns.dashbtn.gameObject.SetActive(false);
                btns.invibtn.gameObject.SetActive(false);
                btns.shieldbtn.gameObject.SetActive(true);
            }
        }
        PlayerPrefs.SetString("selectedability", type);
    }
    public void Quit()
    {
        Application.Quit();
    }
    /// <summary>
    /// Flips the stored flag between 0 and 1 and pauses or resumes all audio to match. Any other
    /// stored value leaves everything unchanged.
    /// </summary>
    public void ToggleSound()
    {
        int soundpref = PlayerPrefs.GetInt("sound");
        if (soundpref == 0)
        {
            AudioListener.pause = false;
            PlayerPrefs.SetInt("sound", 1);
            soundbuttons.soundbtnImage.sprite = soundbuttons.soundonsprite;
        }
         else if(soundpref == 1)
        {
            AudioListener.pause = true;
            PlayerPrefs.SetInt("sound", 0);
            soundbuttons.soundbtnImage.sprite = soundbuttons.soundoffsprite;
        }
    }
    /// <summary>
    /// Applies the stored sound flag at startup without changing it.
    /// </summary>
    void CheckSound()
    {
        int soundpref = PlayerPrefs.GetInt("sound");
        if (soundpref == 0)
        {
            AudioListener.pause = true;
            soundbuttons.soundbtnImage.sprite = soundbuttons.soundoffsprite;            
        }
        else if (soundpref == 1)
        {
            AudioListener.pause = false;
            soundbuttons.soundbtnImage.sprite = soundbuttons.soundonsprite;
        }
    }
    public void Right(){
        if(player)
        player.Right();
    }
    /// <summary>
    /// Sets the shared static dash direction; true means right.
    /// </summary>
    public void dashmoveright()
    {
        dashright = true;
    }
    public void dashmoveleft()
    {
        dashright = false;
    }
    public void Left(){        
        if(player)
        player.Left();
    }
    public void LeftRightRelease()
    {
        if(player)
        player.ReleaseArrowKeys();
    }
    public void Jump(){
        player.Jump();
    }
    public void ShootShuriken()
    {
        player.shootShuriken();
    }
    /// <summary>
    /// Uses one dash charge, if any remain. The tutorial does not spend charges, but the count is
    /// still written back.
    /// </summary>
    public void DashAttack()
    {
        int dashcount = PlayerPrefs.GetInt("dashcount");
        if (dashcount > 0)
        {
            player.Dash();
            if(!istutorial)
            dashcount--;
            PlayerPrefs.SetInt("dashcount", dashcount);
        }
    }
    public void Invisibility()
    {
        int invicount = PlayerPrefs.GetInt("invicount");
        if (invicount > 0)
        {
            player.shoot.Invisibility();
            if (!istutorial)
                invicount--;
            PlayerPrefs.SetInt("invicount", invicount);
        }
    }
    public void Shield()
    {
        int shieldcount = PlayerPrefs.GetInt("shieldcount");
        if (shieldcount > 0)
        {
            player.shoot.Shield();
            if (!istutorial)
                shieldcount--;
            PlayerPrefs.SetInt("shieldcount", shieldcount);
        }
    }
}
