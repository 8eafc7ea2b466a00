/*
 * Checks the lobby stage: how RegisterPlayers.serverTableContent is filled on host and client, the
 * version check, the class and Ready buttons, the waiting list and the countdown that swaps lobby
 * players for match players. Play.Hosted gives a host whose local User1 sits beside a remote
 * User2, and MenuTests.JoinAsClient gives a client in another host's room. LocalEntry throws
 * unless exactly one entry is marked local.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    static DictionaryServerTable LocalEntry { get { return RegisterPlayers.serverTableContent.Single(d => d.Islocalplayer); } }

    [Fact]
    public void EachLobbyPlayerIsRegisteredWithAlternatingTeams()
    {
        Play play = Play.Hosted();
        DictionaryServerTable[] table = RegisterPlayers.serverTableContent.ToArray();
        Assert.Equal(new[] { "User1", "User2" }, table.Select(d => d.Name));
        // Teams alternate by join order: the first entry gets false and the second true.
        Assert.Equal(new[] { false, true }, table.Select(d => d.IdentifierTeam));
        Assert.Equal(new[] { true, false }, table.Select(d => d.Islocalplayer));
        Assert.Equal(play.Remote.Lobby.GetComponent<NetworkIdentity>().netId.ToString(), table[1].IDPlayer);
    }

    [Fact]
    public void AClientAddsTheEntriesItLacksAndMarksItsOwn()
    {
        PlayerSetUpLobby lobby = MenuTests.JoinAsClient().GetComponent<PlayerSetUpLobby>();
        string own = lobby.GetComponent<NetworkIdentity>().netId.ToString();
        lobby.RpcSendToOthersClientsDictionary(false, "User1", "100", null, 0);
        lobby.RpcSendToOthersClientsDictionary(true, "User2", own, lobby.gameObject, 1);
        // The repeated call must not add a second User2, and the entry whose id matches this
        // client's netId is the one marked local, taking class 1 from the last argument.
        lobby.RpcSendToOthersClientsDictionary(true, "User2", own, lobby.gameObject, 1);
        Assert.Equal(new[] { "User1", "User2" }, RegisterPlayers.serverTableContent.Select(d => d.Name));
        Assert.Equal(new[] { null, lobby.gameObject }, RegisterPlayers.serverTableContent.Select(d => d.Player));
        Assert.Equal(new[] { false, true }, RegisterPlayers.serverTableContent.Select(d => d.Islocalplayer));
        Assert.Equal(1, LocalEntry.PrefabClass);
    }

    [Fact]
    public void AClientOfAnotherVersionIsDropped()
    {
        PlayerSetUpLobby lobby = MenuTests.JoinAsClient().GetComponent<PlayerSetUpLobby>();
        // A matching version keeps the client connected, while "0.9" drops it after one frame,
        // destroys the lobby object (so it compares equal to null) and leaves the room with only
        // its host.
        lobby.CmdCheckVersionInServer(lobby.Version);
        Assert.True(NetworkClient.active);
        lobby.CmdCheckVersionInServer("0.9");
        Engine.Frame();
        Assert.False(NetworkClient.active);
        Assert.True(lobby == null);
        NetworkManager.singleton.matchMaker.ListMatches(0, 20, "", true, 0, 0, (s, e, rooms) => Assert.Equal(1, rooms.Single().currentSize));
    }

    [Fact]
    public void ClassButtonsSetTheLocalEntrysClass()
    {
        Play play = Play.Hosted();
        // Class buttons write an index to the local entry: ClassIngenieroQuimico gives 1,
        // ClassIngenieroElectronico 0.
        play.Step("click ClassIngenieroQuimico");
        Assert.Equal(1, LocalEntry.PrefabClass);
        play.Step("click ClassIngenieroElectronico");
        Assert.Equal(0, LocalEntry.PrefabClass);
    }

    [Fact]
    public void TheReadyButtonMarksTheLocalPlayerReady()
    {
        Play play = Play.Hosted();
        PlayerSetUpLobby local = Object.FindObjectsOfType<PlayerSetUpLobby>().Single(l => l.isLocalPlayer);
        Assert.False(local.ready);
        play.Step("click Ready");
        Assert.True(LocalEntry.Isready);
        Assert.True(local.ready);
    }

    [Fact]
    public void TheWaitingListShowsTeamsTheLocalOneGreenAndReadyMarks()
    {
        Play play = Play.Hosted();
        play.Step("");
        Assert.Equal("User1", Play.Find<Text>("TeamFalse1").text);
        // The local player's name is green and the other player's white.
        Assert.Equal(Color.green, Play.Find<Text>("TeamFalse1").color);
        Assert.Equal("User2", Play.Find<Text>("TeamTrue1").text);
        Assert.Equal(Color.white, Play.Find<Text>("TeamTrue1").color);
        // The remote player's ready mark shows before anyone clicks, while the local team false
        // mark appears only after Ready.
        Assert.NotNull(Play.Find<RawImage>("ReadyTrue1"));
        Assert.Null(Play.Find<RawImage>("ReadyFalse1"));
        play.Step("click Ready");
        play.Step("");
        Assert.NotNull(Play.Find<RawImage>("ReadyFalse1"));
    }

    [Fact]
    public void WhenAllAreReadyTheCountdownRunsAndTheChosenClassReplacesTheLobbyPlayer()
    {
        Play play = Play.Hosted();
        play.Step("click ClassIngenieroQuimico");
        play.Step("click Ready");
        // Three seconds after Ready the countdown reads 8, and eight seconds later 0, when the
        // main camera is off and the chosen class, with ShootFlask, stands on Platforms[8] and the
        // enemy on Platforms[0].
        play.Step("3");
        Assert.Equal("8", Play.Find<Text>("Count").text);
        play.Step("8");
        Assert.Equal("0", Play.Find<Text>("Count").text);
        Assert.False(GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().enabled);
        Assert.NotNull(play.Local.GetComponent<ShootFlask>());
        Assert.Equal(play.Scene.Platforms[8].position, play.Local.transform.position);
        Assert.Equal(play.Scene.Platforms[0].position, play.Enemy.transform.position);
        Assert.Empty(GameObject.FindGameObjectsWithTag("PlayerLobby"));
    }

    [Fact]
    public void AnUnknownClassReplacesNothing()
    {
        Play play = Play.Hosted();
        // Class 5 matches no class, so the lobby player must survive and no Player-tagged object
        // may appear.
        play.Remote.Lobby.GetComponent<CreatePlayer>().CmdCreateNewPlayer(play.Remote.Lobby, Vector3.zero, 5);
        play.Step("");
        Assert.True(play.Remote.Lobby != null);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
    }
}
