/*
 * Holds the global pause flag that PlayerUI sets, and caches the network manager.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
public class PauseMenu : MonoBehaviour {

    public static bool IsOn = false;

    private NetworkManager networkManager;

    // Use this for initialization
    void Start () {

        networkManager = NetworkManager.singleton;
	}

}
