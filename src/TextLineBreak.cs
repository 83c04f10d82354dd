using UnityEngine;

/// <summary>
/// Breaks its TextMesh's text at the spaces into lines no wider than width (as the renderer
/// measures the text) when the text changed; the text's own line breaks stay.
/// </summary>
[System.Serializable]
public class TextLineBreak : MonoBehaviour
{
	public float width;
	
	public virtual void TextChanged ()
	{
		TextMesh textMesh = GetComponent<TextMesh> ();
		string[] lines = textMesh.text.Split ('\n');
		string text = string.Empty;
		for (int i = 0; i < lines.Length; i++)
		{
			string[] words = lines [i].Split (' ');
			string line = string.Empty;
			for (int j = 0; j < words.Length; j++)
			{
				textMesh.text = j > 0 ? line + " " + words [j] : words [j];
				// A word wider than the width keeps a line of its own.
				if (line.Length > 0 && renderer.bounds.size.x > width)
				{
					text += line + "\n";
					textMesh.text = words [j];
				}
				line = textMesh.text;
			}
			text += i < lines.Length - 1 ? line + "\n" : line;
		}
		textMesh.text = text;
	}
	
	public virtual void BreakNow ()
	{
		TextChanged ();
	}
}
