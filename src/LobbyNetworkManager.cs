/*
 * Bridges four network-synced ready flags to the scene's lobby UI. On enable it finds the object
 * tagged "Lobby" and links the two objects both ways. Each flag's hook forwards a change to the
 * matching LobbySimple handler.
 */
using UnityEngine;
using UnityEngine.Networking;

public class LobbyNetworkManager : NetworkBehaviour {

	public LobbySimple LobbyManager;

	[SyncVar(hook = "ChangeBoolValue_One")] public bool One_PlayerReady = false;
	[SyncVar(hook = "ChangeBoolValue_Two")] public bool Two_PlayerReady = false;
	[SyncVar(hook = "ChangeBoolValue_Three")] public bool Three_PlayerReady = false;
	[SyncVar(hook = "ChangeBoolValue_Four")] public bool Four_PlayerReady = false;

	// Use this for initialization
	void Start () {
		// Pushes the values already synced at spawn into the lobby, so a client that joins late
		// shows the other players' current ready states.
		LobbyManager._ChangeBoolValue_One(One_PlayerReady);
		LobbyManager._ChangeBoolValue_Two(Two_PlayerReady);
		LobbyManager._ChangeBoolValue_Three(Three_PlayerReady);
		LobbyManager._ChangeBoolValue_Four(Four_PlayerReady);
	}

	/// <summary>
	/// OnEnable runs before Start, so LobbyManager is already set when Start uses it.
	/// </summary>
	void OnEnable () {
		LobbyManager = GameObject.FindGameObjectWithTag("Lobby").GetComponent<LobbySimple>();
		LobbyManager.NetManager = this;
	}

	void ChangeBoolValue_One (bool updateBool)
	{
		LobbyManager._ChangeBoolValue_One(updateBool);
	}

	void ChangeBoolValue_Two (bool updateBool)
	{
		LobbyManager._ChangeBoolValue_Two(updateBool);
	}

	void ChangeBoolValue_Three (bool updateBool)
	{
		LobbyManager._ChangeBoolValue_Three(updateBool);
	}

	void ChangeBoolValue_Four (bool updateBool)
	{
		LobbyManager._ChangeBoolValue_Four(updateBool);
	}
}
