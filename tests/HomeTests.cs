/*
 * Checks the home scene's start-up state, its scene-changing buttons and the heart refill timer,
 * using Play for a fresh game and Player for input and frames. The last test runs the program
 * twice as a separate process in the same folder to show that saved state carries from one run to
 * the next.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class HomeTests
{
	/// <summary>
	/// Loads home and runs half a second of frames so its start-up code has finished before any
	/// check.
	/// </summary>
	static void Home()
	{
		Application.LoadLevel("home");
		Player.Frames(0.5f);
	}

	[Fact]
	public void FirstLaunchOwnsTheFirstFriendWithOneHeartAndHomeShowsTheSavedOne()
	{
		Play.Fresh();
		// A fresh start owns the first character, holds one heart and has a refill stamp.
		Assert.Equal(1, PlayerPrefs.GetInt("Chr0"));
		Assert.Equal(1, PlayerPrefs.GetInt("Heart"));
		Assert.NotEqual("", PlayerPrefs.GetString("LastTicketUpdateTime"));
		PlayerPrefs.SetInt("best", 42);
		PlayerPrefs.SetInt("Character", 2);
		Play.Storage.AddCoin(7);
		// The saved best score, character index 2 and 7 coins must all show on home; index 2 gives
		// the third prefab, Friend_003.
		Home();
		Assert.Contains("bestText=42", Player.Screen());
		Assert.Contains("Youhave=7 | coinText=7", Player.Screen());
		Assert.Equal("Friend_003(Clone)", Play.Root<SceneRoot_Home>().CENTER.GetChild(0).name);
	}

	[Fact]
	public void Load3DReplacesTheModelUnderMotherWithATenTimesCopy()
	{
		Play.Fresh();
		SceneRoot_Home home = Play.Root<SceneRoot_Home>();
		// Loading a second model replaces the first, so Mother holds only itself and one child;
		// index 3 gives Model_004 at ten times the prefab's x scale.
		Player.Run("Load3D 2");
		Player.Run("Load3D 3");
		Transform[] shown = home.Mother.GetComponentsInChildren<Transform>();
		Assert.Equal(2, shown.Length);
		Assert.Equal("Model_004(Clone)", shown[1].name);
		Assert.Equal(home.model[3].transform.localScale.x * 10, shown[1].localScale.x);
	}

	[Fact]
	public void TimeAttackSpendsAHeartOrShowsThereIsNone()
	{
		Play.Fresh();
		// The single heart from a fresh start is spent on the first run, so the second try stays
		// at home with a message.
		Player.Run("OnTimeAttack");
		Assert.Equal("main", Play.Scene);
		Assert.Equal(0, PlayerPrefs.GetInt("Heart"));
		Assert.Equal(1, Play.Storage.gameMode);
		Home();
		Player.Run("OnTimeAttack");
		Assert.Equal("home", Play.Scene);
		Assert.Contains("ハートがありません！", Play.Messages);
	}

	[Fact]
	public void ButtonsChangeSceneAndTheGachaNeedsAHeart()
	{
		Play.Fresh();
		Player.Run("OnEndless");
		Assert.Equal("main", Play.Scene);
		Home();
		// The click prefix goes through the button's click handling, which logs Clicked.
		Player.Run("click OnCharacterButton");
		Assert.Equal("character", Play.Scene);
		Assert.Contains("Clicked.", Play.Log.ToString());
		Home();
		Player.Run("GotoGacha");
		Assert.Equal("gacha", Play.Scene);
		Home();
		// With no hearts, GotoGacha stays at home with a waiting message.
		PlayerPrefs.SetInt("Heart", 0);
		Player.Run("GotoGacha");
		Assert.Equal("home", Play.Scene);
		Assert.Contains("お祈り可能になるまでお待ちください", Play.Messages);
	}

	[Fact]
	public void WithoutHeartsTheGachaShowsTheTimeLeftUntilTheStampIsSixHoursOld()
	{
		Play.Fresh();
		SceneRoot_Home root = Play.Root<SceneRoot_Home>();
		PlayerPrefs.SetInt("Heart", 0);
		// A stamp one hour old leaves 6 h - 1 h = 5 h, printed unpadded as 5:0:0 or a few seconds
		// less; past six hours one heart is given and the gacha button returns.
		PlayerPrefs.SetString("LastTicketUpdateTime", DateTime.Now.AddHours(-1).ToString("yyyy/MM/dd HH:mm:ss"));
		Player.Frames(0.1f);
		Assert.True(root.GachaOffBtn.activeSelf);
		Assert.Matches("^(5:0:0|4:59:5[0-9])$", root.gachaText.text);
		Assert.False(root.HeartIcon[0].activeSelf);
		PlayerPrefs.SetString("LastTicketUpdateTime", DateTime.Now.AddHours(-6).AddSeconds(-1).ToString("yyyy/MM/dd HH:mm:ss"));
		Player.Frames(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("Heart"));
		Assert.True(root.GachaBtn.activeSelf);
		Assert.True(root.HeartIcon[0].activeSelf);
	}

	[Fact]
	public void ASceneChangeKeepsTheFirstMaster()
	{
		Play.Fresh();
		GameObject first = Play.Master.gameObject;
		// A scene change must find the first MasterManager and keep it rather than make a second.
		Player.Run("OnEndless");
		Player.Frames(0.5f);
		Assert.Same(first, Play.Master.gameObject);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<MasterManager>());
		Assert.Contains("Find MasterObject!", Play.Log.ToString());
	}

	[Fact]
	public void EndSceneReachesSceneManagerWithTheRootsName()
	{
		Play.Fresh();
		// EndScene passes the root's type name to the scene manager, which logs it.
		Play.Root<SceneRoot_Home>().EndScene();
		Assert.Contains("Scene End : SceneRoot_Home", Play.Log.ToString());
	}

	[Fact]
	public void ASecondRunStartsWhereTheFirstLeftOff()
	{
		// Both runs use this empty folder as their working directory, so what the first run saves
		// there is what the second run loads.
		string folder = Directory.CreateTempSubdirectory().FullName;
		string first = Run(folder, "GotoGacha\nwait 0.5\nOnPreyPressed\nwait 4\n");
		// The gacha gives 5, 20 or 100 coins; the amount the first run prints must show at home in
		// the second.
		string coins = Regex.Match(first, @"\[gacha\] Youhave=(5|20|100)\b").Groups[1].Value;
		Assert.NotEqual("", coins);
		string second = Run(folder, "wait 0.5\n");
		Assert.Contains("[home] Youhave=" + coins + " | coinText=" + coins, second);
		// The first run prints no gacha text before its gacha, while the second run, starting with
		// that heart already spent, shows the countdown text.
		Assert.DoesNotContain("gachaText", first.Substring(0, first.IndexOf("> GotoGacha")));
		Assert.Contains("gachaText=", second);
	}

	static string Run(string folder, string input)
	{
		// Starts the test assembly itself under dotnet with input and output redirected.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(Player).Assembly.Location)
		{
			WorkingDirectory = folder,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		using Process example = Process.Start(start);
		example.StandardInput.Write(input);
		// Closing input ends the command stream so the program can finish and ReadToEnd returns.
		example.StandardInput.Close();
		string output = example.StandardOutput.ReadToEnd();
		example.WaitForExit();
		return output;
	}
}
