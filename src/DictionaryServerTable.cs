/*
 * Holds one row of the player table kept in RegisterPlayers.serverTableContent; the constructor
 * copies each argument into the matching public field.
 */
using UnityEngine;

public class DictionaryServerTable {

	public bool Isready;
	public bool Islocalplayer;
	public bool IdentifierTeam;
	public string Name;
	public int Kills;
	public int Deads;
	/// <summary>
	/// Holds the netId as a string; playerInDictionary compares it to keep a client from adding the
	/// same player twice.
	/// </summary>
	public string IDPlayer;
	public GameObject Player;
	public int PrefabClass;

	public DictionaryServerTable(bool _isready, bool _islocalplayer, bool _identifierTeam, string _name, int _kills, int _deads, string _idplayer, GameObject _player, int _prefabClass)
	{
		Isready = _isready;
		Islocalplayer = _islocalplayer;
		IdentifierTeam = _identifierTeam;
		Name = _name;
		Kills = _kills;
		Deads = _deads;
		IDPlayer = _idplayer;
		Player = _player;
		PrefabClass = _prefabClass;
	}
}
