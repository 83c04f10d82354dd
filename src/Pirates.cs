/*
 * Fills seven pirate rows, each with a translated name and either the pirate's base or a dead
 * mark, and shifts each row's flag texture by a state chosen while the text is built. GetText
 * resets the shared state field and GetPirateLocation may raise it, so the flag offset must be set
 * after GetText for the same row.
 */
using UnityEngine;

[System.Serializable]
public class Pirates : MonoBehaviour
{
	public TextMesh[] text;
	public Renderer[] flag;
	int state = 0;

	[System.NonSerialized] public static float pirate = 0.01f;
	[System.NonSerialized] public static float smuggler = 0.20f;
	[System.NonSerialized] public static float sailor = 0.4f;
	[System.NonSerialized] public static float merchant = 0.75f;
	[System.NonSerialized] public static float nobleMerchant = 0.93f;

	public virtual void OnEnable() { PrintOverview(); }
	public virtual void PrintOverview()
	{
		for (int i = 0; i < 7; i++)
		{
			text[i].text = GetText(i);
			// State 0 to 3 times 0.25 picks one of four horizontal offsets; 3 marks a dead pirate.
			flag[i].material.SetTextureOffset("_AlphaTex", new Vector2(state * 0.25f, -0.01f));
		}
	}

	public virtual string GetText(int i)
	{
		string line = Trl.Get("tName_pirate" + (i+1).ToString()) + " - ";
		
		state = 0;
		if (Party.IsPirateAlive(eParty.pirate1 + i))
		{
			line += Trl.Get("tOperatesFrom") + ": " + Map.GetLocationName(GetPirateLocation(i));
		}
		else
		{
			line += Trl.Get("tDead");
			state = 3;
		}
		
		return line;				
	}

	public virtual int GetPirateLocation(int i)
	{
		// Some pirates move once Player.maxBaseArea passes thresholds; e.g. index 3 at maxBaseArea
		// 8 returns location 10 with state 2.
		if (i == 2)                   { if (Player.maxBaseArea >= 2)  {state = 1; return 5;} else return 2;}
		else if (i == 3)              { if (Player.maxBaseArea >= 8)  {state = 2; return 10;} else if (Player.maxBaseArea >= 3)  {state = 1; return 8;} else return 3;}
		else if (i == 4)              { if (Player.maxBaseArea >= 4)  {state = 1; return 6;} else return 4; }
		else if (i == 5)              { if (Player.maxBaseArea >= 7)  {state = 1; return 9;} else return 7; }
		else if (i == 6)              return 11;
		
		return i;
	}
}
