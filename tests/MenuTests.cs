/*
 * Checks the menu scene: how it shows saved preferences, the sound toggle and camera moves between
 * screens. It also covers the shop's rider carousel, purchases, gadget upgrades and rider slots,
 * the shop tutorial, the rating prompt, the friends ranking and clearing data. Menu seeds
 * preferences and loads the scene, Shop adds goLoja so that it opens on the shop, and Run feeds
 * clicks, drags, keys, answers and waits in order. The five shop cards are reused as the carousel
 * turns, so Cards sorts them by x, and Shown and State read each card's rider number and buttons
 * from left to right.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
	/// <summary>
	/// Returns false for an object that is missing or inactive in the hierarchy, so a hidden box
	/// reads false rather than throwing.
	/// </summary>
	static bool Shows(string n) { GameObject g = Find(n); return g != null && g.activeInHierarchy; }
	static string Str(string k) { return PlayerPrefs.GetString(k); }
	static float X(string n) { return Find(n).transform.localPosition.x; }
	static float Alpha(string n) { return Get<SpriteRenderer>(n).color.a; }
	static bool Lit(string n) { return Get<SpriteRenderer>(n).enabled; }
	static string Box() { return Text("boxMENSAGEM/text"); }
	static void Shop(params object[] p) { Menu(p.Concat(new object[] { "goLoja", 1 }).ToArray()); }
	static GameObject[] Cards() { return Enumerable.Range(0, 5).Select(i => Find("casinha-boneco" + i)).OrderBy(g => g.transform.localPosition.x).ToArray(); }
	/// <summary>
	/// Drops the eight-character bonecos_ prefix and keeps the number. Coin packs are numbered -3
	/// to -1, and riders run from 0 to 49.
	/// </summary>
	static string Shown() { return string.Join(" ", Cards().Select(g => Sprite(g.name + "/BONECO").Substring(8))); }
	// A card's trocar state: "buy" not bought, "pack" a coin pack, "tap" bought, "" in a rider slot.
	static string State(GameObject c)
	{
		// A card can combine states, and State returns "" when no button is active.
		return (c.transform.Find("BT1").gameObject.activeSelf ? "buy" : "") + (c.transform.Find("BT2").gameObject.activeSelf ? "pack" : "")
			+ (c.transform.Find("BONECO").GetComponent<tk2dButton>().enabled ? "tap" : "");
	}
	static string Slot(int k)
	{
		// Joins the slot's sprite name and label. An empty slot reads "select-rider " with a blank
		// label.
		GameObject s = Find("selectPlayer", k);
		return s.GetComponent<SpriteRenderer>().sprite.name + " " + s.transform.Find("txt").GetComponent<tk2dTextMesh>().text;
	}

	[Fact]
	public void StartShowsTheSavedState()
	{
		// Seeds 5000 coins, a best of 12 with a record, sound off, three goals and three slots,
		// the second holding rider 4.
		Menu("Moedas", 5000, "Score", 12, "newRecord", 1, "iniciouagora", 1, "setsound", 0, "objetivo0", "morrer", "objetivo1", "moedas",
			"objetivo2", "galaxy", "slotsQuant", 3, "slotPlayerName2", "bonecos_4", "bonecos_4", 1);
		Assert.Equal(("5000", "5000", "12", true), (Text("scoreMoedas"), Text("lojaMoedas"), Text("scoreCannon"), Shows("newrecord")));
		Assert.Equal(("btn-som-off", 0f), (Sprite("btn-som-on"), AudioListener.volume));
		Assert.Equal(new[] { "objetivos_1", "objetivos_2", "objetivos_9" }, new[] { 1, 2, 3 }.Select(i => Sprite("box-objetivo" + i + "/objetivo")));
		// Slot 1 holds rider 0 without a saved name, slot 2 shows rider 4 as Rider 5, and slot 3
		// is empty.
		Assert.Equal(new[] { "boneco-em-uso Rider 1", "boneco-em-uso Rider 5", "select-rider " }, new[] { 1, 2, 3 }.Select(Slot));
		// With three slots the next one costs 2000. A two-slot roster costs 1000, as the slot and
		// reset tests show. Two of the 50 riders are owned.
		Assert.Equal(("2000", "2/50"), (Text("BuySlot/price"), Text("numeroPersonagens")));
		Assert.Equal("-3 -2 -1 0 1", Shown());
		// The shop opens on the three coin packs, then the slotted rider 0 with no buttons, then
		// rider 1 for sale.
		Assert.Equal(new[] { "pack", "pack", "pack", "", "buy" }, Cards().Select(State));
		Assert.Equal(("+50000", "$4.99", "+5000", "$0.99"), (Text("casinha-boneco0/BT2/quant"), Text("casinha-boneco0/BT2/price"),
			Text("casinha-boneco2/BT2/quant"), Text("casinha-boneco2/BT2/price")));
		Assert.Equal(("Rider 2", "500"), (Text("casinha-boneco4/nome"), Text("casinha-boneco4/BT1/price")));
		NoExceptions();
	}

	[Fact]
	public void SoundOffAndOnIsKept()
	{
		Menu();
		// Sound off survives a scene reload, and the second click turns it back on and saves 1.
		Run("click btn-som-on", "load 0", "wait 0.1");
		Assert.Equal((0f, 0, "btn-som-off"), (AudioListener.volume, Pref("setsound"), Sprite("btn-som-on")));
		Run("click btn-som-on");
		Assert.Equal((1f, 1, "btn-som-on"), (AudioListener.volume, Pref("setsound"), Sprite("btn-som-on")));
		NoExceptions();
	}

	[Fact]
	public void ScreensMoveTheCamera()
	{
		Menu();
		// A 100-point drag on the home screen moves the camera to 360 and fades the overlay to
		// 0.7.
		Run("drag -100");
		Assert.Equal((360f, 0.7f), (X("CameraTarget"), Alpha("preto")));
		// Each button brings the camera to its screen within 2 s: ranking -1400, home 277 and shop
		// 2000.
		foreach (var (button, x) in new[] { ("Ranking", -1400), ("Principal", 277), ("Loja", 2000), ("BTN-voltar", 277) })
		{
			Run("click " + button, "wait 2");
			Assert.Equal(x, X("CameraTarget"), 1);
		}
		Assert.Equal(0, Alpha("preto"), 2);
		NoExceptions();
	}

	[Fact]
	public void CarouselSwipesBothWaysAndWraps()
	{
		Shop("bonecos_49", 1, "bonecos_48", 1, "slotPlayerName2", "bonecos_48");
		// Each 400-point drag to the left moves the strip one card forward, and the cards sit 300
		// apart.
		Run("drag -400", "wait 0.5");
		Assert.Equal("-2 -1 0 1 2", Shown());
		Assert.Equal(new float[] { -600, -300, 0, 300, 600 }, Cards().Select(c => c.transform.localPosition.x));
		Assert.Equal(("Rider 3", "buy"), (Text(Cards()[4].name + "/nome"), State(Cards()[4])));
		// Two drags to the right go back from -2 past -3 to 49, wrapping the strip. Rider 49 is
		// owned but not slotted, so it reads tap.
		Run("drag 400", "drag 400", "wait 0.5");
		Assert.Equal("49 -3 -2 -1 0", Shown());
		Assert.Equal(("Rider 50", "tap"), (Text(Cards()[0].name + "/nome"), State(Cards()[0])));
		// A net three drags to the right moves from "49 -3 -2 -1 0" to "46 47 48 49 -3". Rider 48
		// is slotted, so its card shows no button.
		Run("drag 400", "drag 400", "drag 400", "drag 400", "drag 400", "drag -400", "drag -400", "wait 0.5");
		Assert.Equal("46 47 48 49 -3", Shown());
		Assert.Equal(("Pack Galaxy", "$4.99"), (Text(Cards()[4].name + "/nome"), Text(Cards()[4].name + "/BT2/price")));
		Assert.Equal(new[] { "buy", "buy", "", "tap", "pack" }, Cards().Select(State));
		NoExceptions();
	}

	[Fact]
	public void BuyingACharacterPutsItInASlot()
	{
		Shop("Moedas", 700);
		Run("click casinha-boneco4/BT1");
		// The rider costs 500: 700 coins leave 200, and the rider goes into the free slot 2.
		Assert.Equal(("ARE YOU SURE?", "500"), (Box(), Text("boxMENSAGEM/price")));
		Run("click BTN-OK");
		Assert.False(Shows("boxMENSAGEM"));
		Assert.Equal((200, "200", 1, "bonecos_1"), (Pref("Moedas"), Text("lojaMoedas"), Pref("bonecos_1"), Str("slotPlayerName2")));
		Assert.Equal(("boneco-em-uso Rider 2", "", "2/50"), (Slot(2), State(Find("casinha-boneco4")), Text("numeroPersonagens")));
		NoExceptions();
	}

	[Fact]
	public void CoinPackIsAskedOfTheStoreAndNothingGranted()
	{
		Shop("Moedas", 100);
		int asked = Soomla.Store.StoreInventory.Requests.Count;
		Run("click casinha-boneco2/BT2", "wait 1");
		// Only the requests made by this click are compared. The pack is asked of the store, and
		// the coins are not changed.
		Assert.Equal(new[] { "packcircus" }, Soomla.Store.StoreInventory.Requests.Skip(asked));
		Assert.Equal((100, "100"), (Pref("Moedas"), Text("lojaMoedas")));
		NoExceptions();
	}

	[Fact]
	public void GadgetUpgradesUpToMax()
	{
		Shop("Moedas", 5000);
		Run("click btn-gadgets1");
		Assert.Equal((true, false), (Shows("gadgets"), Shows("casinhas")));
		for (int i = 1; i <= 5; i++)
		{
			Run("click aba1");
			Assert.Equal("1000", Text("boxMENSAGEM/price"));
			Run("click BTN-OK");
			// Each of the five magnet levels costs 1000, so 5000 coins leave 4000, 3000 and so on
			// down to 0. The label shows Max at level 5.
			Assert.Equal((i < 5 ? "" + i : "Max", i, 5000 - 1000 * i, "" + (5000 - 1000 * i)), (Text("aba1/lvltxt"), Pref("magnetic"), Pref("Moedas"), Text("lojaMoedas")));
		}
		// At the top level the price is hidden and a click opens no box.
		Assert.False(Find("aba1/moedas").activeSelf);
		Run("click aba1");
		Assert.False(Shows("boxMENSAGEM"));
		NoExceptions();
	}

	[Fact]
	public void BuyingASlotThenFillingAndFreeingIt()
	{
		Shop("Moedas", 1000, "bonecos_1", 1);
		Run("click BuySlot");
		Assert.Equal("1000", Text("boxMENSAGEM/price"));
		// A third slot costs 1000 and raises the next slot price to 2000.
		Run("click BTN-OK", "wait 0.1");
		Assert.Equal((0, 3, "2000", "select-rider "), (Pref("Moedas"), Pref("slotsQuant"), Text("BuySlot/price"), Slot(3)));
		GameObject card = Find("casinha-boneco4");
		Assert.Equal("tap", State(card));
		// Tapping an owned card puts its rider in the first empty slot, and tapping that slot
		// frees it and makes the card tappable again.
		Run("click casinha-boneco4/BONECO");
		Assert.Equal(("boneco-em-uso Rider 2", "bonecos_1", ""), (Slot(2), Str("slotPlayerName2"), State(card)));
		Run("click selectPlayer 2", "wait 0.1");
		Assert.Equal(("select-rider ", "", "tap"), (Slot(2), Str("slotPlayerName2"), State(card)));
		NoExceptions();
	}

	[Fact]
	public void ShopTutorialForcesThePurchaseThenGoesHome()
	{
		Menu("inTutorial", 2, "goLoja", 1, "Moedas", 1000);
		// In tutorial stage 2 the strip centres on card 2. The first buy click shows the reward
		// pop-up, the dark backdrop and the token timer, but no purchase box.
		Run("wait 1.2", "click casinha-boneco2/BT1");
		Assert.Equal(("-1 0 1 2 3", 1f, true, true, false), (Shown(), Find("youWon").transform.localScale.x, Lit("black1"), Shows("tokentime"), Shows("boxMENSAGEM")));
		Run("click youWon/ok", "wait 1.2");
		Assert.Equal((0f, true), (Find("youWon").transform.localScale.x, Lit("seta-tutorial/seta-tutorial3")));
		GameObject x = Find("loja/boxMENSAGEM/BTN-X");
		Run("click casinha-boneco2/BT1");
		// The tutorial purchase box hides its cancel button, so the buy must go through.
		Assert.Equal(("ARE YOU SURE?", false, true), (Box(), x.activeSelf, Lit("seta-tutorial2/seta-tutorial3")));
		Run("click BTN-OK");
		// The purchase takes 500 of 1000 coins and moves the tutorial to stage 10.
		Assert.Equal((500, 1, 10, true), (Pref("Moedas"), Pref("bonecos_1"), Pref("inTutorial"), Lit("seta-tutorial33/seta-tutorial3")));
		Run("click BTN-voltar", "wait 2");
		// Going home restores the cancel button, hides the tutorial parts and clears goLoja.
		Assert.Equal((277f, true, false, false, 0), (X("CameraTarget"), x.activeSelf, Shows("tokentime"), Lit("black1"), Pref("goLoja")));
		NoExceptions();
	}

	[Fact]
	public void RatingPromptOnTheFourthStartAnsweredYes()
	{
		// ratenn 3 is raised on this start and the prompt appears. A yes sets ratenn to 100, marks
		// rated, adds 100 coins and opens one market link.
		Menu("ratenn", 3, "Moedas", 50);
		Assert.StartsWith("Please, rate", DialogManager.Instance.Question);
		Run("answer yes");
		Assert.Equal((100, 1, 150, "150", false), (Pref("ratenn"), Pref("rated"), Pref("Moedas"), Text("scoreMoedas"), Shows("rateus")));
		Assert.StartsWith("market://", Engine.OpenedURLs.Single());
		NoExceptions();
	}

	[Fact]
	public void FacebookRankingAndInvite()
	{
		Menu("Score", 30, "Moedas", 10);
		// Key S posts a score for the player, so the list holds the player whatever other tests posted.
		Run("click Facebook_icon", "wait 0.5", "key S", "wait 0.5", "load 0");
		// Eva's picture fails to load: her row keeps its place, blank.
		Assert.True(Until(() => Find("aba-amigo5") != null, 3));
		// Rows are sorted by score. A row whose picture fails to load stays in place as a blank
		// name and position.
		string[] rows = { "BRUNO 42", "BRUNO 42", "ANA 30", "CARLA 27", "DIEGO 15", " " };
		Assert.Equal(rows, Enumerable.Range(0, 6).Select(i => Text("aba-amigo" + i + "/name") + " " + Text("aba-amigo" + i + "/position")));
		// Rows 1 and 4 sit at y 200 and -76, which is 92 apart per row.
		Assert.Equal((200f, -76f), (Find("aba-amigo1").transform.localPosition.y, Find("aba-amigo4").transform.localPosition.y));
		Assert.NotNull(Get<SpriteRenderer>("aba-amigo3/imageProfile").sprite);
		// Signing in again reloads the scores with every picture cached.
		Run("key A", "wait 0.5");
		// Signing in again leaves one set of rows, with no duplicate of row 1, and the same order
		// of scores.
		Assert.Equal("", Text("ProximoAmigoTxt"));
		Assert.Equal(new[] { 42, 30, 27, 15 }, Ranking.instance.hightScorePo);
		Assert.Null(Find("aba-amigo1", 1));
		Assert.Equal(rows, Enumerable.Range(0, 6).Select(i => Text("aba-amigo" + i + "/name") + " " + Text("aba-amigo" + i + "/position")));
		Assert.False(Shows("Facebook_icon"));
		Run("click call-a-friend", "wait 0.5");
		// The invite adds 100 coins, marks convidouAmigos and hides its button.
		Assert.Equal((110, "210", 1, false), (Pref("Moedas"), Text("scoreMoedas"), Pref("convidouAmigos"), Shows("call-a-friend")));
		NoExceptions();
	}

	[Fact]
	public void KeyRClearsTheSavedData()
	{
		Menu("Moedas", 500, "bonecos_3", 1, "slotsQuant", 4);
		Run("key R");
		// Key R zeroes the coin, rider and slot preferences at once. After a reload the slot price
		// is back to the two-slot 1000.
		Assert.Equal((0, 0, 0), (Pref("Moedas"), Pref("bonecos_3"), Pref("slotsQuant")));
		Run("load 0", "wait 0.1");
		Assert.Equal(("0", "1000"), (Text("scoreMoedas"), Text("BuySlot/price")));
		NoExceptions();
	}

	[Fact]
	public void ShortOfCoinsOrCancelledTakesNothing()
	{
		Shop("Moedas", 900);
		Run("drag -400", "wait 0.5");
		// With 900 coins, the rider at card 0, the third slot and the second gadget are each too
		// dear. OK and X only close their boxes.
		foreach (string c in new[] { "casinha-boneco0/BT1", "BTN-OK", "BuySlot", "btn-gadgets1", "aba2", "BTN-OK", "BTN-X", "btn-riders1", "casinha-boneco4/BT1", "BTN-X" })
		{
			Run("click " + c);
			// Each refusal shows the short-of-coins message and scales the OK button to zero.
			if (c == "casinha-boneco0/BT1" || c == "BuySlot" || c == "aba2") Assert.Equal(("You don´t have enough coins.", Vector3.zero), (Box(), Find("BTN-OK").transform.localScale));
		}
		Assert.Equal((900, 2, 0, 0, 0, false), (Pref("Moedas"), Pref("slotsQuant"), Pref("dobro"), Pref("bonecos_1"), Pref("bonecos_2"), Shows("boxMENSAGEM")));
		NoExceptions();
	}

	[Fact]
	public void NoFreeSlotLeavesTheBoughtCharacterOut()
	{
		Shop("Moedas", 5000, "slotPlayerName2", "bonecos_3", "bonecos_3", 1);
		// With both slots full the purchase still goes through: 500 coins are taken and rider 1 is
		// owned, but it stays out of the slots.
		Run("click casinha-boneco4/BT1", "click BTN-OK");
		Assert.Equal("You don´t have available slots.", Box());
		Run("click BTN-X");
		Assert.Equal((4500, 1, "bonecos_3", "tap"), (Pref("Moedas"), Pref("bonecos_1"), Str("slotPlayerName2"), State(Find("casinha-boneco4"))));
		Run("click casinha-boneco4/BONECO");
		// Tapping the unslotted card reports too few slots and leaves it tappable.
		Assert.Equal(("Slots Insuficiently", "tap"), (Box(), State(Find("casinha-boneco4"))));
		NoExceptions();
	}

	[Fact]
	public void SlotRules()
	{
		Shop("slotsQuant", 3, "slotPlayerName2", "bonecos_3", "slotPlayerName3", "bonecos_4");
		// Slot 1 cannot be emptied. Freeing slot 2 moves the rider from slot 3 into it and leaves
		// slot 3 empty.
		Run("click selectPlayer 1", "click selectPlayer 2", "wait 0.1");
		Assert.Equal(new[] { "boneco-em-uso Rider 1", "boneco-em-uso Rider 5", "select-rider " }, new[] { 1, 2, 3 }.Select(Slot));
		Assert.Equal(("bonecos_0", "bonecos_4", ""), (Str("slotPlayerName1"), Str("slotPlayerName2"), Str("slotPlayerName3")));
		Shop("slotsQuant", 10);
		// At ten slots the buy-slot button is removed.
		Assert.Null(Find("BuySlot"));
		NoExceptions();
	}

	[Fact]
	public void SwipesClampOrFreeze()
	{
		Menu();
		// A drag to the right on the home screen clamps the camera at 280 without darkening.
		Run("drag 100");
		Assert.Equal((280f, 0f), (X("CameraTarget"), Alpha("preto")));
		Shop();
		// A drag while the gadgets panel is open leaves the carousel at its start.
		Run("drag -100", "wait 0.5", "click btn-gadgets1", "drag -400", "click btn-riders1", "wait 0.5");
		Assert.Equal("-3 -2 -1 0 1", Shown());
		Assert.Equal(new float[] { -600, -300, 0, 300, 600 }, Cards().Select(c => c.transform.localPosition.x));
		Menu("inTutorial", 2, "goLoja", 1);
		// In tutorial stage 2 the back button, drags and gadgets button do nothing, and a buy
		// click before the reward pop-up is dismissed opens no box.
		Run("click BTN-voltar", "drag -400", "click btn-gadgets1", "wait 2");
		Assert.Equal((2000f, "-1 0 1 2 3", false, false), (X("CameraTarget"), Shown(), Shows("gadgets"), Shows("boxMENSAGEM")));
		Run("click youWon/ok", "wait 1.2", "click casinha-boneco2/BT1");
		Assert.False(Shows("boxMENSAGEM"));
		NoExceptions();
	}

	[Fact]
	public void RatingAndInviteRules()
	{
		Menu("ratenn", 1, "Moedas", 10);
		// Before a sign-in the invite grants nothing and stays shown. The start still raises
		// ratenn from 1 to 2.
		Run("click call-a-friend", "wait 0.5");
		Assert.Equal((2, 10, "10", true), (Pref("ratenn"), Pref("Moedas"), Text("scoreMoedas"), Shows("call-a-friend")));
		Menu("ratenn", 3, "Moedas", 50);
		// A no answer sets ratenn to 100 with no reward and opens no link, and no prompt is asked
		// after the reload.
		Run("answer no", "load 0", "wait 0.1");
		Assert.Equal((100, 0, 50, true, null), (Pref("ratenn"), Pref("rated"), Pref("Moedas"), Shows("rateus"), DialogManager.Instance.Question));
		Assert.Empty(Engine.OpenedURLs);
		Menu("rated", 1, "convidouAmigos", 1);
		// Saved rated and convidouAmigos flags hide both buttons.
		Assert.Equal((false, false), (Shows("rateus"), Shows("call-a-friend")));
		NoExceptions();
	}
}
