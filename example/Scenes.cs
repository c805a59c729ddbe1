// The game's scenes, built in code as the engine would load them from the scene files: only the
// objects and field values that the scripts read, wired the way the inspector would. Art and sounds
// are blank placeholder assets with names.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TapjoyUnity;
using TapjoyUnity.Internal;

public static class Scenes
{
    /// <summary>
    /// Layer numbers. Enemy builds its detection mask from PlayerLayer: 1 &lt;&lt; 9 = 512.
    /// </summary>
    public const int GroundLayer = 8, PlayerLayer = 9, EnemyLayer = 10;

    public static void Register()
    {
        // The wheel scene looks up the motion blur shader by this same name through Shader.Find.
        new Shader("Hidden/Post FX/Uber Shader");
        new Shader("Hidden/Post FX/Motion Blur");
        Engine.AddScene("boot", Boot);
        // The menu scene adds nothing, because the menu panel lives on the canvas that Boot
        // builds.
        Engine.AddScene("menu", () => { });
        Engine.AddScene("gameplay", Gameplay);
        Engine.AddScene("wheel", Wheel);
    }

    static GameObject Go(string name, GameObject parent = null, float x = 0f, float y = 0f, bool active = true)
    {
        var go = new GameObject(name);
        // The parent is set before localPosition, so x and y are relative to the parent, and z is
        // always 0.
        if (parent) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0f);
        go.transform.localEulerAngles = Vector3.zero;
        // With active false the object starts inactive, and children created under it later stay
        // inactive in the hierarchy until it is turned on.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
    static Text Txt(string name, GameObject parent) { return Add<Text>(Go(name, parent)); }
    /// <summary>
    /// Clips and sprites carry only a name, and Host's show prints that name.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }
    static Sprite Art(string name) { return new Sprite { name = name }; }

    static Button Btn(string name, GameObject parent, params UnityAction[] onClick)
    {
        // Image is added before Button, and the listeners are added in the order they are passed.
        var go = Go(name, parent);
        Add<Image>(go);
        var button = Add<Button>(go);
        foreach (var call in onClick) button.onClick.AddListener(call);
        return button;
    }

    static T Box<T>(GameObject go) where T : Component
    {
        // The box collider is what lets Host's touch and leave commands reach T's object.
        Add<BoxCollider2D>(go);
        return Add<T>(go);
    }

