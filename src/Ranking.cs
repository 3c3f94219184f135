/*
 * Handles Facebook login, the player's profile and avatar, and a friends' score leaderboard drawn
 * as cloned UI rows. Awake finds the template row and a label, disables the component and starts
 * FB.Init. SetInit re-enables the component and, when already logged in, runs OnLoggedIn, which
 * sends three separate requests: profile, own picture and app scores. ScoresCallback sorts the
 * scores and fetches any avatars not yet cached, then getScore clones the rows and fills them
 * through setScore once no picture answer is pending. The rest covers login, score posting, feed
 * posts, scrolling input and friend invites that add coins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

public class Ranking : MonoBehaviour
{
    /// <summary>
    /// Avatar textures keyed by user id. Only ScoresCallback's picture answers add to it, and only
    /// non-null textures. Nothing here removes entries, so a later score reload skips the download
    /// for ids already present.
    /// </summary>
    public Dictionary<string, Texture> friendImages = new Dictionary<string, Texture>();

    /// <summary>
    /// Maps a score value to the Rank last stored with it. Two players with equal scores share one
    /// key, so the later entry in sorted order replaces the earlier one.
    /// </summary>
    public Dictionary<Int32, Rank> hightScorePosition = new Dictionary<int, Rank>();

    /// <summary>
    /// Score values in sorted order, one for each entry whose avatar was cached.
    /// Mananger.playerRankingPosition indexes this list, and hightScorePosition turns a value back
    /// into a Rank.
    /// </summary>
    public List<Int32> hightScorePo = new List<Int32>();

    public GUISkin MenuSkin;
    public int CoinBalance;
    public int NumLives;
    public int NumBombs;
    public Texture[] CelebTextures;
    public string[] CelebNames;

    /// <summary>
    /// Static, so these are shared by every instance. scores holds the raw entry dictionaries,
    /// highest score first after ScoresCallback.
    /// </summary>
    private static List<object> friends;
    private static Dictionary<string, string> profile;
    private static List<object> scores;
    private bool haveUserPicture;
    private Vector2 scrollPosition = Vector2.zero;
    private float tournamentLength;
    private int tournamentWidth = 512;
    private int mainMenuLevel;
    private string popupMessage;
    private float popupTime;
    private float popupDuration;

    GameObject ProximoAmigo ;
    GameObject perfil ;
    private LoadingState loadingState = LoadingState.WAITING_FOR_INIT;
    private Vector2 mouseLastPos;
    private bool mouseDragging;
    bool convidaramigos;

    /// <summary>
    /// One request returns both the first name and up to ten friends with their picture field, and
    /// APICallback parses both from the same text.
    /// </summary>
    private string meQueryString = "/v2.2/me?fields=first_name,friends.limit(10){picture}";

    public string FriendSelectorTitle = "Vem jogar o Galaxy Cannon Rider!";
    public string FriendSelectorMessage = "Venha conhecer o Galaxy Cannon Rider. Eu te desafio!";
    public object FriendSelectorFilters = "[\"app_non_users\"]";
    public string FriendSelectorData = "{}";
    public string FriendSelectorExcludeIds = string.Empty;
    public string FriendSelectorMax = "10";

    /// <summary>
    /// Set in Awake, so if several copies exist the last one to wake is kept.
    /// </summary>
    public static Ranking instance = null;

    private delegate void LoadPictureCallback(Texture texture);

    private enum LoadingState
    {
        WAITING_FOR_INIT = 0,
        WAITING_FOR_INITIAL_PLAYER_DATA = 1,
        DONE = 2,
    }
    
    
    // Initialize the Facebook SDK
    void Awake()
    {
        // GameObject.Find does not return inactive objects, so the template row has to be found
        // before it is deactivated below. Disabling the component stops Update until SetInit turns
        // it back on.
        Util.Log ("Awake");
        perfil = GameObject.Find ("aba-amigo0");
        ProximoAmigo = GameObject.Find("ProximoAmigoTxt");
        perfil.SetActive (false);
        Ranking.instance = this;
        enabled = false;
        FB.Init(SetInit, OnHideUnity);
    }

    private void SetInit()
    {
        Util.Log("SetInit");
        // When no one is logged in, the state goes straight to DONE, so OnLevelWasLoaded does not
        // wait for profile data.
        enabled = true; // "enabled" is a property inherited from MonoBehaviour
        if (FB.IsLoggedIn)
        {
            Util.Log("Already logged in");
            GameObject.Find("Facebook_icon").SetActive(false);
            OnLoggedIn();
            // checkIfUserDataReady moves this to DONE later, once both the name and the picture
            // have arrived.
            loadingState = LoadingState.WAITING_FOR_INITIAL_PLAYER_DATA;
        }
        else
        {
            loadingState = LoadingState.DONE;
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        Util.Log("OnHideUnity");
        // A timeScale of 0 freezes time-scaled updates while the platform UI covers the game, and
        // 1 resumes them.
        if (!isGameShown)
        {
            // pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // start the game back up - we're getting focus again
            Time.timeScale = 1;
        }
    }

    private void LoginCallback(FBResult result)
    {
        Util.Log("LoginCallback");
        // The check is on FB.IsLoggedIn rather than on the result, so a cancelled or failed login
        // does nothing.
        if (FB.IsLoggedIn)
        {
            OnLoggedIn();
        }
    }

    // Facebook login process continues...
    private void OnLoggedIn()
    {
        // This runs again from OnLevelWasLoaded, so each return to the menu refetches everything
        // and rebuilds the rows. fbName gets the stored Username here, and APICallback overwrites
        // it once the profile arrives.
        Util.Log("Logged in. ID: " + FB.UserId);
        
        PlayerPrefs.SetString("idfacebook",FB.UserId);
        PlayerPrefs.SetString("fbName",GameStateManager.Username);

        // Reqest player info
        FB.API(meQueryString, Facebook.HttpMethod.GET, APICallback);
        // Request player avatar
        LoadPictureAPI(Util.GetPictureURL("me", 128, 128, null), MyPictureCallback);
        QueryScores();
        ProximoAmigo.GetComponentInChildren<tk2dTextMesh> ().text = "Loading...";
        // The guard is needed because SetInit deactivates this icon, and Find then returns null
        // for it.
        if(GameObject.Find ("Facebook_icon") != null)
        GameObject.Find ("Facebook_icon").GetComponent<tk2dButton> ().enabled = false;
    }

    private void QueryScores()
    {
        Util.Log("QueryScores");
        // Answers go to ScoresCallback. Unlike the profile query, an error here is only logged and
        // the request is not sent again.
        FB.API("/app/scores?fields=score,user.limit(20)", HttpMethod.GET, ScoresCallback);
    }

    private void APICallback(FBResult result)
    {
        Util.Log("APICallback");
        // On an error the same query is sent again at once. There is no attempt limit, so it
        // repeats until a response succeeds.
        if (result.Error != null)
        {
            Util.LogError(result.Error);
            // Let's just try again
            FB.API(meQueryString, Facebook.HttpMethod.GET, APICallback);
            return;
        }

        // Username is set before checkIfUserDataReady runs, so the name half of that check can
        // pass.
        profile = Util.DeserializeJSONProfile(result.Text);
        GameStateManager.Username = profile["first_name"];
        PlayerPrefs.SetString("fbName",GameStateManager.Username);
        ECPNManager.instance.RequestDeviceToken();
        friends = Util.DeserializeJSONFriends(result.Text);
        checkIfUserDataReady();
    }

    private void MyPictureCallback(Texture texture)
    {
        Util.Log("MyPictureCallback");
        // A null texture starts the whole two-step load again. haveUserPicture is set only on a
        // non-null texture.
        if (texture == null)
        {
            //Retry
            LoadPictureAPI(Util.GetPictureURL("me", 128, 128, null), MyPictureCallback);
            return;
        }

        GameStateManager.UserTexture = texture;

        haveUserPicture = true;
        checkIfUserDataReady();
    }

    int getScoreFromEntry(object obj)
    {
        // Convert.ToInt32 accepts both a number parsed from JSON and the string that
        // ScoresCallback writes back into the entry. For example, the string "450" becomes 450, so
        // sorting still works after that overwrite.
        Dictionary<string, object> entry = (Dictionary<string, object>) obj;
        return Convert.ToInt32(entry["score"]);
    }

    private void ScoresCallback(FBResult result)
    {
        Util.Log("ScoresCallback");
        // Returning here leaves the previous scores list and rows untouched.
        if (result.Error != null)
        {
            Util.LogError(result.Error);
            return;
        }

        scores = new List<object>();
        // Avatars still awaited; getScore runs once each has answered, loaded or not.
        int esperando = 0;
        List<object> rawScores = Util.DeserializeScores(result.Text);
        foreach (object score in rawScores)
        {
            var entry = (Dictionary<string, object>)score;
            var user = (Dictionary<string, object>)entry["user"];

            string userId = (string)user["id"];
            // For the local player, the larger of the server score and GameStateManager.Score is
            // kept. A server score of 300 with a current score of 450 stores "450" and sets
            // HighScore to 450. A server score of 500 against 450 stays 500.
            if (string.Equals(userId, FB.UserId))
            {
                int localHighScore = getScoreFromEntry(entry);
                Util.Log("Local players score on server is " + localHighScore);
                if (localHighScore < GameStateManager.Score)
                {
                    Util.Log("Locally overriding with just acquired score: " + GameStateManager.Score);
                    localHighScore = GameStateManager.Score;
                }
                entry["score"] = localHighScore.ToString();
                GameStateManager.HighScore = localHighScore;
            }
            // Every entry is kept, even without a picture. getScore later writes only the entries
            // whose avatar is in friendImages.
            scores.Add(entry);

            // The closure below shares esperando with this method. Each request adds one, and each
            // answer that arrives takes one away.
            if (!friendImages.ContainsKey(userId))
            {
                esperando++;
                // Request player avatar
                LoadPictureAPI(Util.GetPictureURL(userId, 128, 128, null), pictureTexture =>
                                                                               {
                                                                                   if (pictureTexture != null)
                                                                                   {

                                                                                       friendImages.Add(userId, pictureTexture);
                                                                                   }
                                                                                   // This callback runs after ScoresCallback has
                                                                                   // returned, so scores is already complete and
                                                                                   // sorted. Only pictures that loaded are added, and
                                                                                   // getScore fires once the last awaited one answers.
                                                                                   if (--esperando == 0)
                                                                                   {
                                                                                        getScore();
                                                                                   }

                                                                               });
            }
        }
       
        // Highest scores on top
        Debug.Log(""+scores.Count);
        // Negating CompareTo reverses the order. With 500 and 300, 500.CompareTo(300) is 1,
        // negated to -1, so 500 comes first.
        scores.Sort((firstObj, secondObj) => -getScoreFromEntry(firstObj).CompareTo(getScoreFromEntry(secondObj)));
        // Every avatar was already cached, so no answer will run it.
        if (esperando == 0 && scores.Count > 0)
        {
            getScore();
        }
    }

    /// <summary>
    /// Both APICallback and MyPictureCallback call this because either one may arrive last. Only
    /// when both the picture and a non-empty name are present is the state set to DONE.
    /// </summary>
    private void checkIfUserDataReady()
    {
        Util.Log("checkIfUserDataReady");
        if (haveUserPicture && !string.IsNullOrEmpty(GameStateManager.Username))
        {
            Util.Log("user data ready");
            loadingState = LoadingState.DONE;
        }
    }

    void OnLevelWasLoaded(int level)
    {
        Util.Log ("OnLevelWasLoaded");
        // mainMenuLevel is never assigned, so it holds its default of 0 and this matches scene
        // index 0. Requiring DONE keeps a second round of requests from starting while the first
        // is still pending.
        if (level == mainMenuLevel && loadingState == LoadingState.DONE)
        {
            Util.Log("Returned to main menu");
            // Back in main menu - Display player's name and avatar.
            if (FB.IsLoggedIn)
            {
                OnLoggedIn();
            }
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        Util.Log("hasFocus " + (hasFocus ? "Y" : "N"));
        
    }

    bool IsInTournamentArea(Vector2 p)
    {
        // This is the strip on the right of the screen, tournamentWidth pixels wide. On a
        // 1280-pixel-wide screen it means x > 768.
        return p.x > Screen.width - tournamentWidth;
    }

    void ScrollTournament(float delta)
    {
        // The result is clamped to the range 0 to tournamentLength - Screen.height. The upper
        // clamp runs first, so when the content is shorter than the screen, the negative maximum
        // is then raised to 0. With a length of 2000 and a height of 800, the maximum is 1200.
        scrollPosition.y += delta;
        if (scrollPosition.y > tournamentLength - Screen.height)
        {
            scrollPosition.y = tournamentLength - Screen.height;
        }
        if (scrollPosition.y < 0)
        {
            scrollPosition.y = 0;
        }
    }

    public void login(){
        // The requested permissions include publish_actions, which the me/scores POSTs need.
        // LoginCallback continues the flow.
        FB.Login("public_profile,user_friends,email,publish_actions", LoginCallback);
    }

    /// <summary>
    /// Static, so it can be called without the instance. The score goes up as a string and only the
    /// response text is logged.
    /// </summary>
    public static void save(int i){
        if (FB.IsLoggedIn)
        {       
            var score = new Dictionary<string, string>();
            score["score"] = i.ToString();
            Debug.Log(""+i);
            FB.API("me/scores", Facebook.HttpMethod.POST,
            r =>
            {
               Util.Log("Result: " + r.Text);
            },
             score);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Check for scrolling tournament coordinates for touches (mobile and not editor)
        if (Input.touches.Length > 0)
        {
            // Only the first touch is read, and its vertical movement is multiplied by 3 before
            // scrolling.
            Touch t = Input.touches[0];
            if (IsInTournamentArea(t.position) && t.phase == TouchPhase.Moved)
            {
                ScrollTournament(t.deltaPosition.y * 3);
            }
        }

        // Keyboard shortcuts: A starts login, S posts the fixed score 12, and D logs the scores
        // list.
        if (Input.GetKeyDown(KeyCode.A)) login();
        if (Input.GetKeyDown(KeyCode.S) && FB.IsLoggedIn){
            Util.Log("Player has new high score :" + 11);
            // Post the high score to Facebook
            var score = new Dictionary<string, string>();
            score["score"] = "12";
            
            FB.API("me/scores", Facebook.HttpMethod.POST,
            r =>
            {
               Util.Log("Result: " + r.Text);
            },
             score);
        } 
        
        if(Input.GetKeyDown(KeyCode.D) && FB.IsLoggedIn){
            Debug.Log(scores);
        }

        // Check for scrolling tournament coordinates on desktop, manual drag and dropping
        if (Input.GetMouseButton(0) && IsInTournamentArea(Input.mousePosition))
        {
            // On the first frame of a press, only the position is recorded, so the list does not
            // jump. Later frames scroll by the vertical movement since the last frame. Releasing
            // the button or leaving the area ends the drag.
            if (mouseDragging)
            {
                ScrollTournament(Input.mousePosition.y - mouseLastPos.y);
            }
            mouseLastPos = Input.mousePosition;
            mouseDragging = true;
        }
        else
        {
            mouseDragging = false;
        }
    }

    public void AddPopupMessage(string message, float duration)
    {
        popupMessage = message;
        // realtimeSinceStartup is not affected by timeScale, so the popup still expires while
        // OnHideUnity has set timeScale to 0.
        popupTime = Time.realtimeSinceStartup;
        popupDuration = duration;
    }

    public void DrawPopupMessage()
    {
        // A popupTime of 0 means no message has been set. A message set at 10.0 with a duration of
        // 1.0 is drawn until 11.0. These are immediate-mode GUI calls, so they draw only during an
        // OnGUI pass.
        if (popupTime != 0.0f && popupTime + popupDuration > Time.realtimeSinceStartup)
        {
            Rect r = new Rect();
            r.width = 800.0f;
            r.height = 100.0f;
            // The box is centred. On a 1280x720 screen the 800x100 box sits at x 240, y 310.
            r.x = Screen.width / 2 - r.width / 2;
            r.y = Screen.height / 2 - r.height / 2;

            GUI.Box(r, "", MenuSkin.GetStyle("box"));
            GUI.Label(r, popupMessage, MenuSkin.GetStyle("centred_text"));
        }
    }

    /// <summary>
    /// Row k shows the k-th score. Row 0 is the template itself and is reserved for the entry that
    /// setScore places there at the end.
    /// </summary>
    void getScore(){
        int n = 0;
        // A reload fills both from the new scores alone.
        hightScorePo.Clear();
        hightScorePosition.Clear();
        for (int i = 0; i < scores.Count;i++) {
            
            // A reload refills the rows already made.
            if(Application.loadedLevel == 0 && GameObject.Find("aba-amigo" + (i + 1)) == null)
            {
                GameObject obj = Instantiate(perfil , Vector3.zero, Quaternion.identity) as GameObject;
                obj.SetActive (true);
                Vector3 v = Vector3.zero;
                v.x = 3;
                v.y = 200 - (92 * i);
                obj.name = "aba-amigo"+(i + 1);
               
                obj.transform.parent = perfil.transform.parent;
               obj.transform.localPosition = v;
            }
        }
        foreach (object score in scores)
        {
            
            var entry = (Dictionary<string, object>)score;
            var user = (Dictionary<string, object>)entry["user"];
            
            // n counts every entry, so the row number follows the sorted position even when an
            // earlier entry was skipped for lack of a picture.
            int i = n+1;
              
            // Only the first word of the name is shown.
            string name = ((string)user["name"]).Split(' ')[0];
            string score2 = "" + entry["score"];
            string userID = (string)user["id"];

            Texture texture;
            if (friendImages.TryGetValue((string)user["id"], out texture))
            {
                
                Rect rectTexture = new Rect (0, 0, texture.width, texture.height);
                // Sprite.Create needs a Texture2D, so the cached texture is cast to one.
                Sprite sprt = Sprite.Create ((Texture2D)texture, rectTexture, Vector2.zero);
                Rank r = new Rank ();
                r.name = name;
                r.score = int.Parse (score2);
                r.Image = sprt;
                r.id = userID;
                setScore (i, r);
                if (!hightScorePosition.ContainsKey (r.score)) {
                    hightScorePosition.Add (r.score, r);
                } else {
                    hightScorePosition [r.score] = r;
                }
                // A value is appended each time, even when the dictionary key already existed.
                // Equal scores therefore appear more than once and resolve to the same Rank.
                hightScorePo.Add (r.score);
                // This records the player's index in hightScorePo, not in scores.
                if (user ["id"].ToString () == FB.UserId.ToString ()) {
                    Mananger.playerRankingPosition = hightScorePo.Count - 1;
                }
            }
            n++;
        }
        perfil.SetActive (true);
        // Row 0 shows the entry one place above the player, meaning the next higher score. When
        // the player is already at index 0, it shows the player. For example, a player at index 3
        // makes row 0 show the Rank for hightScorePo[2].
        if(Mananger.playerRankingPosition>0)
            setScore(0, hightScorePosition [hightScorePo [Mananger.playerRankingPosition-1]]);
        else
            setScore(0, hightScorePosition [hightScorePo [Mananger.playerRankingPosition]]);

        // This clears the "Loading..." text set in OnLoggedIn.
        ProximoAmigo.GetComponentInChildren<tk2dTextMesh>().text = "";

    }

    void setScore(int num, Rank rank){
        
        // A missing row is skipped silently, for example when the rows were not cloned outside
        // scene 0.
        if (GameObject.Find ("aba-amigo" + num) == null) {
            return;
        }

        // GetComponentsInChildren includes the row itself. The children are matched by name:
        // imageProfile gets the sprite, name gets the upper-cased name, and position gets the
        // score.
        Transform[] childs = GameObject.Find ("aba-amigo" + num).GetComponentsInChildren<Transform> ();
        foreach (var filho in childs) {
            if(filho.name == "imageProfile")
            {
                    filho.gameObject.GetComponent<SpriteRenderer> ().sprite = rank.Image;
            }
            if(filho.name == "name")
            {
                filho.gameObject.GetComponent<tk2dTextMesh> ().text = rank.name.ToUpper();
            }
            if(filho.name == "position")
            {
                filho.gameObject.GetComponent<tk2dTextMesh> ().text = ""+rank.score;
            }
        }
    }
	
    void onPlayClicked()
    {
        Util.Log ("onPlayClicked");
        
        // With friends loaded, a random friend becomes the opponent and CelebFriend is set to -1.
        // The friend's picture arrives later through FriendPictureCallback, while the scene load
        // starts right away.
        if (friends != null && friends.Count > 0)
        {
            Dictionary<string, string> friendInfo = Util.RandomFriend(friends);
            GameStateManager.FriendName = friendInfo["first_name"];

            // Save this so it doesn't need to be re-fetched
            GameStateManager.FriendID = friendInfo["id"];
            GameStateManager.CelebFriend = -1;
            
            LoadPictureURL(friendInfo["image_url"], FriendPictureCallback);
        }
        else
        {
            // Random.Range with ints excludes the upper bound, so the index runs from 0 to
            // CelebTextures.Length - 1. CelebNames must be at least that long.
            GameStateManager.CelebFriend = UnityEngine.Random.Range(0, CelebTextures.Length);
            GameStateManager.FriendName = CelebNames[GameStateManager.CelebFriend];
        }

        Application.LoadLevel("GameStage");
        GameStateManager.Instance.StartGame();
    }
	
    void onBragClicked()
    {
        Util.Log ("onBragClicked");
        // The feed post uses the current GameStateManager.Score. The link carries the user id, or
        // "guest" when not logged in.
        string msg = "I just smashed " + GameStateManager.Score.ToString() + " friends! Can you beat it?";
        FB.Feed(
            link: "http://apps.facebook.com/" + FB.AppId + "/?challenge_brag=" + (FB.IsLoggedIn ? FB.UserId : "guest"),
            linkName: "Checkout my Friend Smash greatness!",
            linkCaption: msg,
            picture: "http://www.friendsmash.com/images/logo_large.jpg"
); 
} 

    void appRequestCallback(FBResult result)
    {
        Util.Log("appRequestCallback");
        
        if (result != null)
        {
            // The "cancelled" key is checked first. Only when it is absent does a "request" key
            // show a one-second popup.
            var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
            object obj = 0;
            if (responseObject.TryGetValue("cancelled", out obj))
            {
                Util.Log("Request cancelled");
            }
            else if (responseObject.TryGetValue("request", out obj))
            {
                AddPopupMessage("Request Sent", 1.0f);
                Util.Log("Request sent");
            }
        }
    }

    public static void FriendPictureCallback(Texture texture)
    {
        GameStateManager.FriendTexture = texture;
    }

    private System.Collections.IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback)
    {
        WWW www = new WWW(url);
        // Yielding the WWW suspends the coroutine until the download finishes. It must therefore
        // run through StartCoroutine, as both loaders below do.
        yield return www;
        
        callback(www.texture);

    }

    private void LoadPictureAPI(string url, LoadPictureCallback callback)
    {
        // This loader has two steps: the Graph response gives an image URL, and that URL is then
        // downloaded. On an error only the log runs, and the callback is never invoked.
        FB.API(url, Facebook.HttpMethod.GET, delegate(FBResult result)
        {
            if (result.Error != null)
            {
                Util.LogError(result.Error);
                return;
            }
            var imageUrl = Util.DeserializePictureURLString(result.Text);
            StartCoroutine(LoadPictureEnumerator(imageUrl, callback));
        });
    }

    private void LoadPictureURL(string url, LoadPictureCallback callback)
    {
        // The URL here is already an image address, so the Graph lookup is skipped.
        StartCoroutine(LoadPictureEnumerator(url, callback));
    }

    public void ConvidarAmigos(){  
        // Without a login, the convidaramigos flag is set and nothing is granted.
        if(!FB.IsLoggedIn){
            Debug.Log("naotalogado");
             convidaramigos = true;
             return;
        }
        
        // The 100 coins are written to PlayerPrefs and convidouAmigos is marked before the dialog
        // opens, whatever its outcome.
        int num = PlayerPrefs.GetInt("Moedas");
        PlayerPrefs.SetInt("Moedas",num+100);
        Mananger.moedas = PlayerPrefs.GetInt("Moedas");
        
            
        MainMenu.instance.setMoedas ();
        PlayerPrefs.SetInt("convidouAmigos",1);
        
        
        if(GameObject.Find("call-a-friend") != null)
            GameObject.Find ("call-a-friend").SetActive (false);
        
        // FriendSelectorMax "10" becomes 10. A non-numeric value logs the parse error and leaves
        // null. An empty string is not parsed at all.
        int? maxRecipients = null;
        if (FriendSelectorMax != string.Empty)
        {
            try
            {
                maxRecipients = Int32.Parse(FriendSelectorMax);
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        

        // Ids are split on commas, and an empty setting sends null.
        string[] excludeIds = (FriendSelectorExcludeIds == string.Empty) ? null : FriendSelectorExcludeIds.Split(',');

        FB.AppRequest(
            message: FriendSelectorMessage,
            to: null,
            filters: null,
            excludeIds: excludeIds,
            maxRecipients: maxRecipients,
            data: FriendSelectorData,
            title: FriendSelectorTitle,
            callback: appRequestCallback2
        );
    }

    void appRequestCallback2(FBResult result)
    {
        if (result != null)
        {
            var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
            object obj = 0;
            if (responseObject.TryGetValue("cancelled", out obj))
            {
                
            }
            else if (responseObject.TryGetValue("request", out obj))
            {
                
                // If at least one recipient was chosen, another 100 coins are added to
                // Mananger.moedas. Unlike ConvidarAmigos, nothing is written to the Moedas key in
                // PlayerPrefs.
                var to = (System.Collections.Generic.IEnumerable< object>)responseObject["to"];

                if(to.Count() >=1){
                    Mananger.moedas+=100;        
                    MainMenu.instance.setMoedas ();
                }
            }
        }
    }


    void NameRequestCallback(FBResult result){
            // The "name" field of the response is stored under the amigoatual key in PlayerPrefs.
            var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
            PlayerPrefs.SetString("amigoatual",responseObject["name"].ToString());
            Debug.Log("IPMAN NOME DO CARA "+responseObject["name"].ToString());
        
      
    }
}
