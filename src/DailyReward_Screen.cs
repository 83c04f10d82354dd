using System;
using UnityEngine;

/// <summary>
/// The "DailyReward" scene's script: pays what DailyReward holds pending (the reward that the menu's button
/// claimed), shows it and goes back to the menu.
/// </summary>
[Serializable]
public class DailyReward_Screen : MonoBehaviour
{
	public TextMesh rewardText;

	public virtual void Start()
	{
		// Pending totals are saved until paid, so a reward is paid once even if the game stopped in between.
		DailyReward.Load();
		int gold = DailyReward.rewardGold;
		Player.AddGold(gold);
		Player.AddSkillPoints(DailyReward.rewardSkillPoint);
		Player.special.AddRepairKit(DailyReward.rewardRepairKit);
		Player.Save();
		DailyReward.Clear();
		rewardText.text = Trl.GetFormat("tName_sku_pirates_daily_reward", gold.ToString());
	}

	public virtual void OnClickContinue()
	{
		LoadingLevel.LoadLevel(LoadingLevel.levelMainMenu, false);
	}
}
