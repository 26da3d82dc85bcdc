/*
 * On F9, saves a PNG screenshot under the first numbered file name not yet present, and the
 * counter persists between presses.
 */
using System.IO;
using UnityEngine;

public class TakeScreenshot : MonoBehaviour 
{
	private int screenshotCount = 0;

	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown ("f9")) 
		{
			string filename;
			do 
			{
				screenshotCount++;
				filename = "screenshot" + screenshotCount + ".png";
			} 
			while (System.IO.File.Exists (filename));

			Application.CaptureScreenshot (filename);
		}
	}
}
