/*
 * Drives the home scene's pop-up panels through Player.Run commands named like its buttons, then
 * checks saved prefs, on-screen messages, the console log and which panels sit in view. Each test
 * starts from Play.Fresh, so prefs, log and scene objects begin empty. Coins are added through the
 * storage object before any action that costs them, and scene reloads are followed by a few frames
 * so the new root has started before it is read.
 */
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class HomePopUpTests
{
	/// <summary>
	/// Resets the game and returns the home root; every test calls it first so earlier tests leave
	/// no prefs or objects behind.
	/// </summary>
	static SceneRoot_Home Start()
	{
		Play.Fresh();
		return Play.Root<SceneRoot_Home>();
	}

	[Fact]
	public void OptionsTurnSoundMusicAndVibrationOffAndOn()
	{
		SceneRoot_Home root = Start();
		OptionPop option = root.Pop_Option.GetComponent<OptionPop>();
		SoundManager sound = SoundManager.GetInstance();
		Player.Run("PopOption");
		Assert.True(Play.Shown(root.Pop_Option));
		// Each toggle swaps its button to the off sprite; the calls after it check that the sound
		// manager then ignores the matching request.
		Player.Run("Pop_Option.OnSE");
		Assert.Same(option.SE_OFF, option.SE.sprite);
		sound.StartSE(3);
		Assert.False(Play.Sounded("SE3"));
		Player.Run("Pop_Option.OnBGM");
		Assert.Same(option.BGM_OFF, option.BGM.sprite);
		// With music off there is no current track, and StartBGM(0) does not start one; switching
		// music back on starts track 0.
		Assert.False(sound.currentBGM);
		sound.StartBGM(0);
		Assert.False(sound.currentBGM);
		Player.Run("Pop_Option.OnBGM");
		Assert.True(sound.currentBGM);
		Assert.Equal(0, sound.currentBGMID);
		Player.Run("Pop_Option.OnVibration");
		Assert.Same(option.VIB_OFF, option.VIB.sprite);
		// With vibration off, StartVibration writes nothing containing Vibrate to the log.
		sound.StartVibration();
		Assert.DoesNotContain("Vibrate", Play.Log.ToString());
		Player.Run("PopHelp");
		Assert.True(Play.Shown(root.Pop_Help));
	}

	[Fact]
	public void HeartsPopUpOnlyWhenNotFullAndARevivalCostsAHundredCoins()
	{
		SceneRoot_Home root = Start();
		// Five hearts count as full, so the panel stays hidden and only the message appears.
		PlayerPrefs.SetInt("Heart", 5);
		Player.Run("PopHeart");
		Assert.Contains("すでにハートは満タンです！", Play.Messages);
		Assert.False(Play.Shown(root.Pop_Heart));
		PlayerPrefs.SetInt("Heart", 2);
		Player.Run("PopHeart");
		Assert.True(Play.Shown(root.Pop_Heart));
		// 99 coins is one short of the 100 a revival costs, so hearts stay at 2; the extra coin
		// makes exactly 100, which the revival spends down to 0 while refilling to 5.
		Play.Storage.AddCoin(99);
		Player.Run("ReviveHeart");
		Assert.Contains("コインが足りません！", Play.Messages);
		Assert.Equal(2, PlayerPrefs.GetInt("Heart"));
		Play.Storage.AddCoin(1);
		Player.Run("ReviveHeart");
		Assert.Equal(5, PlayerPrefs.GetInt("Heart"));
		Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
		Assert.False(Play.Shown(root.Pop_Heart));
	}

	[Fact]
	public void TheShopNeedsTheProductsAndTheNetworkThenOpensWithThePrices()
	{
		SceneRoot_Home root = Start();
		BillingControll billing = Play.Master.GetComponent<BillingControll>();
		// With no products loaded, opening the shop fails with a message and the count becomes 3,
		// so a later attempt gets past this check.
		billing.productCount = 0;
		Player.Run("PopShop");
		Assert.Contains("「課金情報」が取得できません", Play.Messages);
		Assert.False(Play.Shown(root.Pop_Shop));
		Assert.Equal(3, billing.productCount);
		// Products alone are not enough: without network the shop stays closed, and only with both
		// does it open and show the three prices in order.
		Application.internetReachability = NetworkReachability.NotReachable;
		Player.Run("PopShop");
		Assert.False(Play.Shown(root.Pop_Shop));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Player.Run("PopShop");
		Assert.True(Play.Shown(root.Pop_Shop));
		Assert.Equal(new[] { "¥120", "¥360", "¥1,000" }, root.Pop_Shop.GetComponent<Shop>().PriceText.Select(t => t.text));
	}

	[Fact]
	public void APurchaseEndsUnpaidUnlessTheStorePaysAndIsRefusedNearTheLimit()
	{
		SceneRoot_Home root = Start();
		Shop shop = root.Pop_Shop.GetComponent<Shop>();
		// With no store payment, the request ends in a failed state, no coins arrive and the
		// shop's blocking background is hidden again.
		Player.Run("Pop_Shop.BuyProduct1");
		Assert.Contains("Requesting to buy product = 1000 Gold", Play.Log.ToString());
		Assert.Contains("Transaction State FAILED", Play.Log.ToString());
		Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
		Assert.False(shop.HideBG.activeSelf);
		// PayForTest completes the gold_1000 purchase, crediting 1000 coins and showing the
		// purchase message.
		NPBinding.Billing.PayForTest("gold_1000");
		Assert.Equal(1000, PlayerPrefs.GetInt("Coin"));
		Assert.Contains("1000Goldを購入しました！", Play.Messages);
		// 1000 plus 89000 is 90000 coins, close enough to the 99999 cap that even the first pack
		// is refused before any purchase request is logged.
		Play.Storage.AddCoin(89000);
		Player.Run("Pop_Shop.BuyProduct0");
		Assert.Contains("保有Gold上限数に近づいているため", Play.Messages);
		Assert.DoesNotContain("= 300 Gold", Play.Log.ToString());
		// Opening the terms hides the banner ad, and closing them shows it again.
		Player.Run("Pop_Shop.OnTerms");
		Assert.Contains("Nend banner hidden", Play.Log.ToString());
		Assert.True(Play.Shown(shop.OnTermsPopUp));
		Player.Run("Pop_Shop.HideOnTerms");
		Assert.Contains("Nend banner shown", Play.Log.ToString());
	}

	[Fact]
	public void ThreeTimesModeCostsThreeHundredCoins()
	{
		SceneRoot_Home root = Start();
		Player.Run("Pop3Times");
		Assert.True(Play.Shown(root.Pop_3Times));
		Player.Run("Close3Times");
		Assert.False(Play.Shown(root.Pop_3Times));
		// With 0 coins OK3Times refuses and stays at home; with exactly 300 it spends them all and
		// the game starts with the three-times sprite.
		Player.Run("OK3Times");
		Assert.Contains("３倍モードには３００Ｇ必要です", Play.Messages);
		Assert.Equal("home", Play.Scene);
		Play.Storage.AddCoin(300);
		Player.Run("OK3Times");
		Player.Frames(0.3f);
		Assert.Equal(0, Play.Storage.coin);
		SceneRoot_Game game = Play.Root<SceneRoot_Game>();
		Assert.Same(game.youhave3Times, game.defaultYouhave.sprite);
		// Back at home, NO3Times starts the game at the normal rate, which shows as the one-times
		// sprite.
		Application.LoadLevel("home");
		Player.Frames(0.3f);
		Player.Run("NO3Times");
		Player.Frames(0.3f);
		game = Play.Root<SceneRoot_Game>();
		Assert.Same(game.youhave1Times, game.defaultYouhave.sprite);
	}

	[Fact]
	public void TweetPaysOncePerVisitAndReviewLinkAndRankingAnswer()
	{
		SceneRoot_Home root = Start();
		// Two tweets in one visit pay only 100 coins; the second one only shows the once-per-game
		// message.
		Player.Run("Tweet");
		Player.Run("Tweet");
		Assert.Equal(100, Play.Storage.coin);
		Assert.Contains("ツイートは1ゲームにつき", Play.Messages);
		// The review button is forced active so the test can see Review hide it and store
		// Review=1.
		root.ReviewButton.SetActive(true);
		Player.Run("Review");
		Assert.Contains("OpenURL http://www.evderen.com/app/moju/", Play.Log.ToString());
		Assert.False(root.ReviewButton.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Review"));
		Player.Run("Link");
		Assert.Contains("OpenURL http://evderen.com/", Play.Log.ToString());
		Player.Run("PopRanking");
		Assert.Contains("Leaderboard UI shown", Play.Log.ToString());
		// Reloading home starts a new visit, so a tweet pays again: 100 + 100 = 200.
		Application.LoadLevel("home");
		Player.Frames(0.5f);
		Player.Run("Tweet");
		Assert.Equal(200, Play.Storage.coin);
	}

	[Fact]
	public void TheVideoPausesTheMusicPaysAndTheMusicComesBack()
	{
		SceneRoot_Home root = Start();
		Assert.True(root.VideoButton.activeSelf);
		AudioSource music = SoundManager.GetInstance().currentBGM.GetComponent<AudioSource>();
		// during starts at -1 so a missed callback would fail the check; the callback records the
		// music volume while the video plays, then hands the spot to the root's VideoShowDone.
		float during = -1;
		Play.Master.GetComponent<PlayButton>().Show(spot => { during = music.volume; root.VideoShowDone(spot); });
		// Music is silent during the video and back at full volume afterwards, and the 100-coin
		// reward is logged once.
		Assert.Equal(0, during);
		Assert.Equal(1, music.volume);
		Assert.Equal(100, Play.Storage.coin);
		Assert.Contains("100Gold獲得しました！", Play.Messages);
		Assert.Equal(1, Play.Count("Rewarded"));
	}

	[Fact]
	public void EverySecondResultAndTheHomeAfterAGachaShowTheInterstitial()
	{
		Start();
		// Four result visits each show the result panel, with the interstitial on every second one
		// for 2 in all; a home load after a gacha adds a third.
		for (int i = 0; i < 4; i++)
		{
			Play.Storage.isResultMode = true;
			Application.LoadLevel("home");
			Player.Frames(0.3f);
			Assert.True(Play.Root<SceneRoot_Home>().ResultPanel.activeSelf);
		}
		Assert.Equal(2, Play.Count("Interstitial ad shown"));
		Play.Storage.isInterStitialGacha = true;
		Application.LoadLevel("home");
		Player.Frames(0.3f);
		Assert.Equal(3, Play.Count("Interstitial ad shown"));
	}
}
