/*
 * Runs the pre-match ready check and countdown. Each frame the server counts ready entries in the
 * registered player table and sets the synced everyoneReady flag. The local player then runs a
 * one-second coroutine that lowers number from 10, shows it on the object tagged Count, and
 * enables BeginMatch when it reaches zero. If the server finds that not all players are ready, it
 * resets its count to 10 and stops its coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class Wait : NetworkBehaviour
{

    // Use this for initialization
    public Text guitext;
    int number = 10;
    bool countFinished;
    bool couroutineStarted;
    BeginMatch beginNow;

    /// <summary>
    /// Set on the server and synced to clients, so a client's local player can start counting once
    /// the server sees everyone ready.
    /// </summary>
    [SyncVar]
    public bool everyoneReady;
    void Start()
    {
        beginNow = GetComponent<BeginMatch>();


    }

    void checkPlayersReady()
    {
        int currentPlayers = 0;
        int teamOne = 0;
        int teamOther = 0;
        everyoneReady = false;
        bool teamCount = false;
        foreach(DictionaryServerTable player in RegisterPlayers.serverTableContent)
        {
            if (player.IdentifierTeam)
            {
                teamOne++;
            }
            else
            {
                teamOther++;
            }
        }
        if (teamOne == teamOther)
        {
            teamCount = true;
        }
        else
        {
            teamCount = false;
        }
        if(teamOne >= 0){
        foreach(DictionaryServerTable player in RegisterPlayers.serverTableContent)
            {
                if (player.Isready)
                {
                    Debug.Log("hay alguno a ready");
                    currentPlayers++;
                }
                else
                {
                    Debug.Log("hay tu puta madre a ready");

                }
            }
        }
       
        Debug.Log(RegisterPlayers.serverTableContent.Count);
        // Ready means the number of ready entries equals RegisterPlayers.orderPlayers; for
        // example, with orderPlayers 4, three ready entries reset the countdown.
        if (RegisterPlayers.orderPlayers == currentPlayers)
        {
            Debug.Log("mama que hay para cenar");
            //variable -> true si estan todos los players conectados y listos
            everyoneReady = true;
            
        }
        else
        {
            number = 10;
            StopAllCoroutines();
            couroutineStarted = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (isServer)
        {
            checkPlayersReady();

        }


        if (!isLocalPlayer)
        {
            return;
        }

        // couroutineStarted blocks a second tick while one is pending, so number drops by one each
        // second.
        if (everyoneReady && !couroutineStarted && !countFinished)
        {
            //Si estan todos conectados y  listos podemos hacer uso de una corutina para espera 10 segundos
            StartCoroutine(UsingYield(1));
        }
        guitext = GameObject.FindWithTag("Count").GetComponent<Text>();
        guitext.text = number.ToString();

        

        if (countFinished)
        {
            beginNow.enabled = true;
        }

    }

    IEnumerator UsingYield(int seconds)
    {
        couroutineStarted = true;
        yield return new WaitForSeconds(seconds);
        number--;

        if (number == 0)
        {
            countFinished = true;
        }
        couroutineStarted = false;
    }
}
