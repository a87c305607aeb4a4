using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

public class LobbyAndFieldTests : GameTest
{
    static LobbySimple Lobby => One<LobbySimple>(_ => true);
    static UI_selection Ui => One<UI_selection>(_ => true);
    static BaseSpawner Base(int team) => One<BaseSpawner>(b => b.Team == team);
    static GameObject[] Units(int team) => All<Unit>().Where(u => !u.isHeroU && u.TeamU == team).Select(u => u.gameObject).ToArray();
    static Text LobbyText(string path) => GameObject.Find("Canvas/Lobby/" + path).GetComponent<Text>();
    static string CursorName => Cursor.current.name;

    // the menu's StartTheScene builds scene 1 with the network panel shown
    [Fact]
    public void LobbyAndField_MenuStart()
    {
        Do("scene 0", "press StartTheScene", "wait 0.1");
        Assert.True(One<StartNetworkTork>(_ => true).gameObject.activeInHierarchy);
        Assert.Single(All<LobbySimple>());
    }

    // ExitGame ends the run from scene 0 and from the end screen
    [Fact]
    public void LobbyAndField_MenuQuit()
    {
        Do("scene 0", "press ExitGame");
        Assert.True(Application.quitRequested);
        Application.quitRequested = false;
        Host();
        Ui.EndGame("You Lost");
        Do("press ExitGame");
        Assert.True(Application.quitRequested);
    }

    // host: server and client, local team 1 in slot 1 with colour, race and working buttons
    [Fact]
    public void LobbyAndField_Host()
    {
        Host();
        var p = Player(1);
        Assert.True(NetworkServer.active && NetworkClient.active && p.isLocalPlayer);
        Assert.Empty(All<StartNetworkTork>());
        Assert.Equal("Player  1", LobbyText("Slot1/Name").text);
        Assert.Equal(p.RandColor[0], LobbyText("Slot1/Name").color);
        Assert.Equal("Knight", LobbyText("Slot1/Race").text);
        Assert.True(Lobby.UI_rdyBtn[0].interactable && Lobby.UI_btnRace[0].activeSelf);
    }

    // join: client active, the local player spawns into a lobby slot
    [Fact]
    public void LobbyAndField_Join()
    {
        Do("scene 1", "press JoinGame", "wait 0.2");
        Assert.True(NetworkClient.active);
        Assert.True(Player(1).isLocalPlayer);
        Assert.Same(Player(1), Lobby.LocalPlayer);
        Assert.True(Lobby.UI_player[0].activeSelf);
    }

    // dedicated server: no local player; joining players take slots and ready up without error
    [Fact]
    public void LobbyAndField_Server()
    {
        Do("scene 1", "press ServerGame", "wait 0.2");
        Assert.True(NetworkServer.active);
        Assert.False(NetworkClient.active);
        Assert.Empty(All<ThePlayer>());
        Do("join", "join", "remote 1 CmdChangeBool_ONE true", "remote 2 CmdChangeBool_TWO true", "wait 1.5");
        Assert.False(Player(1).isLocalPlayer);
        Assert.Equal("Player  2", LobbyText("Slot2/Name").text);
        Assert.True(Lobby.NetManager.One_PlayerReady && Lobby.NetManager.Two_PlayerReady);
        Assert.DoesNotContain("error", Out.ToString());
    }

    // a second player takes slot 2; on leaving it drops from the player list with its log line
    [Fact]
    public void LobbyAndField_JoinLeave()
    {
        Host();
        Do("join", "wait 0.2");
        Assert.True(Lobby.UI_player[1].activeSelf);
        Assert.Equal("Player  2", LobbyText("Slot2/Name").text);
        Assert.Equal(2, CombatSystem.PlayerList.Count);
        Do("leave 2", "wait 0.1");
        Assert.Single(CombatSystem.PlayerList);
        Assert.Contains("Player 2 has left the game", Out.ToString());
    }

    // ReadyOne twice: ReadyColor then WaitColor, the flag synced through LobbyNetworkManager
    [Fact]
    public void LobbyAndField_ReadyUp()
    {
        Host();
        var l = Lobby;
        Do("press ReadyOne", "wait 0.1");
        Assert.Equal(l.ReadyColor, l.UI_rdyColor[0].color);
        Assert.True(l.NetManager.One_PlayerReady && l.ReadyUP[0]);
        Do("press ReadyOne", "wait 0.1");
        Assert.Equal(l.WaitColor, l.UI_rdyColor[0].color);
        Assert.False(l.NetManager.One_PlayerReady || l.ReadyUP[0]);
    }

    // all ready starts the game once (base at the player, lobby gone); a lone ready player never starts
    [Fact]
    public void LobbyAndField_GameStarts()
    {
        Host();
        Do("press ReadyOne", "wait 1.5");
        Assert.DoesNotContain("START GAME", Out.ToString());
        Assert.Empty(All<BaseSpawner>());
        Do("press ReadyOne", "join", "wait 0.2", "remote 2 CmdChangeBool_TWO true", "wait 0.1", "press ReadyOne", "wait 1.2");
        Assert.Single(Out.ToString().Split('\n'), l => l.Contains("START GAME"));
        Assert.Equal(Player(1).transform.position, Base(1).transform.position);
        Assert.Empty(All<LobbySimple>());
    }

