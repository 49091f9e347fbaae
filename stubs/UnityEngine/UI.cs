// Stand-in for the Unity engine: a plain replacement that lets the game's scripts run outside Unity.
// UI components hold their values; nothing draws them.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
		public int fontSize;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = new Color( 1f, 1f, 1f );
	}

	public class Slider : MonoBehaviour
	{
		public float value;
		public float maxValue = 1f;
	}
}
