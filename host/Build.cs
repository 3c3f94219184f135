// Small builders for the scenes and prefabs: objects, sprites, tk2d texts and buttons, wired as the scripts expect.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	static class Build
	{
		static Dictionary<string, Sprite> sprites;

		// A sprite of the atlases under Resources/Atlas, by name (the same asset EstEditor loads).
		public static Sprite Sprite(string name)
		{
			if (sprites == null)
				sprites = System.IO.Directory.GetDirectories(System.IO.Path.Combine(Engine.ResourcesFolder, "Atlas"))
					.SelectMany(d => Resources.LoadAll<Sprite>("Atlas/" + System.IO.Path.GetFileName(d))).ToDictionary(s => s.name);
			return name == null ? null : sprites[name];
		}

		public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
		{
			GameObject g = new GameObject(name);
			if (parent != null) g.transform.parent = parent.transform;
			g.transform.localPosition = new Vector3(x, y, 0);
			return g;
		}

		public static GameObject Image(string name, GameObject parent = null, string sprite = null, float x = 0, float y = 0)
		{
			GameObject g = Obj(name, parent, x, y);
			g.AddComponent<SpriteRenderer>().sprite = Sprite(sprite);
			return g;
		}

		public static tk2dTextMesh Text(string name, GameObject parent = null, string text = "", float x = 0, float y = 0)
		{
			tk2dTextMesh t = Obj(name, parent, x, y).AddComponent<tk2dTextMesh>();
			t.text = text;
			return t;
		}

		// A tk2d button: pressed, it sends message to target.
		public static GameObject Button(string name, GameObject parent, GameObject target, string message, float x = 0, float y = 0, string sprite = null)
		{
			GameObject g = Image(name, parent, sprite, x, y);
			g.AddComponent<BoxCollider>();
			tk2dButton b = g.AddComponent<tk2dButton>();
			b.targetObject = target;
			b.messageName = message;
			return g;
		}

		// A Botao: pressed, it calls its own handler named after the object.
		public static GameObject Botao(string name, GameObject parent = null, float x = 0, float y = 0, string sprite = null)
		{
			GameObject g = Image(name, parent, sprite, x, y);
			g.AddComponent<BoxCollider>();
			g.AddComponent<Botao>();
			return g;
		}

		// A tk2d camera; the main one is tagged so that Camera.main finds it.
		public static GameObject TkCamera(string name, bool main, float x = 0, float y = 0)
		{
			GameObject g = Obj(name, null, x, y);
			if (main) g.tag = "MainCamera";
			g.AddComponent<Camera>();
			g.AddComponent<tk2dCamera>();
			return g;
		}

		// The rider: mass 10 and 100 times the engine's gravity, a 60x60 box, and its fire child, off.
		public static Personagem Player(GameObject parent, float x, float y, string sprite = null)
		{
			GameObject player = Image("Player", parent, sprite, x, y);
			player.tag = "Player";
			Rigidbody2D body = player.AddComponent<Rigidbody2D>();
			body.mass = 10;
			body.gravityScale = 100;
			player.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);
			Personagem p = player.AddComponent<Personagem>();
			p.fogo = Obj("fogo", player);
			p.fogo.SetActive(false);
			return p;
		}

		public static T With<T>(this GameObject g) where T : Component { return g.AddComponent<T>(); }
	}
}
