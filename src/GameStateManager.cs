using UnityEngine;

/// <summary>
/// The player's and the challenged friend's Facebook data for the ranking.
/// </summary>
public class GameStateManager {

	public static GameStateManager Instance = new GameStateManager();

	public static string Username;
	public static Texture UserTexture;
	public static int HighScore;
	public static string FriendName;
	public static string FriendID;
	public static int CelebFriend;
	public static Texture FriendTexture;

	public static int Score {
		get { return Mananger.score; }
	}

	public void StartGame () {
		Application.LoadLevel (1);
	}
}
