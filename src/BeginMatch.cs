/*
 * Hides the main camera and the countdown, then asks the server to swap this player object for the
 * locally chosen class at a spawn start point.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BeginMatch : NetworkBehaviour
{

    public GameObject oldPlayer;
    public Vector3 pos;

    BeginMatch begin;
    Wait wait;
    // Use this for initialization
    void Start()
    {
        wait = GetComponent<Wait>();
        wait.enabled = false;
        Camera cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        cam.enabled = false;
        oldPlayer = this.gameObject;
        CreatePlayer create = GetComponent<CreatePlayer>();
        int chooseplayer = 0;
        // If several entries are local the last one wins; with none, class 0 is sent.
        foreach(DictionaryServerTable server in RegisterPlayers.serverTableContent)
        {
            if (server.Islocalplayer)
            {
                chooseplayer = server.PrefabClass;
            }
            
        }
        create.CmdCreateNewPlayer(oldPlayer, GetComponent<Spawn>().GetStartPoint().position, chooseplayer);
       
        
        
    }
}
