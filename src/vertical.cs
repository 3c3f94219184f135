/*
 * Sends the object to world y 250 if it starts above zero, or to -250 otherwise, at speed 100. It
 * then ping-pongs with ease-in-out between that end and the opposite one.
 */
using UnityEngine;

public class Vertical : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

        //subi o inimigo
        if (transform.position.y > 0) //checagem
        {
            iTween.MoveTo(gameObject, iTween.Hash("y", 250, "speed", 100, "oncomplete", "completeTween"));
        }
        else
        {
            iTween.MoveTo(gameObject, iTween.Hash("y", -250, "speed", 100, "oncomplete", "completeTween2"));
        }
    }

    void completeTween()//loop na diferença
    {
        iTween.MoveTo(gameObject, iTween.Hash("y", -250, "speed", 100, "loopType", "pingPong", "easetype", iTween.EaseType.easeInOutQuad));
    }

    void completeTween2()
    {
        iTween.MoveTo(gameObject, iTween.Hash("y", 250, "speed", 100, "loopType", "pingPong", "easetype", iTween.EaseType.easeInOutQuad));
    }

}
