/*
 * Plays the pin-sweep animations on the Venue animator and carries the pins while the sweeper
 * holds them. LiftSweep turns pin gravity off and sets pinsGrabed, after which each Update copies
 * the PinHolder's local height onto every pin. FinalSweep clears the flag and turns gravity back
 * on. StartSweep stores a callback that ResetIdle invokes once the animator is set back to Idle.
 */
using UnityEngine;

public class PinSweep : MonoBehaviour
{
	public delegate void MyFunc();
	MyFunc callback;	// Pointer to function

	//------------------------------------------------------------------------------------------

	public GameObject Venue;
	public GameObject PinHolder;
	public GameObject SweepCol;
	public GameObject Sweeper;

	//------------------------------------------------------------------------------------------	

		bool pinsGrabed;

	void Awake()
	{
		BowlingGlobals.PinSweepScript = gameObject.GetComponent<PinSweep>();
	}
	
	// Use this for initialization
	void Start()
	{

	}

	/// <summary>
	/// Height of PinHolder in the previous frame; it starts at 0.
	/// </summary>
	float lasty;

	// Update is called once per frame
	void Update()
	{
		if (pinsGrabed)
		{
			GrabPins();
		}
	}

	//----------------------------------------------------------------------

	public void StartSweep(MyFunc cb)
	{
		callback = cb; // save pointer to function to use when finished

		Venue.transform.GetComponent<Animator>().Play("PinSweep");
	}

	
	public void LiftSweep()
	{
		pinsGrabed = true;
		StartPinsGrab();
		
		Venue.transform.GetComponent<Animator>().Play("LiftSweep");
	}

	public void ResetSweep()
	{
		Venue.transform.GetComponent<Animator>().Play("ResetSweep");
	}

	public void FinalSweep()
	{
		Venue.transform.GetComponent<Animator>().Play("FinalSweepReset");
		pinsGrabed = false;
		EndPinsGrab();
		
	}

	public void ResetIdle()
	{
		Venue.transform.GetComponent<Animator>().Play("Idle");
		// With no earlier StartSweep, callback is null and the reset notifies no one.
		if (callback != null)
		{
			callback(); // call pointer function
		}
	}
	//-----------------------------------------------------------------------

	void GrabPins()
	{
		float y = PinHolder.transform.localPosition.y;

		// Pins are moved only in frames where the holder's height changed, so a still holder costs
		// no per-pin calls.
		if (y != lasty)
		{
			for (int i = 0; i < BowlingGlobals.BowlingMainScript.Pins.Length; i++)
			{
				BowlingPin p = BowlingGlobals.BowlingMainScript.Pins[i].transform.GetComponent<BowlingPin>();

				p.MovePinUpDown(y);
			}
		}

		lasty = y;
	}

	void StartPinsGrab()
	{
		for (int i = 0; i < BowlingGlobals.BowlingMainScript.Pins.Length; i++)
		{
			BowlingPin p = BowlingGlobals.BowlingMainScript.Pins[i].transform.GetComponent<BowlingPin>();

			p.PinGravOnOff(false);
		}
	}

	void EndPinsGrab()
	{
		for (int i = 0; i < BowlingGlobals.BowlingMainScript.Pins.Length; i++)
		{
			BowlingPin p = BowlingGlobals.BowlingMainScript.Pins[i].transform.GetComponent<BowlingPin>();

			p.PinGravOnOff(true);
		}
	}
}