    // The persistent canvas with every panel, and the boot objects.
    static void Boot()
    {
        var canvas = Go("Canvas");
        var gm = Add<guimanager>(canvas);
        var load = Add<LoadingScreen>(canvas);
        var privacy = Add<Privacypolicy>(canvas);
        var third = Add<thirdreward>(canvas);
        gm.load = load;
        gm.OneShotAudioSource = Add<AudioSource>(canvas);
        // Starting orb count given to guimanager.
        gm.initialOrbs = 100;
        gm.scaleupdownController = new RuntimeAnimatorController { name = "scaleupdown" };
        // Menu is the only panel created active; the other five start hidden.
        var panels = gm.panels = new Panels
        {
            menupanel = Go("Menu", canvas),
            levelselection = Go("LevelSelection", canvas, active: false),
            gameplaypanel = Go("Gameplay", canvas, active: false),
            gameoverpanel = Go("GameOver", canvas, active: false),
            completepanel = Go("Complete", canvas, active: false),
            rateuspnl = Go("RateUs", canvas, active: false),
        };
        // The shop isn't one of the Panels fields; the ShopButton and CloseShop buttons open and
        // close it directly.
        var shop = Go("Shop", canvas, active: false);
        var btns = gm.btns = new Buttons { dashsprite = Art("dash"), invisprite = Art("invisibility"), shieldsprite = Art("shield") };
        load.loadingpanel = Go("Loading", canvas, active: false);
        privacy.PRIVACY = Go("Privacy", canvas);
        Btn("Agree", privacy.PRIVACY, privacy.Agree);
        Btn("ReadMore", privacy.PRIVACY, privacy.ReadMore);
        // This lambda reads btns.leftarrow and the other control buttons when it runs, not when it
        // is built. Those fields are only assigned further down in this method, and the lambda
        // runs only as the last listener of CompleteMenu.
        UnityAction controls = () =>
        {
            gm.EnablePanel(btns.leftarrow.gameObject);
            gm.EnablePanel(btns.rightarrow.gameObject);
            gm.EnablePanel(btns.jump.gameObject);
            gm.EnablePanel(btns.shurikenbtn.gameObject);
        };

        // Menu, with the daily gift.
        var menu = panels.menupanel;
        Add<EnableDisable>(menu).panels = EnableDisable.panel.menu;
        var gift = Add<GiftManager>(menu);
        var music = Add<AudioSource>(Go("MenuMusic", canvas));
        music.clip = Clip("menumusic");
        music.loop = true;
        gm.soundbuttons = new SoundButtons { menusound = music, soundonsprite = Art("soundon"), soundoffsprite = Art("soundoff") };
        // The sound button's Image is kept in soundbuttons next to the on and off sprites.
        gm.soundbuttons.soundbtnImage = Btn("Sound", menu, gm.ToggleSound).GetComponent<Image>();
        var orbs = Txt("Orbs", menu);
        Btn("Play", menu, () => gm.EnablePanel(panels.levelselection));
        Btn("ShopButton", menu, () => gm.EnablePanel(shop));
        btns.abilityselectbtn = Add<Image>(Go("AbilitySelect", menu));
        // The strings passed to SelectAbility match the btns field names dashbtn, invibtn and
        // shieldbtn.
        Btn("SelectDash", menu, () => gm.SelectAbility("dashbtn"));
        Btn("SelectInvisibility", menu, () => gm.SelectAbility("invibtn"));
        Btn("SelectShield", menu, () => gm.SelectAbility("shieldbtn"));
        Btn("Notification", menu, () => gm.OnNotificationClick(0));
        Btn("Impact", menu, () => gm.OnImpactClick(2));
        Btn("Quit", menu, gm.Quit);
        var daily = panels.dailyGiftPanel = Go("DailyGift", menu, active: false);
        // The gift button sits on the menu and opens the daily gift panel. It gets an animator
        // and, as children, the three countdown texts.
        gift.rewardbutton = Btn("Gift", menu, () => gm.EnablePanel(panels.dailyGiftPanel));
        Add<Animator>(gift.rewardbutton.gameObject);
        gift.inhours = Txt("InHours", gift.rewardbutton.gameObject);
        gift.inminutes = Txt("InMinutes", gift.rewardbutton.gameObject);
        gift.inseconds = Txt("InSeconds", gift.rewardbutton.gameObject);
        gift.hours = Txt("Hours", daily);
        gift.minutes = Txt("Minutes", daily);
        gift.seconds = Txt("Seconds", daily);
        // Nine day entries, numbered 0 to 8. Each has an image and starts with its Claimed marker,
        // Claim button and Timer hidden.
        for (int d = 0; d < 9; d++)
        {
            var day = Add<GiftEnableDisable>(Go("Day" + d, daily));
            day.dayno = d;
            day.dayImage = Add<Image>(day.gameObject);
            day.claimedbtn = Go("Claimed", day.gameObject, active: false);
            var claim = Btn("Claim", day.gameObject);
            // claim is declared inside the loop, so each listener passes its own day's button to
            // RewardBtn.
            claim.onClick.AddListener(() => gift.RewardBtn(claim.gameObject));
            day.claimbtn = claim.gameObject;
            // Btn has no active parameter, so the claim button is created active and hidden here.
            day.claimbtn.SetActive(false);
            day.timer = Go("Timer", day.gameObject, active: false);
        }
        Btn("CloseGift", daily, () => gm.DisablePanel(panels.dailyGiftPanel));
        third.panl = Go("ThirdReward", canvas, active: false);
        third.quit = Txt("QuitDay", third.panl);
        third.start = Txt("StartDay", third.panl);
        Btn("ClaimThird", third.panl, third.ThirddayReward);
        Btn("CloseThird", third.panl, third.Closepanel);

        // Level selection: world 1 with two levels, world 2 with one.
        var selection = panels.levelselection;
        Add<EnableDisable>(selection).panels = EnableDisable.panel.levelselectionpanel;
        // World arrays are indexed from 1, and slot 0 stays null. World 1 gets a levels array of
        // length 3 (levels 1 and 2), world 2 one of length 2 (level 1).
        gm.worlds = new Worlds[3];
        for (int w = 1; w <= 2; w++)
        {
            // The loop variable is copied first: w ends at 3, so lambdas that captured w would all
            // call SelectWorld(3). level is copied below for the same reason.
            int world = w;
            var levels = new LevelButtons[world == 1 ? 3 : 2];
            // Only world 1's level panel starts visible.
            gm.worlds[w] = new Worlds { levels = levels, worldbtn = Btn("World" + w, selection, () => gm.SelectWorld(world)), levelpanel = Go("Levels" + w, selection, active: w == 1) };
            for (int l = 1; l < levels.Length; l++)
            {
                int level = l;
                // A click plays the level, hides level selection and the menu, then shows the
                // gameplay panel. Each level button starts non-interactable, with its Lock child
                // visible and its Number child hidden.
                var button = Btn("Level" + w + "-" + l, gm.worlds[w].levelpanel, () => gm.Play(level), () => gm.DisablePanel(panels.levelselection), () => gm.DisablePanel(panels.menupanel), () => gm.EnablePanel(panels.gameplaypanel));
                button.interactable = false;
                levels[l] = new LevelButtons { levelbtn = button, levellock = Go("Lock", button.gameObject), levelno = Go("Number", button.gameObject, active: false) };
            }
        }
        Btn("Back", selection, () => gm.DisablePanel(panels.levelselection));

        // Shop: the upgrade and purchase tabs and the four upgrades.
        var shopTimer = Add<EnableDisable>(shop);
        shopTimer.panels = EnableDisable.panel.shop;
        shopTimer.rewardedvideoButton = Btn("ShopVideo", shop).gameObject;
        var timer = Go("ShopTimer", shop);
        shopTimer.hours = Txt("Hours", timer);
        shopTimer.minutes = Txt("Minutes", timer);
        shopTimer.seconds = Txt("Seconds", timer);
        var shopOrbs = Txt("ShopOrbs", shop);
        // The tabs store their Images, and each tab's listener passes its own Image to
        // InShopSelection.
        btns.abilityUpgrade = Btn("UpgradeTab", shop).GetComponent<Image>();
        btns.abilityPurchase = Btn("PurchaseTab", shop).GetComponent<Image>();
        btns.abilityUpgrade.GetComponent<Button>().onClick.AddListener(() => gm.InShopSelection(btns.abilityUpgrade));
        btns.abilityPurchase.GetComponent<Button>().onClick.AddListener(() => gm.InShopSelection(btns.abilityPurchase));
        // One AnimatorEvent with the "upgrade" clip is shared by the four upgrade states, and this
        // one controller is shared by all four upgrade entries.
        var upgraded = new AnimatorEvent { clip = Clip("upgrade") };
        var shopController = new RuntimeAnimatorController { name = "shop" };
        foreach (var state in new[] { "dashupgrade", "shurikenupgrade", "invisibilityupgrade", "shieldupgrade" })
            shopController.behaviours[state] = new StateMachineBehaviour[] { upgraded };
        foreach (var type in new[] { AbilityUpgrade.AbilityType.Dash, AbilityUpgrade.AbilityType.Shuriken, AbilityUpgrade.AbilityType.Invisibility, AbilityUpgrade.AbilityType.shield })
        {
            // The name comes from the enum member, so Dash gives "DashUpgrade" and shield gives
            // "shieldUpgrade".
            var entry = Go(type + "Upgrade", shop);
            var upgrade = Add<AbilityUpgrade>(entry);
            upgrade.abilitytype = type;
            // Dash and Shuriken get five costs that double from 10 to 160. Invisibility and shield
            // get seven costs that rise by 10, from 10 to 70.
            upgrade.Cost = type == AbilityUpgrade.AbilityType.Dash || type == AbilityUpgrade.AbilityType.Shuriken ? new[] { 10, 20, 40, 80, 160 } : new[] { 10, 20, 30, 40, 50, 60, 70 };
            // texts and animationtexts refer to the same Texts object.
            upgrade.texts = upgrade.animationtexts = new Texts
            {
                AbilityCost = Txt("Cost", entry),
                MaxNoOfUpgrade = Txt("Max", entry),
                CurrNoOfUpgrade = Txt("Level", entry),
                Abilitycooldown = Txt("Cooldown", entry),
                Abilityduration = Txt("Duration", entry),
            };
            // Shows the number of costs: 5 for Dash and Shuriken, 7 for the others.
            upgrade.texts.MaxNoOfUpgrade.text = upgrade.Cost.Length.ToString();
            upgrade.anim = Add<Animator>(entry);
            upgrade.anim.runtimeAnimatorController = shopController;
            Btn("Upgrade" + type, entry, upgrade.Upgrade);
        }
        Btn("CloseShop", shop, () => gm.DisablePanel(shop));

        // The gameplay controls.
        var play = panels.gameplaypanel;
        // Each arrow button runs the move listener first, then the dash-direction listener.
        btns.leftarrow = Btn("LeftArrow", play, gm.Left, gm.dashmoveleft);
        btns.rightarrow = Btn("RightArrow", play, gm.Right, gm.dashmoveright);
        btns.jump = Btn("Jump", play, gm.Jump);
        btns.shurikenbtn = Ability("ShurikenButton", play, EnableDisable.panel.shurikenbtn, gm.ShootShuriken);
        btns.dashbtn = Ability("DashButton", play, EnableDisable.panel.dashbtn, gm.DashAttack);
        btns.invibtn = Ability("InvisibilityButton", play, EnableDisable.panel.invibtn, gm.Invisibility);
        btns.shieldbtn = Ability("ShieldButton", play, EnableDisable.panel.shieldbtn, gm.Shield);
        Add<Animator>(btns.jump.gameObject);
        // Of the four ability buttons, only shuriken and dash start visible.
        btns.invibtn.gameObject.SetActive(false);
        btns.shieldbtn.gameObject.SetActive(false);
        // One orb text each on the menu, the shop and the gameplay panel.
        gm.orbstext = new[] { orbs, shopOrbs, Txt("GameOrbs", play) };
        gm.lifesimages = new[] { Add<Image>(Go("Heart0", play)), Add<Image>(Go("Heart1", play)), Add<Image>(Go("Heart2", play)) };
        gm.leveltag = Txt("LevelTag", play);
        gm.WaveText = Txt("WaveText", play);
        gm.WaveText.gameObject.SetActive(false);

        // Game over, complete and rate us.
        UnityAction toMenu = () => { gm.TimeScale(1); gm.DisablePanel(panels.gameplaypanel); gm.EnablePanel(panels.menupanel); load.ShowLoading("menu"); };
        var over = Add<EnableDisable>(panels.gameoverpanel);
        over.panels = EnableDisable.panel.gameover;
        over.rewardedvideoButton = Btn("RewardedVideo", panels.gameoverpanel).gameObject;
        // The game-over rewarded video button starts hidden.
        over.rewardedvideoButton.SetActive(false);
        Btn("Retry", panels.gameoverpanel, gm.RetryAnalyticTrigger, () => gm.TimeScale(1), () => gm.DisablePanel(panels.gameoverpanel), () => gm.EnablePanel(panels.gameplaypanel), () => load.ShowLoading("gameplay"));
        Btn("GameOverMenu", panels.gameoverpanel, () => gm.DisablePanel(panels.gameoverpanel), toMenu);
        var complete = Add<EnableDisable>(panels.completepanel);
        complete.panels = EnableDisable.panel.completepanel;
        // On the complete panel, the fields named hours, minutes and seconds hold the three
        // ability reward texts, and availabletext holds the orbs collected.
        complete.hours = Txt("DashReward", panels.completepanel);
        complete.minutes = Txt("InvisibilityReward", panels.completepanel);
        complete.seconds = Txt("ShieldReward", panels.completepanel);
        complete.availabletext = Txt("OrbsCollected", panels.completepanel);
        // NextLevel runs before the panels swap and the gameplay scene reloads.
        Btn("Next", panels.completepanel, () => gm.TimeScale(1), gm.NextLevel, () => gm.DisablePanel(panels.completepanel), () => gm.EnablePanel(panels.gameplaypanel), () => load.ShowLoading("gameplay"));
        // After returning to the menu, this button also shows the four gameplay controls again
        // through controls.
        btns.gamecompletemenubtn = Btn("CompleteMenu", panels.completepanel, () => gm.DisablePanel(panels.completepanel), toMenu, controls);
        Btn("RateButton", panels.rateuspnl, gm.RateUs);
        Btn("Later", panels.rateuspnl, gm.Later);

        Add<SplashPlay>(Go("Splash"));
        var tapjoy = Go("Tapjoy");
        Add<TapjoyCallbacksSample>(tapjoy);
        Add<TapjoyUnityInit>(tapjoy);
    }

