// Scene "Leaderboard/leader": the board, its buttons, the loading indicator and the row prefabs,
// which are kept under an inactive object, out of the scene's play, as Unity keeps prefabs.
using UnityEngine;
using UnityEngine.UI;

public static class LeaderScene
{
	public static void Build()
	{
		GameObject go = Make.Object("LeaderController");
		LeaderController lc = go.AddComponent<LeaderController>();

		Make.Object("ScreenCtrl").AddComponent<ScreenCtrl>();
		lc.loading = Make.Object("Loading");
		LoadingIndicator indicator = lc.loading.AddComponent<LoadingIndicator>();
		indicator.on = true;
		indicator.loadingIndicatorTex = Resources.Load("200percent/loading", typeof(Texture2D)) as Texture2D;

		ScrollRect scroll = Make.Object("Board").AddComponent<ScrollRect>();
		lc.leaderContent = Make.Object("Content", scroll.transform);
		scroll.content = lc.leaderContent.GetComponent<RectTransform>();
		lc.leaderTransform = scroll.content;
		lc.leaderTransform.localPosition = new Vector3(0, -20, 0);

		GameObject prefabs = Make.Object("Prefabs", null, false);
		lc.score1 = Row("score1", prefabs.transform, scroll);
		lc.score2 = Row("score2", prefabs.transform, scroll);
		lc.score3 = Row("score3", prefabs.transform, scroll);

		lc.nusers = Make.Label("Users", null);
		lc.buttons = new GameObject[] { Make.Object("MarkMine", null, false), Make.Object("MarkCountry", null, false), Make.Object("MarkAll") };
		Make.Button("AllScores", null, lc.allScores);
		Make.Button("ByCountry", null, lc.byCountry);
		Make.Button("MyPosition", null, lc.myPosition);
		Make.Button("ToMe", null, lc.toMe);
		Make.Button("ToTop", null, lc.toTop);
		Make.Button("Friends", null, lc.allFriends);
		Make.Button("Back", null, lc.Back);
	}

	private static GameObject Row(string name, Transform parent, ScrollRect scroll)
	{
		GameObject row = Make.Object(name, parent);
		foreach (string field in new[] { "Name", "Rank", "Score", "nWon", "nPlayed" })
			Make.Label(field, row.transform);
		Make.Object("Avatar", row.transform).AddComponent<RawImage>();
		row.AddComponent<PointerEvent>().scrollRect = scroll;
		return row;
	}
}
