using UnityEngine;

// A flag that shows its party's flag material: a ship's flag its ship's party (the white flag once
// struck), a town's flag its location's party; party player shows the home party's. It redraws when
// that party changes, and every flag redraws the frame updateFlags is set (e.g. after choosing the
// home party).
[System.Serializable]
public class Flag : MonoBehaviour
{
	public static bool updateFlags;
	public eParty party = eParty.player;
	bool drawn;

	public virtual void Update()
	{
		Ship s = GetComponentInParent<Ship>();
		Location l = s ? null : Map.GetLocation(Player.area);
		eParty p = s ? s.party : l ? l.party : party;
		if (drawn && !updateFlags && p == party) return;
		drawn = true;
		party = p;
		GetComponent<Renderer>().material = Party.GetFlagMaterial(party == eParty.player ? Player.GetHomeParty() : party);
	}

	public virtual void LateUpdate()
	{
		updateFlags = false;
	}
}
