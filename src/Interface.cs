/*
 * Runs the in-game overlay: a dimming sprite, the pause panel, the game-over panel and the HUD,
 * all moved by iTween tweens that call back into this component. Awake caches scene objects by
 * name and records where the HUD sits. The show and hide methods switch Mananger.paused and slide
 * panels on or off screen. showGameOver adds the run's points to the coins, saves records and
 * decides whether the continue button can be bought. It then starts check, which later pays out
 * finished objectives, shows an ad every other time and leaves for the menu or the token scene.
 */
using UnityEngine;
using System.Collections;

public class Interface : MonoBehaviour {

	GameObject preto;
	GameObject boxride;
	GameObject BTNcontinue;
	GameObject BTNLoja;
	GameObject replay;
	GameObject boxobjetivos;
	GameObject pontosPosi;
	GameObject tirosdecanhao;
	Vector3 pontosPosiV;
	Vector3 tirosdecanhaoV;

	GameObject pause;

	tk2dTextMesh gameOver_cannon;
	tk2dTextMesh gameOver_moedas;
	tk2dTextMesh gameOver_moedastotal;

	/// <summary>
	/// Set in Awake, so it points at the most recently awakened Interface.
	/// </summary>
	public static Interface instance;

	/// <summary>
	/// Set when the saved coins can't pay the current continue price; nothing here sets it back to
	/// false.
	/// </summary>
	public bool nContinue;

	/// <summary>
	/// Continue prices, indexed by continueatual, which must stay in 0..4 or the lookup in
	/// showGameOver throws.
	/// </summary>
	public int[] continueValues = new int[5]{50,100,300,500,1000};
	public int continueatual = 0;

	/// <summary>
	/// GameObject.Find returns only active objects, and the three game-over text lookups use the
	/// result directly, so those objects must exist and be active when this runs.
	/// </summary>
	void Awake(){
		instance = this;
				   
		boxride = GameObject.Find ("boxride");
		BTNcontinue = GameObject.Find ("BTNcontinue");
		BTNLoja = GameObject.Find ("BTNLoja");
		replay = GameObject.Find ("replay");
		boxobjetivos = GameObject.Find ("boxobjetivos");
				   
				   
		preto = GameObject.Find ("preto");
		pontosPosi = GameObject.Find ("pontosPosi");
		tirosdecanhao = GameObject.Find ("tirosdecanhao");
		pause = GameObject.Find ("pause");	
				   
		gameOver_cannon = GameObject.Find ("gameOver_cannon").GetComponent<tk2dTextMesh> ();
		gameOver_moedas = GameObject.Find ("gameOver_moedas").GetComponent<tk2dTextMesh> ();
		gameOver_moedastotal = GameObject.Find ("gameOver_moedastotal").GetComponent<tk2dTextMesh> ();
		// Home positions kept so showHUD can bring the HUD back after hideHUD has pushed it to x
		// ±900.
		if (pontosPosi) {
			pontosPosiV = pontosPosi.transform.localPosition;
		}
		if (tirosdecanhao) {
			tirosdecanhaoV = tirosdecanhao.transform.localPosition;
		}
	}

