/*
 * Builds scene 0: engine, analytics and ad objects first, then the three panels side by side, the
 * Objetivos, Tutorial, Ranking and MainMenu scripts, a menu-mode tk2d camera with its target, and
 * each panel's buttons. Build.Button's third argument is the object that gets the message named by
 * the fourth, so most buttons point at MainMenu (mm), Ranking (rk) or Anuncios. Such a target has
 * to exist before the button aimed at it is built. Scripts wake only after the method returns, so
 * they see every object made here.
 */
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		// Scene 0: the start screen (x 280), the ranking (x -1400) and the shop (x 2000), as MainMenu moves CameraTarget.
		public static void Menu()
		{
			Build.Obj("EstEditor").With<EstEditor>();
			GameObject analytic = Build.Obj("Analytic");
			// The googleAnalytics field is set to the GoogleAnalyticsV3 component added to this
			// same object.
			analytic.With<Analytic>().googleAnalytics = analytic.With<GoogleAnalyticsV3>();
			GameObject anuncios = Build.Obj("Anuncios");
			anuncios.With<Anuncios>();
			// On a reload this copy removes itself: rateus aims at the one that stays.
			if (Anuncios.instance != null) anuncios = Anuncios.instance.gameObject;

			GameObject inicio = Build.Obj("inicio", null, 280), ranking = Build.Obj("ranking", null, -1400), loja = Build.Obj("loja", null, 2000);
			// The button comes before the Ranking script's object, so that it is the first "Ranking" found.
			GameObject rankingButton = Build.Button("Ranking", inicio, null, "Ranking");
			Build.Obj("Objetivos").With<Objetivos>();
			Build.Obj("Tutorial").With<Tutorial>();
			GameObject rk = Build.Obj("Ranking");
			rk.With<Ranking>();
			GameObject mm = Build.Obj("MainMenu");
			mm.With<MainMenu>();
			// The button was built before mm existed, so its target is filled in here; a click
			// then sends "Ranking" to MainMenu, not to the Ranking script.
			rankingButton.GetComponent<tk2dButton>().targetObject = mm;

			// The camera starts at x 280, over the start screen.
			GameObject cam = Build.TkCamera("tk2dCamera", true, 280);
			CameraFollow follow = cam.With<CameraFollow>();
			follow.menu = true;
			follow.cameraTarget = Build.Obj("CameraTarget");
			Build.Image("preto").GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);

			Build.Button("btn-som-on", inicio, mm, "setSound");
			Build.Button("loadGame", inicio, mm, "loadGame");
			Build.Button("Loja", inicio, mm, "Loja");
			Build.Button("call-a-friend", inicio, rk, "ConvidarAmigos");
			Build.Button("rateus", inicio, anuncios, "rate");
			Build.Text("scoreMoedas", inicio);
			Build.Text("scoreCannon", inicio);
			Build.Obj("newrecord", inicio);
			for (int i = 1; i <= 3; i++) Build.Image("objetivo", Build.Obj("box-objetivo" + i, inicio));
			GameObject pulando = Build.Obj("pulando", inicio);
			pulandoAnimation1 p = pulando.With<pulandoAnimation1>();
			p.obj = Build.Image("boneco", pulando);
			// The collider lets Engine.Clickable accept boneco, so MouseOver gets mouse messages;
			// without an enabled collider the engine never sends them.
			p.obj.With<BoxCollider>();
			p.obj.With<MouseOver>();
			p.part1 = Build.Obj("fogo1", pulando).With<ParticleSystem>();
			p.part2 = Build.Obj("fogo2", pulando).With<ParticleSystem>();

			Build.Button("Principal", ranking, mm, "Principal");
			Build.Button("Facebook_icon", ranking, rk, "login");
			Build.Text("ProximoAmigoTxt", ranking);
			GameObject amigo = Build.Obj("aba-amigo0", Build.Obj("amigos", ranking));
			Build.Image("imageProfile", amigo);
			Build.Text("name", amigo);
			Build.Text("position", amigo);

			Build.Button("BTN-voltar", loja, mm, "Principal");
			Build.Text("lojaMoedas", loja);
			Build.Text("numeroPersonagens", loja);
			Build.Button("btn-gadgets1", loja, mm, "showGadgets");
			Build.Button("btn-riders1", loja, mm, "showRiders");
			GameObject casinhas = Build.Obj("casinhas", loja);
			for (int i = 0; i < 5; i++)
			{
				// Cards sit at x -600, -300, 0, 300 and 600 for i from 0 to 4 (300 * i - 600).
				GameObject card = Build.Obj("casinha-boneco" + i, casinhas, 300 * i - 600);
				card.With<casinha>();
				GameObject boneco = Build.Button("BONECO", card, null, "selectSlot");
				// BONECO sends selectSlot to itself, reaching the select script added next, while
				// its card's BT1 and BT2 send selecionar and comprar to it.
				boneco.GetComponent<tk2dButton>().targetObject = boneco;
				boneco.With<select>();
				boneco.tag = "Respawn";
				Build.Text("nome", card);
				GameObject bt1 = Build.Button("BT1", card, boneco, "selecionar");
				Build.Text("price", bt1);
				Build.Image("New Sprite", bt1);
				GameObject bt2 = Build.Button("BT2", card, boneco, "comprar");
				Build.Text("quant", bt2);
				Build.Text("price", bt2);
			}
			GameObject gadgets = Build.Obj("gadgets", loja);
			for (int i = 1; i <= 2; i++)
			{
				GameObject aba = Build.Botao("aba" + i, gadgets);
				Build.Text("lvltxt", aba);
				Build.Image("moedasspr", aba);
				Build.Text("moedas", aba, "1000");
			}
			GameObject area = Build.Obj("ScrollableArea", loja);
			area.With<tk2dUIScrollableArea>();
			// Not "select-rider": selectSlot and comprarBoneco take the first free slot from slotObjs[0], the template.
			GameObject slot = Build.Botao("selectPlayer", area, 0, 0, "new-slot");
			slot.With<tk2dUIItem>();
			Build.Text("txt", slot);
			Build.Text("price", slot);
			Build.Image("imgUse", slot);

			GameObject box = Build.Obj("boxMENSAGEM", loja);
			Build.Button("BTN-OK", box, mm, "comprar");
			Build.Button("BTN-X", box, mm, "cancelCompra");
			foreach (string n in new[] { "text", "text2", "price" }) Build.Text(n, box);
			Build.Obj("moedas", box);

			Build.Obj("tokentime", loja);
			Build.Image("black1", loja).GetComponent<SpriteRenderer>().enabled = false;
			GameObject won = Build.Obj("youWon", loja);
			// At scale zero the youWon box and its ok button fail Engine.Clickable's scale test,
			// so no click reaches ok until the box is scaled up.
			won.transform.localScale = Vector3.zero;
			Build.Button("ok", won, mm, "cancelCompra");
			// Each of the three holders gets a hidden image named seta-tutorial3, the third holder
			// being named seta-tutorial33.
			foreach (string n in new[] { "seta-tutorial", "seta-tutorial2", "seta-tutorial33" })
				Build.Image("seta-tutorial3", Build.Obj(n, loja)).GetComponent<SpriteRenderer>().enabled = false;
		}
	}
}
