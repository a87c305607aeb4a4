/*
 * Keeps static, shared registries of players, bases and units, and pushes each change into every
 * registered player's Click lists and into the local player's UI. Units enter through
 * addAllUnitsList or addUnitRespawned and leave through RemoveFromList_AllUnits, which sorts them
 * by comparing Health.TeamH with ThePlayer.playerTeam. The loops reach only players already in
 * PlayerList, so a player added later does not get units or bases registered before it. Removing a
 * base marks its owner defeated and can end the game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class CombatSystem
{

    public static int players_int = 1;

    /// <summary>
    /// Current state of the health-bar toggle, flipped by ToggleUnitHealthBar after it applies the
    /// change.
    /// </summary>
    public static bool ShowUnitHealthBar = true;

    #region All the lists

    public static List<GameObject> PlayerList = new List<GameObject>();
    public static List<GameObject> BasesList = new List<GameObject>();
    public static List<GameObject> AllUnitsList = new List<GameObject>();

    /// <summary>
    /// Like addAllUnitsList, but skips units already in AllUnitsList and never assigns heroes: an
    /// own-team hero or building joins no player list, while any other-team unit goes into
    /// EnemyObjects.
    /// </summary>
    public static void addUnitRespawned(Health enemy)
    {
        foreach (GameObject unit in AllUnitsList)
        {
            if (enemy.gameObject == unit)
            {
                return;
            }
        }

        AllUnitsList.Add(enemy.gameObject);

        foreach (GameObject playerObject in PlayerList)
        {
            Click playerclick = playerObject.gameObject.GetComponent<Click>();

            ThePlayer playerScript = playerObject.gameObject.GetComponent<ThePlayer>();

            if (enemy.TeamH == playerScript.playerTeam)
            {
                if (!enemy.isHero && !enemy.isBuilding)
                {
                    playerclick.selectableObjects.Add(enemy.gameObject);
                }
            }
            else if (enemy.TeamH != playerScript.playerTeam)
            {
                playerclick.EnemyObjects.Add(enemy.gameObject);
            }
        }

    }

    /// <summary>
    /// Adds without a duplicate check. Own-team units that are neither hero nor building become
    /// selectable; own-team heroes and buildings take the else branch, which sets HeroRef and, for
    /// the local player, wires the object into Click, the camera and the selection UI. Units of
    /// other teams go to EnemyObjects.
    /// </summary>
    public static void addAllUnitsList(Health enemy)
    {
        AllUnitsList.Add(enemy.gameObject);

        foreach (GameObject playerObject in PlayerList)
        {
            Click playerclick = playerObject.gameObject.GetComponent<Click>();

            ThePlayer playerScript = playerObject.gameObject.GetComponent<ThePlayer>();

            if (enemy.TeamH == playerScript.playerTeam)
            {
                if (!enemy.isHero && !enemy.isBuilding)
                {
                    playerclick.selectableObjects.Add(enemy.gameObject);
                }
                else
                {
                    Hero hero = enemy.gameObject.GetComponent<Hero>();
                    playerScript.HeroRef = hero;


                    if (playerScript.isLocalPlayer)
                    {

                        playerclick.myHeroClick = enemy.gameObject;

                        Camera.main.gameObject.GetComponent<New_Camera>().HeroTrans = enemy.gameObject.transform;
                         UI_selection ui_SelectionRef = GameObject.FindGameObjectWithTag("ListUI").GetComponent<UI_selection>();
                        ui_SelectionRef.HeroHealth = enemy.gameObject.GetComponent<Health>();
                        ui_SelectionRef.HeroUnit = enemy.gameObject.GetComponent<Unit>();
                        ui_SelectionRef.HeroHero = hero;
                    }
                }
            }
            else if (enemy.TeamH != playerScript.playerTeam)
            {
                playerclick.EnemyObjects.Add(enemy.gameObject);
            }
        }
    }

    /// <summary>
    /// A building with a BaseSpawner is also removed as a base, which may end the game. The object
    /// leaves its own team's selectable and selected lists and other teams' enemy lists; the
    /// selection UI panel is not updated here.
    /// </summary>
    public static void RemoveFromList_AllUnits(Health enemy)
    {

        AllUnitsList.Remove(enemy.gameObject);

        if (enemy.isBuilding)
        {
            BaseSpawner baseRef = enemy.gameObject.GetComponent<BaseSpawner>();

            if (baseRef != null)
            {
                RemoveFromList_Base(baseRef);
            }

        }

        foreach (GameObject playerObject in PlayerList)
        {

            Click playerclick = playerObject.gameObject.GetComponent<Click>();

            ThePlayer playerScript = playerObject.gameObject.GetComponent<ThePlayer>();

            if (enemy.TeamH == playerScript.playerTeam)
            {

                playerclick.selectableObjects.Remove(enemy.gameObject);
                playerclick.selectedObject.Remove(enemy.gameObject);
            }
            else if (enemy.TeamH != playerScript.playerTeam)
            {
                playerclick.EnemyObjects.Remove(enemy.gameObject);
            }
        }
    }

    /// <summary>
    /// Adds the player to the lobby, then connects every local player in the list to the ability
    /// controller and selection UI, so this wiring repeats each time another player joins.
    /// </summary>
    public static void addToList_Player(ThePlayer _player)
    {
        PlayerList.Add(_player.gameObject);
        GameObject.FindGameObjectWithTag("Lobby").GetComponent<LobbySimple>().AddPlayerToLobby(_player);

        foreach (GameObject playerObject in PlayerList)
        {

            ThePlayer playerScript = playerObject.gameObject.GetComponent<ThePlayer>();
            if (playerScript.isLocalPlayer)
            {
                UI_selection ui_SelectionRef = GameObject.FindGameObjectWithTag("ListUI").GetComponent<UI_selection>();
                GameObject.FindGameObjectWithTag("AUC").GetComponent<AbilityUiController>().ThePlayerRef = playerScript;
                playerScript.MyUI = ui_SelectionRef;
                ui_SelectionRef.Ui_playerRef = playerScript;

            }

        }
    }

    public static void RemoveFromList_Player(ThePlayer _player)
    {
        PlayerList.Remove(_player.gameObject);
        Debug.LogError("Player " + _player.playerTeam + " has left the game");
    }

    /// <summary>
    /// Each owning player gives the base its colour and receives its hero spawn point; the first
    /// owner found becomes playerRef, and the local owner's UI is handed the base.
    /// </summary>
    public static void addToList_Base(BaseSpawner _Base)
    {
        BasesList.Add(_Base.gameObject);

        foreach (GameObject playerObject in PlayerList)
        {

            ThePlayer playerScript = playerObject.gameObject.GetComponent<ThePlayer>();

            if (_Base.Team == playerScript.playerTeam)
            {
                _Base.ColorTeam = playerScript.myColor;
                playerScript.HeroSpawnP = _Base.HeroSpawn;

                if(_Base.playerRef == null)
                {
                    _Base.playerRef = playerScript;
                }

                if (playerScript.isLocalPlayer)
                {
                    UI_selection ui_SelectionRef = GameObject.FindGameObjectWithTag("ListUI").GetComponent<UI_selection>();


                    ui_SelectionRef.AssingBaseUI(_Base);
                }
            }
        }
    }
    /// <summary>
    /// Marks every player on the base's team as defeated in ThePlayer and Click. If that player is
    /// local, the method shows "You Lost" and returns at once; otherwise "You Won" is shown when
    /// one base or fewer remains.
    /// </summary>
    public static void RemoveFromList_Base(BaseSpawner _Base)
    {
        BasesList.Remove(_Base.gameObject);
        bool isTheWinner = false;

        foreach (GameObject playerObject in PlayerList)
        {

            ThePlayer playerScript = playerObject.gameObject.GetComponent<ThePlayer>();
            Click clickScript = playerObject.gameObject.GetComponent<Click>();

            if (_Base.Team == playerScript.playerTeam)
            {
                playerScript.isDefeted = true;
                clickScript.Defeted = true;
                if (playerScript.isLocalPlayer)
                {
                    GameObject.FindGameObjectWithTag("ListUI").GetComponent<UI_selection>().EndGame("You Lost");
                    isTheWinner = true;
                    return;


                    
                }
                else if (BasesList.Count <= 1 && isTheWinner == false)
                {
                    GameObject.FindGameObjectWithTag("ListUI").GetComponent<UI_selection>().EndGame("You Won");
                    
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Hides or shows the bar of every registered unit based on the current flag, then flips it;
    /// since the flag starts true, the first call hides them.
    /// </summary>
    public static void ToggleUnitHealthBar()
    {
        if (ShowUnitHealthBar)
        {
            foreach (GameObject unit in AllUnitsList)
            {
                GameObject healthBarGO = unit.GetComponent<Health>().healthBarGO;
                if (healthBarGO != null)
                {
                    healthBarGO.SetActive(false);
                }
            }
        }
        else
        {
            foreach (GameObject unit in AllUnitsList)
            {
                GameObject healthBarGO = unit.GetComponent<Health>().healthBarGO;
                if (healthBarGO != null)
                {
                    healthBarGO.SetActive(true);
                }
            }
        }
        if (ShowUnitHealthBar)
        {
            ShowUnitHealthBar = false;
        }
        else
        {
            ShowUnitHealthBar = true;
        }
    }

}
