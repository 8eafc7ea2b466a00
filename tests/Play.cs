using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Juega la escena del ejemplo: una sala alojada con el cliente remoto, o una partida ya empezada.
public class Play
{
    public Remote Remote, Ally;
    public Scene Scene { get { return Remote.scene; } }
    public Health Local { get { return Object.FindObjectsOfType<Health>().First(h => h.isLocalPlayer); } }
    public GameObject Enemy { get { return Remote.Player; } }

    public static void ResetGame()
    {
        RegisterPlayers.players.Clear();
        RegisterPlayers.serverTableContent.Clear();
        RegisterPlayers.orderPlayers = 0;
    }

    public static Play Hosted()
    {
        ResetGame();
        return new Play { Remote = Program.Start("Sala") };
    }

    // Con aliado, un segundo cliente remoto (Quimico) entra en el equipo del anfitrión.
    public static Play Match(string hostClass, bool ally = false)
    {
        Play play = Hosted();
        if (ally)
        {
            play.Step("join 1");
            play.Ally = Program.Remotes[1];
        }
        play.Step("click " + hostClass);
        play.Step("click Ready");
        play.Step("11");
        return play;
    }

    public void Step(string line) { Program.Step(line); }

    public static T Find<T>(string name) where T : Object { return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name); }

    // Coloca al jugador local mirando al objetivo, a esa distancia.
    public void Face(GameObject target, float distance)
    {
        Local.transform.position = target.transform.position - Vector3.forward * distance;
    }
}
