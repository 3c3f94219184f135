/*
 * A coin pickup worth `moedas` that, while the Magneto power-up is active, flies to the player and
 * hands itself to the player's trigger handler. `Start` caches the player, `Update` decides when
 * the pull starts and moves the coin, and `addPontos` or `addMoedasToken` credit the manager and
 * destroy the coin.
 */
using UnityEngine;

public class moeda : MonoBehaviour
{

    public int moedas;
    Transform player;
    bool move;
    public Vector3  startPosition;
	public bool moed = true;
	
    // Use this for initialization
    void Start()
    {

        startPosition = transform.position;
        player = GameObject.Find("Player").transform;
    }

    void addPontos()
    {
        int m = moedas;
        // Dobro doubles the credit, so a coin worth 5 adds 10.
        if (Mananger.instance.POWERUPATV == PowerUp.Dobro)
            m *= 2;
        Mananger.instance.addMoedas(m);
        Destroy(this.gameObject);
    }

    void addMoedasToken()
    {
        Mananger.instance.addMoedasToken(moedas);
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (!moed) return;
        if (Mananger.powerUP && !move)
        {

            if (Mananger.instance.POWERUPATV == PowerUp.Magneto && !Personagem.inCannon)
            {


                float dist = Vector2.Distance(transform.position, player.transform.position);
                if (dist < 200f)
                {
                    // With its collider off the coin no longer touches the player by itself, so
                    // once it is within 50 units the player's trigger handler is called by hand.
                    gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    move = true;
                }


            }
        }else if (move && !Personagem.onfire){
            gameObject.transform.position = Vector3.Lerp(transform.position, player.position, 20f * Time.deltaTime);
            float dist = Vector3.Distance(transform.position, player.position);
            if (dist < 50f)
                GameObject.Find("Player").GetComponent<Personagem>().OnTriggerEnter2D(collider2D);

        }
    }
	
}
