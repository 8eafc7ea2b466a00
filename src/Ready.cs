/*
 * Sets check on the Ready component of the object tagged Ready, not necessarily on this one.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Ready : MonoBehaviour
{
    Ready readyGO;
    public bool check;
    // Use this for initialization
    void Start()
    {

    }

    public void _checked()
    {

        readyGO = GameObject.FindGameObjectWithTag("Ready").GetComponent<Ready>();
        readyGO.check = true;
    }
}
