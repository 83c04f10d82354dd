using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mission screen's UI: message boxes (queued, one shown at a time), the map and the
/// multiplayer finish window.
/// </summary>
[System.Serializable]
public class Mission_UI : MonoBehaviour
{
	public static Mission_UI instance;
	public GameObject messageBox;
	public TextMesh messageText;
	// Shown instead of the OK button for a yes/no question.
	public GameObject questionButtons;
	public GameObject map;
	public GameObject multiplayerFinishMissionWindow;
	
	class Message
	{
		public string text;
		public bool question;
		public GameObject target;
	}
	static List<Message> messages = new List<Message> ();
	
	public virtual void Awake ()
	{
		instance = this;
	}
	
	// Messages that came while no box was in the scene show now.
	public virtual void Start ()
	{
		ShowFirst ();
	}
	
	/// <summary>
	/// text is a key (or text) that is translated.
	/// </summary>
	public static void MessageBox (string text, bool question, GameObject target)
	{
		MessageBoxNoTranslate (Trl.Get (text), question, target, false, false);
	}
	
	/// <summary>
	/// showFirst puts the message before the waiting ones; replaceShown drops the one on screen.
	/// </summary>
	public static void MessageBoxNoTranslate (string text, bool question, GameObject target, bool showFirst, bool replaceShown)
	{
		Debug.Log ("MessageBox: " + text);
		Message m = new Message ();
		m.text = text;
		m.question = question;
		m.target = target;
		if (replaceShown && messages.Count > 0)
			messages.RemoveAt (0);
		messages.Insert (showFirst || replaceShown ? 0 : messages.Count, m);
		if (instance)
			instance.ShowFirst ();
	}
	
	void ShowFirst ()
	{
		bool any = messages.Count > 0;
		if (messageBox)
			messageBox.SetActive (any);
		if (!any)
			return;
		if (messageText)
			messageText.text = messages [0].text;
		if (questionButtons)
			questionButtons.SetActive (messages [0].question);
	}
	
	// The box's buttons: OK / Yes and No. The target of a question gets OnMessageBoxResult(yes).
	public virtual void OnMessageBoxOK ()
	{
		CloseMessageBox (true);
	}
	
	public virtual void OnMessageBoxNo ()
	{
		CloseMessageBox (false);
	}
	
	void CloseMessageBox (bool yes)
	{
		if (messages.Count == 0)
			return;
		Message m = messages [0];
		messages.RemoveAt (0);
		if (m.question && m.target)
			m.target.SendMessage ("OnMessageBoxResult", yes, SendMessageOptions.DontRequireReceiver);
		ShowFirst ();
	}
	
	public static void EnableMap ()
	{
		if (instance && instance.map)
			instance.map.SetActive (true);
	}
	
	public static GameObject GetMultiplayerFinishMissionWindow ()
	{
		return instance ? instance.multiplayerFinishMissionWindow : null;
	}
}
