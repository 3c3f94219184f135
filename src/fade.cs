/*
 * Sets the sprite's alpha to f and keeps its RGB values.
 */
using UnityEngine;

public class fade : MonoBehaviour
{
	public void Fade (float f)
	{
		Color color = gameObject.GetComponent<SpriteRenderer>().color;
		color.a = f;
		gameObject.GetComponent<SpriteRenderer>().color = color;
	}
}
