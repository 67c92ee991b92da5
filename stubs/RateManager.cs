// App-store rating prompt stand-in: no store is asked; showing the prompt is logged.
using UnityEngine;

public class RateManager
{
	public static RateManager Instance { get; } = new RateManager();

	public void Show() { Debug.Log("RateManager: rating prompt shown"); }
}
