/*
 * While the local player holds Tab, shows a scoreboard built from the shared
 * RegisterPlayers.serverTableContent list, split into two team columns by each entry's
 * IdentifierTeam flag. Each frame the entries are walked in order. Each one fills the next free
 * row of its team with name, kills and deaths, the local player's row is coloured green, and kills
 * are summed per team. The counters and sums are cleared at the end of the frame, so the table is
 * rebuilt from scratch every frame. Releasing Tab hides every row and the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class TableResults : NetworkBehaviour {
	/// <summary>
	/// Root panel of the scoreboard, shown only while Tab is held.
	/// </summary>
	public GameObject TableResult;

	public GameObject[] PlayersTrue;
	/// <summary>
	/// Next free row in the true-team column; it only counts up during one frame's fill loop.
	/// </summary>
	private int PlayersTrueCount;

	public GameObject[] PlayersFalse;
	private int PlayersFalseCount;

	/// <summary>
	/// Index k of KillsTrue and DeadsTrue belongs to the same row as PlayersTrue[k]; each array
	/// needs at least as many entries as players on that team.
	/// </summary>
	public Text[] KillsTrue, KillsFalse, DeadsTrue, DeadsFalse;
	public Text GlobalKillsTeamTrue;
	public int GlobalKillsTrue;
	public Text GloabalKillsTeamFalse;
	public int GlobalKillsFalse;



	void Start () {
	}

	void Update () {
		// Only the local player's instance reads input and draws the table.
		if(isLocalPlayer){
			if (Input.GetKey (KeyCode.Tab)) {
				TableResult.SetActive (true);

				foreach(DictionaryServerTable i in RegisterPlayers.serverTableContent){
					Debug.Log (i.Islocalplayer + i.Name + i.IdentifierTeam + i.Kills);
				}
				// Rows are given out in list order per team: for entries A (true), B (false), C
				// (true), A fills PlayersTrue[0], B fills PlayersFalse[0] and C fills
				// PlayersTrue[1].
				for(int i=0;i<RegisterPlayers.serverTableContent.Count;i++){
					if(RegisterPlayers.serverTableContent[i].IdentifierTeam){
						PlayersTrue [PlayersTrueCount].SetActive(true);

						if(RegisterPlayers.serverTableContent[i].Islocalplayer)
						{
							PlayersTrue[PlayersTrueCount].GetComponent<Text>().color = Color.green;
							KillsTrue[PlayersTrueCount].color = Color.green;
							DeadsTrue[PlayersTrueCount].color = Color.green;

							PlayersTrue[PlayersTrueCount].GetComponent<Text>().text = RegisterPlayers.serverTableContent[i].Name;
							KillsTrue[PlayersTrueCount].text = RegisterPlayers.serverTableContent[i].Kills.ToString();
							DeadsTrue[PlayersTrueCount].text = RegisterPlayers.serverTableContent[i].Deads.ToString();
						}
						else
						{
							PlayersTrue[PlayersTrueCount].GetComponent<Text>().text = RegisterPlayers.serverTableContent[i].Name;
							KillsTrue[PlayersTrueCount].text = RegisterPlayers.serverTableContent[i].Kills.ToString();
							DeadsTrue[PlayersTrueCount].text = RegisterPlayers.serverTableContent[i].Deads.ToString();

						}
						GlobalKillsTrue 	+= RegisterPlayers.serverTableContent[i].Kills;
						PlayersTrueCount++;
					}
					else{
						PlayersFalse [PlayersFalseCount].SetActive(true);

						if(RegisterPlayers.serverTableContent[i].Islocalplayer)
						{
							PlayersFalse[PlayersFalseCount].GetComponent<Text>().color = Color.green;
							KillsFalse[PlayersFalseCount].color = Color.green;
							DeadsFalse[PlayersFalseCount].color = Color.green;

							PlayersFalse[PlayersFalseCount].GetComponent<Text>().text = RegisterPlayers.serverTableContent[i].Name;
							KillsFalse[PlayersFalseCount].text = RegisterPlayers.serverTableContent[i].Kills.ToString();
							DeadsFalse[PlayersFalseCount].text = RegisterPlayers.serverTableContent[i].Deads.ToString();	
						}
						else
						{
							PlayersFalse[PlayersFalseCount].GetComponent<Text>().text = RegisterPlayers.serverTableContent[i].Name;
							KillsFalse[PlayersFalseCount].text = RegisterPlayers.serverTableContent[i].Kills.ToString();
							DeadsFalse[PlayersFalseCount].text = RegisterPlayers.serverTableContent[i].Deads.ToString();
						}
						GlobalKillsFalse 	+= RegisterPlayers.serverTableContent[i].Kills;
						PlayersFalseCount++;
					}
				}
				GlobalKillsTeamTrue.text = GlobalKillsTrue.ToString ();
				GloabalKillsTeamFalse.text = GlobalKillsFalse.ToString ();
				// Clearing the sums and counters after display keeps the next frame's totals from
				// adding onto this frame's.
				GlobalKillsTrue = 0;
				GlobalKillsFalse = 0;
				PlayersTrueCount = 0;
				PlayersFalseCount = 0;
			} else {
				// Every row is hidden, so the next time Tab is held only rows for current entries
				// are switched back on.
				for(int i=0;i<PlayersTrue.Length;i++){
					PlayersTrue [i].SetActive(false);
				}
				for(int i=0;i<PlayersFalse.Length;i++){
					PlayersFalse [i].SetActive(false);
				}
				TableResult.SetActive (false);

			}




		}
	}
}
