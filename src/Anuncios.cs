using UnityEngine;

/// <summary>
/// Interstitial and AdBuddiz ads, and the store rating reward; lives across scenes.
/// </summary>
public class Anuncios : MonoBehaviour {

	public static Anuncios instance;
	public InterstitialAd interstitial;

	void Awake () {
		if (instance != null) {
			Destroy (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			instance = this;
			newAd ();
		}
	}

	public void newAd () {
		interstitial = new InterstitialAd ("ca-app-pub-0000000000000000/0000000000");
		interstitial.LoadAd ();
	}

	public void GetAds () {
		AdBuddizBinding.CacheAds ();
	}

	public void mostrarAnuncio () {
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		} else {
			AdBuddizBinding.ShowAd ();
		}
	}

	/// <summary>
	/// Opens the store page and grants the 100 coins the rating dialog promises.
	/// </summary>
	public void rate () {
		Application.OpenURL ("market://details?id=com.example.game");
		PlayerPrefs.SetInt ("rated", 1);
		if (GameObject.Find ("rateus") != null)
			GameObject.Find ("rateus").SetActive (false);
		PlayerPrefs.SetInt ("Moedas", PlayerPrefs.GetInt ("Moedas") + 100);
		Mananger.moedas = PlayerPrefs.GetInt ("Moedas");
		if (MainMenu.instance != null)
			MainMenu.instance.setMoedas ();
	}
}
