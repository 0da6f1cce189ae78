/*
 * Checks MasterManager's start-up chain and its rules for hearts, the refill timer and coins,
 * calling the instance Play.Fresh creates and reading results back from PlayerPrefs.
 */
using System;
using UnityEngine;
using Xunit;

public class MasterTests
{
	[Fact]
	public void InitializationChainReachesComplete()
	{
		Play.Fresh();
		Assert.Contains("MasterObject Initialize Complete", Play.Log.ToString());
		Assert.True(Play.Master.IsInitialized());
	}

	[Fact]
	public void HeartsStopAtFiveAndSpendingTheLastStampsTheRefill()
	{
		Play.Fresh();
		// Seven adds from one heart stop at 5.
		for (int i = 0; i < 7; i++) Play.Master.AddHeart();
		Assert.Equal(5, PlayerPrefs.GetInt("Heart"));
		PlayerPrefs.SetInt("Heart", 1);
		// Spending the last heart replaces the old stamp to start the refill wait; a further use
		// fails and leaves 0.
		PlayerPrefs.SetString("LastTicketUpdateTime", "2000/01/01 00:00:00");
		Assert.True(Play.Master.UseHeart());
		Assert.NotEqual("2000/01/01 00:00:00", PlayerPrefs.GetString("LastTicketUpdateTime"));
		Assert.False(Play.Master.UseHeart());
		Assert.Equal(0, PlayerPrefs.GetInt("Heart"));
	}

	[Fact]
	public void TicketCountsDownThenGivesOneHeartSixHoursAfterTheStamp()
	{
		Play.Fresh();
		MasterManager master = Play.Master;
		PlayerPrefs.SetInt("Heart", 0);
		// One hour after the stamp, 6 h minus 1 h leaves 18000 s, less the seconds since the stamp
		// was written, and no heart yet.
		PlayerPrefs.SetString("LastTicketUpdateTime", DateTime.Now.AddHours(-1).ToString("yyyy/MM/dd HH:mm:ss"));
		master.CheckTicketUpdate();
		Assert.InRange(master.timeLeft, 17995, 18000);
		Assert.Equal(0, PlayerPrefs.GetInt("Heart"));
		PlayerPrefs.SetString("LastTicketUpdateTime", DateTime.Now.AddHours(-6).AddSeconds(-1).ToString("yyyy/MM/dd HH:mm:ss"));
		master.CheckTicketUpdate();
		Assert.Equal(1, PlayerPrefs.GetInt("Heart"));
		Assert.Equal(0, master.timeLeft);
		// With hearts already held, an expired stamp gives none.
		PlayerPrefs.SetInt("Heart", 3);
		PlayerPrefs.SetString("LastTicketUpdateTime", DateTime.Now.AddHours(-6).AddSeconds(-1).ToString("yyyy/MM/dd HH:mm:ss"));
		master.CheckTicketUpdate();
		Assert.Equal(3, PlayerPrefs.GetInt("Heart"));
		// 18065 s is 5 h (18000), 1 min (60) and 5 s, printed unpadded as 5:1:5.
		master.timeLeft = 18065;
		Assert.Equal("5:1:5", master.GetTimeLeft());
	}

	[Fact]
	public void AddCoinClampsToZeroAndNinetyNineThousand()
	{
		Play.Fresh();
		// 150000 clamps to 99999, and subtracting 200000 clamps to 0 in both prefs and storage.
		Play.Master.AddCoin(150000);
		Assert.Equal(99999, PlayerPrefs.GetInt("Coin"));
		Play.Master.AddCoin(-200000);
		Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
		Assert.Equal(0, Play.Storage.coin);
	}
}
