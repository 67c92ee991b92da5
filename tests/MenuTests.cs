/*
 * Tests the menu of scene "work" by starting Sessions and sending commands through GameTest.Run. A
 * new Session started within a test reuses the PlayerPrefs that the earlier one wrote, which is
 * how the tests check what is kept between starts. Purchases are driven either through the
 * Purchaser component or by setting preference keys directly, and the tests observe the results as
 * log entries, preference values and sprite names.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene "work": start, name, game modes, purchases, tables and the rating prompt.</summary>
public class MenuTests : GameTest
{
	[Fact]
	public void StartMakesAGuestNameSlidesTheMenuInAndFollowsConnectivity()
	{
		session.Start();
		Run("wait 2");
		string name = PlayerPrefs.GetString("name");
		// A fresh start with no saved name stores "Guest" followed by five digits.
		Assert.Matches("^Guest[0-9]{5}$", name);
		Assert.Equal(name, Get<Text>("PlayerName").text);
		// An x of at least -5 means that each button has finished sliding in.
		foreach (string button in new[] { "Online", "TwoPlayers", "NoAds", "Leaderboard" })
			Assert.True(Get<RectTransform>(button).anchoredPosition.x >= -5);
		Assert.True(Logged("interLoaded") > 0);

		// With the network off, clicking Online is refused, and NoInternet shows until the network
		// is back.
		Assert.Contains("Online is disabled", Run("net off", "click Online"));
		Assert.True(Active("NoInternet"));
		Run("net on");
		Assert.False(Active("NoInternet"));
		Assert.True(Get<Button>("Online").interactable);

		// A second start reads the saved name instead of making a new one.
		new Session().Start();
		Run("wait 1");
		Assert.Equal(name, Get<Text>("PlayerName").text);
	}

	[Fact]
	public void ANameIsSavedWhenItsEditEndsAndAnEmptyOneGivesANewGuestNextStart()
	{
		session.Start();
		// The name is saved when its edit ends, and the label follows.
		Run("wait 1", "type NameInput Alice");
		Assert.Equal("Alice", PlayerPrefs.GetString("name"));
		Assert.Equal("Alice", Get<Text>("PlayerName").text);

		// Typing nothing saves an empty name, and the next start then makes a new guest name.
		Run("type NameInput");
		Assert.Equal(string.Empty, PlayerPrefs.GetString("name"));
		new Session().Start();
		Run("wait 1");
		Assert.Matches("^Guest[0-9]{5}$", Get<Text>("PlayerName").text);
	}

	[Fact]
	public void OnePlayerFindsAnOpponentAndStartsTheMatch()
	{
		session.Start();
		Run("wait 2", "click Online", "wait 1");
		Assert.Equal("Player 1", Get<Text>("Title").text);
		UnityEngine.Random.InitState(4); // the search then picks a UK name, a code with no flag of its own
		Run("click Striker1", "wait 0.4");
		Assert.StartsWith("Looking for player.", Get<Text>("FindText").text);

		Assert.True(WaitFor(() => Get<Text>("FindText").text.StartsWith("You are now playing")));
		string opponent = PlayerPrefs.GetString("p2name"), code = PlayerPrefs.GetString("p2cc");
		Assert.Equal("You are now playing " + opponent, Get<Text>("FindText").text);
		Assert.Equal(opponent, Player1.p2name);
		Assert.Equal("UK", code);
		// "UK" has no flag of its own, so the opponent flag falls back to "XX".
		Assert.Equal("XX", Get<RawImage>("OpponentFlag").texture.name);
		Run("wait 3.4");
		// 3.4 seconds after the match is found the game canvas is still hidden, and it is shown
		// within the next 0.2 seconds.
		Assert.False(Active("GameCanvas"));
		Run("wait 0.2");
		Assert.Equal(opponent + " Throws", GameObject.Find("GameCanvas").transform.Find("P2Text").GetComponent<Text>().text);
		Assert.False(Active("FindCanvas"));
	}

	[Fact]
	public void TwoPlayersBothPickAStriker()
	{
		session.Start();
		Run("wait 2", "click TwoPlayers", "wait 1", "click Striker1", "wait 1.4");
		Assert.False(Active("Strikers"));
		Run("wait 0.2");
		Assert.Equal("Player 2", Get<Text>("Title").text);
		Run("click Striker2");
		Assert.Equal("Player 1 Throws", GameObject.Find("GameCanvas").transform.Find("P1Text").GetComponent<Text>().text);
		Assert.Equal("Player 2 Throws", GameObject.Find("GameCanvas").transform.Find("P2Text").GetComponent<Text>().text);
		Assert.True(WaitFor(() => Active("P1Text")));
		// Only the ball of the player whose turn it is is active, and the balls swap after the
		// throw.
		Assert.True(Active("Ball1") && !Active("Ball2"));
		HumanThrow(-69);
		Assert.True(WaitFor(() => Active("P2Text")));
		Assert.True(Active("Ball2") && !Active("Ball1"));
	}

	[Fact]
	public void LockedStrikersStayLockedUntilTheStoreReportsAPurchase()
	{
		session.Start();
		Run("wait 4");
		// Button5 starts a restore of purchases, which is logged once.
		Get<Controller>("Controller").Button5();
		Assert.Equal(1, Logged("RestorePurchases started"));

		Run("click Online", "wait 1", "click Striker3");
		// Clicking the locked striker tries a purchase, the purchase fails, and m3 stays 0.
		Assert.Equal(1, Logged("OnPurchaseFailed"));
		Assert.Equal(0, PlayerPrefs.GetInt("m3"));
		Assert.Equal("locked", Get<Image>("Striker3").sprite.name);
		Assert.True(Active("Strikers"));

		Purchaser purchaser = Get<Purchaser>("Purchaser");
		// Product "striker2" sets m3 and unlocks the Striker3 button; in the same way, "striker5"
		// sets m6.
		purchaser.ProcessPurchase(new PurchaseEventArgs(new Product("striker2")));
		Assert.Equal(1, PlayerPrefs.GetInt("m3"));
		Assert.Equal("selected", Get<Image>("Striker3").sprite.name);
		purchaser.ProcessPurchase(new PurchaseEventArgs(new Product("striker5")));
		Assert.Equal(1, PlayerPrefs.GetInt("m6"));

		// After the "noads" purchase, picking Striker3 sets Player1.mali to 2, and the match
		// starts without an interstitial.
		purchaser.ProcessPurchase(new PurchaseEventArgs(new Product("noads")));
		Assert.Equal(1, PlayerPrefs.GetInt("bb.fv"));
		Run("click Striker3");
		Assert.Equal(2, Player1.mali);
		Assert.True(WaitFor(() => Active("GameCanvas")));
		Assert.Equal(0, Logged("Interstitial shown"));
	}

	[Fact]
	public void TablesWrapAndLockedOnesOfferTheirPurchase()
	{
		session.Start();
		// Going back from the first table wraps to Table5, which is locked, so BuyTable shows in
		// place of StartTable.
		Run("wait 2", "click Button0", "click TablesMinus");
		Assert.Equal(1, Logged("Store: purchase of noads not paid"));
		Assert.True(Active("Table5"));
		Assert.True(Active("BuyTable"));
		Assert.False(Active("StartTable"));
		Run("click TablesPlus");
		Assert.True(Active("Table0"));
		Assert.False(Active("Table5"));
		Assert.True(Active("StartTable"));
		// Setting t1 to 1 unlocks the next table, so StartTable shows for it.
		PlayerPrefs.SetInt("t1", 1);
		Run("click TablesPlus");
		Assert.True(Active("StartTable"));
		Run("click TablesPlus", "click TablesPlus", "click Button0");
		Assert.Equal(0, PlayerPrefs.GetInt("m3"));
		// Pressing Button0 on a locked table tries its purchase; this is the second failure, and
		// m3 stays 0.
		Assert.Equal(2, Logged("OnPurchaseFailed"));
	}

	[Fact]
	public void TheRatingPromptIsShownOnceOnTheStartThatFindsTwo()
	{
		PlayerPrefs.SetInt("rated", 2);
		session.Start();
		Run("wait 1");
		// With "rated" at 2 and no score, no prompt is shown, and the value is left as it was.
		Assert.Equal(0, Logged("rating prompt shown"));
		Assert.Equal(2, PlayerPrefs.GetInt("rated"));

		PlayerPrefs.SetInt("score", 100);
		new Session().Start();
		new Session().Start();
		Run("wait 1");
		// With a score of 100, two more starts show the prompt exactly once.
		Assert.Equal(1, Logged("rating prompt shown"));
	}
}
