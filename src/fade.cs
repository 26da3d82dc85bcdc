using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class fade : MonoBehaviour
{
		public delegate void MyFunc();
	MyFunc callback;	// Pointer to function


	float fadeDuration = 10.0f;
	public Image FadeImg;

	float fadeTimePassed = 0;

	void Awake()
	{
		// The scale is set in screen pixels so the image covers the whole screen.
		FadeImg.rectTransform.localScale = new Vector2(Screen.width, Screen.height);
		BowlingGlobals.FadeScript = gameObject.GetComponent<fade>();
	}

	public void StartFade(bool In, float TimeForFade, MyFunc cb)
	{
		// The lerp factor is elapsed over this, reaching 1 after TimeForFade seconds.
		fadeDuration = TimeForFade;
		// A fade still running is stopped, so that only the newest one moves the colour and calls back.
		StopAllCoroutines();
		
		callback = cb; // save pointer to function to use when finished.
		// Resets the elapsed time so that each fade starts from zero.
		fadeTimePassed = 0;

		if (In)
		{
			StartCoroutine(FadeToClear());
		}
		else
		{
			StartCoroutine(FadeToBlack());
		}
	}

	IEnumerator FadeToClear()
	{
		// Lerping from the current colour speeds up the approach. The loop stops at 0.05 and then
		// snaps to exact clear.
		while (FadeImg.color.a > 0.05f) 
		{
			fadeTimePassed += Time.deltaTime;
			FadeImg.color = Color.Lerp(FadeImg.color, Color.clear, fadeTimePassed / fadeDuration);

			yield return null;
		}
		
		FadeImg.color = Color.clear;
		if (callback != null)
		{
			callback(); // call pointer function
			
		}
	}

	IEnumerator FadeToBlack()
	{
		// Stops at 0.95 and then snaps to exact black before the callback.
		while (FadeImg.color.a < 0.95f) 
		{
			fadeTimePassed += Time.deltaTime;
			FadeImg.color = Color.Lerp(FadeImg.color, Color.black, fadeTimePassed / fadeDuration);

			yield return null;
		}
		 
		FadeImg.color = Color.black;
		if (callback != null)
		{
			callback(); // call pointer function

		}
	}

}
