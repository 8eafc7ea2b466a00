/*
 * Keeps a networked Silenced flag: Stun sets it to the given value, then a coroutine clears it to
 * false once _time seconds pass.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class State : NetworkBehaviour
{
    [SyncVar]
    public bool Silenced;

    //Silencia al jugador durante _time segundos
    public void Stun(bool _silenced, float _time)
    {
        Silenced = _silenced;
        StartCoroutine(TimeStun(_time));
    }

    IEnumerator TimeStun(float _time)
    {
        yield return new WaitForSeconds(_time);
        Silenced = false;
    }
}
