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
	public GameObject map;
	public GameObject multiplayerFinishMissionWindow;
	
	static List<string> messages = new List<string> ();
	
	public virtual void Awake ()
	{
		instance = this;
	}
	
	// A scene's unanswered messages leave with it.
	public virtual void OnDestroy ()
	{
		messages.Clear ();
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
	
	// The game asks only for plain messages (no question, no target, in turn).
	public static void MessageBoxNoTranslate (string text, bool question, GameObject target, bool showFirst, bool replaceShown)
	{
		Debug.Log ("MessageBox: " + text);
		messages.Add (text);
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
			messageText.text = messages [0];
	}
	
	// The box's OK button.
	public virtual void OnMessageBoxOK ()
	{
		if (messages.Count == 0)
			return;
		messages.RemoveAt (0);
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
