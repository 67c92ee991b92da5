/*
 * Tests rules that need no scene: LeaderController's rank estimate on a board built in memory,
 * touches made from the mouse through InputHelper, and ScreenCtrl's level and rect scaling. Values
 * such as Screen.dpi and the mouse state are set directly before each call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Rank estimate, mouse touches and screen scaling, which need no scene.</summary>
public class RulesTests : GameTest
{
	private static LeaderController Board(int rows)
	{
		LeaderController lc = new GameObject("board").AddComponent<LeaderController>();
		// Row i has the score -(2000 - i * 10), so row 0 has -2000 and row 98 has -1020.
		lc.leaderBoard = Enumerable.Range(0, rows).Select(i => new LeaderController.Entry("P" + i, "FR", -(2000 - i * 10), 1, 1)).ToList();
		lc.leaderMine = new List<LeaderController.Entry>();
		return lc;
	}

	[Fact]
	public void GetRank2EstimatesTheRankWithinItsClamps()
	{
		LeaderController lc = Board(105);
		// Not on the board: with no user count the estimate ends at the lower clamp, Count - 5.
		Assert.Equal(100, lc.getRank2(10));
		// userCount is private, so it is set through reflection.
		FieldInfo userCount = typeof(LeaderController).GetField("userCount", BindingFlags.NonPublic | BindingFlags.Instance);
		userCount.SetValue(lc, 100000);
		// 490 against the 99th row's 1020: d1 = 0.6005 gives 0.9098, so 100000 - 90979 + 60.
		Assert.Equal(9081, lc.getRank2(490));
		// A score far above the reference: d1 is held below 1.
		Assert.Equal(1306, lc.getRank2(5000));
		// At most userCount - 5.
		userCount.SetValue(lc, 200);
		Assert.Equal(195, lc.getRank2(0));

		// With 98 rows there is no 99th row to compare against, and the estimate gives -1.
		Assert.Equal(-1, Board(98).getRank2(500));
	}

	[Fact]
	public void AHeldMouseGivesTouchesThatMoveByTheMotionSinceTheLastFrame()
	{
		Input.SetMouse(true, new Vector2(100, 200));
		Assert.Equal(TouchPhase.Began, InputHelper.GetTouches()[0].phase);
		Input.SetMouse(true, new Vector2(110, 180));
		// The delta is the motion since the last call: (110 - 100, 180 - 200) gives (10, -20). The
		// release at 723 still reports its last move of (5, 0).
		Assert.Equal(new Vector2(10, -20), InputHelper.GetTouches()[0].deltaPosition);
		Input.SetMouse(false, new Vector2(115, 180));
		Assert.Equal(new Vector2(5, 0), InputHelper.GetTouches()[0].deltaPosition);
	}

	[Fact]
	public void ScreenCtrlPicksTheLevelFromDpiAndScalesRects()
	{
		Screen.dpi = 160;
		// A dpi of 160 gives level 0, and 320 gives level 1 with a scale factor of 2.
		Assert.Equal(0, new GameObject("low").AddComponent<ScreenCtrl>().currentLevel);
		Screen.dpi = 320;
		ScreenCtrl ctrl = new GameObject("high").AddComponent<ScreenCtrl>();
		Assert.Equal(1, ctrl.currentLevel);
		Assert.Equal(2f, ctrl.ScaleFactor);

		ctrl.matrixCenter = new Vector3(540, 960, 0);
		// Every value is doubled. For the corner rects, the doubled offset is measured from the
		// matrix centre (540, 960): top left gives -540 + 20 = -520, top right gives 540 - 20 -
		// 200 = 320, bottom left gives 960 - 40 - 100 = 820, and centre gives -100 + 20 = -80.
		Assert.Equal(new Rect(20, 40, 200, 100), ctrl.ScaledRect(10, 20, 100, 50));
		Assert.Equal(new Rect(-520, -920, 200, 100), ctrl.ScaledRectTopLeft(10, 20, 100, 50));
		Assert.Equal(new Rect(320, -920, 200, 100), ctrl.ScaledRectTopRight(10, 20, 100, 50));
		Assert.Equal(new Rect(-520, 820, 200, 100), ctrl.ScaledRectBottomLeft(10, 20, 100, 50));
		Assert.Equal(new Rect(-80, -10, 200, 100), ctrl.ScaledRectCenter(10, 20, 100, 50));
	}
}
