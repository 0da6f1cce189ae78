/*
 * Checks the small scene components on live objects. Each test finds the component in a loaded
 * scene and lets time pass, either with Player.Frames or a single Host.Step of one frame. It then
 * reads the value the component writes: a sprite, a colour alpha, a scale, a particle size, an
 * angle, a UV offset or a sprite-sheet cell. The bounds are ranges around the expected value, so
 * small frame-time error is allowed. Most checks read a sharedMaterial or a uvRect, because that
 * is where these components write.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The components that only the scenes use, on the example's scene objects.</summary>
public class ComponentTests
{
	[Fact]
	public void TheBlinkingImageSwapsItsSpriteEverySwitchTime()
	{
		Play.Fresh();
		SpriteSwicher blink = Play.Root<SceneRoot_Home>().VideoButton.GetComponent<SpriteSwicher>();
		// The blink starts on sprite1 and still shows it at 0.7 s but not at 0.9 s, so the first
		// swap falls between those times.
		Player.Frames(0.3f);
		Sprite shown = blink.targetImage.sprite;
		Assert.Same(blink.sprite1, shown);
		Player.Frames(0.4f);
		Assert.Same(shown, blink.targetImage.sprite);
		Player.Frames(0.2f);
		Assert.NotSame(shown, blink.targetImage.sprite);
	}

	[Fact]
	public void ColoursFadeFromToAfterTheirWaitOnTheMainOrTintColour()
	{
		Play.Fresh("main");
		GameObject muso = Play.Root<SceneRoot_Game>().MusoEffect1;
		muso.SetActive(true);
		// One frame lets the fade start at its "from" alpha of 0 on the main colour. About half a
		// second in, the alpha is near the middle, and by 0.95 s it is fully 1.
		Host.Step(Player.Frame);
		Material main = muso.GetComponent<Renderer>().sharedMaterial;
		Assert.Equal(0, main.color.a);
		Player.Frames(0.45f);
		Assert.InRange(main.color.a, 0.3f, 0.7f);
		Player.Frames(0.5f);
		Assert.Equal(1, main.color.a);
		GameObject kill = (GameObject)Object.Instantiate(Resources.Load("KillEffect"));
		Host.Step(Player.Frame);
		Material tint = kill.GetComponent<Renderer>().sharedMaterial;
		Player.Frames(0.5f);
		// KillEffect fades _TintColor instead of the main colour, downward: about half-way at 0.5
		// s and 0 by 1.1 s.
		Assert.InRange(tint.GetColor("_TintColor").a, 0.3f, 0.7f);
		Player.Frames(0.6f);
		Assert.Equal(0, tint.GetColor("_TintColor").a);
	}

	[Fact]
	public void TheScalerGrowsTheObjectOrEachParticleAndRestartsEveryLoop()
	{
		Play.Fresh("main");
		GameObject coin = Object.Instantiate(Play.Root<SceneRoot_Game>().CoinEffect1);
		Player.Frames(0.4f);
		// CoinEffect1 has grown to about 1.4 at 0.4 s. At 0.6 s it is back near 1, which shows the
		// loop restarted.
		Assert.InRange(coin.transform.localScale.x, 1.3f, 1.5f);
		Player.Frames(0.2f);
		Assert.InRange(coin.transform.localScale.x, 1f, 1.2f);
		GameObject kill = (GameObject)Object.Instantiate(Resources.Load("KillEffect"));
		Player.Frames(0.5f);
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[10];
		// On a particle system the scaler sizes each particle, and all ten live particles are near
		// size 2 at 0.5 s.
		Assert.Equal(10, kill.GetComponent<ParticleSystem>().GetParticles(particles));
		Assert.InRange(particles[0].size, 1.9f, 2.1f);
	}

	[Fact]
	public void TheGachaEffectSwingsAroundItsOwnStartAngle()
	{
		Play.Fresh("gacha");
		GameObject effect = Object.Instantiate(Play.Root<SceneRoot_Gacha>().G5Effect);
		effect.transform.localEulerAngles = new Vector3(0, 0, 30);
		Host.Step(Player.Frame);
		// The swing is measured from the object's own start angle: with z set to 30, one frame
		// later z is -150, which is 180 below it.
		Assert.Equal(-150, effect.transform.localEulerAngles.z);
		Player.Frames(0.5f);
		Assert.InRange(effect.transform.localEulerAngles.z, 200, 210);
	}

	[Fact]
	public void TheUVOffsetScrollsOnARawImageOrARenderersMaterial()
	{
		Play.Fresh();
		RawImage sky = GameObject.Find("BG").GetComponent<RawImage>();
		float start = sky.uvRect.x;
		Player.Frames(1);
		// The BG RawImage scrolls about 0.05 of its uvRect per second and keeps its width at 1.
		// The Clouds material scrolls about 0.1 per second.
		Assert.InRange(sky.uvRect.x - start, 0.045f, 0.055f);
		Assert.Equal(1, sky.uvRect.width);
		Application.LoadLevel("main");
		Player.Frames(1.05f);
		Assert.InRange(GameObject.Find("Clouds").GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex").x, 0.09f, 0.11f);
	}

	[Fact]
	public void ABeastsFramesStepFromCellToCellOfItsSpriteSheet()
	{
		Play.Fresh("main");
		Player.Frames(0.3f);
		TALLENOR_UVAnimation friend = GameObject.Find("Friend_001(Clone)").GetComponent<TALLENOR_UVAnimation>();
		RawImage sheet = friend.GetComponent<RawImage>();
		int frame = friend.currentFrame;
		float x = sheet.uvRect.x;
		Player.Frames(0.2f);
		Assert.NotEqual(frame, friend.currentFrame);
		Assert.NotEqual(x, sheet.uvRect.x);
		// The cell size of 0.25 by 0.5 means a sheet of 4 columns and 2 rows, counted left to
		// right with the top row first. Frame 2 is column 2 of the top row, giving x 0.5 and y
		// 0.5. Frame 5 is column 1 of the bottom row, giving x 0.25 and y 0.
		friend.ShowFrame(2);
		Assert.Equal(new[] { 0.5f, 0.5f, 0.25f, 0.5f }, new[] { sheet.uvRect.x, sheet.uvRect.y, sheet.uvRect.width, sheet.uvRect.height });
		friend.ShowFrame(5);
		Assert.Equal(new[] { 0.25f, 0f }, new[] { sheet.uvRect.x, sheet.uvRect.y });
	}
}