    static Button Ability(string name, GameObject parent, EnableDisable.panel type, UnityAction onClick)
    {
        var button = Btn(name, parent, onClick);
        Add<Animator>(button.gameObject);
        var timer = Add<EnableDisable>(button.gameObject);
        timer.panels = type;
        timer.cooldownimage = Add<Image>(Go("Cooldown", button.gameObject));
        // Every ability button gets an animator, a timer and a Cooldown image, and all but the
        // shuriken button also get a Count text.
        if (type != EnableDisable.panel.shurikenbtn) timer.availabletext = Txt("Count", button.gameObject);
        return button;
    }

    // The camera, the level manager with its levels and prefabs, the tutorial and the music.
    static void Gameplay()
    {
        var camera = Go("Camera");
        // Tagged MainCamera and placed at z -10.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Add<Camera>(camera);
        Add<CameraFollow>(camera);

        // Hit particles last 0.5 seconds, and DestroyParticle sits beside them.
        var particles = Engine.Prefab(Go("Particles"));
        Add<ParticleSystem>(particles).duration = 0.5f;
        Add<DestroyParticle>(particles);
        // Orb with no parent, so the prefab is a root object at x 0.
        var orb = Engine.Prefab(Orb(null, 0f));
        var explosionPrefab = Engine.Prefab(Go("Explosion"));
        var blast = Add<explosion>(explosionPrefab);
        blast.isExplosion = true;
        blast.clip = Clip("explosion");
        blast.collider = Add<CircleCollider2D>(explosionPrefab);
        // The blast collider starts disabled and its particles don't play on awake.
        blast.collider.enabled = false;
        Add<ParticleSystem>(explosionPrefab).playOnAwake = false;
        var bomb = Engine.Prefab(Go("Bomb"));
        // The bomb only knows the explosion prefab.
        Add<explosion>(bomb).explosionPrefab = explosionPrefab;
        var star = Engine.Prefab(Go("Shuriken"));
        // Tagged "shuriken", with speed 10 and a trigger radius of 0.2.
        star.tag = "shuriken";
        var shuriken = Add<shuriken>(star);
        shuriken.speed = 10f;
        shuriken.collisionparticle = particles;
        shuriken.hitsound = Clip("shurikenhit");
        Add<TrailRenderer>(star);
        Add<CircleCollider2D>(star).radius = 0.2f;

        var player = Engine.Prefab(Go("Player"));
        player.tag = "Player";
        player.layer = PlayerLayer;
        // A 1 by 2 box on the player layer, plus a Rigidbody2D.
        Add<BoxCollider2D>(player).size = new Vector2(1f, 2f);
        Add<Rigidbody2D>(player);
        var move = Add<PlayerMove>(player);
        // PlayerMove finds its sprite, animator and sound manager with GetComponentInChildren, and
        // the root has none of these, so it gets the ones on this Body child.
        var body = Go("Body", player);
        body.tag = "Dash";
        Add<SpriteRenderer>(body);
        Add<Animator>(body);
        Add<SoundManager>(body).playersounds = new PlayerSounds
        {
            jumpsound1 = Clip("jump1"), jumpsound2 = Clip("jump2"), dashsound = Clip("dash"), shurikenthrow = Clip("throw"),
            invisibilitysound = Clip("invisibility"), deathsounds = new[] { Clip("death") }, fallingdeathSound = new[] { Clip("falldeath") },
        };
        var shoot = move.shoot = Add<Shoot>(body);
        shoot.shuriken = star;
        shoot.shootOfset = new Vector2(0.5f, 0.2f);
        // This is the only collider on Body, and it starts disabled, so "touch Body X" finds no
        // collider and does nothing until the dash enables it.
        shoot.dashcollider = Add<BoxCollider2D>(body);
        shoot.dashcollider.enabled = false;
        shoot.InviParticle = Go("InviParticle", body, active: false);
        shoot.shieldimage = Go("ShieldImage", body, active: false);
        shoot.dashfun = Go("DashFun", body, active: false);

        var spawneffect = Engine.Prefab(Go("SpawnEffect"));
        Add<ParticleSystem>(spawneffect);
        Add<DestroyParticle>(spawneffect);

        var lm = Add<LevelManager>(Go("LevelManager"));
        lm.Player = player;
        lm.spawneffect = spawneffect;
        // The three wave enemy prefabs are made at x 0, facing 90.
        lm.swordman = Engine.Prefab(Enemy("Swordsman", null, 0f, 90f, orb));
        lm.axeman = Engine.Prefab(Enemy("Axeman", null, 0f, 90f, orb));
        lm.hammerman = Engine.Prefab(Enemy("Hammerman", null, 0f, 90f, orb));
        // Indexed from 1, like the level buttons in Boot: world 1 has levels 1 and 2, world 2 has
        // level 1, and each slot 0 is null.
        lm.worlds = new World[3];
        lm.worlds[1] = new World { levels = new[] { null, Level(lm, "Level1-1"), Level(lm, "Level1-2") } };
        lm.worlds[2] = new World { levels = new[] { null, Level(lm, "Level2-1") } };

        // World 1 level 1 holds one of each hazard and pickup.
        var level = lm.worlds[1].levels[1].levelObj;
        Orb(level, 3f);
        // A pot that spawns orbs, holding both the orb and the bomb prefabs.
        var pot = Box<CollisionTrigger>(Go("Pot", level, 4f));
        pot.destroytype = CollisionTrigger.DestroyType.orbspawner;
        pot.orb = orb;
        pot.bomb = bomb;
        Add<Animator>(pot.gameObject);
        var hut = Box<CollisionTrigger>(Go("Hut", level, 8f));
        hut.destroytype = CollisionTrigger.DestroyType.breakablehut;
        // The hut itself is grey, and its child sprite starts at hut0, the first of three break
        // stages.
        Add<SpriteRenderer>(hut.gameObject).color = Color.grey;
        hut.breakable = Add<SpriteRenderer>(Go("HutSprite", hut.gameObject));
        hut.breakable.sprite = Art("hut0");
        hut.hutbreakstages = new[] { Art("hut0"), Art("hut1"), Art("hut2") };
        var spearTrigger = Box<CollisionTrigger>(Go("SpearTrigger", level, 10f));
        spearTrigger.destroytype = CollisionTrigger.DestroyType.spearenable;
        spearTrigger.clip = Clip("speartrigger");
        // The trigger's animator starts disabled. The spear stands at x 11, y -3.
        Add<Animator>(spearTrigger.gameObject).enabled = false;
        var spear = Box<EnableDisable>(Go("Spear", level, 11f, -3f));
        spear.panels = EnableDisable.panel.spear;
        spear.spearhit = Clip("spearhit");
        var fountains = Add<FallingFountains>(Go("Fountains", level, 12f, 3f));
        fountains.type = FallingFountains.Type.fallingfountain;
        fountains.fountains = new[] { Go("Fountain1", fountains.gameObject, active: false), Go("Fountain2", fountains.gameObject, 1f, active: false) };
        // The fountains start hidden, and each is marked as a falling fountain.
        foreach (var fountain in fountains.fountains) Box<BottomCollider>(fountain).isfallingfountain = true;
        var platform = Box<FallingFountains>(Go("Platform", level, 14f, 1f));
        platform.type = FallingFountains.Type.movingplatform;
        // The platform moves between x 14 and x 16, both at y 1.
        platform.left = Go("PlatformLeft", level, 14f, 1f).transform;
        platform.right = Go("PlatformRight", level, 16f, 1f).transform;
        var pillar = Add<FallingFountains>(Go("Pillar", level, 17f));
        pillar.type = FallingFountains.Type.movingpillar;
        // The pillar uses left and right as bottom and top, at y 0 and y 2.
        pillar.left = Go("PillarBottom", level, 17f).transform;
        pillar.right = Go("PillarTop", level, 17f, 2f).transform;
        var spears = Box<FallingFountains>(Go("FallingSpears", level, 18f));
        spears.type = FallingFountains.Type.fallingspear;
        spears.delay = 0.5f;
        // Three spears at x offsets 0, 1 and 2, all at y 4 and hidden, with a delay of 0.5.
        spears.fountains = new[] { Go("FallingSpear1", spears.gameObject, 0f, 4f, false), Go("FallingSpear2", spears.gameObject, 1f, 4f, false), Go("FallingSpear3", spears.gameObject, 2f, 4f, false) };
        foreach (var falling in spears.fountains) Box<BottomCollider>(falling);
        // The pit has destroy set; the BottomCollider at y -10 doesn't.
        Box<BottomCollider>(Go("Pit", level, 19f, -3f)).destroy = true;
        Box<BottomCollider>(Go("BottomCollider", level, 0f, -10f));
        var checkpoint = Box<Spawn>(Go("Checkpoint", level, 15f));
        checkpoint.sprite = Add<SpriteRenderer>(checkpoint.gameObject);
        // Checkpoint at x 15, grey until used.
        checkpoint.sprite.color = Color.grey;
        checkpoint.clip = Clip("checkpoint");
        // Facing 270 turns this enemy the other way from the 90 of the others.
        Enemy("Enemy", level, 6f, 270f, orb);
        Enemy("Enemy", lm.worlds[2].levels[1].levelObj, 3f, 90f, orb);

        // The tutorial is an inactive child of the LevelManager.
        var tutorial = lm.tutorial = Go("Tutorial", lm.gameObject, active: false);
        foreach (Tutorial.Functionality f in System.Enum.GetValues(typeof(Tutorial.Functionality)))
            Box<Tutorial>(Go(f.ToString(), tutorial, 3f * (int)f)).functionality = f;

        var randomizer = Add<Randomizer>(Go("Randomizer"));
        randomizer.bgmusic = Music("Music1", randomizer.gameObject);
        randomizer.bgmusic2 = Music("Music2", randomizer.gameObject);
    }

