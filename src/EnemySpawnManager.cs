/*
 * Drives enemy spawning for one level. Awake loads the level data, builds a shared
 * SADLevelManager, sizes object pools and records spawn points for the mission type; startSpawning
 * later starts the matching coroutine. Stand-and-deliver levels spawn until the remaining-unit
 * count reaches zero and then raise OnLevelCompleted, while point-A-to-B levels keep spawning with
 * at most 12 units in the scene. Kill and escape events from EnemyScript update shared LMC
 * counters, end gameplay, and trigger level complete or player death. Spawn positions are handed
 * out round-robin from lists filled from child transforms of per-level position objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GameAnalyticsSDK;

public class EnemySpawnManager : MonoBehaviour {

    /// <summary>
    /// Indexed by the level's SADLevelPosition or PABLevelPosition value in SADSavePoint and
    /// PABSavePoint; an index past the end of the array throws.
    /// </summary>
    public LevelPositionData[] SADlevelPositionData;
    public LevelPositionData[] PABlevelPositionData;
    public static event Action OnLevelCompleted;

    /// <summary>
    /// Seconds to wait before raising OnLevelCompleted, used both by the Invoke in enemyKilled and
    /// after the stand-and-deliver spawn loop ends.
    /// </summary>
    public float levelCompleteOrBossShowDelay = 0.0f;

    /// <summary>
    /// Used only by spawnRoutine as its first wait; the mission routines wait startDelay instead.
    /// </summary>
    private float mStartSpawnDelay = 3.0f;
    /// <summary>
    /// Replaced in Awake by levelTime divided by the total enemy count, then used as the wait
    /// between spawn attempts in both mission routines.
    /// </summary>
    private float spawnTimer = 1f;

    public EnemySoldierScript simpleSoldierPrefab;
    public EnemyCommandoScript commandoPrefab;
    public EnemyHUMVScript humVPrefab;
    public EnemyTankScript tankPrefab;
    public EnemyCopterScript helicopterPrefab;

    public GameObject LevelCompleteFailPrefab;

    private LevelManager levelManagerScript;
    private List<GameObject> soldierStartSpawnPointList;
    private List<GameObject> tankStartSpawnPointList;
    private List<GameObject> copterStartSpawnPointList;
    private List<GameObject> soldierExitSpawnPointList;
    private List<GameObject> tankExitSpawnPointList;
    private List<GameObject> copterExitSpawnPointList;
    public LevelData lvlData;
    public HudScript hud;
    private SADLevelManager sadLvlManager;
    /// <summary>
    /// Round-robin cursors into the spawn point lists: soldier, tank and copter starts, followed by
    /// their exits.
    /// </summary>
    int spc, tpc, cpc, espc, etpc, ecpc;
    public PlayerScript player;


    /// <summary>
    /// The EnemyScript events are static, so the matching removal in OnDisable keeps a disabled or
    /// destroyed manager from still receiving callbacks.
    /// </summary>
    void OnEnable()
    {
        EnemyScript.OnEnemyExit += enemyExitPAB;
        EnemyScript.OnEnemyKilled += enemyKilled;
    }

    void OnDisable()
    {
        EnemyScript.OnEnemyExit -= enemyExitPAB;
        EnemyScript.OnEnemyKilled -= enemyKilled;
    }

    /// <summary>
    /// Counts an escape only while gameplay is running. The design event name carries the running
    /// count: level 3 with a second escape gives "Level3:EnemyEscaped2". If the player is already
    /// dead, the count and event still happen, but the limit check and HUD refresh are skipped.
    /// </summary>
    void enemyExitPAB()
    {
        if (!LMC.gameplayOver)
        {
            LMC.g_enemiesEscaped++;
            GameAnalytics.NewDesignEvent("Level" + Constants.Selected_Level.ToString() + ":EnemyEscaped" + LMC.g_enemiesEscaped);

			if (player.isPlayerDead ())
				return;

            // Reaching the level's escape limit fails the level by dealing very large damage to
            // the player and marking gameplay over, so later escapes are ignored.
            if (LMC.g_enemiesEscaped >= LMC.currentLevelData.PABEscapeCount)
            {
                player.setDamage(999999f);
                LMC.gameplayOver = true;
            }

            hud.updateHUD();
        }   
    }

    void enemyKilled()
    {
        // Derives the kill count from totals: 20 total enemies with 5 remaining reports
        // "EnemyKilled15".
        int enemyKilled = getLevelManager().getTotalEnemies() - LMC.g_enemyUnitsRemaining;
        GameAnalytics.NewDesignEvent("Level" + Constants.Selected_Level.ToString() + ":EnemyKilled" + enemyKilled);
        // gameplayOver is set in the same step, so further kill events cannot schedule a second
        // level-complete call. Invoke finds the method by its name string, so renaming
        // showLevelComplete breaks it.
        if (!LMC.gameplayOver && LMC.g_enemyUnitsRemaining <= 0)
        {
            Invoke("showLevelComplete", levelCompleteOrBossShowDelay);
            LMC.gameplayOver = true;
        }
    }

    void Awake()
    {
        // Level data must be loaded first, since the manager, spawn timer, pools and spawn points
        // below all read LMC.currentLevelData.
        LMC.startLevel(Methods.loadAndGetLevelData(Constants.CURRENT_EPISODE, Constants.Selected_Level));
        // Test mode replaces the loaded data with the inspector-assigned lvlData.
        if (LMC.isTestMode)
        {
            LMC.currentLevelData = lvlData;
        }

        // Both fields point to one SADLevelManager, so enemy ids, squads and enemy data come from
        // the same state whichever name is used.
        levelManagerScript = sadLvlManager = new SADLevelManager(LMC.currentLevelData);

        LMC.g_enemyUnitsRemaining = sadLvlManager.getTotalEnemies();

        // Spreads spawns over the level time: a levelTime of 120 with 40 enemies gives one spawn
        // attempt every 3 seconds.
        spawnTimer = LMC.currentLevelData.levelTime / sadLvlManager.getTotalEnemies();

        createPools();

        // Only these two mission types record spawn points; for any other type the spawn lists
        // stay null.
        switch (LMC.currentLevelData.missionType)
        {
            case LevelData.MissionType.StandAndDeliver:
                saveSpawnPoints(LMC.currentLevelData.SADLevelPosition);
                break;

            case LevelData.MissionType.PointAtoB:
                saveSpawnPoints(LMC.currentLevelData.PABLevelPosition);
                break;
        }
    }

    /// <summary>
    /// Changes the animScript class on the prefab assets themselves before the pools are created
    /// from them. Pool sizes come from enemyCount, indexed 0 soldier, 1 commando, 2 HUMV, 3 copter,
    /// 4 tank; the same indices are passed to getEnemyData when spawning.
    /// </summary>
    void createPools()
    {
        if (LMC.currentLevelData.unitType == LMC.EnemyUnitType.CopsVsThief)
        {
            simpleSoldierPrefab.animScript.eClass = LMC.EnemyClass.Cop;
            commandoPrefab.animScript.eClass = LMC.EnemyClass.Cop;
            humVPrefab.animScript.eClass = LMC.EnemyClass.Cop;
            tankPrefab.animScript.eClass = LMC.EnemyClass.Cop;
        }
        else
        {
            simpleSoldierPrefab.animScript.eClass = LMC.EnemyClass.Gangster;
            commandoPrefab.animScript.eClass = LMC.EnemyClass.Gangster;
            humVPrefab.animScript.eClass = LMC.EnemyClass.Gangster;
            tankPrefab.animScript.eClass = LMC.EnemyClass.Gangster;
        }
        ObjectPool.CreatePool<EnemySoldierScript>(simpleSoldierPrefab, LMC.currentLevelData.enemyCount[0]);
        ObjectPool.CreatePool<EnemyCommandoScript>(commandoPrefab, LMC.currentLevelData.enemyCount[1]);
        ObjectPool.CreatePool<EnemyHUMVScript>(humVPrefab, LMC.currentLevelData.enemyCount[2]);
        ObjectPool.CreatePool<EnemyCopterScript>(helicopterPrefab, LMC.currentLevelData.enemyCount[3]);
        ObjectPool.CreatePool<EnemyTankScript>(tankPrefab, LMC.currentLevelData.enemyCount[4]);
    }

    /// <summary>
    /// Must run after Awake has set the level data. The coroutines are started by name string, so
    /// the routine method names must match these strings exactly.
    /// </summary>
    public void startSpawning()
    {
        switch (LMC.currentLevelData.missionType)
        {
            case LevelData.MissionType.StandAndDeliver:
                StartCoroutine("SADSpawnRoutine");
                break;

            case LevelData.MissionType.PointAtoB:
                StartCoroutine("PointAtoBpawnRoutine");
                break;
        }
    }

    /// <summary>
    /// Waits mStartSpawnDelay, then spawns ids from generateEnemySpawnId with a random gap;
    /// getRandomNumber(300, 550) / 100 gives a gap of roughly 3.0 to 5.5 seconds.
    /// </summary>
    IEnumerator spawnRoutine()
    {
        yield return new WaitForSeconds(mStartSpawnDelay);
        while (LMC.g_enemyUnitsRemaining > 0)
        {
            if (!Methods.isPaused())
            {
                spawnEnemy(levelManagerScript.generateEnemySpawnId());
                spawnTimer = Methods.getRandomNumber(300, 550) / 100.0f;
            }

            yield return new WaitForSeconds(spawnTimer);
        }

        yield return new WaitForSeconds(levelCompleteOrBossShowDelay);

        if (OnLevelCompleted != null)
            OnLevelCompleted();
    }

    void showLevelComplete()
    {
        if(OnLevelCompleted != null)
            OnLevelCompleted();
    }

    /// <summary>
    /// While the game is paused no enemy spawns, but the loop still waits spawnTimer, so pausing
    /// delays spawns rather than skipping them. Once the remaining count reaches zero, it waits the
    /// level-complete delay and raises OnLevelCompleted.
    /// </summary>
    IEnumerator SADSpawnRoutine()
    {
        yield return new WaitForSeconds(LMC.currentLevelData.startDelay);
        while (LMC.g_enemyUnitsRemaining > 0)
        {
            if (!Methods.isPaused())
            {
                spawnEnemy(sadLvlManager.generateSADEnemyId());
            }
            yield return new WaitForSeconds(spawnTimer);
        }

        yield return new WaitForSeconds(levelCompleteOrBossShowDelay);

        if (OnLevelCompleted != null)
            OnLevelCompleted();
    }

    IEnumerator PointAtoBpawnRoutine()
    {
        yield return new WaitForSeconds(LMC.currentLevelData.startDelay);
        // Never exits on its own: it runs until the coroutine is stopped or this object is
        // disabled or destroyed, and it stops spawning once gameplayOver is set.
        while (true)
        {
            // Caps concurrent units at 12. This routine only increments totalEnemyUnitsInScene, so
            // new spawns resume only when that counter drops back below 12.
            if (!Methods.isPaused() && !LMC.gameplayOver && LMC.totalEnemyUnitsInScene < 12)
            {
                spawnEnemy(sadLvlManager.generatePABEnemyId());
                LMC.totalEnemyUnitsInScene ++;
            }
            yield return new WaitForSeconds(spawnTimer);
        }
    }

    /// <summary>
    /// Also called recursively for each squad member, which sends each member back through the
    /// current mission type.
    /// </summary>
    void spawnEnemy(int pEnemyType)
    {
        switch (LMC.currentLevelData.missionType)
        {
            case LevelData.MissionType.StandAndDeliver:
                spawnEnemySAD(pEnemyType);
                break;

            case LevelData.MissionType.PointAtoB:
                spawnEnemyPAB(pEnemyType);
                break;
        }
    }

    void spawnEnemySAD(int pEnemyType)
    {
        // An id of None spawns nothing.
        if (pEnemyType == (int)LMC.EnemyType.None)
            return;

        EnemySoldierScript enemyScript;
        EnemyCommandoScript commandoScript;
        EnemyHUMVScript humVScript;
        EnemyTankScript tankScript;
        EnemyCopterScript copterScript;

        switch (pEnemyType)
        {
            // Each case takes a pooled instance at the next start point and passes the data for
            // that enemy type; soldiers also play their step sound.
            case (int)LMC.EnemyType.Soldier:
                enemyScript = simpleSoldierPrefab.Spawn(getSoldierStartFixedSpawnPoint());
                enemyScript.playStepSound();
                enemyScript.onSoldierSpawnSAD(sadLvlManager.getEnemyData(0));
                break;

            case (int)LMC.EnemyType.Commando:
                commandoScript = commandoPrefab.Spawn(getSoldierStartFixedSpawnPoint());
                commandoScript.onRocketSpawnSAD(sadLvlManager.getEnemyData(1));
                break;

            case (int)LMC.EnemyType.HUMV:
                humVScript = humVPrefab.Spawn(getTankStartFixedSpawnPoint());
                humVScript.onHUMVSpawnSAD(sadLvlManager.getEnemyData(2));
                break;

            case (int)LMC.EnemyType.Tank:
                tankScript = tankPrefab.Spawn(getTankStartFixedSpawnPoint());
                tankScript.onTankSpawnSAD(sadLvlManager.getEnemyData(4));
                break;

            case (int)LMC.EnemyType.Copter:
                copterScript = helicopterPrefab.Spawn(getCopterStartFixedSpawnPoint());
                copterScript.onCopterSpawnSAD(sadLvlManager.getEnemyData(3));
                break;

            // Spawns each squad member through spawnEnemy and stops once Constants.totalSpawn
            // exceeds the level's total enemies. The check is strictly greater, so spawning
            // continues while the two are equal.
            case (int)LMC.EnemyType.Squad:
                int[] enemyList = levelManagerScript.getEnemySquad();
                for (int i = 0; i < enemyList.Length; i++)
                {
                    if (Constants.totalSpawn > levelManagerScript.getCurrentLevelTotalEnemies())
                        break;
                    spawnEnemy(enemyList[i]);
                }
                break;
        }
    }

    /// <summary>
    /// Works like spawnEnemySAD, but each unit also receives an exit transform; Squad spawns
    /// nothing in this mode.
    /// </summary>
    void spawnEnemyPAB(int pEnemyType)
    {
        if (pEnemyType == (int)LMC.EnemyType.None)
            return;

        EnemySoldierScript enemyScript;
        EnemyCommandoScript commandoScript;
        EnemyHUMVScript humVScript;
        EnemyTankScript tankScript;
        EnemyCopterScript copterScript;

        switch (pEnemyType)
        {
            case (int)LMC.EnemyType.Soldier:
                enemyScript = simpleSoldierPrefab.Spawn(getSoldierStartFixedSpawnPoint());
                enemyScript.playStepSound();
                // The start and exit cursors each advance once per spawn, so with equal-length
                // lists start s_i is paired with exit e_i. Commandos share these lists and
                // cursors, which keeps the pairing intact.
                enemyScript.onSoldierSpawnPAB(sadLvlManager.getEnemyData(0), getSoldierExitFixedSpawnPoint());
                break;

            case (int)LMC.EnemyType.Commando:
                commandoScript = commandoPrefab.Spawn(getSoldierStartFixedSpawnPoint());
                commandoScript.onRocketSpawnPAB(sadLvlManager.getEnemyData(1), getSoldierExitFixedSpawnPoint());

                break;

            case (int)LMC.EnemyType.HUMV:
                humVScript = humVPrefab.Spawn(getTankStartFixedSpawnPoint());
                humVScript.onHUMVSpawnPAB(sadLvlManager.getEnemyData(2), getTankExitFixedSpawnPoint());
                break;

            case (int)LMC.EnemyType.Tank:
                tankScript = tankPrefab.Spawn(getTankStartFixedSpawnPoint());
                tankScript.onTankSpawnPAB(sadLvlManager.getEnemyData(4), getTankExitFixedSpawnPoint());
                break;

            case (int)LMC.EnemyType.Copter:
                copterScript = helicopterPrefab.Spawn(getCopterStartFixedSpawnPoint());
                copterScript.onCopterSpawnPAB(sadLvlManager.getEnemyData(3), getCopterExitFixedSpawnPoint());
                break;

            case (int)LMC.EnemyType.Squad:
                break;
        }
    }

    /// <summary>
    /// Returns points in list order and wraps around: with 3 points the cursor yields 0, 1, 2, 0.
    /// An empty or null list throws, so the level must provide at least one point for each type it
    /// spawns.
    /// </summary>
    Vector3 getSoldierStartFixedSpawnPoint()
    {
        if (spc == soldierStartSpawnPointList.Count)
            spc = 0;
        return soldierStartSpawnPointList[spc++].transform.position;
    }

    Vector3 getTankStartFixedSpawnPoint()
    {
        if (tpc == tankStartSpawnPointList.Count)
            tpc = 0;
        return tankStartSpawnPointList[tpc++].transform.position;
    }

    Vector3 getCopterStartFixedSpawnPoint()
    {
        if (cpc == copterStartSpawnPointList.Count)
            cpc = 0;
        return copterStartSpawnPointList[cpc++].transform.position;
    }

    /// <summary>
    /// Exit lists are filled only by PABSavePoint, so the exit getters work only on point-A-to-B
    /// levels.
    /// </summary>
    Transform getSoldierExitFixedSpawnPoint()
    {
        if (espc == soldierExitSpawnPointList.Count)
            espc = 0;
        return soldierExitSpawnPointList[espc++].transform;
    }

    Transform getTankExitFixedSpawnPoint()
    {
        if (etpc == tankExitSpawnPointList.Count)
            etpc = 0;
        return tankExitSpawnPointList[etpc++].transform;
    }

    Transform getCopterExitFixedSpawnPoint()
    {
        if (ecpc == copterExitSpawnPointList.Count)
            ecpc = 0;
        return copterExitSpawnPointList[ecpc++].transform;
    }

    /// <summary>
    /// Dispatches on mission type to fill the matching lists from the given position index.
    /// </summary>
    void saveSpawnPoints(int lvlPos)
    {
        switch (LMC.currentLevelData.missionType)
        {
            case LevelData.MissionType.StandAndDeliver:
                SADSavePoint(lvlPos);
                break;

            case LevelData.MissionType.PointAtoB:
                PABSavePoint(lvlPos);
                break;
        }
    }

    /// <summary>
    /// Takes every direct child of each parent, in hierarchy order, as a start point; no exit lists
    /// are built for this mode.
    /// </summary>
    void SADSavePoint(int lvlPos)
    {
        soldierStartSpawnPointList = new List<GameObject>();
        foreach (Transform item in SADlevelPositionData[lvlPos].SoldierSpawnPointParent.transform)
        {
            soldierStartSpawnPointList.Add(item.gameObject);
        }

        tankStartSpawnPointList = new List<GameObject>();
        foreach (Transform item in SADlevelPositionData[lvlPos].TankSpawnPointParent.transform)
        {
            tankStartSpawnPointList.Add(item.gameObject);
        }

        copterStartSpawnPointList = new List<GameObject>();
        foreach (Transform item in SADlevelPositionData[lvlPos].CopterSpawnPointParent.transform)
        {
            copterStartSpawnPointList.Add(item.gameObject);
        }
    }

    /// <summary>
    /// Each parent must have children named "Start" and "Exit". FindChild returns null when one is
    /// missing, and the .gameObject access then throws.
    /// </summary>
    void PABSavePoint(int lvlPos)
    {
        GameObject tempStart = null;
        GameObject tempEnd = null;

        soldierStartSpawnPointList = new List<GameObject>();
        soldierExitSpawnPointList = new List<GameObject>();

        tempStart = PABlevelPositionData[lvlPos].SoldierSpawnPointParent.transform.FindChild("Start").gameObject;
        tempEnd = PABlevelPositionData[lvlPos].SoldierSpawnPointParent.transform.FindChild("Exit").gameObject;
        saveStartAndExitPoints(tempStart, tempEnd, soldierStartSpawnPointList, soldierExitSpawnPointList);

        tankStartSpawnPointList = new List<GameObject>();
        tankExitSpawnPointList = new List<GameObject>();
        tempStart = PABlevelPositionData[lvlPos].TankSpawnPointParent.transform.FindChild("Start").gameObject;
        tempEnd = PABlevelPositionData[lvlPos].TankSpawnPointParent.transform.FindChild("Exit").gameObject;
        saveStartAndExitPoints(tempStart, tempEnd, tankStartSpawnPointList, tankExitSpawnPointList);

        copterStartSpawnPointList = new List<GameObject>();
        copterExitSpawnPointList = new List<GameObject>();
        tempStart = PABlevelPositionData[lvlPos].CopterSpawnPointParent.transform.FindChild("Start").gameObject;
        tempEnd = PABlevelPositionData[lvlPos].CopterSpawnPointParent.transform.FindChild("Exit").gameObject;
        saveStartAndExitPoints(tempStart, tempEnd, copterStartSpawnPointList, copterExitSpawnPointList);
    }

    /// <summary>
    /// Pairs start child "s" + i with exit child "e" + i, so 3 start children give s0/e0, s1/e1 and
    /// s2/e2. The count comes from the start object only, so every start index needs a matching
    /// exit child or the lookup throws.
    /// </summary>
    void saveStartAndExitPoints(GameObject start, GameObject exit, List<GameObject> startList, List<GameObject> endList)
    {
        for (int i = 0; i < start.transform.childCount; i++)
        {
            startList.Add(start.transform.FindChild("s" + i).gameObject);
            endList.Add(exit.transform.FindChild("e" + i).gameObject);
        }
    }

    /// <summary>
    /// Exposes the shared manager; enemyKilled uses it to get the total enemy count.
    /// </summary>
    public SADLevelManager getLevelManager()
    {
        return sadLvlManager;
    }
}
