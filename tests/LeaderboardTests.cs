/*
 * Tests the leaderboard scene against the file database that GameTest points BASKET_FIREBASE at.
 * OpenBoard stores a record for the player, Alice, and one for a second player, Bob, in
 * PlayerPrefs, starts the session and clicks Leaderboard after 3.5 seconds. Opening the board
 * uploads these records, and Rows then reads what was drawn.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene "Leaderboard/leader" over the database replacement.</summary>
public class LeaderboardTests : GameTest
{
	private void OpenBoard(int score = 500)
	{
		PlayerPrefs.SetString("name", "Alice");
		PlayerPrefs.SetString("CountryCode", "FRFrance");
		PlayerPrefs.SetInt("score", score);
		PlayerPrefs.SetInt("nplayed", 2);
		PlayerPrefs.SetInt("nwon", 1);
		PlayerPrefs.SetString("p2name", "Bob");
		PlayerPrefs.SetString("p2cc", "DE");
		PlayerPrefs.SetInt("p2score", 300);
		session.Start();
		Run("wait 3.5", "click Leaderboard");
	}

	private static string[] Rows(string field)
	{
		Transform content = GameObject.Find("Content").transform;
		// Children are sorted by their parsed Rank text, so the result does not depend on the
		// order of the children under Content.
		return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i)).OrderBy(r => int.Parse(r.Find("Rank").GetComponent<Text>().text))
			.Select(r => r.Find(field).GetComponent<Text>().text).ToArray();
	}

	[Fact]
	public void OpeningUploadsTheRecordsAndDrawsTheTopScores()
	{
		OpenBoard();
		Assert.True(Active("Loading"));
		// The rect's x of -32 and width of 64 centre the loading image on the matrix point (540,
		// 960).
		Assert.Contains("GUI texture loading (x:-32, y:-32, width:64, height:64) under matrix at (540, 960)", Run("show"));
		Run("wait 0.2");
		Assert.False(Active("Loading"));
		Assert.Equal(new[] { "Bob", "Alice" }, Rows("Name"));
		Assert.True(int.Parse(Rows("Score")[0]) >= 800);
		Assert.Equal(new[] { "1", "2" }, Rows("Rank"));
		Assert.Equal("1", Rows("nWon")[1]);
		Assert.Equal("2", Rows("nPlayed")[1]);
		Transform own = GameObject.Find("score3(Clone)").transform;
		Assert.Equal("Alice", own.Find("Name").GetComponent<Text>().text);
		Assert.Equal("FR", own.Find("Avatar").GetComponent<RawImage>().texture.name);
		Assert.Equal("DE", GameObject.Find("score2(Clone)").transform.Find("Avatar").GetComponent<RawImage>().texture.name);
		// The second player's score is reset to 0 once it has been uploaded.
		Assert.Equal(0, PlayerPrefs.GetInt("p2score"));

		Get<ScreenCtrl>("ScreenCtrl").showDebugInfo = true;
		Assert.Contains("GUI label \"1080x1920px @ 320.00 dpi\"", Run("wait 0.1", "show"));

		// 105 scores of 5 fill the 105 rows asked for if -5 sorts as text, before Alice's -500.
		LeaderController board = Get<LeaderController>("LeaderController");
		// These rows are added straight to the database; they appear only after the board is
		// reopened.
		for (int i = 0; i < 105; i++)
			board.AddScore("low" + i, "Low", "FR", 5, 1, 0);
		Run("wait 2", "click Back", "wait 3.5");
		Controller menu = Get<Controller>("Controller");
		// Pressing Button4 twice adds only one "leader" entry to the log, so a second press while
		// the board is opening does not open it again.
		int opened = Logged("leader");
		menu.Button4();
		menu.Button4();
		Assert.Equal(opened + 1, Logged("leader"));
		Run("wait 2");
		// The Low rows rank after Alice's 500, so scores are ordered by number.
		Assert.Equal(new[] { "Bob", "Alice", "Low" }, Rows("Name").Take(3));
	}

	[Fact]
	public void TheViewsShowTheCountryThePlayerAndScroll()
	{
		OpenBoard();
		Run("click ByCountry", "click MyPosition");
		// Both views were clicked before the first load finished, and neither was logged, so these
		// clicks are ignored during a load.
		Assert.Equal(0, Logged("byCountry") + Logged("myPosition"));
		// A read that fails offline still ends its load.
		Run("wait 0.2", "net off", "click ByCountry", "wait 0.2");
		Assert.False(Active("Loading"));
		Run("net on", "click ByCountry", "wait 0.2");
		// Only Alice remains, because she is the one player with code FR; Bob is DE.
		Assert.Equal(new[] { "Alice" }, Rows("Name"));
		Assert.True(Active("MarkCountry"));

		Run("click AllScores", "wait 0.1", "click ToMe");
		Assert.Equal(28, GameObject.Find("Content").transform.localPosition.y);
		Run("click ToTop");
		Assert.Equal(-20, GameObject.Find("Content").transform.localPosition.y);
		Run("drag score2(Clone) -100");
		// The drag adds its vertical delta to the content, so -20 + -100 gives -120.
		Assert.Equal(-120, GameObject.Find("Content").transform.localPosition.y);

		Run("click MyPosition", "wait 0.1");
		Assert.Equal(new[] { "Alice" }, Rows("Name"));
		// In this view Alice is numbered 1, although she is second on the whole board.
		Assert.Equal(new[] { "1" }, Rows("Rank"));
		Assert.True(Active("MarkMine"));
	}

	[Fact]
	public void AZeroScoreIsNotUploadedFriendsIsEmptyAndBackKeysReturnToTheMenu()
	{
		// With a score of 0, Alice's record is not uploaded, so Bob is the only row.
		OpenBoard(0);
		Run("wait 0.2");
		Assert.Equal(new[] { "Bob" }, Rows("Name"));
		// With no score of the player's own, My position shows the whole board.
		Run("click MyPosition", "wait 0.1");
		Assert.Equal(new[] { "Bob" }, Rows("Name"));
		Run("click Friends", "wait 0.1");
		Assert.Empty(Rows("Name"));
		// Escape leaves the board for the menu scene, and so does the Back button at 465; after
		// it, LeaderController no longer exists.
		Run("key Escape", "wait 0.1");
		Assert.True(Active("Controller"));
		Run("wait 3.5", "click Leaderboard", "wait 0.2", "click Back", "wait 0.1");
		Assert.True(Active("Controller"));
		Assert.False(Active("LeaderController"));
	}
}
