/*
 * Menu actions: load the game scene or the menu scene, quit the game, or set an info text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartScene : MonoBehaviour {

	public Text infoTxt;

	public void StartTheScene()
	{
		SceneManager.LoadScene(1);
	}

	public void MainMenu()
	{
		SceneManager.LoadScene(0);

		// Resets CombatSystem's static lists and player counter, which outlive scene loads.
		CombatSystem.PlayerList.Clear();
		CombatSystem.BasesList.Clear();
		CombatSystem.AllUnitsList.Clear();
		CombatSystem.players_int = 1;
	}

	public void ExitGame()
	{
		Application.Quit();
	}

	public void SetTextInfo(string texts)
	{
		infoTxt.text = texts;		
	}
}
