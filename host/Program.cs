// The host: does Unity's part for the game's scripts. It registers the scenes and prefabs, starts at the menu, runs
// frames at 60 per second and takes the player's input as typed lines (the touch screen's part).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		/// <summary>
		/// The pointer position for every click, tap and drag: the middle of the screen.
		/// </summary>
		static readonly Vector3 middle = new Vector3(Screen.width / 2, Screen.height / 2, 0);

		// dotnet run --project host [--folder DIR] [--seed N] < input
		public static void Main(string[] args)
		{
			// Each flag's value is the word after it; without --folder the working directory holds
			// data and prefs, and without --seed Random is left unseeded.
			int i = Array.IndexOf(args, "--folder"), s = Array.IndexOf(args, "--seed");
			Setup(i >= 0 ? args[i + 1] : ".", s >= 0 ? int.Parse(args[s + 1]) : (int?)null);
			Engine.Load(0);
			string line;
			while ((line = Console.ReadLine()) != null) Run(line);
			// Prefs are written once, after the input runs out.
			PlayerPrefs.Save();
		}

		public static void Setup(string folder, int? seed)
		{
			Engine.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
			Engine.DataPath = folder;
			Engine.PrefsFolder = folder;
			if (seed.HasValue) UnityEngine.Random.seed = seed.Value;
			Prefabs.Register();
			Engine.Scene(0, "menu", Scenes.Menu);
			Engine.Scene(1, "game", Scenes.Game);
			Engine.Scene(2, "token", Scenes.Token);
			Engine.Scene(3, "editor", Scenes.Editor);
		}

		public static void Frames(float seconds)
		{
			// Seconds become whole 1/60 s frames: wait 0.5 runs 30, while wait 0.005 runs none,
			// since 0.3 rounds to 0.
			for (int n = (int)Math.Round(seconds * 60); n > 0; n--) Engine.Frame();
		}

		// NAME finds an active object; "a/b" a child of it; a number after it picks among objects of that name.
		public static GameObject Find(string name, int index = 0)
		{
			// Splits at the first slash only, so "a/b/c" looks for an object a and hands "b/c" to
			// its transform's Find; index skips that many same-named live objects, and no match
			// gives null.
			string[] path = name.Split(new[] { '/' }, 2);
			GameObject go = Engine.Objects(path[0]).Skip(index).FirstOrDefault();
			if (go != null && path.Length > 1) go = go.transform.Find(path[1]) ? go.transform.Find(path[1]).gameObject : null;
			return go;
		}

		public static void Run(string line)
		{
			string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			int nth;
			// Every command with a second word looks it up as an object; a numeric third word
			// picks that match, except for send, whose third word is the method.
			GameObject go = w.Length > 1 ? Find(w[1], w.Length > 2 && w[0] != "send" && int.TryParse(w[2], out nth) ? nth : 0) : null;
			switch (w[0])
			{
				case "wait": Frames(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
				case "click":
					if (!Engine.Clickable(go)) { Console.WriteLine("no " + w[1]); break; }
					// A click takes two frames, down over go and then up over nothing, so on the
					// second frame MouseMessages first sends go OnMouseExit.
					Press(middle, go);
					Engine.Mouse(middle, false, null);
					Engine.Frame();
					break;
				case "tap": Press(middle, null); Engine.Mouse(middle, false, null); Engine.Frame(); break;
				case "drag":
					float dx = float.Parse(w[1], CultureInfo.InvariantCulture);
					Press(middle, null);
					// A drag takes 12 frames: pressed at the middle, moved a tenth of DX each
					// frame, released at middle + DX, so drag -300 steps by -30.
					for (int k = 1; k <= 10; k++) Press(middle + new Vector3(dx * k / 10, 0, 0), null);
					Engine.Mouse(middle + new Vector3(dx, 0, 0), false, null);
					Engine.Frame();
					break;
				case "key": Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Engine.Frame(); break;
				case "send":
					// A value is tried as an int, then as an invariant float, else passed as text:
					// 3, 2.5 and yes give an int, a float and a string. No frame runs after it.
					if (w.Length < 4) go.SendMessage(w[2]);
					else go.SendMessage(w[2], int.TryParse(w[3], out int n) ? n
						: float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : (object)w[3]);
					break;
				case "answer":
					if (DialogManager.Instance.Question == null) Console.WriteLine("no dialog open");
					else DialogManager.Instance.Answer(w[1] == "yes");
					break;
				case "load": Application.LoadLevel(int.Parse(w[1])); Engine.Frame(); break;
				// Find sees only active objects, so an inactive top-level name prints "no NAME",
				// while a child reached by a/b may still be shown as inactive.
				case "show": Console.WriteLine(go == null ? "no " + w[1] : Show(go)); break;
				case "pref":
					string s = PlayerPrefs.GetString(w[1]);
					// An empty string value falls back to the int stored under the key.
					Console.WriteLine(w[1] + " = " + (s != "" ? s : "" + PlayerPrefs.GetInt(w[1])));
					break;
				default: Console.WriteLine("commands: wait S, click NAME, tap, drag DX, key K, send NAME METHOD [VALUE], answer yes|no, load N, show NAME, pref KEY"); break;
			}
		}

		static void Press(Vector3 position, GameObject over)
		{
			Engine.Mouse(position, true, over);
			Engine.Frame();
		}

		public static string Show(GameObject go)
		{
			SpriteRenderer r = go.GetComponent<SpriteRenderer>();
			tk2dTextMesh t = go.GetComponent<tk2dTextMesh>();
			UnityEngine.UI.Text u = go.GetComponent<UnityEngine.UI.Text>();
			return go.name + (go.activeInHierarchy ? " active" : " inactive") + " at " + go.transform.position
				+ (t != null ? " text \"" + t.text + "\"" : u != null ? " text \"" + u.text + "\"" : "")
				+ (r != null ? " sprite " + (r.sprite != null ? r.sprite.name : "none") + (r.enabled ? "" : " (hidden)") + " colour " + r.color : "");
		}
	}
}
