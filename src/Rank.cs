using UnityEngine;

/// <summary>
/// Plain data for one ranking entry: image, name, score and id.
/// </summary>
public  class Rank  {
	
	public Sprite Image;
	public string name;
	public int score;
	public string id;
		
}
