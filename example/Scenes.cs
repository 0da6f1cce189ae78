/*
 * Registers one builder per scene with Host, and each builder makes in code the objects and
 * prefabs the game's scripts expect to find. A builder calls Common first, which makes the master,
 * the panels and the friend prefabs. It then makes its scene root and fills that root's fields
 * through Fill. Fill reads each spec's prefix and count, Make picks an object for the field's
 * type, and Set writes it by reflection, so every spec must name a real field. Buttons send each
 * click by name to whatever active object bears the scene root's name at that moment.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

/// <summary>
/// The objects that each scene file would hold, and the prefabs. Art is blank placeholders. The
/// scene root is made after the master and the back panel, and wakes before the rest.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Friend kinds: Common makes the prefabs Friend_001 to Friend_012, Home makes Model_001 to
	/// Model_012, and the SNSFriends, icon and text arrays get this many entries.
	/// </summary>
	public const int Friends = 12;
	/// <summary>
	/// Enemy kinds: Game makes Enemy_01 to Enemy_03, and the SNSEnemys and bikkuriSprite arrays get
	/// this many entries.
	/// </summary>
	public const int Enemies = 3;

	/// <summary>
	/// Host runs the builder registered under a name when that scene loads, so loading a name not
	/// registered here fails at the scenes lookup.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene("home", Home);
		Host.RegisterScene("main", Game);
		Host.RegisterScene("character", Character);
		Host.RegisterScene("gacha", Gacha);
		Host.RegisterScene("result", Result);
	}

	static void Home()
	{
		Transform back = Common();
		SceneRoot_Home root = Root<SceneRoot_Home>();
		// Specs go under the back panel, except the '!' ones, which Panel makes at the top level.
		// "HeartIcon:5" fills HeartIcon with HeartIcon0 to HeartIcon4, and "SNSEnemys:" + Enemies
		// reads "SNSEnemys:3".
		Fill(root, back, "coinText", "bestText", "HeartIcon:5", "Mother", "-GachaOffBtn", "GachaBtn", "CENTER", "MainPanel", "-ResultPanel",
			"!Pop_Heart", "!Pop_Help", "!Pop_3Times", "SNSEnemys:" + Enemies, "SNSFriends:" + Friends, "SNSBGs:3", "textureTweet", "VideoButton");
		// This must run after the line above has made GachaOffBtn and ResultPanel, because their
		// transforms are the parents here and on the next line.
		Fill(root, root.GachaOffBtn.transform, "gachaText");
		Fill(root, root.ResultPanel.transform, "currentScoreText", "SNSEnemy", "SNSFriend", "SNSBG", "-ReviewButton");
		// Made through Panel rather than Fill so that OptionPop can be added before its own fields
		// are filled under it; Panel starts it off screen.
		root.Pop_Option = Panel("Pop_Option");
		OptionPop option = root.Pop_Option.AddComponent<OptionPop>();
		// OnTermsPopUp is marked '!', so it becomes a separate top-level panel rather than a child
		// of the option panel, because Fill ignores the parent for panels.
		Fill(option, option.transform, "SE", "BGM", "VIB", "SE_ON", "SE_OFF", "BGM_ON", "BGM_OFF", "VIB_ON", "VIB_OFF", "!OnTermsPopUp");
		root.Pop_Shop = Panel("Pop_Shop");
		Shop shop = root.Pop_Shop.AddComponent<Shop>();
		Fill(shop, shop.transform, "currentCoinText", "PriceText:3", "-HideBG", "!OnTermsPopUp");
		UI("NendAdBanner", null).gameObject.AddComponent<NendAdBanner>();
		// Each method gets a child of the back panel named after it plus Button, such as
		// OnTimeAttackButton, and that child sends the message to the scene root.
		Buttons(back, "OnTimeAttack", "OnEndless", "OnCharacter", "PopShop", "PopOption", "PopHeart", "PopRanking");
		// Which Buttons overload runs depends on GachaBtn's declared type. A GameObject gets the
		// Button itself, and a Component gets a new child named GotoGachaButton.
		Buttons(root.GachaBtn, "GotoGacha");
		root.model = Enumerable.Range(1, Friends).Select(i => Model("Model_" + i.ToString("D3"))).ToArray();
		SpriteSwicher blink = root.VideoButton.AddComponent<SpriteSwicher>();
		blink.targetImage = root.VideoButton.AddComponent<Image>();
		blink.sprite1 = new Sprite { name = "VideoOn" };
		blink.sprite2 = new Sprite { name = "VideoOff" };
		blink.switchTime = 0.5f;
		Tool_UVScrollController sky = UI("BG", back).gameObject.AddComponent<Tool_UVScrollController>();
		sky.gameObject.AddComponent<RawImage>();
		sky.shadertype = Tool_UVScrollController.UV_ShaderTypeEnum.UI;
		sky.MainMapSpeedU = 0.05f;
		root.ReviewButton.AddComponent<iOSAndroidPositionController>().isAndroid = true;
		root.ReviewButton.GetComponent<iOSAndroidPositionController>().pos = new Vector3(0, -300, 0);
		iOSAndroidSwitcher badge = UI("StoreBadge", back).gameObject.AddComponent<iOSAndroidSwitcher>();
		badge.image = badge.gameObject.AddComponent<Image>();
		badge.AndroidSprite = new Sprite { name = "GooglePlay" };
		badge.IOSSprite = new Sprite { name = "AppStore" };
		UI("RestoreButton", shop.transform).gameObject.AddComponent<iOSAndroidSwitcher>().isDestroyOnAndroid = true;
	}

	static void Game()
	{
		Transform back = Common();
		SceneRoot_Game root = Root<SceneRoot_Game>();
		// Set directly, because Fill would make a new object, while the root must point at the
		// panel Common returned.
		root.BackPanel = back;
		// Fill makes these under the back panel. CoinEffect1 and CoinEffect3 become prefabs at
		// once, and Bikkuri, ContinuePanel and ContinueOKPanel become top-level panels.
		Fill(root, back, "bestText", "defaultYouhave", "youhave3Times", "youhave1Times", "MusoGauge", "scoreText", "*CoinEffect1", "*CoinEffect3",
			"-fukidashiImage", "fukiashis:3", "-MusoEffect1", "-MusoEffect2", "*FriendPrefab", "*EnemyPrefab", "!Bikkuri", "bikkuriSprite:" + Enemies,
			"BGImage", "BGImages:3", "!ContinuePanel", "!ContinueOKPanel", "VideoButton");
		Fill(root, root.Bikkuri.transform, "BikkuriImage");
		Transform field = UI("Field", back);
		Fill(root, field, "BackEnemyPanel", "FriendPanel", "FrontEnemyPanel", "CENTER");
		string[] corners = { "TOP_RIGHT", "TOP_LEFT", "BOTTOM_RIGHT", "BOTTOM_LEFT" };
		float[] steps = { 320, 250, 180, 110, 75, 35 };
		foreach (string corner in corners)
		{
			// The signs pick the quadrant. TOP_LEFT gives sx = -1 and sy = 1, so its point sits at
			// (-400, 400) and its END point at (-700, 700).
			float sx = corner.EndsWith("RIGHT") ? 1 : -1, sy = corner.StartsWith("TOP") ? 1 : -1;
			Set(root, corner, UI(corner, field, sx * 400, sy * 400));
			// Six points share the name corner_MOVE and run from 320 out down to 35 in; for
			// TOP_LEFT the first is (-320, 320). The root field must accept a RectTransform array.
			Set(root, corner + "_MOVE", steps.Select(k => UI(corner + "_MOVE", field, sx * k, sy * k)).ToArray());
			Set(root, corner + "_ATK", UI(corner + "_ATK", field, sx * 60, sy * 60));
			Set(root, corner + "_END", UI(corner + "_END", field, sx * 700, sy * 700));
			RectTransform blow = UI(corner + "_BLOW", field, sx * 90, sy * 90);
			blow.gameObject.AddComponent<AutoDisable>();
			blow.gameObject.SetActive(false);
			Set(root, corner + "_BLOW", blow);
		}
		// Enemy prefabs are tagged Enemy, while Common tags the friends Untagged; the D2 format
		// gives Enemy_01 to Enemy_03.
		root.EnemyPrefabs = Enumerable.Range(1, Enemies).Select(i => Beast("Enemy_" + i.ToString("D2"), "Enemy")).ToArray();
		GameObject kill = UI("KillEffect", null).gameObject;
		kill.AddComponent<ParticleSystem>();
		kill.AddComponent<Renderer>();
		Tool_ModelScaler burst = kill.AddComponent<Tool_ModelScaler>();
		burst.isParticle = true;
		burst.scaleSpeed = new Vector3(0, 2, 0);
		Tool_ColorController_ForTintColor fade = kill.AddComponent<Tool_ColorController_ForTintColor>();
		fade.From = Color.white;
		fade.To = new Color(1, 1, 1, 0);
		fade.Timer = 1;
		// Everything is set before Prefab so the prefab carries these settings. As an asset, its
		// components never wake in the scene, and Host files it under the name KillEffect.
		Host.Prefab(kill);
		// Fill's '*' already made these two into prefabs, so the scalers join the prefab objects,
		// not live scene objects.
		foreach (GameObject coin in new[] { root.CoinEffect1, root.CoinEffect3 })
		{
			Tool_ModelScaler grow = coin.AddComponent<Tool_ModelScaler>();
			grow.scaleSpeed = new Vector3(1, 1, 0);
			grow.loopTime = 0.5f;
		}
		root.MusoEffect1.AddComponent<Renderer>();
		Tool_ColorController_ForMainColor glow = root.MusoEffect1.AddComponent<Tool_ColorController_ForMainColor>();
		glow.From = new Color(1, 1, 1, 0);
		glow.To = Color.white;
		glow.WaitTimer = 0.2f;
		glow.Timer = 0.5f;
		Tool_UVScrollController clouds = UI("Clouds", back).gameObject.AddComponent<Tool_UVScrollController>();
		clouds.gameObject.AddComponent<Renderer>();
		clouds.MainMapSpeedU = 0.1f;
		UI("FlickInput", null).gameObject.AddComponent<FlickInput>();
		UI("TouchArea", null).gameObject.AddComponent<IgnoreTouch>();
		for (int i = 0; i < 4; i++)
		{
			FlickButton direction = UI("FlickButton" + i, back).gameObject.AddComponent<FlickButton>();
			direction.gameObject.AddComponent<Image>();
			direction.ID = i;
		}
	}

	static void Character()
	{
		Transform back = Common();
		SceneRoot_Character root = Root<SceneRoot_Character>();
		// These specs give twelve-entry arrays, one slot per friend, named icon0 to icon11 and
		// text0 to text11.
		Fill(root, back, "coinText", "Grid", "icon:" + Friends, "text:" + Friends, "BuyBtn", "SelectBtn", "HideScreen", "!BuyPopUp", "Mother", "ModelTarget", "NameText");
		RectTransform parts = UI("GridParts", null);
		SetImage setImage = parts.gameObject.AddComponent<SetImage>();
		setImage.target = parts.gameObject.AddComponent<Image>();
		setImage.btn = parts.gameObject.AddComponent<IconButton>();
		setImage.btn.Lock = UI("Lock", parts).gameObject;
		// Lock is a child of parts, so Prefab takes it out of the scene with the rest. The field
		// gets the prefab object itself, not a copy.
		root.GridParts = Host.Prefab(parts.gameObject);
		Buttons(back, "OnBackPressed");
		Buttons(root.BuyBtn, "OnBuyPressed");
		Buttons(root.SelectBtn, "OnSelectPressed");
	}

	static void Gacha()
	{
		Transform back = Common();
		SceneRoot_Gacha root = Root<SceneRoot_Gacha>();
		// The '-' objects start inactive and the three '*' effects become prefabs, so only
		// PreyButton, BackButton and Prey1 show at first.
		Fill(root, back, "PreyButton", "-CloseButton", "BackButton", "Prey1", "-Prey2", "-G5", "-G20", "-G100", "-G5C", "-G20C", "-G100C",
			"*G5Effect", "*G20Effect", "*G100Effect");
		Buttons(root.PreyButton, "OnPreyPressed");
		Buttons(root.BackButton, "OnBackPressed");
		// These effects are prefabs already, so the animation settings stay on the prefab objects,
		// which are no longer in the scene.
		foreach (GameObject effect in new[] { root.G5Effect, root.G20Effect, root.G100Effect })
		{
			Tool_MoveRotateAnimation fly = effect.AddComponent<Tool_MoveRotateAnimation>();
			fly.moveTarget = new Vector3(0, 200, 0);
			fly.moveTime = 1;
			fly.loopTypeMove = iTween.LoopType.loop;
			fly.rotateTarget = new Vector3(0, 0, 180);
			fly.rotateTime = 0.5f;
			fly.loopTypeRotate = iTween.LoopType.pingPong;
		}
	}

	static void Result()
	{
		Transform back = Common();
		SceneRoot_Result root = Root<SceneRoot_Result>();
		Fill(root, back, "coinText", "maxScoreText", "currentScoreText", "-CoinEffect", "!Pop_Review", "!Pop_Tweet", "textureTweet");
		Buttons(back, "OnHome", "OnRetry", "OnCharacter");
	}

	/// <summary>What every scene holds: the master, the back and front panels, the ad plug-in, Youhave, the friends.</summary>
	static Transform Common()
	{
		// Master comes first, so its components are queued for waking ahead of those of the panels
		// and the scene root.
		Master();
		RectTransform back = UI("BackPanel", null);
		back.gameObject.AddComponent<FloatUIObject>();
		back.gameObject.AddComponent<Shaker>();
		UI("FrontPanel", null);
		UI("AdstirInterstitialPlugin", null).gameObject.AddComponent<AdstirInterstitialPlugin>();
		Youhave youhave = UI("Youhave", back, 250, 600).gameObject.AddComponent<Youhave>();
		youhave.coinText = youhave.gameObject.AddComponent<Text>();
		// The returned prefabs are not kept here; Host.Prefab files each one under its name,
		// Friend_001 to Friend_012.
		for (int i = 1; i <= Friends; i++) Beast("Friend_" + i.ToString("D3"), "Untagged");
		return back;
	}

	/// <summary>The master object as every scene holds it; a scene change keeps the first one.</summary>
	static void Master()
	{
		// The constructor adds every component, so all of them exist before the fields below are
		// set.
		GameObject master = new GameObject("Master", typeof(MasterManager), typeof(StorageColor), typeof(NetworkManager), typeof(SceneManager),
			typeof(SoundManager), typeof(RankingControll), typeof(BillingControll), typeof(PlayButton),
			typeof(VoxelBusters.NativePlugins.Demo.TwitterControll), typeof(InterstitialReceiver));
		MasterManager manager = master.GetComponent<MasterManager>();
		manager.Yellow = TopMessage("Yellow");
		manager.Red = TopMessage("Red");
		SoundManager sound = master.GetComponent<SoundManager>();
		// Fourteen SE prefabs, SE0 to SE13, and two BGM prefabs, BGM0 and BGM1, each hold one
		// AudioSource; StorageManager's SE and BGM values index these arrays.
		sound.SE = Enumerable.Range(0, 14).Select(i => Host.Prefab(new GameObject("SE" + i, typeof(AudioSource)))).ToArray();
		sound.BGM = Enumerable.Range(0, 2).Select(i => Host.Prefab(new GameObject("BGM" + i, typeof(AudioSource)))).ToArray();
		// The billing plug-in's settings asset: the three coin products, and what each gives.
		if (NPSettings.Billing.Products.Count == 0)
		{
			// NPSettings is static and stays across scene loads, so the count check above keeps a
			// rebuilt master from adding the three products again.
			NPSettings.Billing.Products.Add(new BillingProduct { Name = "300 Gold", ProductIdentifier = "gold_300", LocalizedPrice = "¥120" });
			NPSettings.Billing.Products.Add(new BillingProduct { Name = "1000 Gold", ProductIdentifier = "gold_1000", LocalizedPrice = "¥360" });
			NPSettings.Billing.Products.Add(new BillingProduct { Name = "3500 Gold", ProductIdentifier = "gold_3500", LocalizedPrice = "¥1,000" });
		}
		master.GetComponent<BillingControll>().GetCoin = new[] { 300, 1000, 3500 };
	}

	static GameObject TopMessage(string name)
	{
		// Each message object starts at (0, 500) at the top level and has its own Text child named
		// Message. The stored object is the prefab.
		RectTransform message = UI(name, null, 0, 500);
		message.gameObject.AddComponent<FloatUIObject>();
		message.gameObject.AddComponent<TopMessage>().text = UI("Message", message).gameObject.AddComponent<Text>();
		return Host.Prefab(message.gameObject);
	}

	/// <summary>A friend or enemy prefab: Character, its animation with one entry per direction on a 4 x 2 sheet of eight frames on its RawImage, a RectTransform.</summary>
	static GameObject Beast(string name, string tag)
	{
		GameObject beast = UI(name, null).gameObject;
		beast.tag = tag;
		beast.AddComponent<Character>();
		TALLENOR_UVAnimation anim = beast.AddComponent<TALLENOR_UVAnimation>();
		anim.AnimationConst = new[] { "0-1", "2-3", "4-5", "6-7" };
		anim.isReverse = new[] { false, true, false, true };
		anim.ChangeTimer = 0.2f;
		beast.AddComponent<RawImage>();
		anim.isRawImage = true;
		anim.XSlice = 4;
		anim.YSlice = 2;
		return Host.Prefab(beast);
	}

	/// <summary>A friend's 3D model prefab for the home screen: a blank renderer at half scale.</summary>
	static GameObject Model(string name)
	{
		GameObject model = new GameObject(name, typeof(Renderer));
		model.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		return Host.Prefab(model);
	}

	/// <summary>A Button for each method, wired to the scene root as in the scene file, with its click sound.</summary>
	static void Buttons(Component parent, params string[] methods)
	{
		foreach (string method in methods) Buttons(UI(method + "Button", parent.transform).gameObject, method);
	}

	static void Buttons(GameObject button, string method)
	{
		// The root is looked up by name at click time, so a listener made now reaches whichever
		// scene root is active later. If none is active, Find gives null and the click throws.
		button.AddComponent<Button>().onClick.AddListener(() => GameObject.Find(TallenorLibCore.SceneRootObjectName).SendMessage(method));
		button.AddComponent<ButtonSE>();
	}

	static T Root<T>() where T : SceneRootBase
	{
		return UI(TallenorLibCore.SceneRootObjectName, null).gameObject.AddComponent<T>();
	}

	static RectTransform UI(string name, Transform parent, float x = 0, float y = 0)
	{
		RectTransform rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
		// With worldPositionStays false, the x and y set next are local to parent; a null parent
		// leaves the object at the top level.
		rect.SetParent(parent, false);
		rect.localPosition = new Vector3(x, y, 0);
		return rect;
	}

	static GameObject Panel(string name)
	{
		GameObject panel = UI(name, null).gameObject;
		// isOutOnAwake makes FloatUIObject move the panel off screen as soon as it wakes.
		panel.AddComponent<FloatUIObject>().isOutOnAwake = true;
		return panel;
	}

	/// <summary>
	/// Gives each named field of script an object of its type made under parent: "NAME:N" an array of
	/// N, "-NAME" inactive at first, "*NAME" a prefab, "!NAME" a panel that slides in (FloatUIObject).
	/// </summary>
	static void Fill(Component script, Transform parent, params string[] fields)
	{
		foreach (string spec in fields)
		{
			// "!Pop_Heart" gives Pop_Heart and "SNSBGs:3" gives SNSBGs, because only the part
			// before a colon names the field.
			string name = spec.TrimStart('-', '*', '!').Split(':')[0];
			// If a spec names no field of script, GetField returns null and reading FieldType then
			// throws.
			Type type = script.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).FieldType;
			if (type.IsArray)
			{
				// An array spec without ":N" throws here. Its prefix is ignored, since the loop
				// continues before the '-', '*' and '!' checks, and the elements are named name0,
				// name1 and so on.
				Array array = Array.CreateInstance(type.GetElementType(), int.Parse(spec.Split(':')[1]));
				for (int i = 0; i < array.Length; i++) array.SetValue(Make(type.GetElementType(), name + i, parent), i);
				Set(script, name, array);
				continue;
			}
			// A '!' spec ignores parent. A GameObject field gets the panel itself; any other type
			// gets the panel's component of that type, which Panel gives only for Transform,
			// RectTransform and FloatUIObject, and otherwise null.
			GameObject panel = spec.StartsWith("!") ? Panel(name) : null;
			object made = panel == null ? Make(type, name, parent) : type == typeof(GameObject) ? panel : panel.GetComponent(type);
			GameObject go = (made as GameObject) ?? (made as Component)?.gameObject;
			// Only the first character is checked, so a spec carries at most one of the '-', '*'
			// and '!' effects.
			if (spec.StartsWith("-")) go.SetActive(false);
			if (spec.StartsWith("*")) Host.Prefab(go);
			Set(script, name, made);
		}
	}

	static object Make(Type type, string name, Transform parent)
	{
		// Sprite and Texture2D fields get bare named objects with no GameObject, so a '-' or '*'
		// on such a field throws at go.
		if (type == typeof(Sprite)) return new Sprite { name = name };
		if (type == typeof(Texture2D)) return new Texture2D { name = name };
		if (type == typeof(GameObject)) return UI(name, parent).gameObject;
		if (type == typeof(Transform) || type == typeof(RectTransform)) return UI(name, parent);
		if (type == typeof(NumberDisplay)) return Digits(name, parent);
		return UI(name, parent).gameObject.AddComponent(type);
	}

	static NumberDisplay Digits(string name, Transform parent)
	{
		NumberDisplay digits = UI(name, parent).gameObject.AddComponent<NumberDisplay>();
		digits.Number = Enumerable.Range(0, 5).Select(i => UI(name + i, digits.transform).gameObject.AddComponent<Image>()).ToArray();
		digits.Base = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray();
		return digits;
	}

	static void Set(object script, string field, object value)
	{
		// The field is looked up with the same flags as in Fill. The value must be assignable to
		// the field's type, and an unknown name throws.
		script.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, value);
	}
}
