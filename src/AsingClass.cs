using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class AsingClass : NetworkBehaviour
{

    public Button ClassIngenieroElectronico;
    public Button ClassIngenieroQuimico;
    public GameObject IngenieroElectronico;
    public GameObject IngenieroQuimico;
    public GameObject LobbyPlayer;
    public GameObject MidPlayer;

    // Use this for initialization
    void Start()
    {
         this.ClassIngenieroElectronico.onClick.AddListener(() => IngenieroElectronicoInstance());
        this.ClassIngenieroQuimico.onClick.AddListener(() => IngenieroQuimicoInstance());
    }

    // Update is called once per frame
    void Update () {
		
	}
    public void IngenieroElectronicoInstance()
    {         
        UpdateClass(0);        
        Debug.Log("IngenieroElectronico");
    }
    public void IngenieroQuimicoInstance()
    {
        UpdateClass(1);
        Debug.Log("IngenieroQuimico");
    }
    
    /// <summary>
    /// Stores the chosen class (0 from the electronic button, 1 from the chemical one) in the local
    /// row of the player table, then sends it to the server.
    /// </summary>
    public void UpdateClass(int _prefabClass)
    {
        // BUsqueda de el objeto Lobby Player que es visible por el localPlayer.
        GameObject[] objectsInScene = GameObject.FindGameObjectsWithTag("PlayerLobby");
        GameObject localPlayerLobby = null;

        // Keeps the tagged lobby object that this client owns; if several match, the last one
        // wins.
        for (int i = 0; i < objectsInScene.Length; i++)
        {
            if (objectsInScene[i].GetComponent<NetworkIdentity>().isLocalPlayer)
            {
                localPlayerLobby = objectsInScene[i];
            }
        }
        //Fin de la busqueda
        // Actualizacion de el valor en el servidor y Comunicación entre Scenes
        for (int i = 0; i < RegisterPlayers.serverTableContent.Count; i++)
        {
            if (RegisterPlayers.serverTableContent[i].Islocalplayer)
            {
                RegisterPlayers.serverTableContent[i].PrefabClass = _prefabClass;
                // The row index travels with the command, so the server's table has to list
                // players in the same order as this client's.
                localPlayerLobby.GetComponent<PlayerSetUpLobby>().CmdUpdateDictionaryServerTable(i, _prefabClass);
            }
        }
    }
}
