/*
 * Shows and edits the current player's four-character name in BowlingGlobals.CurPlayer.name, one
 * Text per character. Each step method changes one character's byte code, stores the name back and
 * redraws through DisplayName.
 */
using System.Text;
using System.Xml.Serialization;

using UnityEngine;
using UnityEngine.UI;

public class InputName : MonoBehaviour
{
	public UnityEngine.UI.Text[] letters = new UnityEngine.UI.Text[4];



	public void DisplayName()
	{
		byte[] nameBytes, letter;
		// Only the first four bytes are read, so the name must encode to at least four UTF-8
		// bytes.
		nameBytes = System.Text.Encoding.UTF8.GetBytes(BowlingGlobals.CurPlayer.name);
		letter = new byte[1];

		letter[0] = nameBytes[0];
		letters[0].text = System.Text.Encoding.UTF8.GetString(letter);

		letter[0] = nameBytes[1];
		letters[1].text = System.Text.Encoding.UTF8.GetString(letter);

		letter[0] = nameBytes[2];
		letters[2].text = System.Text.Encoding.UTF8.GetString(letter);

		letter[0] = nameBytes[3];
		letters[3].text = System.Text.Encoding.UTF8.GetString(letter);

		BowlingGlobals.CurPlayer.name = System.Text.Encoding.UTF8.GetString(nameBytes);
	}

	public void LatterUp(int index)
	{
		byte[] name = System.Text.Encoding.UTF8.GetBytes(BowlingGlobals.CurPlayer.name);
		
		name[index]--;
		// Steps through printable ASCII 32 to 126 with wrap-around: a space (32) becomes 31 and
		// wraps to '~' (126).
		if (name[index] < 32)
		{
			name[index] = 126;
		}

		BowlingGlobals.CurPlayer.name = System.Text.Encoding.UTF8.GetString(name);

		DisplayName();
	}

	public void LatterDown(int index)
	{
		byte[] name = System.Text.Encoding.UTF8.GetBytes(BowlingGlobals.CurPlayer.name);

		name[index]++;
		// Wraps the other way: '~' (126) becomes 127 and wraps to a space (32).
		if (name[index] > 126)
		{
			name[index] = 32;
		}

		BowlingGlobals.CurPlayer.name = System.Text.Encoding.UTF8.GetString(name);

		DisplayName();
	}
	
	// Use this for initialization
	void Start()
	{
		BowlingGlobals.InputNameScript = gameObject.GetComponent<InputName>();
		DisplayName();
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
}
