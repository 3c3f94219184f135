/*
 * Tilts this object when its parent passes the point where the "boxjogadorDist" marker sits,
 * measured along x from "Player".
 */
using UnityEngine;

public class BoxJogador : MonoBehaviour {	
	private Transform personagem;
	private Transform boxjogadorDist;
	
	void Start () {
		personagem = GameObject.Find("Player").transform;
		boxjogadorDist = GameObject.Find("boxjogadorDist").transform;
	}
	
	void Update () {
		float fDist = transform.parent.position.x-personagem.position.x;
		float fDist2 = boxjogadorDist.position.x-personagem.position.x;
			
		// If the parent is further along x than the marker, the box is pinned to the marker's x
		// and rotated to 300 degrees; otherwise its rotation is reset.
		if (fDist>fDist2) {
			transform.position = new Vector3(boxjogadorDist.position.x,transform.position.y,transform.position.z);
			transform.localEulerAngles = new Vector3(0,0,300);
		}else{
			transform.localEulerAngles = Vector3.zero;
		}
	}
}
