// Typed lines as the player's mouse and keyboard, other clients, and a printout of the screen.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Driver
{
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    public static void Line(string line, TextWriter output)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        try
        {
            switch (words[0])
            {
                case "wait": EngineLoop.Run(ParseFloat(words[1])); break;
                case "key": Key(words[1], true); EngineLoop.Step(); Key(words[1], false); EngineLoop.Step(); break;
                case "hold": Key(words[1], true); break;
                case "release": Key(words[1], false); break;
                case "mouse": Input.SetMousePosition(new Vector3(ParseFloat(words[1]), ParseFloat(words[2]), 0)); break;
                case "down": Input.SetMouseButton(int.Parse(words[1]), true); break;
                case "up": Input.SetMouseButton(int.Parse(words[1]), false); break;
                case "click":
                    Input.SetMouseButton(int.Parse(words[1]), true); EngineLoop.Step();
                    Input.SetMouseButton(int.Parse(words[1]), false); EngineLoop.Step(); break;
                case "press": Press(words[1], output); break;
                case "scene": SceneManager.LoadScene(int.Parse(words[1])); break;
                case "join": NetworkServer.ConnectClient(); EngineLoop.Step(); output.WriteLine("joined: player " + NetworkServer.connections.Count); break;
                case "remote": Remote(words, output); break;
                case "leave": NetworkServer.Disconnect(NetworkServer.connections[int.Parse(words[1]) - 1]); break;
                case "show": Show(output); break;
                case "quit": Application.Quit(); break;
                default: output.WriteLine("unknown line: " + line); break;
            }
        }
        catch (Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            output.WriteLine("error in '" + line + "': " + e.GetType().Name + ": " + e.Message);
        }
    }

    static float ParseFloat(string s) => float.Parse(s, Invariant);

    static void Key(string k, bool down) => Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), k, true), down);

    static void Press(string name, TextWriter output)
    {
        foreach (var b in Object.FindObjectsOfType<Button>())
            if (b.gameObject.name == name && b.interactable && b.gameObject.activeInHierarchy)
            {
                b.onClick.Invoke();
                return;
            }
        output.WriteLine("no button " + name);
    }

    static void Remote(string[] words, TextWriter output)
    {
        var c = NetworkServer.connections[int.Parse(words[1]) - 1];
        if (!c.isConnected || c.playerObject == null) { output.WriteLine("no player " + words[1]); return; }
        foreach (var nb in c.playerObject.GetComponents<NetworkBehaviour>())
        {
            var m = nb.GetType().GetMethod(words[2], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) continue;
            var ps = m.GetParameters();
            var args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                args[i] = Convert.ChangeType(words[3 + i], ps[i].ParameterType, Invariant);
            NetworkServer.RunCommand(c, words[2], args);
            return;
        }
        output.WriteLine("no command " + words[2]);
    }

    static void Show(TextWriter output)
    {
        output.WriteLine("cursor " + (Cursor.current != null ? Cursor.current.name : "none"));
        foreach (var l in GUI.labels) output.WriteLine("label " + l);
        foreach (var t in Object.FindObjectsOfType<Text>())
            if (t.enabled && t.gameObject.activeInHierarchy) output.WriteLine("text " + Path(t.transform) + " \"" + t.text + "\" " + FormatColor(t.color));
        foreach (var i in Object.FindObjectsOfType<Image>())
            if (i.enabled && i.gameObject.activeInHierarchy)
                output.WriteLine("image " + Path(i.transform) + " " + FormatNumber(i.fillAmount) + " " + FormatColor(i.color) + (i.sprite != null ? " " + i.sprite.name : ""));
        var cam = Camera.main;
        foreach (var c in Object.FindObjectsOfType<Collider>())
        {
            if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
            var p = cam != null ? cam.WorldToScreenPoint(c.transform.position) : c.transform.position;
            var h = c.GetComponent<Health>();
            output.WriteLine("collider " + Path(c.transform) + " " + p.x.ToString("0", Invariant) + "," + p.y.ToString("0", Invariant)
                + (h != null ? " team " + h.TeamH + " hp " + h.cur_health + "/" + h.max_health : ""));
        }
    }

    static string FormatNumber(float f) => f.ToString("0.##", Invariant);

    static string FormatColor(Color c) => "(" + FormatNumber(c.r) + "," + FormatNumber(c.g) + "," + FormatNumber(c.b) + "," + FormatNumber(c.a) + ")";

    static string Path(Transform t)
    {
        string s = t.name;
        for (var p = t.parent; p != null; p = p.parent) s = p.name + "/" + s;
        return s;
    }
}
