using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		// Each shot from the BarrelToken that hits "moeda4" spends a token on a prize; the player falls back into it.
		public static void Token()
		{
			Build.Obj("Mananger").With<Mananger>();
			Build.Obj("Objetivos").With<Objetivos>();
			Build.Obj("Token").With<global::Token>();

			GameObject cam = Build.TkCamera("tk2dCamera", true, 515.6f, 250);
			// Only for CameraFollow.instance, which BarrelToken sets: following would take the camera off the target.
			cam.With<CameraFollow>().enabled = false;
			GameObject ui = Build.TkCamera("tk2dCamera0", false, -1336, -2000);
			Build.Text("moedas", ui, "" + Mananger.moedas, -380, 270);
			Build.Text("tokenNum", ui, "", 380, 270);
			Build.Obj("casinhaprize", ui, 0, -209.8f);
			GameObject box = Build.Obj("BoxPremio", ui, 0, 50);
			box.transform.localScale = Vector3.zero;
			Build.Text("TextMesh1", box, "", 0, -100);
			Build.Image("premio", box);
			Build.Botao("home", Build.Obj("BoxHome", ui));
			Build.Image("sprite", ui, null, 0, -600);
			GameObject prize = Build.Obj("prize", ui, 0, -700);
			Build.Image("prizeimg", prize);
			Build.Text("TextMesh0", prize, "", 30, -30);

			// The player sits at (167.7369, 37.35336), where Personagem puts it back after a fall; a shot at 45 degrees with
			// 804 units/s lands it on the target.
			GameObject barrel = Build.Image("BarrelToken", null, "canhao1_0", 132.3816f, 1.998f);
			barrel.With<BarrelToken>().potencia = 402000;
			barrel.With<SpriteAnimator>().sprites = Resources.LoadAll<Sprite>("Atlas/canhao1");
			BoxCollider2D trigger = barrel.With<BoxCollider2D>();
			trigger.isTrigger = true;
			trigger.center = new Vector2(0, 62);
			trigger.size = new Vector2(75, 124);
			Personagem p = Build.Player(barrel, 0, 50, "bonecos_0");
			p.transform.localPosition = new Vector3(0, 50, 1);
			p.rigidbody2D.isKinematic = true;
			p.token = true;
			// Turned last, so the Player keeps local angle 0 and leaves along the barrel.
			barrel.transform.localEulerAngles = new Vector3(0, 0, -45);
			((GameObject)Object.Instantiate(Resources.Load("Prefabs/moeda4"), new Vector3(803.2f, 45.55f, 0), Quaternion.identity)).name = "moeda4";
		}

		// The level editor: Save loads a level into the scene, and its buttons' messages save it under <folder>/fases.
		public static void Editor()
		{
			Build.Obj("Mananger").With<Mananger>();
			Build.Obj("Player");
			Build.Obj("Save").With<Save>();
			Build.Obj("fases_text").With<UnityEngine.UI.Text>();
		}
	}
}
