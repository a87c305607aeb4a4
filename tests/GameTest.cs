using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test starts from a fresh engine and game state and drives the game with the start's typed lines.
public abstract class GameTest
{
    protected readonly StringWriter Out = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(Out);
        EngineLoop.Reset();
        CombatSystem.PlayerList.Clear();
        CombatSystem.BasesList.Clear();
        CombatSystem.AllUnitsList.Clear();
        CombatSystem.players_int = 1;
        CombatSystem.ShowUnitHealthBar = true;
        Scenes.Register();
    }

    /// Runs typed lines as the start reads them.
    protected void Do(params string[] lines)
    {
        foreach (string line in lines)
            Driver.Line(line, Out);
    }

    /// Scene 1 with a hosted game.
    protected void Host() => Do("scene 1", "press HostGame", "wait 0.2");

    /// Host (picking the race if one is named), a second player, both ready: the local base spawns; then S seconds pass.
    protected void StartGame(float seconds, string race = null)
    {
        Do("scene 1", "press HostGame");
        if (race != null) Do("wait 0.1", "press RaceOptions", "press _CHangeRace_" + race, "press RaceOptions");
        Do("join", "wait 0.2", "remote 2 CmdChangeBool_TWO true", "wait 0.1", "press ReadyOne", "wait " + seconds);
    }

    protected static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    protected static T One<T>(Func<T, bool> pick) where T : UnityEngine.Object => All<T>().First(pick);

    protected static ThePlayer Player(int team) => One<ThePlayer>(p => p.playerTeam == team);

    /// Points the mouse at a world position through the main camera.
    protected void PointAt(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Do($"mouse {screen.x} {screen.y}");
    }
}
