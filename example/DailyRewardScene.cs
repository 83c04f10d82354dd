// The example host doing Unity's part: the "DailyReward" scene that DailyReward.OnClickDailyReward loads.
using UnityEngine;
using static Scenes;

public static class DailyRewardScene
{
	public static void Build()
	{
		Cameras(out _);
		Common();
		GameObject a = Root("DailyReward");
		GameObject r = Child(a, "Reward", false);
		Add<DailyReward>(r).rewardInfoText = Text(r, "Info");
		GameObject paid = Child(a, "Paid", false);
		Add<DailyReward_Screen>(paid).rewardText = Text(paid, "Text");
		Button(paid, "Continue", paid, "OnClickContinue");
		GameObject shop = MenuScene.Shop(a, a).gameObject;
		shop.SetActive(true);
	}
}
