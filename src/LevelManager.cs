/*
 * Runs a gameplay level. Start enables the chosen level, spawns the player, and points the camera
 * and existing enemies at it. MoveToFinalWaves walks the player right, or ends a tutorial level at
 * once, until StartWaves closes the gate and runs WavesManager.SpawnWaves. Each Waves entry spawns
 * its enemies at alternating sides and counts as dead once all of them have spawned and died. When
 * the last wave is dead, CheckLevelComplete pauses time, grants rewards and saves unlock, orb and
 * rate-prompt progress. Deaths go through CheckGameOver, which respawns the player while spawns
 * remain and shows the game-over panel otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;
[System.Serializable]
public class World
{
    public Levels[] levels;
}
[System.Serializable]
public class Levels
{
    public GameObject levelObj;
    public Transform spawnpoint;
    public WavesManager wavesmanager;

    /// <summary>
    /// The camera follows a new or respawned player only before waves start, so a respawn during
    /// waves leaves the camera fixed on the arena. Every enemy passed in is retargeted to the new
    /// player.
    /// </summary>
    public void setParameters(GameObject Player, EnemyAi[] ai, LevelManager lm)
    {
        if (!lm.wavestarted)
            Camera.main.GetComponent<CameraFollow>().player = Player.transform;
        else
        {
            Camera.main.GetComponent<CameraFollow>().player = null;
        }
        if (ai != null)
            for (int i = 0; i < ai.Length; i++)
            {
                ai[i].player = Player.transform;
            }
    }
}
[System.Serializable]
public class WavesManager
{
    public GameObject gate, closepoint;
    public Waves[] noofwaves;
    public Transform spawnleft, spawnright, leftlimit, rightlimit;
    public float wavedelay = 3;

    /// <summary>
    /// Coroutine: slides the gate toward its closed point at two units per second, one step per
    /// frame. MoveTowards lands exactly on the target, so the equality check ends the loop.
    /// </summary>
    public IEnumerator Closegate()
    {
        bool loop = true;
        while (loop)
        {
            gate.transform.position = Vector3.MoveTowards(gate.transform.position, closepoint.transform.position, 2*Time.deltaTime);
            if (gate.transform.position == closepoint.transform.position)
            {
                loop = false;
            }
            else
            {
                loop = true;
            }
            yield return null;
        }
    }


    /// <summary>
    /// Runs waves in order. Both i and j rise by one on each pass, so each pass shows banner j,
    /// starts wave i and waits for that wave to die plus wavedelay. Example with two waves: banner
    /// 1 and wave 0, wait; banner 2 and wave 1, wait; then CheckAllWavesDead starts. The gameover
    /// routine is passed in unstarted and is only run once the last wave is dead.
    /// </summary>
    public IEnumerator SpawnWaves(MonoBehaviour mb, IEnumerator gameover)
    {
        for (int i=0, j=1; i < noofwaves.Length; j++)
        {
            mb.StartCoroutine(guimanager.instance.ShowWaveText(j));

            if (i < j)
            {
                mb.StartCoroutine(noofwaves[i].SpawnEnemies(this));
                i++;
            }

            //check wave dead
            int temp = i;
            if (temp > 0)
                temp--;
            yield return new WaitUntil(()=> noofwaves[temp].CheckwaveDead()==true);

            yield return new WaitForSeconds(wavedelay);
            if (i == noofwaves.Length)
            {
                //level complete..etc
                mb.StartCoroutine(CheckAllWavesDead(mb, gameover));
            }
        }
    }
    /// <summary>
    /// Polls the last wave once per second and starts the completion routine once, when that wave
    /// is dead.
    /// </summary>
    IEnumerator CheckAllWavesDead(MonoBehaviour mb,IEnumerator gameover)
    {
        bool loop = true;
        while(loop)
        {
            if(noofwaves[noofwaves.Length - 1].CheckwaveDead())
            {
                mb.StartCoroutine(gameover);
                loop = false;
            }
            yield return new WaitForSeconds(1);
        }
    }
}
[System.Serializable]
public class Waves
{
    public enum EnemyTypes
    {
        swordsman, axeman, hammerman
    }
    public EnemyTypes[] noofenemies;
    public float enemiesSpawnDelay = 1.5f;

    /// <summary>
    /// Found on each spawn run rather than passed in.
    /// </summary>
    private LevelManager lm;
    /// <summary>
    /// Persists across this wave's spawns, so each enemy appears on the side opposite the previous
    /// one. A first spawn goes left unless the left point is at the origin.
    /// </summary>
    private Vector3 lastspawnpos;
    private bool allspawned;
    public List<EnemyAi> spawnedenemies = new List<EnemyAi>();

    public IEnumerator SpawnEnemies(WavesManager wmanager)
    {
        lm = Object.FindObjectOfType<LevelManager>();
        for (int i = 0; i < noofenemies.Length; i++)
        {
            // The spawn effect appears at the new side half a second before the enemy appears at
            // the same position.
            Object.Instantiate(lm.spawneffect, ((wmanager.spawnleft.position == lastspawnpos) ? lastspawnpos = wmanager.spawnright.position : lastspawnpos = wmanager.spawnleft.position), Quaternion.identity);

            yield return new WaitForSeconds(0.5f);
            switch (noofenemies[i])
            {
                case EnemyTypes.swordsman: SpawnEnemy(wmanager, lm.swordman); break;
                case EnemyTypes.axeman: SpawnEnemy(wmanager, lm.axeman); break;
                case EnemyTypes.hammerman: SpawnEnemy(wmanager, lm.hammerman); break;
            }
            yield return new WaitForSeconds(enemiesSpawnDelay);
            // allspawned is set only after the last enemy's delay plus half a second, so
            // CheckwaveDead cannot report a wave as dead while it is still spawning.
            if (i == noofenemies.Length - 1)
            {
                yield return new WaitForSeconds(0.5f);
                allspawned = true;
            }
        }
    }

    /// <summary>
    /// Enemies spawned on the right are turned 180 degrees. Their patrol limits are copied from the
    /// wave area, and they target the current player.
    /// </summary>
    void SpawnEnemy(WavesManager wmanager, GameObject EnemyType)
    {
        GameObject temp = Object.Instantiate(EnemyType, lastspawnpos, Quaternion.identity);
        EnemyAi enemy = temp.GetComponentInChildren<EnemyAi>();
        if (wmanager.spawnright.position == lastspawnpos)
            enemy.transform.eulerAngles = new Vector3(0, 180, 0);
        enemy.rightlimit.position = wmanager.rightlimit.position;
        enemy.leftlimit.position = wmanager.leftlimit.position;
        enemy.player = lm.currPlayer.transform;

        spawnedenemies.Add(enemy);
    }

    /// <summary>
    /// An empty list, or a wave still spawning, reports not dead.
    /// </summary>
    public bool CheckwaveDead()
    {
        if (spawnedenemies.Count == 0 || !allspawned)
        {
            return false;
        }
        for (int i = 0; i < spawnedenemies.Count; i++)
        {
            if (!spawnedenemies[i].isdead)
            {
                return false;
            }
        }
        return true;
    }
}
public class LevelManager : MonoBehaviour
{

    /// <summary>
    /// Static level and world indices, set from the menu before this scene loads.
    /// </summary>
    public static int levelno;
    public static int worldno;
    public World[] worlds;
    public GameObject Player;
    public GameObject currPlayer { get; set; }

    /// <summary>
    /// Respawns left before game over; the tutorial never decreases it.
    /// </summary>
    public int spawnsAvailable = 3;
    public Transform lastspawn { get; set; }
    public int orbsCollected { get; set; }
    /// <summary>
    /// While set, Update pushes the player right every frame.
    /// </summary>
    bool movetofinalwaves;



    public GameObject tutorial;
    public GameObject swordman, axeman, hammerman, spawneffect;



    public bool wavestarted { get; set; }

    /// <summary>
    /// Applies the saved mute before anything in the scene plays sound.
    /// </summary>
    private void Awake()
    {
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            AudioListener.pause = true;
        }
    }

    void Start()
    {
        wavestarted = false;
        worlds[worldno].levels[levelno].levelObj.SetActive(true);
        lastspawn = worlds[worldno].levels[levelno].spawnpoint;
        currPlayer = Instantiate(Player, worlds[worldno].levels[levelno].spawnpoint.position, Quaternion.identity);
        worlds[worldno].levels[levelno].setParameters(currPlayer, FindObjectsOfType<EnemyAi>(), this);

        if (guimanager.instance.istutorial)
        {
            tutorial.SetActive(true);
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, worldno.ToString(), levelno.ToString(), "Level_Progress");
        }
        else
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, worldno.ToString(), levelno.ToString(), "Level_Progress");
        }
        guimanager.instance.SetGameOrbsText(orbsCollected.ToString());
    }

    void Update()
    {
        if (movetofinalwaves)
        {
            currPlayer.GetComponentInParent<PlayerMove>().Right();
        }
    }
    /// <summary>
    /// A tutorial level ends here. Otherwise the controls are hidden and the player is driven right
    /// until StartWaves runs.
    /// </summary>
    public void MoveToFinalWaves()
    {
        if (guimanager.instance.istutorial)
        {
            StartCoroutine(CheckLevelComplete());
        }
        else
        {
            guimanager.instance.panels.gameplaypanel.SetActive(false);
            movetofinalwaves = true;
        }

    }
    /// <summary>
    /// Closes the gate and spawns the waves. The camera is detached and input released, so the
    /// player stays in control inside the arena.
    /// </summary>
    public void StartWaves()
    {
        StartCoroutine(worlds[worldno].levels[levelno].wavesmanager.Closegate());

        wavestarted = true;
        guimanager.instance.panels.gameplaypanel.SetActive(true);
        movetofinalwaves = false;

        Camera.main.GetComponent<CameraFollow>().player = null;

        guimanager.instance.LeftRightRelease();

        StartCoroutine(worlds[worldno].levels[levelno].wavesmanager.SpawnWaves(this, CheckLevelComplete()));
    }

    /// <summary>
    /// Waits two seconds of scaled time and then freezes time with a time scale of 0. Finishing the
    /// tutorial grants two charges of each ability and returns to the menu. Either way, progress is
    /// saved and the level grid is refreshed.
    /// </summary>
    public IEnumerator CheckLevelComplete()
    {
        guimanager.instance.panels.gameplaypanel.SetActive(false);
        guimanager.instance.LeftRightRelease();
        Camera.main.GetComponent<CameraFollow>().player = null;
        yield return new WaitForSeconds(2);
        Time.timeScale = 0;
        if (guimanager.instance.istutorial)
        {
            PlayerPrefs.SetInt("dashcount", 2);
            PlayerPrefs.SetInt("invicount", 2);
            PlayerPrefs.SetInt("shieldcount", 2);

            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Tutorial",0);
            guimanager.instance.btns.gamecompletemenubtn.onClick.Invoke();
            guimanager.instance.panels.dailyGiftPanel.SetActive(true);

            guimanager.instance.panels.menupanel.SetActive(true);
            guimanager.instance.panels.levelselection.SetActive(false);
        }
        else
        {
            LevelCompleteReward();
        }
        SetCompletePrefs();
        guimanager.instance.CheckLevelState();
    }

    /// <summary>
    /// Each ability gains as many charges as the world number, so completing a level in world 2
    /// adds two of each.
    /// </summary>
    void LevelCompleteReward()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, worldno.ToString(), levelno.ToString(), "Level_Progress");
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            if (TapoyAdsTest.Instance.IsTapjoyAvailable())
            {
                TapoyAdsTest.Instance.ShowTapjoy();
            }

            else
            {
                Advertisement.Show();
            }
        }

        int dashcount = PlayerPrefs.GetInt("dashcount");
        int invicount = PlayerPrefs.GetInt("invicount");
        int shieldcount = PlayerPrefs.GetInt("shieldcount");

        dashcount += worldno;
        invicount += worldno;
        shieldcount += worldno;

        PlayerPrefs.SetInt("dashcount", dashcount);
        PlayerPrefs.SetInt("invicount", invicount);
        PlayerPrefs.SetInt("shieldcount", shieldcount);
    }

    void SetCompletePrefs()
    {
        // The rate counter goes 0, 1, 2 to 3 over completed levels, with the complete panel shown
        // each time; the next completion at 3 shows the rate prompt instead. Its buttons then set
        // the counter to 4 (never again) or 0.
        if (!guimanager.instance.istutorial)
        {
            if (PlayerPrefs.GetInt("rateus") == 3)
            {
                guimanager.instance.panels.rateuspnl.SetActive(true);
            }

            else if (PlayerPrefs.GetInt("rateus") < 3)
            {
                int rateusnum = PlayerPrefs.GetInt("rateus");
                rateusnum++;
                PlayerPrefs.SetInt("rateus", rateusnum);
                guimanager.instance.panels.completepanel.SetActive(true);
            }
            else //if more than 3 ignore the panel
            {
                guimanager.instance.panels.completepanel.SetActive(true);
            }
        }


        int orbs = PlayerPrefs.GetInt("orbs");
        orbs += orbsCollected;
        PlayerPrefs.SetInt("orbs", orbs);

        // Progress moves on only when the highest unlocked level is replayed and won. Example:
        // with "1levelno" at 3, finishing level 3 stores 4. Finishing world 1's last slot stores 1
        // under "2levelno".
        int currlevel = PlayerPrefs.GetInt(worldno + "levelno");
        int nextworldno = worldno;
        if (currlevel == levelno)
        {
            if (levelno == worlds[worldno].levels.Length-1)
            {
                nextworldno = worldno + 1;
                currlevel = 1;
            }
            else
            {
                currlevel++;
            }
            // Finishing the tutorial on level 1 clears the tutorial flag instead of writing the
            // next unlock.
            if (levelno == 1 && guimanager.instance.istutorial)
            {
                PlayerPrefs.SetInt("tutorial", 1);
                guimanager.instance.istutorial = false;
            }
            else
                PlayerPrefs.SetInt(nextworldno + "levelno", currlevel);
        }
    }
    public void CheckGameOver(int delay)
    {
        StartCoroutine(delaycheck(delay));
    }


    /// <summary>
    /// With spawns left, the player is destroyed and re-created at the last spawn point after the
    /// delay, and the lives icons are updated. With none left, a fail event is logged and the
    /// game-over panel appears after the delay.
    /// </summary>
    IEnumerator delaycheck(int delay)
    {
        if (spawnsAvailable > 0)
        {
            guimanager.instance.panels.gameoverpanel.SetActive(false);
            guimanager.instance.panels.gameplaypanel.SetActive(false);
            yield return new WaitForSeconds(delay);
            if (currPlayer)
                Destroy(currPlayer);
            guimanager.instance.panels.gameplaypanel.SetActive(true);
            currPlayer = Instantiate(Player, lastspawn.position, Quaternion.identity);
            worlds[worldno].levels[levelno].setParameters(currPlayer, FindObjectsOfType<EnemyAi>(), this);
            if (!guimanager.instance.istutorial)
                spawnsAvailable--;
            StartCoroutine(guimanager.instance.SetLivesText(spawnsAvailable));
        }
        else
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, worldno.ToString(), levelno.ToString(), "Level_Progress");
            guimanager.instance.panels.gameplaypanel.SetActive(false);
            yield return new WaitForSeconds(delay);
            guimanager.instance.panels.gameoverpanel.SetActive(true);

        }

    }

}
