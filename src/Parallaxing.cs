/*
 * Keeps three layers of paired background tiles looping and shifts a set of backgrounds against
 * the camera's motion. Update first leapfrogs any tile pair the camera has reached. It then moves
 * each background by the frame's camera x change times that background's z, and finally stores the
 * camera position for the next frame.
 */
using UnityEngine;

public class Parallaxing : MonoBehaviour
{

	public Transform[] backgrounds; 
	private float[] paralaxScales; 
	public float smoothing = 100f; 
	private Transform cam; 
	private Vector3 previousCamPos;
	
	public Transform[] plano1;
	public Transform[] plano2;
	public Transform[] plano3;

	void Awake()
	{
		cam = transform;
	}
	
	void Start()
	{
		previousCamPos = cam.position;
		paralaxScales = new float[backgrounds.Length];
		for (int i = 0; i < backgrounds.Length; i++)
		{
			paralaxScales[i] = backgrounds[i].position.z;
		}
	}
	
	void Update()
	{
			if (Mananger.paused) return;

			// When the camera comes within 10 units in x of tile [1], tile [0] jumps a fixed width
			// past it and the two swap, so [1] is always the tile ahead.
			if (Mathf.Abs(plano1[1].transform.localPosition.x - transform.localPosition.x) < 10)
			{
				plano1[0].transform.localPosition = new Vector3(plano1[1].transform.localPosition.x + 2319,-149.81f,30);
				Transform temp = plano1[0];
				plano1[0] = plano1[1];
				plano1[1] = temp;
			}	
		
			if (Mathf.Abs(plano2[1].transform.localPosition.x - transform.localPosition.x) < 10)
			{
				plano2[0].transform.localPosition = new Vector3(plano2[1].transform.localPosition.x + 2330,-283.9f,13.052f);	
				Transform temp = plano2[0];
				plano2[0] = plano2[1];
				plano2[1] = temp;
			}

			if (Mathf.Abs(plano3[1].transform.localPosition.x - transform.localPosition.x) < 10)
			{
				plano3[0].transform.localPosition = new Vector3(plano3[1].transform.localPosition.x + 1972,77,55);
				Transform temp = plano3[0];
				plano3[0] = plano3[1];
				plano3[1] = temp;
			}

			for (int i = 0; i < backgrounds.Length; i++)
			{				
				// A camera move of +2 in x with z 3 gives -6, so the target sits 6 units ahead;
				// Vector3.Lerp clamps its factor to 1.
				float paralax = (previousCamPos.x - cam.position.x) * paralaxScales[i];
				float backgroundX = backgrounds[i].position.x - paralax;
				Vector3 backgroundTargetPos = new Vector3(backgroundX, backgrounds[i].position.y, backgrounds[i].position.z);
				
				backgrounds[i].position = Vector3.Lerp(backgrounds[i].position, backgroundTargetPos, smoothing * Time.fixedDeltaTime);

			}
		
			previousCamPos = cam.position;
	}
}
