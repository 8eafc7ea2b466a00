using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;

[RequireComponent(typeof(NetworkIdentity))]
[NetworkSettings (sendInterval = 0.01f)]
public class PlayerSetUpLobby : NetworkBehaviour
{
    [SyncVar]
	public bool ready;

	Ready read;
	public GameObject readyUI;

	[SerializeField]
	GameObject readyUIPrefab;

	//Comprobar el color de los personajes (RedTeam o BlueTeam).
	bool team;

	//Variables Publicas
	public string Version;

	private void Start()
	{
		if (isServer)
		{
            //Aumentar el numero de jugadores y comprobar si el Team es divisible entre 2 y si lo es será el RedTeam y sino el BlueTeam
			RegisterPlayers.orderPlayers++;
			// Team alternates by join order. The counter starts at 0 and is incremented first, so
			// the 1st player gets false ("User1"), the 2nd true ("User2"), the 3rd false.
			team = RegisterPlayers.orderPlayers % 2 == 0 ? true : false;

			//Añadir la informacion de que es un jugador del server a la tabla del server. 
			RegisterPlayers.serverTableContent.Add(new DictionaryServerTable(false, isLocalPlayer, team, ("User" + RegisterPlayers.orderPlayers.ToString()), 0, 0,
				gameObject.GetComponent<NetworkIdentity>().netId.ToString(), gameObject, 0));

			// The whole table is re-sent on every join, so older clients receive rows they already
			// hold. The receiving RPC skips any IDPlayer already present.
			foreach (DictionaryServerTable d in RegisterPlayers.serverTableContent)
			{
				//Comando para enviar los daatos a todas las entradas que hay en la tabla e usuarios del server a los usuarios.
				RpcSendToOthersClientsDictionary(d.IdentifierTeam,d.Name,d.IDPlayer,d.Player, d.PrefabClass);
			}
		}
			//Hookear los valores del jugador local a las variables que hay en este primer script
			if (isLocalPlayer)
			{
				//Hacerlo si es cliente y por tanto no es el server.
				if (!isServer)
				{
					//Llamar al comando para solicitar información al server.
					CmdPetitionToServerForClient();
				}

				foreach (DictionaryServerTable d in RegisterPlayers.serverTableContent)
				{
					Debug.Log(d.Name + d.Islocalplayer);
				}

				// Update reads `read`, which is only assigned here, so an object tagged Ready must
				// exist when the local player starts.
				readyUI = Instantiate (readyUIPrefab);
				read = GameObject.FindGameObjectWithTag ("Ready").GetComponent<Ready>();
			}
	}

	//Comando para solicitar datos al server de los jugadores, esto es para que los nuevos clientes conozcan a los jugadores antiguos si los hay
	[Command]
	public void CmdPetitionToServerForClient()
	{
		//Enviar la informacion que hay en el server a los nuevos clientes
		foreach(DictionaryServerTable d in RegisterPlayers.serverTableContent)
		{
			// This goes as a ClientRpc to every client, not only the requester. The duplicate
			// check on receipt keeps one row per ID.
			RpcSendToOthersClientsDictionary(d.IdentifierTeam, d.Name, d.IDPlayer, d.Player, d.PrefabClass);
		}
	}

	//Comando para enviar la informacion de la tabla de registros del server a todos los clientes, esto es para que los nuevos clientes conozcan a los jugadores que ya habia antiguamente y tambien 
	//para avisar a los viejos de que hay un nuevo jugador.
	[ClientRpc]
	public void RpcSendToOthersClientsDictionary(bool _team, string _name,string _idPlayer, GameObject _player, int _playerPrefab)
	{
		//No se hara si es el server
		if(!isServer)
		{
			//comprobar si el jugador ya esta en la tabla de registros si no esta se añadira.
			if(playerInDictionary(_team, _name, _idPlayer))
			{
				//Ver si el cliente lo recibe porque es el local-player y asignar el booleano isLocalPlayer.

				GameObject[] players = GameObject.FindGameObjectsWithTag("PlayerLobby");

				// A row is flagged local only when its IDPlayer equals the netId of this peer's
				// own PlayerLobby object. That object must already exist when rows arrive.
				GameObject playerLocal = null;
				//Recorrer todos los jugadores y buscar el jugador local.
				for (int i = 0; i < players.Length; i++) 
				{
					if(players[i].GetComponent<NetworkIdentity>().isLocalPlayer)
						playerLocal = players[i];
				}

                //Comprobar que el player que acabamos de recibir es el jugador local del cliente encontrado y añadirlo a la tabla si es el caso.
				if (playerLocal.GetComponent<NetworkIdentity>().netId.ToString() == _idPlayer)
				{ 
					RegisterPlayers.serverTableContent.Add(new DictionaryServerTable(false, true,_team,_name,0,0,_idPlayer,_player, _playerPrefab));
				}else{
					RegisterPlayers.serverTableContent.Add(new DictionaryServerTable(false, false,_team,_name,0,0,_idPlayer,_player, _playerPrefab));
				}
			}

			//Avisar al server de la version que posee este cliente para comprobarla y controlar que no hayan dos versiones distintas en un mismo server.
			if (isLocalPlayer)
			{
				// This runs for every received row, new or not, so the server can get several
				// version checks from one client.
				CmdCheckVersionInServer(Version);
			}
		}
	}

