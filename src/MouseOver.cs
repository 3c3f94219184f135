/*
 * Logs a fixed debug message whenever this object's collider is clicked.
 */
using UnityEngine;

public class MouseOver : MonoBehaviour
{

	void OnMouseDown()
	{
		Debug.Log ("adsad");
	}
}
