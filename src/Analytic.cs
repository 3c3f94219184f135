/*
 * Only the first copy to wake stays, across scene loads, as the static instance and passes each
 * event to its analytics component; short events go with an empty label and value 0.
 */
using UnityEngine;

/// <summary>
/// Sends events to Google Analytics and lives across scenes.
/// </summary>
public class Analytic : MonoBehaviour {

	public static Analytic instance;
	public GoogleAnalyticsV3 googleAnalytics;

	void Awake () {
		// A later copy destroys its whole object, leaving the first as the instance.
		if (instance != null) {
			Destroy (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			instance = this;
		}
	}

	public void LogEvent (string categoria, string acao) {
		LogEvent (categoria, acao, string.Empty, 0);
	}

	public void LogEvent (string categoria, string acao, string label, long valor) {
		googleAnalytics.LogEvent (categoria, acao, label, valor);
	}
}
