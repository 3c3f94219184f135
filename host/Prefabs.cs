/*
 * Registers the prefabs that scripts load by resource path: particle effects, coins and fire
 * rings, two barrels and the boxjogador box. Engine.Prefab runs each builder at once, takes the
 * finished tree out of the scene and keeps it under its path for later copies. Because of this,
 * each closure here runs exactly once.
 */
using System.Linq;
using UnityEngine;

namespace Host
{
	static class Prefabs
	{
		public static void Register()
		{
			Engine.Prefab("Prefabs/Bang", () => Effect("Bang"));
			foreach (string n in new[] { "die", "happynewyear", "anel", "doble", "magnetic" })
				Engine.Prefab("particulas/" + n, () => Effect(n));
			foreach (int k in Enumerable.Range(1, 7))
				Engine.Prefab("Prefabs/moeda" + k, () => Moeda(k));
			foreach (int k in Enumerable.Range(1, 2))
				Engine.Prefab("Prefabs/barrel" + k, () => Barril(k));
			Engine.Prefab("Prefabs/boxjogador", () =>
			{
				GameObject g = Build.Image("boxjogador");
				g.With<BoxJogador>();
				Build.Image("owned", g).GetComponent<SpriteRenderer>().enabled = false;
				Build.Image("imageProfile", g);
				return g;
			});
		}

		static GameObject Effect(string name)
		{
			GameObject g = Build.Obj(name);
			g.With<ParticleSystem>();
			return g;
		}

		static void Box(GameObject g, float x, float y, float w, float h)
		{
			BoxCollider2D b = g.With<BoxCollider2D>();
			b.center = new Vector2(x, y);
			b.size = new Vector2(w, h);
			b.isTrigger = true;
		}

		// moeda3 and moeda5 are fire rings: the rim sets the rider on fire, "moeda33" in the middle is the goal.
		static GameObject Moeda(int k)
		{
			bool anel = k == 3 || k == 5;
			GameObject g = Build.Image("moeda" + k, null, anel ? null : "moedas");
			g.tag = "coin";
			moeda m = g.With<moeda>();
			// Only moeda1 (1) and moeda2 (5) carry a value; moeda4, for instance, gets 0 with moed
			// true.
			m.moedas = k == 1 ? 1 : k == 2 ? 5 : 0;
			m.moed = !anel;
			if (!anel) Box(g, 0, 0, 40, 40);
			else
			{
				// A ring gets two 30 by 30 triggers 70 above and below its centre, and a 20 by 100
				// one on its child moeda33.
				Box(g, 0, 70, 30, 30);
				Box(g, 0, -70, 30, 30);
				Box(Build.Obj("moeda33", g), 0, 0, 20, 100);
			}
			return g;
		}

		static GameObject Barril(int k)
		{
			GameObject g = Build.Obj("barrel" + k);
			g.tag = "barrel";
			GameObject suporte = Build.Obj("suporte1", g);
			suporte.With<suporte>();
			GameObject canon = Build.Image("canon0", suporte, "canhao" + k + "_0");
			canon.With<Barrel>().inverted = true;
			// Four frames per barrel: barrel2 uses canhao2_0 to canhao2_3, the first also being
			// canon0's starting sprite.
			canon.With<SpriteAnimator>().sprites = new[] { 0, 1, 2, 3 }.Select(f => Build.Sprite("canhao" + k + "_" + f)).ToArray();
			Box(canon, 0, 62, 75, 124);
			return g;
		}
	}
}
