/*
 * Moves the camera along x only. While canYou is set, it tracks the player at the offset taken by
 * follow(). Otherwise it eases toward Mananger.getMiddle(). Barrel clears canYou on a catch and
 * calls follow() on launch, so the camera holds its current distance.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public static CameraFollow instance;

    void Awake()
    {
        instance = this;
    }

    public bool canYou = true;


    public GameObject cameraTarget;
    public GameObject player;
    public bool menu;
    private Vector2 velocity;
    private static Transform thisTransform;
    private static Vector2 offset;

    void Start()
    {
        player = GameObject.Find("Player");

        // With no Player object, cameraTarget is followed.
        if (!player) player = cameraTarget;
        thisTransform = transform;
        offset = Vector2.zero;

    }

    public void follow()
    {
        offset.x = thisTransform.position.x - player.transform.position.x;
        canYou = true;
    }

    void Update() {

        if (Mananger.paused) return;

        float x;
        float smoothL = 1;
        if (canYou)
        {
             smoothL = 1f;
            x = player.transform.position.x + offset.x;


        }
        else
        {
            smoothL = 0.05f;
            x = Mananger.getMiddle();

        }


        Vector3 pos = transform.position;
        // With smoothL 1 the camera snaps. With 0.05 it closes 5% of the gap each frame, so a 200
        // unit gap shrinks by 10.
        pos.x = Mathf.Lerp(pos.x, x, smoothL);


        // The move only happens while the player is less than 600 units left of the middle, or in
        // menu mode.
        if (player.transform.position.x > Mananger.getMiddle() - 600 || menu )
        {
            transform.position = pos;
        }
    }
}
