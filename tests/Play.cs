using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the host's scenes in this process: one engine, so the tests run one at a time.
static class Play
{
	static Play()
	{
		Engine.Output = TextWriter.Null;
		string folder = Path.Combine(Path.GetTempPath(), "rider-tests-" + Environment.ProcessId);
		Directory.CreateDirectory(folder);
		Program.Setup(folder, 1);
	}

	// Starts the game at the menu with these saved preferences (int or string values), as a player starts it.
	public static void Menu(params object[] prefs)
	{
		Engine.Reset();
		UnityEngine.Random.seed = 1;
		PlayerPrefs.DeleteAll();
		FB.Logout();
		for (int i = 0; i < prefs.Length; i += 2)
			if (prefs[i + 1] is int) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
			else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
		Engine.Load(0);
		Program.Frames(0.2f);
	}

	// From the menu into a game (the tutorial already done unless the prefs say otherwise).
	public static void Game(params object[] prefs)
	{
		Menu(new object[] { "inTutorial", 10 }.Concat(prefs).ToArray());
		Run("click loadGame", "wait 0.1");
	}

	public static void Run(params string[] lines)
	{
		foreach (string line in lines) Program.Run(line);
	}

	public static GameObject Find(string name, int nth = 0) { return Program.Find(name, nth); }
	public static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
	public static string Text(string name) { return Get<tk2dTextMesh>(name).text; }
	public static string Sprite(string name) { return Get<SpriteRenderer>(name).sprite.name; }
	public static int Pref(string key) { return PlayerPrefs.GetInt(key); }

	// Runs frames until the condition holds, at most the given seconds of game time.
	public static bool Until(Func<bool> done, float seconds = 10)
	{
		for (int n = (int)(seconds * 60); n > 0 && !done(); n--) Engine.Frame();
		return done();
	}

	// Waits until a shot from the rider's cannon would land in the next one (a spinning cannon comes round), then taps.
	public static bool Shoot(float seconds = 10)
	{
		bool aimed = Until(Aimed, seconds);
		Run("tap");
		return aimed;
	}

	static bool Aimed()
	{
		Transform player = Find("Player").transform;
		if (!Personagem.inCannon || player.parent == null || Mananger.Cannon + 1 >= Mananger.cannons.Count) return false;
		Transform next = Mananger.cannons[Mananger.Cannon + 1].transform.Find("suporte1/canon0");
		Barrel barrel = player.parent.GetComponent<Barrel>();
		if (!barrel.connected || player.parent.GetComponent<iTween>()) return false;
		Vector3 target = next.position + next.up * 62, p = player.position, v = player.up * 720;
		for (float t = 0; t < 1.5f; t += 0.01f)
		{
			Vector3 q = p + v * t + new Vector3(0, -490.5f * t * t, 0);
			if (Math.Abs(q.x - target.x) < 50 && Math.Abs(q.y - target.y) < 75) return true;
		}
		return false;
	}

	public static void NoExceptions() { Assert.Empty(Engine.Exceptions.Select(e => e.ToString())); }
}
