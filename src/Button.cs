/*
 * Colours the object's renderer green while it is gazed at and red otherwise, can move the object
 * back to the local position recorded in Start, and flips Cardboard's VR mode flag.
 */
using UnityEngine;


public class Button : MonoBehaviour {
    private Vector3 startingPosition;

    public void SetGazedAt(bool gazedAt) {
        GetComponent<Renderer>().material.color = gazedAt ? Color.green : Color.red;
    }

  public void Reset() {
    transform.localPosition = startingPosition;
  }

  public void ToggleVRMode() {
    Cardboard.SDK.VRModeEnabled = !Cardboard.SDK.VRModeEnabled;
  }

  // Use this for initialization
  void Start () {
    startingPosition = transform.localPosition;
    SetGazedAt(false);
  }
	
	// Update is called once per frame
	void Update () {
	}
}
