/*
 * Fills the on-screen high-score table from the saved player list, one row per rank, after loading
 * the saved data.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class Leader
{
	public UnityEngine.UI.Text name;
	public UnityEngine.UI.Text score;
	public UnityEngine.UI.Text place;
}

public class Leaderboard : MonoBehaviour
{
	public Leader[] Leaders = new Leader[BowlingGlobals.MaxHiScorePlayers];
	// Use this for initialization
	void Start()
	{
		// Saved scores are loaded first, so the rows show stored names rather than defaults.
		SaveData.Instance.InitUserData();
		BowlingGlobals.LeaderboardScript = gameObject.GetComponent<Leaderboard>();

		UpdateLeaders();
	}
	
	
	public void UpdateLeaders()
	{
		GameObject Background, LeaderGO;
		string LeaderName;

		Background = gameObject.transform.Find("Background").gameObject;
		for(int i=0;i<BowlingGlobals.MaxHiScorePlayers;i++)
		{
			// Rows are found by name under Background, as Leader1 to LeaderN, each with Place,
			// Name and Score Text children. Ranks are shown 1-based, so Players[0] appears as
			// place 1.
			LeaderName = "Leader" + (i+1);
			LeaderGO = Background.transform.Find(LeaderName).gameObject;

			LeaderGO.transform.Find("Place").gameObject.transform.GetComponent<Text>().text = (i + 1).ToString();
			LeaderGO.transform.Find("Name").gameObject.transform.GetComponent<Text>().text = SaveData.Instance.GSD.Players[i].name;
			LeaderGO.transform.Find("Score").gameObject.transform.GetComponent<Text>().text = SaveData.Instance.GSD.Players[i].score.ToString();
		}
	}

	// Update is called once per frame
	void Update()
	{
	
	}
	
}
