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
		TextMesh m = (TextMesh)GetComponent (typeof(TextMesh));
		if (!m)
			return;
		
		// The first text seen is kept as the key, so translating again never uses translated text
		// as the key.
		if (oryginalText == string.Empty)
			oryginalText = m.text;
		
		m.text = Localization.Get (oryginalText);
	
		m.gameObject.SendMessage ("TextChanged", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Takes the current text as the new key before translating.
	/// </summary>
	public void TranslateFromStart ()
	{
		TextMesh m = (TextMesh)GetComponent (typeof(TextMesh));
		oryginalText = m.text;
		Translate ();
	}
}
