/*
 * Drives the leaderboard screen as a small state machine that runs across frames. Awake and
 * InitializeFirebase save a random player id, queue the saved scores for upload and start the
 * top-scores query. The button handlers (allScores, byCountry, myPosition, allFriends) either
 * reuse a cached list or start a query, and they set choice. GetOKHandler parses each reply into
 * Entry lists according to the current choice and raises that view's done flag. Update then
 * redraws the view once, guarded by uiDone, placing one row prefab per entry 48 units apart and
 * scrolling the content.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

using SimpleFirebaseUnity;


/// <summary>
/// All leaderboard state lives in fields shared by the button handlers, the database callbacks and
/// Update, so the done flags and uiDone must be set in the order those methods expect or a view is
/// never drawn.
/// </summary>
public class LeaderController : MonoBehaviour
{
	
	/// <summary>
	/// Points at the most recently awoken controller, because Awake overwrites it each time the
	/// scene loads.
	/// </summary>
	public static LeaderController instance = null;

	public class Counter
	{
		public int count;

		public Counter(int c){count = c;}
	}
	
	/// <summary>
	/// One leaderboard row. The constructor stores -score in sc, so passing the negated value read
	/// from the database gives back the real score. It also appends a zero-padded 99999 - score
	/// suffix to the country code in cc.
	/// </summary>
	public class Entry
	{
		public string nn;
		public string cc;
		public int sc;
		public int pl;
		public int wn;
		public Entry(string name, string countryCode, int score, int played, int won )
		{
			this.nn = name;
			this.sc = -score;
			this.pl = played;
			this.wn = won;
			// The suffix is 99999 - score, left-padded with zeros to five characters by the
			// empty-bodied loop below. Score 95000 gives 4999 and then "04999", while a negative
			// score such as -612 gives 100611 with no padding.
			string s = (99999 - score).ToString();
			for (int i = 0; s.Length < 5;s = "0" + s, i++);
			// Only the first two characters of cc are read later (for the flag), so a suffix added
			// to a value that already carries one does not change the display.
			this.cc =  countryCode + s;
		}
	}

    private float insertTime = 0;

    private ArrayList handlers;
	/// <summary>
	/// Set only from a count reply. While it stays 0, Update shows no user count, and getRank2's
	/// estimate ends at its lower clamp of leaderBoard.Count - 5.
	/// </summary>
	private int  userCount = 0;
	/// <summary>
	/// Cached result of each view. A non-empty list lets the matching button redraw without
	/// querying again.
	/// </summary>
	public List<Entry> leaderBoard;
    public List<Entry> leaderFriend;
    public List<Entry> leaderCountry;
    public List<Entry> leaderMine;

	private const int MaxScores = 5;
    /// <summary>
    /// True when getRank2 found the player's own row inside leaderBoard. Update then numbers the
    /// mine view from 1 instead of from pRank + 5.
    /// </summary>
    private bool sRank = false;

    public GameObject loading;
	public GameObject leaderContent;
	public Transform leaderTransform;
	/// <summary>
	/// Row prefabs: score1 for even ranks, score2 for odd ranks, and score3 for the player's own
	/// row.
	/// </summary>
	public GameObject score1, score2, score3;

    /// <summary>
    /// Each done flag means a query's reply has been parsed, and uiDone means the current choice
    /// has been drawn. Update draws only when the chosen view's flags are true and uiDone is false.
    /// </summary>
    private bool dbDone = false;
	private bool uiDone = false;

	/// <summary>
	/// Selects which list Update draws and how GetOKHandler parses the next reply: "all", "cc",
	/// "fb", "mine", or "ct" for a count reply. A reply is read by the value of choice when it
	/// arrives, not when it was requested.
	/// </summary>
	private string choice = "set";
	/// <summary>
	/// When true, Update destroys the existing rows under leaderTransform before drawing. It is set
	/// when a list is rebuilt from position 0 or a cached view is shown again.
	/// </summary>
	private bool clear = false;
	/// <summary>
	/// nDone counts friend replies, and the friend list is finished once nDone reaches nFriends.
	/// </summary>
	private int nFriends = 0;
	private int nDone = 0;
	private int dbPos = 0;
	private int dbLim;
	private string dbCc = "country";
	
    public GameObject[] buttons;

    public Text nusers;

    private const int kMaxLogSize = 16382;
    private bool registered;
    private Firebase firebase;
    private FirebaseQueue firebaseQueue;

	private string[] friends = {};

	private int nscore = 70;
	private string gameName = "Basket" ;

    private string logText = string.Empty;
    private string email = string.Empty;
    private int score = 45;
    /// <summary>
    /// The player's 1-based position, found or estimated by getRank2; -1 until known.
    /// </summary>
    private int pRank = -1;
    /// <summary>
    /// These flags start true so the button guards pass before any query of that kind has run.
    /// </summary>
    private bool my1Done = true;
    private bool my2Done = true;
    private bool fbDone = true;
    private bool ccDone = true;
    /// <summary>
    /// The name and score that identify the player's own row. InitializeFirebase replaces them with
    /// the saved name and score when a score exists.
    /// </summary>
    private string dbName = "BV9043";
    private int dbSc = 612;
    /// <summary>
    /// dbRank is the player's row in leaderBoard (-1 if absent) and is used by toMe. ccRank is
    /// reused as the player's row index in the country and mine views.
    /// </summary>
    private int dbRank = -1;
    private int ccRank = -1;

    /// <summary>
    /// Builds a five-character id by picking one of three ranges at random for each character.
    /// Integer Random.Range excludes its upper bound, so the switch index is 0, 1 or 2 and the
    /// letters span a-z and A-Z.
    /// </summary>
    public string getBid()
    {
        string newId = string.Empty;
        char c = ' ';
        for (int k = 0; k < 5; k++)
        {
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 0:
                    c = (char)('0' + UnityEngine.Random.Range(0, 10));
                    break;
                case 1:
                    c = (char)('a' + UnityEngine.Random.Range(0, 26));
                    break;
                case 2:
                    c = (char)('A' + UnityEngine.Random.Range(0, 26));
                    break;
            }
            newId += c.ToString();
        }

        return newId;
    }

    private void Awake()
    {
        // Frees assets and memory left by the previous scene before the board is built.
        Resources.UnloadUnusedAssets();
        GC.Collect();

        dbRank = -1;

        instance = this;

        // The id is created once and saved, so later sessions upload under the same key and
        // replace the earlier record.
        String bid = PlayerPrefs.GetString("bid", string.Empty);
        if (bid == string.Empty)
        {
            bid = getBid();

        }
        PlayerPrefs.SetString("bid", bid);

        // registered reports whether an earlier run reached this point; the flag is set to 1 right
        // after it is read.
        registered = PlayerPrefs.GetInt("leadRegistered", 0) == 1 ? true : false;
        PlayerPrefs.SetInt("leadRegistered", 1);

        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);

        Init();
    }
    // Use this for initialization
    public void Init()
    {

        // Makes sure friends is never null when it is passed to the friend query.
        if (friends == null)
        {
            friends = new string[0];
        }

		handlers = new ArrayList();

		// The lists are recreated on every Init, which drops any cached view.
		leaderBoard = new List<Entry>();
		leaderFriend = new List<Entry>();
		leaderCountry = new List<Entry>();
		leaderMine = new List<Entry>();

		InitializeFirebase();
	}

    protected virtual void InitializeFirebase()
    {

		uiDone = false;
		choice = "set";


		// All reads and writes go under the Leaders node, then under gameName for each game.
		this.firebase = Firebase.CreateNew("leaderboard-demo.example", string.Empty).Child("Leaders", true);

		this.firebaseQueue = new FirebaseQueue(true);


        // Success and failure callbacks for reads and writes; GetOKHandler turns read replies into
        // entries.
        this.firebase.OnGetSuccess += GetOKHandler;
        this.firebase.OnGetFailed += GetFailHandler;
        this.firebase.OnSetSuccess += SetOKHandler;
        this.firebase.OnSetFailed += SetFailHandler;

        // The player's saved score is uploaded only when it is positive, and it then also becomes
        // the name and score used to spot the player's row.
        if (PlayerPrefs.GetInt("score", 0) > 0)
        {
            AddScore(PlayerPrefs.GetString("bid"), PlayerPrefs.GetString("name"), PlayerPrefs.GetString("CountryCode", "XX").Substring(0, 2),
                PlayerPrefs.GetInt("score", 0), PlayerPrefs.GetInt("nplayed", 0), PlayerPrefs.GetInt("nwon", 0));
            dbSc = PlayerPrefs.GetInt("score", 0);
            dbName = PlayerPrefs.GetString("name", string.Empty);
        }

        if (PlayerPrefs.GetInt("p2score", 0) > 0)
        {
            // The second player's score is raised before upload. np is 2 or 3, and nn is np plus 2
            // or 3. For example, np = 2 and nn = 5 add 2*150 + 5*50 = 550, and nn and np are sent
            // as games played and won.
            int np = UnityEngine.Random.Range(2, 4);
            int nn = UnityEngine.Random.Range(2, 4) + np;
            int ns = PlayerPrefs.GetInt("p2score") + np * 150 + nn * 50;

            // Keyed by "bid" plus the name, so one second-player name keeps a single record.
            // p2score is reset so the score is sent only once.
            AddScore("bid" + PlayerPrefs.GetString("p2name"), PlayerPrefs.GetString("p2name"), PlayerPrefs.GetString("p2cc", "XX").Substring(0, 2),
                ns, nn, np);
            PlayerPrefs.SetInt("p2score", 0);
        }

        // Starts the first top-scores load with room for 105 rows.
        StartListener(0, 105);


    }

	protected void StartFriendsListener(string[] friends)
    {		
   }

   /// <summary>
   /// Queries the children whose "c" value lies between country+"00000" and country+"99999".
   /// Because "c" holds 99999 - score after the code, higher scores sort first: score 1500 gives
   /// FR98499, which comes before FR99387 for score 612.
   /// </summary>
   protected void StartCountryListener(string country, int position, int limit)
   {
		Load();
		dbCc = country;
		dbPos = position;
		dbLim = limit;
		ccDone = false;
		
		if (position == 0)
		{
			leaderCountry.Clear();
			clear = true;
		}							

		this.firebase.Child(this.gameName, true).GetValue(FirebaseParam.Empty.OrderByChild("c").StartAt(country + "00000").EndAt(country + "99999").LimitToFirst(limit));

   }
   
   protected void StartP2Listener(string country, string name)
   {
		Load();
		dbCc = country;
		

		this.firebase.Child(this.gameName, true).GetValue(FirebaseParam.Empty.OrderByChild("c").EqualTo("country").OrderByChild("n").EqualTo(name));

   }
   
   
   
	/// <summary>
	/// Loads the top rows. Position 0 empties leaderBoard first, while any other position appends
	/// the reply to the existing list. The query orders children by the stored "s" value (the
	/// negated score) and keeps the first limit, and choice becomes "all" so GetOKHandler fills
	/// leaderBoard.
	/// </summary>
	protected void StartListener(int position, int limit)
	{
		Load();
		dbPos = position;
		dbLim = limit;
		dbDone = false;
		if (position == 0)
		{
			leaderBoard.Clear();
			clear = true;
		}							

		this.firebaseQueue.AddQueueGet(this.firebase.Child(this.gameName, true), FirebaseParam.Empty.OrderByChild("s").LimitToFirst(limit));
		Debug.Log("get all");
		choice = "all";
	}

    /// <summary>
    /// Builds the "mine" view from getRank2's position. With no score or no position, it falls back
    /// to the full list. Otherwise leaderMine is replaced by one row built from the saved prefs,
    /// with the score negated so Entry stores it positive, and both mine flags are raised so Update
    /// draws it.
    /// </summary>
    protected void StartMyDownListener( int score, int limit)
    {

        Load();
        dbLim = limit;
        
        pRank = getRank2(score);
		if (score == 0 || pRank == -1)
		{
			// allScores runs only once the current view counts as drawn.
			uiDone = true;
			allScores();
			return;
		}
		
		Entry entry = new Entry(PlayerPrefs.GetString("name"), PlayerPrefs.GetString("CountryCode", "XX").Substring(0,2), -PlayerPrefs.GetInt("score"),
                    PlayerPrefs.GetInt("nplayed"), PlayerPrefs.GetInt("nwon"));
				leaderMine.Clear();
 				leaderMine.Add(entry);
				my1Done = true;
				my2Done = true;
				uiDone = false;

    }
    
    /// <summary>
    /// Queues an upload of one player's record under key id. A zero score, empty name or empty
    /// country is only logged and not sent.
    /// </summary>
    public void AddScore(string id, string name, string cc, int score, int played, int won)
    {
        if (score == 0 || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(cc))
        {
            Debug.Log("invalid score or name.");
            return;
        }

        Dictionary<string, object> dict = new Dictionary<string, object>();
        Dictionary<string, object> keyVal = new Dictionary<string, object>();
        keyVal["n"] = name;
        // s holds the negated score as a number, so the top-scores query orders it by value; the
        // others are strings. c holds the country plus 99999 - score in five digits, so score 612
        // in FR gives s -612 and c "FR99387"; readers negate s back and order country queries on c.
        keyVal["s"] = -score;
        keyVal["c"] = cc + (99999 - score).ToString("D5");
        keyVal["p"] = string.Empty + played;
        keyVal["w"] = string.Empty + won;
        dict[id] = keyVal;

        //enqueue the update
        firebaseQueue.AddQueueUpdate(firebase.Child(this.gameName, false), dict, FirebaseParam.Empty.PrintSilent());
    }

    public void getUserCount()
    {
	}

	public void incrementCounter( int count )
	{
	}

    /// <summary>
    /// Shows the spinner and the loading panel; Update hides both when the pending view is drawn.
    /// </summary>
    void Load()
    {
        Handheld.StartActivityIndicator();
		loading.SetActive(true);
		
    }

	

    // Update is called once per frame
    void Update()
    {
		// userCount is set only by a count reply, so this label stays unchanged until one arrives.
		if ( userCount > 0 )
		{
			nusers.text = userCount + " scores";
		}
		// Escape, which is also the Android back key, returns to the menu scene.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
             SceneManager.LoadScene("work");
		}
        

		// Each branch below draws its view once: it waits for the view's done flags and sets
		// uiDone when finished, so later frames skip it.
		if (choice == "all" && dbDone && !uiDone)
		{
			//UI
			Handheld.StopActivityIndicator();
			loading.SetActive( false );
			
			if (clear)
			{
				foreach (Transform child in leaderTransform) {
					Destroy(child.gameObject);
				}
			}
			
			
          
            Debug.Log( "starting ui" );
            int rank = 1;
            foreach (Entry entry in leaderBoard)
            {
				// The own row is matched on both name and score, so if several entries share that
				// name and score they are all highlighted and the last one sets dbRank.
				if (entry.nn == dbName && entry.sc == dbSc)
				{
					dbRank = rank;
				}
				
                ScoreDisplay(rank, entry, (entry.nn == dbName && entry.sc == dbSc) ? true : false);
                rank++;
                // Draws at most 100 rows, even though the first load asks for 105.
                if (rank > 100)
                    break;
            }
            
            uiDone = true;
            Debug.Log( "uiDone" );
			
			//top
			leaderTransform.localPosition = new Vector3(leaderTransform.localPosition.x, -20, 0);

			
		} 
		
		// The friend view draws leaderFriend the same way but does not record a rank.
		if (choice == "fb" && fbDone && !uiDone)
		{
			//UI
			Handheld.StopActivityIndicator();
			loading.SetActive( false );
			
			if (clear)
			{
				foreach (Transform child in leaderTransform) {
					Destroy(child.gameObject);
				}
			}
			
			
          
            Debug.Log( "starting ui" );
            int rank = 1;
            foreach (Entry entry in leaderFriend)
            {
                ScoreDisplay(rank, entry, (entry.nn == dbName && entry.sc == dbSc) ? true : false);
                rank++;
                if (rank > 100)
                    break;
            }
            
            uiDone = true;
            Debug.Log( "uiDone" );
			
			//top
			leaderTransform.localPosition = new Vector3(leaderTransform.localPosition.x, -20, 0);

			
		} 
		
		// The country view has no 100-row cap and records the player's row in ccRank.
		if (choice == "cc" && ccDone && !uiDone)
		{
			//UI
			Handheld.StopActivityIndicator();
			loading.SetActive( false );
			
			if (clear)
			{
				foreach (Transform child in leaderTransform) {
					Destroy(child.gameObject);
				}
			}
			
			
          
            Debug.Log( "starting ui" );
            int rank = 1;
            foreach (Entry entry in leaderCountry)
            {
				if (entry.nn == dbName && entry.sc == dbSc)
				{
					ccRank = rank;
				}
				
                ScoreDisplay(rank, entry, (entry.nn == dbName && entry.sc == dbSc) ? true : false);
                rank++;
            }
            
            uiDone = true;
            Debug.Log( "uiDone" );
			
			//top
			leaderTransform.localPosition = new Vector3(leaderTransform.localPosition.x, -20, 0);

			
		} 

		
		
		
		// The mine view needs both mine flags. Rows are placed by their index in leaderMine but
		// labelled from rk, which starts at 1 when the player was found in leaderBoard and at
		// pRank + 5 otherwise (pRank 127 gives 132, 133, and so on).
		if (choice == "mine"  && my1Done && my2Done && !uiDone)
		{
			//UI
			Handheld.StopActivityIndicator();

			loading.SetActive( false );
			
			if (clear)
			{
				foreach (Transform child in leaderTransform) {
					Destroy(child.gameObject);
				}
			}
			
          
            Debug.Log( "starting ui mine:" + leaderMine.Count);
            int rank = 1;
			int rk = 1;
			ccRank = -1;
            rk = sRank ? 1 : pRank+5;
			
			
            foreach (Entry entry in leaderMine)
            {
				if (entry.nn == dbName && entry.sc == dbSc)
				{
					// ccRank becomes the zero-based index of the player's row and is used to
					// scroll. Index 2 moves the content to -20 + 2*48 = 76, so that row sits at
					// the top.
					ccRank = rank -1;
				}
				
                ScoreDisplay(rank, rk, entry, (entry.nn == dbName && entry.sc == dbSc) ? true : false);

				Debug.Log("uiMine:" + rk + "  " + entry.nn); 
				rk++;
                rank++;
            }
			
            
            uiDone = true;
            Debug.Log( "uiDone" );
			
			//my top position
			if (ccRank > 0 )
				leaderTransform.localPosition = new Vector3(leaderTransform.localPosition.x, -20 + ccRank * 48, 0);


		} 

		
    }
	/// <summary>
	/// Sorts the given list in place, highest sc first, and returns the same list instance.
	/// List.Sort is not stable, so entries with equal scores may change order.
	/// </summary>
	public List<Entry> sortEntries(List<Entry> entries)
	{
            entries.Sort(delegate(Entry p1, Entry p2) {return p2.sc.CompareTo(p1.sc);});
			return entries;

	}


	/// <summary>
	/// Instantiates one row and fills its named children Name, Rank, Score, nWon, nPlayed and
	/// Avatar. The player's row uses score3 under leaderContent; other rows alternate between
	/// score1 (even rank) and score2 (odd rank) under leaderTransform.
	/// </summary>
	public void ScoreDisplay( int rank, Entry e, bool main)
	{
		GameObject playerInfo;
		if (main)
		{
			playerInfo = Instantiate(score3, leaderContent.transform);
		}
		else
		{
			playerInfo = rank % 2 == 0 ? Instantiate(score1, leaderTransform) : Instantiate(score2, leaderTransform);
		}
			
		// Rows are laid out top-down 48 units apart, so rank 3 sits at y = -96.
		playerInfo.transform.localPosition = new Vector3(0, -(rank-1) * 48, 0);
		playerInfo.transform.Find( "Name" ).GetComponent<Text>().text = e.nn;

		playerInfo.transform.Find( "Rank" ).GetComponent<Text>().text = rank.ToString();
		playerInfo.transform.Find( "Score" ).GetComponent<Text>().text = e.sc.ToString();
		playerInfo.transform.Find( "nWon" ).GetComponent<Text>().text = e.wn.ToString();
		playerInfo.transform.Find( "nPlayed" ).GetComponent<Text>().text = e.pl.ToString();
		
		
		// The flag comes from the first two characters of cc and is loaded from Resources; the XX
		// texture is used when no texture exists for that code.
		string cc = "XX";
		if (e.cc.Length >= 2)
			cc = e.cc.Substring(0,2);
		
		Texture img = Resources.Load("200percent/flags/" + cc, typeof(Texture2D)) as Texture2D;
		
		if (img == null)
		{
			img = Resources.Load("200percent/flags/XX", typeof(Texture2D)) as Texture2D;	
		}		
		playerInfo.transform.Find( "Avatar" ).GetComponent<RawImage>().texture = img;

	}
	
	/// <summary>
	/// Works like the three-argument version, except that the first argument only sets the vertical
	/// slot, while the second is printed as the rank and picks the alternating prefab.
	/// </summary>
	public void ScoreDisplay( int rk, int rank, Entry e, bool main)
	{
		GameObject playerInfo;
		if (main)
		{
			playerInfo = Instantiate(score3, leaderContent.transform);
		}
		else
		{
			playerInfo = rank % 2 == 0 ? Instantiate(score1, leaderTransform) : Instantiate(score2, leaderTransform);
		}
			
		playerInfo.transform.localPosition = new Vector3(0, -(rk-1) * 48, 0);
		playerInfo.transform.Find( "Name" ).GetComponent<Text>().text = e.nn;
		
		playerInfo.transform.Find( "Rank" ).GetComponent<Text>().text = rank.ToString();
		playerInfo.transform.Find( "Score" ).GetComponent<Text>().text = e.sc.ToString();
		playerInfo.transform.Find( "nWon" ).GetComponent<Text>().text = e.wn.ToString();
		playerInfo.transform.Find( "nPlayed" ).GetComponent<Text>().text = e.pl.ToString();

		string cc = "XX";
		if (e.cc.Length >= 2)
			cc = e.cc.Substring(0,2);

		Texture img = Resources.Load("200percent/flags/" + cc, typeof(Texture2D)) as Texture2D;
		
		if (img == null)
		{
			img = Resources.Load("200percent/flags/XX", typeof(Texture2D)) as Texture2D;	
		}
		playerInfo.transform.Find( "Avatar" ).GetComponent<RawImage>().texture = img;

	}
	
	
    /// <summary>
    /// Shows the friend view, and does nothing while any reply or redraw is pending. A cached
    /// friend list is simply redrawn; otherwise StartFriendsListener is called with the friend ids.
    /// </summary>
    public void allFriends()
    {
		if (!uiDone || !dbDone || !fbDone || !ccDone || !my1Done || !my2Done)
		{
			return;
		}
		
		Debug.Log("allFriends");

		if (leaderFriend.Count > 0)
		{
			clear = true;
			choice = "fb";
			fbDone = true;
			uiDone = false;
			
			return;
		}

        Debug.Log("allFriends");
        
        Debug.Log("allFriends OK");
		choice = "fb";	
		uiDone = false;
        StartFriendsListener(this.friends);
    }
	
	/// <summary>
	/// Shows the full board. It leaves only buttons[2] active, redraws the cached leaderBoard if it
	/// has rows, and otherwise requests the top 100.
	/// </summary>
	public void allScores()
	{
    
		if (!uiDone || !dbDone || !fbDone || !ccDone || !my1Done || !my2Done)
		{
			return;
		}
		
		Debug.Log("allScores");
		
		
		choice = "all";
		uiDone = false;
		
		buttons[0].SetActive(false);
		buttons[1].SetActive(false);
		buttons[2].SetActive(true);

		if (leaderBoard.Count > 0)
		{
			clear = true;
			choice = "all";
			dbDone = true;
			uiDone = false;	 
			return;
		}
		
		
		Debug.Log("allScores OK");

		StartListener(0, 100);
	}
	
	/// <summary>
	/// Shows the player's country board, using the first two characters of the saved CountryCode
	/// (default XX). It reuses leaderCountry when cached and otherwise requests up to 50 rows from
	/// position 0.
	/// </summary>
	public void byCountry()
	{
		if (!uiDone || !dbDone || !fbDone || !ccDone || !my1Done || !my2Done)
		{
			return;
		}
		
		Debug.Log("byCountry");
		
		buttons[0].SetActive(false);
		buttons[1].SetActive(true);
		buttons[2].SetActive(false);

		
		
		if (leaderCountry.Count > 0)
		{
			uiDone = false;
			clear = true;
			choice = "cc";
			ccDone = true;
			return;
		}

		Debug.Log("byCountry OK");
		choice = "cc";
		uiDone = false;
		StartCountryListener(PlayerPrefs.GetString("CountryCode", "XX").Substring(0,2), 0, 50);
    }
    
    /// <summary>
    /// Shows the rows around the player. getRank2 is also called here, but its return value is
    /// discarded and StartMyDownListener calls it again.
    /// </summary>
    public void myPosition()
    {
		if (!uiDone || !dbDone || !fbDone || !ccDone || !my1Done || !my2Done)
		{
			return;
		}
		Debug.Log("myPosition");

		buttons[0].SetActive(true);
		buttons[1].SetActive(false);
		buttons[2].SetActive(false);
		
		
		if (leaderMine.Count > 0)
		{
			uiDone = false;
			clear = true;
			choice = "mine";
			my1Done = true;
			my2Done = true;
			return;
		}
		
        Debug.Log("mine OK");
		choice = "mine";
        uiDone = false;
        
        getRank2( dbSc );
        
		StartMyDownListener(dbSc, 50);
    }

    /// <summary>
    /// Jumps to the player's row in the full board. When dbRank is unknown it hands over to
    /// myPosition. Otherwise it redraws leaderBoard directly, without going through Update, and
    /// scrolls so row dbRank is at the top: dbRank 10 gives y = -20 + 9*48 = 412.
    /// </summary>
    public void toMe()
    {
		Debug.Log("dbRank:" + dbRank);
		if (dbRank == -1)
		{
			myPosition();
		}
		else
		{
			buttons[0].SetActive(true);
			buttons[1].SetActive(false);
			buttons[2].SetActive(false);
			foreach (Transform child in leaderTransform) {
				Destroy(child.gameObject);
			}
			
			
          
            Debug.Log( "starting ui" );
            int rank = 1;
            foreach (Entry entry in leaderBoard)
            {
				if (entry.nn == dbName && entry.sc == dbSc)
				{
					dbRank = rank;
				}
				
                ScoreDisplay(rank, entry, (entry.nn == dbName && entry.sc == dbSc) ? true : false);
                rank++;
                if (rank > 100)
                    break;
            }
			
			
			
            uiDone = true;
            Debug.Log( "uiDone" );
			
			//my top position
			leaderTransform.localPosition = new Vector3(leaderTransform.localPosition.x, -20 + (dbRank-1) * 48, 0);
		}
    }

    /// <summary>
    /// Scrolls the list back to its starting offset of -20.
    /// </summary>
    public void toTop()
    {
        leaderTransform.localPosition = new Vector3(leaderTransform.localPosition.x, -20, 0);
    }
	
	/// <summary>
	/// Estimates a position from wins and score using integer math only. vic is vict + 1, the pool
	/// starts at 500000 minus one tenth per vic, and each score point removes a further pool/5263
	/// (500000/95 rounded down). For example, vict 4 and score 10 give a pool of 250000, minus
	/// 10*250000/5263 = 475, so 249525.
	/// </summary>
	public int getRank(int vict, int score)
	{
		int max = 500000;
		int nParticipants = 0;
		int maxRank = 95;
		int rankconsMaxRank = max/maxRank;
		
		
		int vic = 10 - (9 - vict);
		nParticipants  = max - (max*vic/10);

		nParticipants -= score * nParticipants/rankconsMaxRank;



		Debug.Log("vict:" + vict + "  score" + score + "  rank:" + nParticipants);
		return nParticipants;
	}


    
	/// <summary>
	/// Finds or estimates the player's 1-based position in the full board and stores it in pRank.
	/// If a row matches dbName and dbSc, that row's position is returned, sRank is set and the
	/// whole board is appended to leaderMine.
	/// </summary>
	public int getRank2(int score)
	{
		sRank = false;
		int rank = 1;
		foreach (Entry entry in leaderBoard)
        {
			if (entry.nn == dbName && entry.sc == dbSc)
			{
				sRank = true;
				pRank = rank;
				my1Done = true;
				my2Done = true;
            	foreach (Entry e in leaderBoard)
				{
                	leaderMine.Add(e);
				}
				return pRank;
				
			}
			rank++;
        }


        // With fewer than 99 rows there is no reference score, so -1 means the position is
        // unknown.
        if (leaderBoard.Count < 99)
		{
			return -1;
		}
		
		int refScore = leaderBoard[98].sc;

		// Example: score 490 and refScore 1000 give d1 = 500/1000*1.225 = 0.6125, then
		// 0.8425*1.1075 = 0.9331. With userCount 1000, the rank is 1000 - 933 + 60 = 127.
		double d1 = (score + 10f) / refScore * 1.225f;
		d1 = ((d1 + 0.23f) * (d1 + 0.495f));
		// Values at or above the first constant are replaced by the second, so d1 never reaches 1.
		d1 = d1 < 0.984575f ? d1 : 0.987545f;
		rank = userCount - (int) (d1 * userCount);
		rank = rank + 60;

		// The result is clamped to at most userCount - 5, and any value below leaderBoard.Count +
		// 5 becomes leaderBoard.Count - 5. With 105 rows, the example's 127 is kept.
		if (rank > userCount - 5)
		{
			rank = userCount - 5;
		}
		
		if (leaderBoard == null)
		{
			rank = 0;
		}
		else if (rank < leaderBoard.Count + 5)
		{
				rank = leaderBoard.Count - 5;
		}


        Debug.Log("refScore:" + refScore + "  score" + score + "  rank:" + rank);
		
		
		pRank = rank;


		return rank;
	}

    public void Back()
    {
       SceneManager.LoadScene("work");
    }

    //***************************************************
    // Event handler GetFailHandler

    private void GetFailHandler(Firebase sender, FirebaseError err)
    {
        Debug.Log("[ERR] Get from key: <" + sender.FullKey + ">,  " + err.Message + " (" + (int)err.Status + ")");
        // A failed read ends its load like an empty reply, so Update draws the view, hides the
        // spinner and the view buttons unlock.
        dbDone = true;
        ccDone = true;
    }

    //***************************************************
    // Event handler SetOKHandler

    private void SetOKHandler(Firebase sender, DataSnapshot snapshot)
    {
        Debug.Log("[OK] Set from key: <" + sender.FullKey + ">");
    }

    //***************************************************
    // Event handler SetFailHandler

    private void SetFailHandler(Firebase sender, FirebaseError err)
    {
        Debug.Log("[ERR] Set from key: <" + sender.FullKey + ">, " + err.Message + " (" + (int)err.Status + ")");
    }

    //***************************************************
    // Event handler UpdateOKHandler

    private void UpdateOKHandler(Firebase sender, DataSnapshot snapshot)
    {
        Debug.Log("[OK] Update from key: <" + sender.FullKey + ">");
    }

    //***************************************************
    // Event handler UpdateFailHandler

    private void UpdateFailHandler(Firebase sender, FirebaseError err)
    {
        Debug.Log("[ERR] Update from key: <" + sender.FullKey + ">, " + err.Message + " (" + (int)err.Status + ")");
    }

    //***************************************************
    // Event handler GetOKHandler

    private void GetOKHandler(Firebase sender, DataSnapshot snapshot)
    {
        // Every read reply arrives here and is parsed according to the current choice. Each child
        // must carry n, c, s, p and w, and s, p and w must parse as ints, or the handler throws.
        Debug.Log("[OK] Get from key: <" + sender.FullKey + ">");
        Debug.Log("[OK] Raw Json: " + snapshot.RawJson);




		// Count reply: stores the user count, calls incrementCounter once (guarded by a saved
		// flag) when a score exists, then starts the top-scores load.
		if (choice == "ct")
		{
			Dictionary<string, object> dict = snapshot.Value<Dictionary<string, object> > ();
			if (dict  != null)
			{
				userCount = Int32.Parse(dict["count"].ToString());


                        if (PlayerPrefs.GetInt("board_registered)", 0) == 0 && PlayerPrefs.GetInt("sc", 0) > 0)
                        {
                            incrementCounter(userCount);
                            PlayerPrefs.SetInt("board_registered)", 1);
                        }
			}

			StartListener(0, 105);
			return;
		}

		if (choice == "fb")
		{
			Dictionary<string, object> dict = snapshot.Value<Dictionary<string, object> > ();
			if (dict  != null)
			{
				foreach (string key in dict.Keys)
				{
					Dictionary<string, object> son = (Dictionary<string, object> )dict[key];
					
					Entry entry = new Entry(son["n"].ToString(), son["c"].ToString(), Int32.Parse(son["s"].ToString()), Int32.Parse(son["p"].ToString()), Int32.Parse(son["w"].ToString()));
					leaderFriend.Add(entry);

				}
				
				// Each friend reply counts once. After nFriends replies, the player's own saved
				// row is added and the list is sorted.
				nDone++;
				Debug.Log("nDone:" + nDone + "  nFriends:" + nFriends);
				if (nDone >= nFriends)
				{
					fbDone = true;
					
					
					Entry en = new Entry(PlayerPrefs.GetString("nn"), PlayerPrefs.GetString("CountryCode", "XX").Substring(0,2), -PlayerPrefs.GetInt("sc"), PlayerPrefs.GetInt("np"), PlayerPrefs.GetInt("nw"));
					leaderFriend.Add(en);
					
					leaderFriend = sortEntries(leaderFriend);
				}
			}
			else
			{
				fbDone = true;
			}
		}
		
		
		if (choice == "all")
		{
 		

            Dictionary<string, object> dict = snapshot.Value<Dictionary<string, object> > ();
            if (dict  != null)
            {
                foreach (string key in dict.Keys)
                {

                    Dictionary<string, object> son = (Dictionary<string, object>)dict[key];

					
                    // The stored s is the negated score, so passing it to Entry yields the
                    // positive score in sc.
                    Entry entry = new Entry(son["n"].ToString(), son["c"].ToString(), Int32.Parse(son["s"].ToString()), Int32.Parse(son["p"].ToString()), Int32.Parse(son["w"].ToString()));

					
                    leaderBoard.Add(entry);

                }

				leaderBoard = sortEntries(leaderBoard);

            }
		

          
			
			
			// Set even when the reply is empty, so Update still draws and the buttons unlock.
			dbDone = true;
		}
		
		if (choice == "cc")
		{
			
            Dictionary<string, object> dict = snapshot.Value<Dictionary<string, object> > ();
            if (dict  != null)
            {
                foreach (string key in dict.Keys)
                {

                    Dictionary<string, object> son = (Dictionary<string, object> )dict[key];

                    Entry entry = new Entry(son["n"].ToString(), son["c"].ToString(), Int32.Parse(son["s"].ToString()), Int32.Parse(son["p"].ToString()), Int32.Parse(son["w"].ToString()));
                    leaderCountry. Add(entry);

                }
           		leaderCountry = sortEntries(leaderCountry);
				
            }
		

          

			// Like the full board, an empty country reply still marks the load done.
			ccDone = true;
		}
		
    }




}
