/*
 * Plays the sprite array on this object's SpriteRenderer at targetfps frames per second; Play runs
 * it once, and looping runs only before Play is called.
 */
using UnityEngine;

public class SpriteAnimator : MonoBehaviour
{
	public Sprite[] sprites;
	public bool returns;
	private bool pode;
	private int imgatu;
	public bool loop;
	private float imgatu2;
	public float targetfps = 30f;
	public void Play()
	{
		imgatu2 = 0;
		pode = true;
	}

	public void Update()
	{
		if (pode)
		{
			if (imgatu2 < sprites.Length - 1)
			{
				// At 30 fps with 0.02 s frames this adds 0.6, so each sprite shows for about two
				// frames.
				imgatu2 += targetfps * Time.deltaTime;
				imgatu = (int) imgatu2;
				if (sprites.Length > imgatu)GetComponent<SpriteRenderer>().sprite = sprites[imgatu];
				return;
			}

			// pode stays true, so this reset repeats on every later frame.
			if (returns)retun();
			return;
		}

		if (!loop)return;
		if (imgatu2 < sprites.Length - 1)
		{
			imgatu2 += targetfps * Time.deltaTime;
		}
		else
		{
			imgatu2 = 0;
		}

		imgatu = (int) imgatu2;
		if (sprites.Length > imgatu)GetComponent<SpriteRenderer>().sprite = sprites[imgatu];
	}

	public void retun()
	{
		GetComponent<SpriteRenderer>().sprite = sprites[0];
	}
}
