// Scene "work": the menu, the court and the country detection, wired as the scene file would wire
// them. The hoop stands at the rim position Player1 aims at (4.35, 1.55, 0); the ball starts at a
// height from which the computer's own aim for each ball goes in, and each ball is heavier as its
// index grows, as the computer's aim (p2mult) assumes.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class WorkScene
{
	private static readonly float[] BallMass = { 1f, 1.097f, 1.191f, 1.282f, 1.383f, 1.479f };

	public static void Build()
	{
		BuildCourt();
		BuildMenu();
		GameObject detection = Make.Object("CountryDetection");
		CountryData data = detection.AddComponent<CountryData>();
		data.countryDataFile = Resources.Load("countries", typeof(TextAsset)) as TextAsset;
		foreach (string row in data.countryDataFile.text.Split('\n', System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] f = row.Split(',');
			data.countryInfo.Add(new CountryInfo(f[0], f[1], f[2], float.Parse(f[3], CultureInfo.InvariantCulture), float.Parse(f[4], CultureInfo.InvariantCulture)));
		}
		CountryDetection country = detection.AddComponent<CountryDetection>();
		country.countryData = data;
		country.saveCountryCode = true;
		country.playerFlag = GameObject.Find("PlayerFlag").GetComponent<RawImage>();
	}

	private static void BuildMenu()
	{
		GameObject go = Make.Object("Controller");
		Controller c = go.AddComponent<Controller>();
		go.AddComponent<AudioSource>();

		c.mainCanvas = Make.Object("MainCanvas");
		c.namePlayer = Make.Label("PlayerName", c.mainCanvas.transform).gameObject;
		c.nameInput = Make.Object("NameInput", c.mainCanvas.transform).AddComponent<InputField>();
		Make.Object("PlayerFlag", c.mainCanvas.transform).AddComponent<RawImage>();

		GameObject menu = Make.Object("Menu");
		c.mbuttons = new GameObject[] {
			Make.Button("Online", menu.transform, c.Button1),
			Make.Button("TwoPlayers", menu.transform, c.Button2),
			Make.Button("NoAds", menu.transform, c.BuyNoAds),
			Make.Button("Leaderboard", menu.transform, c.Button4),
			Make.Button("Restore", menu.transform, c.Button5),
			Make.Button("Novice", menu.transform, null, false),
			Make.Button("Rookie", menu.transform, null, false),
			Make.Button("Champion", menu.transform, null, false) };
		c.mtexts = new GameObject[6];
		for (int i = 0; i < 6; i++)
			c.mtexts[i] = Make.Label("MenuText" + i, menu.transform).gameObject;
		Make.Button("Button0", menu.transform, c.Button0);

		c.findCanvas = Make.Object("FindCanvas", null, false);
		c.findText = Make.Label("FindText", c.findCanvas.transform);
		c.p2Flag = Make.Object("OpponentFlag", c.findCanvas.transform).AddComponent<RawImage>();
		c.noInternet = Make.Label("NoInternet", null, "No internet connection", false).gameObject;

		c.mains = Make.Object("Strikers", null, false);
		c.TPlayer = Make.Label("Title", c.mains.transform);
		UnityEngine.Events.UnityAction[] pick = { c.Button1, c.Button2, c.Button3, c.Button4, c.Button5, c.Button6 };
		c.SButton = new Image[4];
		Sprite locked = new Sprite { name = "locked" };
		for (int i = 0; i < 6; i++)
		{
			GameObject striker = Make.Button("Striker" + (i + 1), c.mains.transform, pick[i]);
			if (i >= 2)
			{
				c.SButton[i - 2] = striker.AddComponent<Image>();
				c.SButton[i - 2].sprite = locked;
			}
		}
		c.TSelect = new Sprite { name = "selected" };

		GameObject tables = Make.Object("Tables");
		c.tables = new GameObject[6];
		for (int i = 0; i < 6; i++)
			c.tables[i] = Make.Object("Table" + i, tables.transform, i == 0);
		Make.Button("TablesPlus", tables.transform, c.TablesPlus);
		Make.Button("TablesMinus", tables.transform, c.TablesMinus);
		c.buttonBuy = Make.Button("BuyTable", tables.transform, c.BuyT, false);
		c.buttonStart = Make.Button("StartTable", tables.transform, null);

		c.purchaserObject = Make.Object("Purchaser");
		c.purchaserObject.AddComponent<Purchaser>();
	}

	private static void BuildCourt()
	{
		GameObject go = Make.Object("Player1");
		Player1 p = go.AddComponent<Player1>();
		go.AddComponent<AudioSource>();
		p.by = 1.22f;
		p.cy = 1.6f;
		p.gy = 1f;
		p.cam = Make.Object("Camera").AddComponent<Camera>();

		p.courts = new GameObject[6];
		p.balls = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			p.courts[i] = Make.Object("Court" + (i + 1), null, i == 0);
			p.balls[i] = Make.Object("Ball" + (i + 1), null, false);
			p.balls[i].AddComponent<Rigidbody>().mass = BallMass[i];
			p.balls[i].AddComponent<BoxCollider>().size = new Vector3(.24f, .24f, .24f);
		}
		p.guides = new GameObject[] { Make.Object("Guide") };

		GameObject hoop = Make.At("Hoop", null, 4.35f, 1.55f, 0);
		p.circles = new Transform[] {
			Make.At("Rim0", hoop.transform, .2f, 0, 0).transform,
			Make.At("Rim1", hoop.transform, 0, 0, .2f).transform,
			Make.At("Rim2", hoop.transform, 0, 0, -.2f).transform };
		p.cpos = new Vector3[3];
		Trigger("Basket", hoop.transform, new Vector3(.5f, .2f, .5f), true);
		Trigger("RimBox", hoop.transform, new Vector3(.9f, .3f, .9f), false);

		p.scplus = new int[6];
		p.scores = new Sprite[10];
		for (int i = 0; i < 10; i++)
			p.scores[i] = new Sprite { name = "digit" + i };
		GameObject board = Make.Object("Scoreboard");
		p.sc1Renderer = new SpriteRenderer[18];
		p.sc2Renderer = new SpriteRenderer[18];
		string[] places = { "units", "tens", "hundreds" };
		for (int i = 0; i < 18; i++)
		{
			string name = "R" + (i / 3 + 1) + "-" + places[i % 3];
			p.sc1Renderer[i] = Make.Object("P1-" + name, board.transform).AddComponent<SpriteRenderer>();
			p.sc2Renderer[i] = Make.Object("P2-" + name, board.transform).AddComponent<SpriteRenderer>();
		}

		p.canvas = Make.Object("GameCanvas", null, false);
		p.p1Text = Make.Label("P1Text", p.canvas.transform).gameObject;
		p.p2Text = Make.Label("P2Text", p.canvas.transform).gameObject;
		p.round = Make.Label("RoundBanner", p.canvas.transform);
		p.roundGO = p.round.gameObject;
		p.winMessage = new GameObject[5];
		p.winScore = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			p.winMessage[i] = Make.Label("Streak" + (i + 1), p.canvas.transform, "Basket x" + (i + 1), false).gameObject;
			p.winScore[i] = Make.Label("Points" + (i + 1), p.canvas.transform, "+" + 50 * (i + 1), false).gameObject;
		}

		p.canvasEnd = Make.Object("EndCanvas", null, false);
		p.twinner = Make.Label("Winner", p.canvasEnd.transform);
		p.tscname1 = Make.Label("Name1", p.canvasEnd.transform);
		p.tscname2 = Make.Label("Name2", p.canvasEnd.transform);
		p.tsc1 = new Text[7];
		p.tsc2 = new Text[7];
		for (int i = 0; i < 7; i++)
		{
			string name = i < 6 ? "Round" + (i + 1) : "Total";
			p.tsc1[i] = Make.Label("P1-" + name, p.canvasEnd.transform);
			p.tsc2[i] = Make.Label("P2-" + name, p.canvasEnd.transform);
		}
	}

	private static void Trigger(string name, Transform hoop, Vector3 size, bool scored)
	{
		GameObject go = Make.Object(name, hoop);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		go.AddComponent<HoopTrigger>().scored = scored;
	}
}
