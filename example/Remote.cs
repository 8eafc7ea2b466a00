// The other machine: one remote client. As its own client would, it joins, picks a class, gets ready,
// enters the match when the host's countdown ends and sends its team, through its players' Commands.
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class Remote
{
    public readonly Scene scene;
    readonly int prefabClass;
    readonly NetworkConnection connection = new NetworkConnection();
    readonly BeginMatch hostBegin;
    public GameObject Lobby, Player;
    bool entered;

    public Remote(Scene scene, int prefabClass)
    {
        this.scene = scene;
        this.prefabClass = prefabClass;
        NetworkManager manager = scene.Manager;
        hostBegin = GameObject.FindGameObjectsWithTag("PlayerLobby").First(g => g.GetComponent<NetworkIdentity>().isLocalPlayer).GetComponent<BeginMatch>();
        manager.matchMaker.JoinMatch(manager.matchInfo.networkId, "", "", "", 0, 0, (success, info, match) => { });
        manager.OnServerAddPlayer(connection, 0);
        Lobby = Owned("PlayerLobby", connection);
    }

    static GameObject Owned(string tag, NetworkConnection owner)
    {
        return GameObject.FindGameObjectsWithTag(tag).FirstOrDefault(g => g.GetComponent<NetworkIdentity>().connectionToClient == owner);
    }

    public void Tick()
    {
        if (entered) return;
        string id = Lobby.GetComponent<NetworkIdentity>().netId.ToString();
        int index = RegisterPlayers.serverTableContent.FindIndex(d => d.IDPlayer == id);
        if (index < 0) return;
        DictionaryServerTable entry = RegisterPlayers.serverTableContent[index];
        PlayerSetUpLobby setUp = Lobby.GetComponent<PlayerSetUpLobby>();
        if (!setUp.ready)
        {
            setUp.CmdUpdateDictionaryServerTable(index, prefabClass);
            setUp.CmdisReady(index);
        }
        else if (hostBegin == null || hostBegin.enabled)
        {
            Transform platform = entry.IdentifierTeam ? scene.Platforms[0] : scene.Platforms[8];
            entered = true;
            Lobby.GetComponent<CreatePlayer>().CmdCreateNewPlayer(Lobby, platform.position, prefabClass);
            Player = Owned("Player", connection);
            Player.GetComponent<PlayerSetUp>().CmdSendKillsDeadsTeamToServer(entry.Kills, entry.Deads, entry.IdentifierTeam, Player);
        }
    }
}
