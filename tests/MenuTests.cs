using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Translation, ship names, the daily reward, settings and time, developer tools.
public class MenuTests
{
	// Localization keeps its language for the whole app run: a test that needs a new app run clears it.
	static void NewAppRunLanguage()
	{
		foreach (string f in new[] { "current", "initialized", "data" })
		{
			FieldInfo fi = typeof(Localization).GetField(f, BindingFlags.Static | BindingFlags.NonPublic);
			fi.SetValue(null, fi.FieldType == typeof(string) ? "" : fi.FieldType == typeof(bool) ? (object)false : null);
		}
		Localization.updatedCHangedSystemLanguageID = false;
	}

	static void WithLanguage(string lang, Action a)
	{
		string old = Environment.GetEnvironmentVariable("LANG");
		Environment.SetEnvironmentVariable("LANG", lang);
		try { a(); }
		finally
		{
			Environment.SetEnvironmentVariable("LANG", old);
			PlayerPrefs.DeleteAll();
			NewAppRunLanguage();
		}
	}

	static Dictionary<string, string> LangFile(string code)
	{
		return File.ReadAllLines(Path.Combine(EngineHost.ResourcesPath, "Localization", "Lang_" + code + ".txt"))
			.Where(l => l.IndexOf('=') > 0 && !l.StartsWith(" ") && !l.StartsWith("\t"))
			.GroupBy(l => l.Substring(0, l.IndexOf('=')).Trim()).ToDictionary(g => g.Key, g => g.First().Substring(g.First().IndexOf('=') + 1));
	}

	[Fact]
	public void GermanSystemLanguageTranslatesFallsBackToEnglishAndSwitches()
	{
		WithLanguage("de_DE.UTF-8", () =>
		{
			NewAppRunLanguage();
			TestGame.New(Scenes.Menu);
			// The menu's shop button label (a LocalizedText) in German, the choice saved.
			Assert.Contains("Laden", TestGame.Texts());
			Assert.Equal("GE", PlayerPrefs.GetString("Language"));
			string enOnly = LangFile("EN").Keys.First(k => !LangFile("GE").ContainsKey(k));
			Assert.Equal(LangFile("EN")[enOnly], Trl.Get(enOnly));
			Assert.Equal("tNoSuchKey", Trl.Get("tNoSuchKey"));
			Assert.Equal("Nächste Belohnung in 3:05", Trl.GetFormat("tDailyRewardTimeLeftFormat", "3", "05"));

			// The next language after the last (GE) is the first (EN): the label is translated again.
			TestGame.Steps("TestingHelper.LoadNextLanguage");
			Assert.Equal("EN", Localization.GetLanguage());
			Assert.Contains("Shop", TestGame.Texts().Split('\n'));
			Localization.SetLanguage("GE");
			Assert.Equal("Laden", Trl.Get("tShop"));

			// ForceLanguage stores English as the player's choice: the next app run is English on a German system.
			TestGame.Steps("ForceLanguage.Force");
			Player.Save();
			NewAppRunLanguage();
			Game.Start(Scenes.Menu, false);
			Assert.Contains("Shop", TestGame.Texts().Split('\n'));
		});
	}

	// A name is one entry of a names list, or an entry followed by a space and another such name.
	static bool IsBuiltFrom(string name, HashSet<string> entries)
	{
		return entries.Contains(name) || entries.Any(e => name.StartsWith(e + " ") && IsBuiltFrom(name.Substring(e.Length + 1), entries));
	}

	[Fact]
	public void ShipNamesAreBuiltFromTheNameLists()
	{
		TestGame.New(Scenes.Menu);
		string text = ((TextAsset)Resources.Load("Localization/ShipNames", typeof(TextAsset))).text;
		HashSet<string> entries = new HashSet<string>(text.Split('@').Skip(1).SelectMany(s => s.Split('\n').Skip(1)).Select(l => l.Trim()).Where(l => l.Length > 0));
		List<string> names = Enumerable.Range(0, 40).Select(i => NameGenerator.Get()).ToList();
		names.Add(Player.manifest.First(m => m != null && m.IsShip()).myName);
		Assert.All(names, n => Assert.True(IsBuiltFrom(n, entries), n));
		Assert.True(names.Distinct().Count() >= 10);
		Assert.Contains(names, n => n.Contains(' ') && !entries.Contains(n));
	}

	// Goes on in the menu with the install day (the first check) a day back.
	static void DayAfterInstall()
	{
		TestGame.Resume(Scenes.Menu, () =>
		{
			Assert.False(TestGame.Get<DailyReward>().gameObject.activeInHierarchy);
			Assert.False(DailyReward.HaveDailyReward());
			ObscuredPrefs.SetString("DailyReward_FirstTime", DateTime.Now.AddDays(-1).ToString("s"));
		});
	}

