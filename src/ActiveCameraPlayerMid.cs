/*
 * On the owning client only, sends the team stored in the local row of
 * RegisterPlayers.serverTableContent to the server through CmdRefreshTeam, turns on Camera, and
 * then spins the object around its vertical axis every frame.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ActiveCameraPlayerMid : NetworkBehaviour
{
    public GameObject Camera;

    [SyncVar]
    public bool IdentifierTeam;

    public float speed;
    // Use this for initialization
    void Start()
    {
        if (isLocalPlayer)
        {
            foreach (var item in RegisterPlayers.serverTableContent)
            {
                if (item.Islocalplayer)
                {
                    // The SyncVar only changes on the server, so the team reaches the other
                    // clients through this command.
                    CmdRefreshTeam(item.IdentifierTeam);                    
                }
            }
            Camera.SetActive(true);
        }
    }

    [Command]
    public void CmdRefreshTeam(bool _team)
    {
        IdentifierTeam = _team;
    }

    // Update is called once per frame
    void Update()
    {
        if (isLocalPlayer)
        {
            // speed is in degrees per second: with 30 the object turns 30 degrees each second,
            // whatever the frame rate.
            transform.Rotate(Vector3.up * Time.deltaTime * speed);
        }
    }
}
