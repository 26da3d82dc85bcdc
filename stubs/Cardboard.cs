// Stand-in for Google's Cardboard SDK: the one Cardboard instance with the viewer's input. The
// host sets Triggered or Tilted for the one frame in which the trigger was pulled or the viewer
// tilted.
public class Cardboard
{
	public static Cardboard SDK = new Cardboard();

	public bool Triggered;
	public bool Tilted;
	public bool VRModeEnabled = true;
}
