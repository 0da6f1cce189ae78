/*
 * Plays the character and gacha screens the way a player would. Each test starts from Play.Fresh,
 * sometimes in a named scene. It sends button handlers by name through Player.Run and lets time
 * pass with Player.Frames. It then checks the scene root from Play.Root, the saved PlayerPrefs,
 * and Play's record of sounds, messages and log lines. Several checks only pass after enough
 * frames, because the scene loads and the sounds come late.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterGachaTests
{
	[Fact]
	public void TheCharacterScreenPreviewsBuysAndSelectsAFriend()
	{
		Play.Fresh();
		Player.Run("OnCharacter");
		Player.Frames(0.5f);
		SceneRoot_Character root = Play.Root<SceneRoot_Character>();
		// A fresh save has twelve icons, and only the first starts without its lock shown.
		Assert.Equal(12, root.IconInstance.Length);
		Assert.False(root.IconInstance[0].GetComponent<IconButton>().Lock.activeSelf);
		IconButton second = root.IconInstance[1].GetComponent<IconButton>();
		Assert.True(second.Lock.activeSelf);
		// The lock is a child of its own icon, and that icon's SetImage points back to the same
		// IconButton, so both scripts work on one icon.
		Assert.Same(root.IconInstance[1].transform, second.Lock.transform.parent);
		Assert.Same(second, root.IconInstance[1].GetComponent<SetImage>().btn);
		Assert.Equal(1, second.ID);
		// Icons count from 0 while prefab names count from 001: icon 3 previews Friend_004 and
		// shows name sprite text[3]. The friend is locked, so Buy shows and Select does not.
		Player.Run("OnIconPressed 3");
		Assert.True(root.BuyBtn.activeSelf);
		Assert.False(root.SelectBtn.activeSelf);
		Assert.Equal("Friend_004(Clone)", root.Mother.GetComponentInChildren<Character>().name);
		Assert.Same(root.text[3], root.NameText.sprite);
		Player.Run("OnBuyPressed");
		Assert.True(Play.Shown(root.BuyPopUp));
		// The first try fails on a fresh save and shows the shortage message.
		Player.Run("OnBuyOKPressed");
		Assert.Contains("Goldが足りません！", Play.Messages);
		Play.Storage.AddCoin(1000);
		Player.Run("OnBuyPressed");
		Player.Run("OnBuyOKPressed");
		// The key "Chr" plus the icon index, set to 1, records that this friend is owned. The coin
		// total ends at 0, so the purchase spent exactly the 1000 just added.
		Assert.Equal(1, PlayerPrefs.GetInt("Chr3"));
		Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
		Assert.True(root.SelectBtn.activeSelf);
		Assert.False(root.IconInstance[3].GetComponent<IconButton>().Lock.activeSelf);
		// SE5 does not play at the purchase itself; it plays within the following second.
		Assert.False(Play.Sounded("SE5"));
		Player.Frames(1);
		Assert.True(Play.Sounded("SE5"));
		// The choice is saved under "Character" as the icon index. The home CENTER and the game
		// FriendPanel then both build Friend_004 from it.
		Player.Run("OnSelectPressed");
		Assert.Equal(3, PlayerPrefs.GetInt("Character"));
		Player.Frames(0.5f);
		Assert.Equal("Friend_004(Clone)", Play.Root<SceneRoot_Home>().CENTER.GetChild(0).name);
		Player.Run("OnEndless");
		Player.Frames(0.5f);
		Assert.Equal("Friend_004(Clone)", Play.Root<SceneRoot_Game>().FriendPanel.GetChild(0).name);
	}

	[Fact]
	public void BackFromTheCharacterScreenGoesHome()
	{
		// Play.Fresh with a scene name starts straight in that scene instead of home.
		Play.Fresh("character");
		Player.Run("OnBackPressed");
		Assert.Equal("home", Play.Scene);
	}

	[Fact]
	public void APrayerSpendsAHeartShakesThenGivesCoinsAndHomeShowsTheInterstitialOnce()
	{
		Play.Fresh();
		Player.Run("GotoGacha");
		Player.Frames(0.5f);
		SceneRoot_Gacha root = Play.Root<SceneRoot_Gacha>();
		// The heart count drops to 0, so the prayer took the fresh save's heart. Prey and Back are
		// hidden until the reward shows.
		Player.Run("OnPreyPressed");
		Assert.Equal(0, PlayerPrefs.GetInt("Heart"));
		Assert.False(root.PreyButton.activeSelf);
		Assert.False(root.BackButton.activeSelf);
		Player.Frames(0.3f);
		Assert.True(Play.Sounded("SE7"));
		Player.Frames(3.2f);
		int coin = Play.Storage.coin;
		// The reward is one of 5, 20 or 100, so the test reads the coin total and expects the
		// board, the effect and the sound that match it. SE8 plays only for 100, and SE9 plays
		// otherwise.
		Assert.Contains(coin, new[] { 5, 20, 100 });
		GameObject board = coin == 100 ? root.G100 : coin == 20 ? root.G20 : root.G5;
		Assert.True(board.activeSelf);
		Assert.Equal(1, new[] { root.G5, root.G20, root.G100 }.Count(g => g.activeSelf));
		Assert.True(GameObject.Find((coin == 100 ? "G100" : coin == 20 ? "G20" : "G5") + "Effect(Clone)"));
		Assert.True(Play.Sounded(coin == 100 ? "SE8" : "SE9"));
		Assert.True(root.BackButton.activeSelf);
		Player.Run("OnBackPressed");
		Player.Frames(0.5f);
		// Home is loaded a second time after Back, and the interstitial must still be counted only
		// once over both visits.
		Application.LoadLevel("home");
		Player.Frames(0.5f);
		Assert.Equal(1, Play.Count("Interstitial ad shown"));
	}
}
