/*
 * Builds random names from a text resource split into '@' sections, each holding one list of
 * names. Each section's header line can also carry patterns that combine lists. SetNamesFromText
 * fills the static lists and patterns. Get picks a pattern and joins one random entry from each
 * list it indexes, separated by spaces, and it loads the resource through Init on first use.
 */
using UnityEngine;

[System.Serializable]
public class NamesList
{
	public string[] names;
	
	public void Init (string text)
	{
		string[] lines = text.Split("\n" [0]);		
		names = new string[lines.Length - 3];
		
		char[] trimCharacters = new char[]{ " " [0], "\r" [0] };
		
		for (int i = 0; i < names.Length; i++)
			names [i] = lines [i + 1].TrimEnd(trimCharacters);
	}
	
	public string Get ()
	{
		return names [Random.Range( 0 , names.Length )];
	}
}

[System.Serializable]
public class NameStructure
{
	public int[] index;
	
	/// <summary>
	/// Parses a pattern such as "0+2" into list indices [0, 2]; int.Parse throws on any non-numeric
	/// part.
	/// </summary>
	public void Init (string text)
	{
		string[] kinds = text.Split("+" [0]);		
		index = new int[kinds.Length];
		
		for (int i = 0; i < index.Length; i++)
			index [i] = int.Parse (kinds [i]);
	}
}

[System.Serializable]
public class NameGenerator : MonoBehaviour {

	private static NamesList[] names;
	private static NameStructure[] patterns;
	private static bool initialized = false;


	public static string Get ()
	{
		if (!initialized) Init();
		
		// Example: pattern [0, 2] gives a random entry from list 0, a space, then a random entry
		// from list 2.
		int n= Random.Range( 0 , patterns.Length );
		string shipName= string.Empty;
		NameStructure pattern= patterns[ n ];
		
		for( int i=0 ; i < pattern.index.Length ; i ++ ){
			shipName+= names[pattern.index[i]].Get();
			if( i < pattern.index.Length -1 )shipName+= " ";
		}
		
		return shipName;
	}

	/// <summary>
	/// Runs once even if loading fails, leaving names and patterns null.
	/// </summary>
	public static void Init ()
	{
		if (initialized) return;
		initialized = true;

		string text = string.Empty;

		string file = "Localization/ShipNames";
		TextAsset asset = (TextAsset) Resources.Load( file , typeof( TextAsset ) );

		if( !asset )
		{
			Debug.Log ( "Error cant load file :"+file );
		}else{
			text= asset.text;
			SetNamesFromText (text);
		}
	}
	
	public static void SetNamesFromText (string text)
	{
		// Text before the first '@' is ignored, so section i + 1 becomes list i.
		string[] parts = text.Split("@" [0]);		
		names = new NamesList[parts.Length - 1];
		
		for (int i = 0; i < names.Length; i++)
		{
			names [i] = new NamesList ();
			names [i].Init (parts [i + 1]);
		}
		
		int count = 0;
		NameStructure[] all = new NameStructure[512];

		for (int i = 1; i < parts.Length; i++)
		{
			string[] lines = parts [i].Split("\n" [0]);		
			
			char[] trimCharacters = new char[]{ " " [0], "\r" [0] };
			
			lines[0]= lines[0].TrimEnd( trimCharacters );
			
			// Header words after the first are patterns, pooled across all sections into a
			// 512-slot buffer. Their indices may point at any list.
			string[] bits = lines [0].Split(" " [0]);
			if (bits.Length > 1)
			{
				for (int j=1 ; j < bits.Length ; j++ )
				{
					all [count] = new NameStructure ();
					all [count].Init (bits [j]);
					count ++;
				}
			}
		}
		
		patterns = new NameStructure[count];
		for (int i = 0; i < count; i++)
			patterns [i] = all [i];
	}

}
