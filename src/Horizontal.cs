/*
 * Starts a horizontal oscillation on the first call to play(). The object first moves 250 units
 * from startx toward x at speed 100. On arrival it ping-pongs between startx minus 250 and plus
 * 250. For example, startx 100 and x 300 give 350, then 350 to -150 repeatedly.
 */
using UnityEngine;

public class Horizontal : MonoBehaviour {

    public float x;
    float startx;

	// Use this for initialization
	void Start () {
	
	}

    public void play()
    {
        startx = transform.position.x;
        Debug.Log("X : "+x+"Posatu "+transform.position.x);
        if (x > startx)
        {
            iTween.MoveTo(gameObject, iTween.Hash("x", startx + 250, "speed", 100, "oncomplete", "completeTween"));
        }
        else
        {
            iTween.MoveTo(gameObject, iTween.Hash("x", startx - 250, "speed", 100, "oncomplete", "completeTween2"));
        }
    }

    void completeTween()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", startx - 250, "speed", 100, "loopType", "pingPong", "easetype", iTween.EaseType.easeInOutQuad));

    }

    void completeTween2()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", startx + 250, "speed", 100, "loopType", "pingPong", "easetype", iTween.EaseType.easeInOutQuad));
      
    }
	
}