	//Comprobar si el cliente esta en el diccionario de registros, si no esta retornara true y se añadira a la tabla.
	bool playerInDictionary(bool _team, string _name, string _idPlayer){
		// Returns true when the ID is not yet in the table, meaning the row should be added.
		foreach (DictionaryServerTable d in RegisterPlayers.serverTableContent)
		{
			if (d.IDPlayer == _idPlayer)
			{
				return false;
			}
		}
		return true;
	}

	//Hookear el valor de ready al del jugador para enviarselo al server y este poder editar la tabla y que se actualize el valor a todos los clientes.
	void Update ()
	{
		// read.check is polled every frame, so while it stays true the command is sent again each
		// frame.
		if(isLocalPlayer && read.check)
		{
            //Comprobar el Player al cual pertenece el PlayerSetUpLobby y buscar el mismo en la tabla del server. Al encontrarlo hookear su valor de ready al 
            //de la tabla llamando a un comando que actualizara por completo y el mismo a todos los clientes por el metodo RPC.
			for (int i = 0; i < RegisterPlayers.serverTableContent.Count; i++) 
			{
				// The row index is sent rather than the ID, so server and clients must keep their
				// rows in the same order.
				if (RegisterPlayers.serverTableContent[i].Islocalplayer)
				{
					CmdisReady(i);
				}
			}
		}
	}

	//Destruir el prefab que se ha instanciado con el readyUI.
	void OnDisable ()
	{
		Destroy(readyUI);
	}
	//Comando para comprobar la version del cliente hacia el server y controlar que no haya un cliente con otra version diferente a la del server en el mismo.
	[Command]
	public void CmdCheckVersionInServer(string _version)
	{
        //Si la version no es la misma llamar al RPC que destruira al cliente de la lobby y lo echara del server.
		Debug.Log(Version);
		Debug.Log(_version);
		// The client's value is compared with the server instance's own Version field. The RPC
		// runs on every client's copy of this player, but only the owner acts on it.
		if (_version != Version)
		{ 
			RpcLeaveRoom ();
		}
	}

    //Destruir el cliente de la lobby y echarlo del server si la version del cliente y del server no es la misma.
    [ClientRpc]
	public void RpcLeaveRoom ()
	{
		if (isLocalPlayer)
		{
			//Acceder al NetworkManager que es un metodo estatico y lo llamamos singleton
			var nManager = NetworkManager.singleton;

			//Optemos la informacion del matchInfo
			var matchInfo = nManager.matchInfo;

            //Destruimos la conexion del cliente de la lobby.
			nManager.matchMaker.DropConnection (
				matchInfo.networkId,
				matchInfo.nodeId,
				0,
				nManager.OnDropConnection
			);

            //Se echa del server.
			nManager.StopHost ();
		}
	}

	//Comando para editar el valor de ready de de un player en concreto de la tabla, ya que esta dentro del script asociado al player podemos sabr quien es cual en el server con un FOR.
	//Esto tambien se puede controlar un poco mas porque hay un indice que se le pasa por parametro.
	[Command]
	public void CmdisReady(int _index)
	{
		// Only the row at _index is changed. An index outside the table changes no row, yet ready
		// is still set below.
		for (int i = 0; i < RegisterPlayers.serverTableContent.Count; i++) 
		{
			if (i == _index) 
			{
				RegisterPlayers.serverTableContent [i].Isready = true;
				//Llamar al RPC para actualizar a todos los clientes. Enviandole el valor del ready el Player caundo esta a true.
				RpcSendisreadyToOtherPlayers(i);
			}
		}
		// The SyncVar carries the ready state to clients independently of the table row.
		ready = true;
	}

	//Metodo que recorre la tabla del server y actualiza el valor de ready de cada cliente en concreto por el indice.
	[ClientRpc]
	public void RpcSendisreadyToOtherPlayers(int _index)
	{
		// The host already updated its row in CmdisReady, so it skips this.
		if (!isServer)
		{
			for (int i = 0; i < RegisterPlayers.serverTableContent.Count; i++)
			{
				if (i == _index)
				{
					RegisterPlayers.serverTableContent [i].Isready = true;
				}
			}
		}
	}

	//Comando que actualiza la tabla del servidor con el nuevo prefab del player y el indice de el player en concreto.
	[Command]
	public void CmdUpdateDictionaryServerTable(int _indexPlayer, int _playerPrefab)
	{
		// The index must follow the same row order that the server and clients share.
		RegisterPlayers.serverTableContent [_indexPlayer].PrefabClass = _playerPrefab;
		RpcUpdateDictionaryServerTable(_indexPlayer, _playerPrefab);
	}
		
    //RPC que actualiza la tabla de los clientes con el nuevo prefab del player y el indice de el player en concreto.
	[ClientRpc]
	public void RpcUpdateDictionaryServerTable(int _indexPlayer, int _playerPrefab)
	{
		// The host already applied the change in the command.
		if (!isServer)
		{
			RegisterPlayers.serverTableContent [_indexPlayer].PrefabClass = _playerPrefab;
		}
	}
}	
