/*
 * Reads the saved token count once, then lets the player spend tokens one at a time on random
 * prizes in the prize screen. Each Show call spends a token, pops up BoxPremio and draws one of
 * three prizes. Magnet and double-coin prizes fly into casinhaprize through sendToBox and are
 * tallied on a row of prize icons. Coin bags spray coins through createMoedas instead. Both
 * coroutines end the same way: while tokens remain they spawn the next moeda4 token coin, and at
 * zero they save coins and prize counts and show BoxHome.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Spends tokens on random prizes in the prize screen and tracks magnet and double-coin counts.
/// </summary>
public class Token : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the most recently woken Token is the one other scripts reach.
	/// </summary>
	public static Token instance;
	/// <summary>
	/// Found by name in Awake, so these objects must already be in the scene then;
	/// BoxHome.SetActive throws if it is missing.
	/// </summary>
	GameObject BoxPremio, BoxHome, casinhaprize;

	/// <summary>
	/// Tokens left this session; the coroutines read it after each prize to decide whether another
	/// token coin appears.
	/// </summary>
	public int tokens;
	tk2dTextMesh tokenNum;

	/// <summary>
	/// Counter label on the magnet prize icon, null until the first magnet prize creates that icon;
	/// imaI is saved under "imaI".
	/// </summary>
	tk2dTextMesh ima;
	int imaI;
	
	tk2dTextMesh x2;
	int x2I;
	
	tk2dTextMesh slow;
	int slowI;

	/// <summary>
	/// Icons in the order sendToBox created them; organizePrizes lays them out by this index.
	/// </summary>
	List<GameObject> prizes = new List<GameObject>();

	void Awake ()
	{
		instance = this;
		tokens = PlayerPrefs.GetInt ("token");
		// The stored count is cleared right after reading, so from here this field holds the only
		// copy of the tokens.
		PlayerPrefs.SetInt("token", 0);
		BoxPremio = GameObject.Find ("BoxPremio");	
		BoxHome = GameObject.Find ("BoxHome");
		// Hidden until every token has been spent.
		BoxHome.SetActive(false);

		casinhaprize = GameObject.Find ("casinhaprize");

		tokenNum = GameObject.Find("tokenNum").GetComponent<tk2dTextMesh>();
		tokenNum.text = "" + tokens;
	}
		
	public void Show()
	{
		tokens--;
		tokenNum.text = "" + tokens;
		
		// Upper bound is exclusive, so only 0, 1 or 2: magnet, double coins or a coin bag.
		int i = Random.Range(0,3);
		string sp = "";
		
		if (i == 0)
		{
			sp = "ima";
			BoxPremio.transform.FindChild("TextMesh1").GetComponent<tk2dTextMesh>().text = "Magnetic Coins";
		}
		else if (i == 1)
		{
			sp = "moedas";
			BoxPremio.transform.FindChild("TextMesh1").GetComponent<tk2dTextMesh>().text = "Double Coins";
		}
		else if (i == 2)
		{
			// Coin bags skip sendToBox because createMoedas runs its own next-token-or-finish
			// step.
			StartCoroutine(createMoedas());
			sp = "saco";
		}
		
		BoxPremio.transform.FindChild("premio").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite(sp);

		if (sp!="saco") StartCoroutine(sendToBox(sp));

		
		
		iTween.ScaleTo(BoxPremio, iTween.Hash("x", 1,
		                                      "y", 1,
		                                      "time", 0.5));
		
		// The 1.5 s delay matches the first wait in sendToBox, so the flying icon leaves as the
		// box shrinks.
		iTween.ScaleTo(BoxPremio, iTween.Hash("x", 0,
		                                      "y", 0,
		                                      "time", 0.1,
		                                      "delay", 1.5));
	}
	
	IEnumerator sendToBox(string name)
	{
		yield return new WaitForSeconds(1.5f);
		
		// A copy of the scene object "sprite" serves as the icon flying to casinhaprize.
		GameObject temp = (GameObject) Instantiate(GameObject.Find("sprite"), BoxPremio.transform.position, Quaternion.identity);
		temp.GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite(name);
		iTween.MoveTo(temp, iTween.Hash("x", casinhaprize.transform.position.x,
		                                "y", casinhaprize.transform.position.y,
		                                "time", 0.2,
		                                "easetype", iTween.EaseType.easeOutCirc
		                                ));
		
		iTween.ScaleTo(temp, iTween.Hash("x", 0,
		                                 "y", 0,
		                                 "time", 0.2));
		
		// Waiting 0.15 s lets the 0.2 s flight nearly finish before the counter changes.
		yield return new WaitForSeconds(0.15f);

		// The counter label exists after the first prize of that kind, so repeats only bump it
		// instead of spawning another icon.
		if ((ima != null && name == "ima") || (x2 != null && name == "moedas") || (slow != null && name == "slow"))
		{
			if (name == "ima")
			{		
				imaI ++;
				ima.text = "" + imaI;
			}
			if (name == "moedas")
			{		
				x2I ++;
				x2.text = "" + x2I;
			}
			
		}
		else
		{
			
			// The first prize of a kind clones "prize" at scale zero, and it pops up 0.1 s later;
			// organizePrizes then re-centres the whole row.
			GameObject temp2 = (GameObject) Instantiate(GameObject.Find("prize"), temp.transform.position, Quaternion.identity);
			temp2.transform.localScale = Vector3.zero;
			temp2.transform.FindChild("prizeimg").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite(name);
			prizes.Add(temp2);
			
			if (name == "ima")
			{		
				imaI ++;
				ima = temp2.transform.FindChild("TextMesh0").GetComponent<tk2dTextMesh>();
				ima.text = "" + imaI;
			}
			if (name == "moedas")
			{		
				x2I ++;
				x2 = temp2.transform.FindChild("TextMesh0").GetComponent<tk2dTextMesh>();
				x2.text = "" + x2I;
			}
			
			
			iTween.ScaleTo(temp2, iTween.Hash("x", 1,
			                                  "y", 1,
			                                  "time", 0.1,
			                                  "delay", 0.1));
			
			organizePrizes();
		}
		
		yield return new WaitForSeconds(0.3f);
		
		// Another token coin is spawned while tokens remain; at zero the coins and prize counts
		// are saved and the home box appears.
		if (tokens > 0)
		{
			GameObject temp3 = (GameObject) Instantiate(Resources.Load("Prefabs/moeda4"), temp.transform.position, Quaternion.identity);
			temp3.transform.position = new Vector3(803.2f,45.55f,0);
			// Renamed to drop the "(Clone)" suffix Unity adds to instantiated objects.
			temp3.name = "moeda4";
		}
		else
		{
			yield return new WaitForSeconds(1);
			
			Mananger.saveCoins();
			
			BoxHome.SetActive(true);
			
			PlayerPrefs.SetInt("imaI", imaI);
			PlayerPrefs.SetInt("x2I", x2I);
			Debug.Log ("Ima : " +imaI);
			Debug.Log ("x2I : " +x2I);
			
		}
	}
	
	void DestroyAll()
	{
		Destroy(GameObject.Find ("tk2dCamera"));
		Destroy(GameObject.Find ("tk2dCamera0"));
	}
	
	void organizePrizes()
	{
		for (int i = 0; i < prizes.Count; i ++)
		{
			// Centers the row with 80 units between icons; e.g. 3 prizes give x = -1416, -1336,
			// -1256.
			prizes[i].transform.localPosition = new Vector3(-((40*(prizes.Count -1)))-1336+(80*i), -2209.809f, 4);
		}
	}


	public IEnumerator createMoedas ()
	{

		// Reports one coin bag to the "usartoken" goal, which saves progress and so adds 1 to its
		// stored total; the goal counts it only while it is active in a slot.
		Objetivos.instance.setObjetivo ("usartoken", 1);

		// Random.Range with ints excludes the max, so 5 to 49 coins.
		int stars = Random.Range(5,50);
		BoxPremio.transform.FindChild("TextMesh1").GetComponent<tk2dTextMesh>().text = stars + " Coins";

		for(int i = 0; i < stars; i ++)
		{		
			
			GameObject star = (GameObject) Instantiate(Resources.Load("Prefabs/moeda1"), new Vector3(803.2f,45.55f,0), Quaternion.identity);
			// The target is read again for every coin from the position of the "moedas" object.
			Vector2 target = GameObject.Find("moedas").transform.position;

			// Parenting under tk2dCamera then copying localPosition to tk2dCamera0 keeps the same
			// screen spot under the other camera.
			star.transform.parent = GameObject.Find("tk2dCamera").transform;
			Vector3 posicao = star.transform.localPosition;
			star.transform.parent = GameObject.Find("tk2dCamera0").transform;
			star.transform.localPosition = posicao;

			// When each coin arrives, iTween sends addMoedasToken to the coin object itself, so
			// crediting happens there, not in this loop.
			iTween.MoveTo(star, iTween.Hash("x", target.x,
			                                "y", target.y,
			                                "time", 0.4,
			                                "easetype", iTween.EaseType.easeInSine,
			                                "oncomplete", "addMoedasToken"));
			
			// Each coin waits at least 0.01 s, so 49 coins take at least about 0.49 s to launch.
			yield return new WaitForSeconds(0.01f);
			
		}
		
		yield return new WaitForSeconds(0.1f);

		if (tokens > 0)
		{
			GameObject temp = (GameObject) Instantiate(Resources.Load("Prefabs/moeda4"), Vector3.zero, Quaternion.identity);
			temp.transform.position = new Vector3(803.2f,45.55f,0);
			temp.name = "moeda4";
		}
		else
		{
			// Same finish as in sendToBox, except that slowI is also saved here.
			yield return new WaitForSeconds(1);
			
			Mananger.saveCoins();
			
			BoxHome.SetActive(true);
			
			PlayerPrefs.SetInt("imaI", imaI);
			PlayerPrefs.SetInt("x2I", x2I);
			PlayerPrefs.SetInt("slowI", slowI);
			Debug.Log ("Ima : " +imaI);
			Debug.Log ("x2I : " +x2I);
			
		}
	}


	void Update ()
	{
	}
}