    /// <summary>
    /// Creates an inactive looping source whose clip is the lowercased name ("Music1" gives
    /// "music1"), and returns its object.
    /// </summary>
    static GameObject Music(string name, GameObject parent)
    {
        var music = Add<AudioSource>(Go(name, parent, active: false));
        music.clip = Clip(name.ToLower());
        music.loop = true;
        return music.gameObject;
    }

    /// <summary>
    /// Each call makes its own CollectEffect prefab. A null parent gives a root object.
    /// </summary>
    static GameObject Orb(GameObject parent, float x)
    {
        var orb = Add<CollisionTrigger>(Go("Orb", parent, x));
        orb.destroytype = CollisionTrigger.DestroyType.orb;
        orb.clip = Clip("orb");
        orb.OnCollect = Engine.Prefab(Go("CollectEffect"));
        Add<ParticleSystem>(orb.OnCollect).duration = 0.5f;
        Add<DestroyParticle>(orb.OnCollect);
        Add<CircleCollider2D>(orb.gameObject);
        return orb.gameObject;
    }

    // An enemy: its limits beside the body, the animator and its event relay on a child.
    static GameObject Enemy(string name, GameObject parent, float x, float facing, GameObject orb)
    {
        var root = Go(name, parent, x);
        var body = Go("Body", root);
        body.tag = "Enemy";
        body.layer = EnemyLayer;
        body.transform.localEulerAngles = new Vector3(0f, facing, 0f);
        var ai = Add<EnemyAi>(body);
        Add<CircleCollider2D>(body);
        Add<Rigidbody2D>(body);
        ai.orb = orb;
        // Sees only the player layer: 1 << 9 = 512.
        ai.detectionlayers = 1 << PlayerLayer;
        var anim = Go("Anim", body);
        ai.anim = Add<Animator>(anim);
        Add<EnemyShoot>(anim).ai = ai;
        // The death clip's name comes from the enemy name, so "Swordsman" gives "swordsmandeath".
        Add<SoundManager>(anim).enemysounds = new EnemySounds { deathsound = Clip(name.ToLower() + "death"), attacksound = Clip("attack") };
        ai.eyes = Go("Eyes", body, 0f, 0.5f).transform;
        ai.leftlimit = Go("LeftLimit", root, -4f).transform;
        ai.rightlimit = Go("RightLimit", root, 3f).transform;
        return root;
    }

