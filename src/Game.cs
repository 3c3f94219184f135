using UnityEngine;

/// <summary>
/// Fills the objective tabs of the pause screen and the game over; Interface.check then marks the completed ones.
/// </summary>
public class Game {

	public static Game instance = new Game();

	public void getObjetivos () {
		for (int a = 0; a < 3; a++) {
			GameObject.Find ("aba-objetivo" + (a + 1)).transform.FindChild ("txt").GetComponent<tk2dTextMesh> ().text = Objetivos.instance.getDescription (a);
			GameObject.Find ("box-objetivo" + (a + 1)).transform.FindChild ("objetivo").GetComponent<SpriteRenderer> ().sprite = EstEditor.getSprite ("objetivos_" + Objetivos.instance.objetivos [Objetivos.instance.ativos [a]].id);
		}
	}
}
