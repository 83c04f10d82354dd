/*
 * Decides whether a daily gold reward can be claimed and keeps the claim times in ObscuredPrefs.
 * It keeps pending reward amounts in PlayerPrefs keys DR1–DR3. InitializeDailyReward computes
 * static state once, and every public check goes through it. Start clears the guard so each new
 * scene works the state out again. A claim stores the time that was computed, adds the day's gold
 * to the saved pending gold, and loads the reward scene.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class DailyReward : MonoBehaviour
{
	[NonSerialized]
	protected static bool dailyRewardInitialized = false;
	
	[NonSerialized]
	protected static bool haveDailyReward = false;

	[NonSerialized]
	protected static DateTime minAllowedDate;

	[NonSerialized]
	protected static bool firstCheckDateNotShow = false;

	[NonSerialized]
	public static int rewardSkillPoint = 0;

	[NonSerialized]
	public static int rewardRepairKit = 0;

	[NonSerialized]
	public static int rewardGold = 0;

	[NonSerialized]
	public static int dailyRewardBonusDays = 0;

	[NonSerialized]
	public static int dailyReward1dayGold;

	/// <summary>
	/// Holds the stored claim time, or the current time once a reward is due, so that a claim saves
	/// the moment it was found available.
	/// </summary>
	[NonSerialized]
	protected static string dailyRewardPrev = string.Empty;

	public TextMesh rewardInfoText;

	public static void InitializeDailyReward()
	{
		if (dailyRewardInitialized) return; dailyRewardInitialized = true;
		firstCheckDateNotShow = false;
		dailyReward1dayGold = GameConfig.GetConfigValueAsInt("DailyRewardGold");
		
		DateTime now = DateTime.Now;

		string firstCheckDate = GetFirstCheckDate();
		// On the very first check, or later that same calendar day, no reward is offered and the
		// countdown text is hidden.
		if (firstCheckDate.Length == 0)
		{
			firstCheckDateNotShow = true;
			SetFirstCheckDate(now.ToString("s"));
		}
		else
		{
			DateTime first = DateTime.Parse(firstCheckDate);

			if ((now - first).Days <= 0 && first.Day == now.Day) //Check if first check was on this day
			{
				firstCheckDateNotShow = true;
			}
			else
			{
				DateTime prev = default(DateTime);

				dailyRewardPrev = GetDailyRewardPrev();
				if (dailyRewardPrev.Length > 0) prev = DateTime.Parse(dailyRewardPrev);
					else prev = now.AddDays(-1);

				DateTime prevMidnight = new DateTime(prev.Year, prev.Month, prev.Day, 0,0,0,0);
				minAllowedDate = prev;
				if ((now - prev).Hours >= 24)
				{
					minAllowedDate = now;
				}
				else
				if (now.DayOfWeek == DayOfWeek.Sunday || now.DayOfWeek == DayOfWeek.Saturday)
				{
					if (prev.Hour < 11) minAllowedDate = prevMidnight.AddHours(16);
					else
					if (prev.Hour < 16) minAllowedDate = prevMidnight.AddHours(23);
					else
					minAllowedDate = prevMidnight.AddHours(30);
				}
				else
				{
					// On weekdays a claim at 09:30 unlocks at 20:00 that day, and a claim at 14:00
					// unlocks at 07:00 the next day.
					if (prev.Hour < 11) minAllowedDate = prevMidnight.AddHours(20);
					else
					minAllowedDate = prevMidnight.AddHours(31);
				}

				if (now > minAllowedDate)
				{
					haveDailyReward = true;
					dailyRewardPrev = now.ToString("s");
				}
				else haveDailyReward = false;
			}
		}
	}

	public static bool HaveDailyReward()
	{
		InitializeDailyReward();
		return haveDailyReward;
	}
	
	public static void SetDailyRewardCurrent()
	{
		if (!HaveDailyReward()) return;
			
		haveDailyReward = false;
		// Persists the time saved when the reward was found due, not the moment of the claim.
		SetDailyRewardPrev(dailyRewardPrev);
	}
	
	private static string GetDailyRewardPrev()
	{
		return ObscuredPrefs.HasKey("DailyReward_Prev") ? ObscuredPrefs.GetString("DailyReward_Prev") : string.Empty;
	}
	
	private static void SetDailyRewardPrev(string val)
	{
		ObscuredPrefs.SetString("DailyReward_Prev", val);
	}

	private static string GetFirstCheckDate()
	{
		return ObscuredPrefs.HasKey("DailyReward_FirstTime") ? ObscuredPrefs.GetString("DailyReward_FirstTime") : string.Empty;
	}

	private static void SetFirstCheckDate(string val)
	{
		ObscuredPrefs.SetString("DailyReward_FirstTime", val);
	}

	/// <summary>
	/// Always false, so no bonus-day path is active.
	/// </summary>
	public static bool HaveDailyRewardBonus()
	{
		return false;
	}

	public static int GetDailyRewardValue()
	{
		return dailyReward1dayGold;
	}

	// The reward's gold, claimed as OnClickDailyReward claims it; 0 when there is none to take.
	public static int ConsumeDailyReward()
	{
		if (!HaveDailyReward()) return 0;
		int gold = GetDailyRewardValue();
		SetDailyRewardCurrent();
		return gold;
	}
	
	public virtual void Start () {
		dailyRewardInitialized = false;
		InitializeDailyReward();

		// The first else belongs to HaveDailyReward and the second to the outer test. So with no
		// text mesh, or on the first day, the object hides only when no reward is due.
		if (rewardInfoText != null && !firstCheckDateNotShow)
			if (HaveDailyReward())
			{
				rewardInfoText.text = Trl.Get("tMMDailyReward");
			}
			else
			{
				// For 3h 5m left, this shows "3" and "05", with the minutes padded to two digits.
				TimeSpan ts = minAllowedDate - DateTime.Now;

				rewardInfoText.text = Trl.GetFormat("tDailyRewardTimeLeftFormat", ts.Hours.ToString(), ts.Minutes >= 10 ? ts.Minutes.ToString() : "0" + ts.Minutes.ToString());
			}
		else
		if (!HaveDailyReward()) gameObject.SetActive(false);
	}

	public virtual void OnClickDailyReward()
	{
		if (!HaveDailyReward()) return;
		
		GameAnalytics.LogAnalyticsEvent("DailyReward", "Taken", "Taken", 1L);
		SetDailyRewardCurrent();
		// The day's reward waits, saved with the claim, until the reward scene pays it.
		Load();
		rewardGold += GetDailyRewardValue();
		Save();
		LoadingLevel.LoadLevel("DailyReward", false);
	}
	
///---------------------------------------
/// Save and Load 
///---------------------------------------

	public static void Save()
	{
		PlayerPrefs.SetInt("DR1", rewardGold);
		PlayerPrefs.SetInt("DR2", rewardSkillPoint);
		PlayerPrefs.SetInt("DR3", rewardRepairKit);
		
		PlayerPrefs.Save();

	}

	public static void Load()
	{
		rewardGold = 		PlayerPrefs.GetInt("DR1");
		rewardSkillPoint = 	PlayerPrefs.GetInt("DR2");
		rewardRepairKit = 	PlayerPrefs.GetInt("DR3");
	}


	
	/// <summary>
	/// Zeroes the pending amounts and removes their saved keys, presumably once the reward scene
	/// has paid them.
	/// </summary>
	public static void Clear()
	{
		rewardRepairKit = 0;
		rewardSkillPoint = 0;
		rewardGold = 0;

		PlayerPrefs.DeleteKey("DR1");
		PlayerPrefs.DeleteKey("DR2");
		PlayerPrefs.DeleteKey("DR3");
		
		PlayerPrefs.Save();
	
	}
		
}
