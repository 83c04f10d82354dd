using UnityEngine;

// The sea mission's shared rules.
[System.Serializable]
public class Mission
{
	// The sail colour of a party's ships: each nation its own, pirates dark, others plain.
	public static Color GetMilitaryColor(eParty p)
	{
		switch (p)
		{
			case eParty.british: return new Color(0.85f, 0.3f, 0.25f, 1);
			case eParty.spain: return new Color(0.95f, 0.85f, 0.4f, 1);
			case eParty.french: return new Color(0.45f, 0.55f, 0.9f, 1);
			case eParty.denmark: return new Color(0.95f, 0.95f, 0.95f, 1);
			case eParty.netherland: return new Color(0.95f, 0.6f, 0.25f, 1);
		}
		return Party.IsPirate(p) ? new Color(0.25f, 0.25f, 0.25f, 1) : new Color(0.9f, 0.88f, 0.8f, 1);
	}
}
