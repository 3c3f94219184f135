/*
 * Works as a launcher that starts holding the player and fires on a click only while
 * Token.instance.tokens is above zero. A shot unparents the player, sends "jump" with potencia and
 * plays a blast effect for 1 s. It also pans tk2dCamera out and back. Re-entering the trigger
 * seats the player again. It does not change inCannon, speed or combo.
 */
using UnityEngine;
using System.Collections;

public class BarrelToken : MonoBehaviour {


    public int potencia = 360000;
    /// <summary>
    /// Starting connected means the first click can fire without a trigger entry.
    /// </summary>
    public bool connected = true;
    public bool inverted;
    bool rotate = false;
    GameObject Player;
    public int BarrelNum;
    float rotation = 0;

    private bool can = true;


    void Start()
    {
        Player = GameObject.Find("Player");
    }

    public void menos(int i)
    {
        BarrelNum = BarrelNum - i;
    }

    // Update is called once per frame
    void Update()
    {
        // This check does not look at Mananger.paused or mouseOver, only the click and the token
        // count.
        if (connected && Input.GetMouseButtonDown(0) && Token.instance.tokens>0)
        {
            Debug.Log("asdasdasd");
            Sound.Play("tiro de canhao");
            GameObject g = Instantiate(Resources.Load("Prefabs/Bang"), transform.position, Quaternion.identity) as GameObject;
            Player.transform.parent = null;
            Player.rigidbody2D.isKinematic = false;
            connected = false;
            Player.SendMessage("jump", potencia);

            iTween.MoveTo(GameObject.Find("tk2dCamera"), iTween.Hash("x", 580, "time", .5f, "islocal", true));

            // Its 0.5 s delay equals the first tween's time, so the camera reaches local x 580 and
            // then returns to 515.6.
            iTween.MoveTo(GameObject.Find("tk2dCamera"), iTween.Hash("x", 515.6, "time", .5f,"islocal", true,"delay",.5f));
            g.transform.parent = this.transform;
            // The blast is placed 125 units along the barrel at z 10, as in Barrel.
            Vector3 pos = g.transform.localPosition;
            pos.y = 125;
            pos.z = 10;
            g.transform.localPosition = pos;
            g.transform.localEulerAngles = new Vector3(-90, 90, 0);

           


            Destroy(g, 1f);

            gameObject.SendMessage("Play", string.Empty);
            rotate = false;
        }

    }

    IEnumerator atvConnected()
    {
        yield return new WaitForSeconds(0.1f);
        rotate = true;
    }

    void OnTriggerEnter2D(Collider2D player)
    {

        // Catching needs only the Player tag, an empty launcher and onfire off.
        if (player.gameObject.tag == "Player" && !connected && !Personagem.onfire)
        {
            Sound.Play("entrarcanhao");
            Personagem.candown = false;
            CameraFollow.instance.canYou = false;
            connected = true;
            player.gameObject.rigidbody2D.isKinematic = true;
            player.gameObject.transform.parent = this.transform;
            player.gameObject.transform.localPosition = new Vector3(0, 50, 1);
            player.gameObject.transform.localEulerAngles = Vector3.zero;
        }
    }
}
