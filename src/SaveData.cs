/*
 * Keeps the saved game data, a fixed-size high-score list plus the last player, in one lazily
 * created SaveData instance. Saving turns GameSavedData into XML, compresses it and stores it as
 * Base64 under one PlayerPrefs key. Loading reverses these steps and copies the last player into
 * BowlingGlobals.CurPlayer. AddUserToPlayerList records a game and saves at once.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

[System.Serializable]
public class GameSavedData
{
	public PlayerData LastPlayerToPlay;
	public PlayerData[] Players = new PlayerData[BowlingGlobals.MaxHiScorePlayers];

	public GameSavedData()
	{
		// The constructor fills every slot with a default player.
		for (int i = 0; i < BowlingGlobals.MaxHiScorePlayers; i++)
		{
			Players[i] = new PlayerData();
		}
		LastPlayerToPlay = new PlayerData();
	}

}


public class SaveData
{
	public GameSavedData GSD = new GameSavedData();
	
	//--------- INIT

	private static SaveData instance;
	public static SaveData Instance
	{
		get
		{
			if (instance == null) instance = new SaveData();
			return instance;
		}
	}

	//-------------------------------------------------------------------------------

	public void AddUserToPlayerList(PlayerData p, bool updateScores)
	{
		GSD.LastPlayerToPlay.name = p.name;
		GSD.LastPlayerToPlay.score = p.score;

		string temp_name = p.name;
		int temp_score = p.score;

		if (updateScores)
		{
			string PlayerName;
			int score;
			for (int i = 0; i < BowlingGlobals.MaxHiScorePlayers; i++)
			{
				// Inserts into a list kept in descending order by carrying each displaced entry
				// down to the next slot. With scores 90, 50, 30 and a new 60, slot 1 takes 60 and
				// carries 50; slot 2 takes 50 and the 30 drops off. A score equal to an existing
				// one lands below it, since the test is strict.
				if (GSD.Players[i].score < temp_score)
				{
					// Move This score Position Down and put new score in

					 PlayerName = GSD.Players[i].name;
					 score = GSD.Players[i].score;

					GSD.Players[i].score = temp_score;
					GSD.Players[i].name = temp_name;

					temp_name = PlayerName;
					temp_score = score;
				}
			}
		}

		SaveUserData();
	}

	public void InitUserData()
	{
		LoadUserData();
	}
	

	public void SaveUserData()
	{
		Debug.Log("SaveUserData ");
		var xmls = new XmlSerializer(typeof(GameSavedData));
		Debug.Log("SaveUserData1 " + xmls);

		MemoryStream memStream = new MemoryStream();
		Debug.Log("SaveUserData2 " + memStream);
		xmls.Serialize(memStream, GSD);
		byte[] rawData = memStream.ToArray();

		rawData = CompressionHelper.CompressBytes(rawData);
		Debug.Log("SaveUserData3 ");
		string AsString = System.Convert.ToBase64String(rawData);
		Debug.Log(AsString.Length);

		PlayerPrefs.SetString("UserData1", System.Convert.ToBase64String(rawData));
		PlayerPrefs.Save(); 
	}

	public void LoadUserData()
	{
		Debug.Log("LoadUserData ");
		string rawData = PlayerPrefs.GetString("UserData1");	// Get Save String

		Debug.Log("LoadUserData1 ");
		// When nothing is saved yet, the default data is written so the key exists next time.
		if (!string.IsNullOrEmpty(rawData))	// IF we got data
		{
			byte[] array = System.Convert.FromBase64String(rawData);

			Debug.Log("LoadUserData2 ");

			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(GameSavedData));

			Debug.Log("LoadUserData4 ");

			byte[] temparray = CompressionHelper.DecompressBytes(array);
			MemoryStream newstream = new MemoryStream(temparray);
			// A null resolver keeps the reader from fetching external resources named in the XML.
			XmlReaderSettings readerSettings = new XmlReaderSettings { XmlResolver = null };
			GSD = (GameSavedData)ser.Deserialize(XmlReader.Create(newstream, readerSettings));

			BowlingGlobals.CurPlayer.name = GSD.LastPlayerToPlay.name;
			BowlingGlobals.CurPlayer.score = GSD.LastPlayerToPlay.score;

		}
		else
		{
			SaveUserData();
		}
	}
}
