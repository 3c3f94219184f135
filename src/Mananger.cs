using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Game manager: state kept across scenes (coins, best score, riders) and, in the game and token
/// scenes, the run's counters, HUD, combo, effects and power-ups.
/// </summary>
public class Mananger : MonoBehaviour {

	public static Mananger instance;

	public static bool paused, mouseOver, powerUP;
	/// <summary>
	/// Degrees per second of the spinning cannons.
	/// </summary>
	public static float speed = Est.speed;
	public static int moedas, Pontos, tokens, score;
	/// <summary>
	/// cannonAtu is the global number of the cannon reached (faseAdd + BarrelNum); Cannon is its
	/// index in cannons.
	/// </summary>
	public static int cannonAtu, Cannon, barrealAtual, Combo, playerRankingPosition;
	public static int prevLoad, prevLoadMoedas, nextLoad, faseAdd;
	public static List<GameObject> cannons = new List<GameObject>();
	public static List<GameObject> moedasObj = new List<GameObject>();

	public static List<string> Personagens = new List<string>();
	public static string[] personagemNome = new string[50];
	public static int[] personagemPrice = new int[50];

	public static GameObject camera, uiCamera;
	public static Transform pontosPosi;
	public static Interface interfac;

	public List<GameObject> Galaxy = new List<GameObject>();
	public string[] GalaxyL = { "G", "A", "L", "A", "X", "Y" };
	public GameObject boxpowerups;
	public PowerUp POWERUPATV = PowerUp.Nenhum;
	public float powerUPvalue;

	tk2dTextMesh pontosTxt, tirosTxt, moedasTxt;
	SpriteRenderer feedback;
	float feedbackFim;

	static Mananger () {
		for (int i = 0; i < 50; i++) {
			personagemNome[i] = "Rider " + (i + 1);
			personagemPrice[i] = i * 500;
		}
	}

	void Awake () {
		instance = this;
		// A button that loads a scene never gets its OnMouseExit, so mouseOver is cleared here, and
		// the rider's flags too: a run that ends with candown set would turn the next scene's rider.
		paused = mouseOver = powerUP = Personagem.candown = Personagem.inCannon = Personagem.onfire = false;
		Pontos = tokens = cannonAtu = Cannon = Combo = 0;
		prevLoad = prevLoadMoedas = nextLoad = faseAdd = 0;
		cannons = new List<GameObject>();
		moedasObj = new List<GameObject>();
		speed = Est.speed;

		camera = GameObject.Find ("tk2dCamera");
		uiCamera = GameObject.Find ("tk2dCamera0");
		pontosTxt = texto ("pontosPosi");
		pontosPosi = pontosTxt != null ? pontosTxt.transform : null;
		tirosTxt = texto ("tirosdecanhao");
		moedasTxt = texto ("moedas");
		boxpowerups = GameObject.Find ("boxpowerups");
		if (boxpowerups != null)
			boxpowerups.SetActive (false);
		GameObject box = GameObject.Find ("boxfeedback");
		if (box != null)
			feedback = box.GetComponent<SpriteRenderer> ();
	}

	void Start () {
		interfac = Interface.instance;
	}

	static tk2dTextMesh texto (string nome) {
		GameObject go = GameObject.Find (nome);
		return go != null ? go.GetComponent<tk2dTextMesh> () : null;
	}

	/// <summary>
	/// The run's roster: the riders saved in the menu's slots; slot 1 always holds "bonecos_0".
	/// </summary>
	public static void getPersonagens () {
		Personagens = new List<string> ();
		Personagens.Add ("bonecos_0");
		for (int i = 2; i <= PlayerPrefs.GetInt ("slotsQuant"); i++) {
			if (PlayerPrefs.GetString ("slotPlayerName" + i) != string.Empty)
				Personagens.Add (PlayerPrefs.GetString ("slotPlayerName" + i));
		}
	}

	public void setCannon (int num) {
		Cannon = num;
		cannonAtu = faseAdd + num;
		if (tirosTxt != null)
			tirosTxt.text = string.Empty + cannonAtu;
		Objetivos.instance.setObjetivo ("canhao", cannonAtu);
		// Ranking stays in the menu scene: destroyed there, its scores are still readable, so the
		// check is on the reference, not Unity's ==.
		if ((object) Ranking.instance != null && Ranking.instance.hightScorePosition.ContainsKey (cannonAtu))
			Objetivos.instance.setObjetivo ("alcancar", 1);
	}

