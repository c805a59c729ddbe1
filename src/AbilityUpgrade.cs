/*
 * Runs one shop entry that upgrades the ability chosen by abilitytype and keeps progress in
 * PlayerPrefs. OnEnable starts SetText with no delay. SetText loads the saved upgrade count and
 * stat values into both label sets. Upgrade spends orbs from the shared "orbs" key and changes the
 * stored cooldown or duration through UpgradePref. It then saves the new count, fires an animator
 * trigger and reruns SetText after 1.3 seconds. Cost is indexed by the current count, so its
 * length is the number of upgrades on offer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class AbilityUpgrade : MonoBehaviour
{
    public enum AbilityType
    {
        Dash, Shuriken, Invisibility, shield
    }

    public AbilityType abilitytype;
    /// <summary>
    /// Orb price of each step, indexed by the number of upgrades already bought; with five entries,
    /// a count of 5 means fully upgraded.
    /// </summary>
    public int[] Cost;
    public Texts texts;
    public Texts animationtexts;
    private int currUpgradeNo;
    public Animator anim;

    private void OnEnable()
    {

        StartCoroutine(SetText(0));
    }
    /// <summary>
    /// Missing keys read as 0, so a fresh save shows a count of 0 and a cooldown of 0.
    /// </summary>
    IEnumerator SetText(float delay)
    {
        yield return new WaitForSeconds(delay);

        switch (abilitytype)
        {
            case AbilityType.Dash:
                currUpgradeNo = PlayerPrefs.GetInt("dashcurrUpgradeNo");
                texts.Abilitycooldown.text = animationtexts.Abilitycooldown.text = PlayerPrefs.GetFloat("dashcooldown").ToString();
                break;
            case AbilityType.Shuriken:
                currUpgradeNo = PlayerPrefs.GetInt("shurikencurrUpgradeNo");
                texts.Abilitycooldown.text = animationtexts.Abilitycooldown.text = PlayerPrefs.GetFloat("shurikencooldown").ToString();
                break;
            case AbilityType.Invisibility:
                currUpgradeNo = PlayerPrefs.GetInt("invicurrUpgradeNo");
                texts.Abilitycooldown.text = animationtexts.Abilitycooldown.text = PlayerPrefs.GetFloat("invicooldown").ToString();
                texts.Abilityduration.text = animationtexts.Abilityduration.text = PlayerPrefs.GetFloat("inviduration").ToString();
                break;
            case AbilityType.shield:
                currUpgradeNo = PlayerPrefs.GetInt("shieldcurrUpgradeNo");
                texts.Abilitycooldown.text = animationtexts.Abilitycooldown.text = PlayerPrefs.GetFloat("shieldcooldown").ToString();
                texts.Abilityduration.text = animationtexts.Abilityduration.text = PlayerPrefs.GetFloat("shieldduration").ToString();
                break;
        }
        // Once every step is bought, the label shows MaxUpgraded instead of reading past the
        // array; only the static set gets a cost.
        texts.AbilityCost.text = (currUpgradeNo < Cost.Length) ? Cost[currUpgradeNo].ToString() : "MaxUpgraded";
        // Shows the count plus one, so a stored 0 displays as 1.
        texts.CurrNoOfUpgrade.text = animationtexts.CurrNoOfUpgrade.text = (currUpgradeNo + 1).ToString();
    }

    public void Upgrade()
    {
        int orbs = PlayerPrefs.GetInt("orbs");
        // Once maxed, the index clamps to the last cost so the lookup stays in range. This only
        // plays the warning trigger; each case below checks affordability again itself.
        if (orbs < Cost[currUpgradeNo < Cost.Length ? currUpgradeNo : Cost.Length - 1])
        {
           anim.SetTrigger("notenoughorbs");
        }
        switch (abilitytype)
        {
            case AbilityType.Dash:
                // A purchase needs a remaining step and enough orbs; otherwise this case changes
                // nothing.
                if (currUpgradeNo < Cost.Length && orbs >= Cost[currUpgradeNo])
                {
                    orbs -= Cost[currUpgradeNo];
                    PlayerPrefs.SetInt("orbs", orbs);
                    UpgradePref("dashcooldown", -1f);
                    currUpgradeNo++;
                    PlayerPrefs.SetInt("dashcurrUpgradeNo", currUpgradeNo);
                    anim.SetTrigger("dashupgrade");
                    // The labels keep the old values for 1.3 s after the trigger fires.
                    StartCoroutine(SetText(1.3f));
                    GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Dash  Update", currUpgradeNo, "UpGrade", "Shop");
                }
                break;
            case AbilityType.Shuriken:
                if (currUpgradeNo < Cost.Length && orbs >= Cost[currUpgradeNo])
                {
                    orbs -= Cost[currUpgradeNo];
                    PlayerPrefs.SetInt("orbs", orbs);
                    // UpgradePref takes the absolute value, so a 0.03 s cooldown becomes 0.02
                    // rather than negative.
                    UpgradePref("shurikencooldown", -0.05f);
                    currUpgradeNo++;
                    PlayerPrefs.SetInt("shurikencurrUpgradeNo", currUpgradeNo);
                    anim.SetTrigger("shurikenupgrade");
                    StartCoroutine(SetText(1.3f));
                    GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Shuriken  Update", currUpgradeNo, "UpGrade", "Shop");
                }
                break;
            case AbilityType.Invisibility:
                if (currUpgradeNo < Cost.Length && orbs >= Cost[currUpgradeNo])
                {
                    orbs -= Cost[currUpgradeNo];
                    PlayerPrefs.SetInt("orbs", orbs);
                    // Steps 0 to 3 only lower the cooldown. Step 4 lowers the cooldown and adds
                    // 0.25 s of duration. Later steps only add duration.
                    if (currUpgradeNo>=4)
                    {
                        UpgradePref("inviduration", 0.25f);
                    }
                    if (currUpgradeNo < 5)
                    {
                        UpgradePref("invicooldown", -1);
                    }
                    currUpgradeNo++;
                    PlayerPrefs.SetInt("invicurrUpgradeNo", currUpgradeNo);
                    anim.SetTrigger("invisibilityupgrade");
                    StartCoroutine(SetText(1.3f));
                    GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Invisibility  Update", currUpgradeNo, "UpGrade", "Shop");
                }
                break;
            case AbilityType.shield:
                if (currUpgradeNo < Cost.Length && orbs >= Cost[currUpgradeNo])
                {
                    orbs -= Cost[currUpgradeNo];
                    PlayerPrefs.SetInt("orbs", orbs);
                    // These ranges do not overlap: steps 0 to 4 cut the cooldown by one second,
                    // and step 5 onward adds 0.5 s of duration.
                    if (currUpgradeNo >= 5)
                    {
                        UpgradePref("shieldduration", 0.5f);
                    }
                    if (currUpgradeNo<5)
                    {
                        UpgradePref("shieldcooldown", -1);
                    }
                    currUpgradeNo++;
                    PlayerPrefs.SetInt("shieldcurrUpgradeNo", currUpgradeNo);
                    anim.SetTrigger("shieldupgrade");
                    StartCoroutine(SetText(1.3f));
                    GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Orbs Update", currUpgradeNo, "UpGrade", "Shop");
                }
                break;
        }
        guimanager.instance.SetOrbTexts();
    }
    /// <summary>
    /// Adds a delta and keeps the magnitude, so a value of 0.5 with -1 becomes 0.5 instead of -0.5.
    /// </summary>
    void UpgradePref(string prefname, float no)
    {
        float prefval = PlayerPrefs.GetFloat(prefname);
        prefval = Mathf.Abs(prefval + no);
        PlayerPrefs.SetFloat(prefname, prefval);
    }


}

/// <summary>
/// Holds the Text labels for one display set so they can be assigned in the inspector;
/// AbilityUpgrade keeps a static set and an animated set.
/// </summary>
[System.Serializable]
public class Texts
{
    public Text AbilityCost;
    public Text MaxNoOfUpgrade;
    public Text CurrNoOfUpgrade;
    public Text Abilitycooldown;
    public Text Abilityduration;
}
