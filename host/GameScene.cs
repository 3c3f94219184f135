/*
 * Builds scene 1, registered as "game": the manager, save, interface and objectives scripts, a
 * tk2d camera with CameraFollow and Parallaxing over three layers of two tiles each, and a second
 * tk2d camera holding the HUD, the game-over panel and the objective tabs. It then adds a death
 * area and the player. Engine.LoadNow wakes scripts only after this whole method returns, so each
 * Awake already finds every object made here.
 */
using System.Linq;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		public static void Game()
		{
			Build.Obj("Mananger").With<Mananger>();
			Build.Obj("Save").With<Save>();
			Build.Obj("Interface").With<Interface>();
			Build.Obj("Objetivos").With<Objetivos>();

			GameObject cam = Build.TkCamera("tk2dCamera", true);
			cam.With<CameraFollow>();
			Parallaxing p = cam.With<Parallaxing>();
			// Row i holds layer i+1's x step between its two tiles, then its y and z; layer 1's
			// second tile, for example, lands at (2319, -149.81, 0.3).
			float[,] planos = { { 2319, -149.81f, .3f }, { 2330, -283.9f, .13f }, { 1972, 77, .55f } };
			Transform[][] tiles = new Transform[3][];
			// ToArray runs each Select inside its own pass of the loop; left deferred, the lambdas
			// would read the shared i later, as 3, past the table's last row.
			for (int i = 0; i < 3; i++)
				tiles[i] = new[] { 0, 1 }.Select(k =>
				{
					Transform t = Build.Obj("plano" + (i + 1)).transform;
					t.position = new Vector3(k * planos[i, 0], planos[i, 1], planos[i, 2]);
					return t;
				}).ToArray();
			p.plano1 = tiles[0];
			p.plano2 = tiles[1];
			p.plano3 = tiles[2];
			p.backgrounds = tiles.SelectMany(t => t).ToArray();
			Build.Obj("boxjogadorDist", cam, 430);

			GameObject ui = Build.TkCamera("tk2dCamera0", false, 0, 5000);
			Build.Botao("pontosPosi", ui, -400, 280).With<tk2dTextMesh>().text = "0";
			Build.Text("tirosdecanhao", ui, "0", 300, 280);
			Build.Image("moedas", ui, "moedas", -450, 280);
			Build.Text("vidasTXT", ui, "", 0, 280);
			Build.Botao("pause", ui, 420, 270).transform.localEulerAngles = new Vector3(0, 0, -90);
			GameObject ride = Build.Obj("boxride", ui, 0, 900);
			Build.Text("gameOver_cannon", ride, "0", 0, 60);
			Build.Text("gameOver_moedas", ride, "0", 0, 0);
			Build.Text("gameOver_moedastotal", ride, "0", 0, -60);
			Build.Text("text", Build.Botao("BTNcontinue", ui, 387, -900));
			Build.Botao("BTNLoja", ui, 284, -900);
			Build.Botao("replay", ui, 181, -900);
			GameObject objetivos = Build.Obj("boxobjetivos", ui, -900, -64);
			for (int i = 1; i <= 3; i++)
			{
				// Tabs go to y 80, 0 and -80 for i from 1 to 3 (160 - 80 * i), each with its box
				// 120 units to the left of the tab.
				GameObject aba = Build.Obj("aba-objetivo" + i, objetivos, 60, 160 - 80 * i);
				Build.Text("txt", aba);
				Build.Text("txt2", aba, "", 200);
				Build.Image("chack", aba, null, -40);
				Build.Image("objetivo", Build.Obj("box-objetivo" + i, objetivos, -60, 160 - 80 * i));
			}
			GameObject boxobj = Build.Obj("boxobj", ui, 0, 841);
			Build.Image("objetivo", boxobj);
			foreach (string brilho in new[] { "brilho1", "brilho2" })
				Build.Image(brilho, boxobj).GetComponent<SpriteRenderer>().enabled = false;
			Build.Image("ima", Build.Obj("boxpowerups", ui, -400, 220));
			Build.Image("boxfeedback", ui).GetComponent<SpriteRenderer>().enabled = false;
			Build.Image("preto", ui).With<fade>().GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
			Build.Image("newrecord", ui, null, 0, 150).GetComponent<SpriteRenderer>().enabled = false;

			Build.Obj("areaMorte", null, 0, -600);

			Build.Player(null, 0, 300);
		}
	}
}
