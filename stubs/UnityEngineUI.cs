// Stand-in for Unity's UI components that the game's scripts call: a text, a slider's value and
// an image's colour. Nothing is drawn; example/ prints them.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Slider : Component
	{
		public float normalizedValue;
	}

	public class Image : Component
	{
		public Color color;

		public Transform rectTransform
		{
			get { return transform; }
		}
	}
}
