// Stand-in for the Facebook SDK for Unity: sign-in and Graph API answers from facebook/facebook.json, on a later frame as from a network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Facebook;
using UnityEngine;
using Json = MiniJSON.Json;

namespace Facebook
{
	public enum HttpMethod { GET, POST }
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Text;
	public string Error;
}

public static class FB
{
	static readonly string folder = Path.Combine(AppContext.BaseDirectory, "facebook");
	static readonly Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(folder, "facebook.json")));
	static readonly Dictionary<string, long> scores = Friends.ToDictionary(f => (string)f["id"], f => (long)f["score"]);
	static int requests;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = "";
	public static string AppId { get { return (string)data["appId"]; } }

	static Dictionary<string, object> Player { get { return (Dictionary<string, object>)data["player"]; } }
	static IEnumerable<Dictionary<string, object>> Friends { get { return ((List<object>)data["friends"]).Cast<Dictionary<string, object>>(); } }
	static Dictionary<string, object> User(string id) { return Friends.Prepend(Player).FirstOrDefault(u => (string)u["id"] == id); }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		onInitComplete();
	}

	/// <summary>
	/// Login ignores the scope and always signs in the player from facebook.json on a later frame,
	/// where the SDK asks the user, who may refuse or cancel.
	/// </summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		FBDelivery.Later(() =>
		{
			IsLoggedIn = true;
			UserId = (string)Player["id"];
			callback?.Invoke(new FBResult());
		});
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = "";
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		FBDelivery.Later(() => callback?.Invoke(Answer(query, method, formData)));
	}

	static FBResult Answer(string query, HttpMethod method, Dictionary<string, string> formData)
	{
		// A versioned query ("/v2.2/me") asks the same path.
		string path = Regex.Replace(query.Split('?')[0].Trim('/'), @"^v\d+\.\d+/", "");
		string id = path.EndsWith("/picture") ? path.Substring(0, path.Length - "/picture".Length) : null;
		if (id == "me") id = UserId;
		object text = null;
		if (!IsLoggedIn)
			return new FBResult { Error = "Not logged in: " + query };
		if (method == HttpMethod.POST)
		{
			if (path == "me/scores")
			{
				scores[UserId] = long.Parse(formData["score"]);
				text = new Dictionary<string, object> { { "success", true } };
			}
		}
		else if (path == "me")
		{
			var me = Profile(Player);
			if (query.Contains("friends")) me["friends"] = Data(Friends.Select(f =>
			{
				var p = Profile(f);
				p["picture"] = Data(new Dictionary<string, object> { { "url", Picture((string)f["id"]) } });
				return (object)p;
			}).ToList());
			text = me;
		}
		else if (id != null && User(id) != null)
			text = Data(new Dictionary<string, object> { { "url", Picture(id) } });
		else if (path == "app/scores")
			text = Data(scores.OrderByDescending(s => s.Value).Select(s => (object)new Dictionary<string, object>
			{
				{ "score", s.Value },
				{ "user", new Dictionary<string, object> { { "id", s.Key }, { "name", User(s.Key)["name"] } } }
			}).ToList());
		return text == null ? new FBResult { Error = "Unknown query: " + query } : new FBResult { Text = Json.Serialize(text) };
	}

	static Dictionary<string, object> Profile(Dictionary<string, object> u)
	{
		return new Dictionary<string, object> { { "id", u["id"] }, { "first_name", u["first_name"] } };
	}

	static Dictionary<string, object> Data(object d) { return new Dictionary<string, object> { { "data", d } }; }

	static string Picture(string id) { return "file://" + Path.Combine(folder, id + ".png"); }

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		var ids = (to ?? Friends.Select(f => (string)f["id"])).Where(id => excludeIds == null || !excludeIds.Contains(id)).Take(maxRecipients ?? int.MaxValue);
		var answer = new Dictionary<string, object> { { "request", "" + ++requests }, { "to", ids.Cast<object>().ToList() } };
		FBDelivery.Later(() => callback?.Invoke(new FBResult { Text = Json.Serialize(answer) }));
	}

	/// <summary>
	/// Feed is empty in this stub, so no dialog opens and nothing is posted, unlike the SDK, whose
	/// Feed opens a share dialog.
	/// </summary>
	public static void Feed(string link = "", string linkName = "", string linkCaption = "", string picture = "")
	{
	}
}

class FBDelivery : MonoBehaviour
{
	static FBDelivery instance;
	readonly List<(float queued, Action a)> queue = new List<(float, Action)>();

	internal static void Later(Action a)
	{
		if (!instance)
		{
			var go = new GameObject("FBDelivery");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<FBDelivery>();
		}
		instance.queue.Add((Time.realtimeSinceStartup, a));
	}

	void Update()
	{
		while (queue.Count > 0 && queue[0].queued < Time.realtimeSinceStartup)
		{
			Action a = queue[0].a;
			queue.RemoveAt(0);
			a();
		}
	}
}
