using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Maps a synced team flag to layer 8 or 9 and applies it at Start and every frame. The local
/// player also turns on its Objects camera and moves the listed objects to layer 10. Ticking
/// changeteam sends one command that flips the team on the server. The helper methods give the shot
/// mask and the enemy and friendly layers for the current team.
/// </summary>
public class Identifier : NetworkBehaviour
{
    Objects ObjectWeapons;
    public GameObject IdentifierClass;

    [SyncVar]
    public bool IdentifierTeam;    

    public int maxPlayers;

    public bool changeteam;

    public bool localPlayer;

    public GameObject[] GameObjectsForChangeLayer;

    public GameObject SceneCam;

    // Use this for initialization
    void Start()
    {
        if (IdentifierTeam)
        {
            this.gameObject.layer = 8;
        }
        else
        {
            this.gameObject.layer = 9;
        }

        if (isLocalPlayer)
        {
            ObjectWeapons = GetComponent<Objects>();
            ObjectWeapons.Cam.SetActive(true);
            localPlayer = true;
            foreach (GameObject gameObj in GameObjectsForChangeLayer)
            {
                gameObj.layer = 10;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
                //Actulizar el layer del player.
        if (IdentifierTeam)
        {
            this.gameObject.layer = 8;
        }
        else
        {
            this.gameObject.layer = 9;
        }


       // The flag is cleared after one send, so each tick flips the team once.
       if (changeteam)
       {          
            CmdChangeTeamToServer();
            changeteam = false;
       }
    }

    [Command]
    public void CmdChangeTeamToServer()
    {
        IdentifierTeam = !IdentifierTeam;
    }

    public int LayerMaskShoot() //Controla la asignacion de valor de layermask shoot segun el equipo
    {
        int _layerMaskShoot;
        if (gameObject.GetComponent<Identifier>().IdentifierTeam)
        {
            // 512 is 1 << 9, a mask that only hits layer 9, the other team's layer. 256 is 1 << 8.
            _layerMaskShoot = 512;
        }else
        {
            _layerMaskShoot = 256;
        }
        return _layerMaskShoot;
    }

    public int EnemyLayer()
    {
        if (gameObject.GetComponent<Identifier>().IdentifierTeam)
        {
            return 9;
        }else
        {
            return 8;
        }        
    }

    public int FriendlyLayer()
    {
        if (gameObject.GetComponent<Identifier>().IdentifierTeam)
        {
            return 8;
        }
        else
        {
            return 9;
        }
    }

}
