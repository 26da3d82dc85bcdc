using UnityEngine;

public class BowlingPin : MonoBehaviour {
	private Vector3 PinPositions; // Records where the pin originally is.
	private Vector3 Rotation; // Records the orginal rotation.
	private Vector3 MovementPinPositions; // temporary poisiton of pins when they are moved.
	private Vector3 MovementRotation; // temporary rotation of pins when they are moved.
	private bool pinActive = true;

	// Use this for initialization
	void Start () {
		// Local position is used so the start point stays tied to the parent, but rotation is kept
		// in world angles.
		PinPositions = gameObject.transform.localPosition; // Records where the pin original is.
		Rotation = gameObject.transform.eulerAngles; // Records the orginal rotation.
	} // End of Start()

	// Update is called once per frame
	void Update () {
	} // End of Update()

	public void ResetPin () {
		gameObject.SetActive(true);
		gameObject.transform.localPosition = PinPositions; // Resets the pins to their orginal position.
		gameObject.transform.eulerAngles = Rotation;

		// Resets the force on the pins so they don't move and bounce around as we move the pins to their new positions
		Vector3 pinReset = new Vector3 (0.0f, 0.0f, 0.0f);
		gameObject.transform.GetComponent<Rigidbody>().AddForce (pinReset);
		gameObject.transform.GetComponent<Rigidbody>().Sleep ();

		pinActive = true;
	} // End of ResetPin()

	public bool PinDown () {
		if (pinActive == true) {
			bool pinDown = false;

			// Counts as down once the x or z tilt leaves the 3-degree band on either side of
			// upright. Euler angles run 0 to 360, so a 2-degree lean the other way reads as 358.
			if ((gameObject.transform.eulerAngles.x > 3.0f && gameObject.transform.eulerAngles.x < 357.0f) || 
				(gameObject.transform.eulerAngles.z > 3.0f && gameObject.transform.eulerAngles.z < 357)) {
				pinDown = true;
				// Marks the pin as fallen, so later calls return false and it is reported only
				// once until ResetPin.
				pinActive = false;
			}
			return (pinDown);
		}
		else {
			return (false);
		} 
	} // End of PinDown()

	public bool CheckForPinMovement () {
		// Check angular velocity and velocity of the pin to see if it is moving.
		if (gameObject.transform.GetComponent<Rigidbody>().angularVelocity.magnitude > 0.0f || gameObject.transform.GetComponent<Rigidbody>().velocity.magnitude > 0.0f) {
			return (true); // The pin is still moving
 		}
		else {
			return (false); // The pin has stopped moving
		}
	} // End of CheckForPinMovement()

	/// <summary>
	/// The offset y is measured from the starting height, not the current one, so repeated calls
	/// with the same y never stack.
	/// </summary>
	public void MovePinUpDown (float y) {
		if (pinActive == true) {
			Vector3 d = gameObject.transform.localPosition;
			d.y = PinPositions.y + y;
			gameObject.transform.localPosition = d;
		}
	} // End of MovePinUpDown()

	/// <summary>
	/// With g false the pin is frozen in place, so it can be lifted without falling; with g true
	/// the constraints are cleared so it can fall again.
	/// </summary>
	public void PinGravOnOff(bool g) {
		// Only pins that are still standing have their gravity and constraints changed.
		if (pinActive) {
			if (g == true){
				gameObject.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			}
			else {
				gameObject.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			}
			gameObject.transform.GetComponent<Rigidbody>().useGravity = g;
			Vector3 pinReset = new Vector3 (0.0f, 0.0f, 0.0f); // Resets the force on the pins so they don't move and bounce around as we move the pins to their new positions
			gameObject.transform.GetComponent<Rigidbody>().AddForce (pinReset);
		}
	} // End of PinGravOnOff()

	void OnCollisionEnter (Collision collision) {
		// The shared flag lets only the first pin collision play the sound until something clears
		// it.
		if (BowlingGlobals.PinAudioPlayed == false) {
			if (collision.relativeVelocity.magnitude > 2f) {
				GetComponent<AudioSource> ().Play ();
			} else {
				GetComponent<AudioSource> ().Play ();
				}
			BowlingGlobals.PinAudioPlayed = true;
			}
	} // End of OnCollisionEnter()
} // End of BowlingPin class
