/*
 * Lists the matchmaker's rooms under roomListParent and joins the room whose item is clicked.
 * Start makes sure a matchmaker exists. RefreshRoomList clears the old items and asks for matches,
 * OnMatchList makes one RoomListItem per match with JoinRoom as its callback, and JoinRoom joins
 * that match and passes the reply to NetworkManager.OnMatchJoined.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;

public class JoinGame : MonoBehaviour {

    List<GameObject> roomList = new List<GameObject>();

    [SerializeField]
    private GameObject roomListItemPrefab;

    [SerializeField]
    private Transform roomListParent;

    private NetworkManager networkManager;

    void Start () {
        networkManager = NetworkManager.singleton;
        if (networkManager.matchMaker == null)
        {
            networkManager.StartMatchMaker();
        }
    }

    //Lista las salas de el matchmaker
    public void RefreshRoomList()
    {
        // Old items are destroyed first, so a refresh does not list the same rooms twice.
        foreach (GameObject item in roomList)
        {
            Destroy(item);
        }
        roomList.Clear();
        // Asks for the first page of up to 20 matches, with no name filter and with private
        // matches left out.
        networkManager.matchMaker.ListMatches(0, 20, "", true, 0, 0, OnMatchList);
    }

    public void OnMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> matchList)
    {
        foreach (MatchInfoSnapshot match in matchList)
        {
            GameObject _roomListItemGO = Instantiate(roomListItemPrefab);
            _roomListItemGO.transform.SetParent(roomListParent);
            _roomListItemGO.GetComponent<RoomListItem>().SetUp(match, JoinRoom);
            roomList.Add(_roomListItemGO);
        }
    }

    public void JoinRoom(MatchInfoSnapshot _match)
    {
        networkManager.matchMaker.JoinMatch(_match.networkId, "", "", "", 0, 0, networkManager.OnMatchJoined);
    }
}
