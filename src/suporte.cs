/*
 * Bobs the object in local y forever: `Start` picks a rise and a random first leg, then `move1`
 * and `move2` call each other through iTween's oncomplete, rising over 2 s and returning over 1 s.
 */
using UnityEngine;

public class suporte : MonoBehaviour {

    float startY;
    float targetY;
    bool direction;

    // Use this for initialization
    void Start()
    {
        startY = transform.localPosition.y;
        // Both arguments are ints, so the integer overload gives a rise of 5 to 9 units.
        targetY = Random.Range(5, 10);
        int x = Random.Range(0, 2);
        if (x == 0)
        {
            move1();
        }
        else
        {
            // `move2` heads to `startY`, where the object already sits, so the first second passes
            // in place before it rises.
            move2();
        }
      


    }

    // Update is called once per frame
    void Update()
    {
        if (transform.localPosition.y < startY + targetY && !direction) {
            direction = true;
        }
        else if (transform.localPosition.y > startY && direction)
        {
            direction = false;
        }


        Vector3 pos = transform.localPosition;
       
        
        if (!direction)
        {
            pos.y += 10 * Time.deltaTime;
        }
        else
        {
            pos.y -= 10 * Time.deltaTime;
        }

    }

    void move1()
    {
        iTween.MoveBy(gameObject, iTween.Hash("y", targetY, "time", 2, "easetype", iTween.EaseType.linear, "islocal", true, "oncomplete", "move2"));

    }

    void move2()
    {
        iTween.MoveTo(gameObject, iTween.Hash("y", startY, "time", 1, "easetype", iTween.EaseType.linear, "islocal", true, "oncomplete", "move1"));
    }
}
