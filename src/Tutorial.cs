/*
 * Walks the player through a store tutorial by toggling a dark overlay, pointer arrows, buttons
 * and sprite sorting orders. The steps run in order. step shows the win panel and locks the first
 * buy button, and step1 hides the panel and, one second later through step11, unlocks and
 * highlights that button. step2 clears that highlight, step3 highlights the back button, and step4
 * restores everything and clears intutorial.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour
{
	public static Tutorial instance;
	GameObject tutorial2;
	public bool intutorial;
	GameObject tokentime;
	GameObject btx;
	
	void Awake ()
	{
		// tokentime and BTN-X are looked up here while they are active, since GameObject.Find
		// skips inactive objects and later steps hide and show them again.
		instance = this;
		tokentime = GameObject.Find ("tokentime");
		tokentime.SetActive(false);
		tutorial2 = GameObject.Find ("seta-tutorial2");
		btx = GameObject.Find ("BTN-X");
		
	}
	
	void Start ()
	{
		
	}
	
	public void step ()
	{

		GameObject.Find ("casinha-boneco2").transform.FindChild("BT1").GetComponent<tk2dButton>().enabled = false;
		// While intutorial is true, select skips its not-enough-coins message.
		intutorial = true;
		tokentime.SetActive(true);
		GameObject.Find ("black1").GetComponent<SpriteRenderer>().enabled = true;
		iTween.ScaleTo(GameObject.Find ("youWon"), iTween.Hash("x", 1,
		                                                       "y", 1,
		                                                       "islocal", true,
		                                                       "time", 1));
	}
	
	public void step1 ()
	{
		iTween.ScaleTo(GameObject.Find ("youWon"), iTween.Hash("x", 0,
		                                                       "y", 0,
		                                                       "islocal", true,
		                                                       "time", 0.2));
		
		GameObject.Find ("black1").GetComponent<SpriteRenderer>().enabled = false;
		// BT1 stays disabled from step until this coroutine re-enables it after one second.
		StartCoroutine(step11());
		
	}
	
	public IEnumerator step11 ()
	{
		yield return new WaitForSeconds(1);
		
		GameObject.Find ("casinha-boneco2").transform.FindChild("BT1").GetComponent<tk2dButton>().enabled = true;
		GameObject.Find ("black1").GetComponent<SpriteRenderer>().enabled = true;
		
		GameObject.Find ("seta-tutorial").transform.FindChild("seta-tutorial3").GetComponent<SpriteRenderer>().enabled = true;
		// Sorting orders 13 and 14 draw the button and its price above the black1 overlay; step2
		// sets them back to 6 and 7.
		GameObject.Find ("casinha-boneco2").transform.FindChild("BT1").GetComponent<SpriteRenderer>().sortingOrder = 13;
		GameObject.Find ("casinha-boneco2").transform.FindChild("BT1").FindChild("price").GetComponent<tk2dTextMesh>().SortingOrder = 14;
		GameObject.Find ("casinha-boneco2").transform.FindChild("BT1").FindChild("New Sprite").GetComponent<SpriteRenderer>().sortingOrder = 14;
	}

	public void step2 ()
	{
		GameObject.Find ("black1").GetComponent<SpriteRenderer>().enabled = false;
		GameObject.Find ("seta-tutorial").transform.FindChild("seta-tutorial3").GetComponent<SpriteRenderer>().enabled = false;

		btx.SetActive(false);

		tutorial2.transform.FindChild("seta-tutorial3").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find ("casinha-boneco2").transform.FindChild("BT1").GetComponent<SpriteRenderer>().sortingOrder = 6;
		GameObject.Find ("casinha-boneco2").transform.FindChild("BT1").FindChild("price").GetComponent<tk2dTextMesh>().SortingOrder = 7;
		GameObject.Find ("casinha-boneco2").transform.FindChild("BT1").FindChild("New Sprite").GetComponent<SpriteRenderer>().sortingOrder  = 7;
	}

	public void step3 ()
	{
		GameObject.Find ("black1").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find ("seta-tutorial2").transform.FindChild("seta-tutorial3").GetComponent<SpriteRenderer>().enabled = false;
		GameObject.Find ("seta-tutorial33").transform.FindChild("seta-tutorial3").GetComponent<SpriteRenderer>().enabled = true;
		// Lifts the back button above the overlay; step4 returns it to order 9.
		GameObject.Find ("BTN-voltar").transform.GetComponent<SpriteRenderer>().sortingOrder = 13;
	}
	
	public void step4 ()
	{
		tokentime.SetActive(false);
		btx.SetActive(true);
		intutorial = false;
		GameObject.Find ("black1").GetComponent<SpriteRenderer>().enabled = false;
		GameObject.Find ("seta-tutorial33").transform.FindChild("seta-tutorial3").GetComponent<SpriteRenderer>().enabled = false;
		GameObject.Find ("BTN-voltar").transform.GetComponent<SpriteRenderer>().sortingOrder = 9;
	}
	
	void Update ()
	{
	}
}
