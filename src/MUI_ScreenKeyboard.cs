using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An on-screen keyboard typing into its input line: its key buttons send OnKey with their
/// character, OnBackspace and OnEnter (which closes it). Subclasses use the chat hooks.
/// </summary>
[System.Serializable]
public class MUI_ScreenKeyboard : MonoBehaviour
{
	public MUI_InputText inputText;
	public GameObject[] keys;
	public bool errorMissingButtons = true;
	
	public virtual void Awake ()
	{
		if (!inputText)
			inputText = GetComponentInChildren<MUI_InputText> ();
		inputText.keyboard = this;
	}
	
	public virtual void Start ()
	{
		if (errorMissingButtons && (keys == null || keys.Length == 0))
			Debug.LogError ("MUI_ScreenKeyboard " + name + ": no key buttons");
	}
	
	public virtual void OnEnable ()
	{
	}
	
	public virtual void OnDisable ()
	{
		inputText.SetKeyboardInputActive (false);
	}
	
	public virtual void OnKey (string key)
	{
		inputText.AddText (key);
	}
	
	public virtual void OnBackspace ()
	{
		inputText.Backspace ();
	}
	
	public virtual void OnEnter ()
	{
		CloseKeyboard ();
	}
	
	public virtual void CloseKeyboard ()
	{
		gameObject.SetActive (false);
	}
	
	public static string TrimEndLineCharacters (string text)
	{
		return text.TrimEnd ('\n', '\r');
	}
	
	// Chat hooks, used by ChatScreenKeyboard.
	public virtual void OnSwitchInputOnlyChat ()
	{
	}
	
	public virtual void FillChatLines ()
	{
	}
	
	public virtual void OnReceivedMultiplayerChat ()
	{
	}
	
	public virtual void SendChat (string chatText)
	{
	}
	
	public virtual List<string> GetChatLines ()
	{
		return null;
	}
}