    // A level: its spawn point, ground, finish, wave stop, gate and two waves.
    static Levels Level(LevelManager lm, string name)
    {
        var level = Go(name, lm.gameObject, active: false);
        var ground = Go("Ground", level, 0f, -1.5f);
        ground.tag = "Ground";
        ground.layer = GroundLayer;
        Add<BoxCollider2D>(ground).size = new Vector2(200f, 1f);
        Box<CollisionTrigger>(Go("Finish", level, 20f)).destroytype = CollisionTrigger.DestroyType.finish;
        Box<CollisionTrigger>(Go("WaveStop", level, 30f)).destroytype = CollisionTrigger.DestroyType.wavestop;
        return new Levels
        {
            levelObj = level,
            spawnpoint = Go("SpawnPoint", level).transform,
            wavesmanager = new WavesManager
            {
                gate = Go("Gate", level, 25f, 4f),
                closepoint = Go("GateClosed", level, 25f),
                spawnleft = Go("SpawnLeft", level, 27f).transform,
                spawnright = Go("SpawnRight", level, 39f).transform,
                leftlimit = Go("WaveLeft", level, 28f).transform,
                rightlimit = Go("WaveRight", level, 38f).transform,
                wavedelay = 1f,
                noofwaves = new[]
                {
                    new Waves { noofenemies = new[] { Waves.EnemyTypes.swordsman, Waves.EnemyTypes.axeman }, enemiesSpawnDelay = 0.5f },
                    new Waves { noofenemies = new[] { Waves.EnemyTypes.hammerman }, enemiesSpawnDelay = 0.5f },
                },
            },
        };
    }

    // The post-processing example's wheel.
    static void Wheel()
    {
        var wheel = Go("Wheel");
        Add<Rigidbody>(wheel);
        var renderer = Add<Renderer>(wheel);
        // The material uses the shader created in Register, and the controller gets acceleration
        // 50 and this renderer.
        renderer.material = new Material(Shader.Find("Hidden/Post FX/Motion Blur")) { name = "Wheel" };
        var controller = Add<ExampleWheelController>(wheel);
        controller.acceleration = 50f;
        controller.motionVectorRenderer = renderer;
    }
}
