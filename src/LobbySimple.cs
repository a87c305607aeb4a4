/*
 * Drives the lobby screen for up to four team slots, each indexed by team number minus one.
 * Players register through AddPlayerToLobby. The local player's ready buttons flip ReadyUP,
 * recolour the slot and pass the change to LocalPlayer commands, while network hooks arrive at the
 * _ChangeBoolValue handlers. Every change reruns CheckIfReady, which starts the game once every
 * shown player is ready.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LobbySimple : MonoBehaviour {

	public LobbyNetworkManager NetManager;

	/// <summary>
	/// Holds every registered player, local or remote; its count is the number of ready slots
	/// needed to start.
	/// </summary>
	public List<ThePlayer> PlayersInLobby = new List<ThePlayer>();
	public ThePlayer LocalPlayer;

	public Text[] UI_txt;
	public Text[] UI_RaceReady;

	public Image[] UI_rdyColor;
	public Button[] UI_rdyBtn;
	public GameObject ChooseRaceOption;
	public GameObject[] UI_player;
	public GameObject[] UI_btnRace;
	public Color ReadyColor;
	public Color WaitColor;

	/// <summary>
	/// One ready flag per slot: index 0 for team 1 up to index 3 for team 4.
	/// </summary>
	public bool[] ReadyUP;
	bool isRaceOptionsOpen = false;
	bool isGameStarted = false;

	void Start () {
		ChooseRaceOption.SetActive(false);
		isRaceOptionsOpen = false;
	}	

	public void AddPlayerToLobby(ThePlayer plyr){

		PlayersInLobby.Add(plyr);
		int teamnum = plyr.playerTeam;
		// playerTeam starts at 1, so team 3 uses index 2 of every UI array.
		UI_player[teamnum - 1].SetActive(true);

		UI_txt[teamnum - 1].text = plyr.PlayerName + " " + teamnum;
		UI_txt[teamnum - 1].color = plyr.myColor;

		plyr.LNM = NetManager;

		// Only the local player's slot gets working ready and race buttons; the other slots only
		// display.
		if(plyr.isLocalPlayer)
		{
			UI_rdyBtn[teamnum - 1].interactable = true;
			UI_btnRace[teamnum - 1].SetActive(true);

			LocalPlayer = plyr;

			string RaceName = LocalPlayer.SpawnBase.GetComponent<BaseSpawner>().RaceHeroName;
			
			UI_RaceReady[teamnum - 1].text = RaceName;

			Debug.Log(RaceName);

			UI_RaceReady[teamnum - 1].text = LocalPlayer.SpawnBase.GetComponent<BaseSpawner>().RaceHeroName;
			
		}
	
	}
		
	void CheckIfReady(){
		// A lone player never starts the game; at least two must be in the lobby.
		if(PlayersInLobby.Count > 1){
			int count = 0;

			for(int i = 0; i < UI_player.Length; i++)
			{
				if(UI_player[i].activeSelf)
				{
					if(ReadyUP[i])
					{
						count++;
					}
				}
			}

			Debug.Log(count);

			// With three players in slots 0 to 2 and all of them ready, count is 3, which meets
			// PlayersInLobby.Count of 3.
			if(count >= PlayersInLobby.Count && !isGameStarted) {StartTheGame();}
		}
	}

	public void ReadyOne(){
		if(!ReadyUP[0])
		{
			// Passes the new state to LocalPlayer's command, then sets the flag here so this
			// client's UI updates at once.
			LocalPlayer.CmdChangeBool_ONE(true);

			ReadyUP[0] = true;

			UI_rdyColor[0].color = ReadyColor;
		}
		else
		{
			LocalPlayer.CmdChangeBool_ONE(false);

			ReadyUP[0] = false;
			UI_rdyColor[0].color = WaitColor;
		}

		CheckIfReady();
	}

	public void ReadyTwo(){
		if(!ReadyUP[1])
		{
			LocalPlayer.CmdChangeBool_TWO(true);

			ReadyUP[1] = true;
			UI_rdyColor[1].color = ReadyColor;
		}
		else
		{
			LocalPlayer.CmdChangeBool_TWO(false);

			ReadyUP[1] = false;
			UI_rdyColor[1].color = WaitColor;
		}

		CheckIfReady();
	}

	public void ReadyThree(){
		if(!ReadyUP[2])
		{
			LocalPlayer.CmdChangeBool_THREE(true);

			ReadyUP[2] = true;
			UI_rdyColor[2].color = ReadyColor;
		}
		else
		{
			LocalPlayer.CmdChangeBool_THREE(false);

			ReadyUP[2] = false;
			UI_rdyColor[2].color = WaitColor;
		}

		CheckIfReady();
	}

	public void ReadyFour(){
		if(!ReadyUP[3])
		{
			LocalPlayer.CmdChangeBool_FOUR(true);

			ReadyUP[3] = true;
			UI_rdyColor[3].color = ReadyColor;
		}
		else
		{
			LocalPlayer.CmdChangeBool_FOUR(false);

			ReadyUP[3] = false;
			UI_rdyColor[3].color = WaitColor;
		}

		CheckIfReady();
	}


	public void _ChangeBoolValue_One(bool updateBool){

		// Reached through the network hook, so a change by any player shows up in this client's
		// view.
		ReadyUP[0] = updateBool;

		if(ReadyUP[0])
		{
			UI_rdyColor[0].color = ReadyColor;
		}
		else
		{
			UI_rdyColor[0].color = WaitColor;
		}

		CheckIfReady();
	}

	public void _ChangeBoolValue_Two(bool updateBool){

		ReadyUP[1] = updateBool;

		if(ReadyUP[1])
		{
			UI_rdyColor[1].color = ReadyColor;
		}
		else
		{
			UI_rdyColor[1].color = WaitColor;
		}

		CheckIfReady();
	}

	public void _ChangeBoolValue_Three(bool updateBool){

		ReadyUP[2] = updateBool;

		if(ReadyUP[2])
		{
			UI_rdyColor[2].color = ReadyColor;
		}
		else
		{
			UI_rdyColor[2].color = WaitColor;
		}

		CheckIfReady();
	}

	public void _ChangeBoolValue_Four(bool updateBool){

		ReadyUP[3] = updateBool;

		if(ReadyUP[3])
		{
			UI_rdyColor[3].color = ReadyColor;
		}
		else
		{
			UI_rdyColor[3].color = WaitColor;
		}

		CheckIfReady();
	}

	void StartTheGame(){
		Debug.Log("START GAME");
		isGameStarted = true;

		LocalPlayer.CmdSpawnMyBase();

		// The lobby object is destroyed one second after the spawn command is sent.
		Destroy(gameObject, 1);
	}
		

	public void RaceOptions(){
		if(!isRaceOptionsOpen)
		{
			ChooseRaceOption.SetActive(true);
			isRaceOptionsOpen = true;
		}
		else
		{
			ChooseRaceOption.SetActive(false);
			isRaceOptionsOpen = false;
		}
	}

	public void _CHangeRace_Human(){
		LocalPlayer.RaceBase(0);
		UI_RaceReady[LocalPlayer.playerTeam - 1].text = LocalPlayer.SpawnBase.GetComponent<BaseSpawner>().RaceHeroName;
	}

	public void _CHangeRace_Orc(){
		LocalPlayer.RaceBase(1);
		UI_RaceReady[LocalPlayer.playerTeam - 1].text = LocalPlayer.SpawnBase.GetComponent<BaseSpawner>().RaceHeroName;
	}

	public void _CHangeRace_Undead(){
		LocalPlayer.RaceBase(2);
		UI_RaceReady[LocalPlayer.playerTeam - 1].text = LocalPlayer.SpawnBase.GetComponent<BaseSpawner>().RaceHeroName;
	}

	public void _CHangeRace_Randome(){
		// The int overload excludes the upper bound, so the result is 0, 1 or 2, which is human,
		// orc or undead.
		int randRace = Random.Range(0,3);
		LocalPlayer.RaceBase(randRace);
		// The slot shows a fixed label instead of the race that was picked.
		UI_RaceReady[LocalPlayer.playerTeam - 1].text = "Randome";
	}


}
