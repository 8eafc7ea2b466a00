// The start: builds the scene, hosts the room named on the command line, lets one remote client join,
// then reads a step a line from standard input and at the end prints what the screen shows.
// A step: keys or buttons held (KeyCode names, Fire1, Fire2), "click NAME", "join CLASS" (another client
// joins) or "enemy KEY" (the first remote client's Fire1 or Q), then seconds (one frame without).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static readonly List<Remote> Remotes = new List<Remote>();

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Room");
        string line;
        while ((line = Console.ReadLine()) != null)
            Step(line);
        foreach (string shown in Screen())
            Console.WriteLine(shown);
    }

    public static Remote Start(string roomName)
    {
        Scene scene = Scene.Build();
        Engine.Frame();
        scene.Host.setRoomName(roomName);
        Click("Create");
        Remotes.Clear();
        Remotes.Add(new Remote(scene, 0));
        Step("");
        return Remotes[0];
    }

    public static void Step(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 1 && new[] { "click", "join", "enemy" }.Contains(words[0]) ? words[0] : "";
        if (command == "click")
            Click(words[1]);
        else if (command == "join")
            Remotes.Add(new Remote(Remotes[0].scene, int.Parse(words[1])));
        else if (command == "enemy")
            Remotes[0].Press(words[1]);
        if (command != "")
            words = words.Skip(2).ToArray();
        float seconds = 0;
        if (words.Length > 0 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            words = words.Take(words.Length - 1).ToArray();
        // Se sueltan las teclas de la línea anterior, así cada línea es una pulsación nueva.
        if (words.Length > 0)
            Engine.Frame();
        for (int frame = 0; frame < Math.Max(1, (int)Math.Round(seconds * 60)); frame++)
        {
            Engine.Frame(words);
            foreach (Remote remote in Remotes)
                remote.Tick();
        }
    }

    public static void Click(string name)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        if (button != null)
            button.onClick.Invoke();
        else
            Console.WriteLine("No button " + name);
    }

    public static string[] Screen()
    {
        return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != "").Select(t => t.name + ": " + t.text)
            .Concat(UnityEngine.Object.FindObjectsOfType<Health>().Select(h => h.isLocalPlayer
                ? "Health: " + h.CurrentHealth + " (bar " + h.PrivateToolHealth.sizeDelta.x + ") at " + h.transform.position
                : "Player " + h.name + " bar " + h.PublicToolHealth.sizeDelta.x)).ToArray();
    }
}
