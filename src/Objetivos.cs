/*
 * Tracks three active goals out of a fixed set and keeps their names and some progress in
 * PlayerPrefs between sessions. Awake builds the goal table and fills the three slots, either from
 * saved names or by drawing new goals through setNewObjetivo. Game code reports progress through
 * Add, which counts one step, or setObjetivo, which adds to a total, keeps the highest value or
 * needs an exact match. A reached target goes through Unlock, which records the goal's id so
 * Animate can pick its sprite and then shows the popup box.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Data for one goal: atual counts toward target, ativo marks it as sitting in a slot, and unlocked
/// stops any further progress.
/// </summary>
public class Objetivo
{
	public int id;
	public string descricao = "";
	public string descricao2 = "";
	public bool salvar;
	public bool ativo;
	/// <summary>
	/// When set, the goal is met only by a single reported value equal to target, never by
	/// accumulating.
	/// </summary>
	public bool comparar;
	public int atual;
	public int target;
	public bool unlocked;
	public int position;
	public int premio;
}

public class Objetivos : MonoBehaviour
{  
	
	public static Objetivos instance;
	/// <summary>
	/// Goal table keyed by name; for saved goals the same name is also the PlayerPrefs key of their
	/// running total.
	/// </summary>
	public Dictionary<string, Objetivo> objetivos = new Dictionary<string, Objetivo>();
	/// <summary>
	/// Names in the three slots; Awake pads it with three empty strings so that slots can be
	/// assigned by index.
	/// </summary>
	public List<string> ativos = new List<string>();
	public List<string> objet = new List<string>();

	/// <summary>
	/// Id of the last unlocked goal; Animate builds the sprite name from it, so Unlock must set it
	/// first.
	/// </summary>
	int idunlock;
	
	public void Awake ()
	{
		ativos = new List<string>();
		objet = new List<string>();
		objetivos = new Dictionary<string, Objetivo>();
		ativos.Add("");
		ativos.Add("");
		ativos.Add("");

		instance = this;

		Objetivo o1 = new Objetivo();
		o1.target = 5;
		o1.descricao = "Die ";
		o1.descricao2 = " times";
		o1.position = 1;
		o1.premio = 100;
		o1.id = 1;
		objetivos.Add ("morrer", o1);
		objet.Add ("morrer");

		Objetivo o2 = new Objetivo();
		o2.target = 200;
		o2.descricao = "Collect ";
		o2.descricao2 = " coins";
		o2.position = 2;
		o2.premio = 150;
		o2.id = 2;
		objetivos.Add ("moedas", o2);
		objet.Add ("moedas");


		Objetivo o3 = new Objetivo();
		o3.target = 3;
		o3.descricao = "Jump ";
		o3.descricao2 = " Cannons";
		o3.position = 3;
		o3.premio = 150;
		o3.comparar = true;
		o3.id = 3;
		objetivos.Add ("canhao", o3);
		objet.Add ("canhao");


		Objetivo o4 = new Objetivo();
		o4.target = 5;
		o4.descricao = "Start ";
		o4.descricao2 = " times";
		o4.position = 3;
		o4.premio = 150;
		o4.salvar = true;
		o4.id = 4;
		objetivos.Add ("comecar", o4);
		objet.Add ("comecar");

		Objetivo o5 = new Objetivo();
		o5.target = 5;
		o5.descricao = "Use ";
		o5.descricao2 = " tokens";
		o5.position = 3;
		o5.premio = 300;
		o5.salvar = true;
		o5.id = 5;
		objetivos.Add ("usartoken", o5);
		objet.Add ("usartoken");

		Objetivo o7 = new Objetivo();
		o7.target = 5;
		o7.descricao = "Jump ";
		o7.descricao2 = " cannons before it first rotation.";
		o7.position = 3;
		o7.premio = 150;
		o7.id = 7;
		objetivos.Add ("comboobjetivo", o7);
		objet.Add ("comboobjetivo");

		Objetivo o8 = new Objetivo();
		o8.target = 2;
		o8.descricao = "Reach ";
		o8.descricao2 = " friends";
		o8.position = 3;
		o8.salvar = true;
		o8.premio = 300;
		o8.id = 8;
		objetivos.Add ("alcancar", o8);
		objet.Add ("alcancar");

		
		Objetivo o9 = new Objetivo();
		o9.target = 1;
		o9.descricao = "Complete the word Galaxy ";
		o9.position = 3;
		o9.salvar = true;
		o9.premio = 500;
		o9.id = 9;
		objetivos.Add ("galaxy", o9);
		objet.Add ("galaxy");
		
		Objetivo o10 = new Objetivo();
		o10.target = 5;
		o10.descricao = "jump trought ";
		o10.descricao2 = " rings of fire";
		o10.position = 3;
		o10.salvar = true;
		o10.premio = 300;
		o10.id = 10;
		objetivos.Add ("atravessar", o10);
		objet.Add ("atravessar");

		for (int j = 0; j < 3; j++)
		{
			if (PlayerPrefs.GetString ("objetivo" + j) == "")
			{
				// Fisher-Yates shuffle: each position k swaps with a random one from k to the end,
				// so every order is equally likely.
				for (int k = 0; k < objet.Count; k++)
				{
					string tmp = objet[k];
					int r = Random.Range(k,objet.Count);
					objet[k] = objet[r];
					objet[r] = tmp;

				}
				PlayerPrefs.SetString ("objetivo" + j, objet[j]);
				ativos[j] = objet[j];
				// This immediately replaces the just-picked goal in slot j with a random goal not
				// already in any slot, resetting the saved progress of the one picked, which stays
				// active only if another slot holds it.
				setNewObjetivo(j);
				objetivos[objet[j]].ativo = ativos.Contains(objet[j]);
			}
			else
			{
				ativos[j] = PlayerPrefs.GetString ("objetivo" + j);
				// A saved name missing from objetivos throws KeyNotFoundException here.
				objetivos[ativos[j]].ativo = true;
				// Saved goals resume from their stored running total.
				if (objetivos[ativos[j]].salvar) objetivos[ativos[j]].atual = PlayerPrefs.GetInt(ativos[j]);
			}
		}	
	}

	public void Animate()
	{

		if(Application.loadedLevel == 2) return;

		GameObject boxobj = GameObject.Find ("boxobj");

		// The box slides to the current y of the object named moedas, then after a 3 second delay
		// slides back to local y 841.
		float playery = GameObject.Find("moedas").transform.position.y;

		iTween.MoveTo(boxobj, iTween.Hash("y", playery,
		                                  "time", 0.5,
		                                  "easetype", iTween.EaseType.easeOutExpo));
		
		boxobj.transform.FindChild("objetivo").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("objetivos_"+idunlock);
	
		Sound.Play("objetivo completo");
		iTween.MoveTo(boxobj, iTween.Hash("y", 841,
		                                  "time", 0.5,
		                                  "islocal", true,
	                                   "delay",3,
		                                  "easetype", iTween.EaseType.easeInExpo));

	}

	public void liberou()
	{

		if(Application.loadedLevel == 2) return;
		
		GameObject boxobj = GameObject.Find ("boxobj");

		boxobj.transform.FindChild("brilho1").GetComponent<SpriteRenderer>().enabled = true;
		boxobj.transform.FindChild("brilho2").GetComponent<SpriteRenderer>().enabled = true;
	}
	
	public void Add(string name)
	{
		// Counting stops once the goal is unlocked or while it is not in a slot.
		if (objetivos[name].ativo && !objetivos[name].unlocked)
		{
			objetivos[name].atual ++; 
			if (objetivos[name].atual >= objetivos[name].target)
			{
				
				// Unlock shows the popup and its glow.
				Unlock(name);
			}
		}
	}

	public void tryLiberar()
	{
	}
	
	public void setObjetivo (string name, int value)
	{
		if (!objetivos[name].ativo)
			return;


		if (objetivos[name].comparar) 
		{
			// Exact match only: with target 3, reporting 2 or 4 does nothing, while reporting 3
			// unlocks.
			if (objetivos[name].target == value && !objetivos[name].unlocked) {
				Unlock(name);
			}
			
			return;
		}

		
			
		if (objetivos[name].salvar)
		{
			// Saved goals add value to the stored total; for example, a stored 120 plus 80 gives
			// 200, which meets a target of 200.
			PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name)+value);
			objetivos[name].atual = PlayerPrefs.GetInt(name);
		}
		else
		{
			// Unsaved goals keep the best single value: reports of 150 and then 120 leave atual at
			// 150.
			if (value>objetivos[name].atual)
			objetivos[name].atual =  value;
		}
		
		if (objetivos[name].ativo && !objetivos[name].unlocked)
		{
			if (objetivos[name].atual >= objetivos[name].target)
			{
				Debug.Log ("Desbloqueou : "+name);
				Unlock(name);
			}
		}
	}
	
	public void zerarObjetivo(string name)
	{
		// Only the stored total is cleared; atual in memory keeps its value.
		if (objetivos[name].salvar)
		{
			PlayerPrefs.SetInt(name, 0);
		}
	}

	public void setNewObjetivo (int i)
	{
		zerarObjetivo(ativos[i]);

		int j = 0; int ind = 0;

		// Redraws while the name is in any slot, and slot i still holds the outgoing goal, so that
		// goal is excluded too. After more than 100 draws the loop stops and keeps the last draw
		// as it is.
		do
		{
			ind = Random.Range(0, objet.Count);
			j++;

			if (j>100)
			{
				break;
			}
		}
		while (ativos[0] == objet[ind] || ativos[1] == objet[ind] || ativos[2] == objet[ind]);

		Debug.Log (ativos[0] + " " +ativos[1] + " " +ativos[2]);
		PlayerPrefs.SetString("objetivo" + i, objet[ind]);
		ativos[i] = objet[ind];
		// Stores the new goal's target under a per-slot key, next to its name.
		PlayerPrefs.SetInt ("objetivovalue" + i, objetivos[objet[ind]].target);
		
		objetivos[objet[ind]].ativo = true;
	}
	
	void Check ()
	{
		for(int i = 0; i < ativos.Count; i ++)
		{
			if (!objetivos[ativos[i]].unlocked && objetivos[ativos[i]].atual >= objetivos[ativos[i]].target)
			{
				Unlock(ativos[i]);
			}
		}
	}
	
	void Unlock (string name)
	{
		idunlock = objetivos[name].id;
		// Setting unlocked here stops Add, setObjetivo and Check from unlocking the same goal
		// again.
		objetivos[name].unlocked = true;
		
		Animate();
		liberou ();	
	}

	public string getDescription (int index)
	{
		// Shows the remaining count, clamped at zero: target 200 and atual 150 give "Collect 50
		// coins".
		int i = objetivos[ativos[index]].target- objetivos[ativos[index]].atual;

		if (i<0) i = 0;
		
		return objetivos[ativos[index]].descricao + i + objetivos[ativos[index]].descricao2 ;
	}

	void Update ()
	{
	}
}
