/*
 * A room list row that shows a match's name and player count and hands that match to the join
 * callback when JoinRoom is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking.Match;

public class RoomListItem : MonoBehaviour {

    public delegate void JoinRoomDelegate(MatchInfoSnapshot _match);
    private JoinRoomDelegate joinRoomCallback;

    [SerializeField]
    private Text roomNameText;

    private MatchInfoSnapshot match;

    public void SetUp(MatchInfoSnapshot _match, JoinRoomDelegate _joinRoomCallback)
    {
        match = _match;
        joinRoomCallback = _joinRoomCallback;
        // For example, a room named Arena with 3 of 10 players shows "Arena (3/10)".
        roomNameText.text = match.name + " (" + match.currentSize +"/"+match.maxSize+ ")";
    }

    public void JoinRoom()
    {
        joinRoomCallback.Invoke(match);
    }
}
