/*
 * Runs the start menu. It slides groups of menu buttons in and out, lets the player pick a table
 * and then a choice for each player, and hands off to Player1.PStart to begin play. Update works
 * as a frame-driven state machine: bstep selects the current slide animation, mstep records which
 * menu stage is showing, doting runs a timed opponent search for one-player games, and t2p delays
 * the second player's choice. The button handlers advance mstep, or start a purchase through
 * Purchaser when the matching PlayerPrefs unlock key is not set. Player name, unlocks, score and
 * the rating counter are kept in PlayerPrefs, and UI text is chosen once from the system language.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using GoogleMobileAds.Api;
using System;

using UnityEngine.Purchasing;

using ObraNor;

using Random = UnityEngine.Random;

public class Controller : MonoBehaviour {
	public string flagPath = "flags/";

	public InputField nameInput;

	private string text01;
	private string text01b;
	private string text02;
	private string text02b;
	private string text03;
	private string text03b;	
	private string text4;

	private string text5;
	private string text5b;
	private string text5c;
	private string text6;

	private string textA1;
	private string textA1b;

	private string textA2;
	private string textA2b;

	private string textA3;
	private string textA3b;
	private string textA3c;
	private string textA3d;
	private string textA4b;

	private string textA5;

	private string textB1;
	private string textB1b;

	private string textB2;
	private string textB2b;

	private string textB3;
	private string textB3b;


	private string textC1;
	private string textC1b;

	private string textC2;
	private string textC2b;

	private string textC3;
	private string textC3b;

	private string textD1;
	private string textD2;
	private string textD2a;
	private string textD2b;
	private string textD2c;
	/// <summary>
	/// Static, so the flag chosen for the opponent is shared by every Controller and can be read
	/// without an instance.
	/// </summary>
	public static Texture2D flagTexture;

	private float tw;

	public float scamx = 66.88f;
	public float scamy = 12.19f;
	public float scamz = -11.31f;

	public float srcamx = 68.624f;
	public float srcamz = -3.368f;

	public float srcamy;
	public float srotx = 63.336f;
	public float sroty;
	public float srotz;

	public float rotx;
	public float roty;
	public float rotz;

	int credits = 0;

	public int[] tabcredits;

	public GameObject[] mbuttons;
	public GameObject[] mtexts;

	public float speedt = 1.0f;
	public float speedr = 1.0f;
	public float[] camx;
	public float[] camy;
	public float[] camz;

	bool shadows;

	public GameObject buttonBuy;

	public GameObject buttonStart;

	public GameObject select;
	public GameObject camera;
	public GameObject ball;
	public Light light;

	public GameObject[] tables;

	public GameObject mains;
	public GameObject[] canvas;
	public int table = 0;
	/// <summary>
	/// Static stage value. NewStart sets it to 1, HandleRewardBasedVideoClosed checks for 1, and
	/// Update turns 90 into 91 once 2.5 seconds have passed since t.
	/// </summary>
	public static int step;

	public int ntables = 6;
	public static bool adson = true;

	float t;
	Vector3 spos;

	Quaternion srot;

	public float speed = 0.1F;

	Quaternion tsrot;

	/// <summary>
	/// Counts frames since a slide animation began. ButtonsOn and ButtonsOff reset it to 1, and
	/// Update adds one per frame while one of the slide branches runs; the stagger and the end of
	/// each slide are measured against it.
	/// </summary>
	public int mbion = 0;
	public int mbioff = 0;

	/// <summary>
	/// Picks the animation Update runs: 1 slides buttons 0–4 in, 10 slides them out, 20 slides
	/// buttons 5–7 in, 30 slides them out. 0 means no animation.
	/// </summary>
	public int bstep = 0;

	/// <summary>
	/// Menu stage: 1 means the main buttons are in place, 2 means the second button group is in
	/// place, 3 means player one is choosing and 4 means player two is choosing.
	/// </summary>
	public int mstep = 0;

	private string appid;
	private string natid;
	private string vidid;
	private string interid;
	private string banid;

	RewardBasedVideoAd rewardBasedVideo;
	NativeExpressAdView nativeExpressAdView;

	bool rewardBasedEventHandlersSet=false;

	private bool vidloaded;

	public AudioSource audioSource;
	AudioClip credSound;

	private InterstitialAd interstitial;

	float st;

	private Purchaser purchaser;

	public GameObject purchaserObject;

	int score;

	/// <summary>
	/// Each row holds a country code followed by four display names. When the simulated opponent
	/// search ends, Update picks one row and one name column, and the code is used to load a flag
	/// texture.
	/// </summary>
	string[,] lps = {{"FR","Thomas","Benoit","lulu59","Yan"},
	{"US","Laura","John","Pete","Dave17"},{"UK","ChrisBrown","Elise","LondonStar","Simon"},{"NZ","Mark","David","Suzy.NZ","Josh"},
	{"BE","Christine","Eddy","Virginie","Henri"},{"DE","Andreas","Angela","Boris","Karl"},{"IT","Olivia","paolo","helena","Luigi-Milano"},
	{"MX","Carlos","Paquito21","Selena","Andres"},{"ES","Frances","Agustin","beatriz","cedro"},{"AR","Chango","Drina","Estella","fabio"},
	{"GR","Alexios","Petrina","junia14","romanos"},{"PT","Bernardo","Caterina","Valente","teodoro"},{"BR","Javier","Eduardo","Miguel","zacarias"},
	{"IR","Ayne","Simon","Charles","u2fan"},{"AU","Stella","Blake","Lewis","Ben"},{"FR","Xavier","Octave","Agathe","Victor"},
	{"CH","Luca","Elia","Leon","anders46"},{"SK","Andrej","Andrik","Pavla","Yako36"},{"CR","Janko","Mungo49","Svetlana","Paolina"},
	{"SE","Julia","Signe","Erik","Jacob"},{"FI","DOROTHEA","Ekki","johan","talo15"},{"DZ","Ali","bektar","Karim","Kamel"},
	{"CA","Bill","Evan","christian20","Tyler"}};

	private BannerView bannerView;

	private bool nativeLoaded = false;
	private int natFault;
	private bool banLoaded = false;
	private int banFault;

	private bool interLoaded;
	private int interFault;

	private bool videoLoaded;
	private int videoFault;

	private int fbiFault = 0;
	private int fbnFault = 0;
	private bool isFBILoaded = false;
	private bool isFBNLoaded = false;

	private int nshow;

	public Image[] SButton;
	public Sprite TSelect;

	public Text TPlayer;
	private float t2p;

	/// <summary>
	/// Guards the one-player and two-player buttons so that only the first press at mstep 1 starts
	/// the slide-out. ZAwake resets it to 0.
	/// </summary>
	private int npressed;

	public GameObject mainCanvas;
	public GameObject findCanvas;

	public RawImage p2Flag;
	public Text findText;
	public GameObject namePlayer;

	public GameObject noInternet;

	/// <summary>
	/// ndots, tdots and doting drive the opponent search. doting 1 adds a dot every 0.3 s, 2 waits
	/// before starting play, and 0 is idle.
	/// </summary>
	private int ndots;
	private float tdots;
	private int doting;

	/// <summary>
	/// Static, so it survives the scene load in Awake and makes that load happen once per run.
	/// </summary>
	private static int reloads = 0;

	/// <summary>
	/// After a rewarded video closes, a new one is requested with vidid so the next view has an ad
	/// ready. At step 1 the label mtexts[5] shows the localized wait-for-load text.
	/// </summary>
	public void HandleRewardBasedVideoClosed(object sender, EventArgs e)
	{
		AdRequest request = new AdRequest.Builder().Build ();
		this.rewardBasedVideo.LoadAd (request, vidid);
		if (step == 1) {
			mtexts [5].GetComponent<Text> ().text = textA3c;
		}

	}

	public void nameChanged(string playerName) {
		nameInput.text = nameInput.text;
	}

	/// <summary>
	/// On the first Awake of the run, reloads becomes 1 and the "work" scene is loaded. ZAwake
	/// still runs for this instance, and later Awakes go straight to ZAwake.
	/// </summary>
	void Awake() {
		if (reloads == 0) {
			reloads=1;
			SceneManager.LoadScene ("work");
		}
		ZAwake ();
	}

	/// <summary>
	/// Resets the search state and canvases, makes sure a player name is stored, and wires the name
	/// field. It then loads score and sound, builds the text and the first button slide through
	/// InitText and NewStart, and updates the rating prompt counter. InitText must run before the
	/// menu uses any text field.
	/// </summary>
	public void ZAwake() {

		tdots = 0;
		ndots = 0;
		doting = 0;

		mainCanvas.SetActive (true);
		findCanvas.SetActive (false);

		if (PlayerPrefs.GetString("name", string.Empty) == string.Empty) {
			// Each of the five Random.Range(0,10) draws gives one digit from 0 to 9, so a name
			// looks like Guest40718.
			string sname = "Guest"+Random.Range(0,10)+Random.Range(0,10)+Random.Range(0,10)+Random.Range(0,10)+Random.Range(0,10);
			PlayerPrefs.SetString ("name", sname);
		}
		namePlayer.GetComponent<Text> ().text = PlayerPrefs.GetString("name", string.Empty);
		
		nameInput.onValueChanged.AddListener(delegate(string playerName)
		{
			Debug.Log("nameInput");
			nameInput.text = playerName;
		});

		// The name is saved to PlayerPrefs and the label only when editing ends, not on each
		// keystroke.
		nameInput.onEndEdit.AddListener(delegate(string playerName)
		{
			Debug.Log("nameInput");
			PlayerPrefs.SetString ("name", playerName);
			namePlayer.GetComponent<Text> ().text = playerName;
		});

		npressed = 0;

		// A nonzero bb.fv, written by NoAds, keeps the no-ads button mbuttons[2] disabled on later
		// launches.
		if (PlayerPrefs.GetInt ("bb.fv", 0) != 0)
		{
			mbuttons [2].GetComponent<Button> ().interactable = false;
		}

		score = PlayerPrefs.GetInt ("score", 0);

		audioSource = GetComponent<AudioSource>();
		credSound = (AudioClip)Resources.Load("Rise06");

		tw = 0;
		InitText ();
		NewStart ();

		purchaser = purchaserObject.GetComponent<Purchaser> ();

		// With a positive score, "rated" counts launches. When it equals 2 the prompt is shown and
		// the counter jumps to 3. After that the else branch keeps raising it, so it never equals
		// 2 again and the prompt appears once, on the third launch with a score.
		if (PlayerPrefs.GetInt("score",0) > 0) {
			if (PlayerPrefs.GetInt ("rated", 0) == 2) {
				Debug.Log ("rate");

				RateManager.Instance.Show ();	
				PlayerPrefs.SetInt ("rated", 3);		
			} else {
				PlayerPrefs.SetInt ("rated", PlayerPrefs.GetInt ("rated", 0)+1);
			}
		}
	}

	void Start () {

	}

	// Update is called once per frame
	void Update () {

		// Every 0.3 s one dot is added, from 1 up to 9, then the count wraps back to 1. Each tick
		// has a 1-in-12 chance of ending the search, since Random.Range(0,12) returns 0 to 11.
		if (doting == 1) {
			if (Time.time > tdots + 0.3f) {
				tdots = Time.time;
				ndots++;
				if (ndots >= 10) {
					ndots = 1;
				}
				string snd = string.Empty;
				for (int i = 0; i < ndots; i++) {
					snd += ".";
				}
				findText.text = "Looking for player" + snd;
				if (Random.Range (0, 12) == 1) {
					doting = 2;
					// Integer Random.Range excludes its upper bound: 0–22 covers all 23 rows of
					// lps, and 1–4 picks one of the four names after the country code.
					int gotp = Random.Range(0,23);
					int nam = Random.Range(1,5);
					string scc = lps [gotp, 0];
					string sn = lps [gotp, nam];
					findText.text = "You are now playing " + sn;

					Player1.p2name = sn;

					flagTexture = LoadFlag (scc);
					// When there is no flag texture for the code, the flag stored under "XX" is
					// used instead.
					if (flagTexture == null) {
						flagTexture = LoadFlag ("XX");
					}

					p2Flag.texture = flagTexture;
					p2Flag.gameObject.SetActive (true);

					// The opponent's name and code are stored so they remain available after this
					// scene.
					PlayerPrefs.SetString("p2name",sn);
					PlayerPrefs.SetString("p2cc",scc);

				} 
			}

		}

		// tdots still holds the tick on which the opponent was found, so play starts 3.5 s after
		// the name appears.
		if (doting == 2) {
			if (Time.time > tdots + 3.5f) {
				doting = 0;
				findCanvas.SetActive (false);
				mains.SetActive(false);
				GameObject.Find("Player1").GetComponent<Player1>().PStart();
			}
		}
		// Runs every frame, so whether mbuttons[0] is interactable follows connectivity by the
		// next frame, including after TablesPlus or TablesMinus has set it.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			noInternet.SetActive (true);
			mbuttons [0].GetComponent<Button> ().interactable = false;
		} else {
			noInternet.SetActive (false);
			mbuttons [0].GetComponent<Button> ().interactable = true;
		}
		// t2p is set once player one has chosen in a two-player game. 1.5 s later the choice panel
		// returns, labelled for player 2. Select resets t2p to 0.
		if (t2p > 0) {
			if (Time.time > t2p + 1.5f) {
				mains.SetActive (true);
				TPlayer.text = "Player 2";
			}
		}

		// Slide in: each button moves right 30 units per frame until x reaches -5 or more. Button
		// i starts only when mbion > i*10, so each starts 10 frames after the previous one. From
		// -500, 17 steps end at x = 10. After 60 frames mstep becomes 1.
		if (bstep==1) {
			mbuttons [4].SetActive (false);
			if (!adson && mstep == 1) {
				mbuttons [0].SetActive (false);
			}
			mbion++;
			for (int i=0;i<5;i++) {
				if (mbuttons [i].activeSelf && mbion > i * 10) {
					if (mbuttons [i].GetComponent<RectTransform> ().anchoredPosition.x < -5.0f) {
						mbuttons [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (
							mbuttons [i].GetComponent<RectTransform> ().anchoredPosition.x + 30, mbuttons [i].GetComponent<RectTransform> ().anchoredPosition.y);
					}
				}
			}
			if (mbion > 60) {
				mstep = 1;
				bstep = 0;
			}
		}

		// Slide out: the same stagger, moving left until x is -500 or less. After 50 frames
		// buttons 0–4 are hidden, mstep becomes 3, and the choice panel mains appears for player
		// 1.
		if (bstep==10) {
			mbion++;
			for (int i=0;i<5;i++) {
				if (mbuttons [i].activeSelf && mbion > i * 10) {
					if (mbuttons [i].GetComponent<RectTransform> ().anchoredPosition.x > -500) {
						mbuttons [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (
							mbuttons [i].GetComponent<RectTransform> ().anchoredPosition.x - 30, mbuttons [i].GetComponent<RectTransform> ().anchoredPosition.y);
					}
				}
			}
			if (mbion > 50) {
				bstep = 0; 
				TPlayer.text = "Player 1";
				for (int i = 0; i < 5; i++) {
					mbuttons [i].SetActive (false);
				}
				mstep = 3;
				mains.SetActive(true);

				// Keys m3 to m6 map to SButton[0] to SButton[3], and an owned one gets the TSelect
				// sprite. BuyTable uses the same mapping through t-3.
				for (int i = 2; i < 6; i++) {
					if (PlayerPrefs.GetInt ("m" + (i + 1), 0) == 1) {
						SButton [i - 2].sprite = TSelect;
					}
				}
			}
		}

		// The same slide-in for buttons 5–7, with the stagger counted from index 5. It ends at
		// mstep 2.
		if (bstep==20) {
			mbion++;
			for (int i=5;i<8;i++) {
				if (mbuttons [i].activeSelf && mbion > (i - 5) * 10) {
					if (mbuttons [i].GetComponent<RectTransform> ().anchoredPosition.x < -5.0f) {
						mbuttons [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (
							mbuttons [i].GetComponent<RectTransform> ().anchoredPosition.x + 30, mbuttons [i].GetComponent<RectTransform> ().anchoredPosition.y);
					}
				}
			}
			if (mbion >60) {
				mstep = 2;
				bstep = 0;
			}
		}

		// Slide-out for buttons 5–7. Unlike the other slide-out, these buttons stay active, while
		// the menu moves to choice stage 3.
		if (bstep==30) {
			mbion++;
			for (int i=5;i<8;i++) {
				if (mbuttons [i].activeSelf && mbion > (i - 5) * 10) {
					if (mbuttons [i].GetComponent<RectTransform> ().anchoredPosition.x > -500) {
						mbuttons [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (
							mbuttons [i].GetComponent<RectTransform> ().anchoredPosition.x - 30, mbuttons [i].GetComponent<RectTransform> ().anchoredPosition.y);
					}
				}

			}
			if (mbion > 50) {
				bstep = 0;
				mstep = 3;
				mains.SetActive(true);
				for (int i = 2; i < 6; i++) {
					if (PlayerPrefs.GetInt ("m" + (i + 1), 0) == 1) {
						SButton [i - 2].sprite = TSelect;
					}
				}
			}
		} 

		// At step 90, the start button appears once 2.5 s have passed since t. Until then the else
		// branch logs both times every frame.
		if (step == 90) {
			if (Time.time > t + 2.5f) {
				buttonStart.SetActive (true);
				step = 91;
			} else {
				Debug.Log (t+ " - " + Time.time);
			}
		}

	}

	/// <summary>
	/// Moves to the next table, wrapping past ntables-1 back to 0 (with 6 tables, 5 becomes 0), and
	/// shows only that table. Table 0 is always playable; any other table needs "t"+index set to 1,
	/// or the buy button is shown instead.
	/// </summary>
	public void TablesPlus() {
		table++;
		if (table >= ntables) {
			table = 0;
		}

		for (int i = 0; i < ntables; i++) {
			tables [i].SetActive (false);
		}
		tables [table].SetActive (true);

		if (table == 0 || PlayerPrefs.GetInt ("t" + table, 0) == 1) {
			mbuttons[0].GetComponent<Button> ().interactable = true;
				mbuttons[1].GetComponent<Button> ().interactable = true;
				buttonStart.SetActive (true);
				buttonBuy.SetActive (false);
		} else {
			mbuttons[0].GetComponent<Button> ().interactable = false;
			mbuttons[1].GetComponent<Button> ().interactable = false;
				buttonStart.SetActive (false);
				buttonBuy.SetActive (true);
		}
	}
	/// <summary>
	/// Works like TablesPlus but steps backwards; 0 wraps to ntables-1, which is 5 with 6 tables.
	/// </summary>
	public void TablesMinus() {
		table--;
		if (table < 0) {
			table = ntables-1;
		}

		for (int i = 0; i < ntables; i++) {
			tables [i].SetActive (false);
		}
		tables [table].SetActive (true);

		if (table == 0 || PlayerPrefs.GetInt ("t" + table, 0) == 1) {
			mbuttons[0].GetComponent<Button> ().interactable = true;
			mbuttons[1].GetComponent<Button> ().interactable = true;
			buttonStart.SetActive (true);
			buttonBuy.SetActive (false);
		} else {
			mbuttons[0].GetComponent<Button> ().interactable = false;
			mbuttons[1].GetComponent<Button> ().interactable = false;
			buttonStart.SetActive (false);
			buttonBuy.SetActive (true);
		}
	}

	/// <summary>
	/// A two-player game starts at once. With one player, the search canvas is shown and doting is
	/// set, so Update finds a simulated opponent and starts play itself.
	/// </summary>
	public void Select() {
		t2p = 0;
		mainCanvas.SetActive (false);
		mains.SetActive(false);

		if (Player1.nplayer == 2) {
			GameObject.Find("Player1").GetComponent<Player1>().PStart();
		} else {
			p2Flag.gameObject.SetActive (false);
			findCanvas.SetActive (true);
			tdots = Time.time;
			doting = 1;
		}
	}

	/// <summary>
	/// Returns to the main menu stage and starts the slide-in of buttons 0–4 through ButtonsOn.
	/// mstep stays 0 until that animation ends.
	/// </summary>
	public void NewStart() {
		mainCanvas.SetActive (true);

		bstep = 0;
		mstep = 0;

		mbion = 0;
		mbioff = 0;
		step = 1;

		ButtonsOn (5, 1);

	}

	/// <summary>
	/// The parameter step hides the static step field here. A step of 1 uses buttons from index 0,
	/// and any other value uses buttons from index 5. Each button is activated and placed at x =
	/// -500 so Update can slide it in. The value also becomes bstep, so only 1 or 20 match a
	/// slide-in branch.
	/// </summary>
	public void ButtonsOn(int nbuttons,int step) {
		int ini;
		if (step == 1) {
			ini = 0;
		} else {
			ini = 5;
		}

		for (int i = ini; i < nbuttons+ini; i++) {
			mbuttons [i].SetActive (true);
			mbuttons [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-500, mbuttons [i].GetComponent<RectTransform> ().anchoredPosition.y);
		}
		mbion = 1;
		bstep = step;
		return;
	}
	/// <summary>
	/// Only starts the animation: resetting mbion and setting bstep to 10 or 30 lets Update slide
	/// the buttons out from where they are.
	/// </summary>
	public void ButtonsOff(int step) {
			mbion = 1;
			bstep = step;
		return;
	}

	/// <summary>
	/// Matches on the system language name. French, Spanish, German and Italian have their own
	/// strings, and any other language gets English.
	/// </summary>
	public void InitText() {

		switch (Application.systemLanguage.ToString()) {
		
		case "French":
			text01 = "AVEC OMBRES";
			text01b = "SANS OMBRES";
			text02 = "AVEC SONS";
			text02b = "SANS SONS";
			text03 = "OBTENEZ POUR ";
			text03b = " CREDITS";
			text4 = " Credits disponibles";

			text5 = "JOUEZ CETTE TABLE";
			text5b = "OBTENEZ POUR ";
			text5c = " CREDITS";
			text6 = "ACHETEZ DES CREDITS POUR OBTENIR CETTE TABLE";

			textA1 = "PAS DE PUBS 1.99$";
			textA1b = string.Empty;

			textA2 = "AVOIR DES CREDITS";
			textA2b = string.Empty;

			textA3 = "VOIR UNE VIDEO";
			textA3b = "VUE TOTALEMENT OBTENEZ 10 CREDITS";
			textA3c = "ATTENDEZ VIDEO SOIT CHARGEE";
			textA3d = "MAX 6 VIDEOS PAR JOUR";

			textA5 = "RESTORE PAS DE PUB";

			textB1 = "NOVICE";
			textB1b = "4 POINTS/CREDITS PAR VICTOIRE";

			textB2 = "ROOKIE";
			textB2b = "6 POINTS/CREDITS PAR VICTOIRE";

			textB3 = "CHAMPION";
			textB3b = "8 POINTS/CREDITS PAR VICTOIRE";

		
			textC1 = "60 CREDITS 0$ !!";
			textC1b = String.Empty;

			textC2 = "140 CREDITS 0$ !!";
			textC2b = String.Empty;

			textC3 = "300 CREDITS 0$ !!";
			textC3b = "BEST VALUE !!!";

			textD1 = "DEVICE GAGNE";
			textD2 = "VOUS GAGNEZ !!!";
			textD2a = "vous marquez ";
			textD2b = " points et ";
			textD2c = " credits";
			break;
		
		case "Spanish":
			text01 = "SOMBRAS ON";
			text01b = "SOMBRAS OFF";
			text02 = "SONIDO ON";
			text02b = "SONIDO OFF";
			text03 = "OBTENER POR ";
			text03b = " CREDITOS";
			text4 = " Creditos disponibles";

			text5 = "JUGAR ESTA MESA";
			text5b = "OBTENER POR ";
			text5c = " CREDITOS";
			text6 = "COMPRAR MAS CREDITOS PARA CONSEGUIR ESTA MESA";

			textA1 = "SIN ANUNCIOS 1.99$";
			textA1b = string.Empty;

			textA2 = "OBTENER CREDITOS";
			textA2b = string.Empty;

			textA3 = "MIRAR UN VIDEO";
			textA3b = "VISTA COMPLETA GANE 10 CREDITOS";
			textA3c = "ESPERA, EL VIDEO ESTA CARGADO";
			textA3d = "MAXIMO 6 VIDEOS POR DIA";

			textA5 = "RESTORE SIN ANUNCIOS";

			textB1 = "NOVICE";
			textB1b = "GANAR 4 PUNTOS/CREDITOS";

			textB2 = "ROOKIE";
			textB2b = "GANAR 6 PUNTOS/CREDITOS";

			textB3 = "CHAMPION";
			textB3b = "GANAR 8 PUNTOS/CREDITOS";

		
			textC1 = "60 CREDITOS 0$ !!";
			textC1b = String.Empty;

			textC2 = "140 CREDITOS 0$ !!";
			textC2b = String.Empty;

			textC3 = "300 CREDITOS 0$ !!";
			textC3b = "MEJOR PUNTUACION !!!";

			textD1 = "EL DISPOSITIVO GANA";
			textD2 = "USTED GANA !!!";
			textD2a = "tu marcas ";
			textD2b = "  puntos y ";
			textD2c = " creditos";
			break;

		case "German":
			text01 = "SCHATTEN EIN";
			text01b = "SCHATTEN AUS";
			text02 = "TON EIN";
			text02b = "TON AUS";
			text03 = "ERHALTEN FUR ";
			text03b = " KREDITEN";
			text4 = " Krediten verfugbar";

			text5 = "AN DIESEM TISCH SPIELEN";
			text5b = "ERHALTEN FUR ";
			text5c = " KREDITEN";
			text6 = "KAUFEN SIE MEHR KREDITEN, DIESE TABELLE ZU ERHALTEN";

			textA1 = "KEINE WERBUNG 1.99$";
			textA1b = string.Empty;

			textA2 = "KREDITEN ERHALTEN";
			textA2b = string.Empty;

			textA3 = "EIN VIDEO ANSEHEN";
			textA3b = "10 KREDITEN FUR VOLLSTANDIG ANGESEHENE WERBUNG";
			textA3c = "BITTE WARTEN, VIDEO WIRD GELADEN";
			textA3d = "MAX 6 VIDEOS TAGLICH";

			textA5 = "RESTORE KEINE WERBUNG";

			textB1 = "NOVICE";
			textB1b = "4 PUNKTE/KREDITEN GEWINNEN";

			textB2 = "ROOKIE";
			textB2b = "6 PUNKTE/KREDITEN GEWINNEN";

			textB3 = "CHAMPION";
			textB3b = "8 PUNKTE/KREDITEN GEWINNEN";

		
			textC1 = "60 KREDITEN 0$ !!";
			textC1b = String.Empty;

			textC2 = "140 KREDITEN 0$ !!";
			textC2b = String.Empty;

			textC3 = "300 KREDITEN 0$ !!";
			textC3b = "BESTER WERT!!!";

			textD1 = "GERATE GEWINNT";
			textD2 = "SIE GEWINNEN !!!";
			textD2a = "Sie punkten ";
			textD2b = " Punkte und ";
			textD2c = " Credits";
			break;

		case "Italian":
			text01 = "OMBRE SÌ";
			text01b = "OMBRE NO";
			text02 = "AUDIO SI";
			text02b = "AUDIO NO";
			text03 = "OTTIENI PER ";
			text03b = " CREDITI";
			text4 = " Crediti disponibili";

			text5 = "GIOCA SU QUESTO CAMPO";
			text5b = "OTTIENI PER ";
			text5c = " CREDITI";
			text6 = "COMPRA PIU CREDITI PER RICEVERE QUESTO CAMPO";

			textA1 = "ESSUNA PUBBLICITA $,99";
			textA1b = string.Empty;

			textA2 = "OTTIENI CREDITI";
			textA2b = string.Empty;

			textA3 = "GUARDA UN VIDEO";
			textA3b = "SE LO GUARDI TUTTO RICEVI 10 CREDITI";
			textA3c = "ATTENDI IL CARICAMENTO DEL VIDEO";
			textA3d = "MAX 6 VIDEO AL GIORNO";

			textA5 = "RESTORE ESSUNA PUB";

			textB1 = "NOVICE";
			textB1b = "VITTORIA DA 4 PUNTI/CREDITI";

			textB2 = "ROOKIE";
			textB2b = "VITTORIA DA 6 PUNTI/CREDITI";

			textB3 = "CHAMPION";
			textB3b = "VITTORIA DA 8 PUNTI/CREDITI";

		
			textC1 = "60 CREDITI A 0$ !!";
			textC1b = String.Empty;

			textC2 = "140 CREDITI A 0$ !!";
			textC2b = String.Empty;

			textC3 = "300 CREDITI A 00$ !!";
			textC3b = "MIGLIORE OFFERTA!!!";

			textD1 = "DISPOSITIVO VINTO";
			textD2 = "SI VINCE !!!";
			textD2a = "ti segnali ";
			textD2b = " punti e ";
			textD2c = " crediti";
			break;
		
		default:
			text01 = "SHADOWS ON";
			text01b = "SHADOWS OFF";
			text02 = "SOUND ON";
			text02b = "SOUND OFF";
			text03 = "GET FOR ";
			text03b = " CREDITS";
			text4 = " Credits Available";

			text5 = "PLAY THIS TABLE";
			text5b = "GET FOR ";
			text5c = " CREDITS";
			text6 = "BUY MORE CREDITS TO GET THIS TABLE";

			textA1 = "NO ADS 1.99$";
			textA1b = string.Empty;

			textA2 = "GET CREDITS";
			textA2b = string.Empty;

			textA3 = "WATCH A VIDEO";
			textA3b = "VIEW COMPLETED GET 10 CREDITS";
			textA3c = "WAIT VIDEO IS LOADED";
			textA3d = "MAX 6 VIDEOS PER DAY";

			textA5 = "RESTORE NO ADS";

			textB1 = "NOVICE";
			textB1b = "4 POINTS/CREDITS WIN";

			textB2 = "ROOKIE";
			textB2b = "6 POINTS/CREDITS WIN";

			textB3 = "CHAMPION";
			textB3b = "8 POINTS/CREDITS WIN";

		
			textC1 = "60 CREDITS 0$ !!";
			textC1b = String.Empty;

			textC2 = "140 CREDITS 0$ !!";
			textC2b = String.Empty;

			textC3 = "300 CREDITS 0$ !!";
			textC3b = "BEST VALUE !!!";

			textD1 = "DEVICE WINS";
			textD2 = "YOU WIN !!!";
			textD2a = "you score ";
			textD2b = " points and ";
			textD2c = " credits";
			break;
		}
	}

	/// <summary>
	/// A table with "Rank"+table set opens the second button group; otherwise the table's purchase
	/// starts, as with the buy button.
	/// </summary>
	public void Button0() {
		if (PlayerPrefs.GetInt("Rank" + table,0)==1) {
			mbion = 1;
			bstep = 20;
		}
		else {
			BuyT ();
			}
		return;
	}

	/// <summary>
	/// At mstep 1 this chooses one player and slides the menu out. At stage 3 or 4 it records
	/// choice 0 for player one (mali) or player two (mali2). In a two-player game, player one's
	/// choice moves to stage 4 and waits for t2p; otherwise Select starts the game.
	/// </summary>
	public void Button1() {

		if (mstep == 1 && npressed == 0) {
			Player1.nplayer = 1;
			ButtonsOff (10);
			npressed = 1;
			mainCanvas.SetActive (false);

		}

		if (mstep == 3) {
			mains.SetActive(false);
			Player1.mali = 0;
			if (Player1.nplayer == 2) {
				t2p = Time.time;
				mstep = 4;
			} else {
				Select ();
			}
			return;
		} 

		if (mstep == 4) {
			Player1.mali2 = 0;
			Select ();
			return;
		} 

		return;
	}

	/// <summary>
	/// Follows the same flow as Button1, but sets two players at mstep 1 and records choice 1.
	/// </summary>
	public void Button2() {
		if (mstep == 1 && npressed == 0) {
			Player1.nplayer = 2;
			ButtonsOff (10);
			npressed = 1;
			mainCanvas.SetActive (false);
		}

		if (mstep >= 3) {
			if (mstep == 3) {
				mains.SetActive(false);
				Player1.mali = 1;
				if (Player1.nplayer == 2) {
					t2p = Time.time;
					mstep = 4;
				} else {
					Select ();
				}
				return;
			} 

			if (mstep == 4) {
				Player1.mali2 = 1;
				Select ();
				return;
			} 


		}
		return;
	}

	/// <summary>
	/// Choice 2 needs key m3. Without it, a press at stage 3 or later starts that purchase instead.
	/// </summary>
	public void Button3() {
		if (mstep >= 3) {
			if (PlayerPrefs.GetInt ("m" + 3, 0) == 1) {

				if (mstep == 3) {
					mains.SetActive(false);
					Player1.mali = 2;
					if (Player1.nplayer == 2) {
						t2p = Time.time;
						mstep = 4;
					} else {
						Select ();
					}
					return;
				} 

				if (mstep == 4) {
					Player1.mali2 = 2;
					Select ();
					return;
				} 

			} else {
				BuyM3 ();
			}
		}
		return;
	}

	/// <summary>
	/// At mstep 1 it opens the leaderboard scene, at most once per 3 seconds, using st. At later
	/// stages it records choice 3 if m4 is owned, and otherwise buys it.
	/// </summary>
	public void Button4() {
		if (mstep == 1) {
			if (Time.time > st + 3) {
				Debug.Log ("leader");

				SceneManager.LoadScene("Leaderboard/leader");
				st = Time.time;
			}
			return;
		}
		if (mstep >= 3) {
			
			if (PlayerPrefs.GetInt ("m" + 4, 0) == 1) {

				if (mstep == 3) {
					mains.SetActive(false);
					Player1.mali = 3;
					if (Player1.nplayer == 2) {
						t2p = Time.time;
						mstep = 4;
					} else {
						Select ();
					}
					return;
				} 

				if (mstep == 4) {
					mains.SetActive(false);
					Player1.mali2 = 3;
					Select ();
				} 
			} else {
				BuyM4 ();
			}
		}
		return;
	}

	/// <summary>
	/// At mstep 1 it asks Purchaser to restore purchases when more than 3 s have passed since st.
	/// At stage 3 or later it records choice 4 if m5 is owned, and otherwise buys it.
	/// </summary>
	public void Button5() {
		if (mstep == 1) { // restore
			if (Time.time > st + 3) {
				purchaser.RestorePurchases ();
			}
			return;
		}
		if (mstep >= 3) {
			
			if (PlayerPrefs.GetInt ("m" + 5, 0) == 1) {

				if (mstep == 3) {
					mains.SetActive(false);
					Player1.mali = 4;
					if (Player1.nplayer == 2) {
						t2p = Time.time;
						mstep = 4;
					} else {
						Select ();
					}
					return;
				} 

				if (mstep == 4) {
					Player1.mali2 = 4;
					Select ();
				} 
			} else {
				BuyM5 ();
			}
		}
		return;
	}

	/// <summary>
	/// Choice 5 needs m6; without it the purchase starts instead.
	/// </summary>
	public void Button6() {
		if (mstep >= 3) {
			if (PlayerPrefs.GetInt ("m" + 6, 0) == 1) {

				if (mstep == 3) {
					mains.SetActive(false);
					Player1.mali = 5;
					if (Player1.nplayer == 2) {
						t2p = Time.time;
						mstep = 4;
					} else {
						Select ();
					}
					return;
				} 

				if (mstep == 4) {
					Player1.mali2 = 5;
					Select ();
				} 
			} else {
				BuyM6 ();
			}
		}
	}

	public void BuyNoAds() {
		purchaser.BuyNonConsumable (0);
	}

	/// <summary>
	/// Marks the no-ads purchase in PlayerPrefs so ZAwake keeps its button disabled on later
	/// launches.
	/// </summary>
	public void NoAds() {
		PlayerPrefs.SetInt ("bb.fv", 1);
		mbuttons [2].GetComponent<Button> ().interactable = false;
	}

	/// <summary>
	/// The product index is the current table number.
	/// </summary>
	public void BuyT() {
		purchaser.BuyNonConsumable (table);
	}

	/// <summary>
	/// BuyM3 to BuyM6 pass product indices 1 to 4, for keys m3 to m6.
	/// </summary>
	public void BuyM3() {
		purchaser.BuyNonConsumable (1);
	}

	public void BuyM4() {
		purchaser.BuyNonConsumable (2);
	}

	public void BuyM5() {
		purchaser.BuyNonConsumable (3);
	}

	public void BuyM6() {
		purchaser.BuyNonConsumable (4);
	}


	/// <summary>
	/// Marks item t as owned and shows it as selected. t must be 3 to 6, so that t-3 indexes
	/// SButton 0 to 3.
	/// </summary>
	public void BuyTable(int t) {
		PlayerPrefs.SetInt("m"+t,1);
		SButton [t-3].sprite = TSelect;
	}


	/// <summary>
	/// Loads a Texture2D from Resources at "200percent/" + flagPath + code. The result is null when
	/// no such texture exists, which Update handles with the "XX" fallback.
	/// </summary>
	private Texture2D LoadFlag(string cc) {
		Debug.Log("200percent/" +flagPath+ cc);
		return Resources.Load("200percent/" + flagPath + cc, typeof(Texture2D)) as Texture2D;
	}

}
