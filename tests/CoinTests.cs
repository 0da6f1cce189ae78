/*
 * Checks that coins changed by another path, a revival or the review reward, are saved. A later
 * AddCoin then builds on the new total rather than an older one.
 */
using UnityEngine;
using Xunit;

public class CoinTests
{
	[Fact]
	public void ARevivalFromGameCoinsStaysPaidWhenTheNextCoinIsEarned()
	{
		Play.Fresh();
		Play.Storage.AddCoin(120);
		// 120 coins before the revival and 20 after: hearts are refilled to 5 for 100 coins.
		Player.Run("ReviveHeart");
		Assert.Equal(5, PlayerPrefs.GetInt("Heart"));
		Assert.Equal(20, Play.Storage.coin);
		Play.Storage.AddCoin(5);
		Assert.Equal(25, PlayerPrefs.GetInt("Coin"));
		Assert.Contains("Youhave=25", Player.Screen());
		Player.Run("OnCharacter");
		Player.Frames(0.5f);
		Assert.Contains("coinText=25", Player.Screen());
	}

	[Fact]
	public void TheReviewRewardStaysWhenTheNextCoinIsEarned()
	{
		Play.Fresh();
		Play.Storage.AddCoin(40);
		Play.Storage.review = 4;
		Application.LoadLevel("result");
		Player.Frames(0.5f);
		// Review on the result screen adds 500 here: 40 + 500 + 1 = 541.
		Player.Run("Review");
		Play.Storage.AddCoin(1);
		Assert.Equal(541, PlayerPrefs.GetInt("Coin"));
	}
}
