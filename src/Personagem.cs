/*
 * Runs the launched character. Awake draws a random character from the shared Mananger.Personagens
 * pool, and trigger pickups are recorded in tempItens. When the character falls below areaMorte,
 * newPlayer takes back every pickup recorded since the last jump and resets fire and power-up
 * state. It then either shows game over when the pool is empty, or draws the next character and
 * places it above the current cannon. While followCannon is set, FixedUpdate pulls it toward that
 * cannon until jump launches it. The static flags onfire, inCannon and candown are shared by every
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Personagem : MonoBehaviour {
	
		
	private float speed;
	private GameObject circulo;
	private float lestrotation;
	private string selectedPlayer;
	
	public GameObject fogo;
	public static bool onfire;	
	
	public bool token;
	public static bool inCannon;
	
	
	
	/// <summary>
	/// Y level below which the character counts as fallen. Start sets it 50 units under the
	/// "areaMorte" object; token instances skip that and keep the default 0.
	/// </summary>
	private float areaMorte;
	
	/// <summary>
	/// Set on respawn and cleared by jump. While set, FixedUpdate steers toward followCannonObj and
	/// OnTriggerEnter2D ignores pickups.
	/// </summary>
	private bool followCannon;
	private Transform followCannonObj;
	
	
	/// <summary>
	/// Pickups since the last jump. jump clears the list, so only pickups from the current flight
	/// can be undone by newPlayer.
	/// </summary>
	private List<tempItem> tempItens = new List<tempItem>();
	
	
	void Start () {	
		Mananger.instance.adcPowerUp();
		
		Objetivos.instance.setObjetivo("comecar",1);
		
		if(!token){
			areaMorte=GameObject.Find("areaMorte").transform.position.y-50;
		}
		
		
	}	
	
	
		
	public static bool candown=false;

	/// <summary>
	/// Runs before Start, so the pool is loaded and the first character chosen before Start reads
	/// anything.
	/// </summary>
	void Awake(){
		if(!token){
			Mananger.getPersonagens();
			getPlayer();
		}		
	}
	
	
	void FixedUpdate(){
		if(followCannon && followCannonObj!=null){
			// Velocity loses 8% each physics step before the fixed-size pull toward the cannon is
			// added; a speed of 100 drops to 92.
			rigidbody2D.velocity*=0.92f;
			rigidbody2D.AddForce(((followCannonObj.position-transform.position).normalized*40000));
			
		}
	}
	
	private bool first;
	/// <summary>
	/// Death handling: undo this flight's pickups, reset power-ups and fire, then respawn or end
	/// the game.
	/// </summary>
	private void newPlayer(){
		Debug.Log("newPlayer");
		Vector3 effPos=transform.position;
		effPos.y+=110;
		if(!token)Mananger.instance.createFX("die",effPos);
		
		//Salvar Itens
		if(tempItens.Count>0){
			for(int i=0;i<tempItens.Count;i++){
				Debug.Log(tempItens[i].tipo);
				// Entries with an empty tipo are not undone; the tipo names a prefab to recreate.
				if(tempItens[i].tipo!=string.Empty){
					Mananger.instance.addMoedas(-tempItens[i].moedas);
					Mananger.instance.addTokens(-tempItens[i].tokens);
					
					// Letters are removed from the end of Galaxy, the same end OnTriggerEnter2D
					// adds them to.
					if(tempItens[i].letras>0){					
						Destroy(Mananger.instance.Galaxy[Mananger.instance.Galaxy.Count-1]);
						Mananger.instance.Galaxy.RemoveAt(Mananger.instance.Galaxy.Count-1);					
					}
					// The item is recreated at the position recorded on pickup. That position is
					// only filled in when the collider had a moeda component.
					GameObject Ngo=Instantiate(Resources.Load("Prefabs/"+tempItens[i].tipo),tempItens[i].position,Quaternion.identity) as GameObject;
					// A restored letter gets the tag and name that OnTriggerEnter2D and the sprite
					// refresh look for.
					if(tempItens[i].tipo=="moeda7"){
						Ngo.tag="letra";
						Ngo.name  = "letraNew";
					}
				}
			}
			
			GameObject[] gos = GameObject.FindGameObjectsWithTag("letra");
			if(gos.Length>0){
				for(int i=0;i<gos.Length;i++){					
					// Every letter left in the scene shows the next letter to collect; with 2
					// collected, that is GalaxyL[2].
					gos[i].GetComponent<SpriteRenderer>().sprite=EstEditor.getSprite(Mananger.instance.GalaxyL[Mananger.instance.Galaxy.Count]);
				}
			}
		}
		tempItens = new List<tempItem>();
		
		
		//resetpowerups
		Mananger.instance.powerUPvalue=0;
		Sound.Play("morte");		
		if(onfire){
			onfire=false;			
			gameObject.GetComponent<SpriteRenderer>().color=Color.white;
			fogo.SetActive(false);
		}
		if(token){
			// Token instances return to a fixed point instead of spending a character.
			transform.position = new Vector3(167.7369f,37.35336f,1f);
		}else{
			Objetivos.instance.Add("morrer");
			
			// The pool holds only unused characters, so an empty pool means the current character
			// was the last.
			if (Mananger.Personagens.Count==0){
				
				Mananger.interfac.showGameOver();
				rigidbody2D.isKinematic=true;
			}else{			
				rigidbody2D.velocity = Vector2.zero;
				getPlayer();
				Vector3 posNew=new Vector3();
				if(Mananger.cannons[Mananger.Cannon]!=null){
					posNew=Mananger.cannons[Mananger.Cannon].transform.position;		
				}
				// Spawns 400 units above the cannon's position.
				posNew.y+=400;
				transform.position=posNew;
				
				rigidbody2D.isKinematic=false;
				followCannon=true;
				followCannonObj=Mananger.cannons[Mananger.Cannon].transform;
				
				if(Mananger.Combo>0)Mananger.instance.delCombo();
			}
		}
	}
	
	
	/// <summary>
	/// Chooses a random character from the pool and applies its sprite. It removes every pool entry
	/// with that name and shows the lives count as remaining plus the current one; with 3 distinct
	/// names, 2 remain and "3" is shown.
	/// </summary>
	private void getPlayer(){
		Sound.Play("novo boneco entrando na tela");
		// The int overload excludes the max, giving an index from 0 to Count-1.
		int ranP=Random.Range(0,Mananger.Personagens.Count);
		
		selectedPlayer=Mananger.Personagens[ranP];
		
		Analytic.instance.LogEvent("Mudou Personagem",selectedPlayer,"Moedas",Mananger.Pontos);
		
		
		
		if(Mananger.Personagens.Count>0)gameObject.GetComponentInChildren<SpriteRenderer>().sprite=EstEditor.getSprite(Mananger.Personagens[ranP]);			
		for(int i=0;i<Mananger.Personagens.Count;i++){
			if(Mananger.Personagens[i] == selectedPlayer){
				// Stepping back after removal rechecks the entry that shifted into slot i.
				Mananger.Personagens.RemoveAt(i--);
			}
		}
		GameObject.Find("vidasTXT").GetComponent<tk2dTextMesh>().text=string.Empty+(Mananger.Personagens.Count+1);
	}
	
	
	/// <summary>
	/// Plays the current character's voice clip 0.2 seconds after launch.
	/// </summary>
	private IEnumerator playVoice(){
		yield return new WaitForSeconds(0.2f);
		
		Sound.Play("bonecos/"+selectedPlayer);
	}
	
	
	void Update () {
		// A token instance checks for a fall even when the game is paused or the mouse is over UI.
		if(token){
			if(transform.position.y<areaMorte && !inCannon){				
				newPlayer();
			}
		}
		if(!Mananger.mouseOver && !Mananger.paused){	
			
			if(transform.position.y<areaMorte && !inCannon){				
				newPlayer();
			}
			
		
				
			// Turns the sprite so its up axis follows the velocity; the -90 accounts for Atan2
			// measuring from +x. For example, velocity (0,10) gives 90 degrees and a rotation of
			// 0.
			if (candown){
				Vector2 velocidade = rigidbody2D.velocity;
				
				float AngleRad = Mathf.Atan2(velocidade.y, velocidade.x);				
				// Converte p/ degree
				float AngleDeg = AngleRad * Mathf.Rad2Deg;				
				// Altera o angulo do objeto
				transform.eulerAngles = new Vector3(0.0f, 0.0f, AngleDeg-90);
			}
		}	
	}
	
	
	
	/// <summary>
	/// Launch: clearing tempItens first makes earlier pickups permanent. Velocity is zeroed so the
	/// force along transform.up, scaled by potencia, alone sets the flight. Clearing inCannon and
	/// followCannon turns the fall check and pickups back on.
	/// </summary>
	private IEnumerator jump(int potencia){
		tempItens = new List<tempItem>();
		
		yield return new WaitForSeconds(0.05f);
		StartCoroutine(playVoice());
		
		candown = false;
		rigidbody2D.velocity=Vector2.zero;
		
		rigidbody2D.AddForce(transform.up*potencia);		
		candown = true;
				
		inCannon=false;
		followCannon=false;		
	}
		
	
	/// <summary>
	/// Pickups are told apart by GameObject name. Every call that gets past the early return adds a
	/// record, even for an unrecognised collider.
	/// </summary>
	public void OnTriggerEnter2D(Collider2D itens){
		if(onfire || followCannon)return;
		tempItem tempi = new tempItem();
		
		if(itens.gameObject.GetComponent<moeda>())tempi.position=itens.gameObject.GetComponent<moeda>().startPosition;
		
		
		//STANDARD 
		if(itens.gameObject.name=="moeda1(Clone)" || itens.gameObject.name=="moeda2(Clone)"){
			if(itens.gameObject.name=="moeda1(Clone)"){
				tempi.tipo="moeda1";
				tempi.moedas=1;
			}else{
				Mananger.instance.createFX("happynewyear",transform.position);				
				tempi.moedas=5;
				tempi.tipo="moeda2";
			}
			// Recorded as moeda.addPontos adds it, doubled under Dobro, so a fall takes back as much.
			if(Mananger.instance.POWERUPATV==PowerUp.Dobro)tempi.moedas*=2;
			Sound.Play("pegando moeda_comprar");
			// Parents the coin to the game camera to read its camera-local position, then moves it
			// to the UI camera at that same local offset. The coin stays on the same screen spot
			// and then flies to the score display.
			itens.transform.parent = Mananger.camera.transform;
			Vector3 pos= itens.transform.localPosition;
			itens.transform.parent = Mananger.uiCamera.transform;
			itens.transform.localPosition=pos;
			Vector2 newPos=Mananger.pontosPosi.localPosition;
			iTween.MoveTo(itens.gameObject,iTween.Hash("x",newPos.x,"y",newPos.y,"time",0.4,"islocal",true,"easetype",iTween.EaseType.easeInSine,"oncomplete","addPontos"));
		}		
		// Fire rings leave tipo unset, so a fall does not recreate them. While onfire, all later
		// triggers are ignored.
		if(itens.gameObject.name=="moeda3(Clone)" || itens.gameObject.name=="moeda5(Clone)"){
			Sound.Play("bonecos_fire");
			gameObject.GetComponent<SpriteRenderer>().color=Color.black;
			fogo.SetActive(true);
			onfire=true;
			Mananger.instance.createFX("anel",transform.position);
		}
		if(itens.gameObject.name=="moeda4(Clone)"){
			Mananger.instance.createFX("happynewyear",transform.position);
			tempi.tipo="moeda4";
			Sound.Play("pegando item especial");
			// Yields 0 or 1, choosing one of the two power-ups.
			int rand=Random.Range(0,2);
			Mananger.powerUP=true;
			Mananger.instance.powerUPvalue=1;
			Mananger.instance.boxpowerups.SetActive(true);
			if(rand==0){
				GameObject go =  Instantiate(Resources.Load("particulas/doble"),transform.position,Quaternion.identity) as GameObject;
				go.transform.parent = GameObject.Find("Player").transform;
				go.transform.localPosition=Vector3.zero;
				go.name = "doblePowerUP";
				Mananger.instance.createFeedback("powerup_doble");
				Mananger.instance.POWERUPATV=PowerUp.Dobro;				
				Mananger.instance.boxpowerups.transform.FindChild("ima").GetComponent<SpriteRenderer>().sprite=EstEditor.getSprite("moedas");
			}else if(rand==1){
				Mananger.instance.createFeedback("powerup_magnetic");
				GameObject go =  Instantiate(Resources.Load("particulas/magnetic"),transform.position,Quaternion.identity) as GameObject;
				go.transform.parent = GameObject.Find("Player").transform;
				go.transform.localPosition=Vector3.zero;
				go.name = "imaPowerUP";
				Mananger.instance.POWERUPATV=PowerUp.Magneto;
				Mananger.instance.boxpowerups.transform.FindChild("ima").GetComponent<SpriteRenderer>().sprite=EstEditor.getSprite("ima");
			}			
			Destroy(itens.gameObject);			
		}
		//=-------- TOKEN
		
		if(itens.gameObject.name=="moeda4"){
			Mananger.instance.createFX("happynewyear",transform.position);
			Destroy(itens.gameObject);
			Token.instance.Show();
		}
		
		if(itens.gameObject.name=="moeda6(Clone)"){
			Mananger.instance.createFX("happynewyear",transform.position);
			tempi.tipo="moeda6";
			Sound.Play("pegando item especial");
			Destroy(itens.gameObject);
			Mananger.instance.addTokens(1);
			tempi.tokens=1;
		}
		
		if(itens.gameObject.name=="letraNew"){
			Mananger.instance.createFX("happynewyear",transform.position);
			tempi.letras=1;
			tempi.tipo="moeda7";
			Sound.Play("pegando item especial");
			
			// A copy flies to the UI while the original is destroyed. The copy loses the letra
			// tag, so later sprite refreshes skip it.
			GameObject go =  Instantiate(itens.gameObject,itens.gameObject.transform.position,Quaternion.identity) as GameObject;
			go.tag="Untagged";
			Destroy(itens.gameObject);
			
			go.transform.parent = Mananger.camera.transform;
			Vector3 p= go.transform.localPosition;
			go.transform.parent = Mananger.uiCamera.transform;
			go.transform.localPosition=p;			
			// Collected letters line up from x -100 in steps of 50: with none held the first goes
			// to -100, and the third to 0.
			Vector2 newPos=new Vector3(-100,270,30);

			iTween.MoveTo(go.gameObject,iTween.Hash("x",newPos.x+(50*Mananger.instance.Galaxy.Count),"y",newPos.y,"time",0.4,"islocal",true,"easetype",iTween.EaseType.easeInSine));
			Mananger.instance.Galaxy.Add(go.gameObject);
			go.gameObject.name = "G";
					
			GameObject[] gos = GameObject.FindGameObjectsWithTag("letra");
			// The sixth letter completes the set and starts the galaxy sequence.
			if(Mananger.instance.Galaxy.Count==6){
				Objetivos.instance.setObjetivo("galaxy",1);
				StartCoroutine(Mananger.instance.goGalaxy());
			}else{
				if(gos.Length>0){
					for(int i=0;i<gos.Length;i++){					
						gos[i].GetComponent<SpriteRenderer>().sprite=EstEditor.getSprite(Mananger.instance.GalaxyL[Mananger.instance.Galaxy.Count]);
					}
				}
			}
		}
		if (itens.gameObject.name=="moeda33"){
			Objetivos.instance.setObjetivo("atravessar",1);
			Mananger.instance.createFX("happynewyear",transform.position);
		}
		
		//Adicionando pra salvar depois
		tempItens.Add(tempi);
    }    
}
