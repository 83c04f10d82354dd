using UnityEngine;

/// <summary>
/// A text input line shown in its TextMesh: typed by its screen keyboard's keys or, while keyboard
/// input is active, by the keyboard (Input.inputString); Enter goes to the keyboard's OnEnter.
/// </summary>
[System.Serializable]
public class MUI_InputText : MonoBehaviour
{
	public TextMesh textMesh;
	public int maxLength = 100;
	public string text = string.Empty;
	public int cursor;
	[System.NonSerialized]
	public MUI_ScreenKeyboard keyboard;
	bool keyboardInput;
	
	public virtual void SetText (string t, int cursorPos)
	{
		text = t.Length > maxLength ? t.Substring (0, maxLength) : t;
		cursor = Mathf.Clamp (cursorPos, 0, text.Length);
		if (textMesh)
			textMesh.text = text;
	}
	
	public virtual void AddText (string t)
	{
		SetText (text.Substring (0, cursor) + t + text.Substring (cursor), cursor + t.Length);
	}
	
	public virtual void Backspace ()
	{
		if (cursor > 0)
			SetText (text.Remove (cursor - 1, 1), cursor - 1);
	}
	
	// Would let a tap on the line open the device's own keyboard; no tap reaches an input line here.
	public virtual void SetAllowInputInScreenKeyboard ()
	{
	}
	
	public virtual void SetKeyboardInputActive (bool on)
	{
		keyboardInput = on;
	}
	
	public virtual void Update ()
	{
		if (!keyboardInput)
			return;
		foreach (char c in Input.inputString) {
			if (c == '\b')
				Backspace ();
			else if (c == '\n' || c == '\r') {
				if (keyboard)
					keyboard.OnEnter ();
			} else
				AddText (c.ToString ());
		}
	}
}
