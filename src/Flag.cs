using UnityEngine;

// A flag that shows its party's flag material; party player shows the home party's. Set
// updateFlags (e.g. after choosing the home party) and every flag redraws that frame.
[System.Serializable]
public class Flag : MonoBehaviour
{
	public static bool updateFlags;
	public eParty party = eParty.player;
	bool drawn;

	public virtual void Update()
	{
		if (drawn && !updateFlags) return;
		drawn = true;
		GetComponent<Renderer>().material = Party.GetFlagMaterial(party == eParty.player ? Player.GetHomeParty() : party);
	}

	public virtual void LateUpdate()
	{
		updateFlags = false;
	}
}