    // race options toggle; each race sets SpawnBase and the slot's hero name
    [Fact]
    public void LobbyAndField_PickRace()
    {
        Random.InitState(1);
        Host();
        var p = Player(1);
        Do("press RaceOptions");
        Assert.True(Lobby.ChooseRaceOption.activeSelf);
        Do("press _CHangeRace_Orc");
        Assert.Same(p.RaceBases[1], p.SpawnBase);
        Assert.Equal("Warlord", LobbyText("Slot1/Race").text);
        Do("press _CHangeRace_Undead");
        Assert.Same(p.RaceBases[2], p.SpawnBase);
        Assert.Equal("Lich", LobbyText("Slot1/Race").text);
        Do("press _CHangeRace_Human");
        Assert.Equal("Knight", LobbyText("Slot1/Race").text);
        Do("press _CHangeRace_Randome");
        Assert.Contains(p.SpawnBase, p.RaceBases);
        Assert.Equal("Randome", LobbyText("Slot1/Race").text);
        Do("press _CHangeRace_Orc", "press RaceOptions");
        Assert.False(Lobby.ChooseRaceOption.activeSelf);
        Do("join", "wait 0.2", "remote 2 CmdChangeBool_TWO true", "wait 0.1", "press ReadyOne", "wait 0.1");
        Assert.Equal("Warlord", Base(1).RaceHeroName);
    }

    // the base spawns the hero at HeroSpawn after 4 s, then MaxNumUnits units; bank texts
    [Fact]
    public void LobbyAndField_BaseSpawns()
    {
        StartGame(3.5f);
        Assert.Empty(All<Hero>());
        Do("wait 2.5");
        var b = Base(1);
        Assert.Equal(b.HeroSpawn.position, One<Hero>(_ => true).transform.position);
        Assert.Equal(b.MaxNumUnits, Units(1).Length);
        Assert.Equal("Bank: 50 Gold.", GameObject.Find("Canvas/BankTxt").GetComponent<Text>().text);
        Assert.Equal("Books: 1", GameObject.Find("Canvas/Books").GetComponent<Text>().text);
    }

    // click, ctrl-click, double-click, empty click, box (SelectBox rectangle while dragging)
    [Fact]
    public void LobbyAndField_Select()
    {
        StartGame(6);
        var s = Ui.selectedUnits_UI;
        Do("mouse 435 335", "click 0");
        Assert.Single(s);
        Do("hold LeftControl", "mouse 450 335", "click 0", "release LeftControl");
        Assert.Equal(2, s.Count);
        Assert.True(Ui.UiGo[1].activeSelf);
        Do("wait 0.6", "mouse 435 335", "click 0", "click 0");
        Assert.Equal(6, s.Count);
        Do("wait 0.6", "mouse 300 200", "click 0");
        Assert.Empty(s);
        Assert.False(Ui.UiGo[0].activeSelf);
        Do("mouse 425 325", "down 0", "wait 0.1", "mouse 455 345", "wait 0.1");
        var sq = (RectTransform)GameObject.Find("Canvas/SelectSquare").transform;
        Assert.True(sq.gameObject.activeSelf);
        Assert.Equal(new Vector2(30, 20), sq.sizeDelta);
        Do("up 0", "wait 0.1");
        Assert.False(sq.gameObject.activeSelf);
        Assert.Equal(2, s.Count);
        Assert.True(s.All(u => u.GetComponent<Unit>().CurrentlySelected));
    }

    // cursor green over a friend, white over nothing, red over an enemy, aim red with LeftAlt
    [Fact]
    public void LobbyAndField_Cursor()
    {
        StartGame(6);
        Do("remote 2 CmdSpawnMyBase", "mouse 435 335", "wait 0.1");
        Assert.Equal("cursorGreen", CursorName);
        Do("mouse 300 200", "wait 0.1");
        Assert.Equal("cursorWhite", CursorName);
        Do("mouse 435 335", "click 0", "mouse 700 500", "wait 0.1");
        Assert.Equal("cursorRed", CursorName);
        Do("hold LeftAlt", "mouse 300 200", "wait 0.1");
        Assert.Equal("cursorAimRed", CursorName);
    }

    // key U hides the unit health bars, again shows them; a hero that spawns while they are hidden keeps its own
    [Fact]
    public void LobbyAndField_HealthBars()
    {
        StartGame(3);
        Do("key U", "wait 3");
        Assert.True(One<Hero>(_ => true).GetComponent<Health>().healthBarGO.activeSelf);
        var bars = Units(1).Select(u => u.GetComponent<Health>().healthBarGO).ToArray();
        Assert.All(bars, g => Assert.False(g.activeSelf));
        Do("key U");
        Assert.All(bars, g => Assert.True(g.activeSelf));
        Do("key U");
        Assert.All(bars, g => Assert.False(g.activeSelf));
    }

