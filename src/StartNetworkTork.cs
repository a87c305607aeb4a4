/*
 * Host, join and dedicated-server buttons that start the assigned NetworkManager in one of three
 * modes.
 */
using UnityEngine;
using UnityEngine.Networking;

public class StartNetworkTork : MonoBehaviour {

	public NetworkManager manager;
	
	public void HostGame()
	{
		// Starts only when nothing is running and no matchmaker is set; the button panel then
		// hides, which stops a second start.
		if (!NetworkClient.active && !NetworkServer.active && manager.matchMaker == null)
		{
			manager.StartHost();
			this.gameObject.SetActive(false);
		}
	}

	public void JoinGame()
	{
		if (!NetworkClient.active && !NetworkServer.active && manager.matchMaker == null)
		{
			manager.StartClient();
			this.gameObject.SetActive(false);
		}	
	}

	public void ServerGame()
	{
		if (!NetworkClient.active && !NetworkServer.active && manager.matchMaker == null)
		{		
			manager.StartServer();
			this.gameObject.SetActive(false);
		}
	}

}
