using UnityEngine;

public class pulandoAnimation1 : MonoBehaviour {

    public GameObject obj;
	private float angulo;
	public ParticleSystem part1;
	public ParticleSystem part2;
	private int direction;
	private int amplitude = 30;
	// Use this for initialization
	void Start () {
		// Integer Random.Range excludes its max, so amplitude is 5 to 19 and direction is 0 or 1.
		amplitude = Random.Range(5,20);
		angulo = Random.Range(0,360);
		direction = Random.Range(0,2);
	}
	
	// Update is called once per frame
	void Update () {
		
		// angulo is in degrees, rising 100 per second and wrapping at 360, so one cycle
		// takes about 3.6 s.
		if(angulo < 360){
			angulo+=100f*Time.deltaTime;
		}else{
			angulo = 0;
		}
		
		// During the second half of the cycle, particles emit three times as often at double
		// speed.
		if(angulo > 180f){
			part1.emissionRate = 30;
			part2.emissionRate = 30;
			part1.startSpeed = 100;
			part2.startSpeed = 100;
		}else{
			part1.emissionRate = 10;
			part2.emissionRate = 10;
			part1.startSpeed = 50;
			part2.startSpeed = 50;
		}
		
		 if (obj == null)
            return;
        Vector2 p = obj.transform.localPosition;
		// x swings ±5 and y swings ±amplitude, with direction choosing the side x starts on.
		if(direction == 0)
        p.x =  Mathf.Cos(angulo * Mathf.Deg2Rad) * -5;
		else
			p.x =  Mathf.Cos(angulo * Mathf.Deg2Rad) * 5;
        p.y = Mathf.Sin(angulo * Mathf.Deg2Rad) * amplitude;
        obj.transform.localPosition = p;
	}
}
