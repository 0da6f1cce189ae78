/*
 * Plays the main scene. The helpers find live enemies (tag "Enemy", not yet killed) and measure
 * each one's distance from the centre by its anchored position. They flick toward a diagonal, or
 * step frames until a condition holds or time runs out. The reach used throughout is 150. The
 * tests cover spawning from the diagonals, kills and coin rewards, the auto attack, the end of
 * play, both continues, the bubble, the nearest-enemy choice and the spawn-count table.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Direction = SceneRoot_Game.AnswerDirection;

public class GameTests
{
	static SceneRoot_Game Start()
	{
		Play.Fresh("main");
		return Play.Root<SceneRoot_Game>();
	}

	static Character[] Enemies() { return UnityEngine.Object.FindObjectsOfType<Character>().Where(c => c.gameObject.tag == "Enemy" && !c.isKilled).ToArray(); }
	/// <summary>
	/// The friend stands at the centre, so the magnitude of the anchored position is the enemy's
	/// distance to the friend.
	/// </summary>
	static float Distance(Component c) { return ((RectTransform)c.transform).anchoredPosition3D.magnitude; }

	static Character WaitForReach()
	{
		// The wait is capped at 300 frames, and the loop throws instead of letting a test hang
		// when no enemy arrives.
		for (int i = 0; i < 300; i++)
		{
			Character near = Enemies().FirstOrDefault(c => Distance(c) < 150);
			if (near) return near;
			Host.Step(Player.Frame);
		}
		throw new Exception("No enemy came within reach");
	}

	static void Flick(Direction d)
	{
		// A diagonal becomes a flick of ±200 on each axis, with right and up positive: UP_LEFT
		// gives "flick -200 200".
		bool right = d == Direction.UP_RIGHT || d == Direction.DOWN_RIGHT, up = d == Direction.UP_RIGHT || d == Direction.UP_LEFT;
		Player.Run("flick " + (right ? 200 : -200) + " " + (up ? 200 : -200));
	}

	/// <summary>Runs the game, killing each enemy that comes within reach, so the play goes on.</summary>
	static void Survive(float seconds)
	{
		for (float t = 0; t < seconds; t += Player.Frame)
		{
			// Enemies in reach are killed directly each frame, so no arrival ends the play while
			// time is being run.
			foreach (Character c in Enemies().Where(c => Distance(c) < 150)) c.KillCharacter();
			Host.Step(Player.Frame);
		}
	}

	static bool Until(Func<bool> done, float seconds)
	{
		// Steps one frame at a time until done holds or the time is used up. done is asked once
		// more at the end, so a condition met on the last step still counts.
		for (float t = 0; t < seconds && !done(); t += Player.Frame) Host.Step(Player.Frame);
		return done();
	}

	[Fact]
	public void TheFriendStandsAtCenterAndOneKindOfEnemyComesFromTheDiagonals()
	{
		SceneRoot_Game root = Start();
		Player.Frames(3);
		Character friend = root.FriendPanel.GetComponentInChildren<Character>();
		Assert.Equal(root.CENTER.anchoredPosition3D, friend.transform.position);
		Character[] enemies = Enemies();
		Assert.True(enemies.Length >= 2);
		Assert.Single(enemies.Select(e => e.name).Distinct());
		foreach (Character e in enemies)
		{
			Vector3 p = ((RectTransform)e.transform).anchoredPosition3D;
			// Each enemy's direction names the quadrant it comes from: UP_RIGHT enemies have
			// positive x and positive y.
			Assert.Equal(e.direction == Direction.UP_RIGHT || e.direction == Direction.UP_LEFT, p.y > 0);
			Assert.Equal(e.direction == Direction.UP_RIGHT || e.direction == Direction.DOWN_RIGHT, p.x > 0);
		}
		Character newest = enemies.Last();
		float before = Distance(newest);
		Player.Frames(1);
		Assert.True(Distance(newest) < before);
		// After three seconds of spawning, the wait between spawns has already dropped below 1.
		Assert.True(root.createTime < 1);
	}

	[Fact]
	public void AFlickAtAnEnemyInReachKillsItForAPointAndACoinOrThreeInThreeTimesMode()
	{
		SceneRoot_Game root = Start();
		Character enemy = WaitForReach();
		Flick(enemy.direction);
		Assert.True(enemy.isKilled);
		// A kill gives 1 point, 1 coin and a best of 1. After reloading in three-times mode, one
		// more kill gives 3 coins, so 1 + 3 = 4, and the best stays 1.
		Assert.Equal(1, root.currentScore);
		Assert.Equal(1, Play.Storage.coin);
		Assert.Equal(1, PlayerPrefs.GetInt("best"));
		Assert.True(GameObject.Find("KillEffect(Clone)"));
		Play.Storage.is3TimesMode = true;
		Application.LoadLevel("main");
		Player.Frames(0.2f);
		Flick(WaitForReach().direction);
		Assert.Equal(4, Play.Storage.coin);
		Assert.Equal(1, PlayerPrefs.GetInt("best"));
	}

	[Fact]
	public void AFlickAtNobodyShowsThatDirectionsBlowWhichHidesAgain()
	{
		SceneRoot_Game root = Start();
		// With no enemy in reach, a flick up-right only shows TOP_RIGHT_BLOW, hides it within 0.5
		// s and scores nothing.
		Player.Run("flick 200 200");
		Assert.True(root.TOP_RIGHT_BLOW.gameObject.activeSelf);
		Assert.False(root.TOP_LEFT_BLOW.gameObject.activeSelf);
		Player.Frames(0.5f);
		Assert.False(root.TOP_RIGHT_BLOW.gameObject.activeSelf);
		Assert.Equal(0, root.currentScore);
	}

	[Fact]
	public void FiftyHitsStartTheFiveSecondAutoAttackWhileTheGaugeDrains()
	{
		SceneRoot_Game root = Start();
		// Fifty hits start the auto attack. It keeps scoring on its own and the play does not end.
		// The gauge drains until the effect goes off and the gauge reaches 0 by 5.5 s.
		for (int i = 0; i < 50; i++) root.AddScore(1);
		Assert.True(root.MusoEffect1.activeSelf);
		Player.Frames(3.5f);
		Assert.True(root.currentScore > 50);
		Assert.InRange(root.MusoGauge.fillAmount, 0.01f, 0.5f);
		Assert.Equal("main", Play.Scene);
		Player.Frames(2);
		Assert.False(root.MusoEffect1.activeSelf);
		Assert.Equal(0, root.MusoGauge.fillAmount);
	}

	[Fact]
	public void AnArrivalEndsThePlayAndUnderFiftyTheHomeShowsTheResult()
	{
		SceneRoot_Game root = Start();
		// Without flicks, an enemy arrives within 8 s. Bikkuri shows and every enemy is removed.
		Assert.True(Until(() => Play.Shown(root.Bikkuri), 8));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		// randomEnemyID is read before the scene changes, so home's SNSEnemy sprite can be matched
		// to it.
		int enemy = root.randomEnemyID;
		Assert.True(Until(() => Play.Scene == "home", 3));
		Player.Frames(0.5f);
		Assert.Contains("received score 0", Play.Log.ToString());
		SceneRoot_Home home = Play.Root<SceneRoot_Home>();
		Assert.True(home.ResultPanel.activeSelf);
		Assert.False(home.MainPanel.activeSelf);
		Assert.Equal("0", home.currentScoreText.text);
		Assert.Same(home.SNSEnemys[enemy], home.SNSEnemy.sprite);
	}

	[Fact]
	public void FiftyPointsOfferTheContinueOnceByVideo()
	{
		SceneRoot_Game root = Start();
		root.currentScore = 50;
		// A score of 50 is enough to be offered the continue when an enemy arrives.
		Assert.True(Until(() => Play.Shown(root.ContinuePanel), 8));
		Player.Run("ShowVideo");
		Assert.False(Play.Shown(root.ContinuePanel));
		Assert.True(Play.Shown(root.ContinueOKPanel));
		Player.Run("ContinueByMovie");
		Assert.False(Play.Shown(root.ContinueOKPanel));
		Assert.True(Until(() => Enemies().Length > 0, 2));
		// After continuing, the next arrival is left to end the play, and the log then holds the
		// score of 50.
		Assert.True(Until(() => Play.Scene == "home", 10));
		Assert.Contains("received score 50", Play.Log.ToString());
	}

	[Fact]
	public void TheContinueByCoinNeedsAHundred()
	{
		SceneRoot_Game root = Start();
		root.currentScore = 60;
		Assert.True(Until(() => Play.Shown(root.ContinuePanel), 8));
		Player.Run("ContinueByCoin");
		// With no coins, ContinueByCoin shows its message and leaves the panel open. With exactly
		// 100 coins it spends them all and play resumes.
		Assert.Contains("コンティニューには１００Ｇ必要です！", Play.Messages);
		Assert.True(Play.Shown(root.ContinuePanel));
		Play.Storage.AddCoin(100);
		Player.Run("ContinueByCoin");
		Assert.Equal(0, Play.Storage.coin);
		Assert.False(Play.Shown(root.ContinuePanel));
		Assert.True(Until(() => Enemies().Length > 0, 2));
	}

	[Fact]
	public void TheBubbleShowsForTwoSecondsEveryFiveAndDebugResetReloads()
	{
		SceneRoot_Game root = Start();
		// Survive keeps the play going, so the bubble's timing is seen. It shows at 5 s with one
		// of the fukiashis sprites and is gone by 7.1 s.
		Survive(5);
		Assert.True(root.fukidashiImage.gameObject.activeSelf);
		Assert.Contains(root.fukidashiImage.sprite, root.fukiashis);
		Survive(2.1f);
		Assert.False(root.fukidashiImage.gameObject.activeSelf);
		// DebugReset2 sets the current character to 2 and reloads main, which gives a new root.
		Player.Run("DebugReset2");
		Assert.Equal(2, Play.Storage.currentCharacter);
		Assert.NotSame(root, Play.Root<SceneRoot_Game>());
		Assert.Equal("main", Play.Scene);
	}

	[Fact]
	public void TheNearestEnemyIsTakenOnlyInItsDirectionAliveAndInReach()
	{
		SceneRoot_Game root = Start();
		// Disabling the root and destroying the enemies already spawned leaves only the placed
		// enemies.
		root.enabled = false;
		foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy")) UnityEngine.Object.Destroy(e);
		Character Place(Direction d, float distance, bool killed = false)
		{
			Character c = UnityEngine.Object.Instantiate(root.EnemyPrefabs[0]).GetComponent<Character>();
			c.transform.SetParent(root.BackEnemyPanel);
			((RectTransform)c.transform).anchoredPosition = new Vector2(distance / 1.41421f, distance / 1.41421f);
			c.direction = d;
			c.isKilled = killed;
			return c;
		}
		Place(Direction.UP_RIGHT, 120);
		Character nearest = Place(Direction.UP_RIGHT, 100);
		Place(Direction.UP_RIGHT, 50, true);
		Place(Direction.UP_LEFT, 30);
		Place(Direction.DOWN_LEFT, 160);
		// UP_RIGHT has enemies at 120 and 100 and a killed one at 50, so the one at 100 is taken.
		// The UP_LEFT enemy at 30 is ignored. DOWN_LEFT at 160 is beyond the reach of 150, and
		// DOWN_RIGHT has no enemy.
		Assert.Same(nearest, root.GetNearestCharacterByDirection(Direction.UP_RIGHT));
		Assert.Null(root.GetNearestCharacterByDirection(Direction.DOWN_LEFT));
		Assert.Null(root.GetNearestCharacterByDirection(Direction.DOWN_RIGHT));
	}

	[Theory]
	[InlineData(1, 300, 0.35f)]
	[InlineData(40, 380, 0.19f)]
	[InlineData(60, 400, 0.13f)]
	[InlineData(150, 400, 0.05f)]
	[InlineData(250, 400, 0.05f)]
	public void SpeedAndWaitFollowTheSpawnCount(int spawn, float speed, float wait)
	{
		SceneRoot_Game root = Start();
		root.enabled = false;
		// The private spawn count is set to spawn − 1, so CreateCharacter makes the spawn-th
		// enemy. The speed rises from 300 to a cap of 400 by 60 spawns, and the wait falls from
		// 0.35 to a floor of 0.05 by 150. The wait is compared to three decimals.
		typeof(SceneRoot_Game).GetField("currentCreatedCharacterNum", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(root, spawn - 1);
		root.CreateCharacter(false, 1);
		Assert.Equal(speed, root.moveSpeed);
		Assert.Equal(wait, root.waitTime, 3);
	}
}
