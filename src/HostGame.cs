/*
 * Starts the match maker if none is running, then creates a public match from the room name set
 * through setRoomName and the configured room size.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;

public class HostGame : MonoBehaviour {

    private string roomName;

    private NetworkManager networkManager;

    // Use this for initialization
    void Start () {

        networkManager = NetworkManager.singleton;
        if (networkManager.matchMaker == null)
        {
            networkManager.StartMatchMaker();
        }
    }
	[SerializeField]
    private uint roomSize = 10;
    public void setRoomName(string name)
    {
        roomName = name;
    }

    public void CreateRoom()
    {
        // The NetworkManager's own OnMatchCreate callback handles the result.
        networkManager.matchMaker.CreateMatch(roomName, roomSize, true, "", "", "", 0, 0, networkManager.OnMatchCreate);
    }
}
