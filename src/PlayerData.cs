/*
 * One player's name and score, defaulting to "Kick" and 0.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class PlayerData
{
	public int score;
	public string name = "Kick";

	public PlayerData()
	{
		score = 0;
		name = "Kick";
	}
}
