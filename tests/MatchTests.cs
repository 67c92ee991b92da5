/*
 * Plays one-player matches on scene "work" through GameTest: StartOnePlayerMatch enters the match,
 * and each HumanThrow waits for the human's turn, swipes and waits 2.5 seconds. The scores are
 * then read from Player1.sc1, from the round texts and from PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A one-player match on scene "work": throws, streaks, rounds and the end screen.</summary>
public class MatchTests : GameTest
{
	[Fact]
	public void BasketsInAStreakScoreMoreAndAMissBreaksIt()
	{
		StartOnePlayerMatch();
		HumanThrow(-69);
		// Trace of the streak: the first basket gives 50, a second in a row adds 100 for 150, the
		// short -20 swipe misses and adds nothing, and a basket after the miss adds 50 again for
		// 200.
		Assert.Equal(50, Player1.sc1);
		HumanThrow(-69);
		Assert.Equal(150, Player1.sc1);
		HumanThrow(-20);
		Assert.Equal(150, Player1.sc1);
		HumanThrow(-69);
		Assert.Equal(200, Player1.sc1);
		Assert.Equal("digit2", GameObject.Find("P1-R1-hundreds").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void AWholeMatchEndsWithTotalsAndReturnsToTheMenu()
	{
		StartOnePlayerMatch();
		Assert.Equal(1, Logged("Interstitial shown"));
		// The loop swipes the same throw until the end screen appears, with at most 80 attempts.
		for (int i = 0; i < 80 && !Active("EndCanvas"); i++)
			Run("swipe 0 -69", "wait 3");
		Assert.True(Active("EndCanvas"));
		// One interstitial is shown at the start, so five more are shown during the match.
		Assert.Equal(6, Logged("Interstitial shown"));

		int[] p1 = Enumerable.Range(1, 6).Select(r => int.Parse(Get<Text>("P1-Round" + r).text)).ToArray();
		int[] p2 = Enumerable.Range(1, 6).Select(r => int.Parse(Get<Text>("P2-Round" + r).text)).ToArray();
		Assert.True(p1[0] > 0 && p2.Sum() > 0);
		Assert.Equal(p1.Sum().ToString(), Get<Text>("P1-Total").text);
		Assert.Equal(p2.Sum().ToString(), Get<Text>("P2-Total").text);
		string winner = p1.Sum() > p2.Sum() ? "You Win, Congratulations !!" : p2.Sum() > p1.Sum() ? Player1.p2name + " Wins, Try Again !" : "It's a Draw !!";
		Assert.Equal(winner, Get<Text>("Winner").text);
		Assert.Equal(1, PlayerPrefs.GetInt("nplayed"));
		Assert.Equal(p1.Sum() > p2.Sum() ? 1 : 0, PlayerPrefs.GetInt("nwon"));
		Assert.Equal(p1.Sum(), PlayerPrefs.GetInt("score"));
		Assert.Equal(p2.Sum(), PlayerPrefs.GetInt("p2score"));

		// 5.6 seconds after the end screen, the menu comes back, and the Online button is active
		// 1.5 seconds later.
		Run("wait 5.6");
		Assert.False(Active("EndCanvas"));
		Assert.True(Active("MainCanvas"));
		Run("wait 1.5");
		Assert.True(Active("Online"));
	}
}
