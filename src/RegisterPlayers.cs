using System.Collections.Generic;
using UnityEngine;

public class RegisterPlayers : MonoBehaviour
{

	/// <summary>
	/// These are static, so the tables persist across scenes and are shared by every instance in
	/// the process.
	/// </summary>
	public static Dictionary<string, GameObject> players = new Dictionary<string, GameObject>();
	public static int orderPlayers = 0;
	public static List<DictionaryServerTable> serverTableContent = new List<DictionaryServerTable>();
	//Metodo que introduce en el diccionario local de cada cliente los jugadores que se han unido y les setea un nuevo nombre identificador que es netId.
	//Esto sirve para registrar los player en el diccionario local y se usa con llamados RPC.
	public static void RegisterPlayer (string _netID, GameObject _player) 
	{
		// Dictionary.Add throws on a duplicate key, so each netId may register only once.
		players.Add (_netID, _player);
		_player.transform.name = _netID;
	}

	//Metodo que retorna un GameObject de un player en concreto que se saca del diccionario por la id pasada por parametro de ese player en concreto.
	public static GameObject GetPlayer (string ID)
	{
		// The indexer throws KeyNotFoundException for an unregistered ID.
		return players [ID];
	}

}
