/*
 * Every frame, lists the players from RegisterPlayers.serverTableContent in two team columns keyed
 * by IdentifierTeam. Each name goes into the next free row of its team, the local player's name is
 * coloured green, and the row's ready indicator is switched on when the entry's Isready is set. It
 * runs with no input or isLocalPlayer check.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class WaitTable : NetworkBehaviour {
	public GameObject[] PlayersTrue;
	private int PlayersTrueCount;

	public GameObject[] PlayersFalse;
	private int PlayersFalseCount;

	/// <summary>
	/// Indicators are index-parallel to PlayersTrue and PlayersFalse, so indicator k marks the
	/// player in row k.
	/// </summary>
	public GameObject[] IsreadyTrue;
	public GameObject[] IsreadyFalse;




	void Start () {
	}

	void Update () {
		for(int i=0;i<RegisterPlayers.serverTableContent.Count;i++){
			if(RegisterPlayers.serverTableContent[i].IdentifierTeam){
				PlayersTrue [PlayersTrueCount].SetActive(true);
				PlayersTrue[PlayersTrueCount].GetComponent<Text>().text = RegisterPlayers.serverTableContent[i].Name;

				if(RegisterPlayers.serverTableContent[i].Islocalplayer)
				{
					PlayersTrue[PlayersTrueCount].GetComponent<Text>().color = Color.green;

					if(RegisterPlayers.serverTableContent[i].Isready)
						{
						IsreadyTrue[PlayersTrueCount].SetActive(true);
						}
				}
				else
				{
					PlayersTrue[PlayersTrueCount].GetComponent<Text>().text = RegisterPlayers.serverTableContent[i].Name;

					if(RegisterPlayers.serverTableContent[i].Isready)
					{
						IsreadyTrue[PlayersTrueCount].SetActive(true);
					}
				}
				PlayersTrueCount++;
			}
			else{
				PlayersFalse [PlayersFalseCount].SetActive(true);
				PlayersFalse[PlayersFalseCount].GetComponent<Text>().text = RegisterPlayers.serverTableContent[i].Name;

				if(RegisterPlayers.serverTableContent[i].Islocalplayer)
				{
					PlayersFalse[PlayersFalseCount].GetComponent<Text>().color = Color.green;

					if(RegisterPlayers.serverTableContent[i].Isready)
					{
						IsreadyFalse[PlayersFalseCount].SetActive(true);
					}
				}
				else
				{
					PlayersFalse[PlayersFalseCount].GetComponent<Text>().text = RegisterPlayers.serverTableContent[i].Name;
					if(RegisterPlayers.serverTableContent[i].Isready)
					{
						IsreadyFalse[PlayersFalseCount].SetActive(true);
					}
				}
				PlayersFalseCount++;
			}
		}
		// Counters restart at zero after the loop, so the next frame writes into the same rows
		// from the top again.
		PlayersFalseCount = 0;
		PlayersTrueCount = 0;
	}
}
