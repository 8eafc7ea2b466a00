/*
 * Checks room browsing through the match maker: hosting creates a room and a local lobby player,
 * and a client can list another host's room and join it. JoinAsClient is shared with LobbyTests,
 * which use it to reach the lobby as a client.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using Xunit;

public class MenuTests
{
    static List<MatchInfoSnapshot> Rooms(NetworkMatch matchMaker)
    {
        // rooms stays null unless ListMatches runs its callback before returning.
        List<MatchInfoSnapshot> rooms = null;
        matchMaker.ListMatches(0, 20, "", true, 0, 0, (success, info, list) => rooms = list);
        return rooms;
    }

    [Fact]
    public void HostingCreatesTheRoomAndTheLocalLobbyPlayer()
    {
        Play play = Play.Hosted();
        MatchInfoSnapshot room = Rooms(play.Scene.Manager.matchMaker).Single();
        Assert.Equal("Sala", room.name);
        Assert.Equal(10, room.maxSize);
        Assert.True(NetworkServer.active);
        Assert.Contains(GameObject.FindGameObjectsWithTag("PlayerLobby"), g => g.GetComponent<NetworkIdentity>().isLocalPlayer);
    }

    // Un cliente que aún no está en ninguna sala: lista las salas de otro anfitrión y se une.
    public static GameObject JoinAsClient()
    {
        Play.ResetGame();
        Scene scene = Scene.Build();
        Engine.Frame();
        // A second NetworkMatch acts as another host, so the client has a room to find; Refresh
        // then lists it with one of ten places taken.
        new GameObject("OtherHost").AddComponent<NetworkMatch>().CreateMatch("Otra", 10, true, "", "", "", 0, 0, (s, e, i) => { });
        Program.Click("Refresh");
        Assert.Equal("Otra (1/10)", Play.Find<UnityEngine.UI.Text>("RoomName").text);
        Program.Click("Join");
        Engine.Frame();
        return GameObject.FindGameObjectWithTag("PlayerLobby");
    }

    [Fact]
    public void BrowsingListsTheRoomsAndClickingOneJoinsIt()
    {
        GameObject lobby = JoinAsClient();
        Assert.True(NetworkClient.active);
        Assert.False(NetworkServer.active);
        Assert.Equal(Rooms(NetworkManager.singleton.matchMaker).Single().networkId, NetworkManager.singleton.matchInfo.networkId);
        // Joining raises the room from one member to two.
        Assert.Equal(2, Rooms(NetworkManager.singleton.matchMaker).Single().currentSize);
        Assert.True(lobby.GetComponent<NetworkIdentity>().isLocalPlayer);
    }
}
