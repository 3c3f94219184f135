/*
 * Covers the token scene, where each token fires the rider at a prize. It also checks power-ups
 * carried into the next game, the level editor's save file and level counter, and in-level
 * details: moving cannons, cannon frames, the parallax background and friends' score markers. Ride
 * and the token tests set UnityEngine.Random.seed before loading, so the prize draws and the level
 * layout repeat from run to run. Shots fires until a condition holds, Swing and Frames use Until
 * only to sample for a fixed time by returning false, and Salvar makes the editor write its file
 * and parses it back with MiniJSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class TokenTests
{
	static void Ride(int seed, params object[] prefs)
	{
		Menu(new object[] { "inTutorial", 10 }.Concat(prefs).ToArray());
		// The seed is set after the menu loads and before loadGame, so it governs the level's
		// draws.
		UnityEngine.Random.seed = seed;
		Run("click loadGame", "wait 0.1");
	}

	static void Shots(Func<bool> done)
	{
		// At most 20 shots. Each one must be taken and end with the rider caught again, and the
		// condition must hold at the end.
		for (int n = 0; n < 20 && !done(); n++)
		{
			Assert.True(Shoot());
			Run("wait 0.1");
			Assert.True(Until(() => Personagem.inCannon));
		}
		Assert.True(done());
	}

	static string[] Tokens(int n)
	{
		return Enumerable.Range(0, n).Select(i =>
		{
			// Each tap fires the rider from the token cannon. The wait ends once he is back in
			// BarrelToken and either the prize's moeda4 or the final home box exists.
			Run("wait 0.1", "tap");
			Assert.True(Until(() => Find("BarrelToken/Player") != null && (Find("moeda4") != null || Find("BoxHome") != null)));
			return Text("TextMesh1");
		}).ToArray();
	}

	static string Icon(GameObject p)
	{
		// Builds the sprite name, the count and the x position, as in "ima2@-1376".
		return p.transform.Find("prizeimg").GetComponent<SpriteRenderer>().sprite.name + p.transform.Find("TextMesh0").GetComponent<tk2dTextMesh>().text + "@" + p.transform.localPosition.x;
	}

	// The moving cannons of the first two levels, each gone first toward its horizontalX, or up from above 0 and down
	// otherwise.
	static GameObject[] Movers(int seed)
	{
		// Each mover's present position is compared to its start, read from Barrel.lastPosition. A
		// positive product means it moved toward its horizontalX.
		Ride(seed);
		Assert.True(Until(() => Personagem.inCannon));
		Run("wait 0.2");
		GameObject[] movers = Mananger.cannons.Where(c => c.GetComponent<Horizontal>() || c.GetComponent<Vertical>()).ToArray();
		foreach (GameObject c in movers)
		{
			Horizontal h = c.GetComponent<Horizontal>();
			Vector3 from = From(c), now = c.transform.position;
			Assert.True(h ? (now.x - from.x) * (h.x - from.x) > 0 : from.y > 0 == now.y > from.y);
		}
		return movers;
	}

	// Horizontal ones swing to 250 either side of their start, Vertical ones between y -250 and 250; supports rise 5 to 9
	// and come back.
	static void Swing(GameObject[] movers, params Transform[] supports)
	{
		List<float[]> t = new List<float[]>();
		// One row per sample: each mover's horizontal offset from its start or its vertical y,
		// followed by each support's local y.
		Until(() => { t.Add(movers.Select(c => c.GetComponent<Horizontal>() ? c.transform.position.x - From(c).x : c.transform.position.y).Concat(supports.Select(s => s.localPosition.y)).ToArray()); return false; }, 10);
		for (int i = 0; i < t[0].Length; i++)
		{
			float min = t.Min(r => r[i]), max = t.Max(r => r[i]);
			// Movers must reach exactly -250 and 250 after rounding. Supports must bottom at 0 and
			// peak between 5 and 9.
			if (i < movers.Length) Assert.Equal((-250.0, 250.0), (Math.Round(min, 1), Math.Round(max, 1)));
			else Assert.Equal((0.0, true), (Math.Round(min, 1), max > 4.99 && max < 9.01));
		}
	}
	static Vector3 From(GameObject c) { return c.GetComponentInChildren<Barrel>().lastPosition; }

	static string Label() { return Get<UnityEngine.UI.Text>("fases_text").text; }

	static Dictionary<string, object> Salvar(int n)
	{
		Run("send Save Salvar");
		return (Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(Path.Combine(Application.dataPath, "fases/fase" + n + ".txt")));
	}

	static string[] Points(object list)
	{
		// Points and Scene both give sorted "x,y" strings, so the file and the scene compare
		// without regard to order.
		return ((List<object>)list).Cast<Dictionary<string, object>>().Select(e => Convert.ToSingle(e["x"]) + "," + Convert.ToSingle(e["y"])).OrderBy(s => s).ToArray();
	}

	static string[] Scene(string tag)
	{
		return GameObject.FindGameObjectsWithTag(tag).Select(g => g.transform.position.x + "," + g.transform.position.y).OrderBy(s => s).ToArray();
	}

	static string[] Frames(SpriteRenderer r, float seconds)
	{
		List<string> seen = new List<string> { r.sprite.name };
		// Records a sprite name only when it differs from the last one, giving the sequence of
		// frames shown.
		Until(() => { if (seen.Last() != r.sprite.name) seen.Add(r.sprite.name); return false; }, seconds);
		return seen.ToArray();
	}

	[Fact]
	public void TokenShotsWinEachPrizeSaveThemAndStartTheMagnetNextGame()
	{
		// With seed 1 the four tokens win two magnets, one double and 34 coins, so 100 coins
		// become 134.
		Menu("token", 4, "Moedas", 100, "inTutorial", 10);
		UnityEngine.Random.seed = 1;
		Run("load 2");
		Assert.Equal("4", Text("tokenNum"));
		Assert.Equal(new[] { "Magnetic Coins", "Magnetic Coins", "Double Coins", "34 Coins" }, Tokens(4));
		Assert.Equal("0", Text("tokenNum"));
		Assert.Equal("134", Text("moedas"));
		// Won power-ups are shown as icons with their counts, while coins are not.
		Assert.Equal(new[] { "ima2@-1376", "moedas1@-1296" }, Engine.Objects("prize(Clone)").Select(Icon));
		Assert.Equal((2, 1, 134, 0), (Pref("imaI"), Pref("x2I"), Pref("Moedas"), Pref("token")));
		Run("click home", "wait 0.2");
		Assert.Equal(0, Application.loadedLevel);
		Run("click loadGame", "wait 0.1");
		// In the next game the magnet takes priority: one magnet is used up and the double is
		// kept.
		Assert.Equal(PowerUp.Magneto, Mananger.instance.POWERUPATV);
		Assert.Equal("ima", Sprite("boxpowerups/ima"));
		Assert.NotNull(Find("Player/imaPowerUP"));
		Assert.Equal((1, 1), (Pref("imaI"), Pref("x2I")));
		NoExceptions();
	}

	[Fact]
	public void LastPrizeEndsTheSceneAndTheTokenCannonHoldsFireWithNoneLeft()
	{
		Menu("token", 1, "Moedas", 100);
		UnityEngine.Random.seed = 1;
		Run("load 2");
		Assert.Equal(new[] { "Magnetic Coins" }, Tokens(1));
		// The last prize brings up the home box. With no tokens left, a tap leaves the rider where
		// he is.
		Assert.NotNull(Find("BoxHome"));
		Assert.Equal((1, 0, 100), (Pref("imaI"), Pref("x2I"), Pref("Moedas")));
		Vector3 at = Find("Player").transform.position;
		Run("tap", "wait 1");
		Assert.Equal(at, Find("Player").transform.position);
		Assert.Equal("0", Text("tokenNum"));
		NoExceptions();
	}

	[Fact]
	public void NextGameStartsDoubleCoinsWithoutMagnetsAndNothingWithNeither()
	{
		Ride(1, "x2I", 1);
		// Without a magnet a saved double starts the game and is used up. With neither, no
		// power-up box appears.
		Assert.Equal(PowerUp.Dobro, Mananger.instance.POWERUPATV);
		Assert.Equal("moedas", Sprite("boxpowerups/ima"));
		Assert.NotNull(Find("Player/doblePowerUP"));
		Assert.Equal(0, Pref("x2I"));
		Ride(1);
		Assert.Equal(PowerUp.Nenhum, Mananger.instance.POWERUPATV);
		Assert.Null(Find("boxpowerups"));
		NoExceptions();
	}

	[Fact]
	public void EditorSavesTheSceneAsALevelFile()
	{
		Menu();
		Run("load 3", "wait 0.1");
		// The editor opens on level 0, and saving it writes its coins and barrels at their scene
		// positions.
		Dictionary<string, object> level = Salvar(0);
		Assert.NotEmpty(Scene("barrel"));
		Assert.Equal(Scene("coin"), Points(level["moedas"]));
		Assert.Equal(Scene("barrel"), Points(level["barril"]));
		// Adding a level empties the scene and moves the counter to 1 of 1, and argument 0 steps
		// back to level 0.
		Run("send Save AddFase", "wait 0.1");
		Assert.Equal("1 de 1", Label());
		Assert.Empty(Scene("coin").Concat(Scene("barrel")));
		Run("send Save nextFase 0", "wait 0.2");
		Assert.Equal("0 de 1", Label());
		Assert.NotEmpty(Scene("barrel"));
		NoExceptions();
	}

	[Fact]
	public void EditorLevelNumberClampsAndSavingRewritesTheFile()
	{
		Menu();
		// Stepping back from level 0 stays at 0. Two additions make 2 of 2, and the new level
		// saves with no coins or barrels.
		Run("load 3", "wait 0.1", "send Save nextFase 0", "wait 0.2");
		Assert.Equal("0 de 0", Label());
		Run("send Save AddFase", "send Save AddFase", "wait 0.1");
		Assert.Equal("2 de 2", Label());
		Dictionary<string, object> level = Salvar(2);
		Assert.Empty((List<object>)level["moedas"]);
		Assert.Empty((List<object>)level["barril"]);
		// Argument 1 at the last level stays at 2. Saving rewrites level 2's file with the barrels
		// now in the scene.
		Run("send Save nextFase 1", "wait 0.2");
		Assert.Equal("2 de 2", Label());
		Assert.Equal(Scene("barrel"), Points(Salvar(2)["barril"]));
		Run("send Save nextFase 0", "wait 0.2", "send Save nextFase 5", "wait 0.2");
		Assert.Equal("1 de 2", Label());
		NoExceptions();
	}

	[Fact]
	public void MovingCannonsSwingAndSupportsBob()
	{
		// Seed 24 gives one vertical mover followed by two horizontal ones.
		GameObject[] movers = Movers(24);
		Assert.Equal("VHH", string.Concat(movers.Select(c => c.GetComponent<Horizontal>() ? "H" : "V")));
		Swing(movers, Mananger.cannons.Select(c => c.transform.Find("suporte1")).ToArray());
		NoExceptions();
	}

	[Fact]
	public void CannonPlaysItsFramesOnCaptureAndShot()
	{
		Ride(1);
		SpriteRenderer r = Mananger.cannons[0].transform.Find("suporte1/canon0").GetComponent<SpriteRenderer>();
		string k = r.sprite.name.TrimEnd('0');
		// The trailing zeros of the resting frame's name are removed to get the stem. A capture
		// plays frames 0 to 3, and a shot plays 1 to 3.
		Assert.Equal(new[] { k + 0, k + 1, k + 2, k + 3 }, Frames(r, 2));
		Run("tap");
		Assert.Equal(new[] { k + 1, k + 2, k + 3 }, Frames(r, 1));
		NoExceptions();
	}

	[Fact]
	public void ParallaxTilesFollowTheCameraAndSwapAhead()
	{
		Ride(1);
		Parallaxing p = Get<Parallaxing>("tk2dCamera");
		Transform cam = p.transform, a = p.plano2[0], b = p.plano2[1];
		Shots(() => cam.position.x > 500);
		// The second tile sits at 2330 plus 0.13 of the camera's x. For example, a camera at 600
		// puts it at 2408.
		Assert.Equal(2330 + .13f * cam.position.x, b.position.x, 1);
		// Once the camera passes, the tiles swap places in the array and stay 2330 apart, with the
		// camera between them.
		Shots(() => p.plano2[1] == a);
		Assert.Same(b, p.plano2[0]);
		Assert.Equal(2330, a.position.x - b.position.x, 1);
		Assert.InRange(cam.position.x, b.position.x - 10, a.position.x);
		NoExceptions();
	}

	[Fact]
	public void FriendsMarkersSitOnTheCannonsOfTheirScores()
	{
		Menu("inTutorial", 10, "Score", 20);
		Run("click Facebook_icon", "wait 1", "click loadGame", "wait 0.1");
		// A marker's cannon number is faseAdd plus the list index of the cannon that holds it.
		Func<GameObject, int> number = b => Mananger.faseAdd + Mananger.cannons.IndexOf(b.transform.parent.parent.gameObject);
		GameObject box = null;
		Shots(() => (box = Engine.Objects("boxjogador(Clone)").FirstOrDefault(b => number(b) == 15)) != null);
		foreach (GameObject b in Engine.Objects("boxjogador(Clone)"))
		{
			Assert.Equal("suporte1", b.transform.parent.name);
			// Each marker hangs on a support and shows the picture of the friend whose score
			// equals its cannon number.
			Assert.Same(Ranking.instance.hightScorePosition[number(b)].Image, b.transform.Find("imageProfile").GetComponent<SpriteRenderer>().sprite);
		}
		// The marker on cannon 15 shows as owned and is turned to 300 degrees. It sits at the x of
		// boxjogadorDist.
		Assert.Equal("box-owned", box.GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(box.transform.Find("owned").GetComponent<SpriteRenderer>().enabled);
		Run("wait 0.1");
		Assert.Equal(300, box.transform.eulerAngles.z, 1);
		Assert.Equal(Find("boxjogadorDist").transform.position.x, box.transform.position.x, 1);
		// Once the rider reaches cannon 14, the marker's angle returns to 0.
		Shots(() => Mananger.cannonAtu >= 14);
		Assert.Equal(0, box.transform.eulerAngles.z, 1);
		NoExceptions();
	}
}