	[Fact]
	public void DailyRewardIsReadyADayAfterInstallClaimedOnceAndPaidOnceInTheShop()
	{
		DayAfterInstall();
		Assert.Contains("Your daily reward is ready!", TestGame.Texts());
		int reward = GameConfig.GetConfigValueAsInt("DailyRewardGold"), before = Player.GetGold();
		TestGame.Steps("DailyReward.OnClickDailyReward");
		Assert.Equal("DailyReward", Application.loadedLevelName);
		Assert.True(ObscuredPrefs.HasKey("DailyReward_Prev"));
		Assert.Contains("Daily reward: " + reward + " gold", TestGame.Texts());
		Assert.Equal(before + reward, Player.GetGold());
		TestGame.Steps("DailyReward_Screen.OnClickContinue", "DailyReward.OnClickDailyReward");
		Assert.Equal(Scenes.Menu, Application.loadedLevelName);
		Assert.Single(EngineHost.Log, l => l.Contains("LoadingLevel.LoadLevel DailyReward"));
		Assert.Equal(before + reward, Player.GetGold());

		// The shop's free item pays the configured gold once; claimed, it is shown unavailable.
		DayAfterInstall();
		int gold = Player.GetGold();
		TestGame.Steps("GameIAPShop.OnClickBuy=sku_pirates_daily_reward");
		Assert.Equal(gold + GameConfig.GetConfigValueAsInt("DailyRewardGold"), Player.GetGold());
		Assert.True(GameConfig.GetConfigValueAsInt("DailyRewardGold") > 0);
		TestGame.Steps("GameIAPShop.OnClickBuy=sku_pirates_daily_reward");
		Assert.Equal(gold + GameConfig.GetConfigValueAsInt("DailyRewardGold"), Player.GetGold());
		Assert.False(TestGame.Get<GameIAPShop>().FindSkuItem("sku_pirates_daily_reward").button.activeSelf);
	}

	[Fact]
	public void ResolutionSliderPlatformConditionPauseAndTimeManager()
	{
		try
		{
			TestGame.New(Scenes.Menu);
			Assert.Equal(30, Application.targetFrameRate);
			TestGame.Steps("MUI_data.OnSliderChanged=0.5");
			Camera cam = TestGame.Get<ChangeResolution>().cam;
			int w = Screen.width * 3 / 4, h = Screen.height * 3 / 4;
			Assert.Equal(w, cam.targetTexture.width);
			Assert.Contains("Resolution " + w + "x" + h, TestGame.Texts());
			TestGame.Steps("MUI_data.OnSliderChanged=1");
			Assert.Null(cam.targetTexture);
			Assert.Contains("Resolution " + Screen.width + "x" + Screen.height, TestGame.Texts());
			// The settings' quit button is not shown on the Google Play build.
			Assert.False(TestGame.Get<PlatformCondition>().gameObject.activeSelf);

			// At sea in the open world: fast (4.5), paused, normal; P pauses and goes back to normal.
			TestGame.New("sea");
			TestGame.Steps("Map.SetSail");
			Assert.Equal(1f, Time.timeScale);
			TestGame.Steps("TimeManager.ChangeTime");
			Assert.Equal(4.5f, Time.timeScale);
			TestGame.Steps("TimeManager.ChangeTime");
			Assert.Equal(0f, Time.timeScale);
			TestGame.Steps("TimeManager.ChangeTime", "key=P");
			Assert.Equal(0f, Time.timeScale);
			TestGame.Steps("key=P", "Pause.PauseOn");
			Assert.Equal(0f, Time.timeScale);
			TestGame.Steps("Pause.PauseOff");
			Assert.Equal(1f, Time.timeScale);
		}
		finally { Time.timeScale = 1; }
	}

	[Fact]
	public void TestingHelperKeysAndLanguageTest()
	{
		int sw = Screen.width, sh = Screen.height;
		string lang = Environment.GetEnvironmentVariable("LANG");
		Platform.testScreenshotsActive = true;
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		try
		{
			NewAppRunLanguage();
			TestGame.New(Scenes.Menu);
			TestingHelper.currResolutionNum = 0;
			int hour = Player.hour;
			TestGame.Steps("key=F5");
			Assert.Equal(960, Screen.width);
			Assert.Equal(640, Screen.height);
			TestGame.Steps("key=F7");
			Assert.Equal("GE", Localization.GetLanguage());
			Assert.Contains("Laden", TestGame.Texts());
			TestGame.Steps("key=F12");
			Assert.Equal((hour + 1) % 24, Player.hour);

			// The language check logs the German file's keys that English lacks and the ones it misses.
			EngineHost.Log.Clear();
			Localization.Test("GE");
			Dictionary<string, string> en = LangFile("EN"), ge = LangFile("GE");
			List<string> missing = en.Keys.Where(k => !ge.ContainsKey(k)).ToList(), extra = ge.Keys.Where(k => !en.ContainsKey(k)).ToList();
			string log = TestGame.Log();
			Assert.Contains("----------- loc GE - " + missing.Count + " missing keys:", log);
			Assert.All(missing, k => Assert.Contains("\n" + k + "=" + en[k], log));
			Assert.Equal(extra.Count > 0, log.Contains(extra.Count + " extra keys:"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("LANG", lang);
			Platform.testScreenshotsActive = false;
			Screen.SetResolution(sw, sh, false);
			PlayerPrefs.DeleteAll();
			NewAppRunLanguage();
		}
	}
}
