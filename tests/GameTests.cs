/*
 * Drives the game scene with scripted input and checks its rules for the drawn rider, cannons,
 * coins, power-ups, fire rings, tokens and letters, deaths, game over, continue and pause. Each
 * test seeds saved preferences, loads the level from the menu, then chains the helpers in order.
 * Land waits for a seat in a cannon, Fly lands and fires, Fall waits for the barrel to point down
 * and fires into the void, and Over falls and waits out the game-over screen. Results are read
 * back from UI text, sprites, saved preferences and static fields of Mananger and Personagem.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
	/// <summary>
	/// Preference key and value pairs for a three-slot roster, with slots 2 and 3 named and both of
	/// those riders marked owned with 1. With this data the first test expects lives of 3 and a
	/// rider drawn from bonecos_0, bonecos_5 and bonecos_7.
	/// </summary>
	static readonly object[] Three = { "slotsQuant", 3, "slotPlayerName2", "bonecos_5", "slotPlayerName3", "bonecos_7", "bonecos_5", 1, "bonecos_7", 1 };
	static Transform Rider => Find("Player").transform;
	/// <summary>
	/// Both the static flag and a parent transform are required, so a rider that is flagged but not
	/// yet attached to a barrel does not count as seated.
	/// </summary>
	static bool Seated => Personagem.inCannon && Rider.parent != null;
	static int Barrels => GameObject.FindGameObjectsWithTag("barrel").Length;
	/// <summary>
	/// Reads the renderer's enabled flag, not whether the object is active, so a glow that is
	/// present but switched off reads false.
	/// </summary>
	static bool Shown(string name) => Get<SpriteRenderer>(name).enabled;

	static void Start(params object[] prefs) { Enter(prefs); }
	/// <summary>
	/// Enter puts inTutorial 10 ahead of the caller's pairs, and the tutorial test shows that a
	/// later inTutorial overrides it. Clicks given in menu run on the menu screen before loadGame,
	/// and the 0.1 s wait gives the level time to load.
	/// </summary>
	static void Enter(object[] prefs, params string[] menu)
	{
		Menu(new object[] { "inTutorial", 10 }.Concat(prefs).ToArray());
		Run(menu);
		Run("click loadGame", "wait 0.1");
	}
	/// <summary>
	/// Land fails the test when the rider is not seated within 4 s.
	/// </summary>
	static void Land() { Assert.True(Until(() => Seated, 4)); }
	/// <summary>
	/// Fly requires the shot to be taken. It then waits up to 1 s for the rider to leave the
	/// barrel, but does not assert that he did.
	/// </summary>
	static void Fly() { Land(); Assert.True(Shoot()); Until(() => !Personagem.inCannon, 1); }
	/// <summary>
	/// Fall waits until the rider's up vector has y below -0.8, which is within about 37° of
	/// straight down, so the tap fires him downward to his death.
	/// </summary>
	static void Fall() { Until(() => Seated && Rider.up.y < -0.8f); Run("tap"); Until(() => !Personagem.inCannon, 1); }
	/// <summary>
	/// Over counts a pause within 3 s as the game-over screen. The 4.5 s wait lets that screen
	/// finish, after which some tests see a different scene loaded.
	/// </summary>
	static void Over() { Fall(); Assert.True(Until(() => Mananger.paused, 3)); Run("wait 4.5"); }

	// The levels place coins, power-ups, tokens, letters and rings as clones of these prefabs; one goes where the flying rider is.
	static GameObject Drop(string prefab, float dy = 0) => (GameObject)Object.Instantiate(Resources.Load("Prefabs/" + prefab), Rider.position + new Vector3(0, dy), Quaternion.identity);
	// Save.Load names and tags a level's letter so; its sprite is the next letter of the word.
	static GameObject Letter(float dy = 0) { GameObject g = Drop("moeda7", dy); g.name = "letraNew"; g.tag = "letra"; return g; }

	[Fact]
	public void Start_DrawsARiderFromTheRosterAndLoadsALevel()
	{
		Start(Three);
		Assert.Contains(Sprite("Player"), new[] { "bonecos_0", "bonecos_5", "bonecos_7" });
		Assert.Equal("3", Text("vidasTXT"));
		Assert.NotEqual(0, Barrels);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("coin"));
		Land();
		Assert.Equal("0", Text("tirosdecanhao"));
		// A name saved in two slots goes with the rider drawn, and no other.
		Start("slotsQuant", 3, "slotPlayerName2", "bonecos_5", "slotPlayerName3", "bonecos_5", "bonecos_5", 1);
		// In this three-slot roster, drawing the duplicated bonecos_5 leaves 2 lives, while
		// drawing the slot-1 rider leaves 3.
		Assert.Equal(Sprite("Player") == "bonecos_5" ? "2" : "3", Text("vidasTXT"));
		NoExceptions();
	}

	[Fact]
	public void Cannons_CaptureSpinFireSpeedUpAndCombo()
	{
		Start();
		// This is the barrel count at load, so the later comparison shows that capturing the rider
		// adds barrels ahead.
		int level = Barrels;
		Land();
		Transform first = Rider.parent;
		Assert.Equal("canon0", first.name);
		Assert.True(Barrels > level);
		// Speed is 155 at the first capture and 160 after one more cannon, a step of 5.
		Assert.Equal(155, Mananger.speed);
		float a = first.eulerAngles.z;
		Run("wait 0.5");
		// The barrel turns by itself while the rider sits in it.
		Assert.NotEqual(a, first.eulerAngles.z);
		Fly();
		Assert.Null(Rider.parent);
		Land();
		Assert.NotSame(first, Rider.parent);
		Assert.Equal("1", Text("tirosdecanhao"));
		Assert.Equal(160, Mananger.speed);
		// A quick landing gives a combo of 1, and 3 s of waiting in the cannon resets it to 0.
		Assert.Equal(1, Mananger.Combo);
		Run("wait 3");
		Assert.Equal(0, Mananger.Combo);
		NoExceptions();
	}

	[Fact]
	public void Coins_CountAndDoubleUnderTheirPowerUp()
	{
		// Coin returns the score once the dropped coin is gone, or -1 when it lasts 1 s, so a
		// missed pickup shows up as a wrong number rather than a timeout. A plain coin gives 5,
		// and a saved x2I starts the game with double coins, which gives 10 and shows the moedas
		// icon.
		int Coin(params object[] prefs)
		{
			Start(prefs);
			Fly();
			GameObject c = Drop("moeda2");
			return Until(() => c == null, 1) ? int.Parse(Text("pontosPosi")) : -1;
		}
		Assert.Equal(5, Coin());
		Assert.Equal(10, Coin("x2I", 1));
		Assert.Equal("moedas", Sprite("boxpowerups/ima"));
		NoExceptions();
	}

	[Fact]
	public void PowerUp_IsPickedAndEndsAfterItsTimeOrAtADeath()
	{
		bool On() => Find("boxpowerups") != null;
		// Counts the rider's children whose names end in PowerUP, which are the visible effects of
		// the active power-up.
		int Effects() => Enumerable.Range(0, Rider.childCount).Count(i => Rider.GetChild(i).name.EndsWith("PowerUP"));
		// With both gadget levels at 2, the picked power-up's box is still up 6.8 s after pickup
		// and gone by 7.1 s. Its effect child is removed within another 0.1 s.
		Start("magnetic", 2, "dobro", 2);
		Fly();
		Drop("moeda4");
		Run("wait 0.1");
		Assert.True(On());
		Assert.Equal(1, Effects());
		Run("wait 6.7");
		Assert.True(On());
		Run("wait 0.3");
		Assert.False(On());
		Run("wait 0.1");
		Assert.Equal(0, Effects());
		// In the second run a death ends the power-up: its box is gone 0.1 s after the game-over
		// pause.
		Start();
		Fly();
		Drop("moeda4");
		Run("wait 0.1");
		Fall();
		Assert.True(Until(() => Mananger.paused, 3));
		Run("wait 0.1");
		Assert.False(On());
		NoExceptions();
	}

	[Fact]
	public void FireRing_BurnsTheRiderAndCountsTheRingGoal()
	{
		Start("objetivo0", "atravessar", "objetivo1", "morrer", "objetivo2", "canhao", "atravessar", 4);
		Fly();
		Run("wait 0.1");
		Assert.True(Until(() => Mathf.Abs(Rider.GetComponent<Rigidbody2D>().velocity.y) < 100, 2));
		Drop("moeda3");
		Run("wait 0.1");
		Assert.Equal(5, Pref("atravessar"));
		Assert.True(Shown("boxobj/brilho1"));
		Assert.Equal(Color.white, Get<SpriteRenderer>("Player").color);
		// A ring dropped 110 below the rider burns him: his sprite turns black and his fogo child
		// is shown.
		Drop("moeda3", -110);
		Run("wait 0.1");
		Assert.Equal(Color.black, Get<SpriteRenderer>("Player").color);
		Assert.True(Rider.Find("fogo").gameObject.activeSelf);
		GameObject coin = Drop("moeda2");
		Run("wait 0.1");
		// A coin dropped on the burning rider is left without a parent.
		Assert.Null(coin.transform.parent);
		// The burnt rider dies within 5 s without reaching a cannon, so the shot count stays 0 and
		// his colour and fire are reset.
		Assert.True(Until(() => Mananger.paused, 5));
		Assert.Equal("0", Text("tirosdecanhao"));
		Assert.Equal(Color.white, Get<SpriteRenderer>("Player").color);
		Assert.False(Rider.Find("fogo").gameObject.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void TokensAndLetters_AreCollectedAndTheWordCompletesTheGoal()
	{
		// Letters spell the galaxy goal. The letter placed 300 below is never reached, so it shows
		// which letter the word expects next.
		Start("objetivo0", "galaxy", "objetivo1", "morrer", "objetivo2", "canhao");
		Fly();
		GameObject token = Drop("moeda6"), far = Letter(-300);
		Letter();
		Run("wait 0.5");
		Assert.True(token == null);
		// One token is counted, and the first letter taken shows the far letter's next sprite as
		// A.
		Assert.Equal(1, Mananger.tokens);
		Assert.Equal("A", far.GetComponent<SpriteRenderer>().sprite.name);
		GameObject g = Find("G");
		// Each collected letter appears as a G object under the UI camera, and the first one sits
		// at local x -100.
		Assert.Equal(Mananger.uiCamera.transform, g.transform.parent);
		Assert.Equal(-100, g.transform.localPosition.x, 1);
		for (int i = 0; i < 5; i++) Letter();
		Run("wait 0.1");
		// Six letters complete the word: the goal is saved as 1 and its glow lights. One second
		// later the letters are removed and the far letter expects G again.
		Assert.Equal(6, Engine.Objects("G").Count());
		Assert.Equal(1, Pref("galaxy"));
		Assert.True(Shown("boxobj/brilho1"));
		Run("wait 1");
		Assert.Empty(Engine.Objects("G"));
		Assert.Equal("G", far.GetComponent<SpriteRenderer>().sprite.name);
		NoExceptions();
	}

	[Fact]
	public void Fall_GivesBackTheFlightsItemsAsAddedKeepsEarlierFlightsAndBringsTheNextRider()
	{
		// Double coins for 35 s: the flight's coin of 5 adds 10, and the fall takes back 10.
		Start(Three.Concat(new object[] { "x2I", 1, "dobro", 30 }).ToArray());
		// The coin dropped in flight is kept because the rider lands. The 3 s wait lets the combo
		// lapse before the score and rider are recorded.
		Fly();
		Drop("moeda2");
		Land();
		Run("wait 3");
		Transform cannon = Rider.parent;
		string score = Text("pontosPosi"), rider = Sprite("Player");
		Fall();
		// The double-coin power-up outlives the fall.
		Assert.Equal(PowerUp.Dobro, Mananger.instance.POWERUPATV);
		// Drop uses the rider's position at the call, so the coin, token and letter placed in this
		// frame share the spot recorded in at.
		Vector3 at = Drop("moeda2").transform.position;
		Drop("moeda6");
		Letter();
		Run("wait 0.1");
		Assert.Equal(1, Mananger.tokens);
		Assert.NotNull(Find("G"));
		// Losing a life brings the next rider, a different sprite, and lowers the lives text from
		// 3 to 2.
		Assert.True(Until(() => Text("vidasTXT") == "2"));
		Assert.NotEqual(rider, Sprite("Player"));
		// The next rider is placed 400 above the grandparent of the cannon he fell from.
		Assert.Equal(400, Rider.position.y - cannon.parent.parent.position.y, 0);
		Run("wait 0.5");
		// Half a second later the score, tokens and letters are back to their values from before
		// the lost flight.
		Assert.Equal(score, Text("pontosPosi"));
		Assert.Equal(0, Mananger.tokens);
		Assert.Null(Find("G"));
		// Each item taken during the lost flight is put back where it was placed.
		foreach (string item in new[] { "moeda2(Clone)", "moeda6(Clone)", "letraNew" })
			Assert.Contains(Engine.Objects(item), c => c.transform.position == at);
		Land();
		// The new rider lands in the same cannon that the old one fell from.
		Assert.Same(cannon, Rider.parent);
		NoExceptions();
	}

	[Fact]
	public void GameOver_CountsSavesPostsRewardsAndShowsTheAd()
	{
		// The game signs in from the menu before loading and starts with 100 coins, an ad flag and
		// the start goal at 4.
		Enter(new object[] { "Moedas", 100, "showAd", 1, "objetivo0", "comecar", "objetivo1", "morrer", "objetivo2", "canhao", "comecar", 4 }, "click Facebook_icon", "wait 1");
		Fly();
		Fly();
		Land();
		Run("wait 3");
		int coins = int.Parse(Text("pontosPosi"));
		Over();
		Assert.Equal("2", Text("gameOver_cannon"));
		Assert.Equal("" + coins, Text("gameOver_moedas"));
		// Saved coins are the 100 held, plus the coins of the run, plus a further 150 that the
		// game adds.
		Assert.Equal(100 + coins + 150, Pref("Moedas"));
		Assert.Equal("" + Pref("Moedas"), Text("gameOver_moedastotal"));
		// Two cannons reached beats no saved score, so the score becomes 2 and the record badge
		// shows. The score post is logged as a success.
		Assert.Equal(2, Pref("Score"));
		Assert.True(Shown("newrecord"));
		Assert.Contains("Result: {\"success\":true}", Engine.Log);
		// The first continue costs 50. The first goal tab shows its check, and the next goal asks
		// for 4 more deaths after the one in this run.
		Assert.Equal("50", Text("BTNcontinue/text"));
		Assert.Equal("chack", Sprite("aba-objetivo1/chack"));
		Assert.Equal(("Die 4 times", "objetivos_1"), (Text("aba-objetivo2/txt"), Sprite("box-objetivo2/objetivo")));
		// The start goal is replaced in the first goal slot and its counter is reset to 0.
		Assert.NotEqual("comecar", PlayerPrefs.GetString("objetivo0"));
		Assert.Equal(0, Pref("comecar"));
		// The saved ad flag makes the game show an interstitial ad and then clears the flag.
		Assert.Contains("Ad shown: interstitial ca-app-pub-0000000000000000/0000000000", Engine.Log);
		Assert.Equal(0, Pref("showAd"));
		NoExceptions();
	}

	[Fact]
	public void GameOver_EndsTheTutorialInTheShopOrOpensTheTokenScene()
	{
		// With inTutorial 0, game over returns to the menu scene. It moves the tutorial to stage
		// 2, grants 1000 coins and, 2 s later, has the camera on the shop at x 2000.
		Start("inTutorial", 0);
		Over();
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(2, Pref("inTutorial"));
		Assert.Equal(1000, Pref("Moedas"));
		Run("wait 2");
		Assert.Equal(2000, Find("CameraTarget").transform.position.x, 0);
		Start();
		Fly();
		Drop("moeda6");
		Land();
		Over();
		// A token collected during the run sends the game over to scene 2.
		Assert.Equal(2, Application.loadedLevel);
		NoExceptions();
	}

	[Fact]
	public void Continue_PaysItsPriceKeepsTheTokensThenReplayAndShop()
	{
		// The run with 500 coins collects a coin and a token in a completed flight, then dies.
		Start("Moedas", 500);
		Fly();
		Drop("moeda2");
		Drop("moeda6");
		Land();
		Fall();
		Assert.True(Until(() => Mananger.paused, 3));
		Run("wait 3.5");
		// The total is read after 3.5 s, once the game-over count has settled.
		int total = int.Parse(Text("gameOver_moedastotal"));
		Run("click BTNcontinue", "wait 1");
		// A continue takes 50 coins, unpauses the game and leaves one life. It resets the score
		// text to 0 but keeps the token.
		Assert.Equal(total - 50, Pref("Moedas"));
		Assert.False(Mananger.paused);
		Assert.Equal(("1", "0", 1, 1), (Text("vidasTXT"), Text("pontosPosi"), Mananger.tokens, Application.loadedLevel));
		Land();
		Fall();
		Assert.True(Until(() => Mananger.paused, 3));
		// The second continue costs 100. When it is not taken, the held token leads to scene 2.
		Assert.Equal("100", Text("BTNcontinue/text"));
		Run("wait 4.5");
		Assert.Equal(2, Application.loadedLevel);
		Start();
		Over();
		// Replay reloads scene 1 unpaused, and the shop button returns to the menu with the camera
		// on the shop.
		Run("click replay", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(Mananger.paused);
		Land();
		Over();
		Run("click BTNLoja", "wait 2");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(2000, Find("CameraTarget").transform.position.x, 0);
		NoExceptions();
	}

	[Fact]
	public void Pause_StopsTheCannonAndTheTapAndResumes()
	{
		Start();
		Land();
		Transform cannon = Rider.parent;
		Run("click pause", "wait 0.5");
		// Pausing fades the preto overlay to alpha 0.7. While paused the barrel stops turning and
		// a tap does not fire.
		Assert.Equal(0.7f, Get<SpriteRenderer>("preto").color.a, 2);
		float a = cannon.eulerAngles.z;
		Run("wait 1", "tap", "wait 0.2");
		Assert.Equal(a, cannon.eulerAngles.z);
		Assert.Same(cannon, Rider.parent);
		Run("click pause", "wait 0.5");
		// Unpausing clears the overlay, and the barrel turns again.
		Assert.Equal(0, Get<SpriteRenderer>("preto").color.a, 2);
		Assert.NotEqual(a, cannon.eulerAngles.z);
		Fly();
		Land();
		// The tap made during the pause did not count as a shot, so one shot after resuming reads
		// 1.
		Assert.Equal("1", Text("tirosdecanhao"));
		NoExceptions();
	}

	[Fact]
	public void Objectives_ProgressUnlockDescribeAndStayAcrossRuns()
	{
		// Goals opens the pause panel to read the three goal texts and then closes it, so the game
		// keeps running between reads.
		string Goals() { Run("click pause", "wait 0.1"); string t = Text("aba-objetivo1/txt") + "|" + Text("aba-objetivo2/txt") + "|" + Text("aba-objetivo3/txt"); Run("click pause"); return t; }
		Start(Three.Concat(new object[] { "objetivo0", "morrer", "objetivo1", "comecar", "objetivo2", "atravessar", "comecar", 3, "atravessar", 3 }).ToArray());
		Land();
		// The death goal's text counts down from 5 to 4 after one death.
		Assert.Equal("Die 5 times|Start 1 times|jump trought 2 rings of fire", Goals());
		Fall();
		Until(() => Text("vidasTXT") == "2");
		Land();
		Assert.Equal("Die 4 times|Start 1 times|jump trought 2 rings of fire", Goals());
		Fall();
		Land();
		Over();
		Run("click replay", "wait 0.7");
		// After replay the goal box sits at the height of the coin counter and shows the completed
		// goal with its glow.
		Assert.Equal(Find("moedas").transform.position.y, Find("boxobj").transform.position.y, 0);
		Assert.Equal("objetivos_4", Sprite("boxobj/objetivo"));
		Assert.True(Shown("boxobj/brilho1"));
		Land();
		Assert.Equal("Die 5 times|Start 0 times|jump trought 2 rings of fire", Goals());
		// The death goal keeps its place in the first goal slot across runs.
		Assert.Equal("morrer", PlayerPrefs.GetString("objetivo0"));
		NoExceptions();
	}

	[Fact]
	public void Rules_TapsTurningCannonsComboAndTheCountAcrossLevels()
	{
		Start(Three);
		Land();
		Transform cannon = Rider.parent;
		// A click on the score text does not fire the cannon.
		Run("click pontosPosi", "wait 0.3");
		Assert.Same(cannon, Rider.parent);
		Fly();
		Fly();
		Land();
		Run("wait 1");
		// After two shots the third cannon holds its local angle at 310 over two seconds.
		Assert.Equal(310, Rider.parent.localEulerAngles.z, 0);
		Run("wait 1");
		Assert.Equal(310, Rider.parent.localEulerAngles.z, 0);
		Fly();
		Land();
		Run("wait 3");
		Fly();
		Land();
		// A landing after a 3 s stay in the previous cannon gives a combo of 0, and an immediate
		// landing after that gives 1.
		Assert.Equal(0, Mananger.Combo);
		Fly();
		Land();
		Assert.Equal(1, Mananger.Combo);
		Assert.Equal("5", Text("tirosdecanhao"));
		Fall();
		Until(() => Text("vidasTXT") == "2");
		// A death resets the combo to 0.
		Assert.Equal(0, Mananger.Combo);
		NoExceptions();
	}

	[Fact]
	public void Rules_GameOverWithoutCoinsRecordLoginOrAd()
	{
		// A saved best of 1 is matched but not beaten by one shot, so there is no record. Without
		// coins there is no continue button, and without a sign-in there is no post.
		Start("Score", 1);
		Fly();
		Land();
		Over();
		Assert.Equal("1", Text("gameOver_cannon"));
		Assert.Null(Find("BTNcontinue"));
		Assert.Equal(0, Pref("newRecord"));
		Assert.False(Shown("newrecord"));
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Result:"));
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Ad shown"));
		// Without the ad flag no ad is logged and the flag stays 1. The game also stays in scene
		// 1.
		Assert.Equal(1, Pref("showAd"));
		Assert.Equal(1, Application.loadedLevel);
		NoExceptions();
	}

	[Fact]
	public void Rules_PowerUpsMagnetOnlyInFlightAndTheClockStopsWhenPaused()
	{
		bool On() => Find("boxpowerups") != null;
		// A saved imaI starts the magnet. A coin 190 above the seated rider stays for a second,
		// and it is pulled within 1 s once he flies.
		Start("imaI", 1);
		Assert.Equal("ima", Sprite("boxpowerups/ima"));
		Land();
		GameObject c = Drop("moeda2", 190);
		Run("wait 1");
		Assert.True(c != null);
		Fly();
		Assert.True(Until(() => c == null, 1));
		Start("x2I", 1);
		Land();
		// Ten seconds of pause do not use up the double-coin time: it is still on after resuming
		// and ends within the next 4.5 s.
		Run("click pause", "wait 10", "click pause");
		Assert.True(On());
		Assert.True(Until(() => !On(), 4.5f));
		NoExceptions();
	}

	[Fact]
	public void Rules_ObjectivesCannonGoalAtTheThirdAndInactiveGoals()
	{
		// The cannon goal completes on the third cannon landed, lighting the glow and showing
		// objetivos_3. The start counter stays 0.
		Start("objetivo0", "canhao", "objetivo1", "morrer", "objetivo2", "moedas");
		Fly();
		Fly();
		Land();
		Assert.False(Shown("boxobj/brilho1"));
		Fly();
		Land();
		Assert.True(Shown("boxobj/brilho1"));
		Assert.Equal("objetivos_3", Sprite("boxobj/objetivo"));
		Assert.Equal(0, Pref("comecar"));
		// With the saved data cleared, the goals are drawn afresh, and only the three shown count.
		Menu();
		Run("key R", "wait 0.1", "click loadGame", "wait 0.1");
		// After key R clears the data and the level reloads, the list of active goals matches
		// exactly the goals flagged as active.
		Assert.Equal(Objetivos.instance.ativos.OrderBy(g => g), Objetivos.instance.objetivos.Where(g => g.Value.ativo).Select(g => g.Key).OrderBy(g => g));
		NoExceptions();
	}
}
