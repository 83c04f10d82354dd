/*
 * Sets the player's home party from an integer cast to eParty and raises Flag.updateFlags so the
 * flags refresh.
 */
using UnityEngine;

[System.Serializable]
public class ChooseParty : MonoBehaviour {

	public virtual void SetParty (int p)
	{
		Player.SetHomeParty((eParty)p);
        Flag.updateFlags = true;
	}
}
