/*
 * Runs a team base that makes networked units and the player's hero. After CmdStart, Invoke starts
 * a coroutine chain in which each UnitProducer run spawns one row of Colums units. The row is
 * built by moving the Spawner transform sideways per column and forward per row, then stepping
 * areaSelector through Areas once Rows rows are done. Production pauses while
 * clickRef.selectableObjects holds MaxNumUnits or more entries and resumes once it drops below.
 * Each unit gets the base's Team, ColorTeam and the armor and damage upgrade values current at its
 * spawn, and the Upg_ methods raise those values and return strings for display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Diagnostics;

public class BaseSpawner : NetworkBehaviour {
    /// <summary>
    /// As a SyncVar, the server value is pushed to clients, and RpcChangePlayerTeam also sets it
    /// directly.
    /// </summary>
    [SyncVar] public int Team;
    public string RaceHeroName;
    public ThePlayer playerRef;
    public Click clickRef;
    public Health buildingHealth;
    bool isOpenUI = false;
    public bool isDead;
    /// <summary>
    /// Deducted from playerRef.goldInBank on each armor upgrade, not on damage upgrades.
    /// </summary>
    public int UpgPrice;
    /// <summary>
    /// Index into UnitPrefabs, capped by Upg_newUnit at UnitPrefabs.Length - 1.
    /// </summary>
    public int UnitLvl = 0;
    public int MaxUpgLvl = 2;
    public int ArmorUpgSpawner = 0;
    public int DmgUpgSpawner = 0;
    /// <summary>
    /// Counts of armor and damage upgrades bought, starting at 0 and capped by MaxUpgLvl.
    /// </summary>
    int armLvl;
    int DmgLvl;

    public Transform HeroSpawn;
    public Transform areaSelector;
    public Transform Spawner;
    public TestColider TestColi;
    public Vector3[] Areas;
    public GameObject Hero;
    public GameObject[] UnitPrefabs;
    public Color ColorTeam;
    public GameObject BaseUI;

    //variables for units
    public bool ProducingUnits;
    public int MaxNumUnits;
    public Transform AreaMiddle;
    public float rangeSpawn;
    public int Troop;
    public int Colums;
    public int Rows;
    public float spaceSide;
    public float spaceFront;
    public float timeStart;
    public float timeColum;
    public float timeRow;
    public float timeArea;
    /// <summary>
    /// Grid progress that persists between coroutine runs, so each run continues where the last
    /// left off.
    /// </summary>
    int cur_Row;
    int cur_Area;

    private void Start() {
        CombatSystem.addToList_Base(this);
        cur_Area = 0;
        cur_Row = 0;
        armLvl = 0;
        DmgLvl = 0;

        // Areas needs at least one entry or this index throws.
        areaSelector.transform.localPosition = Areas[cur_Area];
    }

    [Command]
    public void CmdStart() {
        // Invoke calls methods by name on this component: production begins after timeStart
        // seconds, the hero after 4 seconds.
        Invoke("CmdNowStart", timeStart);
        Invoke("SpawnHero", 4);
    }

    [Command]
    public void CmdSpawnHero() {
        SpawnHero();
    }
    [Command]
    public void CmdRespawnHero() {
        RpcRespawnHero();
    }

    [ClientRpc]
    void RpcRespawnHero() {
        if (!isDead) {
            GameObject HeroGoc = playerRef.HeroRef.gameObject;
            HeroGoc.transform.position = playerRef.HeroSpawnP.position;
            HeroGoc.SetActive(true);
            HeroGoc.GetComponent<Health>().RespawnHero();
            UnityEngine.Debug.Log("RpcRespawnHero");
        }
    }

    void CmdNowStart() {
        ProducingUnits = true;
        StartCoroutine(UnitProducer());
    }

    void SpawnHero() {
        GameObject Heros = Instantiate(Hero, HeroSpawn.position, this.transform.rotation);
        // The spawned object is owned by the player's client connection, so that client can issue
        // commands on it.
        NetworkServer.SpawnWithClientAuthority(Heros, playerRef.connectionToClient);
        Heros.GetComponent<Health>().CmdChangeTeam(Team,ColorTeam);
    }

    void SpawnUnit() {//make Unit at spawner position
        // If Somethinghere is set the slot is skipped, but UnitProducer still moves the Spawner on
        // to the next slot.
        bool isSomthing = TestColi.Somethinghere;
        if (!isSomthing && ProducingUnits) {
            //check for too many spawned units
            if (clickRef.selectableObjects.Count >= MaxNumUnits) {
                ProducingUnits = false;
                cur_Area = 0;
                cur_Row = 0;
                areaSelector.transform.localPosition = Areas[cur_Area];
                Spawner.transform.localPosition = new Vector3(0, 0, 0);
            }
            else if (!isDead) {
                // Upgrades only affect units spawned after them, because the values are read here
                // at spawn time.
                GameObject Unit = Instantiate(UnitPrefabs[UnitLvl], Spawner.position, this.transform.rotation);
                NetworkServer.SpawnWithClientAuthority(Unit, playerRef.connectionToClient);
                Health HealthRef = Unit.GetComponent<Health>();
                HealthRef.CmdChangeTeam(Team, ColorTeam);
                Unit unitRef = Unit.GetComponent<Unit>();
                unitRef.CmdUpgraded(ArmorUpgSpawner, DmgUpgSpawner);
            }
        }
    }

    /// <summary>
    /// Each run waits timeColum, lays one row, then starts a new run and ends, forming a chain
    /// rather than a loop.
    /// </summary>
    IEnumerator UnitProducer() {
        yield return new WaitForSeconds(timeColum);
        // This is the resume path: once units die below the cap, production switches back on.
        if (clickRef.selectableObjects.Count < MaxNumUnits && !ProducingUnits) {
            ProducingUnits = true;
        }
        if (!ProducingUnits) {
            StartCoroutine(UnitProducer());
            yield break;
        }
        // Remembers the row's starting x so the next row lines up under it.
        Vector3 middlePosition = Spawner.transform.localPosition;
        SpawnUnit();
        // With Colums 3 and spaceSide 2, units appear at x 0, 2 and 4 relative to the row start.
        for (int colum = 1; colum < Colums; colum++) {
            if (clickRef.selectableObjects.Count >= MaxNumUnits) {
                StartCoroutine(UnitProducer());
                yield break;
            }
            Spawner.transform.localPosition += new Vector3(spaceSide, 0, 0);
            yield return new WaitForSeconds(timeColum);
            SpawnUnit();
        }
        // Keeps z and restores x, then steps one row forward by spaceFront.
        Spawner.transform.localPosition = new Vector3(middlePosition.x, 0, Spawner.transform.localPosition.z);
        Spawner.transform.localPosition += new Vector3(0, 0, spaceFront);
        //next row
        cur_Row++;
        if (cur_Row < Rows) {
            yield return new WaitForSeconds(timeRow);
            StartCoroutine(UnitProducer());
        }
        else {
            cur_Row = 0;
            cur_Area++;
            // Areas wrap around, so after the last area production returns to Areas[0].
            if (cur_Area >= Areas.Length) {
                cur_Area = 0;
            }
            areaSelector.transform.localPosition = Areas[cur_Area];
            Spawner.transform.localPosition = new Vector3(0, 0, 0);
            yield return new WaitForSeconds(timeArea);
            StartCoroutine(UnitProducer());
        }

    }

    #region other

    void CheckUnitCount() {
        // This checks whether there is room for a full column: with MaxNumUnits 20 and Colums 5,
        // it restarts once 15 or fewer units remain.
        if (clickRef.selectableObjects.Count <= MaxNumUnits - Colums) {
            CancelInvoke("CheckUnitCount");
            Invoke("CmdNowStart", timeStart);
        }
    }

    void ColumMove() {//make column of units
        // Moves the Spawner a total of spaceSide × (Colums − 1) along x.
        for (int colum = 1; colum < Colums; colum++) {
            Spawner.transform.localPosition += new Vector3(spaceSide, 0, 0);
        }
    }
    #endregion

    [Command]
    public void CmdChangeTeam(int n) {
        // The server sets the team, then the RPC repeats the building health update on every
        // client.
        Team = n;
        RpcChangePlayerTeam(Team);
        buildingHealth.TeamH = Team;
        buildingHealth.UnitColor = ColorTeam;
        buildingHealth.UnitLight.color = ColorTeam;
    }

    [ClientRpc]
    void RpcChangePlayerTeam(int n) {
        Team = n;
        buildingHealth.TeamH = Team;
        buildingHealth.UnitColor = ColorTeam;
        buildingHealth.UnitLight.color = ColorTeam;
    }


    public void BaseUI_Func() {
        if (BaseUI != null) {
            if (!isOpenUI) {
                BaseUI.SetActive(true);
                isOpenUI = true;
            }
            else {
                BaseUI.SetActive(false);
                isOpenUI = false;
            }
        }
    }
    public string Upg_newUnit() {
        // With 3 prefabs, UnitLvl goes 0 → 1 → 2 and then stays there.
        if (UnitLvl < UnitPrefabs.Length - 1) {
            UnitLvl++;
            UnityEngine.Debug.Log("Upg_newUnit" + UnitLvl);
            return UnitLvl.ToString();
        }
        else {
            UnityEngine.Debug.LogError("Can't Upg_newUnit");
            if (UnitLvl > 0) {
                return UnitLvl.ToString();
            }
            else {
                // At the cap with UnitLvl 0, which means a single prefab, an empty string is
                // returned.
                return string.Empty;
            }
        }
    }

    public string Upg_Arm() {
        if (armLvl < MaxUpgLvl) {
            armLvl++;
            switch (armLvl) {
                // Case 3 is reached only if MaxUpgLvl is at least 3; each case assigns the level
                // value, so ArmorUpgSpawner equals armLvl.
                case 3:
                    ArmorUpgSpawner = +3;
                    playerRef.goldInBank -= UpgPrice;
                    break;
                case 2:
                    ArmorUpgSpawner = +2;
                    playerRef.goldInBank -= UpgPrice;
                    break;
                case 1:
                    ArmorUpgSpawner = +1;
                    playerRef.goldInBank -= UpgPrice;
                    break;
                default:
                    UnityEngine.Debug.LogError("Invalid Arm Dmg");
                    break;
            }
            UnityEngine.Debug.Log("Upg_Arm" + armLvl);
            return ArmorUpgSpawner.ToString();
        }
        else {
            UnityEngine.Debug.LogError("Can't Upg_Arm");
            // At the cap, the current bonus is returned, or an empty string if it is 0.
            if (ArmorUpgSpawner > 0) {
                return ArmorUpgSpawner.ToString();
            }
            else {
                return string.Empty;
            }
        }
    }

    public string Upg_Dmg() {
        if (DmgLvl < MaxUpgLvl) {
            DmgLvl++;
            switch (DmgLvl) {
                case 3:
                    // Same level-to-bonus mapping as armor, but no gold is deducted.
                    DmgUpgSpawner = +3;
                    break;
                case 2:
                    DmgUpgSpawner = +2;
                    break;
                case 1:
                    DmgUpgSpawner = +1;
                    break;
                default:
                    UnityEngine.Debug.LogError("Invalid Upg Dmg");
                    break;
            }
            UnityEngine.Debug.Log("Upg_Dmg" + DmgLvl);
            return DmgUpgSpawner.ToString();
        }
        else {
            // At the cap, the current bonus is returned, or an empty string if it is 0.
            if (DmgUpgSpawner > 0) {
                return DmgUpgSpawner.ToString();
            }
            else {
                return string.Empty;
            }
        }
    }


}
