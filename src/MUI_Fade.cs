using UnityEngine;

/// <summary>
/// The full-screen fade: In clears it from black, Out darkens it, over the given seconds, with a
/// text (the loading hint) on it.
/// </summary>
[System.Serializable]
public class MUI_Fade : MonoBehaviour
{
	// The next loading hint number (tHint0 ... tHint30).
	public static int hint;
	// 0 clear, 1 black.
	public static float alpha;
	static float target;
	static float speed;
	static string text = string.Empty;
	static Font font;
	
	public Renderer overlay;
	public TextMesh textMesh;
	
	public static void In (float time)
	{
		alpha = 1;
		Fade (0, time);
	}
	
	public static void Out (float time)
	{
		Fade (1, time);
	}
	
	static void Fade (float to, float time)
	{
		target = to;
		speed = time > 0 ? 1 / time : 0;
		if (time <= 0)
			alpha = to;
	}
	
	public static void SetText (string t)
	{
		text = t;
	}
	
	public static void SetFont (Font f)
	{
		font = f;
	}
	
	public virtual void Update ()
	{
		alpha = Mathf.MoveTowards (alpha, target, speed * Time.deltaTime);
		if (overlay) {
			overlay.enabled = alpha > 0;
			overlay.material.color = new Color (0, 0, 0, alpha);
		}
		if (textMesh) {
			textMesh.text = alpha > 0 ? text : string.Empty;
			if (font)
				textMesh.font = font;
		}
	}
}
