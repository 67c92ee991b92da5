using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on that need no scene.</summary>
public class RulesTests : GameTest
{
	[Fact]
	public void CountryDataFindsKnownCodesAndReportsUnknownOnes()
	{
		CountryData data = new GameObject("data").AddComponent<CountryData>();
		data.countryInfo.Add(new CountryInfo("FR", "France", "Europe"));
		data.countryInfo.Add(new CountryInfo("GB", "United Kingdom", "Europe"));

		Assert.Equal(1, data.GetCountryID("GB"));
		Assert.Equal("United Kingdom", data.GetCountryName("GB"));
		Assert.Equal("Europe", data.GetContinentName("FR"));
		Assert.Equal(-1, data.GetCountryID("UK"));
		Assert.Equal(string.Empty, data.GetCountryName("UK"));
		Assert.Equal(string.Empty, data.GetContinentName("UK"));
	}

	[Fact]
	public void EntryNegatesTheStoredScoreAndPadsTheCountrySuffix()
	{
		LeaderController.Entry top = new LeaderController.Entry("Ann", "FR", -95000, 3, 2);
		Assert.Equal(95000, top.sc);
		Assert.Equal("FR194999", top.cc);

		LeaderController.Entry entry = new LeaderController.Entry("Bob", "GB", 95000, 3, 2);
		Assert.Equal(-95000, entry.sc);
		Assert.Equal("GB04999", entry.cc);
	}

	private static LeaderController Board(int rows)
	{
		LeaderController lc = new GameObject("board").AddComponent<LeaderController>();
		lc.leaderBoard = Enumerable.Range(0, rows).Select(i => new LeaderController.Entry("P" + i, "FR", -(2000 - i * 10), 1, 1)).ToList();
		lc.leaderMine = new List<LeaderController.Entry>();
		return lc;
	}

	[Fact]
	public void GetRank2FindsTheOwnRowOrEstimatesWithinItsClamps()
	{
		LeaderController lc = Board(105);
		FieldInfo dbName = typeof(LeaderController).GetField("dbName", BindingFlags.NonPublic | BindingFlags.Instance);
		dbName.SetValue(lc, "P7");
		typeof(LeaderController).GetField("dbSc", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(lc, 1930);
		Assert.Equal(8, lc.getRank2(1930));
		Assert.Equal(105, lc.leaderMine.Count);

		dbName.SetValue(lc, "Nobody");
		// Not on the board: with no user count the estimate ends at the lower clamp, Count - 5.
		Assert.Equal(100, lc.getRank2(10));
		FieldInfo userCount = typeof(LeaderController).GetField("userCount", BindingFlags.NonPublic | BindingFlags.Instance);
		userCount.SetValue(lc, 100000);
		// 490 against the 99th row's 1020: d1 = 0.6005 gives 0.9098, so 100000 - 90979 + 60.
		Assert.Equal(9081, lc.getRank2(490));
		// A score far above the reference: d1 is held below 1.
		Assert.Equal(1306, lc.getRank2(5000));
		// At most userCount - 5.
		userCount.SetValue(lc, 200);
		Assert.Equal(195, lc.getRank2(0));

		Assert.Equal(-1, Board(98).getRank2(500));
	}

	[Fact]
	public void SortEntriesPutsTheHighestScoreFirst()
	{
		LeaderController lc = Board(0);
		List<LeaderController.Entry> list = new List<LeaderController.Entry> {
			new LeaderController.Entry("a", "FR", -10, 0, 0), new LeaderController.Entry("b", "FR", -300, 0, 0), new LeaderController.Entry("c", "FR", -50, 0, 0) };
		Assert.Same(list, lc.sortEntries(list));
		Assert.Equal(new[] { "b", "c", "a" }, list.Select(e => e.nn));
	}

	[Fact]
	public void ScreenCtrlPicksTheLevelFromDpiAndScalesRects()
	{
		Screen.dpi = 160;
		Assert.Equal(0, new GameObject("low").AddComponent<ScreenCtrl>().currentLevel);
		Screen.dpi = 320;
		ScreenCtrl ctrl = new GameObject("high").AddComponent<ScreenCtrl>();
		Assert.Equal(1, ctrl.currentLevel);
		Assert.Equal(2f, ctrl.ScaleFactor);

		ctrl.matrixCenter = new Vector3(540, 960, 0);
		Assert.Equal(new Rect(20, 40, 200, 100), ctrl.ScaledRect(10, 20, 100, 50));
		Assert.Equal(new Rect(-520, -920, 200, 100), ctrl.ScaledRectTopLeft(10, 20, 100, 50));
		Assert.Equal(new Rect(320, -920, 200, 100), ctrl.ScaledRectTopRight(10, 20, 100, 50));
		Assert.Equal(new Rect(-520, 820, 200, 100), ctrl.ScaledRectBottomLeft(10, 20, 100, 50));
		Assert.Equal(new Rect(-80, -10, 200, 100), ctrl.ScaledRectCenter(10, 20, 100, 50));
	}

	[Fact]
	public void InputHelperTurnsTheMouseIntoOneTouch()
	{
		Assert.Empty(InputHelper.GetTouches());

		Input.SetMouse(true, new Vector2(100, 200));
		Touch began = InputHelper.GetTouches().Single();
		Assert.Equal(TouchPhase.Began, began.phase);
		Assert.Equal(new Vector2(100, 200), began.position);
		Host.Frame();

		Input.SetMouse(true, new Vector2(120, 150));
		Touch moved = InputHelper.GetTouches().Single();
		Assert.Equal(TouchPhase.Moved, moved.phase);
		Assert.Equal(new Vector2(120, 150), moved.position);
		Host.Frame();

		Input.SetMouse(false, new Vector2(130, 140));
		Assert.Equal(TouchPhase.Ended, InputHelper.GetTouches().Single().phase);
		Host.Frame();
		Assert.Empty(InputHelper.GetTouches());
	}
}
