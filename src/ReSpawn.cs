/*
 * Five seconds after start, the local player's object asks the server to replace it with its
 * chosen class at a spawn position.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class ReSpawn : NetworkBehaviour
{

    bool couroutineStarted;
    bool start;
    Vector3 pos;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(UsingYield(5));
        start = true;
        
    }

    // Update is called once per frame
    void Update()
    {

        // StartCoroutine runs UsingYield up to its first yield at once, so couroutineStarted is
        // already true here and this waits the full five seconds.
        if (!couroutineStarted && start)
        {
            if (isLocalPlayer)
            {
                int currentPlayer = 0;
                // The last local entry's class is used, or 0 if none is local.
                foreach (DictionaryServerTable players in RegisterPlayers.serverTableContent)
                {
                    if (players.Islocalplayer)
                    {
                        currentPlayer = players.PrefabClass;
                    }
                }
                CreatePlayer serverCreate = GetComponent<CreatePlayer>();
                serverCreate.CmdCreateNewPlayer(gameObject, GetComponent<Spawn>().GetOptimusPosition().position, currentPlayer);
            }
        }
    }

    IEnumerator UsingYield(int seconds)
    {
        couroutineStarted = true;
        yield return new WaitForSeconds(seconds);
        couroutineStarted = false;
    }
}
