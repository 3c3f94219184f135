/*
 * Runs a cannon that catches the player and launches them on a click. OnTriggerEnter2D seats the
 * player as a kinematic child, raises the shared spin speed, records this barrel's number and,
 * after 0.3 s, starts atvConnected. atvConnected either turns the barrel to a fixed angle or lets
 * it spin. Update spins the barrel and fires it. Firing unparents the player, sends "jump" with
 * potencia and hands the camera back to CameraFollow.follow.
 */
using UnityEngine;
using System.Collections;

public class Barrel : MonoBehaviour {

    public int potencia = 360000;
    public bool canRotate = true;
	public bool connected;
	public bool inverted;
    bool rotate = false;
    GameObject Player;
    public int BarrelNum;
	public string ani;
	public Vector3 lastPosition;
    public float targetrot,tempX;
    float rotation = 0;

    private bool can = true;

    void Awake()
    {
         lastPosition = transform.position;
    }

	void Start () {
        Player = GameObject.Find("Player");
	}

    /// <summary>
    /// Shifts this barrel's number down by i, which changes the value later compared with
    /// Mananger.nextLoad and stored as the current barrel.
    /// </summary>
    public void menos(int i)
    {
        BarrelNum = BarrelNum - i;
    }

    // Update is called once per frame
    void Update()
    {
        if (Mananger.paused) return;


        if (rotate)
        {
            if (!inverted)
            {
                transform.eulerAngles += new Vector3(0, 0, Mananger.speed * Time.deltaTime);
                // Both directions add to rotation, so it counts total degrees turned whatever the
                // spin direction.
                rotation += Mananger.speed * Time.deltaTime;
            }
            else
            {
                transform.eulerAngles -= new Vector3(0, 0, Mananger.speed * Time.deltaTime);
                rotation += Mananger.speed * Time.deltaTime;
            }



            // The combo penalty fires once, when the barrel passes a full turn. With speed 120
            // that is after about 3 s.
            if (rotation > 360 && can == true)
            {
                can = false;
                Mananger.instance.delCombo();
            }

        }


        if (connected && Input.GetMouseButtonDown(0) && Mananger.mouseOver == false)
        {
            // Firing before a full turn completes adds to the combo.
            if (rotation < 360)
            {
                Mananger.instance.addCombo();

            }
            Sound.Play("tiro de canhao");
            GameObject g = Instantiate(Resources.Load("Prefabs/Bang"), transform.position, Quaternion.identity) as GameObject;
            Player.transform.parent = null;
            // Unparenting and turning off kinematic come before the jump message, so physics moves
            // the player again.
            Player.rigidbody2D.isKinematic = false;
            connected = false;
            CameraFollow.instance.follow();
            Player.SendMessage("jump", potencia);
            g.transform.parent = this.transform;
            // The blast effect sits 125 local units along the barrel at z 10, so it appears at the
            // muzzle.
            Vector3 pos = g.transform.localPosition;
            pos.y = 125;
            pos.z = 10;
            g.transform.localPosition = pos;
            g.transform.localEulerAngles = new Vector3(-90, 90, 0);


            Destroy(g, 1f);

            gameObject.SendMessage("Play", string.Empty);
            // Spinning stops, but rotation keeps its total.
            rotate = false;
        }

    }

	IEnumerator atvConnected()
    {
        yield return new WaitForSeconds(0.3f);

        // A nonzero targetrot turns the barrel to that local z angle over 0.3 s and it does not
        // spin. Zero lets it spin if canRotate allows.
        if (targetrot != 0)
        {
            iTween.RotateTo(gameObject, iTween.Hash("z", targetrot, "time", 0.3, "islocal", true));
        }
        else
        {
            rotate = canRotate;
        }

    }

	void OnTriggerEnter2D(Collider2D player)
	{
		
		if(player.gameObject.tag=="Player" && !connected && !Personagem.onfire && !Personagem.inCannon)
		{
            // A player more than 700 units left of the middle is not caught.
            if (player.transform.position.x < Mananger.getMiddle() - 700) {
                Debug.Log("GameOver");
                return;
            }

            if (BarrelNum >= Mananger.nextLoad)
            {
                Save.instance.Load();
            }


            Personagem.inCannon = true;

            Sound.Play("entrarcanhao");

			Mananger.instance.setCannon(this.BarrelNum);


            // Each catch adds 5 to the spin speed, so later barrels turn faster.
            Mananger.speed += 5;
            Mananger.barrealAtual = this.BarrelNum;

            Personagem.candown = false;

            CameraFollow.instance.canYou = false;
			connected = true;
			player.gameObject.rigidbody2D.isKinematic = true;
            player.gameObject.transform.parent = this.transform;
            // The player sits 50 units up the barrel's local y axis, with zero local rotation.
            player.gameObject.transform.localPosition = new Vector3(0, 50, 1);
			player.gameObject.transform.localEulerAngles=Vector3.zero;
			gameObject.SendMessage("Play", string.Empty);


            StartCoroutine(atvConnected());
		}
	}
}
