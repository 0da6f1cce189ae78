/*
 * Drives the result scene: the coin count-up, the visit counter that alternates between the review
 * pop-up and the interstitial, tweets for hearts, and the retry and scene buttons. Open loads the
 * scene and steps one frame, so its start-up has run before the root is returned.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests
{
	static SceneRoot_Result Open()
	{
		Application.LoadLevel("result");
		Host.Step(Player.Frame);
		return Play.Root<SceneRoot_Result>();
	}

	[Fact]
	public void TheCoinsCountUpByTwelveThenByOneWithTheBestOfTheMode()
	{
		Play.Fresh();
		Play.Storage.AddCoin(60);
		// beforeScore is the coin count being shown, counting up from 10 toward the 60 coins held.
		Play.Storage.beforeScore = 10;
		Play.Storage.currentScore = 33;
		PlayerPrefs.SetInt("Endless_MaxScore", 77);
		PlayerPrefs.SetInt("TimeAttack_MaxScore", 88);
		SceneRoot_Result root = Open();
		Assert.True(root.CoinEffect.activeSelf);
		int before = Play.Storage.beforeScore;
		for (int i = 0; i < 90; i++)
		{
			Host.Step(Player.Frame);
			// Each frame adds 12 while more than 20 remain, then 1: 10, 22, 34, 46, then 47 up to
			// 60.
			int step = Play.Storage.beforeScore - before;
			if (step != 0) Assert.Equal(60 - before > 20 ? 12 : 1, step);
			before = Play.Storage.beforeScore;
		}
		Assert.Equal(60, Play.Storage.beforeScore);
		Assert.True(Play.Sounded("SE6"));
		Assert.Contains("coinText=60 | maxScoreText=77 | currentScoreText=33", Player.Screen());
		Play.Storage.gameMode = 1;
		// The 10 new coins are within 20, so they count one a frame and the effect is gone half a
		// second later; mode 1 shows the time-attack best.
		Play.Storage.AddCoin(10);
		root = Open();
		Player.Frames(0.5f);
		Assert.False(root.CoinEffect.activeSelf);
		Assert.Contains("maxScoreText=88", Player.Screen());
	}

	[Fact]
	public void EveryFifthVisitAsksForAReviewThatPaysFiveHundredOtherwiseEverySecondShowsTheInterstitial()
	{
		Play.Fresh();
		// Four visits show the interstitial once, and the fifth asks for a review instead.
		for (int i = 0; i < 4; i++) Open();
		Assert.Equal(1, Play.Count("Interstitial shown"));
		SceneRoot_Result root = Open();
		Player.Frames(0.5f);
		Assert.True(Play.Shown(root.Pop_Review));
		// Reviewing pays 500 coins at once and stores Review=1; the count-up reaches 500 within
		// seven seconds.
		Player.Run("Review");
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.evderen.fliq", Play.Log.ToString());
		Assert.Equal(500, PlayerPrefs.GetInt("Coin"));
		Player.Frames(7);
		Assert.Equal(500, Play.Storage.beforeScore);
		Assert.Equal(1, PlayerPrefs.GetInt("Review"));
		// Once reviewed the pop-up stays away, and these five visits add three interstitials.
		for (int i = 0; i < 5; i++) Open();
		Assert.False(Play.Shown(Play.Root<SceneRoot_Result>().Pop_Review));
		Assert.Equal(4, Play.Count("Interstitial shown"));
	}

	[Fact]
	public void ATweetGivesAHeartUntilTheyAreFull()
	{
		Play.Fresh();
		SceneRoot_Result root = Open();
		Player.Run("PopTweet");
		Assert.True(Play.Shown(root.Pop_Tweet));
		// A tweet adds a heart to the one from a fresh start; at five it adds none and shows the
		// full message.
		Player.Run("Tweet");
		Assert.Equal(2, PlayerPrefs.GetInt("Heart"));
		PlayerPrefs.SetInt("Heart", 5);
		Player.Run("Tweet");
		Assert.Equal(5, PlayerPrefs.GetInt("Heart"));
		Assert.Contains("すでにハートは満タンです！", Play.Messages);
	}

	[Fact]
	public void RetryNeedsAHeartAndTheOtherButtonsChangeScene()
	{
		Play.Fresh("result");
		// Without network, PlayVideo shows a message instead of an ad.
		Application.internetReachability = NetworkReachability.NotReachable;
		Player.Run("PlayVideo");
		Assert.Contains("「広告」を表示できません。", Play.Messages);
		PlayerPrefs.SetInt("Heart", 0);
		// Retry refuses with no hearts and spends the only heart when it starts the game.
		Player.Run("OnRetry");
		Assert.Contains("ハートがありません！", Play.Messages);
		PlayerPrefs.SetInt("Heart", 1);
		Player.Run("OnRetry");
		Assert.Equal("main", Play.Scene);
		Assert.Equal(0, PlayerPrefs.GetInt("Heart"));
		Open();
		Player.Run("OnHome");
		Assert.Equal("home", Play.Scene);
		Open();
		Player.Run("OnCharacter");
		Assert.Equal("character", Play.Scene);
	}
}
