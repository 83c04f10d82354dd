// Stand-in for the Unity engine (UnityEngine): TextMesh and Font (plain holders of their values).
namespace UnityEngine
{
	public class Font : Object { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public int fontSize;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
	}
}
