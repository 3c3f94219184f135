/*
 * Holds one player's names, Facebook id, profile picture, score and string key-value data.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player
{
	public string FirstName;
	public string Name;
	public string FacebookId;
	public Texture ProfilePic;	
	public int Score;	
	public Dictionary<string,string> Data;
	
	public void setProfilePic(Texture pic){
		ProfilePic = pic;
	}
	
	
}
