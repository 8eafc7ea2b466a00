using UnityEngine;
using UnityEngine.Networking;

public class CreatePlayer : NetworkBehaviour
{

    public GameObject MidPlayer;
    public GameObject IngenieroElectronico;
    public GameObject IngenieroQuimico;
    GameObject NewPlayer;
    
    /// <summary>
    /// Runs on the server. Classes 0, 1 and 2 map to the three prefab fields; any other value
    /// leaves CurrentPlayer null, so nothing is replaced.
    /// </summary>
    [Command]
    public void CmdCreateNewPlayer(GameObject _oldPlayer, Vector3 _pos, int _player)
    {
        Debug.Log(_pos);
        GameObject CurrentPlayer=null;
        if (_player == 0)
        {
            CurrentPlayer = IngenieroElectronico;
        }
        else if(_player == 1 ){
            CurrentPlayer = IngenieroQuimico;
        }
        else if(_player == 2)
        {
            CurrentPlayer = MidPlayer;
        }
        // Only the player object this command was issued on may be replaced, and only by a known class
        if (_oldPlayer != gameObject || CurrentPlayer == null)
        {
            return;
        }
        
        // Sent before the server destroys the old object, so clients can still resolve it.
        RpcDestroyOldPlayer(_oldPlayer);
        NewPlayer = Instantiate(CurrentPlayer,  _pos, Quaternion.identity);
        // Put new player object on the authority of the its owner (client that spawn it)
        NetworkServer.ReplacePlayerForConnection(_oldPlayer.GetComponent<NetworkIdentity>().connectionToClient, NewPlayer, 0);
        // Destroyed only after its connection has been read and handed to the new object.
        Destroy(_oldPlayer);
        
    }

    [ClientRpc]
    public void RpcDestroyOldPlayer(GameObject _player)
    {
        // The server already destroys the object in the command, so only pure clients do it here.
        if(!isServer)
            Destroy(_player);
    }
}
