// The other machine: one remote client. As its own client would, it joins, picks a class, gets ready,
// enters the match when the host's countdown ends and sends its team, through its players' Commands.
// In the match it sends what its client sends by itself (its Health hooks' table Commands, its mid
// player's team and ReSpawn), and, as the enemy, what its client does on a key.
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
    int index;
    ActiveCameraPlayerMid mid;
    float respawnAt;

    public Remote(Scene scene, int prefabClass)
    {
        this.scene = scene;
        this.prefabClass = prefabClass;
        NetworkManager manager = scene.Manager;
        GameObject hostLobby = GameObject.FindGameObjectsWithTag("PlayerLobby").FirstOrDefault(g => g.GetComponent<NetworkIdentity>().isLocalPlayer);
        hostBegin = hostLobby == null ? null : hostLobby.GetComponent<BeginMatch>();
        manager.matchMaker.JoinMatch(manager.matchInfo.networkId, "", "", "", 0, 0, (success, info, match) => { });
        manager.OnServerAddPlayer(connection, 0);
        Lobby = Owned<PlayerSetUpLobby>().gameObject;
    }

    T Owned<T>() where T : Component
    {
        return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.GetComponent<NetworkIdentity>().connectionToClient == connection);
    }

    DictionaryServerTable Entry { get { return RegisterPlayers.serverTableContent[index]; } }

    public void Tick()
    {
        if (entered)
        {
            InMatch();
            return;
        }
        string id = Lobby.GetComponent<NetworkIdentity>().netId.ToString();
        index = RegisterPlayers.serverTableContent.FindIndex(d => d.IDPlayer == id);
        if (index < 0) return;
        PlayerSetUpLobby setUp = Lobby.GetComponent<PlayerSetUpLobby>();
        if (!setUp.ready)
        {
            setUp.CmdUpdateDictionaryServerTable(index, prefabClass);
            setUp.CmdisReady(index);
        }
        else if (hostBegin == null || hostBegin.enabled)
        {
            entered = true;
            Enter(Lobby, (Entry.IdentifierTeam ? scene.Platforms[0] : scene.Platforms[8]).position);
        }
    }

    void Enter(GameObject old, Vector3 position)
    {
        old.GetComponent<CreatePlayer>().CmdCreateNewPlayer(old, position, prefabClass);
        PlayerSetUp setUp = Owned<PlayerSetUp>();
        Player = setUp.gameObject;
        setUp.CmdSendKillsDeadsTeamToServer(Entry.Kills, Entry.Deads, Entry.IdentifierTeam, Player);
    }

    void InMatch()
    {
        if (Player != null)
        {
            Health health = Player.GetComponent<Health>();
            if (health.Kills != Entry.Kills)
                health.CmdUpdateDictionaryServerTable(index, true, health.Kills);
            else if (health.Deads != Entry.Deads)
                health.CmdUpdateDictionaryServerTable(index, false, health.Deads);
            return;
        }
        if (mid == null)
        {
            mid = Owned<ActiveCameraPlayerMid>();
            if (mid == null) return;
            respawnAt = Time.time + 5;
            mid.CmdRefreshTeam(Entry.IdentifierTeam);
        }
        else if (Time.time >= respawnAt)
            Enter(mid.gameObject, mid.GetComponent<Spawn>().GetOptimusPosition().position);
    }

    // Lo que hace su cliente con esa tecla, vuelto con su cámara hacia el jugador del anfitrión.
    public void Press(string key)
    {
        Health host = Object.FindObjectsOfType<Health>().FirstOrDefault(h => h.isLocalPlayer);
        if (host == null || Player == null) return;
        Vector3 target = host.GetComponent<Objects>().Cam.transform.position;
        Player.transform.LookAt(new Vector3(target.x, Player.transform.position.y, target.z));
        Player.GetComponent<Objects>().Cam.transform.LookAt(target);
        bool silenced = Player.GetComponent<State>().Silenced;
        Shoot shoot = Player.GetComponent<Shoot>();
        if (key == "Fire1" && !silenced && shoot.charger())
        {
            shoot.CmdBulletServer();
            shoot.counterBullet = shoot.counterBullet + 1;
        }
        else if (key == "Q")
            Player.GetComponent<ClassIngenieroElectronico>().Q(silenced);
    }
}
