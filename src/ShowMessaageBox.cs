/*
 * Shows a message box once, after a delay, when the object starts.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShowMessaageBox : MonoBehaviour {

public string text = "text";
public int maxLevel = 3;
public float delay = 1;

public IEnumerator Start() 
{
	// A level equal to maxLevel still shows the message.
	if (Player.GetLevel() > maxLevel)
		yield break; 
	
	yield return new WaitForSeconds(delay);
	Mission_UI.MessageBox(text, false, null);
}

}
