/*
 * Static speed value, starting at 150, shared through the class.
 */
using UnityEngine;

public class Est : MonoBehaviour {
	public static float speed = 150;
}
