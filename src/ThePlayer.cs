/*
 * Networked player. On start it takes the next team number from the shared CombatSystem counter,
 * picks that team's colour and registers itself. Only the local player then aims the main camera
 * at its position and gets 50 gold and 1 book. Server commands spawn the chosen race base once,
 * with client authority, and set lobby ready flags and the base prefab.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ThePlayer : NetworkBehaviour {

    [SyncVar]
    public int playerTeam = 0;

    public bool isDefeted = false;

    private bool hasBaseSpawned;
    public Hero HeroRef;
    public Transform HeroSpawnP;
    public UI_selection MyUI;
    BaseSpawner MyBase;
    public string PlayerName = "Player ";

    Click clickScript;

    public LobbyNetworkManager LNM;

    public Camera heroCam;

    New_Camera mainCamScript;

    public int goldInBank;
    public int Books;
    public Color myColor;
    public Color[] RandColor = new Color[4];
    public GameObject SpawnBase;
    public GameObject[] RaceBases;



    // Use this for initialization
    void Start () {
        clickScript = GetComponent<Click>();

        // Each player reads players_int and then increments it. RandColor is indexed by team minus
        // 1, so team 1 uses entry 0 and only teams 1 to 4 fit its four entries.
        playerTeam = CombatSystem.players_int;
        myColor = RandColor[CombatSystem.players_int - 1];
        clickScript.TeamClick = playerTeam;

        CombatSystem.addToList_Player(this);
        CombatSystem.players_int++;

        // The steps below run only on the owning client.
        if (!isLocalPlayer)
            return;

        

        mainCamScript = Camera.main.gameObject.GetComponent<New_Camera>();
        mainCamScript.BasePos = transform.position;
        mainCamScript.SetDesPos_Base();

        GameObject.FindGameObjectWithTag("BankTxt").GetComponent<BankTxtScript>().playerScript = this;
        goldInBank = 50;
        Books = 1;
    }
	

    [Command]
    public void CmdSpawnMyBase()
    {
        // hasBaseSpawned stops repeated calls from creating a second base.
        if (!hasBaseSpawned)
        {
            hasBaseSpawned = true;
            GameObject go = Instantiate(SpawnBase, transform.position, transform.rotation);
            // The base is spawned on clients with the caller's connection as owner, and only
            // afterwards is it given its player, click script and team and started.
            NetworkServer.SpawnWithClientAuthority(go, connectionToClient);
            NetworkIdentity grabID = go.GetComponent<NetworkIdentity>();
            MyBase = go.GetComponent<BaseSpawner>();
            MyBase.playerRef = this;
            MyBase.clickRef = clickScript;
            MyBase.CmdChangeTeam(playerTeam);
            CmdAssignBaseAuthority(grabID);
            MyBase.CmdStart();
        }
    }

    [Command]
    private void CmdChangePlayerName(string n)
    {
        PlayerName = n;
        RpcChangePlayerName(PlayerName);
    }

    [ClientRpc]
    private void RpcChangePlayerName(string n)
    {
        PlayerName = n;
    }

    [Command]
    void CmdAssignBaseAuthority (NetworkIdentity grabID)
    {
        // Accepts only the identity of this player's own base; any other identity is ignored.
        if (grabID == null || MyBase == null || grabID != MyBase.GetComponent<NetworkIdentity>())
            return;

        NetworkIdentity netIDCom = GetComponent<NetworkIdentity>();

        grabID.AssignClientAuthority(netIDCom.connectionToClient);
    }

    [Command]
    public void CmdChangeBool_ONE (bool bol)
    {
        LNM.One_PlayerReady = bol;
    }

    [Command]
    public void CmdChangeBool_TWO(bool bol)
    {
        LNM.Two_PlayerReady = bol;
    }

    [Command]
    public void CmdChangeBool_THREE(bool bol)
    {
        LNM.Three_PlayerReady = bol;
    }

    [Command]
    public void CmdChangeBool_FOUR(bool bol)
    {
        LNM.Four_PlayerReady = bol;
    }

    /// <summary>
    /// Removes the player from the CombatSystem list so a destroyed player is no longer listed.
    /// </summary>
    void OnDestroy()
    {
        CombatSystem.RemoveFromList_Player(this);
    }

    /// <summary>
    /// Sets the prefab locally and asks the server to do the same, since CmdSpawnMyBase
    /// instantiates the server's SpawnBase; out-of-range numbers leave it unchanged.
    /// </summary>
    public void RaceBase(int num)
    {//LOCAL
        if(num >= 0 && num < RaceBases.Length)
         SpawnBase = RaceBases[num];

        CmdRaceBase( num);
    }

    [Command]
    public void CmdRaceBase (int num)
    {//SERVER
        if (num >= 0 && num < RaceBases.Length)
            SpawnBase = RaceBases[num];
    }
}
