using UnityEngine;

/// <summary>
/// Sits on a trigger box of the hoop: the basket box reports a score, the rim box around it a rim
/// hit, both to Player1.OnTrigger.
/// </summary>
public class HoopTrigger : MonoBehaviour {
	public bool scored;

	void OnTriggerEnter(Collider other) {
		GameObject.Find("Player1").GetComponent<Player1>().OnTrigger(scored);
	}
}
