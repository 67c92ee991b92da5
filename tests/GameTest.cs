using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scenes through its own command handling, with the engine's statics reset:
/// fresh PlayerPrefs and database, location off, web requests sent to a closed local port, logs kept.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly Session session = new Session();
	protected readonly StringWriter log = new StringWriter();
	private readonly TextWriter stderr = Console.Error;
	private readonly string database = Path.Combine(Path.GetTempPath(), "basket-test-" + Guid.NewGuid() + ".json");

	protected GameTest()
	{
		Console.SetError(log);
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Environment.SetEnvironmentVariable("BASKET_FIREBASE", database);
		Environment.SetEnvironmentVariable("BASKET_LOCATION", null);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		PlayerPrefs.DeleteAll();
		Player1.inPlay = false;
		UnityEngine.Random.InitState(1);
	}

	public virtual void Dispose()
	{
		Console.SetError(stderr);
		File.Delete(database);
	}

	protected string Run(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string command in commands)
			session.Execute(command, output);
		return output.ToString();
	}

	protected static T Get<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static bool Active(string name)
	{
		return GameObject.Find(name) != null;
	}

	protected int Logged(string text)
	{
		return Regex.Matches(log.ToString(), Regex.Escape(text)).Count;
	}

	/// <summary>Runs frames until the condition holds; false if it never does within the time.</summary>
	protected static bool WaitFor(Func<bool> condition, float seconds = 30)
	{
		for (float t = 0; t < seconds; t += Time.deltaTime)
		{
			if (condition())
				return true;
			Host.Frame();
		}
		return condition();
	}

	/// <summary>From the menu into a one-player match with the first striker.</summary>
	protected void StartOnePlayerMatch()
	{
		session.Start();
		Run("wait 2", "click Online", "wait 1", "click Striker1");
		Assert.True(WaitFor(() => Active("GameCanvas")));
	}

	/// <summary>Waits for the human's turn, swipes, and lets the ball come down.</summary>
	protected void HumanThrow(int dy)
	{
		Assert.True(WaitFor(() => Active("P1Text") && !Active("RoundBanner")));
		Run("swipe 0 " + dy, "wait 2.5");
	}
}