	/// <summary>
	/// Starts loading ads when none is ready, then labels each objective tab with the reward of its
	/// active objective.
	/// </summary>
	void Start(){
		if (!Anuncios.instance.interstitial.IsLoaded ()) {
			Anuncios.instance.newAd ();
		}
		if (!AdBuddizBinding.IsReadyToShowAd ()) {
			Anuncios.instance.GetAds();
		}
		// Tabs aba-objetivo1..3 match Objetivos.instance.ativos[0..2].
		for(int a = 0 ; a< 3 ; a++){
			if(GameObject.Find ("aba-objetivo"+ (a+1)) != null){
				GameObject.Find ("aba-objetivo"+ (a+1)).transform.FindChild ("txt2").GetComponent<tk2dTextMesh> ().text = "+"+Objetivos.instance.objetivos [Objetivos.instance.ativos [a]].premio;
			}
		}
	}
	/// <summary>
	/// ValueTo calls setPreto every frame with an alpha going from 0 to 0.7 over 0.5s, so the
	/// overlay is never more than 70% opaque.
	/// </summary>
	public void fadeIn(){
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0, "to", 0.7, "time",0.5, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "setPreto"));
	}
	public void fadeOut(){
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0.7, "to", 0, "time",0.5, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "setPreto"));
	}

	/// <summary>
	/// The objectives box jumps to x -900 first, so its slide to -132.83 always starts from the
	/// same place. The pause icon swings to 30° and then, from 0.5s, back to -15°.
	/// </summary>
	public void showPause(){
		Game.instance.getObjetivos ();
		Analytic.instance.LogEvent ("Pause", "entrar");
		Mananger.paused = true;
		fadeIn ();
		hideHUD ();
		boxobjetivos.transform.localPosition = new Vector3 ( -900 , -64 , 10);

		iTween.RotateTo (pause, iTween.Hash("z",30,"time",0.5,"easetype",iTween.EaseType.easeOutExpo , "islocal", true, "delay", 0)); 
		iTween.RotateTo (pause, iTween.Hash("z",-15,"time",0.5,"easetype",iTween.EaseType.easeInExpo, "islocal", true, "delay", 0.5)); 
		iTween.MoveTo(boxobjetivos,iTween.Hash("x", -132.83,"time",0.5,"easetype",iTween.EaseType.easeInExpo, "islocal", true , "delay", 0.5));
	}
	/// <summary>
	/// Undoes showPause: the icon turns to -90° and the box goes back to -900.
	/// </summary>
	public void hidePause(){
		Analytic.instance.LogEvent ("Pause", "sair");
		Mananger.paused = false;
		fadeOut ();
		showHUD ();
		iTween.RotateTo (pause, iTween.Hash("z",-90,"time",0.5,"easetype",iTween.EaseType.easeOutExpo , "islocal", true, "delay", 0)); 
		iTween.MoveTo(boxobjetivos,iTween.Hash("x", -900,"time",0.5,"easetype",iTween.EaseType.easeOutExpo, "islocal", true , "delay", 0));
	}

	/// <summary>
	/// The score panel leaves to the left and the cannon counter to the right 0.1s later; showHUD
	/// reverses both to their saved x.
	/// </summary>
	public void hideHUD(){
		iTween.MoveTo(pontosPosi,iTween.Hash("x", -900,"time",0.5,"easetype",iTween.EaseType.easeInQuad, "islocal", true , "delay", 0));
		iTween.MoveTo(tirosdecanhao,iTween.Hash("x", 900,"time",0.5,"easetype",iTween.EaseType.easeInQuad, "islocal", true , "delay", 0.1));
	}
	public void showHUD(){
		iTween.MoveTo(pontosPosi,iTween.Hash("x", pontosPosiV.x,"time",0.5,"easetype",iTween.EaseType.easeInQuad, "islocal", true , "delay", 0));
		iTween.MoveTo(tirosdecanhao,iTween.Hash("x", tirosdecanhaoV.x,"time",0.5,"easetype",iTween.EaseType.easeInQuad, "islocal", true , "delay", 0.1));
	}
	public void showGameOver(){
		Game.instance.getObjetivos ();


		// Points go into moedas before Mananger.Save below, so the saved total includes this run.
		Mananger.moedas += Mananger.Pontos;
		// Tokens are stored in the "token" pref and then cleared; check reads that pref to decide
		// whether to open the token scene.
		PlayerPrefs.SetInt ("token", Mananger.tokens);
		Mananger.tokens = 0;
		Mananger.instance.delCombo ();
		// A new record is a cannon count above the stored "Score". The 1/0 flag goes into the
		// analytics label, e.g. "NovoRecord1".
		if (Mananger.cannonAtu > PlayerPrefs.GetInt ("Score")){
			Debug.Log(""+Mananger.cannonAtu);
			Mananger.score = Mananger.cannonAtu;
			Ranking.save (Mananger.cannonAtu);
			PlayerPrefs.SetInt ("newRecord", 1);
			GameObject.Find("newrecord").GetComponent<SpriteRenderer>().enabled = true;
		}else{
			PlayerPrefs.SetInt ("newRecord", 0);
		}
		Analytic.instance.LogEvent ("GameOver","NovoRecord"+PlayerPrefs.GetInt ("newRecord"),"Moedas", Mananger.Pontos);


		Mananger.Save ();
		// Checked against the coins just saved; e.g. 40 coins with continueatual 0 is below 50, so
		// nContinue is set and the button is hidden.
		if(PlayerPrefs.GetInt ("Moedas") <continueValues[continueatual]){
			nContinue = true;
		}
		if (nContinue) {
			BTNcontinue.SetActive ( false);
		} else {
			BTNcontinue.transform.FindChild ("text").GetComponent<tk2dTextMesh>().text = ""+continueValues[continueatual];
		}
		hideHUD ();
		fadeIn ();
		Mananger.paused = true;
		// Panels start off screen and slide in on a timeline: boxride drops to y 20.13, the three
		// counters count up at 0s, 0.5s and 1.0s, boxride moves to x 284 at 2s and objectives come
		// in at 2.5s.
		boxride.transform.localPosition = new Vector3 (0 , 900 , 10);
		BTNcontinue.transform.localPosition = new Vector3 ( 387 , -900 , 10);
		replay.transform.localPosition = new Vector3 ( 181 , -900 , 10);
		BTNLoja.transform.localPosition = new Vector3 ( 284 , -900 , 10);
		boxobjetivos.transform.localPosition = new Vector3 ( -900 , -64 , 10);
		iTween.MoveTo(boxride,iTween.Hash("y", 20.13,"time",0.5,"easetype",iTween.EaseType.easeOutQuad, "islocal", true , "delay", 0));
		iTween.ValueTo(gameObject,iTween.Hash("from", 0,"to", Mananger.cannonAtu,"time",0.5,"onupdate", "setgameOver1" ));
		iTween.ValueTo(gameObject,iTween.Hash("from", 0,"to", Mananger.Pontos,"time",0.5, "delay", 0.5,"onupdate", "setgameOver2" ));
		iTween.ValueTo(gameObject,iTween.Hash("from", 0,"to", Mananger.moedas,"time",0.5, "delay", 1.0,"onupdate", "setgameOver3" ));
		iTween.MoveTo(boxride,iTween.Hash("x", 284,"time",0.3,"easetype",iTween.EaseType.easeOutQuad, "islocal", true, "delay", 2)); 
		StartCoroutine (check ());
		iTween.MoveTo(boxobjetivos,iTween.Hash("x", -132.83,"time",0.3,"easetype",iTween.EaseType.easeOutExpo, "islocal", true , "delay", 2.5));
		// Buttons rise only when inTutorial is nonzero; on the tutorial run none appear, and check
		// sends the player to the menu.
		if (PlayerPrefs.GetInt ("inTutorial") != 0) {
			iTween.MoveTo (BTNcontinue, iTween.Hash ("y", -229.87, "time", 0.2, "easetype", iTween.EaseType.easeOutQuad, "islocal", true, "delay", 3.0)); 
			iTween.MoveTo (BTNLoja, iTween.Hash ("y", -229.87, "time", 0.2, "easetype", iTween.EaseType.easeOutQuad, "islocal", true, "delay", 3.4)); 
			iTween.MoveTo (replay, iTween.Hash ("y", -229.87, "time", 0.2, "easetype", iTween.EaseType.easeOutQuad, "islocal", true, "delay", 3.2));
		} 
	}
	/// <summary>
	/// Continue path: adds "bonecos_0" to the characters, tells Player to respawn through
	/// SendMessage, unpauses and slides every panel off screen.
	/// </summary>
	public void hidegameOver(){

		Mananger.Personagens.Add ("bonecos_0");
		GameObject.Find ("Player").SendMessage ("newPlayer",  "");
		Analytic.instance.LogEvent ("Continue", "moedas");
		Mananger.paused = false;
		fadeOut ();
		showHUD ();
		iTween.RotateTo (pause, iTween.Hash("z",-90,"time",0.5,"easetype",iTween.EaseType.easeOutExpo , "islocal", true, "delay", 0)); 
		iTween.MoveTo(boxobjetivos,iTween.Hash("x", -900,"time",0.5,"easetype",iTween.EaseType.easeOutExpo, "islocal", true , "delay", 0));
		iTween.MoveTo(boxride,iTween.Hash("x", 900,"time",0.3,"easetype",iTween.EaseType.easeOutQuad, "islocal", true)); 
		iTween.MoveTo(BTNcontinue,iTween.Hash("y",-900,"time",0.2,"easetype",iTween.EaseType.easeOutQuad, "islocal", true)); 
		iTween.MoveTo(BTNLoja,iTween.Hash("y",-900,"time",0.2,"easetype",iTween.EaseType.easeOutQuad, "islocal", true));
		iTween.MoveTo(replay,iTween.Hash("y",-900,"time",0.2,"easetype",iTween.EaseType.easeOutQuad, "islocal", true)); 
	}

	/// <summary>
	/// The 3s wait lets the game-over slide-in, which ends near 2.8s, finish before objectives are
	/// paid out; the slots are then handled 0.3s apart.
	/// </summary>
	public IEnumerator check(){
		Debug.Log ("check");
		yield return new WaitForSeconds (3);
		StartCoroutine (loadAD ());
		for (int a = 0; a < 3; a++) {
			Debug.Log ("Ubloced : "+Objetivos.instance.ativos[a]+"   "+Objetivos.instance.objetivos [Objetivos.instance.ativos [a]].unlocked);
			if(Objetivos.instance.objetivos [Objetivos.instance.ativos [a]].unlocked){
				GameObject.Find ("aba-objetivo"+ (a+1)).transform.FindChild ("txt").GetComponent<tk2dTextMesh> ().text = Objetivos.instance.getDescription(a);
				GameObject.Find ("aba-objetivo"+ (a+1)).transform.FindChild ("chack").GetComponent<SpriteRenderer> ().sprite =  EstEditor.getSprite ("chack");
				GameObject.Find ("aba-objetivo"+ (a+1)).transform.FindChild ("txt2").GetComponent<tk2dTextMesh> ().text = "+"+Objetivos.instance.objetivos [Objetivos.instance.ativos [a]].premio;
				GameObject.Find ("box-objetivo"+ (a+1)).transform.FindChild ("objetivo").GetComponent<SpriteRenderer> ().sprite = EstEditor.getSprite ("objetivos_" + Objetivos.instance.objetivos [Objetivos.instance.ativos [a]].id);
				// Each finished objective adds its reward, saves, and is replaced by a new
				// objective in the same slot.
				Mananger.moedas += Objetivos.instance.objetivos [Objetivos.instance.ativos [a]].premio;
				// Counts the total again from 0 up to the new coin value.
				iTween.ValueTo(gameObject,iTween.Hash("from", 0,"to", Mananger.moedas,"time",0.5, "delay", 0.1,"onupdate", "setgameOver3" ));
				Mananger.Save ();
				Objetivos.instance.setNewObjetivo (a);
			}
			yield return new WaitForSeconds (0.3f);
		}
		// inTutorial 0 marks the first run: it is set to 2, coins are set to 1000 and the menu
		// opens. Otherwise a positive "token" pref loads the token scene.
		if (PlayerPrefs.GetInt ("inTutorial") == 0) {
			PlayerPrefs.SetInt ("inTutorial", 2);
			PlayerPrefs.SetInt ("Moedas",1000);
			Mananger.instance.Menu();
		} else if(PlayerPrefs.GetInt("token") > 0) {
			Application.LoadLevel("token");
		}
	}

	private bool showAd;

	/// <summary>
	/// The "showAd" pref switches each time: from 0 (its default) it becomes 1 with no ad, and from
	/// 1 it becomes 0 and an interstitial shows, so the ad appears on every other game over.
	/// </summary>
	IEnumerator loadAD(){
		yield return new WaitForSeconds (0.29f);
		if (PlayerPrefs.GetInt ("showAd") == 0) {
            PlayerPrefs.SetInt ("showAd",1);
		} else {
            PlayerPrefs.SetInt("showAd",0);
			showAd = true;
			Anuncios.instance.mostrarAnuncio();
		}
	}

	/// <summary>
	/// After 2.8s loads the token scene if Mananger.tokens is still positive.
	/// </summary>
	IEnumerator loadToken(){
		yield return new WaitForSeconds (2.8f);
		Debug.Log ("loadToken");
		if(Mananger.tokens > 0) {
			Application.LoadLevel("token");
		}
	}


	/// <summary>
	/// Tween callbacks cut the float to an int, so 12.7 shows as "12".
	/// </summary>
	void setgameOver1( float f){
		gameOver_cannon.text = "" + (int) f;
	}
	void setgameOver2( float f){
		gameOver_moedas.text = "" + (int) f;
	}
	void setgameOver3( float f){
		gameOver_moedastotal.text = "" + (int) f;
	}

	/// <summary>
	/// The M key runs the continue path directly, without the button or the coin check.
	/// </summary>
	void Update () {
		if (Input.GetKeyDown (KeyCode.M)) {
			hidegameOver();
				}
	}

	/// <summary>
	/// Only alpha changes; the sprite keeps its colour.
	/// </summary>
	void setPreto (float f)
	{
		Color c = preto.GetComponent<SpriteRenderer> ().color;
		c.a = f;
		preto.GetComponent<SpriteRenderer> ().color = c;
	}
}
