/*
 * Fills a reputation screen on enable: five faction rows get a rank label, a shader progress bar
 * and a pardon button, then smuggler and ferry rows show a surcharge percent. Parole spends 2000
 * gold to clear one faction and redraws.
 */
using UnityEngine;
using System;

[Serializable]
public class Reputation : MonoBehaviour
{
	public TextMesh[] text;
	public Renderer[] progress;
	public GameObject[] parole;

	/// <summary>
	/// Rank thresholds; a reputation must exceed one to reach that rank.
	/// </summary>
	[NonSerialized]
	public static float pirate = 0.01f;
	[NonSerialized]
	public static float smuggler = 0.2f;
	[NonSerialized]
	public static float sailor = 0.4f;
	[NonSerialized]
	public static float merchant = 0.75f;
	[NonSerialized]
	public static float nobleMerchant = 0.93f;

	public Reputation(){
	}

	public virtual void OnEnable(){
		PrintOverview();
	}

	public virtual void PrintOverview(){
		float reputation;
		eParty party;
		var i_ = 0;
		while (i_<5){
			var i = i_;
			// Rows 0 to 4 map to party values 1 to 5.
			party = (eParty)(i+1);
			text[i].text = Trl.Get("tReputation_"+party+"")+":  "+GetText(party);
			text[i].gameObject.SendMessage("TextChanged");
			reputation = Player.GetReputation(party);
                progress[i].material.SetFloat("_progress", reputation);
                // A pardon is offered only to factions rated below sailor while the player holds
                // its 2000 gold.
                parole[i].SetActive((reputation<sailor && Player.GetGold()>=2000));

                i_ = (i_+1);
		}

		reputation = Player.GetReputationSmuggler();
		// A price multiplier of 1.25 shows as 25; the cast truncates toward zero.
		int percent = (int)((Player.SmugglerPriceMul()-1)*100);
		text[5].text = Trl.GetFormat("tReputationSmugglers",""+percent+"");
		text[5].gameObject.SendMessage("TextChanged");
            progress[5].material.SetFloat("_progress", reputation);

            reputation = Player.GetReputationFerry();
		percent = (int)((Player.FerryPriceMul()-1)*100);
		text[6].text = Trl.GetFormat("tReputationFerry",""+percent+"");
		text[6].gameObject.SendMessage("TextChanged");
            progress[6].material.SetFloat("_progress", reputation);
            }

	/// <summary>
	/// Tests the highest threshold first, so 0.8 gives merchant while exactly 0.75 gives sailor.
	/// </summary>
	public static string GetText(eParty p){
		float reputation = Player.GetReputation(p);
		var label = string.Empty;
		if (reputation>nobleMerchant)
			label = label+Trl.Get("tReputationNobleMerchant");
		else  if (reputation>merchant)
			label = label+Trl.Get("tReputationMerchant");
		else  if (reputation>sailor)
			label = label+Trl.Get("tReputationSailor");
		else  if (reputation>smuggler)
			label = label+Trl.Get("tReputationSmuggler");
		else 
			label = label+Trl.Get("tReputationPirate");
		return label;
	}

	/// <summary>
	/// Takes a party value, deducts gold without checking the balance, then redraws so labels, bars
	/// and buttons reflect the cleared reputation.
	/// </summary>
	public virtual void Parole(int p){
		Player.AddGold(-2000);
		Player.ClearReputation((eParty)p);
		PrintOverview();
	}
}
