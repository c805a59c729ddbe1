/*
 * Plays level 1-1 of the gameplay scene through the static Game helpers and checks movement,
 * abilities, hazards and respawns through positions, animator states, button states and output
 * lines. Level loads the level, optionally with extra seeded preferences or a chosen ability, and
 * returns the output; Player, Gm and Lm give the player and the two managers. Script steps hold
 * and release keys, click buttons, fire animation events, report a contact between two named
 * objects and advance time, so the waits below are set against cooldowns and durations kept in
 * preferences.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class PlayerTests
{
    [Fact]
    public void PlayingALevelLoadsItWithThePlayerAtItsSpawnPoint()
    {
        // Loading stops the menu music, activates only level 1-1 and points the camera and enemy
        // at the spawned player.
        string o = Level();
        Assert.False(Gm.soundbuttons.menusound.isPlaying);
        Assert.Equal("gameplay", SceneManager.GetActiveScene().name);
        Assert.True(Active("Level1-1") && !Active("Level1-2") && !Active("Tutorial"));
        Assert.Equal(Lm.worlds[1].levels[1].spawnpoint.position, Find("Player(Clone)").transform.position);
        Assert.Equal(Find("Player(Clone)").transform, Get<CameraFollow>("Camera").player);
        Assert.Equal(Find("Player(Clone)").transform, Get<EnemyAi>("Enemy/Body").player);
        Assert.Same(Player, Gm.player);
        Assert.Contains("analytics: progression Start, 1, 1, Level_Progress", o);
        Assert.Equal("Level : 1", Get<Text>("LevelTag").text);
    }

    [Fact]
    public void ArrowsRunAndFaceThePlayerAndTheCameraLeads()
    {
        Level();
        // Holding d for 0.5 s moves the player 2 units, and the move from 2 to -2 takes 1 s, so
        // the run speed is 4 units per second; position holds once the key is released.
        Do("key d; wait 0.5");
        Assert.Equal(2f, X("Player(Clone)"), 2);
        Assert.True(Player.rotateRight && !Get<SpriteRenderer>("Player(Clone)/Body").flipX);
        Do("keyup d; wait 2");
        Assert.Equal(2f, X("Player(Clone)"), 2);
        // The camera settles 2 units ahead in the facing direction: 4 with the player at 2 facing
        // right, -4 at -2 facing left.
        Assert.Equal(4f, X("Camera"), 1);
        Do("click LeftArrow; wait 1; keyup a; wait 2");
        Assert.Equal(-2f, X("Player(Clone)"), 1);
        Assert.True(!Player.rotateRight && Get<SpriteRenderer>("Player(Clone)/Body").flipX);
        Assert.Equal(-4f, X("Camera"), 1);
    }

    [Fact]
    public void JumpGivesUpwardVelocityAndASound()
    {
        Level();
        Assert.Contains("sound: jump", Do("click Jump"));
        Assert.Equal(10f, Get<Rigidbody2D>("Player(Clone)").velocity.y);
    }

    [Fact]
    public void ShurikenFliesTheFacingWayAndTheButtonCoolsDown()
    {
        Level();
        // The click only sets the animator flag; the shuriken appears when the ShurikenTrigger
        // event fires, at (0.5, 0.2, 0).
        Do("click LeftArrow; keyup a; click ShurikenButton");
        Assert.True(Get<Animator>("Player(Clone)/Body").parameters["shuriken"] is true);
        Assert.Contains("sound: throw", Do("event Player(Clone)/Body ShurikenTrigger"));
        Assert.Equal(new Vector3(0.5f, 0.2f, 0f), Find("Shuriken(Clone)").transform.position);
        // Within 0.5 s it travels from 0.5 to -4.5, about 10 units per second, while spinning, and
        // the cooldown fill is half, so the button frees up about 1 s after a throw.
        Assert.Contains("can't be clicked", Do("wait 0.5; click ShurikenButton"));
        Assert.Equal(-4.5f, X("Shuriken(Clone)"), 1);
        Assert.NotEqual(0f, Find("Shuriken(Clone)").transform.eulerAngles.z);
        Assert.Equal(0.5f, Get<Image>("ShurikenButton/Cooldown").fillAmount, 1);
        Do("wait 0.55");
        Assert.True(Gm.btns.shurikenbtn.interactable);
        Do("click ShurikenButton; wait 0.5");
        Assert.Equal(0.5f, Get<Image>("ShurikenButton/Cooldown").fillAmount, 1);
        Do("wait 1");
        Assert.False(Active("Shuriken(Clone)"));
    }

    [Fact]
    public void ShurikenKillsEnemiesStopsOnGroundAndRingsOnTheRest()
    {
        Level();
        Do("click ShurikenButton; event Player(Clone)/Body ShurikenTrigger");
        // An enemy hit vibrates, kills the enemy and swaps the shuriken for particles; a
        // checkpoint only makes it ring and fly on, and ground stops it.
        Assert.Contains("haptic: vibrate 55", Do("touch Shuriken(Clone) Enemy/Body; wait 0.05"));
        Assert.True(Get<EnemyAi>("Enemy/Body").isdead && !Active("Shuriken(Clone)") && Active("Particles(Clone)"));
        Do("wait 1; click ShurikenButton; event Player(Clone)/Body ShurikenTrigger");
        Assert.Contains("sound: shurikenhit", Do("touch Shuriken(Clone) Checkpoint; wait 0.05"));
        Assert.True(Active("Shuriken(Clone)"));
        Do("touch Shuriken(Clone) Ground; wait 0.05");
        Assert.False(Active("Shuriken(Clone)"));
    }

    [Fact]
    public void DashSpendsAChargeMovesAndKillsWhatItTouches()
    {
        Level();
        // Dash spends one charge, 2 down to 1, enters the dashattack state, and its sound plays on
        // the DashTrigger event.
        Do("click LeftArrow; keyup a; click DashButton");
        Assert.True(Player.isdash);
        Assert.Equal(1, Int("dashcount"));
        Assert.Equal("dashattack", Get<Animator>("Player(Clone)/Body").state);
        Assert.Contains("sound: dash", Do("event Player(Clone)/Body DashTrigger 1"));
        Do("touch Player(Clone)/Body Enemy/Body; touch Player(Clone) Pot; wait 0.05");
        Assert.True(Get<EnemyAi>("Enemy/Body").isdead);
        Assert.False(Active("Pot"));
        // The dash ends within about 0.55 s, leaving the player between -4.8 and -4.4.
        Do("wait 0.5");
        Assert.False(Player.isdash);
        Assert.InRange(X("Player(Clone)"), -4.8f, -4.4f);
        Assert.Contains("can't be clicked", Do("click DashButton"));
        // With the default 12 s cooldown the button is ready after 0.05 + 0.5 + 11.5 = 12.05 s.
        Do("wait 11.5");
        Assert.True(Gm.btns.dashbtn.interactable);
        // Dashing into the finish completes the level without an exception and hides the gameplay
        // panel.
        Assert.DoesNotContain("exception", Do("click DashButton; touch Player(Clone) Finish"));
        Assert.False(Active("Gameplay"));
    }

    [Fact]
    public void InvisibilityHidesThePlayerFromEnemiesForItsDuration()
    {
        Level(ability: "Invisibility");
        Assert.Contains("sound: invisibility (loop)", Do("click InvisibilityButton"));
        Assert.True(Player.invisible && Active("InviParticle"));
        Assert.Equal(1, Int("invicount"));
        // While invisible the enemy keeps walkSpeed 1 despite the player walking past; when the
        // effect ends it switches to 2.
        Do("key d; wait 1.2; keyup d; wait 0.1");
        Assert.Equal("1", Get<Animator>("Enemy/Body/Anim").parameters["walkSpeed"].ToString());
        Assert.Contains("sound: stop invisibility", Do("wait 6"));
        Assert.False(Player.invisible || Active("InviParticle"));
        Assert.Equal("2", Get<Animator>("Enemy/Body/Anim").parameters["walkSpeed"].ToString());
        // Counting from the click, the button is still locked at 9.8 s and ready at 10.3 s.
        Do("wait 2.5");
        Assert.False(Gm.btns.invibtn.interactable);
        Do("wait 0.5");
        Assert.True(Gm.btns.invibtn.interactable);
    }

    [Fact]
    public void ShieldKeepsThePlayerAliveForItsDuration()
    {
        Level(ability: "Shield");
        Do("click ShieldButton");
        Assert.True(Player.shield && Active("ShieldImage"));
        Assert.Equal(1, Int("shieldcount"));
        // Ground and spear contacts do not kill the shielded player, and the enemy stays at
        // walkSpeed 1.
        Do("touch Player(Clone) BottomCollider; touch Player(Clone) Spear; wait 0.9; key d; wait 1.2; keyup d; wait 0.1");
        Assert.False(Player.isdead);
        Assert.Equal("1", Get<Animator>("Enemy/Body/Anim").parameters["walkSpeed"].ToString());
        // About 7.2 s after activation the shield is off, past the default 7 s duration; the
        // button is ready 3 s later.
        Do("wait 5");
        Assert.False(Player.shield || Active("ShieldImage"));
        Assert.False(Gm.btns.shieldbtn.interactable);
        Do("wait 3");
        Assert.True(Gm.btns.shieldbtn.interactable);
    }

    [Fact]
    public void AbilityButtonsShowChargesAndAFallingCooldown()
    {
        // With 0 charges the button is grey and a click spends nothing, so it stays interactable;
        // with the default 2 charges it is white.
        Level("dashcount int 0\n");
        Assert.Equal("0", Get<Text>("DashButton/Count").text);
        Assert.Equal(Color.grey, Get<Image>("DashButton").color);
        Do("click DashButton; wait 1");
        Assert.True(Gm.btns.dashbtn.interactable);
        Level();
        Assert.Equal("2", Get<Text>("DashButton/Count").text);
        Assert.Equal(Color.white, Get<Image>("DashButton").color);
        // The fill falls linearly over the 12 s cooldown: 1 - 3/12 = 0.75 after 3 s, 0.5 after 6 s
        // and 0 after 12.1 s.
        Do("click DashButton; wait 3");
        Assert.Equal(0.75f, Get<Image>("DashButton/Cooldown").fillAmount, 2);
        Do("wait 3");
        Assert.Equal(0.5f, Get<Image>("DashButton/Cooldown").fillAmount, 2);
        Do("wait 6.1");
        Assert.Equal(0f, Get<Image>("DashButton/Cooldown").fillAmount);
    }

    [Fact]
    public void CheckpointRespawnsThePlayerUntilTheLivesRunOut()
    {
        Level();
        // Touching a checkpoint makes it the respawn point, disables its collider and tints it.
        Assert.Contains("sound: checkpoint", Do("touch Player(Clone) Checkpoint; wait 1"));
        Assert.Same(Find("Checkpoint").transform, Lm.lastspawn);
        Assert.False(Get<Collider2D>("Checkpoint").enabled);
        Assert.True(Get<SpriteRenderer>("Checkpoint").color.r > 0.5f);
        // Touching two hazards still yields one death line.
        Assert.Equal(2, Do("touch Player(Clone) BottomCollider; touch Player(Clone) Spear; wait 1").Split("sound: death").Length);
        Assert.True(Player.isdead && Get<Animator>("Player(Clone)/Body").state == "death");
        Assert.False(Active("Gameplay"));
        // 1.1 s later the player is back at the checkpoint's x of 15, with one of the three life
        // icons cleared.
        Do("wait 1.1");
        Assert.Equal(15f, X("Player(Clone)"));
        Assert.True(Active("Gameplay") && !Player.isdead);
        Do("wait 0.5");
        Assert.Equal(new[] { 1f, 1f, 0f }, System.Array.ConvertAll(Gm.lifesimages, i => i.alpha));
        // Two more deaths use up the spawns, and the next death fails the level and offers the
        // rewarded video.
        Do("touch Player(Clone) BottomCollider; wait 2.1; touch Player(Clone) BottomCollider; wait 2.1");
        Assert.Equal(0, Lm.spawnsAvailable);
        string o = Do("touch Player(Clone) BottomCollider; wait 2.1");
        Assert.Contains("analytics: progression Fail, 1, 1, Level_Progress", o);
        Assert.True(Active("GameOver/RewardedVideo") && !Active("Gameplay"));
    }

    [Fact]
    public void ShieldSparesThePlayerFromEveryHazardButThePit()
    {
        Level(ability: "Shield");
        Do("click ShieldButton; touch Player(Clone) FallingSpears; wait 0.1; touch Player(Clone) FallingSpear1; touch Player(Clone) Spear");
        Assert.False(Player.isdead);
        // A blast is spawned from the pot's bomb prefab to test the explosion contact directly.
        GameObject blast = Object.Instantiate(Get<CollisionTrigger>("Pot").bomb.GetComponent<explosion>().explosionPrefab, Vector3.zero, Quaternion.identity);
        Do("wait 1.05; touch Player(Clone) Explosion(Clone)");
        Assert.False(Player.isdead || blast.GetComponent<explosion>().collider.enabled);
        // Only the pit kills through the shield, playing the fall sound and deactivating the
        // player.
        Assert.Contains("sound: falldeath", Do("touch Player(Clone) Pit; wait 0.05"));
        Assert.False(Active("Player(Clone)"));
    }
}