	/// <summary>
	/// Midway between the current cannon and the next, the current one's x when it is the last,
	/// and 0 when there are none.
	/// </summary>
	public static float getMiddle () {
		if (Cannon >= cannons.Count || cannons[Cannon] == null)
			return 0;
		float x = cannons[Cannon].transform.position.x;
		if (Cannon + 1 < cannons.Count)
			x = (x + cannons[Cannon + 1].transform.position.x) / 2;
		return x;
	}

	public void addMoedas (int n) {
		Pontos += n;
		if (pontosTxt != null)
			pontosTxt.text = string.Empty + Pontos;
		Objetivos.instance.setObjetivo ("moedas", Pontos);
	}

	public void addMoedasToken (int n) {
		moedas += n;
		if (moedasTxt != null)
			moedasTxt.text = string.Empty + moedas;
	}

	public void addTokens (int n) {
		tokens += n;
	}

	public void addCombo () {
		Combo++;
		Objetivos.instance.setObjetivo ("comboobjetivo", Combo);
	}

	public void delCombo () {
		Combo = 0;
		Objetivos.instance.setObjetivo ("comboobjetivo", Combo);
	}

	public static void Save () {
		PlayerPrefs.SetInt ("Moedas", moedas);
		PlayerPrefs.SetInt ("Score", score);
	}

	public static void saveCoins () {
		PlayerPrefs.SetInt ("Moedas", moedas);
	}

	public void Menu () {
		paused = false;
		// Right after the tutorial the menu opens on the shop.
		if (PlayerPrefs.GetInt ("inTutorial") == 2)
			PlayerPrefs.SetInt ("goLoja", 1);
		Application.LoadLevel (0);
	}

	public void createFX (string nome, Vector3 position) {
		GameObject fx = Instantiate (Resources.Load ("particulas/" + nome), position, Quaternion.identity) as GameObject;
		Destroy (fx, 2);
	}

	public void createFeedback (string sprite) {
		if (feedback == null)
			return;
		feedback.sprite = EstEditor.getSprite (sprite);
		feedback.enabled = true;
		feedbackFim = Time.time + 1;
	}

	/// <summary>
	/// Starts a prize won in the token scene: the magnet if any is left, else double coins.
	/// </summary>
	public void adcPowerUp () {
		if (boxpowerups == null)
			return;
		bool ima = PlayerPrefs.GetInt ("imaI") > 0;
		string chave = ima ? "imaI" : "x2I";
		if (PlayerPrefs.GetInt (chave) <= 0)
			return;
		PlayerPrefs.SetInt (chave, PlayerPrefs.GetInt (chave) - 1);
		powerUP = true;
		powerUPvalue = 1;
		POWERUPATV = ima ? PowerUp.Magneto : PowerUp.Dobro;
		boxpowerups.SetActive (true);
		boxpowerups.transform.FindChild ("ima").GetComponent<SpriteRenderer> ().sprite = EstEditor.getSprite (ima ? "ima" : "moedas");
		GameObject player = GameObject.Find ("Player");
		GameObject go = Instantiate (Resources.Load (ima ? "particulas/magnetic" : "particulas/doble"), player.transform.position, Quaternion.identity) as GameObject;
		go.transform.parent = player.transform;
		go.transform.localPosition = Vector3.zero;
		go.name = ima ? "imaPowerUP" : "doblePowerUP";
	}

	void Update () {
		if (feedback != null && Time.time > feedbackFim)
			feedback.enabled = false;
		if (!powerUP)
			return;
		// 5 s plus 1 s per level of the matching gadget bought in the shop; a death ends it even as
		// the game over pauses.
		if (!paused)
			powerUPvalue -= Time.deltaTime / (5 + PlayerPrefs.GetInt (POWERUPATV == PowerUp.Dobro ? "dobro" : "magnetic"));
		if (powerUPvalue > 0)
			return;
		powerUP = false;
		POWERUPATV = PowerUp.Nenhum;
		boxpowerups.SetActive (false);
		Transform player = GameObject.Find ("Player").transform;
		for (int i = 0; i < player.childCount; i++) {
			if (player.GetChild (i).name.EndsWith ("PowerUP"))
				Destroy (player.GetChild (i).gameObject);
		}
	}

	/// <summary>
	/// The word is complete: after a moment the collected letters go and the letters left in the
	/// level start again from the first one.
	/// </summary>
	public IEnumerator goGalaxy () {
		yield return new WaitForSeconds (1);
		for (int i = 0; i < Galaxy.Count; i++)
			Destroy (Galaxy[i]);
		Galaxy.Clear ();
		GameObject[] letras = GameObject.FindGameObjectsWithTag ("letra");
		for (int i = 0; i < letras.Length; i++)
			letras[i].GetComponent<SpriteRenderer> ().sprite = EstEditor.getSprite (GalaxyL[0]);
	}
}
