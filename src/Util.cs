/*
 * Passes log lines to Debug and pulls fields out of Graph API answers, which Facebook.MiniJSON
 * parses into string-keyed dictionaries and lists of objects. Each reader casts along a fixed
 * path, so an answer without that shape throws instead of giving something empty. Only a profile
 * without friends gives an empty list.
 */
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

/// <summary>
/// Logging and readers of the Facebook Graph answers.
/// </summary>
public class Util {

	public static void Log (string msg) {
		Debug.Log (msg);
	}

	public static void LogError (string msg) {
		Debug.LogError (msg);
	}

	public static string GetPictureURL (string id, int width, int height, string type) {
		// GetPictureURL("me", 128, 128, null) gives
		// "/me/picture?width=128&height=128&redirect=false"; redirect=false makes the answer JSON
		// holding data.url, which url reads.
		string url = "/" + id + "/picture?width=" + width + "&height=" + height + "&redirect=false";
		if (type != null)
			url += "&type=" + type;
		return url;
	}

	public static Dictionary<string, string> DeserializeJSONProfile (string response) {
		Dictionary<string, object> me = (Dictionary<string, object>) Json.Deserialize (response);
		Dictionary<string, string> perfil = new Dictionary<string, string> ();
		perfil ["id"] = (string) me ["id"];
		perfil ["first_name"] = (string) me ["first_name"];
		return perfil;
	}

	public static List<object> DeserializeJSONFriends (string response) {
		Dictionary<string, object> me = (Dictionary<string, object>) Json.Deserialize (response);
		object amigos;
		if (!me.TryGetValue ("friends", out amigos))
			return new List<object> ();
		return (List<object>) ((Dictionary<string, object>) amigos) ["data"];
	}

	public static List<object> DeserializeScores (string response) {
		return (List<object>) ((Dictionary<string, object>) Json.Deserialize (response)) ["data"];
	}

	public static string DeserializePictureURLString (string response) {
		return url (Json.Deserialize (response));
	}

	public static Dictionary<string, string> RandomFriend (List<object> friends) {
		// Random.Range with ints leaves out the upper bound, so the index runs from 0 to Count -
		// 1; the list must hold at least one friend.
		Dictionary<string, object> amigo = (Dictionary<string, object>) friends [Random.Range (0, friends.Count)];
		Dictionary<string, string> r = new Dictionary<string, string> ();
		r ["id"] = (string) amigo ["id"];
		r ["first_name"] = (string) amigo ["first_name"];
		r ["image_url"] = url (amigo ["picture"]);
		return r;
	}

	// A picture object: {"data":{"url":...}}.
	static string url (object picture) {
		return (string) ((Dictionary<string, object>) ((Dictionary<string, object>) picture) ["data"]) ["url"];
	}
}
