/*
 * Plays levels and scenes end to end through the Game helpers, and checks what the game leaves
 * behind: animator parameters, which objects are active, saved ints, and the sound, analytics and
 * ad lines it prints. Each test starts fresh from the Ready saved values plus its own overrides,
 * because the engine's state is static. It then drives the host with text commands: held keys,
 * waits, button clicks, animation events with an optional int, and touches or leaves between two
 * named objects. Level() enters Level1-1 of World1 from the menu with Dash selected unless told
 * otherwise. The last two tests load the wheel scene instead.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class LevelTests
{
    /// <summary>
    /// Turns an animator parameter into text, so one string compare covers numbers ("1", "2") and
    /// bools ("True", "False").
    /// </summary>
    static string Anim(string name, string parameter) { return Get<Animator>(name).parameters[parameter].ToString(); }

    [Fact]
    public void EnemySeesThePlayerUpToItsLimitChasesAndAttacks()
    {
        Level();
        // Each walk right is followed by 0.1 s with no key held, so the enemy reacts to where the
        // player stopped rather than to a moving target.
        Do("key d; wait 0.3; keyup d; wait 0.1");
        Assert.Equal("1", Anim("Enemy/Body/Anim", "walkSpeed"));
        Do("key d; wait 0.5; keyup d; wait 0.1");
        // Walking closer, the expected walkSpeed goes from 1 to 2 and no attack has started yet.
        // The test later expects the attack flag only after the third walk.
        Assert.Equal("2 False", Anim("Enemy/Body/Anim", "walkSpeed") + " " + Anim("Enemy/Body/Anim", "attack"));
        Do("key d; wait 0.4; keyup d; wait 0.1");
        Assert.Equal("True", Anim("Enemy/Body/Anim", "attack"));
        // Setting the attack flag alone does not kill; only the AttackTrigger event sent from the
        // enemy's animator (with 1 as its argument) does.
        Assert.False(Player.isdead);
        Assert.Contains("sound: death", Do("event Enemy/Body/Anim AttackTrigger 1; wait 0.05"));
        Assert.True(Player.isdead);
    }

    [Fact]
    public void EnemyOutsideTheFirstLevelsTakesTwoHitsAndTurnsWhenHitFromBehind()
    {
        // PlayerPrefs.Load applies lines in order, so these lines, appended after Ready, replace
        // its 1levelno and add 2levelno, which lets the menu reach World2.
        Level("1levelno int 2\n2levelno int 1\n", "Level2-1", "World2");
        // A throw takes three commands: the click, the ShurikenTrigger animation event that puts
        // Shuriken(Clone) in the scene, and the touch that makes it hit the enemy.
        Do("click ShurikenButton; event Player(Clone)/Body ShurikenTrigger; touch Shuriken(Clone) Enemy/Body; wait 0.05");
        var ai = Get<EnemyAi>("Enemy/Body");
        Assert.False(ai.isdead);
        Assert.Equal("turn", Get<Animator>("Enemy/Body/Anim").state);
        Do("event Enemy/Body/Anim Turn");
        // After the Turn event, the test expects a y of 270. The two later Turn events, one on
        // Body and one on Anim, must both leave it at 270, so the turn is applied only once.
        Assert.Equal(270f, ai.transform.localEulerAngles.y);
        Do("wait 2; event Enemy/Body Turn");
        Assert.Equal(270f, ai.transform.localEulerAngles.y);
        Do("wait 2; event Enemy/Body/Anim Turn");
        Assert.Equal(270f, ai.transform.localEulerAngles.y);
        // The second hit is expected to kill: it plays the death sound, disables the AI, and drops
        // an orb.
        string o = Do("wait 1; click ShurikenButton; event Player(Clone)/Body ShurikenTrigger; touch Shuriken(Clone) Enemy/Body");
        Assert.Contains("sound: enemydeath", o);
        Assert.True(ai.isdead && !ai.enabled && Active("Orb(Clone)"));
        Assert.False(ai.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(RigidbodyType2D.Static, ai.GetComponent<Rigidbody2D>().bodyType);
        // The dead body must still be active 1.1 s after the kill and gone by 1.25 s.
        Do("wait 1.1");
        Assert.True(Active("Enemy/Body"));
        Do("wait 0.15");
        Assert.False(Active("Enemy/Body"));
    }

    [Fact]
    public void OrbsCountPotsBreakAndBombsExplodeOnce()
    {
        Level();
        // The bomb prefab is read from the pot before the pot is broken, so the test can drop a
        // bomb directly at the origin.
        GameObject bomb = Get<CollisionTrigger>("Pot").bomb;
        Assert.Contains("sound: orb", Do("touch Player(Clone) Orb"));
        Assert.True(Active("CollectEffect(Clone)"));
        Assert.Equal(1, Lm.orbsCollected);
        Assert.Equal("1", Get<Text>("GameOrbs").text);
        Do("wait 0.6");
        Assert.False(Active("Level1-1/Orb") || Active("CollectEffect(Clone)"));
        UnityEngine.Object.Instantiate(bomb, Vector3.zero, Quaternion.identity);
        Do("wait 1.05");
        // 1.05 s after it is placed, the bomb has made its explosion, but the explosion's collider
        // is not yet on. By 2.15 s the explosion sound has played and the bomb is gone.
        Assert.True(Active("Explosion(Clone)") && !Get<explosion>("Explosion(Clone)").collider.enabled);
        Assert.Contains("sound: explosion", Do("wait 1.1"));
        Assert.False(Active("Bomb(Clone)"));
        Do("touch Player(Clone) Explosion(Clone)");
        Assert.True(Player.isdead);
        // Once it has killed the player, the explosion's collider is off again, so one explosion
        // hits at most once.
        Assert.False(Get<explosion>("Explosion(Clone)").collider.enabled);
        Do("wait 0.3");
        Assert.False(Active("Explosion(Clone)"));
        // The 2 s wait comes before the throw at the pot. Afterwards the assertions require
        // exactly one drop: an orb or a bomb, never both and never none.
        Do("wait 2; click ShurikenButton; event Player(Clone)/Body ShurikenTrigger; touch Shuriken(Clone) Pot");
        Assert.Equal("explode", Get<Animator>("Pot").state);
        Do("wait 0.05");
        Assert.False(Active("Pot"));
        Assert.NotEqual(Active("Orb(Clone)"), Active("Bomb(Clone)"));
    }

    [Fact]
    public void HazardsTakeTurnsRiseCarryAndFall()
    {
        Level();
        // Fountain1's collider is off at the start, on at 0.8 s, and the fountain is gone by 5 s.
        // Fountain2's collider is still off then, so the two fountains take turns.
        Assert.False(Get<Collider2D>("Fountain1").enabled);
        Do("wait 0.8");
        Assert.True(Get<Collider2D>("Fountain1").enabled);
        Do("wait 4.2");
        Assert.False(Active("Fountain1"));
        Assert.False(Get<Collider2D>("Fountain2").enabled);
        Assert.Contains("sound: speartrigger", Do("touch Player(Clone) SpearTrigger"));
        // The spear trigger fires once: its collider turns off as its animator starts, and the
        // spear is already above y = 100.
        Assert.True(Get<Animator>("SpearTrigger").enabled && !Get<Collider2D>("SpearTrigger").enabled);
        float risen = Find("Spear").transform.position.y;
        Assert.True(risen > 100f);
        Do("touch Player(Clone) Spear");
        Assert.True(Player.isdead);
        Assert.Contains("sound: spearhit", Do("touch Spear Ground; wait 0.5"));
        // Hitting the ground plays a sound, but after 0.5 s the spear is still at the height it
        // rose to.
        Assert.Equal(risen, Find("Spear").transform.position.y);
        Do("touch Player(Clone) Platform");
        float platform = X("Platform"), player = X("Player(Clone)");
        Do("wait 0.5");
        Assert.Same(Find("Platform").transform, Find("Player(Clone)").transform.parent);
        Assert.NotEqual(platform, X("Platform"));
        // While carried, the player's x must move by exactly the platform's x change (to 3
        // decimals). After leaving, the player's x must not change at all.
        Assert.Equal(X("Platform") - platform, X("Player(Clone)") - player, 3);
        player = X("Player(Clone)");
        Do("leave Player(Clone) Platform; wait 0.5");
        Assert.True(Find("Player(Clone)").transform.parent is null && X("Player(Clone)") == player);
        Assert.NotEqual(0f, Find("Pillar").transform.position.y);
        Do("touch Player(Clone) FallingSpears; wait 0.1");
        Assert.True(Active("FallingSpear1") && !Active("FallingSpear2"));
        // Each touch of FallingSpears drops one more spear: the first touch shows spear 1 only,
        // and a touch 0.6 s later adds spear 2 but not spear 3.
        Do("wait 0.5; touch Player(Clone) FallingSpears; wait 0.1");
        Assert.True(Active("FallingSpear2") && !Active("FallingSpear3"));
        Do("touch Player(Clone) Pit; wait 3");
        // Falling into the pit must leave the level loaded and the player active after 3 s.
        Assert.True(Lm && Active("Player(Clone)"));
    }

    [Fact]
    public void TutorialHutBreaksStageByStageAndChangesTheButtons()
    {
        // The tutorial line follows Ready, so the tutorial runs. Touching the shuriken marker
        // starts the hut stage.
        Start(Ready + "tutorial int 0\n", "wait 0.1; click Play; click Level1-1; wait 0.1; touch Player(Clone) Tutorial/shuriken");
        foreach (var stage in new[] { "hut1", "hut2" })
        {
            Do("click ShurikenButton; event Player(Clone)/Body ShurikenTrigger; touch Shuriken(Clone) Hut; wait 1.05");
            // Each hit is followed by 1.05 s, and the hut's sprite is expected to read hut1 after
            // the first hit and hut2 after the second.
            Assert.Equal(stage, Get<SpriteRenderer>("HutSprite").sprite.name);
        }
        Assert.True(Gm.btns.shurikenbtn.GetComponent<Animator>().enabled && !Active("Jump"));
        Do("click ShurikenButton; event Player(Clone)/Body ShurikenTrigger; touch Shuriken(Clone) Hut; wait 0.5");
        // The third hit removes the hut's sprite and turns off its collider. It also leaves the
        // hut tinted with red above 0.6, shows Jump and LeftArrow, keeps DashButton hidden, and
        // stops the shuriken button's animation.
        Assert.False(Active("HutSprite") || Get<BoxCollider2D>("Hut").enabled);
        Assert.True(Get<SpriteRenderer>("Hut").color.r > 0.6f);
        Assert.True(Active("Jump") && Active("LeftArrow") && !Active("DashButton"));
        Assert.False(Gm.btns.shurikenbtn.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void WavesFollowTheFinishAndTheLastCompletesTheLevel()
    {
        Level();
        Do("touch Player(Clone) Orb; touch Player(Clone) Finish; wait 1");
        Assert.False(Active("Gameplay"));
        // After the finish, the player is expected to stand at x ≈ 4 (within 0.1) with the
        // gameplay UI hidden until WaveStop.
        Assert.Equal(4f, X("Player(Clone)"), 1);
        Do("touch Player(Clone) WaveStop; wait 0.05");
        Assert.True(Active("Gameplay") && Get<CameraFollow>("Camera").player == null);
        Assert.Equal("Wave 1", Get<Text>("WaveText").text);
        Assert.Equal(27f, X("SpawnEffect(Clone)"));
        Do("wait 2.5");
        Assert.Equal(new Vector3(25f, 0f, 0f), Find("Gate").transform.position);
        Assert.Equal(new[] { 27f, 39f, 28f, 38f }, new[] { X("Swordsman(Clone)"), X("Axeman(Clone)"), X("Axeman(Clone)/LeftLimit"), X("Axeman(Clone)/RightLimit") });
        // Transform.forward.x is cos(pitch)·sin(yaw). A yaw of 90 gives 1 (facing +x) and a yaw of
        // 270 gives −1, so the swordsman faces right and the axeman faces left.
        Assert.True(Find("Swordsman(Clone)/Body").transform.forward.x > 0.9f && Find("Axeman(Clone)/Body").transform.forward.x < -0.5f);
        // The dash event with argument 1 comes first, so the touches that follow kill the enemies.
        // Hammerman only appears with Wave 2.
        Do("event Player(Clone)/Body DashTrigger 1; touch Player(Clone)/Body Swordsman(Clone)/Body; wait 1.5");
        Assert.False(Active("Hammerman(Clone)"));
        Do("touch Player(Clone)/Body Axeman(Clone)/Body; wait 1.5");
        Assert.Equal("Wave 2", Get<Text>("WaveText").text);
        string o = Do("wait 0.6; touch Player(Clone)/Body Hammerman(Clone)/Body; wait 3");
        // Three seconds after the last kill nothing has paused and no ad has printed. One more
        // second brings the pause, the Complete analytics line, and then the ad.
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("ad:", o);
        o = Do("wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("analytics: progression Complete, 1, 1, Level_Progress\nad: shown", o);
        // From Ready this means each ability count rises from 2 to 3, orbs from 0 to 1, 1levelno
        // from 1 to 2, and rateus from 0 to 1.
        Assert.Equal(new[] { 3, 3, 3, 1, 2, 1 }, new[] { Int("dashcount"), Int("invicount"), Int("shieldcount"), Int("orbs"), Int("1levelno"), Int("rateus") });
        Assert.Equal("x1 x1", Get<Text>("Complete/DashReward").text + " " + Get<Text>("Complete/OrbsCollected").text);
    }

    [Theory]
    [InlineData("1levelno int 2\n", "Level1-1", 2, 0, "Complete")]
    [InlineData("1levelno int 2\n", "Level1-2", 2, 1, "Complete")]
    [InlineData("rateus int 3\n", "Level1-1", 2, 0, "RateUs")]
    public void CompletionUnlocksOnlyFromTheNewestLevel(string prefs, string level, int world1, int world2, string panel)
    {
        Level(prefs, level);
        // Starting the completion check directly skips the finish and the waves, so only the
        // unlock rule is tested.
        Lm.StartCoroutine(Lm.CheckLevelComplete());
        Do("wait 2.1");
        // With 1levelno at 2, finishing the older Level1-1 unlocks nothing, while finishing
        // Level1-2 sets 2levelno to 1. The saved rateus of 3 shows RateUs in place of Complete.
        Assert.Equal(new[] { world1, world2 }, new[] { Int("1levelno"), Int("2levelno") });
        Assert.True(Active(panel) && !Active(panel == "Complete" ? "RateUs" : "Complete"));
    }

    [Fact]
    public void NextGoesToTheNextLevelOrWorldAndStopsAtTheLast()
    {
        Level();
        // NextLevel sends a Start event, and so does the level it loads; past the last level only the level does.
        string[] next = { "Level1-2", "Level2-1", "Level2-1" };
        int[] starts = { 2, 2, 1 };
        for (int i = 0; i < next.Length; i++)
        {
            // The complete panel is forced active on each pass because its Next button is clicked
            // next.
            Gm.panels.completepanel.SetActive(true);
            string o = Do("click Next; wait 0.1");
            Assert.True(Active(next[i]));
            Assert.Equal(starts[i], o.Split("analytics: progression Start").Length - 1);
        }
        // After the three clicks, Level2-1 is current, that is, world 2, level 1.
        Assert.Equal(new[] { 2, 1 }, new[] { LevelManager.worldno, LevelManager.levelno });
    }

    [Fact]
    public void TutorialRunsLevelOneWithFreeAbilitiesAndFrozenEnemies()
    {
        // dashcount is saved as 1 so the test can see that the tutorial's dash does not spend it.
        Start(Ready + "tutorial int 0\ndashcount int 1\n", "wait 0.1; click Play; click Level1-1; wait 0.1");
        Assert.True(Gm.istutorial && Active("Tutorial") && Active("LeftArrow") && !Active("Jump") && !Active("ShurikenButton"));
        // An enemy speed of 0 is what the test treats as frozen.
        Assert.Equal(0f, Get<EnemyAi>("Enemy/Body").speed);
        Do("touch Player(Clone) Tutorial/jump");
        Assert.True(Active("Jump") && !Active("ShurikenButton"));
        Assert.Same(Find("Tutorial/jump").transform, Lm.lastspawn);
        Do("touch Player(Clone) BottomCollider; wait 2.1");
        // The touched jump marker becomes the respawn point, so after the fall the player is back
        // at x = 3 with 3 spawns still available.
        Assert.Equal(3f, X("Player(Clone)"));
        Assert.Equal(3, Lm.spawnsAvailable);
        Do("touch Player(Clone) Tutorial/dash; click DashButton; event Player(Clone)/Body dashenable");
        Do("touch Player(Clone) Tutorial/shield; click ShieldButton; event Player(Clone)/Body dashdisable");
        Assert.True(Player.shield);
        Assert.Equal(1, Int("dashcount"));
        string o = Do("wait 0.5; touch Player(Clone) Finish; wait 2.2");
        Assert.Contains("analytics: progression Complete, Tutorial, 0", o);
        // dashcount started at 1 and the others at 2, and all three end at 2. The tutorial is
        // marked done and the game returns to the menu unpaused.
        Assert.Equal(new[] { 2, 2, 2, 1, 1 }, new[] { Int("dashcount"), Int("invicount"), Int("shieldcount"), Int("tutorial"), Int("1levelno") });
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.True(Active("DailyGift") && !Active("LevelSelection") && !Gm.istutorial && Time.timeScale == 1f);
        Do("click SelectDash; click Play; click Level1-1; wait 0.1");
        Assert.False(Active("Tutorial"));
        // In a normal run after the tutorial, every movement and ability control is shown.
        foreach (var control in new[] { "LeftArrow", "RightArrow", "Jump", "ShurikenButton", "DashButton" })
            Assert.True(Active(control), control);
    }

    [Fact]
    public void MusicIsOneOfTwoAndUpgradeStatesPlayTheirClip()
    {
        Start(Ready, "wait 0.1; click ShopButton; wait 0.1");
        // The orbs are set after the shop opens, so the upgrade can be paid for.
        PlayerPrefs.SetInt("orbs", 100);
        Assert.Contains("sound: upgrade", Do("click Upgradeshield"));
        Do("click CloseShop; click Play; click Level1-1; wait 0.1");
        // Exactly one of the two music objects must be active.
        Assert.NotEqual(Active("Music1"), Active("Music2"));
    }

    [Fact]
    public void MaterialFactoryCachesOneMaterialPerShader()
    {
        // Only the scene changes here; the factory is built by the test itself.
        Start(Ready, "", "wheel");
        var factory = new MaterialFactory();
        Material material = factory.Get("Hidden/Post FX/Uber Shader");
        Assert.Equal("PostFX - Uber Shader", material.name);
        Assert.Equal(HideFlags.DontSave, material.hideFlags);
        // A second Get with the same shader name must return the same material. An unknown name
        // throws ArgumentException.
        Assert.Same(material, factory.Get("Hidden/Post FX/Uber Shader"));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));
        factory.Dispose();
        Do("wait 0.05");
        // The destroyed material compares equal to null through UnityEngine.Object's == operator.
        // After Dispose, Get makes a new material.
        Assert.True(material == null);
        Assert.NotSame(material, factory.Get("Hidden/Post FX/Uber Shader"));
    }

    [Fact]
    public void WheelSpinsUpToItsCapAndFeedsTheMotionAmount()
    {
        Start(Ready, "key up; wait 2.5", "wheel");
        // Holding up for 2.5 s is expected to reach the cap of −100 on x (to 3 decimals), with a
        // motion amount of 0.25.
        Assert.Equal(-100f, Get<Rigidbody>("Wheel").angularVelocity.x, 3);
        Assert.Equal(0.25f, Get<Renderer>("Wheel").material.GetFloat("_MotionAmount"));
        Do("keyup up; key down; wait 1.8");
        // 1.8 s of holding down brings the amount to 0.1 (to 2 decimals), and 3 s more ends at
        // −0.25.
        Assert.Equal(0.1f, Get<Renderer>("Wheel").material.GetFloat("_MotionAmount"), 2);
        Do("wait 3");
        Assert.Equal(-0.25f, Get<Renderer>("Wheel").material.GetFloat("_MotionAmount"));
    }
}
