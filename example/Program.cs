// The start: builds the scene, hosts the room named on the command line, lets one remote client join,
// then reads a step a line from standard input and at the end prints what the screen shows.
// A step: keys or buttons held (KeyCode names, Fire1, Fire2) or "click NAME", then seconds (one frame without).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Remote remote = Start(args.Length > 0 ? args[0] : "Room");
        string line;
        while ((line = Console.ReadLine()) != null)
            Step(line, remote);
        foreach (string shown in Screen())
            Console.WriteLine(shown);
    }

    public static Remote Start(string roomName)
    {
        Scene scene = Scene.Build();
        Engine.Frame();
        scene.Host.setRoomName(roomName);
        Click("Create");
        Remote remote = new Remote(scene, 0);
        Step("", remote);
        return remote;
    }

    public static void Step(string line, Remote remote)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds = 0;
        if (words.Length > 0 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            words = words.Take(words.Length - 1).ToArray();
        if (words.Length > 1 && words[0] == "click")
        {
            Click(words[1]);
            words = new string[0];
        }
        // Se sueltan las teclas de la línea anterior, así cada línea es una pulsación nueva.
        if (words.Length > 0)
            Engine.Frame();
        for (int frame = 0; frame < Math.Max(1, (int)Math.Round(seconds * 60)); frame++)
        {
            Engine.Frame(words);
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
