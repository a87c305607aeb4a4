// The engine's part of a run: build the scenes, load the first, then feed typed lines as input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Driver.Line(line, Console.Out);
    }
}
