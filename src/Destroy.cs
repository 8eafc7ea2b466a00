/*
 * Plays the Explosion clip once on every instance. Only the server starts the timer that destroys
 * the object after DestroyAfterTime seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class Destroy : NetworkBehaviour
{
    public float DestroyAfterTime;
    public AudioClip Explosion;

    // Use this for initialization
    void Start()
    {
        if (isServer)
        {
            StartCoroutine(DestroyStart(DestroyAfterTime));
        }
        GetComponent<AudioSource>().PlayOneShot(Explosion);
    }    

    // Update is called once per frame
    void Update () {

	}

    IEnumerator DestroyStart(float _time)
    {
        yield return new WaitForSeconds(_time);
        Destroy(gameObject);
    }
}
