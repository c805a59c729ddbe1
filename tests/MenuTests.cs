/*
 * Drives the menu scene through the static Game helpers: each test starts the game with seeded
 * saved preferences and a script of steps, then checks PlayerPrefs keys, scene objects and the
 * text the run has written. Start takes the seed as lines of name, type and value plus a
 * semicolon-separated script of waits, clicks and other steps, and returns the output. Do runs
 * more steps on the same run and returns their output, while Restart begins again with the saved
 * preferences kept. Gm is the menu manager whose worlds, buttons and panels are read directly, and
 * Int reads an integer preference.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MenuTests
{
    [Fact]
    public void FirstLaunchStoresTheDefaultsAndLoadsTheMenu()
    {
        // An empty seed means no saved preferences, so this is a first launch and every default
        // must be written; the dd check matches whatever day the test runs.
        string o = Start("", "wait 0.1");
        Assert.Contains("analytics: initialize", o);
        Assert.Contains("log: starting date " + DateTime.Now.ToString("dd"), o);
        Assert.DoesNotContain("exception", o);
        // These defaults, a 12 s dash cooldown and a 7 s shield duration, are the values the
        // upgrade and gameplay timings build on.
        Assert.Equal(12f, PlayerPrefs.GetFloat("dashcooldown"));
        Assert.Equal(7f, PlayerPrefs.GetFloat("shieldduration"));
        Assert.Equal("dashbtn", PlayerPrefs.GetString("selectedability"));
        // Only level 1 of world 1 is unlocked, sound is on and the rate prompt is unanswered.
        Assert.Equal(new[] { 1, 1, 0 }, new[] { Int("1levelno"), Int("sound"), Int("rateus") });
        Assert.Equal(100, Int("orbs"));
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.False(Active("Loading"));
        Assert.Equal("100", Get<Text>("Menu/Orbs").text);
        Assert.True(Gm.worlds[1].levels[1].levelbtn.interactable);
        Assert.False(Gm.worlds[1].levels[2].levelbtn.interactable);
        Assert.Equal("soundon", Gm.soundbuttons.soundbtnImage.sprite.name);
        Assert.True(Gm.btns.jump.GetComponent<Animator>().enabled);
        // A second Splash must not leave a second SplashPlay or start the logo movie again;
        // splitting the output on the movie line gives two pieces for exactly one occurrence.
        UnityEngine.Object.Instantiate(Find("Splash"), Vector3.zero, Quaternion.identity);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SplashPlay>());
        Assert.Equal(2, Output.Split("movie: Logo Animation LQ.mp4").Length);
    }

    [Fact]
    public void PrivacyPanelStaysUntilAgreed()
    {
        Start("", "wait 0.1");
        Assert.True(Active("Privacy"));
        // Reading more opens the policy page but does not dismiss the panel, so a restart shows it
        // again.
        Assert.Contains("url: http://gamesite.example/privacy.html", Do("click ReadMore"));
        Restart("wait 0.1");
        Assert.True(Active("Privacy"));
        Do("click Agree");
        // Only agreeing, which stores 2 under Hasagreed, hides the panel on later starts.
        Assert.Equal(2, Int("Hasagreed"));
        Assert.False(Active("Privacy"));
        Restart("wait 0.1");
        Assert.False(Active("Privacy"));
    }

    [Fact]
    public void TapjoyHearsEverySceneChangeAndInstallsOnce()
    {
        string o = Start(Ready, "wait 0.1");
        // Each scene is named with its build index, and every change is written in the order
        // unloaded, active-scene change, loaded, after the single install line.
        Assert.Contains("tapjoy: installed, user id ''\ntapjoy: active scene none -> boot 0\ntapjoy: loaded boot 0", o);
        Assert.Contains("tapjoy: unloaded boot 0\ntapjoy: active scene boot 0 -> menu 1\ntapjoy: loaded menu 1", o);
        SceneManager.LoadScene("wheel");
        Assert.Contains("tapjoy: unloaded menu 1\ntapjoy: active scene menu 1 -> wheel 3\ntapjoy: loaded wheel 3", Do("wait 0.1"));
        SceneManager.LoadScene("boot");
        // Loading boot a second time writes no install line, so setup happens once per run.
        Assert.DoesNotContain("installed", Do("wait 0.1"));
    }

    [Fact]
    public void WorldSelectionShowsItsLevelsUnlockedUpToTheSavedOne()
    {
        // Play turns off the jump button's idle animation; picking world 2 shows only its level
        // panel and greys the other world's tile.
        Start(Ready, "wait 0.1; click Play; click World2");
        Assert.False(Gm.btns.jump.GetComponent<Animator>().enabled);
        Assert.True(Gm.worlds[2].levelpanel.activeSelf);
        Assert.False(Gm.worlds[1].levelpanel.activeSelf);
        Assert.Equal(Color.grey, Get<Image>("World1").color);
        Assert.Equal(Color.white, Get<Image>("World2").color);
        // World 2 has no saved progress, so even its first level stays locked.
        Assert.False(Gm.worlds[2].levels[1].levelbtn.interactable);
        // The animator marks the highest unlocked level: with 1levelno at 1 it is level 1, and
        // after raising it to 2 CheckLevelState moves the mark to level 2.
        var first = Gm.worlds[1].levels[1];
        Assert.True(first.levelbtn.GetComponent<Animator>().enabled);
        Assert.False(first.levellock.activeSelf);
        PlayerPrefs.SetInt("1levelno", 2);
        Gm.CheckLevelState();
        Assert.False(first.levelbtn.GetComponent<Animator>().enabled);
        Assert.True(Gm.worlds[1].levels[2].levelbtn.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void UnlockAllLevelsFlagUnlocksEveryWorld()
    {
        Start("");
        // The flag is set before the first wait lets the scene run.
        UnityEngine.Object.FindObjectOfType<guimanager>().unlockalllevels = true;
        Do("wait 0.1");
        // With the flag, world 1 sits at level 2, world 2 opens at level 1 and the tutorial counts
        // as done.
        Assert.Equal(new[] { 2, 1, 1 }, new[] { Int("1levelno"), Int("2levelno"), Int("tutorial") });
        Assert.True(Gm.worlds[2].levels[1].levelbtn.interactable && !Gm.istutorial);
    }

    [Fact]
    public void SelectAbilityShowsOnlyTheChosenButtonWhileItHasCharges()
    {
        // Shield charges are seeded to 0, and the invisibility choice must survive the restart.
        Start(Ready + "shieldcount int 0\n", "wait 0.1; click SelectInvisibility");
        Restart("wait 0.1");
        Assert.Equal(Gm.btns.invisprite, Gm.btns.abilityselectbtn.sprite);
        Assert.True(Gm.btns.invibtn.gameObject.activeSelf);
        Assert.False(Gm.btns.dashbtn.gameObject.activeSelf || Gm.btns.shieldbtn.gameObject.activeSelf);
        // Choosing shield saves the choice, yet with no shield charges the invisibility button
        // stays shown.
        Do("click SelectShield");
        Assert.Equal("shieldbtn", PlayerPrefs.GetString("selectedability"));
        Assert.True(Gm.btns.invibtn.gameObject.activeSelf);
        Do("click ShopButton; click PurchaseTab");
        Assert.Equal(Color.white, Gm.btns.abilityPurchase.color);
        Assert.Equal(Color.grey, Gm.btns.abilityUpgrade.color);
        // The purchase tab stays selected on a second click instead of toggling.
        Do("click PurchaseTab");
        Assert.Equal(Color.white, Gm.btns.abilityPurchase.color);
    }

    [Fact]
    public void UpgradeSpendsOrbsOnlyWhenAffordableAndNotMaxed()
    {
        // Shuriken starts at upgrade 5, its maximum.
        Start(Ready + "shurikencurrUpgradeNo int 5\n", "wait 0.1; click ShopButton; wait 0.1");
        PlayerPrefs.SetInt("orbs", 15);
        // Worked case: with 15 orbs the first dash upgrade costs 10, leaving 5, sets the level to
        // 1 and cuts the cooldown from 12 to 11.
        string o = Do("click UpgradeDash");
        Assert.Contains("analytics: resource Source, Dash  Update, 1, UpGrade, Shop", o);
        Assert.Equal(new[] { 5, 1 }, new[] { Int("orbs"), Int("dashcurrUpgradeNo") });
        Assert.Equal(11f, PlayerPrefs.GetFloat("dashcooldown"));
        Assert.Equal("10", Get<Text>("DashUpgrade/Cost").text);
        // Right after buying the cost label still reads 10; after 1.3 s it shows cost 20, level 2
        // (one above the stored 1) and cooldown 11.
        Do("wait 1.3");
        Assert.Equal("20 2 11", Get<Text>("DashUpgrade/Cost").text + " " + Get<Text>("DashUpgrade/Level").text + " " + Get<Text>("DashUpgrade/Cooldown").text);
        // With 5 orbs against a cost of 20 the purchase is refused with the notenoughorbs
        // animation and nothing is spent.
        Do("click UpgradeDash");
        Assert.Equal("notenoughorbs", Get<Animator>("DashUpgrade").state);
        Assert.Equal(new[] { 5, 1 }, new[] { Int("orbs"), Int("dashcurrUpgradeNo") });
        Assert.Equal("MaxUpgraded", Get<Text>("ShurikenUpgrade/Cost").text);
        // A maxed ability is not bought even with 500 orbs.
        PlayerPrefs.SetInt("orbs", 500);
        Do("click UpgradeShuriken");
        Assert.Equal(new[] { 500, 5 }, new[] { Int("orbs"), Int("shurikencurrUpgradeNo") });
    }

    /// <summary>
    /// Each row seeds an upgrade level, buys one upgrade with 100 orbs and compares to three
    /// decimals: shuriken from 0 gives cooldown 0.95 and no duration; invisibility from 3, 4 and 5
    /// gives 9 and 7, 9 and 7.25, 10 and 7.25; shield from 4 and 5 gives 9 and 7, 10 and 7.5.
    /// </summary>
    [Theory]
    [InlineData("Shuriken", "shurikencurrUpgradeNo int 0", 0.95f, 0f)]
    [InlineData("Invisibility", "invicurrUpgradeNo int 3", 9f, 7f)]
    [InlineData("Invisibility", "invicurrUpgradeNo int 4", 9f, 7.25f)]
    [InlineData("Invisibility", "invicurrUpgradeNo int 5", 10f, 7.25f)]
    [InlineData("shield", "shieldcurrUpgradeNo int 4", 9f, 7f)]
    [InlineData("shield", "shieldcurrUpgradeNo int 5", 10f, 7.5f)]
    public void EachAbilityUpgradesByItsOwnRule(string ability, string level, float cooldown, float duration)
    {
        Start(Ready + level + "\n", "wait 0.1; click ShopButton; wait 0.1");
        PlayerPrefs.SetInt("orbs", 100);
        Do("click Upgrade" + ability);
        string prefix = ability == "Shuriken" ? "shuriken" : ability == "shield" ? "shield" : "invi";
        Assert.Equal(cooldown, PlayerPrefs.GetFloat(prefix + "cooldown"), 3);
        Assert.Equal(duration, PlayerPrefs.GetFloat(prefix + "duration"), 3);
    }

    [Fact]
    public void DailyGiftOpensWhenDueAndClaimsTodaysReward()
    {
        // A RewardTime of today's midnight is already due, so the gift opens at curreward 1: day 0
        // shows claimed, day 1 is claimable at full alpha and the others are half transparent.
        Start(Ready + "curreward int 1\nRewardTime string " + DateTime.Now.Date + "\n", "wait 0.1");
        Assert.True(Active("DailyGift") && Get<Animator>("Gift").enabled);
        Assert.True(Active("Day0/Claimed") && Active("Day1/Claim") && !Active("Day2/Claim"));
        Assert.Equal(new[] { 0.5f, 1f, 0.5f }, new[] { Get<Image>("Day0").color.a, Get<Image>("Day1").color.a, Get<Image>("Day2").color.a });
        Do("click Claim; wait 0.1");
        Assert.Equal(new[] { 4, 2 }, new[] { Int("dashcount"), Int("curreward") });
        // The next gift is due at tomorrow's midnight, and the hours label shows the remaining
        // whole hours in two digits, e.g. 08 when claimed at 15:30.
        DateTime next = DateTime.Now.Date.AddDays(1);
        Assert.Equal(next.ToString(), PlayerPrefs.GetString("RewardTime"));
        Assert.Equal((next - DateTime.Now).Hours.ToString("00"), Get<Text>("DailyGift/Hours").text);
        Assert.True(Active("Day1/Claimed") && !Get<Animator>("Gift").enabled);
    }

    /// <summary>
    /// Day 8 claimed on time gives 60 orbs and wraps curreward to 0; day 5 claimed three days late
    /// gives 10 orbs and sets curreward to 1, so the streak starts over.
    /// </summary>
    [Theory]
    [InlineData(8, 0, 60, 0)]
    [InlineData(5, 3, 10, 1)]
    public void GiftDaysWrapAndALateClaimRestarts(int day, int daysLate, int orbs, int next)
    {
        Start(Ready + "curreward int " + day + "\nRewardTime string " + DateTime.Now.Date.AddDays(-daysLate) + "\n", "wait 0.1");
        // Orbs are zeroed so the total equals the reward alone.
        PlayerPrefs.SetInt("orbs", 0);
        Do("click Claim");
        Assert.Equal(new[] { orbs, next }, new[] { Int("orbs"), Int("curreward") });
    }

    [Fact]
    public void ThirdRewardLogsTheDaysAndGivesShields()
    {
        // A quit date of 01 makes the logged difference today's day of month minus 1, e.g. 14 on
        // the 15th.
        string o = Start(Ready + "date_time_on_Quit string 01\ncurreward int 2\nRewardTime string " + DateTime.Now.Date + "\n", "wait 0.1");
        Assert.Contains("log: Last date 01\nlog:  total difference " + (DateTime.Now.Day - 1), o);
        // Claiming day 2 opens the third-reward panel, whose own claim leaves 7 shield charges.
        Do("click Claim");
        Assert.True(Active("ThirdReward"));
        Do("click ClaimThird; click CloseThird");
        Assert.Equal(7, Int("shieldcount"));
        Assert.False(Active("ThirdReward"));
        // Ending the host stores today's day in dd form as the next quit date.
        Host.End();
        Assert.Equal(DateTime.Now.ToString("dd"), PlayerPrefs.GetString("date_time_on_Quit"));
    }

    [Fact]
    public void SoundToggleIsKeptAtTheNextStartAndInLevels()
    {
        // Muting saves 0 and pauses the audio listener, and the pause is applied again on restart.
        Start(Ready, "wait 0.1; click Sound");
        Assert.True(Int("sound") == 0 && AudioListener.pause);
        Assert.Equal("soundoff", Gm.soundbuttons.soundbtnImage.sprite.name);
        Restart("wait 0.1");
        Assert.True(AudioListener.pause);
        // While muted no sound line is written in a level; ToggleSound resumes audio and the jump
        // sound appears.
        Assert.DoesNotContain("sound:", Do("click Play; click Level1-1; wait 0.1; click Jump"));
        Gm.ToggleSound();
        Assert.True(Int("sound") == 1 && !AudioListener.pause);
        Assert.Contains("sound: jump", Do("click Jump"));
    }

    [Fact]
    public void RateUsOpensTheStoreAndLaterBringsItBack()
    {
        Level();
        Gm.panels.rateuspnl.SetActive(true);
        // Later stores 0 under rateus and returns to the level-complete panel, while rating opens
        // the store page and stores 4.
        Do("click Later");
        Assert.True(Int("rateus") == 0 && Active("Complete"));
        Gm.panels.rateuspnl.SetActive(true);
        Assert.Contains("url: https://play.google.com/store/apps/dev?id=0000000000000000000", Do("click RateButton"));
        Assert.Equal(4, Int("rateus"));
        // In the menu, rating closes the prompt without bringing up the complete panel.
        Start(Ready, "wait 0.1");
        Gm.panels.rateuspnl.SetActive(true);
        Do("click RateButton");
        Assert.False(Active("Complete") || Active("RateUs"));
    }

    [Fact]
    public void HapticButtonsReachTheDeviceAndQuitEndsTheRun()
    {
        Start(Ready, "wait 0.1");
        // Each haptic button writes one line naming its kind.
        Assert.Equal("haptic: notification Success\nhaptic: impact Heavy\n", Do("click Notification; click Impact"));
        Do("click Quit");
        Assert.True(Engine.quit);
    }
}