    // the FPS label in scene 1
    [Fact]
    public void LobbyAndField_Fps()
    {
        Do("scene 1", "wait 2");
        Assert.Contains("20.0 ms (50 fps)", GUI.labels);
    }

    // the test bench's scripts
    [Fact]
    public void LobbyAndField_TestBench()
    {
        Do("scene 2");
        var pop = One<TextFloat>(_ => true).gameObject;
        var sw = One<Test_Swing>(_ => true).Sword.transform;
        Do("wait 0.1");
        var p0 = sw.localPosition;
        Do("wait 3.6");
        var m = One<MathTester>(_ => true);
        int n = m.numUnits;
        Assert.True(n > 0);
        Assert.Equal(n, All<Collider>().Count(c => c.name == "TestUnit(Clone)"));
        Assert.False(pop.activeSelf);
        Do("key Space");
        Assert.Equal(n - 1, m.numUnits);
        var hb = One<TesterHB>(_ => true);
        Assert.Equal(.9f, hb.health_bar.fillAmount, 3);
        Assert.Equal(1f, hb.damage_bar.fillAmount);
        Do("wait 1.5");
        Assert.Equal(.9f, hb.damage_bar.fillAmount, 3);
        Assert.NotEqual(p0, sw.localPosition);
        Assert.Equal(2f, sw.localPosition.magnitude, 3);
        var s2 = One<Test_Swing2>(_ => true).transform;
        Do("key P");
        var a = s2.eulerAngles.y;
        Do("wait 0.3");
        Assert.NotEqual(a, s2.eulerAngles.y);
        Do("press SetGreen");
        Assert.Equal("cursorGreen", CursorName);
        Do("press SetRed");
        Assert.Equal("cursorRed", CursorName);
    }

    // CheckIfReady needs every shown player ready; un-ready blocks; another player's hook path starts it
    [Fact]
    public void LobbyAndField_ReadinessCount()
    {
        Host();
        Do("join", "join", "wait 0.2", "remote 2 CmdChangeBool_TWO true", "remote 3 CmdChangeBool_THREE true", "wait 0.1",
           "remote 2 CmdChangeBool_TWO false", "wait 0.1", "press ReadyOne", "wait 0.1");
        Assert.False(Lobby.ReadyUP[1]);
        Assert.Equal(Lobby.WaitColor, Lobby.UI_rdyColor[1].color);
        Assert.DoesNotContain("START GAME", Out.ToString());
        Do("remote 2 CmdChangeBool_TWO true", "wait 0.1");
        Assert.Contains("START GAME", Out.ToString());
        Assert.NotNull(Base(1));
    }

    // Stat sums base and modifiers; RemoveModifier drops one equal modifier; 0 is ignored
    [Fact]
    public void LobbyAndField_Stat()
    {
        var s = new Stat();
        s.AddBaseValue(5);
        s.AddModifier(2); s.AddModifier(2); s.AddModifier(0); s.AddModifier(-1);
        Assert.Equal(8, s.GetValue());
        Assert.Equal(3, s.GetModifiersValue());
        s.RemoveModifier(2);
        Assert.Equal(6, s.GetValue());
        s.RemoveModifier(0); s.RemoveModifier(7);
        Assert.Equal(6, s.GetValue());
        s.AddBaseValue(-2);
        Assert.Equal(3, s.GetBaseValue());
        Assert.Equal(4, s.GetValue());
    }

    // production fills area after area up to MaxNumUnits, columns spaceSide and rows spaceFront apart, none where TestColi is occupied
    [Fact]
    public void LobbyAndField_Production()
    {
        StartGame(0.1f);
        var b = Base(1);
        var rock = new GameObject("Rock");
        rock.transform.position = b.transform.position + new Vector3(5, 0, 3.5f);
        rock.AddComponent<SphereCollider>().center = new Vector3(0, .5f, 0);
        rock.AddComponent<Rigidbody>();
        Do("wait 9");
        var at = Units(1).Select(g => g.transform.position - b.transform.position).Select(v => (v.x, v.z)).OrderBy(v => v).ToArray();
        Assert.Equal(new[] { (-6.5f, 3.5f), (3.5f, 3.5f), (3.5f, 5f), (5f, 5f), (6.5f, 3.5f), (6.5f, 5f) }, at);
    }

    // an out-of-range race index keeps the current SpawnBase
    [Fact]
    public void LobbyAndField_RaceIndex()
    {
        Host();
        var p = Player(1);
        p.RaceBase(1);
        p.RaceBase(3);
        Assert.Same(p.RaceBases[1], p.SpawnBase);
        p.RaceBase(-1);
        Assert.Same(p.RaceBases[1], p.SpawnBase);
    }
}
