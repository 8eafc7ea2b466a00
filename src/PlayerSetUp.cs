using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(NetworkIdentity))]
public class PlayerSetUp : NetworkBehaviour 
{
	[SerializeField]
	private NetworkInstanceId playerId;
	[SerializeField]
	private GameObject playerUIprefab;
	private GameObject playerUIinstance;

	private void Start()
	{
		// The netId string is both the dictionary key and the new GameObject name, so every peer
		// names this player the same way.
		playerId = GetComponent<NetworkIdentity>().netId;
		string _id = playerId.ToString();
		RegisterPlayers.RegisterPlayer(_id, gameObject);
		if (isLocalPlayer)
		{
			playerUIinstance = Instantiate(playerUIprefab);
			playerUIinstance.name = playerUIprefab.name;
			// Only the row flagged local on this peer is sent, so each client pushes just its own
			// kills, deaths and team to its server-side object.
			foreach(DictionaryServerTable d in RegisterPlayers.serverTableContent)
			{
				if(d.Islocalplayer)
				{
					CmdSendKillsDeadsTeamToServer(d.Kills, d.Deads, d.IdentifierTeam, gameObject);
				}
			}
		}
	}

	//Comando que registra en la base de datos de el server la entrada de un kill, un muerto y de los colores de jugador.
	[Command]
	public void CmdSendKillsDeadsTeamToServer(int _kills, int _deads, bool _team, GameObject _player)
	{
		gameObject.GetComponent<Health>().Kills = _kills;
		gameObject.GetComponent<Health>().Deads = _deads;
		gameObject.GetComponent<Identifier>().IdentifierTeam = _team;
	}

	private void Update()
	{
	}
}
