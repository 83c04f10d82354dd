/*
 * Replaces a TextMesh's text with Localization.Get of a cached key, then sends TextChanged to the
 * object; a missing receiver does not cause an error.
 */
using UnityEngine;

public class LocalizedText : MonoBehaviour
{	
	string oryginalText = string.Empty;
	
	void Start ()
	{
		Translate ();	
	}
	
	public void Translate ()
	{
		TextMesh textMesh = (TextMesh)GetComponent (typeof(TextMesh));
		if (!textMesh)
			return;
		
		// The first text seen becomes the key, so calling Translate again looks up that key and
		// not the already translated text.
		if (oryginalText == string.Empty)
			oryginalText = textMesh.text;
		
		textMesh.text = Localization.Get (oryginalText);
	
		textMesh.gameObject.SendMessage ("TextChanged", SendMessageOptions.DontRequireReceiver);
	}
	
	public void TranslateFromStart ()
	{
		TextMesh textMesh = (TextMesh)GetComponent (typeof(TextMesh));
		// Takes the mesh's current text as the new key before translating.
		oryginalText = textMesh.text;
		Translate ();
	}
}
